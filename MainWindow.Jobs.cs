/*
 * Starts a conversion job on a background thread and writes each source message in the chosen
 * output format. AddtoConvProcessWindow reads the output choice into shared fields (targetType,
 * splitSizeOption, bPstSplit), connects the Exchange client first for server targets, and then
 * runs that choice's start method. The readers ReadFolderStructure (for PST/OST stores) and
 * ReadFolderStructure_MBOX (for MBOX-family files) both pass a folder's messages to WriteFolder.
 * WriteFolder branches on a numeric code to write PST folders, CSV rows, mbox files, Notes
 * documents, Exchange items, text, JSON, EML or PDF files. The remaining helpers build output
 * paths and load the folder-to-mailbox mapping.
 */
namespace PSTConverterWizard
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;
    using Aspose.Email.Clients.Exchange.WebService;
    using Aspose.Email;
    using Aspose.Email.Clients.Exchange;
    using Aspose.Email.Mapi;
    using Aspose.Email.Storage.Mbox;
    using Aspose.Email.Storage.Pst;

    public partial class MainWindow
    {
        /// <summary>
        /// The window's output choices: the start method each runs, and the target value
        /// (targetType) it compares: 30 Office 365, 32 Exchange server, 25 the
        /// download file of doStart.
        /// </summary>
        private KeyValuePair<string, KeyValuePair<ThreadStart, int>>[] OutputChoices()
        {
            // AddtoConvProcessWindow indexes this array by the output combo's selected index, so
            // an entry's position decides which start method a selection runs. A target value of
            // 30 or 32 makes that method connect to Exchange before the thread starts.
            return new[]
            {
                Choice("PST", StartConversionProcess, 0),
                Choice("MBOX (one file per source)", RefreshEvents_MBOX, 0),
                Choice("MBOX (one file per folder)", RefreshEvents_MBOX_Seprate, 0),
                Choice("MBOX for a Notes database", RefreshEvents_Notes_Dbase, 0),
                Choice("MBOX download file", doStart, 25),
                Choice("EML", Execute_Click_MBOX_EML_EMLH, 0),
                Choice("JSON", Execute_Click_MBOX_JSON, 0),
                Choice("CSV", Execute_Click_MBOX_EXCH, 0),
                Choice("PDF", Execute_Click_MBOX_PDF, 0),
                Choice("PDF from OST/PST", doStartOST_PST_To_PDF, 0),
                Choice("PDF packed as tar.gz", doStartMBOXToPDF, 0),
                Choice("PDF (2)", StartConversion2, 0),
                Choice("PDF (16)", StartConversion16, 0),
                Choice("PDF (17)", StartConversion17, 0),
                Choice("PDF (18)", StartConversion18, 0),
                Choice("PDF (19)", StartConversion19, 0),
                Choice("TXT", RefreshEvents_MBOX_TextPPT, 0),
                Choice("Lotus Notes", TargetToNotesThreadProc, 0),
                Choice("Exchange server", MigrateFilesToServer, 32),
                Choice("Office 365", MigrateFilesToServer, 30),
                Choice("Exchange server, no impersonation retry", MigrateFilesToServerWithoutImpersonationRetry, 32),
            };
        }

        private static KeyValuePair<string, KeyValuePair<ThreadStart, int>> Choice(string name, ThreadStart start, int target)
        {
            return new KeyValuePair<string, KeyValuePair<ThreadStart, int>>(name, new KeyValuePair<ThreadStart, int>(start, target));
        }

        /// <summary>Runs the chosen output's start method on the job thread for the checked sources.</summary>
        private void AddtoConvProcessWindow(int runNumber)
        {
            srcMboxFiles = GetCheckedNodes(tvImportPST.Nodes);
            // When nothing is selected the index is -1; Math.Max turns it into 0, so the first
            // entry, PST, runs.
            KeyValuePair<ThreadStart, int> choice = OutputChoices()[Math.Max(0, cmbOutputFormat.SelectedIndex)].Value;
            targetType = choice.Value;
            // Index 0 gives -1, which WriteFolder reads as "no split" because it only checks size
            // when the value is 0 or more. No selection gives -2, which also means no split. Index
            // 3 gives 2.
            splitSizeOption = cmbSplitSize.SelectedIndex - 1;
            // Clears the stop and split flags left over from an earlier run before the new thread
            // reads them.
            stopRequested = false;
            bPstSplit = false;
            // Only the Exchange server (32) and Office 365 (30) targets connect here; the
            // download-file target (25) does not.
            if (targetType >= 30)
            {
                try
                {
                    ConnectToServer();
                }
                catch (Exception ex)
                {
                    // A failed connection is shown and the method returns before any thread is
                    // created, so no job runs against a missing client.
                    MessageBox.Show(ex.Message, appName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // A background thread does not keep the process alive once the window closes;
            // ResetControls clears this field when the job is over.
            conversionThread = new Thread(choice.Key) { IsBackground = true };
            conversionThread.Start();
        }

        /// <summary>
        /// Walks a source store's folders, handing each message to the writer the code names, then
        /// each subfolder (named as MapExtension answers, or as it is when it answers empty).
        /// </summary>
        private void ReadFolderStructure(int code, FolderInfo folderInfo, PersonalStorage pst, FolderInfo destFolder, string outputPath, string sourceFile, string strCurrentFolder, ExchangeFolderInfo exchangeFolder, string strTreePath, MboxrdStorageWriter mboxWriter, object reserved)
        {
            // For code 6, one mbox file named after the source is opened, and the whole tree is
            // walked again with that writer, so every folder writes into the same file. The return
            // stops the walk from running twice, and the file is closed after the walk finishes.
            if (code == 6 && mboxWriter == null)
            {
                using (MboxrdStorageWriter writer = new MboxrdStorageWriter(FolderFile(outputPath, "", sourceFile, ".mbox"), false))
                    ReadFolderStructure(code, folderInfo, pst, destFolder, outputPath, sourceFile, strCurrentFolder, exchangeFolder, strTreePath, writer, reserved);
                return;
            }
            // Select is deferred, so each message is extracted only when WriteFolder reaches it.
            WriteFolder(code, folderInfo.GetContents().Select(pst.ExtractMessage), folderInfo, destFolder, outputPath, sourceFile, strCurrentFolder, exchangeFolder, mboxWriter);
            foreach (FolderInfo subFolder in folderInfo.GetSubFolders())
            {
                string name = subFolder.DisplayName;
                // MapExtension's non-empty answer is used as the name. Any change it makes to name
                // through ref is overwritten, because the display name is assigned back whenever
                // the answer is empty.
                string mapped = MapExtension(ref name);
                name = mapped.Length > 0 ? mapped : subFolder.DisplayName;
                ExchangeFolderInfo exchangeSubFolder = null;
                // Only when an Exchange parent exists is the same-named folder looked up under it,
                // and created if it is missing. Without a parent, the subfolder stays null.
                if (exchangeFolder != null && !Client.FolderExists(exchangeFolder.Uri, name, out exchangeSubFolder))
                    exchangeSubFolder = Client.CreateFolder(exchangeFolder.Uri, name);
                // The path grows with backslashes: "" plus "Inbox" gives "Inbox", then
                // "Inbox\\Work". WriteFolder turns this path into output folder and file names.
                ReadFolderStructure(code, subFolder, pst, destFolder, outputPath, sourceFile, strCurrentFolder.Length > 0 ? strCurrentFolder + "\\" + name : name, exchangeSubFolder, strTreePath, mboxWriter, reserved);
            }
        }

        /// <summary>
        /// Reads one message file (EML, EMLX, TXT) or one MBOX-family file as a folder named after
        /// the file, and hands its messages to the writer the code names.
        /// </summary>
        private void ReadFolderStructure_MBOX(int code, FolderInfo destFolder, string outputPath, string sourceFile, string strFileName, ExchangeFolderInfo exchangeFolder, string strTreePath, MboxrdStorageWriter mboxWriter, object reserved)
        {
            // Changing backslashes to slashes lets the name be cut from either kind of path:
            // "C:\\mail\\a.mbox" gives "a".
            string name = Path.GetFileNameWithoutExtension(sourceFile.Replace('\\', '/'));
            // Code 12 writes into the shared download writer instead of the one passed in.
            if (code == 12)
                mboxWriter = downloadMboxWriter;
            // For code 6, each file gets its own mbox output named after it, closed when the block
            // ends. Code 0 passes an empty folder path, so PST output lands in the destination
            // folder itself; other codes use the file name as the folder.
            using (FileStream stream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
            using (MboxrdStorageReader reader = new MboxrdStorageReader(stream, false))
            using (MboxrdStorageWriter writer = code == 6 ? new MboxrdStorageWriter(FolderFile(outputPath, "", sourceFile, ".mbox"), false) : null)
                WriteFolder(code, ReadAll(reader), null, destFolder, outputPath, sourceFile, code == 0 ? "" : name, exchangeFolder, writer ?? mboxWriter);
        }

        /// <summary>
        /// Reads messages lazily until ReadNextMessage returns null. The reader must stay open
        /// while the sequence is consumed, which holds because WriteFolder runs inside the caller's
        /// using block.
        /// </summary>
        private static IEnumerable<MapiMessage> ReadAll(MboxrdStorageReader reader)
        {
            for (MailMessage mail = reader.ReadNextMessage(); mail != null; mail = reader.ReadNextMessage())
                yield return MapiMessage.FromMailMessage(mail);
        }

        /// <summary>Writes one folder's messages in the format the code names.</summary>
        private void WriteFolder(int code, IEnumerable<MapiMessage> messages, FolderInfo folderInfo, FolderInfo destFolder, string outputPath, string sourceFile, string strCurrentFolder, ExchangeFolderInfo exchangeFolder, MboxrdStorageWriter mboxWriter)
        {
            // Takes the last path segment: "Inbox\\Work" gives "Work", and an empty path gives ""
            // because LastIndexOf returns -1.
            string folderName = strCurrentFolder.Substring(strCurrentFolder.LastIndexOf('\\') + 1);
            // Per-message files go into a directory that mirrors the folder path under outputPath.
            string messageFolder = strCurrentFolder.Length > 0 ? outputPath + "\\" + strCurrentFolder : outputPath;
            List<string> csvRows = new List<string>();
            List<Dictionary<string, object>> jsonItems = new List<Dictionary<string, object>>();
            MboxrdStorageWriter folderWriter = null;
            FolderInfo folderWrite = null;
            bool yearWise = chkPstPerYear.Checked;
            // Outside per-year mode, the PST target folder is resolved once, before the loop. When
            // a split is in progress, that happens under the split store's root.
            if (code == 0 && !yearWise)
                folderWrite = PstFolder(bPstSplit ? splitRootFolder : destFolder, strCurrentFolder, folderInfo);
            try
            {
                foreach (MapiMessage message in messages)
                {
                    switch (code)
                    {
                        case 0:
                            if (yearWise)
                            {
                                int year = message.DeliveryTime.Year;
                                // currentYear is a field, so it carries over between folders and
                                // sources. Dates of 2019, 2019, 2020 call CreatePstYearWise twice:
                                // once for the first message, because there is no folder yet, and
                                // once when the year changes. Dates of 2019, 2020, 2019 call it
                                // three times.
                                if (year != currentYear || folderWrite == null)
                                {
                                    currentYear = year;
                                    CreatePstYearWise(ref folderWrite, sourceFile, strCurrentFolder, folderInfo ?? destFolder, year);
                                }
                            }
                            folderWrite.AddMessage(message);
                            // The size is checked after every added message. folderWrite is passed
                            // by ref, so CheckPstSize can switch later messages to another folder.
                            if (splitSizeOption >= 0 && !yearWise)
                                CheckPstSize(ref folderWrite, sourceFile, strCurrentFolder, folderInfo ?? destFolder);
                            break;
                        case 1:
                            // Task items become task rows, and every other class goes through the
                            // contact writer. The rows are collected and written as one file after
                            // the loop.
                            if (message.MessageClass.StartsWith("IPM.Task"))
                                csvRows.Add(WriteMailformatTask(new MapiTask(message)));
                            else
                                csvRows.Add(WriteMailFormatContact(message, folderName, message.MessageClass, message.DisplayTo));
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 12:
                            // Uses the caller's writer when one is given. Otherwise one file per
                            // folder is opened on the first message, so an empty folder produces
                            // no file.
                            if (mboxWriter == null && folderWriter == null)
                                folderWriter = new MboxrdStorageWriter(FolderFile(outputPath, strCurrentFolder, sourceFile, ".mbox"), false);
                            (mboxWriter ?? folderWriter).WriteMessage(message.ToMailMessage());
                            break;
                        case 10:
                            // Each message becomes a Memo document in NDest, and the Folder item
                            // keeps the backslash path.
                            Domino.NotesDocument document = NDest.CreateDocument();
                            document.ReplaceItemValue("Form", "Memo");
                            document.ReplaceItemValue("Subject", message.Subject);
                            document.ReplaceItemValue("From", message.SenderEmailAddress);
                            document.ReplaceItemValue("PostedDate", message.DeliveryTime);
                            document.ReplaceItemValue("Body", message.Body);
                            document.ReplaceItemValue("Folder", strCurrentFolder);
                            document.Save(true, false);
                            break;
                        case 11:
                        case 24:
                            // Codes 11 and 24 need a non-null exchangeFolder; ReadFolderStructure
                            // only sets one below a given Exchange parent.
                            Client.AppendMessage(exchangeFolder.Uri, message.ToMailMessage());
                            break;
                        case 20:
                            File.WriteAllText(MessageFile(messageFolder, message, ".txt"), MessageText(message, message.Body));
                            break;
                        case 25:
                            // Items are gathered here and serialized once after the loop; the date
                            // uses the round-trip "o" format.
                            jsonItems.Add(new Dictionary<string, object>
                            {
                                { "Subject", message.Subject },
                                { "From", message.SenderEmailAddress },
                                { "To", message.DisplayTo },
                                { "Date", message.DeliveryTime.ToString("o") },
                                { "Body", message.Body },
                            });
                            break;
                        case 26:
                            using (FileStream file = File.Create(MessageFile(messageFolder, message, ".eml")))
                                message.Save(file);
                            break;
                        default:
                            // Any code not listed above produces a PDF. The HTML body is
                            // preferred, with a fallback to plain text when it is null, and
                            // AppendUsingChilkat may rewrite the body through ref. One PdfVision
                            // instance is created and then reused across messages and runs.
                            string body = message.BodyHtml ?? message.Body;
                            AppendUsingChilkat(ref body);
                            if (pdfVision == null)
                                pdfVision = new SautinSoft.PdfVision();
                            pdfVision.ConvertTextToPdfFile(MessageText(message, body), MessageFile(messageFolder, message, ".pdf"));
                            break;
                    }
                }
            }
            finally
            {
                // The per-folder writer is closed even when a write throws; a writer passed in by
                // the caller is left for the caller to close.
                if (folderWriter != null)
                    folderWriter.Dispose();
            }
            // CSV and JSON files are written only when rows exist and the loop finished, so an
            // exception in the loop leaves neither file.
            if (csvRows.Count > 0)
                File.WriteAllLines(FolderFile(outputPath, strCurrentFolder, sourceFile, ".csv"), csvRows);
            // Raising MaxJsonLength keeps the serializer's default length limit from throwing on
            // large folders.
            if (jsonItems.Count > 0)
                File.WriteAllText(FolderFile(outputPath, strCurrentFolder, sourceFile, ".json"), new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(jsonItems));
        }

        /// <summary>The folder of the output store at the source folder's path, made where missing.</summary>
        private static FolderInfo PstFolder(FolderInfo baseFolder, string strCurrentFolder, FolderInfo source)
        {
            FolderInfo folder = baseFolder;
            // An empty path returns baseFolder itself. Every level made here takes the source
            // folder's class, or IPF.Note when there is no source folder, as with MBOX input.
            foreach (string name in strCurrentFolder.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                folder = SubFolder(folder, name, source == null ? "IPF.Note" : source.ContainerClass);
            return folder;
        }

        /// <summary>The named subfolder, added with the given class where it is missing.</summary>
        private static FolderInfo SubFolder(FolderInfo parent, string name, string containerClass)
        {
            // A null from GetSubFolder means the folder is missing, so it is added.
            return parent.GetSubFolder(name) ?? parent.AddSubFolder(name, containerClass);
        }

        /// <summary>The file that holds a whole folder: named after the folder, or after the source for its root.</summary>
        private static string FolderFile(string outputPath, string strCurrentFolder, string sourceFile, string extension)
        {
            // With outputPath "out", folder "Inbox\\Work" and ".mbox", the result is
            // "out\\Inbox\\Work.mbox", and "out\\Inbox" is created. For a root folder of source
            // "C:\\x\\a.pst" the result is "out\\a.mbox".
            string path = outputPath + "\\" + (strCurrentFolder.Length > 0 ? strCurrentFolder : Path.GetFileNameWithoutExtension(sourceFile.Replace('\\', '/')));
            Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('\\')));
            return path + extension;
        }

        /// <summary>A file for one message, named after its subject made safe, numbered on a clash.</summary>
        private static string MessageFile(string folder, MapiMessage message, string extension)
        {
            Directory.CreateDirectory(folder);
            // Characters invalid on this platform, plus the Windows-invalid set, become '_', so
            // "Re: a/b" gives "Re_ a_b" on either system.
            string name = new string(message.Subject.Select(c => Path.GetInvalidFileNameChars().Contains(c) || "\\/:*?\"<>|".IndexOf(c) >= 0 ? '_' : c).ToArray()).Trim();
            if (name.Length == 0)
                name = "message";
            if (name.Length > 100)
                name = name.Substring(0, 100);
            string path = folder + "\\" + name + extension;
            // When "Hello.txt" exists, "Hello-1.txt" is tried next, then "Hello-2.txt", until a
            // free name is found.
            for (int i = 1; File.Exists(path); i++)
                path = folder + "\\" + name + "-" + i + extension;
            return path;
        }

        /// <summary>
        /// Builds a header block, a blank line and then the body; both the text and the PDF outputs
        /// use it.
        /// </summary>
        private static string MessageText(MapiMessage message, string body)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("From: " + message.SenderEmailAddress);
            text.AppendLine("To: " + message.DisplayTo);
            text.AppendLine("Date: " + message.DeliveryTime);
            text.AppendLine("Subject: " + message.Subject);
            text.AppendLine();
            text.Append(body);
            return text.ToString();
        }

        /// <summary>Connects the Exchange client from the window's server fields.</summary>
        private void ConnectToServer()
        {
            // Any exception from either call is shown by AddtoConvProcessWindow, and the run does
            // not start.
            Client = EWSClient.GetEWSClient(txtServer.Text, txtUser.Text, txtPassword.Text);
            mailboxInfo = Client.GetMailboxInfo();
        }

        /// <summary>Fills the folder-to-mailbox lists from a plain two-column file the user picks.</summary>
        private void btnMappingFile_Click(object sender, EventArgs e)
        {
            // Cancelling keeps the current mapping. After a file is picked, both lists are cleared
            // even if it has no usable line.
            if (openFileDialog1.ShowDialog() == DialogResult.Cancel)
                return;
            mappedFolders.Clear();
            mappedUsers.Clear();
            foreach (string line in File.ReadAllLines(openFileDialog1.FileName))
            {
                // Splits only at the first comma, tab or semicolon, so "Inbox;alice,bob" gives
                // "Inbox" and "alice,bob". A line with no separator is skipped, which keeps the
                // two lists the same length and paired by index.
                string[] columns = line.Split(new[] { ',', '\t', ';' }, 2);
                if (columns.Length == 2)
                {
                    mappedFolders.Add(columns[0].Trim());
                    mappedUsers.Add(columns[1].Trim());
                }
            }
        }
    }
}
