/*
 * Drives the main window through WindowHarness to run each output format end to end, then checks
 * the files each format writes. Convert is the shared path: it loads a source folder, fills in the
 * output folder and format, lets the caller set extra options, answers the confirmation with Yes,
 * presses Submit and joins the conversion thread. Each test then reads the output back, through
 * Aspose's PersonalStorage for stores or as plain text. ConvertAndStop wraps Convert with a file
 * watcher that presses Submit and then Stop once the first output appears. Two tests call
 * MainWindow methods by reflection, with the window's fields set by hand.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace PSTConverterWizard.Tests
{
    /// <summary>Submit runs the chosen output's start method; each format's files; the Stop control.</summary>
    public class ConvertTests
    {
        /// <summary>Loads the folder, picks the output and options, submits and waits for the job.</summary>
        internal static WindowHarness Convert(string source, string output, string format, Action<WindowHarness> options = null)
        {
            // A new harness for each call, so every conversion starts from a fresh window; callers
            // dispose it with using.
            WindowHarness w = new WindowHarness();
            // The test helpers build paths with forward slashes, but the window is given
            // backslashes. Each later comparison with a window value converts the same way.
            w.Ui(() => w.Control<TextBox>("tbDirectory").Text = source.Replace('/', '\\'));
            w.Ui(() => w.Control<Button>("btnLoadSource").PerformClick());
            // Loading runs in the background while the Cancel button is visible. Waiting until it
            // is hidden means the source tree and list are filled before any option is set.
            WindowHarness.Wait(() => w.Ui(() => !w.Control<Button>("btnCancel").Visible));
            w.Ui(() =>
            {
                w.Control<TextBox>("tbOutputFolder").Text = output.Replace('/', '\\');
                ComboBox formats = w.Control<ComboBox>("cmbOutputFormat");
                // IndexOf returns -1 for a name the combo box does not list, and setting -1 leaves
                // no format selected.
                formats.SelectedIndex = formats.Items.IndexOf(format);
            });
            // Options run off the window's thread, so each caller wraps its own control changes in
            // Ui.
            if (options != null) options(w);
            // Sets the reply the harness gives to question boxes, so the confirmation shown on
            // Submit is accepted without a person.
            w.Answer = "Yes";
            // The job's field is read on the window's thread as the click returns. A short job
            // clears it before it shows its closing box, so then the job is that box's thread.
            int boxes = 0;
            Thread job = w.Ui(() =>
            {
                w.Control<Button>("btnSubmit").PerformClick();
                // Records how many threads had shown a box before Submit was pressed, so the
                // lookup below skips them.
                lock (w.BoxThreads) boxes = w.BoxThreads.Count;
                // The field is read in the same Ui call as the click, so no other window message
                // runs between the two.
                return w.Get<Thread>("conversionThread");
            });
            // A null thread means the job had already cleared its field. The first thread to show
            // a box after the recorded count is then taken as the job.
            if (job == null) WindowHarness.Wait(() => { lock (w.BoxThreads) return (job = w.BoxThreads.Skip(boxes).FirstOrDefault()) != null; });
            // A job still running after 60 seconds fails the test instead of hanging it. The
            // window is returned still open, so its messages stay available for asserts.
            Assert.True(job.Join(TimeSpan.FromSeconds(60)));
            return w;
        }

        /// <summary>A store, and beside it a file that does not open as one.</summary>
        private static string SourceWithPst()
        {
            string dir = TestData.NewFolder();
            TestData.MakePst(Path.Combine(dir, "mail.pst"));
            // Text under a .pst name cannot be opened as a store, which gives each format its
            // not-converted case.
            File.WriteAllText(Path.Combine(dir, "unreadable.pst"), "not a storage file");
            return dir;
        }

        private static string SourceWithMbox()
        {
            string dir = TestData.NewFolder();
            // Builds an mbox holding two messages, each begun by a 'From ' separator line. The
            // CRLF endings of the .eml text are turned into LF to match the rest of the file.
            File.WriteAllText(Path.Combine(dir, "box.mbx"), "From alice@example.com Mon Jan  1 10:00:00 2024\n" + TestData.Eml("Boxed one", "Mbox body one").Replace("\r\n", "\n")
                + "\nFrom bob@example.com Mon Jan  1 11:00:00 2024\n" + TestData.Eml("Boxed two", "Mbox body two").Replace("\r\n", "\n"));
            File.WriteAllText(Path.Combine(dir, "unreadable.pst"), "not a storage file");
            return dir;
        }

        /// <summary>A source that does not convert is named to the user; the job goes on with the others.</summary>
        private static void AssertToldNotConverted(WindowHarness w, string file = "unreadable.pst")
        {
            // Matches on the prefix and the file name only, so the path around the name may vary.
            Assert.Contains(w.Messages, m => m.StartsWith("Not converted: ") && m.Contains(file));
        }

        private static string Text(string path) { return File.ReadAllText(path); }

        [Fact]
        public void Pst_MergesTheSourcesIntoOneFile_AndSkipsOneThatFailsToOpen()
        {
            string source = SourceWithPst();
            // Adds a second unreadable store beside the one SourceWithPst already writes.
            File.WriteAllText(Path.Combine(source, "broken.pst"), "not a storage file");
            string output = TestData.NewFolder();
            using (WindowHarness w = Convert(source, output, "PST"))
            {
                AssertToldNotConverted(w, "broken.pst");
                // The merged file is looked for in the output folder under the name broken.pst.
                string merged = Path.Combine(output, "broken.pst");
                using (PersonalStorage pst = PersonalStorage.FromFile(merged))
                {
                    // Each source gets a top-level folder named after its file without the
                    // extension, and the store's own folders are nested inside it.
                    FolderInfo inbox = pst.RootFolder.GetSubFolder("mail").GetSubFolder("Inbox");
                    Assert.Equal(2, inbox.ContentCount);
                    Assert.Equal("Project plan", pst.ExtractMessage(inbox.GetSubFolder("Projects").GetContents()[0]).Subject);
                    Assert.Equal("IPF.Appointment", pst.RootFolder.GetSubFolder("mail").GetSubFolder("Calendar").ContainerClass);
                    // The source that failed to open still gets its folder, but the folder stays
                    // empty.
                    Assert.Equal(0, pst.RootFolder.GetSubFolder("broken").ContentCount);
                }
                Assert.Contains(w.Messages, m => m.Contains("Successfully Converted") && m.Contains(output.Replace('/', '\\')));
                // Polls, since the launch of Explorer on the output folder may be recorded after
                // the join has returned.
                WindowHarness.Wait(() => TestData.Opened().Contains("explorer.exe " + output.Replace('/', '\\')));
            }
        }

        [Fact]
        public void Pst_OneFilePerSource_NumbersTheNames()
        {
            string source = SourceWithPst();
            // The copy gives a second readable store, so two per-source files are written.
            File.Copy(Path.Combine(source, "mail.pst"), Path.Combine(source, "more.pst"));
            string output = TestData.NewFolder();
            // Taking mail-1.pst in advance shows that numbering skips a name already in use.
            // mail.pst becomes mail-2.pst, while more.pst, which has no clash, becomes more-1.pst.
            File.WriteAllText(Path.Combine(output, "mail-1.pst"), "taken");
            using (Convert(source, output, "PST", w => w.Ui(() => w.Control<CheckBox>("chkPstPerSource").Checked = true)))
            {
                Assert.True(File.Exists(Path.Combine(output, "mail-2.pst")));
                Assert.True(File.Exists(Path.Combine(output, "more-1.pst")));
                // In a per-source file the store's folders sit at the root, with no folder named
                // after the source.
                using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(output, "more-1.pst")))
                    Assert.Equal(2, pst.RootFolder.GetSubFolder("Inbox").ContentCount);
            }
        }

        [Fact]
        public void Pst_OneFilePerYear()
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (Convert(source, output, "PST", w => w.Ui(() => w.Control<CheckBox>("chkPstPerYear").Checked = true)))
            {
                // Messages are split into files named source_year.pst. The fixture's two inbox
                // messages and its sent message fall in one year, and the Projects message falls
                // in an earlier one, so Inbox here holds only its own two.
                using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(output, "mail_2024.pst")))
                {
                    Assert.Equal(2, pst.RootFolder.GetSubFolder("mail").GetSubFolder("Inbox").ContentCount);
                    Assert.Equal(1, pst.RootFolder.GetSubFolder("mail").GetSubFolder("Sent Items").ContentCount);
                }
                using (PersonalStorage pst = PersonalStorage.FromFile(Path.Combine(output, "mail_2023.pst")))
                    Assert.Equal(1, pst.RootFolder.GetSubFolder("mail").GetSubFolder("Inbox").GetSubFolder("Projects").ContentCount);
            }
        }

        [Fact]
        public void CheckPstSize_StartsTheNextFileWhenTheCurrentOnePassesTheChosenSize()
        {
            string output = TestData.NewFolder();
            // Calls CheckPstSize directly by reflection, on a window whose fields are set by hand
            // rather than by a conversion.
            using (WindowHarness w = new WindowHarness())
            {
                string current = Path.Combine(output, "big.pst");
                PersonalStorage pst = PersonalStorage.Create(current, FileFormatVersion.Unicode);
                w.Set("outputPst", pst);
                w.Set("strPstFilePath", current);
                w.Set("strCurrentPstFile", current);
                w.Set("strCurrentSourceFile", @"\in\mail.pst");
                // With split size option 0, a current file of 2147483648 + 1 bytes must count as
                // past the limit.
                w.Set("splitSizeOption", 0);
                FolderInfo source = pst.RootFolder.AddSubFolder("Inbox");
                // The arguments are given in the order CheckPstSize takes them: the output root,
                // an empty string, the folder name and the source folder.
                object[] args = { pst.RootFolder, "", "Inbox", source };
                // SetLength gives the file its full length in one call, without the test writing
                // any content.
                using (FileStream sparse = new FileStream(current + ".sparse", FileMode.Create)) sparse.SetLength(2147483648L + 1);
                // The size check reads the file named by strCurrentPstFile, so pointing it at the
                // long file trips the split while the real store stays small.
                w.Set("strCurrentPstFile", current + ".sparse");
                typeof(MainWindow).GetMethod("CheckPstSize").Invoke(w.Window, args);
                // The next file takes the first file's name with _1 added before the extension.
                string next = Path.Combine(output, "big_1.pst");
                Assert.Equal(next.Replace('/', '\\'), w.Get<string>("strCurrentPstFile").Replace('/', '\\'));
                Assert.True(w.Get<bool>("bPstSplit"));
                using (PersonalStorage split = PersonalStorage.FromFile(next))
                    Assert.NotNull(split.RootFolder.GetSubFolder("mail").GetSubFolder("Inbox"));
                File.Delete(current + ".sparse");
            }
        }

        [Fact]
        public void Mbox_OneFilePerSource()
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (WindowHarness w = Convert(source, output, "MBOX (one file per source)"))
            {
                AssertToldNotConverted(w);
                // Output goes into a folder named after the source file, extension kept. It holds
                // one mbox named after the file without its extension.
                string mbox = Text(Path.Combine(output, "mail.pst", "mail.mbox"));
                // Four 'From ' separators, one for each message in the store that MakePst writes.
                Assert.Equal(4, mbox.Split('\n').Count(l => l.StartsWith("From ")));
                Assert.Contains("Subject: Project plan", mbox);
                Assert.Contains("Sent body", mbox);
            }
        }

        [Fact]
        public void Mbox_OneFilePerFolder_AndTheDownloadFileRewritesMboxSources()
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (WindowHarness w = Convert(source, output, "MBOX (one file per folder)"))
            {
                AssertToldNotConverted(w);
                // With one file per folder, Inbox.mbox sits at the store's level, and a
                // subfolder's file goes into a directory named after its parent.
                Assert.Contains("Subject: Hello two", Text(Path.Combine(output, "mail.pst", "Inbox.mbox")));
                Assert.Contains("Plan body", Text(Path.Combine(output, "mail.pst", "Inbox", "Projects.mbox")));
            }
            source = SourceWithMbox();
            output = TestData.NewFolder();
            // The download format takes the mbox source and writes it again under the same file
            // name, inside a folder named after it.
            using (WindowHarness w = Convert(source, output, "MBOX download file"))
            {
                AssertToldNotConverted(w);
                string rewritten = Text(Path.Combine(output, "box.mbx", "box.mbx"));
                Assert.Contains("Subject: Boxed one", rewritten);
                Assert.Contains("Mbox body two", rewritten);
            }
        }

        [Fact]
        public void Eml_OneFilePerMessage_FoldersAsDirectories()
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (WindowHarness w = Convert(source, output, "EML"))
            {
                AssertToldNotConverted(w);
                string inbox = Path.Combine(output, "mail.pst", "Inbox");
                // Each message file is named after the message's subject.
                Assert.Contains("First body", Text(Path.Combine(inbox, "Hello one.eml")));
                Assert.Contains("Subject: Project plan", Text(Path.Combine(inbox, "Projects", "Project plan.eml")));
                // Only the two inbox messages count here, because Projects is a directory and
                // GetFiles does not list directories.
                Assert.Equal(2, Directory.GetFiles(inbox).Length);
                // The job's log lines reach the log it opens at its end.
                string log = w.Get<string>("strInstallationPath") + "PSTConverterWizardLogFile.txt";
                // The source line carries the store's full path with backslashes. The log path is
                // turned to forward slashes before the file is read.
                Assert.Contains("Source :" + source.Replace('/', '\\') + "\\mail.pst", Text(log.Replace('\\', '/')));
                // The log is opened in Notepad at the job's end. The launch line is matched by its
                // start and its file name.
                WindowHarness.Wait(() => TestData.Opened().Any(l => l.StartsWith("notepad ") && l.EndsWith("PSTConverterWizardLogFile.txt")));
            }
        }

        [Fact]
        public void Json_OneArrayPerFolder()
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (Convert(source, output, "JSON"))
            {
                string json = Text(Path.Combine(output, "mail.pst", "Inbox.json"));
                // The file is a single JSON array of objects, as its first two characters show.
                Assert.StartsWith("[{", json);
                Assert.Contains("\"Subject\":\"Hello one\"", json);
                // Only the start of the body value is matched, so whatever the body holds after
                // its text is left free.
                Assert.Contains("\"Body\":\"Second body", json);
            }
        }

        [Fact]
        public void Csv_MailAndTaskRows()
        {
            string source = TestData.NewFolder();
            using (PersonalStorage pst = PersonalStorage.Create(Path.Combine(source, "tasks.pst"), FileFormatVersion.Unicode))
            {
                FolderInfo folder = pst.RootFolder.AddSubFolder("Work");
                // The subject and body contain double quotes; the asserts below expect them
                // dropped from the CSV fields rather than doubled.
                folder.AddMessage(TestData.Message("Call \"Bob\"", "Mail \"body\""));
                // The extra headers give the second message the task class plus start and due
                // dates, which puts it in a task row.
                folder.AddMessage(TestData.Message("Write report", "Task notes", headers: "X-Message-Class: IPM.Task\r\nX-Task-Start: 2024-02-01\r\nX-Task-Due: 2024-02-05\r\n"));
            }
            string output = TestData.NewFolder();
            using (Convert(source, output, "CSV"))
            {
                string csv = Text(Path.Combine(output, "tasks.pst", "Work.csv"));
                Assert.Contains("\"Call Bob\",\"Mail body", csv);
                // Mail rows carry the sender, the folder name and the message class after the
                // subject and body.
                Assert.Contains("\"alice@example.com\",\"Work\",\"IPM.Note\",", csv);
                // A task row starts on a new line with subject, start, due and notes. The dates
                // are expected in DateTime's default string form for the current culture, the same
                // form this concatenation produces.
                Assert.Contains(Environment.NewLine + "\"Write report\",\"" + new DateTime(2024, 2, 1) + "\",\"" + new DateTime(2024, 2, 5) + "\",\"Task notes", csv);
            }
        }

        /// <summary>
        /// All three format names are expected to give one PDF per message, under directories for
        /// the store and its folders.
        /// </summary>
        [Theory]
        [InlineData("PDF")]
        [InlineData("PDF from OST/PST")]
        [InlineData("PDF (16)")]
        public void Pdf_OneFilePerMessage(string format)
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (WindowHarness w = Convert(source, output, format))
            {
                AssertToldNotConverted(w);
                string pdf = Path.Combine(output, "mail.pst", "Inbox", "Hello one.pdf");
                // A PDF file begins with the %PDF header, so this shows a real document was
                // written.
                Assert.StartsWith("%PDF", Text(pdf));
                Assert.True(File.Exists(Path.Combine(output, "mail.pst", "Sent Items", "Sent one.pdf")));
            }
        }

        [Fact]
        public void Pdf_TarGzStaysBehindTheUnlockCheck()
        {
            string source = SourceWithMbox();
            string output = TestData.NewFolder();
            // With this format the PDFs land under box.mbx/box, named after the mbox file without
            // its extension, and no .tar.gz appears in the output folder.
            using (WindowHarness w = Convert(source, output, "PDF packed as tar.gz"))
            {
                AssertToldNotConverted(w);
                Assert.True(File.Exists(Path.Combine(output, "box.mbx", "box", "Boxed two.pdf")));
                Assert.Empty(Directory.GetFiles(output, "*.tar.gz"));
                // This log name is joined with a leading separator, and the line checked names the
                // mbox source with its full path.
                string log = (w.Get<string>("strInstallationPath") + "\\output.log").Replace('\\', '/');
                Assert.Contains("Processing MBOX File: " + source.Replace('/', '\\') + "\\box.mbx", File.ReadAllText(log));
            }
        }

        [Fact]
        public void Txt_OneFilePerMessage()
        {
            string source = SourceWithPst();
            string output = TestData.NewFolder();
            using (Convert(source, output, "TXT"))
            {
                // Each TXT file holds headers such as Subject, followed by the body.
                string text = Text(Path.Combine(output, "mail.pst", "Inbox", "Hello two.txt"));
                Assert.Contains("Subject: Hello two", text);
                Assert.Contains("Second body", text);
            }
        }

        /// <summary>Converts, pressing Submit again and then Stop as soon as the job's first output appears.</summary>
        internal static WindowHarness ConvertAndStop(string source, string output, string format)
        {
            // The watcher sees any file or directory created under the output folder, which is the
            // first sign the job has started writing.
            using (FileSystemWatcher watcher = new FileSystemWatcher(output) { IncludeSubdirectories = true })
            {
                WindowHarness stopper = null;
                watcher.Created += (s, e) =>
                {
                    // Events can arrive on several threads. EnableRaisingEvents is checked and
                    // then cleared as a flag, so that later events return early, as do events
                    // raised before stopper is set.
                    if (stopper == null || !watcher.EnableRaisingEvents) return;
                    watcher.EnableRaisingEvents = false;
                    // Submit is pressed while the job is running; the Stop test expects it to be
                    // refused with a message.
                    stopper.Ui(() => stopper.Control<Button>("btnSubmit").PerformClick());
                    stopper.Ui(() => stopper.Control<Button>("btnStop").PerformClick());
                };
                // The watcher is armed from the options callback, after the form is filled and
                // just before Submit. It is disposed once Convert has joined the job.
                return Convert(source, output, format, h => { stopper = h; watcher.EnableRaisingEvents = true; });
            }
        }

        /// <summary>Three stores, the first big enough to be still converting when Stop is pressed.</summary>
        internal static string SourceToStop()
        {
            string source = TestData.NewFolder();
            using (PersonalStorage pst = PersonalStorage.Create(Path.Combine(source, "a.pst"), FileFormatVersion.Unicode))
            {
                FolderInfo inbox = pst.RootFolder.AddSubFolder("Inbox");
                // 150 messages keep the first store converting long enough for Stop to arrive
                // while it is still running.
                for (int i = 0; i < 150; i++) inbox.AddMessage(TestData.Message("Message " + i, "Body " + i));
            }
            TestData.MakePst(Path.Combine(source, "b.pst"));
            TestData.MakePst(Path.Combine(source, "c.pst"));
            return source;
        }

        [Fact]
        public void Stop_LeavesTheLaterFilesUnconverted_AndASecondSubmitIsRefused()
        {
            string output = TestData.NewFolder();
            using (WindowHarness w = ConvertAndStop(SourceToStop(), output, "EML"))
            {
                // The first store was started, so its folder exists; after Stop, the later stores
                // are never begun.
                Assert.True(Directory.Exists(Path.Combine(output, "a.pst")));
                Assert.False(Directory.Exists(Path.Combine(output, "b.pst")));
                Assert.False(Directory.Exists(Path.Combine(output, "c.pst")));
                Assert.Contains("Cannot submit request. Migration is going on.", w.Messages);
                Assert.Contains(w.Messages, m => m.StartsWith("Finished successfully!"));
                // Once the job finishes it leaves its thread field null.
                Assert.Null(w.Get<Thread>("conversionThread"));
            }
        }

        [Fact]
        public void MapExtension_GivesEachGroupItsOwnSuffixes()
        {
            // GetUninitializedObject builds a MainWindow without running its constructor, so no
            // form or controls exist. Only formatGroup is set.
            MainWindow window = (MainWindow)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainWindow));
            typeof(MainWindow).GetField("formatGroup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(window, 9);
            // Each suffix taken from Strings is appended to a name, and for this group
            // MapExtension must return that same suffix.
            foreach (int suffix in new[] { 36732, 36747 })
            {
                object[] args = { "name" + Strings.Get(suffix) };
                Assert.Equal(Strings.Get(suffix), typeof(MainWindow).GetMethod("MapExtension", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(window, args));
            }
        }
    }
}
