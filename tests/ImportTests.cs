/*
 * Tests the import side of the window: the grid of listed sources fed by the checked tree, the
 * parsing of grid rows into paths, and imports into an Outlook data file folder or an IMAP
 * account. LoadSources builds a folder with a good store, a zipped store and a broken store, loads
 * it and checks the grid. Each import test then presses Import and reads the result back through
 * the ImportSummary log, the written Outlook.pst or a MailKit client. The IMAP tests need a server
 * on the port given in IMAP_TEST_PORT that accepts the tester login.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using MailKit;
using MailKit.Net.Imap;
using Xunit;

namespace PSTConverterWizard.Tests
{
    /// <summary>The import list and the import into Outlook's data file or an IMAP account.</summary>
    public class ImportTests
    {
        /// <summary>
        /// Loads a folder holding a store, a second store zipped as .pstz and a broken store. The
        /// grid lists the folder and each file; the .pstz's row names the store unzipped from it.
        /// </summary>
        private static WindowHarness LoadSources()
        {
            string source = TestData.NewFolder();
            string folder = source.Replace('/', '\\');
            TestData.MakePst(Path.Combine(source, "first.pst"));
            // The zip is named after the source folder, with a .pstz extension.
            string zipped = Path.GetFileName(source) + ".pstz";
            TestData.Zip(Path.Combine(source, zipped), TestData.MakePst(Path.Combine(TestData.NewFolder(), "second.pst")));
            File.WriteAllText(Path.Combine(source, "broken.pst"), "not a storage file");
            WindowHarness w = new WindowHarness();
            w.Ui(() => w.Control<TextBox>("tbDirectory").Text = folder);
            w.Ui(() => w.Control<Button>("btnLoadSource").PerformClick());
            WindowHarness.Wait(() => w.Ui(() => !w.Control<Button>("btnCancel").Visible));
            // After loading, the zipped store is found in the temp directory, inside a folder
            // named after the zip.
            string unzipped = w.Get<string>("strTempDirectory") + "\\" + zipped + "\\second.pst";
            // Rows read name (path) and are sorted with ordinal comparison, so the expected order
            // does not depend on culture.
            Assert.Equal(new[] { "broken.pst (" + folder + "\\broken.pst)", "first.pst (" + folder + "\\first.pst)", Path.GetFileName(source) + " (" + folder + ")", "second.pst (" + unzipped + ")" },
                w.Ui(() => w.Control<DataGridView>("dgvPSTList").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).OrderBy(n => n, StringComparer.Ordinal).ToArray()));
            return w;
        }

        private static string[] ImportLog(WindowHarness w)
        {
            string log = (w.Get<string>("strInstallationPath") + "ImportSummary.txt").Replace('\\', '/');
            // A missing log counts as empty, so the count taken before a first import is 0.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        [Fact]
        public void Rows_FollowTheirNodes_AndTheRemoveMenu()
        {
            using (WindowHarness w = LoadSources())
            {
                DataGridView grid = w.Control<DataGridView>("dgvPSTList");
                // Find walks the tree from the machine node, through the source folder's path,
                // down to the zipped store's node.
                TreeNode zipped = TestData.Find(w, Environment.MachineName, w.Ui(() => w.Control<TextBox>("tbDirectory").Text), "second.pst");
                w.Ui(() => zipped.Checked = false);
                w.Ui(() =>
                {
                    // A click in column 2 of row 0 opens that row's context menu, and the menu
                    // item removes the row. Together with the unchecked node's row, two rows are
                    // gone, leaving the two file rows.
                    w.Call("dgvPSTList_CellClick", grid, new DataGridViewCellEventArgs(2, 0));
                    w.Get<ToolStripMenuItem>("removeToolStripMenuItem").PerformClick();
                    w.Get<ContextMenuStrip>("cmsPSTList").Close();
                });
                // Splitting at the first space keeps only the name part of each row.
                Assert.Equal(new[] { "broken.pst", "first.pst" }, w.Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => ((string)r.Cells[1].Value).Split(' ')[0]).OrderBy(n => n).ToArray()));
            }
        }

        [Fact]
        public void Outlook_ReceivesEachListedMessageOnce_AndLogsWhatDoesNotOpen()
        {
            string outlook = TestData.NewFolder();
            using (WindowHarness w = LoadSources())
            {
                // A store folder listed under its listed file and folder is not copied again.
                TreeNode inbox = TestData.Find(w, Environment.MachineName, w.Ui(() => w.Control<TextBox>("tbDirectory").Text), "first.pst", "My Mail (0)", "Inbox (2)");
                // Inbox inside first.pst is checked even though first.pst is already listed;
                // duplicated copying would show up in the counts below.
                w.Ui(() => inbox.Checked = true);
                w.Ui(() => w.Control<TextBox>("tbSourceDirectory").Text = outlook);
                int logged = ImportLog(w).Length;
                w.Ui(() => w.Control<Button>("btnImport").PerformClick());
                // Only the lines this import added are checked, by skipping the count taken before
                // it.
                Assert.Single(ImportLog(w).Skip(logged), l => l.StartsWith("Not imported ") && l.Contains("broken.pst"));
                using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(outlook, "Outlook.pst")))
                {
                    // Four inbox messages, two from each good store, with first.pst's inbox
                    // counted only once.
                    Assert.Equal(4, pst.RootFolder.GetSubFolder("Inbox").ContentCount);
                    Assert.Equal(2, pst.RootFolder.GetSubFolder("Inbox").GetSubFolder("Projects").ContentCount);
                    Assert.Equal(2, pst.RootFolder.GetSubFolder("Sent Items").ContentCount);
                }
                // The closing message ends with the path of the Outlook.pst that was written.
                Assert.Contains(w.Messages, m => m.EndsWith(outlook + "\\Outlook.pst"));
            }
        }

        [Fact]
        public void Rows_AreParsedToTheirPaths_AndEntireRepositoryIsRefused()
        {
            using (WindowHarness w = new WindowHarness())
            {
                DataGridView grid = w.Control<DataGridView>("dgvPSTList");
                w.Ui(() =>
                {
                    // Rows read name (path). An OST row's path follows an [OST] - marker, which
                    // the parse removes.
                    grid.Rows.Add(1, @"a.pst (\mail\a.pst)", "Remove");
                    grid.Rows.Add(2, @"b.ost ([OST] -\mail\b.ost)", "Remove");
                    w.Control<TextBox>("tbSourceDirectory").Text = TestData.NewFolder();
                    w.Control<Button>("btnImport").PerformClick();
                });
                // alImportList holds the path parsed out of each row's text, in row order.
                Assert.Equal(new object[] { @"\mail\a.pst", @"\mail\b.ost" }, w.Get<System.Collections.ArrayList>("alImportList").ToArray());

                w.Ui(() =>
                {
                    // A checked top-level node adds an Entire Repository row, and the import is
                    // then refused with a message.
                    TreeNode root = w.Get<TreeView>("tvImportPST").Nodes.Add("machine");
                    root.Checked = true;
                    w.Control<Button>("btnImport").PerformClick();
                });
                Assert.Equal("Entire Repository", w.Ui(() => grid.Rows[2].Cells[1].Value));
                Assert.StartsWith("Entire Repository is intended only for export/convert", w.Messages.Last());
            }
        }

        private static ImapClient Connect()
        {
            ImapClient client = new ImapClient();
            // A plain connection with no TLS, to the local test server.
            client.Connect("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("IMAP_TEST_PORT")), MailKit.Security.SecureSocketOptions.None);
            client.Authenticate("tester", "secret");
            return client;
        }

        private static void ChooseImap(WindowHarness w, string password)
        {
            w.Ui(() =>
            {
                w.Control<ComboBox>("cmbImportTarget").SelectedIndex = 1;
                w.Control<TextBox>("txtServer").Text = "127.0.0.1";
                w.Control<TextBox>("txtPort").Text = Environment.GetEnvironmentVariable("IMAP_TEST_PORT");
                w.Control<TextBox>("txtUser").Text = "tester";
                w.Control<TextBox>("txtPassword").Text = password;
            });
        }

        [Fact]
        public void Imap_ReceivesEachListedMessageOnce_AndGoesOnPastWhatDoesNotOpen()
        {
            using (WindowHarness w = LoadSources())
            {
                ChooseImap(w, "secret");
                int logged = ImportLog(w).Length;
                w.Ui(() => w.Control<Button>("btnImport").PerformClick());
                // Eight messages: four from each of the two good stores, and none from the broken
                // one.
                Assert.Contains("8 messages were imported to the IMAP account tester.", w.Messages);
                Assert.Single(ImportLog(w).Skip(logged), l => l.StartsWith("Not imported ") && l.Contains("broken.pst"));
            }
            using (ImapClient client = Connect())
            {
                IMailFolder inbox = client.Inbox;
                inbox.Open(FolderAccess.ReadOnly);
                Assert.Equal(4, inbox.Count);
                IMailFolder projects = inbox.GetSubfolder("Projects");
                projects.Open(FolderAccess.ReadOnly);
                Assert.Equal("Project plan", projects.GetMessage(0).Subject);
                // Sent Items is looked up under the first personal namespace, the account root,
                // not under Inbox.
                IMailFolder sent = client.GetFolder(client.PersonalNamespaces[0]).GetSubfolder("Sent Items");
                sent.Open(FolderAccess.ReadOnly);
                Assert.Equal(2, sent.Count);
            }
        }

        [Fact]
        public void Imap_ARefusedLoginIsToldToTheUser()
        {
            using (WindowHarness w = LoadSources())
            {
                ChooseImap(w, "wrong");
                w.Ui(() => w.Control<Button>("btnImport").PerformClick());
                Assert.Contains(w.Messages, m => m.Contains("Authentication failed"));
                // After the refused login the Browse button is enabled again, so the window can be
                // used.
                Assert.True(w.Ui(() => w.Control<Button>("btnBrowse").Enabled));
            }
        }
    }
}
