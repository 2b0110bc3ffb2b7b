/*
 * Converts each selected mail archive into a Notes database created from a mail template, running
 * as a thread procedure of the main form. It opens a Notes session and derives a template folder
 * from the Notes version. For each source file it creates an .nsf in the output folder, then
 * passes the file to ReadFolderStructure for .pst and .ost files or to ReadFolderStructure_MBOX
 * for any other file. The shared fields NSession, NDest, NBrand and m_dest_filename are set before
 * each read, and stopRequested and m_bTerminate end the file loop. At the end it reports and opens
 * the log and output folder, or after a restart request deletes the output folder and runs itself
 * again.
 */
namespace PSTConverterWizard
{
    using Aspose.Email.Storage.Pst;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    public partial class MainWindow : Form
    {
        private void TargetToNotesThreadProc()
        {
            try
            {
                // Both version strings start empty, so a failure before they are set leaves no
                // version for the template path, but that failure also returns through the catch
                // below.
                string strversion = string.Empty;
                string strShortversion = string.Empty;
                string strMsg;
                try
                {
                    SetProgress(-1);
                    NSession = new Domino.NotesSession();
                    NSession.Initialize("");
                    strversion = NSession.NotesVersion;
                    strversion = strversion.Replace("Release ", "");
                    // The first three characters of the version become the template folder number,
                    // e.g. "Release 9.0.1" becomes "9.0.1", then "9.0", then "90", giving the
                    // template path "\template\v90\mail.ntf"; a version shorter than three
                    // characters makes Substring throw and lands in the catch below.
                    strShortversion = strversion.Substring(0, 3);
                    if (strShortversion.Length > 0)
                    {
                        strShortversion = strShortversion.Replace(".", "");
                        strShortversion = strShortversion.Replace(",", "");
                    }
                }
                catch
                {
                    // Any failure while opening the session or reading its version shows this
                    // message, calls configurationChanges and returns without converting any file.
                    strMsg = "Lotus Notes is not correctly installed on this system." + Environment.NewLine + "Please correct the Lotus Notes installation and ensure it is running under this Username." + Environment.NewLine + "Once Lotus Notes is confirmed to work, please restart the wizard.";
                    TopMostMessageBox.Show(strMsg, appName, MessageBoxButtons.OK);
                    configurationChanges();
                    return;
                }

                int countLoop;

                //
                //Gather the ArrayList of all files to convert
                //
                for (countLoop = 0; countLoop < srcMboxFiles.Count; countLoop++)
                {
                    // Only exceptions raised outside the inner try, such as while reading the file
                    // path, reach this catch; they are reported through ReportFileNotConverted and
                    // the loop moves on to the next file.
                    try
                    {
                        try
                        {
                            // A failure while writing this status line is ignored so the file is
                            // still converted.
                            string strCategory = "Processing MB File : " + srcMboxFiles[countLoop];
                            AppendStatus(strCategory);
                        }
                        catch
                        {
                        }

                        // A stop request ends the loop before the next file, as in every other job.
                        if (stopRequested)
                            break;

                        // If the path holds no backslash, the name stays empty and the target
                        // becomes just ".nsf" inside the output folder.
                        string tmp_ndest_filename = "";
                        int startIndex = srcMboxFiles[countLoop].ToString().LastIndexOf('\\');
                        if (startIndex != -1)
                        {
                            tmp_ndest_filename = srcMboxFiles[countLoop].ToString().Substring(startIndex + 1);
                            // Strips the extension from the file name, e.g. "box.pst" has its dot
                            // at 3, k = 7 - 3 = 4, giving "box". A name with no dot is kept whole.
                            int k = tmp_ndest_filename.LastIndexOf(".");
                            if (k == -1)
                                k = 0;
                            else k = tmp_ndest_filename.Length - k;
                            tmp_ndest_filename = tmp_ndest_filename.Substring(0, tmp_ndest_filename.Length - k);

                        }
                        try
                        {
                            NBrand = null;
                            NDest = null;
                            // The target path is kept in m_dest_filename, so it is set before
                            // either reader runs.
                            m_dest_filename = (tbOutputFolder.Text + "\\" + tmp_ndest_filename + ".nsf");
                            string strTemplate = "\\template\\v" + strShortversion + "\\" + "mail.ntf";
                            Domino.NotesDatabase NTempl = NSession.GetDatabase("", strTemplate, true);
                            // The new database is created at m_dest_filename from the
                            // version-specific mail template opened on the line above.
                            NDest = NTempl.CreateFromTemplate("", m_dest_filename, true, 0);
                            // Anonymous users are given no access to each new database.
                            NDest.GrantAccess("Anonymous", Domino.ACLLEVEL.ACLLEVEL_NOACCESS);

                            // The extension check is case-insensitive; .pst and .ost are opened as
                            // PersonalStorage, and every other file goes through
                            // ReadFolderStructure_MBOX.
                            if (!(srcMboxFiles[countLoop].ToString().ToLower().EndsWith(".pst") || srcMboxFiles[countLoop].ToString().ToLower().EndsWith(".ost")))
                            {
                                ReadFolderStructure_MBOX(10, null, "", srcMboxFiles[countLoop].ToString(), tmp_ndest_filename, null, null, null, null);
                            }
                            else
                            {
                                // PersonalStorage.FromFile opens the file for the Aspose reader,
                                // and its RootFolder is where the folder walk starts.
                                PersonalStorage osPST = PersonalStorage.FromFile(srcMboxFiles[countLoop].ToString());
                                try
                                {
                                    ReadFolderStructure(10, osPST.RootFolder, osPST, null, "", srcMboxFiles[countLoop].ToString(), "", null, null, null, null);
                                }
                                finally
                                {
                                    // Disposed whether or not the read throws, so the file is not left open.
                                    osPST.Dispose();
                                }
                                // A restart request during the read ends the whole file loop, not
                                // just this file.
                                if (m_bTerminate)
                                    break;
                            }

                            // References to the finished database and template are dropped before
                            // the next file is processed.
                            NDest = null;
                            NBrand = null;
                            NTempl = null;
                        }
                        catch
                        {
                            // Any failure while creating or filling a database shows this message,
                            // and the break stops all remaining files, unlike the outer catch,
                            // which skips only one file.
                            strMsg = "An error has occurred during the build of the Archive." + Environment.NewLine + "This error is normally associated with Lotus Notes being closed prior to the completion of the Archive.";
                            TopMostMessageBox.Show(strMsg, appName, MessageBoxButtons.OK);

                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportFileNotConverted(AppendStatus, srcMboxFiles[countLoop], ex);
                    }
                }

                try
                {
                    // The session reference is released once all files are done, whether the loop
                    // finished or broke early.
                    NSession = null;
                }
                catch { }

                // The completion report runs only when no restart was requested during a read.
                if (!m_bTerminate)
                {
                    if (allversions)
                    {
                        strMsg = "Finished converting your selected Mail Archives to the Notes application for all Domino versions.";
                    }
                    else
                    {
                        strMsg = "Finished converting your selected Mail Archives to the Notes application.";
                    }
                    string strDestination = tbOutputFolder.Text.Trim();
                    strMsg += Environment.NewLine + Environment.NewLine + "Vault application files are located at : " + Environment.NewLine + strDestination;

                    try
                    {
                        string strStatus = "Vault application files are located at : " + tbOutputFolder.Text.Trim();
                        AppendStatus(strStatus);
                        if (allversions)
                        {
                            AppendStatus("Concluded current build of Vault converter for all Domino versions, View Progress for information.");
                        }
                        else
                        {
                            AppendStatus("Concluded current build of Vault converter, View Progress for information.");
                        }
                    }
                    catch
                    {
                    }

                    // The output path is read before configurationChanges runs and is then used to
                    // open the folder in Explorer.
                    string strOutputFolder = tbOutputFolder.Text;
                    configurationChanges();
                    TopMostMessageBox.Show(strMsg, appName);
                    if (bcreateLogFile)
                    {
                        strMsg = "A log file of the conversion has been created.";
                        TopMostMessageBox.Show(strMsg, appName);
                    }

                    // The log is opened whenever the file exists in the installation folder,
                    // whether or not bcreateLogFile is set for this run.
                    string strLogFile = strInstallationPath + "\\ConversionLog.txt";
                    if (File.Exists(strLogFile))
                    {
                        // The path is quoted so Explorer receives it as one argument even when it
                        // contains spaces.
                        Process.Start("explorer.exe", "\"" + strLogFile + "\"");
                    }
                    if (Directory.Exists(strOutputFolder))
                    {
                        Process.Start("explorer.exe", "\"" + strOutputFolder + "\"");
                    }
                }
                else
                {
                    // After a restart request, the flag is cleared, the output folder is removed
                    // and the whole run starts again by recursion, including a new Notes session.
                    try
                    {
                        // The flag is cleared first; otherwise the rerun would break out of its
                        // own loop after its first .pst or .ost file.
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;
                        try
                        {
                            // Directory.Delete without the recursive flag removes only an empty
                            // folder; when it throws, the error is ignored and the folder and any
                            // files in it stay in place.
                            Directory.Delete(tbOutputFolder.Text);
                        }
                        catch
                        {
                        }
                        // The rerun opens a new session and processes the full list of source
                        // files again from the first one.
                        TargetToNotesThreadProc();
                    }
                    catch
                    {
                        configurationChanges();
                    }
                }
            }
            catch (Exception e)
            {
                // Any error not caught further in is shown as a plain message box, and
                // configurationChanges is still called.
                MessageBox.Show(e.Message);
                configurationChanges();
            }
        }
    }
}
