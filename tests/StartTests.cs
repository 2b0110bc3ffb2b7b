/*
 * Drives the real main window through WindowHarness to check what it shows at start, how it
 * answers a request to close, and how its output-folder and document-type controls follow their
 * check boxes. Each test builds its own harness in a using block, so the window is hidden and box
 * answering stops when the test ends. PrepareOutlookFolders first puts the per-user Outlook data
 * folders into a known state, because the start-up tests depend on whether a .pst file is found
 * there. Parallel runs are turned off for the assembly because all harnesses share one UI thread
 * and the same user folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSTConverterWizard.Tests
{
    /// <summary>Start, closing, the output folder and the document type, through the window.</summary>
    public class StartTests
    {
        /// <summary>
        /// These two folders lie under the current user's local application data and personal
        /// folders, so the start-up tests create, fill and delete real folders of the user running
        /// them.
        /// </summary>
        private static readonly string OutlookFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "Outlook");
        private static readonly string OutlookFilesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Outlook Files");

        /// <summary>
        /// Creates both folders, then either writes an empty archive.pst into the first one or
        /// deletes it. A window opened next therefore finds exactly one data file there or none.
        /// File.Delete does not throw when the file is already missing.
        /// </summary>
        private static void PrepareOutlookFolders(bool withArchive)
        {
            Directory.CreateDirectory(OutlookFolder);
            Directory.CreateDirectory(OutlookFilesFolder);
            string archive = Path.Combine(OutlookFolder, "archive.pst");
            if (withArchive) File.WriteAllText(archive, "");
            else File.Delete(archive);
        }

        [Fact]
        public void Start_FindsTheOutlookDataFileFolder()
        {
            PrepareOutlookFolders(true);
            using (WindowHarness w = new WindowHarness())
            {
                // The window is expected to show paths with backslashes, so a path built with
                // forward slashes is converted before the texts are compared.
                string expected = OutlookFolder.Replace('/', '\\');
                Assert.Equal(expected, w.Ui(() => w.Control<TextBox>("tbSourceDirectory").Text));
                Assert.Equal(expected, w.Ui(() => w.Control<TextBox>("tbDirectory").Text));
                Assert.True(w.Ui(() => w.Control<RadioButton>("radSelectDir").Checked));
                // The harness constructor only waits for the temp path to be set. This checks that
                // the folder was also created on disk.
                Assert.True(Directory.Exists(w.Get<string>("strTempDirectory")));
            }
        }

        [Fact]
        public void Start_WithoutOutlookDataFiles_SelectsBrowsing()
        {
            // Once with the data-file folders there but empty, once with no such folders at all.
            foreach (bool foldersExist in new[] { true, false })
            {
                // The archive is deleted first. When foldersExist is false, both folders are then
                // removed recursively, so the second pass also covers a machine with no data
                // folders at all.
                PrepareOutlookFolders(false);
                if (!foldersExist)
                {
                    Directory.Delete(OutlookFolder, true);
                    Directory.Delete(OutlookFilesFolder, true);
                }
                using (WindowHarness w = new WindowHarness())
                {
                    // With no data file found, the window must select the single-file choice,
                    // disable the folder choice, and enable the browse button and its label.
                    Assert.True(w.Ui(() => w.Control<RadioButton>("radSelectSinglePST").Checked));
                    Assert.False(w.Ui(() => w.Control<RadioButton>("radSelectDir").Enabled));
                    Assert.True(w.Ui(() => w.Control<Button>("buttonLook").Enabled));
                    Assert.True(w.Ui(() => w.Control<Label>("labelLook").Enabled));
                }
            }
        }

        [Fact]
        public void Closing_AsksFirst_AndIsRefusedWhileAJobRuns()
        {
            using (WindowHarness w = new WindowHarness())
            {
                // Answering No to the confirm box must leave the window open, and that box must be
                // the only message shown so far.
                w.Answer = "No";
                w.Ui(() => w.Window.Close());
                Assert.True(w.Ui(() => w.Window.Visible));
                Assert.Contains("Do you want to remove background conversion process", Assert.Single(w.Messages));

                // A thread that sleeps three seconds is put into conversionThread so the window
                // sees a live job. Even with OK answered, the window must stay visible, and the
                // second message must be exactly "[17]". Join waits out the sleep so the thread
                // does not outlive the test.
                Thread job = new Thread(() => Thread.Sleep(3000));
                job.Start();
                w.Set("conversionThread", job);
                w.Answer = "OK";
                w.Ui(() => w.Window.Close());
                Assert.True(w.Ui(() => w.Window.Visible));
                Assert.Equal("[17]", w.Messages[1]);
                job.Join();
            }
        }

        [Fact]
        public void ViewLogs_OpensTheProgramsLog()
        {
            using (WindowHarness w = new WindowHarness())
            {
                // The click must launch notepad on the installation path joined with the log name.
                // The launch is read back from the file that STUB_OPEN_LOG names, polled for up to
                // the default 30 seconds.
                w.Ui(() => w.Control<Button>("BtnViewLogs").PerformClick());
                string expected = "notepad " + w.Get<string>("strInstallationPath") + Constants.debug_log;
                WindowHarness.Wait(() => TestData.Opened().Contains(expected));
            }
        }

        [Fact]
        public void OutputFolder_FollowsTheBesideSourceCheckBox()
        {
            using (WindowHarness w = new WindowHarness())
            {
                // strSourceDirectory is set directly so the expected parent is known. With the box
                // checked, the output becomes the parent, \data\mail, and browsing is disabled.
                // Unchecked, the output becomes a PSTConverterWizard_ folder on the desktop and
                // browsing is enabled again.
                w.Set("strSourceDirectory", @"\data\mail\box");
                CheckBox beside = w.Control<CheckBox>("chkBodyOnly");
                TextBox output = w.Control<TextBox>("tbOutputFolder");
                w.Ui(() => beside.Checked = true);
                Assert.Equal(@"\data\mail", w.Ui(() => output.Text));
                Assert.False(w.Ui(() => w.Control<Button>("btnBrowseOutput").Enabled));
                w.Ui(() => beside.Checked = false);
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).Replace('/', '\\');
                Assert.StartsWith(desktop + "\\PSTConverterWizard_", w.Ui(() => output.Text));
                Assert.True(w.Ui(() => w.Control<Button>("btnBrowseOutput").Enabled));
            }
        }

        [Fact]
        public void DocumentTypeCombos_FollowTheirCheckBoxes_AndKeepTheIndex()
        {
            using (WindowHarness w = new WindowHarness())
            {
                // Each triple names a check box, the combo box it enables, and the window field
                // that must follow the combo's selected index. The field is read right after the
                // selection, so the index must be stored at once.
                foreach (string[] pair in new[] { new[] { "cbSelectOpenAdMode", "cbDocType", "intDocIndex" }, new[] { "cbSelectOpenAdModeImport", "cbImportDocType", "intImportDocIndex" } })
                {
                    CheckBox check = w.Control<CheckBox>(pair[0]);
                    ComboBox combo = w.Control<ComboBox>(pair[1]);
                    w.Ui(() => check.Checked = true);
                    Assert.True(w.Ui(() => combo.Enabled));
                    w.Ui(() => combo.SelectedIndex = 2);
                    Assert.Equal(2, w.Get<int>(pair[2]));
                    // Unchecking must disable the combo box again, for both pairs.
                    w.Ui(() => check.Checked = false);
                    Assert.False(w.Ui(() => combo.Enabled));
                }
            }
        }
    }
}
