/*
 * Runs the Lotus Notes and Exchange or Office 365 targets through ConvertTests.Convert and checks
 * what they leave on disk. Here a Notes database is read as text made of documents separated by
 * blank lines, and a server is a folder holding one directory per mailbox, made by Server. The
 * environment variables NOTES_DATA and NOTES_VERSION, together with a mapping file, feed the
 * window's settings. ServerFields and MappedServerFields return option callbacks that fill in the
 * server form and, for mapping, load a CSV that pairs a file-name match with a mailbox.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PSTConverterWizard.Tests
{
    /// <summary>Lotus Notes and Exchange / Office 365, through the window.</summary>
    public class MigrationTests
    {
        private static string[] Documents(string database)
        {
            // Splits the database at blank lines and keeps only the documents whose text starts
            // with the memo form line.
            return File.ReadAllText(database).Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries).Where(d => d.StartsWith("Form: Memo")).ToArray();
        }

        [Fact]
        public void Notes_OneDatabasePerSource_OneDocumentPerMessage()
        {
            // SetEnvironmentVariable changes the whole process, so NOTES_DATA stays set for any
            // later test in the same run.
            Environment.SetEnvironmentVariable("NOTES_DATA", TestData.NewFolder());
            string source = TestData.NewFolder();
            TestData.MakePst(Path.Combine(source, "first.pst"));
            TestData.MakePst(Path.Combine(source, "second.pst"));
            string output = TestData.NewFolder();
            // The all-versions box is ticked in the options callback, and it changes the closing
            // message checked below.
            using (WindowHarness w = ConvertTests.Convert(source, output, "Lotus Notes", h => h.Ui(() => h.Control<CheckBox>("chkAllVersions").Checked = true)))
            {
                foreach (string name in new[] { "first.nsf", "second.nsf" })
                {
                    string[] documents = Documents(Path.Combine(output, name));
                    // Four memo documents per database, one for each message in a MakePst store.
                    Assert.Equal(4, documents.Length);
                    // The Folder item joins the path of the message's folder with backslashes.
                    Assert.Contains(documents, d => d.Contains("Subject: Project plan") && d.Contains("Folder: Inbox\\Projects") && d.Contains("Body: Plan body"));
                }
                Assert.Contains(w.Messages, m => m.StartsWith("Finished converting your selected Mail Archives to the Notes application for all Domino versions."));
                // No template file is left behind in the output folder.
                Assert.Empty(Directory.GetFiles(output, "*.ntf"));
                string log = (w.Get<string>("strInstallationPath") + "\\ConversionLog.txt").Replace('\\', '/');
                Assert.Contains("Processing MB File : " + source.Replace('/', '\\') + "\\first.pst", File.ReadAllText(log));
                // The conversion log is shown in Explorer when the job ends, so the launch is
                // polled for.
                WindowHarness.Wait(() => TestData.Opened().Any(l => l.StartsWith("explorer.exe ") && l.EndsWith("ConversionLog.txt")));
            }
        }

        [Fact]
        public void Notes_Stop_LeavesTheLaterSourcesUnconverted()
        {
            string output = TestData.NewFolder();
            using (WindowHarness w = ConvertTests.ConvertAndStop(ConvertTests.SourceToStop(), output, "Lotus Notes"))
            {
                Assert.True(File.Exists(Path.Combine(output, "a.nsf")));
                Assert.False(File.Exists(Path.Combine(output, "b.nsf")));
                Assert.False(File.Exists(Path.Combine(output, "c.nsf")));
                // Without the all-versions box, the closing message's first line ends directly
                // after its sentence.
                Assert.Contains(w.Messages, m => m.StartsWith("Finished converting your selected Mail Archives to the Notes application." + Environment.NewLine));
            }
        }

        [Fact]
        public void Notes_AVersionItCannotParse_IsToldToTheUser()
        {
            // Sets a version string that cannot be parsed. It is cleared in finally so that later
            // tests see the variable unset.
            Environment.SetEnvironmentVariable("NOTES_VERSION", "Release 9");
            try
            {
                string source = TestData.NewFolder();
                TestData.MakePst(Path.Combine(source, "first.pst"));
                string output = TestData.NewFolder();
                using (WindowHarness w = ConvertTests.Convert(source, output, "Lotus Notes"))
                {
                    Assert.Contains(w.Messages, m => m.StartsWith("Lotus Notes is not correctly installed on this system."));
                    // When the install check fails, nothing is written to the output folder.
                    Assert.Empty(Directory.GetFiles(output));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("NOTES_VERSION", null);
            }
        }

        private static string Server(params string[] mailboxes)
        {
            string server = TestData.NewFolder();
            // Each mailbox is a directory named after its address.
            foreach (string mailbox in mailboxes) Directory.CreateDirectory(Path.Combine(server, mailbox));
            return server;
        }

        private static Action<WindowHarness> ServerFields(string server, Action<WindowHarness> more = null)
        {
            return w =>
            {
                w.Ui(() =>
                {
                    w.Control<TextBox>("txtServer").Text = server;
                    w.Control<TextBox>("txtUser").Text = "admin@example.com";
                    w.Control<TextBox>("txtPassword").Text = "secret";
                    // The output box gets a folder name; the asserts find it joined by a string
                    // from Strings to the source name inside the mailbox.
                    w.Control<TextBox>("tbOutputFolder").Text = "Migrated";
                });
                if (more != null) more(w);
            };
        }

        /// <summary>The server fields, the mapping file read, mapping to mailboxes on, and the given placement box ticked.</summary>
        private static Action<WindowHarness> MappedServerFields(string server, string mapping, string placement)
        {
            return ServerFields(server, w =>
            {
                // Set before the mapping button is clicked, so the file dialog that button opens
                // receives this mapping file.
                w.OpenFiles = mapping;
                w.Ui(() =>
                {
                    w.Control<Button>("btnMappingFile").PerformClick();
                    w.Control<CheckBox>("chkMapMailboxes").Checked = true;
                    w.Control<CheckBox>(placement).Checked = true;
                });
            });
        }

        [Fact]
        public void Office365_PutsEachSourceFolderUnderTheMailbox()
        {
            string server = Server("admin@example.com");
            string source = TestData.NewFolder();
            TestData.MakePst(Path.Combine(source, "mail.pst"));
            // The output folder is empty, because the target is the server rather than a local
            // folder.
            using (WindowHarness w = ConvertTests.Convert(source, "", "Office 365", ServerFields(server)))
            {
                // Mail goes into the signed-in user's mailbox, under a folder built from the
                // output name, a string from Strings and the source name.
                string root = Path.Combine(server, "admin@example.com", "Migrated" + Strings.Get(27728) + "mail");
                Assert.Equal(2, Directory.GetFiles(Path.Combine(root, "Inbox"), "*.eml").Length);
                Assert.Contains("Subject: Project plan", File.ReadAllText(Directory.GetFiles(Path.Combine(root, "Inbox", "Projects"))[0]));
                Assert.Single(Directory.GetFiles(Path.Combine(root, "Sent Items")));
                // Once the job finishes it leaves its thread field null.
                Assert.Null(w.Get<System.Threading.Thread>("conversionThread"));
            }
        }

        [Fact]
        public void Exchange_MapsEachFileToAMailbox_FirstMatchWins_UnmatchedAndMissingAreSkipped()
        {
            string server = Server("admin@example.com", "alice@example.com", "bob@example.com");
            string source = TestData.NewFolder();
            foreach (string user in new[] { "alice", "bob", "carol", "dave" })
                TestData.MakePst(Path.Combine(Directory.CreateDirectory(Path.Combine(source, user)).FullName, user + ".pst"));
            string mapping = Path.Combine(TestData.NewFolder(), "mapping.csv");
            // Each line pairs a match with a mailbox, and the first matching line wins. alice.pst
            // matches 'al' first, so it goes to that line's mailbox, not to the one on the later
            // 'alice' line. carol's mailbox does not exist on the server and dave has no line, so
            // both are skipped.
            File.WriteAllLines(mapping, new[] { "al,alice@example.com", "alice,bob@example.com", "bob,bob@example.com", "carol,carol@example.com" });
            using (ConvertTests.Convert(source, "", "Exchange server, no impersonation retry", MappedServerFields(server, mapping, "chkUnderMailboxRoot")))
            {
                string folder = "Migrated" + Strings.Get(27728);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(server, "alice@example.com", folder + "alice", "Inbox")).Length);
                Assert.Equal(2, Directory.GetFiles(Path.Combine(server, "bob@example.com", folder + "bob", "Inbox")).Length);
                Assert.False(Directory.Exists(Path.Combine(server, "bob@example.com", folder + "alice")));
                Assert.False(Directory.Exists(Path.Combine(server, "carol@example.com")));
                // The signed-in account's own mailbox receives nothing.
                Assert.Empty(Directory.GetDirectories(Path.Combine(server, "admin@example.com")));
            }
        }

        [Theory]
        [InlineData("Exchange server")]
        [InlineData("Exchange server, no impersonation retry")]
        public void Exchange_IntoTheMailboxRoot_AFileWhoseFolderIsMissingIsSkipped(string target)
        {
            string server = Server("admin@example.com", "alice@example.com", "erin@example.com");
            // Only Alice's mailbox holds the folder that the mail goes into.
            string aliceRoot = Directory.CreateDirectory(Path.Combine(server, "alice@example.com", Strings.Get(33926))).FullName;
            string source = TestData.NewFolder();
            foreach (string user in new[] { "alice", "erin" })
                TestData.MakePst(Path.Combine(Directory.CreateDirectory(Path.Combine(source, user)).FullName, user + ".pst"));
            string mapping = Path.Combine(TestData.NewFolder(), "mapping.csv");
            File.WriteAllLines(mapping, new[] { "alice,alice@example.com", "erin,erin@example.com" });
            // Both targets, with and without retry, must leave the same result.
            using (ConvertTests.Convert(source, "", target, MappedServerFields(server, mapping, "chkMailboxRoot")))
            {
                // Erin's mail does not go into Alice's folder, where the file before hers went.
                Assert.Equal(2, Directory.GetFiles(Path.Combine(aliceRoot, "Inbox")).Length);
                // Nothing at all is created in the second mailbox, not even a folder.
                Assert.Empty(Directory.GetDirectories(Path.Combine(server, "erin@example.com")));
            }
        }
    }
}
