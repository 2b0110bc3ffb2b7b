/*
 * Runs a batch conversion over every path in srcMboxFiles, in list order, and then reports the
 * result to the user. Each StartConversion method walks the list the same way. It picks or creates
 * an output folder for the file. It sends .mbox, .ab and .imb files to ReadFolderStructure_MBOX
 * and opens everything else as a PST with Aspose.Email, handing the PST's root folder to
 * ReadFolderStructure. The methods differ only in the number passed as the first argument to both
 * readers and in which method they call again on restart. Form fields steer the loop:
 * stopRequested ends it before the next file, m_bTerminate ends it after a PST and selects the
 * restart path, and the output textbox and one-folder checkbox decide where output goes.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO.Compression;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;

namespace PSTConverterWizard
{
public partial class MainWindow : Form
{
    /// <summary>
    /// Converts each listed file by passing 16 as the first argument to the reader chosen for it.
    /// When m_bTerminate is not set at the end, it shows the completion messages. When it is set,
    /// it resets the flag, tries to remove the output folder and runs the whole list again from the
    /// first file. A failure on one file is reported and skipped. A failure outside the per-file
    /// handling ends in a plain message box showing the exception text.
    /// </summary>
    private void StartConversion16()
    {
        try
        {
            // When m_bTerminate is false, an empty list goes straight to the completion branch, so
            // the finish messages still appear with nothing converted.
            for (int Index = 0; Index < srcMboxFiles.Count; Index++)
            {
                try
                {
                    try
                    {
                        string nm = "Processing: " + srcMboxFiles[Index];
                        // Logging has its own empty catch, so a failure to write the log line
                        // never stops this file from being converted.
                        FormLogs(nm);
                    }
                    catch
                    {

                    }
                    // The check runs after the Processing line is logged, so when the flag is set,
                    // the file just logged is left unconverted and the loop ends. The flag is read
                    // again after the loop to pick the evaluation wording.
                    if (stopRequested)
                    {
                        break;
                    }

                    string strFileName = "";

                    // detects the last occurrence of the path separator
                    int pos = srcMboxFiles[Index].ToString().LastIndexOf('\\');
                    // Worked example: for C:\Mail\Inbox.mbox the last backslash is at index 7, so
                    // strFileName becomes Inbox.mbox, extension included. Only a backslash counts
                    // as a separator, and a path without one leaves strFileName empty.
                    if (pos != -1)
                    {
                        strFileName = srcMboxFiles[Index].ToString().Substring(pos + 1);
                    }

                    string strFilePath = "";

                    // With the checkbox ticked, every file writes straight into the chosen output
                    // folder, which this method does not create. Otherwise each file gets its own
                    // subfolder.
                    if (chkOneOutputFolder.Checked == true)
                    {
                        strFilePath = tbOutputFolder.Text;
                    }
                    else
                    {
                        // Continuing the example with output folder D:\Out, the subfolder is
                        // D:\Out\Inbox.mbox. An empty strFileName gives the output folder plus a
                        // trailing backslash. CreateDirectory also creates missing parents and
                        // does nothing if the folder exists, so running the same list twice reuses
                        // the subfolders.
                        strFilePath = tbOutputFolder.Text + "\\" + strFileName;
                        System.IO.Directory.CreateDirectory(strFilePath);
                    }

                    // The test is case-insensitive through ToLower, so Archive.MBOX matches. Any
                    // other extension, or none, falls to the PST branch.
                    if (srcMboxFiles[Index].ToString().ToLower().EndsWith(".mbox") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".ab") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".imb"))
                    {
                        // MBOX-type files are read by path alone and no PersonalStorage is opened.
                        // This branch does not check m_bTerminate, so the loop goes on to the next
                        // file.
                        ReadFolderStructure_MBOX(16, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                    }
                    else
                    {

                        PersonalStorage pst = null;
                        // If FromFile throws, pst stays null and the try below is never entered.
                        // The exception goes to the per-file handler, and nothing needs disposing.
                        pst = PersonalStorage.FromFile(srcMboxFiles[Index].ToString());

                        try
                        {
                            // The reader gets the open store as well as its root folder, so pst
                            // must stay undisposed until this call returns. It also receives the
                            // output path chosen above and the source path.
                            ReadFolderStructure(16, pst.RootFolder, pst, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                        }
                        finally
                        {
                            // Disposed whether or not the reader throws, so the file is not left open.
                            pst.Dispose();
                        }

                        // When m_bTerminate is set during this file, the loop ends here and
                        // control passes to the restart branch after the loop. The store has
                        // already been disposed by the finally above.
                        if (m_bTerminate)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error goes to ReportFileNotConverted with FormLogs as the logging
                    // callback. The loop then moves to the next index, so one bad file does not
                    // end the batch.
                    ReportFileNotConverted(FormLogs, srcMboxFiles[Index], ex);
                }
            }

            // A false flag means the loop either reached the end or broke on stopRequested; both
            // take this completion branch.
            if (m_bTerminate == false)
            {
                string Msg;

                // stopRequested selects the longer evaluation notice. Both variants are then
                // followed by the trimmed output folder on a new line.
                if (stopRequested == true)
                    Msg = " NOTE : Evaluation Mode, Upgrade your Purchased Serial Code To Convert Without Any Limitations." + "\n\nYour Output Files Are @ \n";
                else
                    Msg = "Your Output Files Are @";

                // Example: with output folder D:\Out and no stop request, the box reads Your
                // Output Files Are @ and then D:\Out on the next line.
                Msg = Msg + "\n" + tbOutputFolder.Text.Trim();

                try
                {
                    string contents = " - " + tbOutputFolder.Text.Trim();
                    // These log lines sit in an empty catch, so a logging failure cannot keep the
                    // message boxes and Explorer windows below from appearing.
                    FormLogs(contents);

                    if (stopRequested == true)
                        FormLogs("Mode: Evaluation");
                    else
                        FormLogs("Mode: Full");
                }
                catch { }

                // The untrimmed textbox value is kept for the folder check and the Explorer
                // launch, while the messages use the trimmed form.
                string outputFolder = tbOutputFolder.Text;

                // ConversionfinishMsg runs before any message box, so its work is done before the
                // user sees the result.
                ConversionfinishMsg();

                TopMostMessageBox.Show(Msg, appName);

                // showFollowUpMessage gates a second box. Its text asks about clearing selections,
                // but this method does not read the box's result and clears nothing itself.
                if (showFollowUpMessage == true)
                {
                    string Message = "\t\t   DONE\n\n";
                    Message += "If you like this tool, pls. see more products here at https://www.vendor.example/" + "\n\n";
                    Message += "Do you wish to clear the selections now for next Transfer?";
                    TopMostMessageBox.Show(Message, appName);
                }

                // strInstallationPath is joined to the file name with no separator added, so it
                // must already end in a backslash for the path to point inside that folder.
                string strEXEpath = strInstallationPath + "Acrobat.exe";

                // Both Explorer launches are guarded by existence checks, so a missing file or
                // folder is skipped without an error.
                if (File.Exists(strEXEpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strEXEpath);
                }

                // outputFolder was captured before the boxes were shown, so the folder opened is
                // the one named in the summary.
                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", outputFolder);
                }
            }
            else
            {
                try
                {
                    // The flag is cleared before the rerun. If it were left set, the rerun would
                    // break after its first PST and come straight back into this branch.
                    m_bTerminate = false;
                    // bTerminatedByUserDuringCustomerVault is set here and not cleared in this
                    // method, so it stays true through the rerun and afterwards.
                    bTerminatedByUserDuringCustomerVault = true;

                    try
                    {
                        // Directory.Delete with only a path removes the folder only when it is
                        // empty. Otherwise it throws, and the empty catch lets the rerun go ahead
                        // with the folder and its contents in place.
                        Directory.Delete(tbOutputFolder.Text);
                    }
                    catch
                    {

                    }

                    // The rerun starts again at the first file in srcMboxFiles, not where the loop
                    // stopped, and repeats the same flag checks and end branch.
                    StartConversion16();
                }
                catch
                {
                    // If anything in this restart block throws, ConversionfinishMsg still runs, so
                    // the finish step is not skipped.
                    ConversionfinishMsg();
                }
            }
        }
        catch (Exception ex)
        {
            // Errors outside the per-file catch end here with only the exception text shown. These
            // include errors in the completion branch and from starting Explorer.
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Same batch walk as StartConversion16, but it passes 17 to both readers and calls itself on
    /// restart. The StartConversion methods share only the form's fields, not any local state.
    /// </summary>
    private void StartConversion17()
    {
        try
        {
            for (int Index = 0; Index < srcMboxFiles.Count; Index++)
            {
                try
                {
                    try
                    {
                        string nm = "Processing: " + srcMboxFiles[Index];
                        FormLogs(nm);
                    }
                    catch
                    {

                    }
                    // stopRequested is checked only here, once per file, so a stop requested
                    // during a file takes effect in this loop when the next file is reached.
                    if (stopRequested)
                    {
                        break;
                    }

                    string strFileName = "";

                    // detects the last occurrence of the path separator
                    int pos = srcMboxFiles[Index].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        // For a path ending in a backslash, pos + 1 equals the string length and
                        // Substring returns an empty name, as when no backslash is found.
                        strFileName = srcMboxFiles[Index].ToString().Substring(pos + 1);
                    }

                    string strFilePath = "";

                    if (chkOneOutputFolder.Checked == true)
                    {
                        strFilePath = tbOutputFolder.Text;
                    }
                    else
                    {
                        strFilePath = tbOutputFolder.Text + "\\" + strFileName;
                        // Two sources with the same file name in different folders map to the same
                        // subfolder, so their output lands together.
                        System.IO.Directory.CreateDirectory(strFilePath);
                    }

                    if (srcMboxFiles[Index].ToString().ToLower().EndsWith(".mbox") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".ab") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".imb"))
                    {
                        // The MBOX reader takes no store arguments. From its second position on,
                        // its arguments match the tail of the PST call: null, output path, source
                        // path, empty string and four nulls.
                        ReadFolderStructure_MBOX(17, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                    }
                    else
                    {

                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcMboxFiles[Index].ToString());

                        try
                        {
                            ReadFolderStructure(17, pst.RootFolder, pst, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                        }
                        finally
                        {
                            // Disposed whether or not the reader throws, so the file is not left open.
                            pst.Dispose();
                        }

                        // Breaking here skips the remaining files. The restart branch then begins
                        // them again from the first.
                        if (m_bTerminate)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from CreateDirectory, FromFile and either reader all reach this
                    // handler.
                    ReportFileNotConverted(FormLogs, srcMboxFiles[Index], ex);
                }
            }

            if (m_bTerminate == false)
            {
                string Msg;

                // The evaluation notice appears whenever stopRequested is set, whether the stop
                // came before the first file or later in the list.
                if (stopRequested == true)
                    Msg = " NOTE : Evaluation Mode, Upgrade your Purchased Serial Code To Convert Without Any Limitations." + "\n\nYour Output Files Are @ \n";
                else
                    Msg = "Your Output Files Are @";

                Msg = Msg + "\n" + tbOutputFolder.Text.Trim();

                try
                {
                    string contents = " - " + tbOutputFolder.Text.Trim();
                    FormLogs(contents);

                    if (stopRequested == true)
                        FormLogs("Mode: Evaluation");
                    else
                        FormLogs("Mode: Full");
                }
                catch { }

                string outputFolder = tbOutputFolder.Text;

                ConversionfinishMsg();

                TopMostMessageBox.Show(Msg, appName);

                if (showFollowUpMessage == true)
                {
                    string Message = "\t\t   DONE\n\n";
                    Message += "If you like this tool, pls. see more products here at https://www.vendor.example/" + "\n\n";
                    Message += "Do you wish to clear the selections now for next Transfer?";
                    TopMostMessageBox.Show(Message, appName);
                }

                // Explorer is given the executable's path first, and the output folder opens after
                // it when both exist.
                string strEXEpath = strInstallationPath + "Acrobat.exe";

                if (File.Exists(strEXEpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strEXEpath);
                }

                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", outputFolder);
                }
            }
            else
            {
                try
                {
                    m_bTerminate = false;
                    bTerminatedByUserDuringCustomerVault = true;

                    try
                    {
                        // Only tbOutputFolder.Text itself is targeted. Per-file subfolders inside
                        // it keep it non-empty, in which case Delete throws and the catch swallows
                        // it.
                        Directory.Delete(tbOutputFolder.Text);
                    }
                    catch
                    {

                    }

                    // Each restart nests another call to StartConversion17 on the stack.
                    StartConversion17();
                }
                catch
                {
                    ConversionfinishMsg();
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Same flow again, with 18 as the first reader argument and StartConversion18 as the restart
    /// target.
    /// </summary>
    private void StartConversion18()
    {
        try
        {
            // srcMboxFiles.Count is read before every iteration, so the loop follows the list as
            // it stands at each check.
            for (int Index = 0; Index < srcMboxFiles.Count; Index++)
            {
                try
                {
                    try
                    {
                        string nm = "Processing: " + srcMboxFiles[Index];
                        FormLogs(nm);
                    }
                    catch
                    {

                    }
                    if (stopRequested)
                    {
                        break;
                    }

                    string strFileName = "";

                    // detects the last occurrence of the path separator
                    int pos = srcMboxFiles[Index].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        strFileName = srcMboxFiles[Index].ToString().Substring(pos + 1);
                    }

                    string strFilePath = "";

                    // chkOneOutputFolder is read for each file, not once per batch.
                    if (chkOneOutputFolder.Checked == true)
                    {
                        strFilePath = tbOutputFolder.Text;
                    }
                    else
                    {
                        strFilePath = tbOutputFolder.Text + "\\" + strFileName;
                        System.IO.Directory.CreateDirectory(strFilePath);
                    }

                    // Only these three endings choose the MBOX reader. A name like notes.mbox.bak
                    // ends in .bak and goes to the PST branch.
                    if (srcMboxFiles[Index].ToString().ToLower().EndsWith(".mbox") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".ab") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".imb"))
                    {
                        ReadFolderStructure_MBOX(18, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                    }
                    else
                    {

                        PersonalStorage pst = null;
                        // The store is opened from the full source path, not from strFileName.
                        pst = PersonalStorage.FromFile(srcMboxFiles[Index].ToString());

                        try
                        {
                            ReadFolderStructure(18, pst.RootFolder, pst, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                        }
                        finally
                        {
                            // Disposed whether or not the reader throws, so the file is not left open.
                            pst.Dispose();
                        }

                        if (m_bTerminate)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Index still points at the current entry here, so the report names the file
                    // that failed.
                    ReportFileNotConverted(FormLogs, srcMboxFiles[Index], ex);
                }
            }

            if (m_bTerminate == false)
            {
                string Msg;

                if (stopRequested == true)
                    Msg = " NOTE : Evaluation Mode, Upgrade your Purchased Serial Code To Convert Without Any Limitations." + "\n\nYour Output Files Are @ \n";
                else
                    Msg = "Your Output Files Are @";

                Msg = Msg + "\n" + tbOutputFolder.Text.Trim();

                try
                {
                    string contents = " - " + tbOutputFolder.Text.Trim();
                    FormLogs(contents);

                    if (stopRequested == true)
                        FormLogs("Mode: Evaluation");
                    else
                        FormLogs("Mode: Full");
                }
                catch { }

                string outputFolder = tbOutputFolder.Text;

                ConversionfinishMsg();

                TopMostMessageBox.Show(Msg, appName);

                if (showFollowUpMessage == true)
                {
                    string Message = "\t\t   DONE\n\n";
                    Message += "If you like this tool, pls. see more products here at https://www.vendor.example/" + "\n\n";
                    Message += "Do you wish to clear the selections now for next Transfer?";
                    TopMostMessageBox.Show(Message, appName);
                }

                string strEXEpath = strInstallationPath + "Acrobat.exe";

                if (File.Exists(strEXEpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strEXEpath);
                }

                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", outputFolder);
                }
            }
            else
            {
                // A restart leaves bTerminatedByUserDuringCustomerVault set for any later reader
                // of that field.
                try
                {
                    m_bTerminate = false;
                    bTerminatedByUserDuringCustomerVault = true;

                    try
                    {
                        Directory.Delete(tbOutputFolder.Text);
                    }
                    catch
                    {

                    }

                    // The rerun goes through the whole list again, including files converted
                    // before the stop.
                    StartConversion18();
                }
                catch
                {
                    ConversionfinishMsg();
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Same flow with 19 as the first reader argument; a restart calls StartConversion19.
    /// </summary>
    private void StartConversion19()
    {
        try
        {
            for (int Index = 0; Index < srcMboxFiles.Count; Index++)
            {
                try
                {
                    try
                    {
                        string nm = "Processing: " + srcMboxFiles[Index];
                        FormLogs(nm);
                    }
                    catch
                    {

                    }
                    if (stopRequested)
                    {
                        break;
                    }

                    string strFileName = "";

                    // detects the last occurrence of the path separator
                    int pos = srcMboxFiles[Index].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        strFileName = srcMboxFiles[Index].ToString().Substring(pos + 1);
                    }

                    string strFilePath = "";

                    if (chkOneOutputFolder.Checked == true)
                    {
                        // The textbox text is used unchanged here, so any surrounding spaces stay
                        // in the output path, unlike in the trimmed summary text.
                        strFilePath = tbOutputFolder.Text;
                    }
                    else
                    {
                        strFilePath = tbOutputFolder.Text + "\\" + strFileName;
                        System.IO.Directory.CreateDirectory(strFilePath);
                    }

                    if (srcMboxFiles[Index].ToString().ToLower().EndsWith(".mbox") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".ab") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".imb"))
                    {
                        ReadFolderStructure_MBOX(19, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                    }
                    else
                    {

                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcMboxFiles[Index].ToString());

                        try
                        {
                            ReadFolderStructure(19, pst.RootFolder, pst, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                        }
                        finally
                        {
                            // Disposed whether or not the reader throws, so the file is not left open.
                            pst.Dispose();
                        }

                        // A PST that triggers m_bTerminate is still fully passed through
                        // ReadFolderStructure and disposed before this break.
                        if (m_bTerminate)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // After reporting, the loop continues, so the summary shown later can follow a
                    // batch in which some files failed.
                    ReportFileNotConverted(FormLogs, srcMboxFiles[Index], ex);
                }
            }

            if (m_bTerminate == false)
            {
                string Msg;

                if (stopRequested == true)
                    Msg = " NOTE : Evaluation Mode, Upgrade your Purchased Serial Code To Convert Without Any Limitations." + "\n\nYour Output Files Are @ \n";
                else
                    Msg = "Your Output Files Are @";

                Msg = Msg + "\n" + tbOutputFolder.Text.Trim();

                try
                {
                    string contents = " - " + tbOutputFolder.Text.Trim();
                    FormLogs(contents);

                    if (stopRequested == true)
                        FormLogs("Mode: Evaluation");
                    else
                        FormLogs("Mode: Full");
                }
                catch { }

                // This value drives the Directory.Exists check and the Explorer window opened at
                // the end.
                string outputFolder = tbOutputFolder.Text;

                ConversionfinishMsg();

                TopMostMessageBox.Show(Msg, appName);

                if (showFollowUpMessage == true)
                {
                    string Message = "\t\t   DONE\n\n";
                    Message += "If you like this tool, pls. see more products here at https://www.vendor.example/" + "\n\n";
                    Message += "Do you wish to clear the selections now for next Transfer?";
                    TopMostMessageBox.Show(Message, appName);
                }

                string strEXEpath = strInstallationPath + "Acrobat.exe";

                if (File.Exists(strEXEpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strEXEpath);
                }

                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", outputFolder);
                }
            }
            else
            {
                try
                {
                    m_bTerminate = false;
                    bTerminatedByUserDuringCustomerVault = true;

                    try
                    {
                        // As in the other restart branches, a failed delete is ignored and does
                        // not stop the rerun.
                        Directory.Delete(tbOutputFolder.Text);
                    }
                    catch
                    {

                    }

                    StartConversion19();
                }
                catch
                {
                    ConversionfinishMsg();
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Same flow with 2 passed as the first argument to both readers; a restart calls
    /// StartConversion2.
    /// </summary>
    private void StartConversion2()
    {
        try
        {
            for (int Index = 0; Index < srcMboxFiles.Count; Index++)
            {
                try
                {
                    try
                    {
                        string nm = "Processing: " + srcMboxFiles[Index];
                        FormLogs(nm);
                    }
                    catch
                    {

                    }
                    if (stopRequested)
                    {
                        break;
                    }

                    string strFileName = "";

                    // detects the last occurrence of the path separator
                    int pos = srcMboxFiles[Index].ToString().LastIndexOf('\\');
                    if (pos != -1)
                    {
                        strFileName = srcMboxFiles[Index].ToString().Substring(pos + 1);
                    }

                    string strFilePath = "";

                    if (chkOneOutputFolder.Checked == true)
                    {
                        strFilePath = tbOutputFolder.Text;
                    }
                    else
                    {
                        strFilePath = tbOutputFolder.Text + "\\" + strFileName;
                        System.IO.Directory.CreateDirectory(strFilePath);
                    }

                    // Checking the extension after the output folder is created means even a file
                    // that later fails still leaves its subfolder behind.
                    if (srcMboxFiles[Index].ToString().ToLower().EndsWith(".mbox") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".ab") || srcMboxFiles[Index].ToString().ToLower().EndsWith(".imb"))
                    {
                        ReadFolderStructure_MBOX(2, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                    }
                    else
                    {

                        PersonalStorage pst = null;
                        pst = PersonalStorage.FromFile(srcMboxFiles[Index].ToString());

                        try
                        {
                            // Output for this file goes to strFilePath, which is either the shared
                            // folder or the per-file subfolder chosen above.
                            ReadFolderStructure(2, pst.RootFolder, pst, null, strFilePath, srcMboxFiles[Index].ToString(), "", null, null, null, null);
                        }
                        finally
                        {
                            // Disposed whether or not the reader throws, so the file is not left open.
                            pst.Dispose();
                        }

                        if (m_bTerminate)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ReportFileNotConverted(FormLogs, srcMboxFiles[Index], ex);
                }
            }

            if (m_bTerminate == false)
            {
                string Msg;

                if (stopRequested == true)
                    Msg = " NOTE : Evaluation Mode, Upgrade your Purchased Serial Code To Convert Without Any Limitations." + "\n\nYour Output Files Are @ \n";
                else
                    Msg = "Your Output Files Are @";

                Msg = Msg + "\n" + tbOutputFolder.Text.Trim();

                try
                {
                    string contents = " - " + tbOutputFolder.Text.Trim();
                    FormLogs(contents);

                    if (stopRequested == true)
                        FormLogs("Mode: Evaluation");
                    else
                        FormLogs("Mode: Full");
                }
                catch { }

                string outputFolder = tbOutputFolder.Text;

                // The finish step runs only in this branch or when the restart block throws, not
                // after a successful rerun's own completion has already called it.
                ConversionfinishMsg();

                TopMostMessageBox.Show(Msg, appName);

                if (showFollowUpMessage == true)
                {
                    string Message = "\t\t   DONE\n\n";
                    Message += "If you like this tool, pls. see more products here at https://www.vendor.example/" + "\n\n";
                    Message += "Do you wish to clear the selections now for next Transfer?";
                    TopMostMessageBox.Show(Message, appName);
                }

                string strEXEpath = strInstallationPath + "Acrobat.exe";

                if (File.Exists(strEXEpath))
                {
                    System.Diagnostics.Process.Start("explorer.exe", strEXEpath);
                }

                if (Directory.Exists(outputFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", outputFolder);
                }
            }
            else
            {
                try
                {
                    m_bTerminate = false;
                    bTerminatedByUserDuringCustomerVault = true;

                    try
                    {
                        Directory.Delete(tbOutputFolder.Text);
                    }
                    catch
                    {

                    }

                    // Control returns here only after the nested run has finished its loop and its
                    // own end branch.
                    StartConversion2();
                }
                catch
                {
                    ConversionfinishMsg();
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception reaching this point ends the method after the message box; no finish
            // step or Explorer launch follows.
            MessageBox.Show(ex.Message);
        }
    }
}
}
