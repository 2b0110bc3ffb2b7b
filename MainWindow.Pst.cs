/*
 * Converts the selected source files into Unicode PST output through the Aspose.Email storage API.
 * StartConversionProcess picks one of three layouts: one shared PST with a subfolder per source,
 * one PST per source, or PST files named by year, which CreatePstYearWise creates or reopens. The
 * fields strPstFilePath, strPstDisplayName, strCurrentSourceFile, strCurrentPstFile and outputPst
 * carry the current target between these methods, so StartConversionProcess has to set them before
 * the year or size methods read them. CheckPstSize moves writing to a new numbered PST once the
 * file grows past the chosen limit, and rebuilds the current folder path there. The two WriteMail
 * methods turn a message or a task into one line of quoted, comma-separated fields.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Aspose.Email.Mime;
using Aspose.Email;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;
using PSTConverterWizard;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs the whole conversion on the UI thread. It sets up the output, walks srcMboxFiles in
        /// order, and then either reports success or, if m_bTerminate was set, deletes the last
        /// output PST and starts again from the first source.
        /// </summary>
        private void StartConversionProcess()
        {
            try
            {
                // In single-output mode, one PST named after the first selected source receives
                // every source, each in its own subfolder.
                if (!chkPstPerSource.Checked)
                {
                    string strSourceFileName = string.Empty;
                    // If the path has no backslash, the name stays empty and the output file
                    // becomes just ".pst" in the output folder.
                    int intSrcLastBackSlash = srcMboxFiles[0].ToString().LastIndexOf('\\');
                    if (intSrcLastBackSlash != -1)
                    {
                        strSourceFileName = srcMboxFiles[0].ToString().Substring(intSrcLastBackSlash + 1);
                        int intfileextLastDot = strSourceFileName.LastIndexOf(".");
                        // With no dot, the whole name is kept; with a dot, everything from the
                        // last dot is dropped, so "mail.mbox" (length 9, dot at 4) loses 5
                        // characters and becomes "mail".
                        if (intfileextLastDot == -1)
                            intfileextLastDot = 0;
                        else
                            intfileextLastDot = strSourceFileName.Length - intfileextLastDot;
                        strSourceFileName = strSourceFileName.Substring(0, strSourceFileName.Length - intfileextLastDot);
                    }
                    // The output folder is created on demand, so a folder typed by hand that does
                    // not exist yet still works.
                    if (!System.IO.Directory.Exists(tbOutputFolder.Text.Trim()))
                    {
                        System.IO.Directory.CreateDirectory(tbOutputFolder.Text.Trim());
                    }

                    // strPstFilePath is the base that later year and split names are built from by
                    // cutting its last four characters.
                    strPstFilePath = tbOutputFolder.Text.Trim() + @"\" + strSourceFileName + ".pst";
                    strCurrentPstFile = strPstFilePath;
                    // The store display name comes from the save dialog's FileName, not from the
                    // source name.
                    strPstDisplayName = saveFileDialog1.FileName;

                    // In per-year mode no PST is opened here and outputPst stays as it was;
                    // CreatePstYearWise opens a file for each year later.
                    if (!chkPstPerYear.Checked)
                    {
                        outputPst = PersonalStorage.Create(strPstFilePath, FileFormatVersion.Unicode);
                        outputPst.Store.ChangeDisplayName(strPstDisplayName);
                    }
                }

                // Iterate all selected mbox files one-by-one in a loop
                for (int iIndex = 0; iIndex < srcMboxFiles.Count; iIndex++)
                {
                    // Each source has its own try, so a failure is reported through
                    // ReportFileNotConverted and the loop goes on with the next file.
                    try
                    {
                        // The shared year field is set back to -1 at the start of each source
                        // file, so no year from the previous source carries over.
                        currentYear = -1;
                        // A failure to write the log line is ignored and does not stop the
                        // conversion.
                        try
                        {
                            string conversionText = "Conversion in progress : " + srcMboxFiles[iIndex];
                            WriteToTxtFile(conversionText);
                        }
                        catch
                        {
                        }

                        // A stop request is checked only here, between files, so the file being
                        // read when it is set is still finished first.
                        if (stopRequested)
                            break;

                        PersonalStorage pstSrcStorage = null;

                        string strSourceFileName = string.Empty;
                        // Same name derivation as for the first source: "C:\in\box.mbox" gives
                        // "box", and a path with no backslash gives an empty name.
                        int intSrcLastBackSlash = srcMboxFiles[iIndex].ToString().LastIndexOf('\\');
                        if (intSrcLastBackSlash != -1)
                        {
                            strSourceFileName = srcMboxFiles[iIndex].ToString().Substring(intSrcLastBackSlash + 1);
                            int intfileextLastDot = strSourceFileName.LastIndexOf(".");
                            if (intfileextLastDot == -1)
                                intfileextLastDot = 0;
                            else
                                intfileextLastDot = strSourceFileName.Length - intfileextLastDot;
                            strSourceFileName = strSourceFileName.Substring(0, strSourceFileName.Length - intfileextLastDot);
                        }

                        FolderInfo subFolder = null;
                        // Per-source mode closes the PST of the previous source before it builds a
                        // new path for this one.
                        if (chkPstPerSource.Checked)
                        {
                            if (outputPst != null)
                                outputPst.Dispose();

                            if (!System.IO.Directory.Exists(tbOutputFolder.Text.Trim()))
                            {
                                System.IO.Directory.CreateDirectory(tbOutputFolder.Text.Trim());
                            }

                            string newPstFilePath = tbOutputFolder.Text.Trim() + @"\" + strSourceFileName + ".pst";

                            // Tries suffixes 1 to 99 and never uses the bare name: the paths tried
                            // are "a-1.pst", then "a-2.pst", then "a-3.pst". If all 99 exist, the
                            // last candidate is used anyway.
                            string strBaseFileName = strSourceFileName;
                            // The loop stops at the first free suffix, or exits with iTemp at 100
                            // after trying 99 paths.
                            int iTemp = 1;
                            while (iTemp < 100)
                            {
                                newPstFilePath = tbOutputFolder.Text.Trim() + @"\" + strBaseFileName + "-" + iTemp.ToString() + ".pst";
                                // The name used for the display name gets the same suffix as the
                                // file, so "box-2.pst" gets a display name ending in "-box-2".
                                strSourceFileName = strBaseFileName + "-" + iTemp.ToString();
                                if (!System.IO.File.Exists(newPstFilePath))
                                    break;
                                iTemp++;
                            }

                            // For example, with a dialog name of "Archive" and the second free
                            // suffix, the display name is "Archive-box-2".
                            string tempPstFileDisplayName = saveFileDialog1.FileName + "-" + strSourceFileName;

                            // Both path fields now point at this source's file, so the year and
                            // split names built later derive from "box-2.pst".
                            strPstFilePath = newPstFilePath;
                            strCurrentPstFile = strPstFilePath;
                            strPstDisplayName = tempPstFileDisplayName;

                            if (!chkPstPerYear.Checked)
                            {
                                outputPst = PersonalStorage.Create(newPstFilePath.Trim(), FileFormatVersion.Unicode);
                                outputPst.Store.ChangeDisplayName(tempPstFileDisplayName);
                                // Messages of this source go straight under the root of its own
                                // PST, with no extra subfolder.
                                subFolder = outputPst.RootFolder;
                            }
                        }
                        else
                        {
                            // With the per-year option set, subFolder stays null here and
                            // CreatePstYearWise supplies the target folder instead.
                            if (!chkPstPerYear.Checked)
                            {
                                // Since All folders are being merged to one single pst file, the create a subfolder with the name of selected mbox.
                                try
                                {
                                    // If AddSubFolder throws for this name, the catch tries once
                                    // more with the loop index added, so a second "box" at index 1
                                    // becomes "box-1". A failure there too ends this source
                                    // through the outer catch.
                                    subFolder = outputPst.RootFolder.AddSubFolder(strSourceFileName);
                                }
                                catch
                                {
                                    strSourceFileName = strSourceFileName + "-" + iIndex.ToString();       // Append the file number
                                    subFolder = outputPst.RootFolder.AddSubFolder(strSourceFileName);
                                }
                            }
                        }


                        // strCurrentSourceFile is what CreatePstYearWise and CheckPstSize use to
                        // name the subfolder in a new or reopened PST.
                        strCurrentSourceFile = srcMboxFiles[iIndex].ToString();
                        // The extension test is case-insensitive. .eml, .emlx and .txt sources are
                        // read as message files, and any other extension is opened as a PST.
                        if (((strCurrentSourceFile.ToLower().EndsWith(".eml")) || (strCurrentSourceFile.ToLower().EndsWith(".emlx"))) || (strCurrentSourceFile.ToLower().EndsWith(".txt")))
                        {
                            ReadFolderStructure_MBOX(0, subFolder, "", srcMboxFiles[iIndex].ToString(), "", null, null, null, null);
                        }
                        else
                        {
                            // If FromFile throws, the source is reported by the catch below, and
                            // the null pstSrcStorage is never disposed.
                            pstSrcStorage = PersonalStorage.FromFile(srcMboxFiles[iIndex].ToString());
                            try
                            {
                                ReadFolderStructure(0, pstSrcStorage.RootFolder, pstSrcStorage, subFolder, "", srcMboxFiles[iIndex].ToString(), "", null, null, null, null);
                            }
                            finally
                            {
                                // The source PST is disposed before the next source is opened,
                                // also when the read throws.
                                pstSrcStorage.Dispose();
                            }
                            // A terminate request is acted on only after a PST source; after a
                            // message-file source the loop goes on.
                            if (m_bTerminate)
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The reporting callback gets the log writer, the source entry and the
                        // exception.
                        ReportFileNotConverted(WriteToTxtFile, srcMboxFiles[iIndex], ex);
                    }
                }

                // This closes whichever PST was written last, whether it was shared, per source,
                // per year or a split part.
                if (outputPst != null)
                    outputPst.Dispose();

                // Display the successfully converted PST path to the User.
                if (!m_bTerminate)
                {
                    string messagetext = string.Empty;
                    // After a stop request, the text describes the output saved so far rather than
                    // a full success.
                    if (stopRequested)
                        messagetext = "Parallel Conversion Process is completed in steps of 2 GB & Copy saved in folder / directory -\n ";
                    else
                        messagetext = "Successfully Converted. MBOX file been saved\n in :";
                    // A backslash is added so the shown path reads as a folder.
                    string tempPath = (tbOutputFolder.Text.Trim());
                    tempPath += @"\";
                    messagetext += string.Concat("\n\n", tempPath);
                    try
                    {
                        string conversionText = "\nConversion Completed : " + tempPath;
                        WriteToTxtFile(conversionText);
                        if (stopRequested)
                            WriteToTxtFile("Conversion stopped.");
                        else
                            WriteToTxtFile("Conversion finished.");
                    }
                    catch
                    {
                    }
                    // The folder is read before ResetControls runs, so the Explorer window opened
                    // at the end shows the folder this run wrote to.
                    string targetFolder = tbOutputFolder.Text;
                    ResetControls();
                    MainWindow.TopMostMessageBox.Show(messagetext, appName);
                    if (showFollowUpMessage)
                    {
                        messagetext = "To Stop again click on 'STOP Instances' or Reset the Program by clicking on 'Start Over'";
                        MainWindow.TopMostMessageBox.Show(messagetext, appName);
                    }

                    // If the helper executable exists in the install folder, it is started through
                    // explorer.exe with its path in quotes.
                    string ClosePSTConverter = strInstallationPath + "\\CLOSEPSTConverter.exe";
                    if (File.Exists(ClosePSTConverter))
                    {
                        Process.Start("explorer.exe", "\"" + ClosePSTConverter + "\"");
                    }
                    // The output folder is opened in Explorer only if it still exists.
                    if (Directory.Exists(targetFolder))
                    {
                        Process.Start("explorer.exe", "\"" + targetFolder + "\"");
                    }
                }
                else
                {
                    try
                    {
                        // The flag is cleared before the recursive call so the new run does not
                        // see the old terminate request. The other flag records that the user
                        // ended the previous run.
                        m_bTerminate = false;
                        bTerminatedByUserDuringCustomerVault = true;
                        // Only the file last held in strPstFilePath is deleted: in per-source mode
                        // the current source's PST, not those of earlier sources.
                        File.Delete(strPstFilePath);
                        // The restart runs again from the first source with the current settings.
                        // Any exception from the delete or from the new run is swallowed.
                        StartConversionProcess();
                    }
                    catch
                    {

                    }
                }

            }
            catch (System.Exception ex)
            {
                // Errors outside the per-file loop, such as failing to create the first PST, end
                // the run with the exception text and a reset of the form.
                MessageBox.Show(ex.Message);
                ResetControls();
            }
            
        }

        /// <summary>
        /// Switches output to the PST for iYear and returns, through folderInfo_Write, the folder
        /// that matches strCurrentFolder there. The year file holds a subfolder named after the
        /// current source, and the folder path is built beneath it. Every error is swallowed, so
        /// folderInfo_Write then keeps whatever value it last got.
        /// </summary>
        public void CreatePstYearWise(ref FolderInfo folderInfo_Write, string strTreePath, string strCurrentFolder, FolderInfo folderInfo, int iYear)
        {
            try
            {
                //disposes current pst file and open a new one
                try
                {
                    // If no PST is open yet, or it is already closed, the failure is ignored.
                    outputPst.Dispose();
                }
                catch
                {
                }

                // The last four characters are dropped as ".pst", so "C:\out\box.pst" with year
                // 2019 becomes "C:\out\box_2019.pst".
                string tempSpitPath = strPstFilePath;
                tempSpitPath = tempSpitPath.Remove(tempSpitPath.Length - 4, 4);
                tempSpitPath = tempSpitPath + "_" + iYear.ToString() + ".pst";

                // strCurrentPstFile now points at the year file, so CheckPstSize measures this
                // file.
                strCurrentPstFile = tempSpitPath;

                // A year file is created only once. Later messages of that year reopen the same
                // file, so years can come in any order without losing earlier content.
                if (!System.IO.File.Exists(tempSpitPath))
                {
                    outputPst = PersonalStorage.Create(tempSpitPath, FileFormatVersion.Unicode);
                    // The display name follows the file name, e.g. "Archive" becomes
                    // "Archive_2019".
                    string newPSTDisplayName = strPstDisplayName + "_" + iYear.ToString();
                    outputPst.Store.ChangeDisplayName(newPSTDisplayName);

                    // If strCurrentSourceFile has no backslash, the subfolder name is empty.
                    string _strSourceFileName = string.Empty;
                    int _intSrcLastBackSlash = strCurrentSourceFile.LastIndexOf('\\');
                    if (_intSrcLastBackSlash != -1)
                    {
                        _strSourceFileName = strCurrentSourceFile.Substring(_intSrcLastBackSlash + 1);
                        int _intfileextLastDot = _strSourceFileName.LastIndexOf(".");
                        if (_intfileextLastDot == -1)
                            _intfileextLastDot = 0;
                        else
                            _intfileextLastDot = _strSourceFileName.Length - _intfileextLastDot;
                        _strSourceFileName = _strSourceFileName.Substring(0, _strSourceFileName.Length - _intfileextLastDot);
                    }

                    try
                    {
                        FolderInfo _fi;
                        // If AddSubFolder throws, folderInfo_Write and splitRootFolder keep their
                        // earlier values.
                        _fi = outputPst.RootFolder.AddSubFolder(_strSourceFileName);
                        folderInfo_Write = _fi;
                        // splitRootFolder is kept as the source-level folder of the file now open.
                        splitRootFolder = folderInfo_Write;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The existing year file is reopened rather than recreated, and the same
                    // source subfolder is looked up before a new one is added.
                    outputPst = PersonalStorage.FromFile(tempSpitPath, true);
                    folderInfo_Write = outputPst.RootFolder;

                    string _strSourceFileName = string.Empty;
                    int _intSrcLastBackSlash = strCurrentSourceFile.LastIndexOf('\\');
                    if (_intSrcLastBackSlash != -1)
                    {
                        _strSourceFileName = strCurrentSourceFile.Substring(_intSrcLastBackSlash + 1);
                        int _intfileextLastDot = _strSourceFileName.LastIndexOf(".");
                        if (_intfileextLastDot == -1)
                            _intfileextLastDot = 0;
                        else
                            _intfileextLastDot = _strSourceFileName.Length - _intfileextLastDot;
                        _strSourceFileName = _strSourceFileName.Substring(0, _strSourceFileName.Length - _intfileextLastDot);
                    }
                    try
                    {
                        FolderInfo temp_fi = null;
                        // GetSubFolder returns null when the name is absent, so a second source
                        // writing into the same year gets its own subfolder next to the first.
                        FolderInfo _fi_returned = outputPst.RootFolder.GetSubFolder(_strSourceFileName);
                        if (_fi_returned == null)
                            temp_fi = outputPst.RootFolder.AddSubFolder(_strSourceFileName);
                        else
                            temp_fi = _fi_returned;
                        
                        folderInfo_Write = temp_fi;

                        splitRootFolder = folderInfo_Write;
                    }
                    catch
                    {
                    }
                }


                #region Create the tree in Destination Path

                try
                {
                    // strCurrentFolder is a backslash-separated path relative to the source root,
                    // walked one segment at a time.
                    string strTemp = strCurrentFolder;

                    #region create folder tree

                    // Starting at 1 only makes the loop body run at least once.
                    int intIndexFirstSlash = 1;
                    while (intIndexFirstSlash != -1)
                    {
                        intIndexFirstSlash = strTemp.IndexOf('\\');

                        if (intIndexFirstSlash != -1)
                        {
                            string temppath = strTemp.Substring(0, intIndexFirstSlash);

                            // Each inner segment is reused if a subfolder of that name exists,
                            // otherwise created with the default class.
                            FolderInfo fi_returned = folderInfo_Write.GetSubFolder(temppath);
                            if (fi_returned == null)
                                folderInfo_Write = folderInfo_Write.AddSubFolder(temppath);
                            else
                                folderInfo_Write = fi_returned;
                            // For "Inbox\Work\Q1", the first pass handles "Inbox" and leaves
                            // "Work\Q1", and the second handles "Work" and leaves "Q1".
                            strTemp = strTemp.Remove(0, intIndexFirstSlash + 1);
                        }
                        else
                        {
                            // Only the last segment gets a container class, and only when it has
                            // to be created.
                            FolderInfo fi_returned = folderInfo_Write.GetSubFolder(strTemp);
                            if (fi_returned == null)
                            {
                                // An index of 0 means the class starts with "IPF.Appointment", so
                                // derived classes also get a calendar folder. A null
                                // ContainerClass throws here, and the catch leaves
                                // folderInfo_Write at the parent folder.
                                if (folderInfo.ContainerClass.IndexOf(@"IPF.Appointment", 0) == 0)    // This is a Calendar
                                {
                                    FolderInfo calenderFolder = folderInfo_Write.AddSubFolder(strTemp, @"IPF.Appointment");
                                    folderInfo_Write = calenderFolder;
                                }
                                else if (folderInfo.ContainerClass == @"IPF.StickyNote")
                                {
                                    FolderInfo calenderFolder = folderInfo_Write.AddSubFolder(strTemp, @"IPF.StickyNote");
                                    folderInfo_Write = calenderFolder;
                                }
                                else
                                {
                                    FolderInfo calenderFolder = folderInfo_Write.AddSubFolder(strTemp);
                                    folderInfo_Write = calenderFolder;
                                }

                            }
                            else
                                folderInfo_Write = fi_returned;

                            // After the last segment the loop ends explicitly; strTemp has no
                            // backslash, so it would not find another.
                            break;
                        }
                    }

                    #endregion
                }
                catch
                {
                }

                #endregion
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rolls writing over to a new numbered PST when the current file is larger than the chosen
        /// limit, and rebuilds the source subfolder and the strCurrentFolder path there. Below the
        /// limit, folderInfo_Write is left unchanged.
        /// </summary>
        public void CheckPstSize(ref FolderInfo folderInfo_Write, string strTreePath, string strCurrentFolder, FolderInfo folderInfo)
        {
            try
            {
                // The size is read from disk for strCurrentPstFile. If the file cannot be read,
                // the catch swallows the error and no split happens.
                long checkpstsize = new System.IO.FileInfo(strCurrentPstFile).Length;

                // The limits are 2, 5, 10 and 20 GiB for options 0 to 3. Any other option value
                // keeps the 2 GiB default.
                long splitSize = 2147483648;

                switch (splitSizeOption)
                {
                    case 0:
                        splitSize = 2147483648;
                        break;
                    case 1:
                        splitSize = 5368709120;
                        break;
                    case 2:
                        splitSize = 10737418240;
                        break;
                    case 3:
                        splitSize = 21474836480;
                        break;
                }

                // The check is strictly greater than, so a file of exactly the limit is kept.
                if (checkpstsize > splitSize)
                {
                    bPstSplit = true;                  // PST is broken into smaller PST files
                    // splitCount is shared and only grows, so the parts are numbered 1, 2, 3 and
                    // so on.
                    splitCount++;

                    // Dispose the current PST file; Since a new PST file is being created.
                    outputPst.Dispose();

                    // Create a new filePath
                    string tempPath = strPstFilePath;
                    // Parts are named from strPstFilePath, not from the current file: "box.pst"
                    // gives "box_1.pst", then "box_2.pst".
                    tempPath = tempPath.Remove(tempPath.Length - 4, 4);
                    tempPath = tempPath + "_" + splitCount.ToString() + ".pst";
                    strCurrentPstFile = tempPath;

                    // Create a new PST file
                    outputPst = PersonalStorage.Create(tempPath, FileFormatVersion.Unicode);

                    // The part number is added to the display name in the same way, e.g.
                    // "Archive_1".
                    string newPSTDisplayName = strPstDisplayName + "_" + splitCount.ToString();
                    outputPst.Store.ChangeDisplayName(newPSTDisplayName);

                    string _strSourceFileName = string.Empty;
                    int _intSrcLastBackSlash = strCurrentSourceFile.LastIndexOf('\\');
                    if (_intSrcLastBackSlash != -1)
                    {
                        _strSourceFileName = strCurrentSourceFile.Substring(_intSrcLastBackSlash + 1);
                        int _intfileextLastDot = _strSourceFileName.LastIndexOf(".");
                        if (_intfileextLastDot == -1)
                            _intfileextLastDot = 0;
                        else
                            _intfileextLastDot = _strSourceFileName.Length - _intfileextLastDot;
                        _strSourceFileName = _strSourceFileName.Substring(0, _strSourceFileName.Length - _intfileextLastDot);
                    }
                    try
                    {
                        FolderInfo _fi;
                        // A new part starts empty, so the source subfolder is always added fresh
                        // instead of being looked up.
                        _fi = outputPst.RootFolder.AddSubFolder(_strSourceFileName);
                        folderInfo_Write = _fi;
                        splitRootFolder = folderInfo_Write;
                    }
                    catch
                    {
                    }


                    #region Create the tree in Destination Path

                    try
                    {
                        // The same walk as in CreatePstYearWise recreates the current folder path
                        // in the new part, so writing goes on in the matching folder.
                        string strTemp = strCurrentFolder;

                        #region create folder tree

                        int intIndexFirstSlash = 1;
                        while (intIndexFirstSlash != -1)
                        {
                            intIndexFirstSlash = strTemp.IndexOf('\\');

                            if (intIndexFirstSlash != -1)
                            {
                                string temppath = strTemp.Substring(0, intIndexFirstSlash);

                                FolderInfo fi_returned = folderInfo_Write.GetSubFolder(temppath);
                                if (fi_returned == null)
                                    folderInfo_Write = folderInfo_Write.AddSubFolder(temppath);
                                else
                                    folderInfo_Write = fi_returned;
                                strTemp = strTemp.Remove(0, intIndexFirstSlash + 1);
                            }
                            else
                            {
                                FolderInfo fi_returned = folderInfo_Write.GetSubFolder(strTemp);
                                if (fi_returned == null)
                                {
                                    if (folderInfo.ContainerClass.IndexOf(@"IPF.Appointment", 0) == 0)    // This is a Calendar
                                    {
                                        FolderInfo calenderFolder = folderInfo_Write.AddSubFolder(strTemp, @"IPF.Appointment");
                                        folderInfo_Write = calenderFolder;
                                    }
                                    else if (folderInfo.ContainerClass == @"IPF.StickyNote")
                                    {
                                        FolderInfo calenderFolder = folderInfo_Write.AddSubFolder(strTemp, @"IPF.StickyNote");
                                        folderInfo_Write = calenderFolder;
                                    }
                                    else
                                    {
                                        FolderInfo calenderFolder = folderInfo_Write.AddSubFolder(strTemp);
                                        folderInfo_Write = calenderFolder;
                                    }

                                }
                                else
                                    folderInfo_Write = fi_returned;
                                break;
                            }
                        }

                        #endregion
                    }
                    catch
                    {
                    }

                    #endregion
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one text row of seven fields for a message: delivery time, subject, body, sender,
        /// then the three passed-in values. Each field is wrapped in double quotes and followed by
        /// a comma, so the row ends with a comma. Any field whose value throws, including a null
        /// string, becomes an empty pair of quotes.
        /// </summary>
        private string WriteMailFormatContact(MapiMessage Contact, string termtype, string traffictype, string trafficsubtype)
        {
            string str = string.Empty;
            string splitoption = "\"";
            string seperator = ",";

            try
            {
                // Delivery time
                try
                {
                    // The time is formatted with DateTime.ToString, so its text follows the
                    // current culture.
                    DateTime deliveryTime = Contact.DeliveryTime;
                    str = str + splitoption + deliveryTime.ToString() + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Subject
                try
                {
                    // Quotes are removed, as from the body, so they cannot end the field early.
                    str = str + splitoption + Contact.Subject.Replace(splitoption, "") + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Message Body
                try
                {
                    // The body is cut to 32500 characters after quotes are removed, so the field
                    // holds at most 32500 characters between its quotes.
                    string anstring = Contact.Body;
                    anstring = anstring.Replace(splitoption, "");

                    if (anstring.Length > 32500)
                        anstring = anstring.Remove(32500);
                    str = str + splitoption + anstring + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Sender address
                try
                {
                    // In the sender and the three passed-in values, commas are also replaced by
                    // spaces, e.g. "a,b" becomes "a b"; subject and body keep their commas inside
                    // the quotes.
                    string emailadd = Contact.SenderEmailAddress;
                    emailadd = emailadd.Replace(splitoption, "");
                    emailadd = emailadd.Replace(",", " ");
                    str = str + splitoption + emailadd + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Term type
                try
                {
                    // A null termtype makes Replace throw, and the catch writes an empty quoted
                    // field in its place.
                    string email1 = termtype;
                    email1 = email1.Replace(splitoption, "");
                    email1 = email1.Replace(",", " ");
                    str = str + splitoption + email1 + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Traffic type
                try
                {
                    string email1 = traffictype;
                    email1 = email1.Replace(splitoption, "");
                    email1 = email1.Replace(",", " ");
                    str = str + splitoption + email1 + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Traffic subtype
                try
                {
                    string email1 = trafficsubtype;
                    email1 = email1.Replace(splitoption, "");
                    email1 = email1.Replace(",", " ");
                    str = str + splitoption + email1 + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }
            }
            catch
            {
            }

            // On any failure the row built so far is returned, so the count of fields stays fixed
            // only because every field has its own catch.
            return str;
        }

        /// <summary>
        /// Builds one row of four quoted fields for a task: subject, start date, due date and body,
        /// each followed by a comma.
        /// </summary>
        private string WriteMailformatTask(MapiTask Contact)
        {
            string str = string.Empty;
            string splitoption = "\"";
            string seperator = ",";
            
            try
            {
                // Subject
                try
                {
                    // Quotes are removed, as from the body, so they cannot end the field early.
                    str = str + splitoption + Contact.Subject.Replace(splitoption, "") + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Start Date
                try
                {
                    // An unset start date (DateTime.MinValue) is written as "NULL".
                    if (Contact.StartDate == DateTime.MinValue)
                    {
                        str = str + splitoption + "NULL" + splitoption + seperator;
                    }
                    else
                    {
                        // Converting a DateTime this way gives back the same value; joining it
                        // into the string formats it with the current culture.
                        DateTime _date = System.Convert.ToDateTime(Contact.StartDate);
                        str = str + splitoption + _date + splitoption + seperator;
                    }
                    
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // End date
                try
                {
                    // The due date has no MinValue check, so an unset due date is written as the
                    // formatted DateTime.MinValue rather than "NULL".
                    DateTime _date = System.Convert.ToDateTime(Contact.DueDate);
                    str = str + splitoption + _date + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }

                // Comments
                try
                {
                    string anstring = Contact.Body;
                    anstring = anstring.Replace(splitoption, "");
                   
                    if (anstring.Length > 32500)
                        anstring = anstring.Remove(32500);
                    str = str + splitoption + anstring + splitoption + seperator;
                }
                catch
                {
                    str = str + splitoption + splitoption + seperator;              // If field is empty, the put 2 quotes (empty string)
                }
            }
            catch
            {
            }

            // The row carries no line ending, so any line break between rows has to be added where
            // rows are written out.
            return str;
        }
    }
}
