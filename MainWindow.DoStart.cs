/*
 * Converts each mailbox file in srcMboxFiles in turn, handling it with the MBOX reader when its
 * name ends in .mbox, .mbx or .mbs (any case) and otherwise opening it as an Aspose
 * PersonalStorage and walking its folders from the root. A per-file failure is reported and the
 * loop moves to the next file. stopRequested ends the loop early and still shows the completion
 * summary. m_bTerminate, seen after a store read, clears itself, tries to remove the output folder
 * and restarts the same method. The file also has the form's closing prompt, the output-folder
 * toggle and tree-node insertion.
 */
using PSTConverterWizard.Helper;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each source gets its own staging folder under the output folder, named after the source
        /// file including its extension, and is converted with mode 9. The folder is then packed
        /// into a .tar.gz beside it with Chilkat, and the staging folder is deleted once the
        /// archive is written.
        /// </summary>
        private void doStartMBOXToPDF()
        {
            try
            {
                // Reused for every log line in this method; each write sits in its own empty catch
                // so a logging failure never skips a file or the summary.
                string strLogText;

                // The count is re-read on every pass, and iParse always restarts at zero,
                // including when the method calls itself after a termination.
                for (int iParse = 0; iParse < srcMboxFiles.Count; iParse++)
                {
                    try
                    {
                        // Logging comes before the stop check, so the file named in the last log
                        // line may be one that was never converted.
                        try
                        {
                            strLogText = "Processing MBOX File: " + srcMboxFiles[iParse];
                            WriteTextLog(strLogText);
                        }
                        catch
                        {
                        }

                        // Checked once per file, before any folder is created; the break skips the
                        // remaining files but still falls through to the completion summary below,
                        // since m_bTerminate is untouched.
                        if (stopRequested == true)
                        {
                            break;
                        }

                        // Read filename
                        string strCurrentFolderName = string.Empty;

                        // Takes the text after the last backslash, e.g. "C:\\Mail\\inbox.mbox"
                        // gives "inbox.mbox". With no backslash the name stays empty and the
                        // staging folder is the output folder itself plus a trailing backslash.
                        int iLastSlash = srcMboxFiles[iParse].ToString().LastIndexOf('\\');
                        if (iLastSlash != -1)
                        {
                            strCurrentFolderName = srcMboxFiles[iParse].ToString().Substring(iLastSlash + 1);
                        }

                        string strParentDirecty = string.Empty;
                        // For the example above with output folder "D:\\Out" this is
                        // "D:\\Out\\inbox.mbox", a folder whose name keeps the extension.
                        strParentDirecty = tbOutputFolder.Text + "\\" + strCurrentFolderName;

                        // Create Parent folder
                        System.IO.Directory.CreateDirectory(strParentDirecty);

                        // The extension test is on the lowercased path, so "Inbox.MBX" takes the
                        // MBOX branch; every other extension is handed to Aspose as a personal
                        // storage file.
                        if (srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbox") == true ||
                            srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbx") == true ||
                                srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbs") == true)
                            ReadFolderStructure_MBOX(9, null, strParentDirecty, srcMboxFiles[iParse].ToString(), "", null, null, null, null);
                        else
                        {
                            Aspose.Email.Storage.Pst.PersonalStorage objStore = null;
                            // FromFile throws for a file it cannot open as a store; that exception
                            // reaches the per-file catch below and the archive step is skipped for
                            // this file.
                            objStore = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[iParse].ToString());
                            try
                            {
                                // Reading starts at RootFolder with no parent node, writing into
                                // the staging folder; the objStore passed here is disposed right
                                // after, so the read must finish using it before it returns.
                                ReadFolderStructure(9, objStore.RootFolder, objStore, null, strParentDirecty, srcMboxFiles[iParse].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                objStore.Dispose();
                            }

                            // Only the store branch checks termination; breaking here skips
                            // archiving this file and leads to the restart branch after the loop.
                            if (m_bTerminate == true)
                            {
                                break;
                            }
                        }

                        // Pack the output folder into a compressed archive
                        try
                        {
                            // Called with -1 before packing and with -2 only after the archive
                            // file is written, so a failed step leaves the status at -1.
                            UpdateArchiveStatus(-1);
                            Chilkat.Tar objTar = new Chilkat.Tar();
                            // Each Chilkat step runs only if the previous one returned true. A
                            // false result at any step leaves the staging folder in place with no
                            // message; only exceptions reach the catch below.
                            bool bSuccess = objTar.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE");
                            if (bSuccess)
                            {
                                objTar.WriteFormat = "gnu";
                                // AddDirRoot queues the whole staging folder tree, so the archive
                                // holds the folder plus everything the conversion wrote into it.
                                bSuccess = objTar.AddDirRoot(strParentDirecty);
                                if (bSuccess)
                                {
                                    // Strips only the last extension, e.g. "inbox.mbox" becomes
                                    // "inbox" and "a.b.mbox" becomes "a.b"; a name with no dot is
                                    // kept. The staging path was built earlier, so it still uses
                                    // the full name.
                                    int iLastDot = strCurrentFolderName.LastIndexOf('.');
                                    if (iLastDot != -1)
                                        strCurrentFolderName = strCurrentFolderName.Remove(iLastDot, strCurrentFolderName.Length - iLastDot);

                                    // For the example this writes "D:\\Out\\inbox.tar.gz", next to
                                    // the staging folder rather than inside it.
                                    string strArchivePath = tbOutputFolder.Text + "\\" + strCurrentFolderName + ".tar.gz";
                                    bSuccess = objTar.WriteTarGz(strArchivePath);
                                    if (bSuccess)
                                    {
                                        UpdateArchiveStatus(-2);
                                        try
                                        {
                                            // Recursive delete runs only after a successful write;
                                            // if it fails the staging folder simply remains beside
                                            // the archive.
                                            System.IO.Directory.Delete(strParentDirecty, true);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // An exception while archiving shows a message and opens a support
                            // page in the default browser, then the loop continues with the next
                            // file.
                            MessageBox.Show("Unable to create the archive file.");
                            Process.Start(new ProcessStartInfo("https://www.vendor.example/support/"));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from folder creation, opening or reading this file is
                        // passed to ReportFileNotConverted together with WriteTextLog as the
                        // logger, and the loop goes on to the next source.
                        ReportFileNotConverted(WriteTextLog, srcMboxFiles[iParse], ex);
                    }
                }

                // The summary runs both after a normal finish and after a stop request; only a
                // termination takes the restart branch.
                if (m_bTerminate == false)
                {
                    string strMessage;
                    // The wording depends only on stopRequested, not on how many files were
                    // converted or failed.
                    if (stopRequested == true)
                        strMessage = "Message files converted successfully.";
                    else
                        strMessage = "Conversion completed successfully.";
                    strMessage += "\nOutput folder: " + tbOutputFolder.Text.Trim();

                    // Takes the parent of the output folder, e.g. "D:\\Out\\Run1" gives "D:\\Out";
                    // with no backslash the whole text is kept. That parent is what gets logged
                    // and opened in Explorer here.
                    string strSource = tbOutputFolder.Text;
                    int iSlashIndex = strSource.LastIndexOf('\\');
                    if (iSlashIndex != -1)
                    {
                        strSource = strSource.Substring(0, iSlashIndex);
                    }

                    try
                    {
                        strLogText = "Creating Download file at " + strSource;
                        WriteTextLog(strLogText);

                        if (stopRequested == true)
                            WriteTextLog("Message file conversion completed.");
                        else
                            WriteTextLog("Mailbox conversion completed.");
                    }
                    catch
                    {
                    }

                    // Status is reset before the first dialog.
                    ResetAppStatus();
                    // The summary dialog comes before the log and Explorer windows are opened.
                    TopMostMessageBox.Show(strMessage, appName);

                    // The second message is read from the locale table by its id and shown only
                    // when showFollowUpMessage is set.
                    if (showFollowUpMessage == true)
                    {
                        strMessage = LocaleHelper.GetString(92);
                        TopMostMessageBox.Show(strMessage, appName);
                    }

                    // Open the log file if it exists
                    string strOpenLogPath = strInstallationPath + "\\output.log";
                    // The log is looked up in the installation folder, not the output folder, and
                    // opened only if it exists.
                    if (System.IO.File.Exists(strOpenLogPath))
                    {
                        Process.Start("notepad.exe", strOpenLogPath);
                    }

                    // Open the output location
                    if (System.IO.Directory.Exists(strSource))
                    {
                        // Explorer opens only if the parent folder exists, so an output folder
                        // path with no backslash can still open a relative path.
                        Process.Start("explorer.exe", strSource);
                    }
                }
                else
                {
                    // Termination branch: the flag is cleared first so the rerun does not break at
                    // once, and bTerminatedByUserDuringCustomerVault records that this pass ended
                    // by termination.
                    try
                    {
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;
                        try
                        {
                            // Without the recursive flag Directory.Delete removes only an empty
                            // folder; a folder that still holds files throws, the exception is
                            // ignored and the folder stays.
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // Starts the whole method again from the first file as a nested call, and
                        // each further termination adds another level of nesting.
                        doStartMBOXToPDF();
                    }
                    catch
                    {
                        // If anything in the restart throws, status is reset and no summary is
                        // shown.
                        ResetAppStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything escaping the loop or the summary, such as a failure in ResetAppStatus
                // or Process.Start, ends the run with only the exception text.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same per-file flow as the archive variant but with mode 3 and no archiving: the
        /// converted output stays in a per-source folder under the output folder, and the source's
        /// file name is also stored in strCurrentFileName.
        /// </summary>
        private void doStartOST_PST_To_PDF()
        {
            try
            {
                string strLogText;

                for (int iParse = 0; iParse < srcMboxFiles.Count; iParse++)
                {
                    try
                    {
                        try
                        {
                            strLogText = "Processing MBOX File: " + srcMboxFiles[iParse];
                            WriteTextLog(strLogText);
                        }
                        catch
                        {
                        }

                        if (stopRequested == true)
                        {
                            break;
                        }

                        // Read filename
                        string strCurrentFolderName = string.Empty;

                        int iLastSlash = srcMboxFiles[iParse].ToString().LastIndexOf('\\');
                        if (iLastSlash != -1)
                        {
                            strCurrentFolderName = srcMboxFiles[iParse].ToString().Substring(iLastSlash + 1);
                            // strCurrentFileName is set only when the path has a backslash;
                            // otherwise it keeps the name from the previous file or run.
                            strCurrentFileName = strCurrentFolderName;
                        }

                        // E.g. "C:\\Mail\\box.pst" with output "D:\\Out" gives "D:\\Out\\box.pst",
                        // a folder named with the source extension.
                        string strParentDirecty = tbOutputFolder.Text + "\\" + strCurrentFolderName;

                        // Create Parent folder
                        System.IO.Directory.CreateDirectory(strParentDirecty);

                        if (srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbox") == true ||
                           srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbx") == true ||
                            srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbs") == true)
                            ReadFolderStructure_MBOX(3, null, strParentDirecty, srcMboxFiles[iParse].ToString(), "", null, null, null, null);
                        else
                        {
                            Aspose.Email.Storage.Pst.PersonalStorage objStore = null;
                            // A file that cannot be opened throws here, before the try, so there
                            // is nothing to dispose and the per-file catch reports it.
                            objStore = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[iParse].ToString());
                            try
                            {
                                // Same call shape as the MBOX branch, but with the store's root
                                // folder and the store itself supplied.
                                ReadFolderStructure(3, objStore.RootFolder, objStore, null, strParentDirecty, srcMboxFiles[iParse].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                objStore.Dispose();
                            }

                            // As in the other methods, only a store read is followed by a
                            // termination check.
                            if (m_bTerminate == true)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing file is logged and skipped; it does not stop the remaining
                        // files.
                        ReportFileNotConverted(WriteTextLog, srcMboxFiles[iParse], ex);
                    }
                }

                if (m_bTerminate == false)
                {
                    string strMessage;
                    if (stopRequested == true)
                        strMessage = "Message files converted successfully.";
                    else
                        strMessage = "Conversion completed successfully.";
                    strMessage += "\nOutput folder: " + tbOutputFolder.Text.Trim();

                    try
                    {
                        // Unlike the archive variant, this logs the output folder itself, trimmed.
                        strLogText = "Creating Download file at " + tbOutputFolder.Text.Trim();
                        WriteTextLog(strLogText);

                        if (stopRequested == true)
                            WriteTextLog("Message file conversion completed.");
                        else
                            WriteTextLog("Mailbox conversion completed.");
                    }
                    catch
                    {
                    }

                    // Explorer is opened on the output folder itself here, untrimmed, while the
                    // summary shows the trimmed text.
                    string strSource = tbOutputFolder.Text;

                    ResetAppStatus();
                    TopMostMessageBox.Show(strMessage, appName);

                    if (showFollowUpMessage == true)
                    {
                        strMessage = LocaleHelper.GetString(92);
                        TopMostMessageBox.Show(strMessage, appName);
                    }

                    // Open the log file if it exists
                    string strOpenLogPath = strInstallationPath + "\\output.log";
                    if (System.IO.File.Exists(strOpenLogPath))
                    {
                        Process.Start("notepad.exe", strOpenLogPath);
                    }

                    // Open the output location
                    if (System.IO.Directory.Exists(strSource))
                    {
                        Process.Start("explorer.exe", strSource);
                    }
                }
                else
                {
                    // Same restart sequence as the archive variant: clear the flag, mark
                    // termination, try to remove an empty output folder, then start over from the
                    // first file.
                    try
                    {
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;
                        try
                        {
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // Recursion restarts the loop at the first file, so files already
                        // converted are processed again.
                        doStartOST_PST_To_PDF();
                    }
                    catch
                    {
                        ResetAppStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Uses mode 12 and writes into a folder per source under the output folder. The first time
        /// that folder is created it also prepares strDownloadFile inside it. For MBOX sources this
        /// is a new MboxrdStorageWriter in downloadMboxWriter; for other sources an empty file is
        /// created.
        /// </summary>
        private void doStart()
        {
            try
            {
                string strLogText;

                for (int iParse = 0; iParse < srcMboxFiles.Count; iParse++)
                {
                    try
                    {
                        try
                        {
                            strLogText = "Processing MBOX File: " + srcMboxFiles[iParse];
                            WriteTextLog(strLogText);
                        }
                        catch
                        {
                        }

                        if (stopRequested == true)
                        {
                            break;
                        }

                        // Read filename
                        string strFolderPath = string.Empty;
                        string strCurrentFolderName = string.Empty;

                        // With no backslash in the path both strFolderPath and
                        // strCurrentFolderName stay empty, nothing is created, and the empty path
                        // is passed to the reader as the destination.
                        int iLastSlash = srcMboxFiles[iParse].ToString().LastIndexOf('\\');
                        if (iLastSlash != -1)
                        {
                            strCurrentFolderName = srcMboxFiles[iParse].ToString().Substring(iLastSlash + 1);
                            // The trailing backslash makes this a folder path; the field below
                            // holds the file of the same name inside that folder.
                            strFolderPath = tbOutputFolder.Text + "\\" + strCurrentFolderName + "\\";

                            // Preparation happens only when the folder is new; if it already
                            // exists, strDownloadFile and downloadMboxWriter keep whatever an
                            // earlier file or run left in them.
                            if (System.IO.Directory.Exists(strFolderPath) == false)
                            {
                                System.IO.Directory.CreateDirectory(strFolderPath);
                                // If mbox file create it as a file
                                strDownloadFile = strFolderPath + strCurrentFolderName;
                                // E.g. "C:\\Mail\\inbox.mbox" with output "D:\\Out" gives
                                // "D:\\Out\\inbox.mbox\\inbox.mbox" as the download file.
                                if (srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbox") == true ||
                                    srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbx") == true ||
                                        srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbs") == true)
                                {
                                    // The folder was created just above, so the file normally does
                                    // not exist yet and a writer is opened.
                                    if (System.IO.File.Exists(strDownloadFile) == false)
                                    {
                                        // create the message file here

                                        if (downloadMboxWriter != null)
                                        {
                                            // The previous file's writer is disposed and cleared
                                            // before replacement so its file is closed before a
                                            // new one is opened.
                                            downloadMboxWriter.Dispose();
                                            downloadMboxWriter = null;
                                        }

                                        downloadMboxWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(strDownloadFile, false);
                                    }
                                }
                                else
                                {
                                    // For non-MBOX sources only an empty placeholder is created;
                                    // the stream is closed at once so the file is not held open.
                                    System.IO.FileStream file = System.IO.File.Create(strDownloadFile);
                                    file.Close();
                                }
                            }
                        }

                        // Start work
                        if (srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbox") == true ||
                            srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbx") == true ||
                                srcMboxFiles[iParse].ToString().ToLower().EndsWith(@".mbs") == true)
                            ReadFolderStructure_MBOX(12, null, strFolderPath, srcMboxFiles[iParse].ToString(), "", null, null, null, null);
                        else
                        {
                            // Same branch choice as the setup above: MBOX names go to the MBOX
                            // reader with the folder path, and anything else is opened as a store
                            // here.
                            Aspose.Email.Storage.Pst.PersonalStorage objStore = null;
                            objStore = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[iParse].ToString());
                            try
                            {
                                ReadFolderStructure(12, objStore.RootFolder, objStore, null, strFolderPath, srcMboxFiles[iParse].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                objStore.Dispose();
                            }

                            // A termination breaks out after disposing the store and leads to the
                            // restart branch.
                            if (m_bTerminate == true)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reported and skipped, as in the other two methods; downloadMboxWriter is
                        // not disposed on this path.
                        ReportFileNotConverted(WriteTextLog, srcMboxFiles[iParse], ex);
                    }
                }

                if (m_bTerminate == false)
                {
                    string strAppendMessage = string.Empty;
                    if (stopRequested == true)
                    {
                        strAppendMessage = "Message files converted successfully.";
                    }
                    else
                    {
                        strAppendMessage = "Conversion completed successfully.";
                    }

                    string strDestination = tbOutputFolder.Text.Trim();
                    // targetType only changes the label in front of the path; when it equals 25
                    // the path is called the download file location, and the path shown is the
                    // same either way.
                    if (targetType == 25)
                        strAppendMessage += "\nDownload file location: " + strDestination;
                    else
                        strAppendMessage += "\nOutput folder: " + strDestination;

                    try
                    {
                        strLogText = "Creating Download file at " + tbOutputFolder.Text.Trim();
                        WriteTextLog(strLogText);

                        if (stopRequested == true)
                            WriteTextLog("Message file conversion completed.");
                        else
                            WriteTextLog("Mailbox conversion completed.");
                    }
                    catch
                    {
                    }

                    // Explorer later opens the untrimmed output folder text if that folder exists.
                    string strSource = tbOutputFolder.Text;

                    ResetAppStatus();
                    TopMostMessageBox.Show(strAppendMessage, appName);

                    if (showFollowUpMessage == true)
                    {
                        strAppendMessage = LocaleHelper.GetString(92);
                        TopMostMessageBox.Show(strAppendMessage, appName);
                    }

                    string strOpenLogPath = strInstallationPath + "\\output.log";
                    if (System.IO.File.Exists(strOpenLogPath))
                    {
                        Process.Start("notepad.exe", strOpenLogPath);
                    }

                    if (System.IO.Directory.Exists(strSource))
                    {
                        Process.Start("explorer.exe", strSource);
                    }
                }
                else
                {
                    // Clears the flag and marks termination, then tries to remove the output
                    // folder; the folder holds per-source subfolders, so the non-recursive delete
                    // fails unless it is empty.
                    try
                    {
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;
                        try
                        {
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // Restarting recreates only folders that are missing, so download files
                        // whose folders survived are not prepared again.
                        doStart();
                    }
                    catch
                    {
                        ResetAppStatus();
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Returns everything before the last backslash, e.g. "C:\\Data\\mail.nsf" gives
        /// "C:\\Data"; a path with no backslash comes back unchanged. A null path throws.
        /// </summary>
        private string GetDatabaseName(string strNSFPath)
        {
            string strReturnValue;

            int iLastSlash = strNSFPath.LastIndexOf("\\");
            if (iLastSlash != -1)
            {
                strReturnValue = strNSFPath.Substring(0, iLastSlash);
            }
            else
                strReturnValue = strNSFPath;
            return strReturnValue;
        }

        /// <summary>
        /// While a conversion thread exists, closing is always refused with a warning. Otherwise a
        /// Yes answer deletes the temporary root recursively and kills the process, and No cancels
        /// the close.
        /// </summary>
        private void MainWindow_Closing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (conversionThread != null)
                {
                    // The thread is suspended only while the warning is on screen and resumed once
                    // it is dismissed, so the conversion carries on afterwards.
                    if (conversionThread != null)
                        conversionThread.Suspend();

                    string tmpMess = LocaleHelper.GetString(17);
                    MessageBoxButtons btnPopMsg = MessageBoxButtons.OK;
                    MessageBox.Show(tmpMess, appName, btnPopMsg, MessageBoxIcon.Warning);
                    if (conversionThread != null)
                        conversionThread.Resume();
                    // Cancel is set after the dialog, so an exception from the dialog or Resume
                    // lands in the outer catch and the close goes ahead.
                    e.Cancel = true;
                    return;
                }

                string strMsg = "Do you want to remove background conversion process and exit the program?\nClicking on Yes, will delete temporary files!!";
                MessageBoxButtons btn = MessageBoxButtons.YesNo;
                DialogResult dr = MessageBox.Show(strMsg, appName, btn, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    try
                    {
                        // Errors deleting the temporary root are ignored so the exit still
                        // happens.
                        Directory.Delete(strTempRoot, true);
                    }
                    catch
                    {
                    }

                    // Kill ends the process at once, so later closing handlers, finally blocks and
                    // pending writes do not run.
                    Process.GetCurrentProcess().Kill();
                }
                else
                {
                    // Cancelling keeps the form open with its state unchanged.
                    e.Cancel = true;
                    return;
                }
            }
            catch
            {
            }
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void toolbarSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so any confirmation attached to that event also applies to
            // this menu item.
            Close();
        }

        private void chkBodyOnly_CheckedChanged(object sender, EventArgs e)
        {
            int iLastSlash;

            // Nothing changes while the checkbox is hidden, even if its Checked value is set in
            // code.
            if (chkBodyOnly.Visible)
            {
                if (chkBodyOnly.Checked)
                {
                    // Checked: output goes to the source directory's parent, e.g. "C:\\Mail\\Box"
                    // gives "C:\\Mail", and browsing is disabled so that path stays. A null
                    // strSourceDirectory throws here.
                    iLastSlash = strSourceDirectory.ToString().LastIndexOf('\\');
                    if (iLastSlash != -1)
                    {
                        tbOutputFolder.Text = strSourceDirectory.Substring(0, iLastSlash);
                    }
                    else
                        tbOutputFolder.Text = strSourceDirectory;

                    // strOutputFormatName gets the same value in both branches; only the folder
                    // and the browse button differ.
                    strOutputFormatName = " PDF";
                    btnBrowseOutput.Enabled = false;
                }
                else
                {
                    // The folder name uses the current time formatted with a locale pattern, so
                    // each uncheck can produce a different folder on the desktop.
                    string strMyDocumentsName = DateTime.Now.ToString(LocaleHelper.GetString(97));
                    // Forward slashes are turned into backslashes to match the rest of the path
                    // building.
                    string strMyDocumentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop).Replace('/', '\\');
                    strMyDocumentsPath = strMyDocumentsPath + "\\" + strProductName + "_" + strMyDocumentsName;

                    // The folder is only named here; nothing on disk is created.
                    tbOutputFolder.Text = strMyDocumentsPath;
                    strOutputFormatName = " PDF";
                    // Browsing is allowed again only in the unchecked state.
                    btnBrowseOutput.Enabled = true;
                }
            }
        }

        private void btnOpenLog_Click(object sender, EventArgs e)
        {
            // The relative path is resolved against the process's current directory, not the
            // installation folder; if the file is missing the click does nothing.
            if (File.Exists("SourceCode/ConverterConsoleApp.exe"))
            {
                // should wait for exit
                Process convProcess = Process.Start("SourceCode/ConverterConsoleApp.exe", strConverterArguments);
                // Waiting blocks the UI thread until the console app exits, so the window does not
                // respond meanwhile.
                convProcess.WaitForExit();
                // Both handlers run in sequence after every exit, whatever the exit code.
                ConversionSuccess();
                ConversionFailure();
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The page opens through the shell's default handler for links.
            Process.Start(new ProcessStartInfo("https://www.vendor.example/contact-us/"));
        }

        // adds a node to the treeview
        public void AddTreeNode(TreeNode treeNodes, String strSource, int iImage, int yImage)
        {
            // The status text is set before the node is added, so it changes on every call.
            labelStatus.Text = strSource + " - Please wait... Processing Source.";

            // The first node added to an empty tree becomes a root, treeNodes is ignored and may
            // be null, and that root is selected and focused.
            if (tvImportPST.Nodes.Count == 0)
            {
                nodeX = tvImportPST.Nodes.Add(strSource, strSource, iImage, yImage);
                tvImportPST.SelectedNode = tvImportPST.Nodes[0];
                tvImportPST.Focus();
            }
            else
            {
                // Every later node goes under treeNodes, which must then be non-null. nodeX is
                // left pointing at the node just added.
                nodeX = treeNodes.Nodes.Add(strSource, strSource, iImage, yImage);
                // New child nodes start checked unless their text equals m_strOtherFolders; the
                // root node is never checked here.
                if (strSource != m_strOtherFolders)
                {
                    nodeX.Checked = true;
                }
            }
        }
    }
}
