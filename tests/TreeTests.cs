/*
 * Checks how the window fills its import tree: from a typed folder, from the folder choice, and
 * from files picked in an open dialog. It also checks that the folder walk stops when the cancel
 * flag is set. Loads run in the background, so each test starts one through the window's controls
 * and then polls with WaitForLoad. Paths in the tree are checked with TestData.Find, going from
 * the machine name down through the folder, the file and the store to its folders, each folder
 * shown with its message count in brackets.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace PSTConverterWizard.Tests
{
    /// <summary>Loading sources into the tree, and the rules the loading rests on.</summary>
    public class TreeTests
    {
        private static void WaitForLoad(WindowHarness w)
        {
            // Both conditions are read together on the UI thread: the cancel button must be hidden
            // and backgroundWorker1 must no longer be busy. Wait gives up with a timeout after 30
            // seconds.
            WindowHarness.Wait(() => w.Ui(() => !w.Control<Button>("btnCancel").Visible && !w.Get<System.ComponentModel.BackgroundWorker>("backgroundWorker1").IsBusy));
        }

        [Fact]
        public void LoadFolder_ListsEachFileWithItsFolders()
        {
            string dir = TestData.NewFolder();
            TestData.MakePst(Path.Combine(dir, "mail.pst"));
            // A text file with a .pst name must still get a node, together with a message that
            // names it as not valid.
            File.WriteAllText(Path.Combine(dir, "broken.pst"), "not a storage file");
            string inner = TestData.MakePst(Path.Combine(TestData.NewFolder(), "inner.pst"));
            // The .pstz holds inner.pst. It must be listed under the source folder by the inner
            // file's name, with a Tag path inside strTempDirectory.
            TestData.Zip(Path.Combine(dir, "zipped.pstz"), inner);
            using (WindowHarness w = new WindowHarness())
            {
                w.Ui(() => w.Control<TextBox>("tbDirectory").Text = dir);
                w.Ui(() => w.Control<Button>("btnLoadSource").PerformClick());
                WaitForLoad(w);

                string machine = Environment.MachineName;
                Assert.NotNull(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Inbox (2)", "Projects (1)"));
                Assert.NotNull(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Calendar (0)"));
                Assert.NotNull(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Sent Items (1)"));
                Assert.NotNull(TestData.Find(w, machine, dir, "broken.pst"));
                Assert.Contains(w.Messages, m => m.Contains("broken.pst") && m.Contains("it is not valid"));
                // The .pstz is unzipped into the converter temp folder and its store listed.
                TreeNode unzipped = TestData.Find(w, machine, dir, "inner.pst");
                Assert.NotNull(TestData.Find(w, machine, dir, "inner.pst", "My Mail (0)", "Inbox (2)"));
                // Tag is turned back to forward slashes before File.Exists is called, because the
                // window stores the path with backslashes.
                Assert.True(File.Exists(((string)unzipped.Tag).Replace('\\', '/')));
                Assert.StartsWith(w.Get<string>("strTempDirectory"), (string)unzipped.Tag);

                // Loading again unzips the .pstz again, over what the first load unzipped.
                w.Ui(() => w.Control<Button>("btnLoadSource").PerformClick());
                WaitForLoad(w);
                Assert.NotNull(TestData.Find(w, machine, dir, "inner.pst", "My Mail (0)", "Inbox (2)"));
            }
        }

        [Fact]
        public void ChosenFolder_IsLoadedOnTheWorker_AndOfficesLeavesOutSystemFolders()
        {
            string dir = TestData.NewFolder();
            // The store is reopened to add Deleted Items with a subfolder Old. This gives a system
            // folder whose child must survive the cbOffices filter.
            using (PersonalStorage pst = PersonalStorage.FromFile(TestData.MakePst(Path.Combine(dir, "mail.pst")), true))
                pst.RootFolder.AddSubFolder("Deleted Items").AddSubFolder("Old");
            using (WindowHarness w = new WindowHarness())
            {
                w.Ui(() =>
                {
                    // The single-file choice is selected first, so the final switch to the folder
                    // choice is a real change. That change is what starts the load here, because
                    // no load button is clicked.
                    w.Control<CheckBox>("cbOffices").Checked = true;
                    w.Control<TextBox>("tbSourceDirectory").Text = dir;
                    w.Control<RadioButton>("radSelectSinglePST").Checked = true;
                    w.Control<RadioButton>("radSelectDir").Checked = true;
                });
                WaitForLoad(w);

                string machine = Environment.MachineName;
                Assert.NotNull(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Inbox (2)", "Projects (1)"));
                Assert.NotNull(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Sent Items (1)"));
                // With cbOffices checked, Calendar must be missing, and Old, the child of Deleted
                // Items, must be listed directly under the store.
                Assert.Null(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Calendar (0)"));
                // A left-out folder's subfolders sit where it would have.
                Assert.NotNull(TestData.Find(w, machine, dir, "mail.pst", "My Mail (0)", "Old (0)"));
            }
        }

        [Fact]
        public void ChosenFiles_ListTheFoldersTheirMarkerHeadersName()
        {
            string dir = TestData.NewFolder();
            // The .sbex file is written as mbox text with LF line ends: a From separator line,
            // then a message whose X-PSTCONVERTER header lists Inbox/Work and Archive.
            string sbex = Path.Combine(dir, "note.sbex");
            // The second message is damaged: reading it fails, and the scan ends there.
            File.WriteAllText(sbex, "From alice@example.com Mon Jan  1 10:00:00 2024\n" + TestData.Eml("Converted", "body", headers: "X-PSTCONVERTER: Inbox/Work,Archive\r\n").Replace("\r\n", "\n")
                + "From bob@example.com Mon Jan  1 11:00:00 2024\n: no field name\nSubject: damaged\n\nbody\n");
            using (WindowHarness w = new WindowHarness())
            {
                // Setting OpenFiles makes the harness type this path into the next open dialog and
                // press Open. The harness does this once and then clears OpenFiles.
                w.OpenFiles = sbex;
                w.Ui(() => w.Control<RadioButton>("radSelectSinglePST").Checked = true);
                w.Ui(() => w.Control<Button>("buttonLook").PerformClick());
                WaitForLoad(w);

                string machine = Environment.MachineName;
                string folder = dir.Replace('/', '\\');
                // Picking a file must put its folder, written with backslashes, into tbDirectory.
                Assert.Equal(folder, w.Ui(() => w.Control<TextBox>("tbDirectory").Text));
                // A slash in the header value must give nested folders, Work under Inbox, and a
                // comma must separate folders. An EAC node is expected under the file as well.
                Assert.NotNull(TestData.Find(w, machine, folder, "note.sbex", "Inbox", "Work"));
                Assert.NotNull(TestData.Find(w, machine, folder, "note.sbex", "Archive"));
                Assert.NotNull(TestData.Find(w, machine, folder, "note.sbex", "EAC"));
            }
        }

        [Fact]
        public void CancelFlag_StopsTheFolderWalk()
        {
            string dir = TestData.NewFolder();
            TestData.MakePst(Path.Combine(dir, "mail.pst"));
            using (WindowHarness w = new WindowHarness())
            {
                // The parent node is added to the tree on the UI thread. CancelJob is set before
                // the walk starts, so the walk must add nothing to the parent.
                TreeNode parent = new TreeNode("parent");
                w.Ui(() => w.Get<TreeView>("tvImportPST").Nodes.Add(parent));
                w.Set("CancelJob", true);
                // MakeTreeViewMenu is called by reflection on a separate thread, as the worker
                // would call it. Call picks the overload from the runtime types of the arguments,
                // string and TreeNode. After Join, the parent must still have no children.
                Thread walk = new Thread(() => w.Call("MakeTreeViewMenu", dir, parent));
                walk.Start();
                walk.Join();
                Assert.Equal(0, w.Ui(() => parent.Nodes.Count));
            }
        }
    }
}
