/*
 * Drives the conversion run started from the main window for four output kinds, each in its own
 * method that passes a different numeric code to both folder readers: 26, 25, 1 and 5. Every
 * method walks srcMboxFiles in order, writes a status line and picks or creates an output folder.
 * It then sends message files (.eml, .emlx, .emlh) to ReadFolderStructure_MBOX and opens every
 * other file as PersonalStorage for ReadFolderStructure. The form-wide flags stopRequested and
 * m_bTerminate are polled between files: stopRequested only ends the loop, while m_bTerminate also
 * routes the method to its terminate path after the loop. That path resets the flag and then
 * either calls stopEmail or, in the other three methods, runs the same method again from the first
 * file.
 */
using System;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using System.Diagnostics;
using System.IO;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs one conversion pass over every file in srcMboxFiles, passing code 26 to both folder
        /// readers. Each file is handled in its own try block, so an exception in one file skips
        /// only that file and the loop goes on to the next. After the loop, the value of
        /// m_bTerminate decides between the completion path and the terminate path.
        /// </summary>
        private void Execute_Click_MBOX_EML_EMLH()
        {
            // Outer guard: an exception that escapes the per-file handler, or arises in the
            // completion path, ends the method with a message box that shows only the exception
            // text.
            try
            {
                // Files are handled in list order. An empty list skips the loop and goes straight
                // to the m_bTerminate check below.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // The status write has its own empty catch, so a failing UpdateStatus does
                        // not stop the file from being converted.
                        try
                        {
                            string msg = ("\r\nSource :" + srcMboxFiles[i]);
                            UpdateStatus(msg);
                        }
                        catch { }

                        // The stop check comes after the status line, so the file named in the
                        // last Source line is the one left unconverted. The break leaves the loop,
                        // not the method, so the m_bTerminate check after the loop still runs.
                        if (stopRequested == true) break;
                        string s = string.Empty;
                        // Takes the part after the last backslash as the per-file folder name. For
                        // C:\Mail\inbox.pst, j is 7 and s becomes inbox.pst, with its extension.
                        // With no backslash, s stays empty.
                        int j = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (j != -1)
                        {
                            s = srcMboxFiles[i].ToString().Substring(j + 1);
                        }
                        string outputstr;
                        // With the one-folder option checked, every file writes straight into the
                        // chosen output folder and nothing is created here. Otherwise each file
                        // gets a subfolder named after it.
                        if (chkOneOutputFolder.Checked == true)
                            outputstr = tbOutputFolder.Text;
                        else
                        {
                            // Example: output D:\Out with s = inbox.pst gives a folder
                            // D:\Out\inbox.pst. An empty s gives D:\Out\ itself. CreateDirectory
                            // does nothing when the folder exists, so two sources with the same
                            // file name share one folder.
                            outputstr = (tbOutputFolder.Text + "\\" + s);
                            Directory.CreateDirectory(outputstr);
                        }

                        // Lowercasing first makes the match ignore case, so Inbox.EML also counts
                        // as a message file. Only these three suffixes take this branch; all other
                        // names are opened as storage files.
                        if (srcMboxFiles[i].ToString().ToLower().EndsWith(".eml") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlx") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlh"))
                        {
                            // No storage object is opened for message files. The file path itself
                            // goes to the reader, together with the output folder chosen above.
                            ReadFolderStructure_MBOX(26, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                        }
                        else
                        {
                            // If FromFile throws, the try with the finally below is never entered.
                            // Dispose is then not called on the null reference, and the exception
                            // goes to the per-file catch.
                            PersonalStorage personalStorage = null;
                            // Load PST file
                            personalStorage = PersonalStorage.FromFile(srcMboxFiles[i].ToString());

                            // Parse PST folders
                            try
                            {
                                // The walk starts at RootFolder with null in the parent position,
                                // and uses the same code 26 as the message-file branch.
                                ReadFolderStructure(26, personalStorage.RootFolder, personalStorage, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                personalStorage.Dispose();
                            }
                            // This terminate check sits only in the storage branch, so message files
                            // are not checked here between files.
                            if (m_bTerminate == true) break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The per-file catch passes UpdateStatus as the report target together
                        // with the source entry, then the loop moves to the next file. This catch
                        // leaves m_bTerminate as it is.
                        ReportFileNotConverted(UpdateStatus, srcMboxFiles[i], ex);
                    }
                }

                // The completion path runs only when the terminate flag is still false after the loop.
                if (m_bTerminate == false)
                {
                    string strMsg;
                    // With stopRequested true the dialog starts with Finished successfully!,
                    // otherwise with Finished. The output folder name is then added with
                    // surrounding spaces trimmed.
                    if (stopRequested == true)
                        strMsg = "Finished successfully!\r\n";
                    else
                        strMsg = "Finished.\r\n";
                    strMsg += "Converted .CSV File is :" + tbOutputFolder.Text.Trim();

                    // These status writes sit in an empty catch, so a failure here still lets the
                    // counters stop and the dialogs show.
                    try
                    {
                        string msg = ("\r\nFinished Successfully!\r\n" + "Target File(s) :" + tbOutputFolder.Text.Trim());
                        UpdateStatus(msg);

                        // The second status line uses the same true/false split on stopRequested
                        // as strMsg above.
                        if (stopRequested == true)
                        {
                            UpdateStatus("All selected PST files are successfully converted to CSV format!");
                        }
                        else
                        {
                            UpdateStatus("PST file(s) is/are not converted to CSV format!");
                        }
                    }
                    catch { }
                    // The folder path is read untrimmed here, unlike the trimmed text in the
                    // messages, and is the path later handed to explorer.
                    string strOutputFileCSV = tbOutputFolder.Text;
                    // The counters stop here, ahead of the dialogs; this is the only counter stop
                    // on the completion path.
                    StopCPUAndMemoryCounter();

                    TopMostMessageBox.Show(strMsg, appName);

                    // When showFollowUpMessage is true, a second dialog shows a fixed text, so the
                    // output folder name is not repeated in it.
                    if (showFollowUpMessage == true)
                    {
                        strMsg = "\r\nFinished Successfully! \r\n";
                        TopMostMessageBox.Show(strMsg, appName);
                    }

                    // strInstallationPath is joined by plain concatenation, so it must end with a
                    // separator for the log file to be found inside that folder.
                    string spath = strInstallationPath + @"PSTConverterWizardLogFile.txt";
                    if (System.IO.File.Exists(spath))
                    {
                        // A failure to start Notepad is caught only by the outer catch, and the
                        // explorer step below is then skipped.
                        System.Diagnostics.Process.Start("notepad", spath);
                    }
                    // Explorer is started only when the output folder exists.
                    if (System.IO.Directory.Exists(strOutputFileCSV))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", strOutputFileCSV);
                    }
                }
                else
                {
                    // Terminate path. The terminate flag is reset and bTerminatedByUserDuringCustomerVault is
                    // set before any cleanup, so both values are in place even if the cleanup
                    // throws.
                    try
                    {
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;

                        //-------------Delete the directory if conversion is stopped-------------------F2301
                        try
                        {
                            // Directory.Delete without the recursive flag removes only an empty
                            // folder. A folder that already holds output makes it throw, and the
                            // empty catch leaves the folder and its files in place.
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // This method ends a terminated run through stopEmail, where the other
                        // three methods restart their own loop.
                        stopEmail();
                    }
                    catch
                    {
                        // Runs only if the code above throws; on a normal terminate this method
                        // itself stops no counters.
                        StopCPUAndMemoryCounter();
                    }
                }
            }
            catch (System.Exception f)
            {
                // Only the message text is shown, with no caption, and no flag is reset here.
                MessageBox.Show(f.Message);
            }
        }

        /// <summary>
        /// Same flow as the method above with code 25 for both readers. Its terminate path runs
        /// this method again instead of calling stopEmail.
        /// </summary>
        private void Execute_Click_MBOX_JSON()
        {
            try
            {
                // Each entry is turned into text with ToString before every use, so the entries
                // are used by their text form.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        // A status write that throws is ignored, so conversion still goes ahead.
                        try
                        {
                            string msg = ("\r\nSource :" + srcMboxFiles[i]);
                            UpdateStatus(msg);
                        }
                        catch { }

                        // stopRequested is polled once per file, before any output folder is made,
                        // so no folder is created for the file where the stop is seen.
                        if (stopRequested == true) break;
                        string s = string.Empty;
                        int j = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (j != -1)
                        {
                            s = srcMboxFiles[i].ToString().Substring(j + 1);
                        }
                        string outputstr;
                        if (chkOneOutputFolder.Checked == true)
                            outputstr = tbOutputFolder.Text;
                        else
                        {
                            // Without the one-folder option the subfolder is created before the
                            // reader runs, even if the reader then fails on that file, so an empty
                            // subfolder can remain.
                            outputstr = (tbOutputFolder.Text + "\\" + s);
                            Directory.CreateDirectory(outputstr);
                        }

                        // .emlx is tested on its own because a name such as mail.emlx does not end
                        // with .eml.
                        if (srcMboxFiles[i].ToString().ToLower().EndsWith(".eml") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlx") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlh"))
                        {
                            // Code 25 selects this method's output kind in the message reader.
                            ReadFolderStructure_MBOX(25, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                        }
                        else
                        {
                            // FromFile runs outside the try/finally, so a file that cannot be
                            // opened is reported by the per-file catch without a Dispose call.
                            PersonalStorage personalStorage = null;
                            // Load PST file
                            personalStorage = PersonalStorage.FromFile(srcMboxFiles[i].ToString());

                            // Parse PST folders
                            try
                            {
                                // An exception from the walk still disposes the storage in the
                                // finally and then reaches the per-file catch, so the terminate
                                // check below is skipped for that file.
                                ReadFolderStructure(25, personalStorage.RootFolder, personalStorage, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                personalStorage.Dispose();
                            }
                            // Stops the loop after a storage file once the terminate flag has been set.
                            if (m_bTerminate == true) break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed file is reported and skipped. ReportFileNotConverted receives
                        // the status method, so its message goes to the same status output.
                        ReportFileNotConverted(UpdateStatus, srcMboxFiles[i], ex);
                    }
                }

                // Entered on normal completion, on an empty list and after a stopRequested break,
                // because none of these sets m_bTerminate in this method.
                if (m_bTerminate == false)
                {
                    string strMsg;
                    if (stopRequested == true)
                        strMsg = "Finished successfully!\r\n";
                    else
                        strMsg = "Finished.\r\n";
                    // The messages name the output folder as typed in tbOutputFolder, not the
                    // per-file subfolders.
                    strMsg += "Converted .CSV File is :" + tbOutputFolder.Text.Trim();

                    try
                    {
                        string msg = ("\r\nFinished Successfully!\r\n" + "Target File(s) :" + tbOutputFolder.Text.Trim());
                        UpdateStatus(msg);

                        if (stopRequested == true)
                        {
                            UpdateStatus("All selected PST files are successfully converted to CSV format!");
                        }
                        else
                        {
                            UpdateStatus("PST file(s) is/are not converted to CSV format!");
                        }
                    }
                    catch { }
                    string strOutputFileCSV = tbOutputFolder.Text;
                    // A run that restarted itself stops the counters only through the nested call
                    // that reaches this path.
                    StopCPUAndMemoryCounter();

                    TopMostMessageBox.Show(strMsg, appName);

                    if (showFollowUpMessage == true)
                    {
                        strMsg = "\r\nFinished Successfully! \r\n";
                        TopMostMessageBox.Show(strMsg, appName);
                    }

                    // The log is looked up in the installation folder each time a run completes.
                    // Process.Start returns without waiting, so Notepad and explorer run as
                    // separate processes.
                    string spath = strInstallationPath + @"PSTConverterWizardLogFile.txt";
                    if (System.IO.File.Exists(spath))
                    {
                        System.Diagnostics.Process.Start("notepad", spath);
                    }
                    if (System.IO.Directory.Exists(strOutputFileCSV))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", strOutputFileCSV);
                    }
                }
                else
                {
                    try
                    {
                        // The terminate flag is reset before this method calls itself again. The second
                        // run therefore walks the file list again and ends in the completion path,
                        // unless the flag is set once more.
                        m_bTerminate = false;
                        // bTerminatedByUserDuringCustomerVault is set to true and not cleared in
                        // this method, so it stays true through the restarted run.
                        bTerminatedByUserDuringCustomerVault = true;

                        //-------------Delete the directory if conversion is stopped-------------------F2301
                        try
                        {
                            // Removes the output folder only when it is empty. Existing output
                            // stays, and the restarted run writes into the same folder.
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // Each terminate seen after a run adds one more nested call. Nothing
                        // follows this line in the try block, so the outer call ends as soon as
                        // the nested one finishes.
                        Execute_Click_MBOX_JSON();
                    }
                    catch
                    {
                        StopCPUAndMemoryCounter();
                    }
                }
            }
            catch (System.Exception f)
            {
                // Errors from this call's completion path land here; a nested call handles its own
                // errors the same way.
                MessageBox.Show(f.Message);
            }
        }

        /// <summary>
        /// Same flow with code 1 passed to both readers, and a terminate path that restarts this
        /// method.
        /// </summary>
        private void Execute_Click_MBOX_EXCH()
        {
            try
            {
                // An empty srcMboxFiles still shows the completion dialogs and opens the output
                // folder if it exists.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string msg = ("\r\nSource :" + srcMboxFiles[i]);
                            UpdateStatus(msg);
                        }
                        catch { }

                        // This method never clears stopRequested, so once it is true this check
                        // also breaks on the first file of any restarted run.
                        if (stopRequested == true) break;
                        string s = string.Empty;
                        // For a file given as a bare name such as inbox.pst, j is -1 and s stays
                        // empty, so the subfolder path ends in a backslash and names the output
                        // folder itself.
                        int j = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (j != -1)
                        {
                            s = srcMboxFiles[i].ToString().Substring(j + 1);
                        }
                        string outputstr;
                        if (chkOneOutputFolder.Checked == true)
                            outputstr = tbOutputFolder.Text;
                        else
                        {
                            outputstr = (tbOutputFolder.Text + "\\" + s);
                            Directory.CreateDirectory(outputstr);
                        }

                        // Paths are compared in lowercase, so the suffix test ignores case.
                        if (srcMboxFiles[i].ToString().ToLower().EndsWith(".eml") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlx") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlh"))
                        {
                            // Code 1 is the output-kind code this method passes to the message
                            // reader.
                            ReadFolderStructure_MBOX(1, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                        }
                        else
                        {
                            PersonalStorage personalStorage = null;
                            // Load PST file
                            personalStorage = PersonalStorage.FromFile(srcMboxFiles[i].ToString());

                            // Parse PST folders
                            try
                            {
                                // Each storage file gets its own PersonalStorage, opened and
                                // disposed within one pass of the loop, so no handle carries over
                                // between files.
                                ReadFolderStructure(1, personalStorage.RootFolder, personalStorage, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                personalStorage.Dispose();
                            }
                            // The terminate check between storage files.
                            if (m_bTerminate == true) break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reports the failed entry; the loop then continues with the next index.
                        ReportFileNotConverted(UpdateStatus, srcMboxFiles[i], ex);
                    }
                }

                if (m_bTerminate == false)
                {
                    string strMsg;
                    if (stopRequested == true)
                        strMsg = "Finished successfully!\r\n";
                    else
                        strMsg = "Finished.\r\n";
                    strMsg += "Converted .CSV File is :" + tbOutputFolder.Text.Trim();

                    try
                    {
                        string msg = ("\r\nFinished Successfully!\r\n" + "Target File(s) :" + tbOutputFolder.Text.Trim());
                        UpdateStatus(msg);

                        if (stopRequested == true)
                        {
                            UpdateStatus("All selected PST files are successfully converted to CSV format!");
                        }
                        else
                        {
                            UpdateStatus("PST file(s) is/are not converted to CSV format!");
                        }
                    }
                    catch { }
                    string strOutputFileCSV = tbOutputFolder.Text;
                    StopCPUAndMemoryCounter();

                    TopMostMessageBox.Show(strMsg, appName);

                    if (showFollowUpMessage == true)
                    {
                        strMsg = "\r\nFinished Successfully! \r\n";
                        TopMostMessageBox.Show(strMsg, appName);
                    }

                    // The log path is built without a separator, so strInstallationPath needs a
                    // trailing one.
                    string spath = strInstallationPath + @"PSTConverterWizardLogFile.txt";
                    if (System.IO.File.Exists(spath))
                    {
                        System.Diagnostics.Process.Start("notepad", spath);
                    }
                    if (System.IO.Directory.Exists(strOutputFileCSV))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", strOutputFileCSV);
                    }
                }
                else
                {
                    try
                    {
                        // The terminate flag is reset first, so the call below reaches the completion
                        // path unless a terminate comes again.
                        m_bTerminate = false;
                        // bTerminatedByUserDuringCustomerVault stays true after the restarted run,
                        // since nothing here sets it back.
                        bTerminatedByUserDuringCustomerVault = true;

                        //-------------Delete the directory if conversion is stopped-------------------F2301
                        try
                        {
                            // A non-empty output folder makes Delete throw, and the empty catch
                            // keeps the folder.
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // The restarted run reuses the same file list and output folder, and its
                        // outcome decides what the user sees. This call does nothing more after it
                        // returns.
                        Execute_Click_MBOX_EXCH();
                    }
                    catch
                    {
                        // Reached only if code in this try throws; the nested call catches its own
                        // exceptions in its outer handler.
                        StopCPUAndMemoryCounter();
                    }
                }
            }
            catch (System.Exception f)
            {
                MessageBox.Show(f.Message);
            }
        }

        /// <summary>
        /// Same flow with code 5. It first sets up a PdfVision instance in the pdfVision field, and
        /// its terminate path restarts this method.
        /// </summary>
        private void Execute_Click_MBOX_PDF()
        {
            try
            {
                // Setup errors are swallowed, so the loop still runs. If the constructor throws,
                // pdfVision keeps whatever value it held before.
                try
                {
                    // A new PdfVision is assigned on every call of this method, replacing any
                    // instance from an earlier call.
                    pdfVision = new SautinSoft.PdfVision();
                    pdfVision.Serial = "YOUR-PDFVISION-SERIAL";
                    pdfVision.PageStyle.PageSize.Auto();
                }
                catch { }
                // The loop starts after the setup attempt, whether or not the setup succeeded.
                for (int i = 0; i < srcMboxFiles.Count; i++)
                {
                    try
                    {
                        try
                        {
                            string msg = ("\r\nSource :" + srcMboxFiles[i]);
                            UpdateStatus(msg);
                        }
                        catch { }

                        if (stopRequested == true) break;
                        string s = string.Empty;
                        int j = srcMboxFiles[i].ToString().LastIndexOf('\\');
                        if (j != -1)
                        {
                            s = srcMboxFiles[i].ToString().Substring(j + 1);
                        }
                        // outputstr starts empty, but one of the two branches below always
                        // replaces it.
                        string outputstr = string.Empty;
                        if (chkOneOutputFolder.Checked == true)
                            outputstr = tbOutputFolder.Text;
                        else
                        {
                            outputstr = (tbOutputFolder.Text + "\\" + s);
                            Directory.CreateDirectory(outputstr);
                        }

                        // Message files skip the storage API and go straight to the message reader
                        // with code 5.
                        if (srcMboxFiles[i].ToString().ToLower().EndsWith(".eml") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlx") || srcMboxFiles[i].ToString().ToLower().EndsWith(".emlh"))
                        {
                            ReadFolderStructure_MBOX(5, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                        }
                        else
                        {
                            PersonalStorage personalStorage = null;
                            // Load PST file
                            personalStorage = PersonalStorage.FromFile(srcMboxFiles[i].ToString());

                            // Parse PST folders
                            try
                            {
                                // The finally disposes the storage before the terminate check, so
                                // a break still leaves the file closed.
                                ReadFolderStructure(5, personalStorage.RootFolder, personalStorage, null, outputstr, srcMboxFiles[i].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // Disposed whether or not the read throws, so the file is not left open.
                                personalStorage.Dispose();
                            }
                            // The terminate check after a storage file.
                            if (m_bTerminate == true) break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The loop continues with the next file after the report.
                        ReportFileNotConverted(UpdateStatus, srcMboxFiles[i], ex);
                    }
                }

                // pdfVision is not cleared on either path after the loop, so it keeps the instance
                // from this call.
                if (m_bTerminate == false)
                {
                    string strMsg;
                    if (stopRequested == true)
                        strMsg = "Finished successfully!\r\n";
                    else
                        strMsg = "Finished.\r\n";
                    strMsg += "Converted .CSV File is :" + tbOutputFolder.Text.Trim();

                    try
                    {
                        string msg = ("\r\nFinished Successfully!\r\n" + "Target File(s) :" + tbOutputFolder.Text.Trim());
                        UpdateStatus(msg);

                        if (stopRequested == true)
                        {
                            UpdateStatus("All selected PST files are successfully converted to CSV format!");
                        }
                        else
                        {
                            UpdateStatus("PST file(s) is/are not converted to CSV format!");
                        }
                    }
                    catch { }
                    string strOutputFileCSV = tbOutputFolder.Text;
                    StopCPUAndMemoryCounter();

                    TopMostMessageBox.Show(strMsg, appName);

                    if (showFollowUpMessage == true)
                    {
                        strMsg = "\r\nFinished Successfully! \r\n";
                        TopMostMessageBox.Show(strMsg, appName);
                    }

                    string spath = strInstallationPath + @"PSTConverterWizardLogFile.txt";
                    if (System.IO.File.Exists(spath))
                    {
                        // Notepad starts before explorer, and neither start waits for the process.
                        System.Diagnostics.Process.Start("notepad", spath);
                    }
                    if (System.IO.Directory.Exists(strOutputFileCSV))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", strOutputFileCSV);
                    }
                }
                else
                {
                    try
                    {
                        // The terminate flag is reset before this method runs again. The PdfVision
                        // instance is also rebuilt on that run.
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;

                        //-------------Delete the directory if conversion is stopped-------------------F2301
                        try
                        {
                            // Output already written in this folder keeps it from being removed.
                            System.IO.Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // The nested call handles its own completion or terminate, so this outer
                        // call just returns after it.
                        Execute_Click_MBOX_PDF();
                    }
                    catch
                    {
                        // Runs only if code in this try throws; a normal terminate does not stop
                        // counters here.
                        StopCPUAndMemoryCounter();
                    }
                }
            }
            catch (System.Exception f)
            {
                // Shows just the exception text for any error not caught by the inner handlers.
                MessageBox.Show(f.Message);
            }
        }
    }
}
