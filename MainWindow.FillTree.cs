/*
 * Builds the import tree of mail folders, either from a source directory or from a set of picked
 * files, and handles the form's related buttons, radio buttons and grid. FillTree is reached
 * through MiddleWare, a DoWork-style handler. Every node insertion is marshalled onto the tree's
 * UI thread with Invoke, and the new node comes back in the shared nodeX field. For picked files,
 * any name containing "ost" is first unzipped into a temp folder, and single-message files go to
 * IsPSTExist. Other files are opened as PersonalStorage and walked recursively by
 * MakeTreeViewMenu, which adds visible folders through AddNode. SetTreeNodeSelected closes a fill
 * by resetting CancelJob and the progress controls, then selecting the first root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Aspose.Email;
using Aspose.Email.Storage;

namespace PSTConverterWizard
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region New Methods March 2021

        /// <summary>
        /// SelectSinglePST picks between directory mode and picked-file mode. An exception escaping
        /// either mode lands in the outer catch, which still calls SetTreeNodeSelected. In file
        /// mode with no picked files, SetTreeNodeSelected is not called at all.
        /// </summary>
        public void FillTree()
        {
            // The load folder under appDataFolder is emptied by deleting it recursively and
            // creating it again.
            string strUserProfilePath = this.appDataFolder + @"\ImportPSTOutlook";
            // Clean up load directory
            try
            {
                // Any IO failure while clearing the folder is swallowed, so the fill goes on even
                // if the folder could not be reset.
                bool blnDirExists = Directory.Exists(strUserProfilePath);
                if (!blnDirExists)
                {
                    Directory.CreateDirectory(strUserProfilePath);
                }
                else
                {
                    Directory.Delete(strUserProfilePath, true);
                    Directory.CreateDirectory(strUserProfilePath);
                }
            }
            catch
            {
            }
            try
            {
                // SourceDirectories is emptied at the start of each fill, so entries from an
                // earlier fill do not carry over.
                SourceDirectories.Clear();
                if (!this.SelectSinglePST)
                {
                    // AddTreeNode runs on the tree's UI thread through Invoke. It reports the created
                    // node through this.nodeX, so nodeX has to be read right after each call,
                    // before the next AddTreeNode replaces it. The first call adds the machine-name root
                    // with image 21, and the second adds the source directory beneath it.
                    this.tvImportPST.Invoke(new MainWindow.Add(AddTreeNode), new object[] { null, Environment.MachineName, 21, 21 });
                    TreeNode nodeParentX = this.nodeX;
                    this.tvImportPST.Invoke(new MainWindow.Add(AddTreeNode), new object[] { nodeParentX, this.strSourceDirectory, 0, 0 });
                    TreeNode NodeParent = this.nodeX;
                    NodeParent.Tag = this.strSourceDirectory;
                    // The walk starts from tbDirectory.Text rather than strSourceDirectory.
                    // radSelectDir_CheckedChanged sets both from the same text box.
                    this.MakeTreeViewMenu(this.tbDirectory.Text, NodeParent);
                    this.SetTreeNodeSelected();
                }
                else
                {
                    string strPSTFile = string.Empty;
                    // Forward slashes become backslashes so that every LastIndexOf('\\') split
                    // below finds the folder part of the path.
                    string[] pstfiles = Array.ConvertAll(this.openFileDialog1.FileNames, f => f.Replace('/', '\\'));
                    int numberofpstfiles = pstfiles.Length;
                    if (pstfiles.Length > 0)
                    {
                        // The source directory comes from the first picked file only. For example,
                        // C:\m\a.pst gives C:\m, and every other file is listed under that one
                        // directory node wherever it sits. A first path with no backslash adds no
                        // nodes at all.
                        int iPosition1 = pstfiles[0].ToString().LastIndexOf('\\');
                        if (iPosition1 != -1)
                        {
                            this.strSourceDirectory = pstfiles[0].ToString().Substring(0, iPosition1);

                            this.tvImportPST.Invoke(new MainWindow.Add(AddTreeNode), new object[] { null, Environment.MachineName, 21, 21 });
                            TreeNode nodeParentX = this.nodeX;
                            this.tvImportPST.Invoke(new MainWindow.Add(AddTreeNode), new object[] { nodeParentX, this.strSourceDirectory, 0, 0 });
                            TreeNode NodeParent = this.nodeX;
                            NodeParent.Tag = this.strSourceDirectory;

                            for (int x = 0; x < numberofpstfiles; x++)
                            {

                                strPSTFile = pstfiles[x];

                                string strpstName = string.Empty;
                                // The name is the text after the last backslash. A path without a
                                // backslash leaves strpstName empty, and it then never matches
                                // "ost".
                                int iPosition = strPSTFile.ToString().LastIndexOf('\\');
                                if (iPosition != -1)
                                {
                                    strpstName = strPSTFile.ToString().Substring(iPosition + 1);
                                }
                                // Any name containing "ost" anywhere, ignoring case, takes this
                                // branch and is treated as a zip archive. For example, both
                                // "mail.ost" and "Host.pst" match.
                                if (strpstName.ToLower().LastIndexOf("ost") != -1)
                                {
                                    try
                                    {
                                        // Each such file gets its own folder under
                                        // strTempDirectory, named "ost" plus the file name; a.ost
                                        // gives ...\osta.ost. An existing folder is deleted and
                                        // recreated so earlier extractions do not mix in.
                                        string newOSTFolder = this.strTempDirectory + @"\ost" + strpstName;
                                        bool blnDirExists = Directory.Exists(newOSTFolder);
                                        if (!blnDirExists)
                                        {
                                            Directory.CreateDirectory(newOSTFolder);
                                        }
                                        else
                                        {
                                            try
                                            {
                                                Directory.Delete(newOSTFolder, true);
                                                Directory.CreateDirectory(newOSTFolder);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // If extraction throws, for example because the file is
                                        // not a zip, the catch below swallows it. The original
                                        // path and name then stay in use.
                                        ZipFile.ExtractToDirectory(strPSTFile, newOSTFolder);
                                        string[] ostextracted = Array.ConvertAll(Directory.GetFiles(newOSTFolder), f => f.Replace('/', '\\'));
                                        // Only the first top-level file of the extraction is used,
                                        // and it replaces both the path and the display name used
                                        // below.
                                        if (ostextracted.Length > 0)
                                        {
                                            strPSTFile = ostextracted[0];
                                            strpstName = string.Empty;
                                            iPosition = strPSTFile.ToString().LastIndexOf('\\');
                                            if (iPosition != -1)
                                            {
                                                strpstName = strPSTFile.ToString().Substring(iPosition + 1);
                                            }
                                        }
                                        else
                                        {
                                            // When the archive held only folders, the first folder
                                            // is walked like a directory under the source node.
                                            // This file then gets no node of its own, because
                                            // continue skips the rest of the loop body.
                                            string[] ostDirextracted = Array.ConvertAll(Directory.GetDirectories(newOSTFolder), f => f.Replace('/', '\\'));
                                            if (ostDirextracted.Length > 0)
                                            {
                                                this.MakeTreeViewMenu(ostDirextracted[0], NodeParent);
                                                continue;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // A trailing ".sbpst" is dropped from the display name, so
                                // "box.sbpst" shows as "box". The name must be longer than 6
                                // characters, so a name of exactly ".sbpst" is kept.
                                if (strpstName.Length > 6)
                                {
                                    string strExtension = strpstName.Substring(strpstName.Length - 6, 6);
                                    if (strExtension == ".sbpst")
                                        strpstName = strpstName.Replace(".sbpst", "");
                                }
                                // File nodes use image 23 and are tagged with the file path. After
                                // a successful extraction, that is the extracted file's path.
                                this.tvImportPST.Invoke(new MainWindow.Add(AddTreeNode), new object[] { NodeParent, strpstName, 23, 23 });
                                TreeNode node = this.nodeX;
                                node.Tag = strPSTFile;
                                // Its import row is named again from the tag.
                                this.tvImportPST.Invoke(new TreeViewEventHandler(tvImportPST_AfterCheck), this.tvImportPST, new TreeViewEventArgs(node));

                                // Single-message files (.sbex, .msg, .eml) go through IsPSTExist.
                                // When it returns true, their listing is generated under the file
                                // node and an "EAC" child is added. Everything else is opened as a
                                // PST unless the path ends in "ost".
                                if ((strPSTFile.ToLower().EndsWith(".sbex"))
                                     || (strPSTFile.ToLower().EndsWith(".msg"))
                                     || (strPSTFile.ToLower().EndsWith(".eml")))
                                {
                                    bool blnOpeate = IsPSTExist(node, strPSTFile, true);
                                    if (blnOpeate)
                                    {
                                        GenerateEACList(node);
                                        // AddNode is given a null FolderInfo here. The "EAC" node
                                        // is still added, but reading ContainerClass throws inside
                                        // AddNode, so no alFolderInformation entry is recorded for
                                        // it.
                                        this.tvImportPST.Invoke(new MethodInvoker(() => AddNode("EAC", node.Nodes, "EAC", null)));
                                    }
                                }
                                else
                                {
                                    // Paths that still end in "ost" after the extraction step keep
                                    // only their file node and are not opened as storage.
                                    if (!strPSTFile.ToLower().EndsWith("ost"))
                                    {
                                        PersonalStorage pst = null;
                                        try
                                        {
                                            // The storage is opened and disposed once per file,
                                            // after the tree walk. If MakeTreeViewMenu or FromFile
                                            // throws, the storage is disposed, the message box
                                            // reports it, and the loop moves on to the next file.
                                            pst = PersonalStorage.FromFile(strPSTFile);
                                            // An unnamed root is shown as "Outlook data file".
                                            // MakeTreeViewMenu applies the same fallback to every
                                            // folder it adds.
                                            if (pst.RootFolder.DisplayName.Length == 0)
                                                this.DisplayRootFolder = "Outlook data file";
                                            else
                                                this.DisplayRootFolder = pst.RootFolder.DisplayName;
                                            // strPSTFile seeds the backslash-joined key path that
                                            // MakeTreeViewMenu extends for each added folder. The
                                            // value 6 is passed down the recursion unchanged.
                                            this.MakeTreeViewMenu(pst.RootFolder, pst, node, 6, strPSTFile);
                                            pst.Dispose();

                                        }
                                        catch (System.Exception ePST)
                                        {
                                            if (pst != null)
                                                pst.Dispose();
                                            string strError = ePST.Message + "\n\nThis may be due to corrupt PST";
                                            MessageBox.Show(strError, this.appName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        }
                                    }
                                }
                            }
                        }

                        // Taget_Folder is first set from the dialog's FileName.
                        // SetTreeNodeSelected then overwrites it with the first root's FullPath
                        // whenever the tree has nodes.
                        this.Taget_Folder = this.openFileDialog1.FileName;
                        this.SetTreeNodeSelected();
                    }
                }
            }
            catch
            {
               // The fill is over either way, so the progress controls and the cancel state are reset.
               this.SetTreeNodeSelected();
            }
            
        }

        /// <summary>
        /// Adds folderInfo and its subfolders under node, depth first. CancelJob is checked on
        /// entry and before each subfolder, so a cancel stops any further folders from being added.
        /// Every exception, whether raised at this level or in a child, is swallowed, so a failing
        /// folder drops only its own branch.
        /// </summary>
        public void MakeTreeViewMenu(FolderInfo folderInfo,
        PersonalStorage pst, TreeNode node, int nodepos, string strCurrentFolder)
        {
            try
            {
                if (this.CancelJob == true)
                {
                    return;
                }
                // The node text is the folder name followed by its content count, for example
                // "Inbox (12)"; an unnamed folder becomes "Outlook data file (12)".
                object[] arrayv = new object[]
                          {
                              folderInfo.DisplayName,
                              " (",
                              folderInfo.ContentCount,
                              ")"
                          };
                if (folderInfo.DisplayName.Length == 0)
                {
                    arrayv = new object[]
                          {
                              "Outlook data file",
                              " (",
                              folderInfo.ContentCount,
                              ")"
                          };
                }

                string strDisplayRootFolder = folderInfo.DisplayName;
                if (strDisplayRootFolder.Length == 0)
                {
                    strDisplayRootFolder = "Outlook data file";
                }
                bool blnAddFolder = true;
                // When cbOffices is checked, these non-mail folders are hidden, matched by their
                // lower-cased name. Their subfolders are still visited. Those subfolders attach to
                // the hidden folder's parent node, and the hidden name is not added to
                // strCurrentFolder.
                if (strDisplayRootFolder.ToLower() == "recoverable items"
                    || strDisplayRootFolder.ToLower() == "purges"
                    || strDisplayRootFolder.ToLower() == "versions"
                    || strDisplayRootFolder.ToLower() == "calendar"
                    || strDisplayRootFolder.ToLower() == "reminders"
                    || strDisplayRootFolder.ToLower() == "tasks"
                    || strDisplayRootFolder.ToLower() == "deleted items"
                    || strDisplayRootFolder.ToLower() == "freebusy data"
                    || strDisplayRootFolder.ToLower() == "notes"
                    || strDisplayRootFolder.ToLower() == "conversation action settings"
                    || strDisplayRootFolder.ToLower() == "communicator data"
                    || strDisplayRootFolder.ToLower() == "communicatorhistory"
                    || strDisplayRootFolder.ToLower() == "po search root"
                    || strDisplayRootFolder.ToLower() == "finders"
                    || strDisplayRootFolder.ToLower() == "contacts"
                    || strDisplayRootFolder.ToLower() == "outbox-"
                    || strDisplayRootFolder.ToLower() == "sync issues"
                    || strDisplayRootFolder.ToLower() == "find saved searches"
                    || strDisplayRootFolder.ToLower() == "locations")
                {
                    // A listed name is added only while cbOffices is unchecked. Every other name
                    // keeps blnAddFolder true.
                    blnAddFolder = !this.cbOffices.Checked;
                }
                if (blnAddFolder)
                {
                    // The key grows as a backslash path from the file downward, for example
                    // C:\m\a.pst, then C:\m\a.pst\Top, then C:\m\a.pst\Top\Inbox. An empty
                    // starting path gets no leading backslash.
                    if (strCurrentFolder.Length > 0)
                        strCurrentFolder = strCurrentFolder + '\\';
                    strCurrentFolder = strCurrentFolder + strDisplayRootFolder;
                    this.tvImportPST.Invoke(new MethodInvoker(() => this.AddNode(strCurrentFolder, node.Nodes, string.Concat(arrayv), folderInfo)));
                    // node becomes the newly added node, so subfolders nest beneath it. When the
                    // folder is hidden, node stays the parent, and its children attach there.
                    node = this.nodeX;
                }
                // DisplayRootFolder is shared state. A leaf clears it, and a parent sets it to its
                // own name, except "Inbox", which clears it. After the walk, it holds whatever the
                // last visited folder left there.
                if (!folderInfo.HasSubFolders)
                {
                    this.DisplayRootFolder = string.Empty;
                }
                else
                {
                    this.DisplayRootFolder = folderInfo.DisplayName;
                    if (this.DisplayRootFolder == "Inbox")
                    {
                        this.DisplayRootFolder = string.Empty;
                    }
                    foreach (FolderInfo folder in folderInfo.GetSubFolders())
                    {
                        if (this.CancelJob == true)
                        {
                            // break ends only this sibling loop. Deeper calls stop through their
                            // own CancelJob check on entry.
                            break;
                        }
                        try
                        {
                            try
                            {
                                // Each subfolder is fetched again by name from its parent. If that
                                // lookup throws, the enumerated FolderInfo is walked instead.
                                FolderInfo newFolder = folderInfo.GetSubFolder(folder.DisplayName);
                                MakeTreeViewMenu(newFolder, pst, node, nodepos, strCurrentFolder);
                            }
                            catch
                            {
                                MakeTreeViewMenu(folder, pst, node, nodepos, strCurrentFolder);
                            }
                            
                        }
                        catch
                        {
                        }
                    }
                }
             }
            catch
            {

            }
        }

        /// <summary>
        /// Adds a node keyed by ParentFolder, with value as its text, and hands it back through
        /// nodeX. It then picks an icon and records the folder in alFolderInformation. An empty
        /// value adds nothing and leaves nodeX unchanged. Both calls shown in this file come
        /// through Invoke, so it runs on the UI thread.
        /// </summary>
        public void AddNode(string ParentFolder, TreeNodeCollection nodes, string value,
            FolderInfo folderInfo)
        {
            try
            {
                if (value.Length > 0)
                {
                    this.nodeX = nodes.Add(ParentFolder, value);
                    // The tests run in order and the first match wins. For example, "Sent Contacts
                    // (3)" gets the contacts image, not the sent one. When the text check fails,
                    // ContainerClass is read, which needs a non-null folderInfo; otherwise the
                    // exception ends the method after the node already exists.
                    if (value.ToLower().Trim().Contains("contacts") || folderInfo.ContainerClass.IndexOf("IPF.Contact", 0) == 0)
                    {
                        nodes[nodes.Count - 1].ImageIndex = 3;
                    }
                    else if (value.ToLower().Trim().Contains("drafts"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 4;
                    }
                    else if (value.ToLower().Trim().Contains("inbox"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 5;
                    }
                    else if (value.ToLower().Trim().Contains("sent"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 8;
                    }
                    else if (value.ToLower().Trim().Contains("junk") || (folderInfo.ContainerClass == "IPF.Note.Junk"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 2;
                    }
                    else if (value.ToLower().Trim().Contains("journal"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 14;
                    }
                    else if (value.ToLower().Trim().Contains("notes"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 17;
                    }
                    else if (value.ToLower().Trim().Contains("tasks"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 18;
                    }
                    else if (value.ToLower().Trim().Contains("sync issues"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 9;
                    }
                    else if (value.ToLower().Trim().Contains("trash"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 13;
                    }
                    else if (value.ToLower().Trim().Contains("outbox"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 6;
                    }
                    
                    // Each added folder is recorded with its display text and the full path
                    // returned by folderInfo.RetrieveFullPath(). buttonLook_Click clears this list
                    // before each new file pick.
                    FolderInfoClass folderinfoclass = new FolderInfoClass();
                    folderinfoclass.FolderName = value;
                    folderinfoclass.Parent = folderInfo.RetrieveFullPath();
                    alFolderInformation.Add(folderinfoclass);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Ends a fill on the UI thread. It re-enables cbOffices, hides the cancel and progress
        /// controls, clears CancelJob, sorts the tree, and selects and expands the first root and
        /// its first child. When the tree is empty, Taget_Folder falls back to strSourceDirectory.
        /// </summary>
        private void SetTreeNodeSelected()
        {
            try
            {
                System.Windows.Forms.TreeNode rootNode;
                if (this.tvImportPST.InvokeRequired)
                {
                    MainWindow.SetTheNodeSelected d = new MainWindow.SetTheNodeSelected(SetTreeNodeSelected);
                    // Off the UI thread, the method re-invokes itself through the form. Invoke is
                    // synchronous, so the calling worker waits until the reset is done.
                    this.Invoke(d, new object[] { });
                }
                else
                {
                    this.cbOffices.Enabled = true;
                    this.btnCancel.Visible = false;
                    this.CancelJob = false;
                    this.textStopImag.Visible = false;
                    this.pbarImport.Visible = false;
                    // Sorting happens before selection, so Nodes[0] is the first root in sorted
                    // order.
                    this.tvImportPST.Sort();
                    if (this.tvImportPST.Nodes.Count > 0)
                    {
                        this.Taget_Folder = this.tvImportPST.Nodes[0].FullPath;
                        this.tvImportPST.SelectedNode = this.tvImportPST.Nodes[0];
                        this.tvImportPST.Focus();
                        try
                        {
                            // FirstNode is null when the root has no children. The Expand call
                            // then throws, and the catch skips only that step.
                            this.tvImportPST.SelectedNode.Expand();
                            rootNode = tvImportPST.SelectedNode.FirstNode;
                            rootNode.Expand();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        this.Taget_Folder = this.strSourceDirectory;
                        this.tvImportPST.ExpandAll();
                        this.tvImportPST.Focus();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs FillTree from the DoWork event. Any exception is swallowed, so none reaches the
        /// worker as an error.
        /// </summary>
        private void MiddleWare(object sender, DoWorkEventArgs e)
        {
            try
            {
                FillTree();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Unless the dialog returns Cancel, this switches to single-file mode, shows the first
        /// file's folder in tbDirectory and starts a fill. Any exception only hides textStopImag.
        /// </summary>
        private void buttonLook_Click(object sender, EventArgs e)
        {
            try
            {
                this.alFolderInformation.Clear();
                DialogResult dr = this.openFileDialog1.ShowDialog();
                if(dr != DialogResult.Cancel)
                {
                    this.SelectSinglePST = true;
                    string[] pstfiles = Array.ConvertAll(this.openFileDialog1.FileNames, f => f.Replace('/', '\\'));
                    if (pstfiles.Length > 0)
                    {
                        int iPosition1 = pstfiles[0].ToString().LastIndexOf('\\');
                        if (iPosition1 != -1)
                        {
                            string strPSTPath = pstfiles[0].Substring(0, iPosition1);
                            this.tbDirectory.Text = strPSTPath;
                        }
                    }
                    // StartFillTree runs even when no folder could be split from the first path.
                    this.StartFillTree();
                }
            }
            catch
            {
                this.textStopImag.Visible = false;
            }
            
        }

        /// <summary>
        /// A Yes answer sets CancelJob, which MakeTreeViewMenu polls to stop the walk, and No
        /// clears it. SetTreeNodeSelected also clears CancelJob when a fill ends.
        /// </summary>
        private void btnBrowseDesinationPST_Click(object sender, EventArgs e)
        {
            string strSource = "http://www.talrilio.com/kb/t/q/q/qq119473/pstlogoblue.jpg";
            DialogResult DLGResult = MessageBox.Show(strSource, this.appName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (DLGResult == System.Windows.Forms.DialogResult.Yes)
                this.CancelJob = true;
            else
                this.CancelJob = false;
        }

        private void radSelectSinglePST_CheckedChanged(object sender, EventArgs e)
        {
            // This only enables the file picker and clears the shown and stored source folder.
            // SelectSinglePST is set true later, in buttonLook_Click.
            this.buttonLook.Enabled = true;
            this.labelLook.Enabled = true;
            this.tbDirectory.Text = string.Empty;
            this.strSourceDirectory = string.Empty;

        }

        /// <summary>
        /// In directory mode, the source comes from tbSourceDirectory and FillTree walks
        /// tbDirectory.Text through MakeTreeViewMenu.
        /// </summary>
        private void radSelectDir_CheckedChanged(object sender, EventArgs e)
        {
            // The handler fires on both check and uncheck. It always copies the text and clears
            // SelectSinglePST, but the Checked test keeps an uncheck, or an empty source, from
            // starting a fill.
            this.buttonLook.Enabled = false;
            this.labelLook.Enabled = false;
            this.tbDirectory.Text = tbSourceDirectory.Text;
            this.SelectSinglePST = false;
            this.strSourceDirectory = tbSourceDirectory.Text;
            if (this.radSelectDir.Checked && this.strSourceDirectory.Length > 0)
                this.StartFillTree();
        }

        private void pcbLogo_Click(object sender, EventArgs e)
        {

        }

        #region Regarding Openads Server
        private void cbDocType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // intDocIndex mirrors the selected index, which is -1 when nothing is selected.
            this.intDocIndex = this.cbDocType.SelectedIndex;
        }

        private void cbSelectOpenAdMode_CheckedChanged(object sender, EventArgs e)
        {
            // cbDocType can be used only while cbSelectOpenAdMode is checked.
            if (this.cbSelectOpenAdMode.Checked)
                this.cbDocType.Enabled = true;
            else
                this.cbDocType.Enabled = false;
        }

        private void groupBoxConversion_Enter(object sender, EventArgs e)
        {

        }

        private void linkLabelLogMsgRB_LinkClicked(object sender, EventArgs e)
        {
            // Process.Start hands the link to the system's default handler.
            Process.Start("https://www.talrilio.com/stp/kb/tag/q/q/qq118023/licensing-error-chilkat.htm");
        }
        #endregion

        private void cbImportDocType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // intImportDocIndex mirrors the selected index, which is -1 when nothing is selected.
            this.intImportDocIndex = this.cbImportDocType.SelectedIndex;
        }

        private void cbSelectOpenAdModeImport_CheckedChanged(object sender, EventArgs e)
        {
            // cbImportDocType can be used only while cbSelectOpenAdModeImport is checked.
            if (this.cbSelectOpenAdModeImport.Checked)
                this.cbImportDocType.Enabled = true;
            else
                this.cbImportDocType.Enabled = false;
        }

        private void groupBoxImport_Enter(object sender, EventArgs e)
        {

        }

        private void dgvPSTList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks in column 2 of a data row open cmsPSTList, since header clicks have
            // RowIndex -1. The clicked row's index is kept in the menu's Tag.
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                this.cmsPSTList.Tag = e.RowIndex;
                this.cmsPSTList.Show(Cursor.Position);
            }
        }

        #region IMPORT
        /// <summary>
        /// Collects the path text of every grid row into alImportList. If any row is "Entire
        /// Repository", the import is refused with a message; otherwise the import chosen by
        /// OutlookList runs. A row whose cell 1 is null throws at ToString and is skipped by the
        /// catch around it.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            this.alImportList.Clear();
            // The rows are walked with a raw enumerator, and the finally block disposes it when it
            // implements IDisposable.
            System.Collections.IEnumerator enumerator = ((IEnumerable)this.dgvPSTList.Rows).GetEnumerator();
            bool blnNonImportable = false; // default value
            bool blnCellPresence;
            try
            {
                while (enumerator.MoveNext())
                {

                    System.Windows.Forms.DataGridViewRow row =
                    (System.Windows.Forms.DataGridViewRow)enumerator.Current;
                    try
                    {
                        string strPSTPath = row.Cells[1].Value.ToString();
                        try
                        {
                            // Cell text that contains " (" is trimmed to the part after the "(",
                            // and the "[OST] -" marker and ")" characters are removed from it.
                            // Text without " (" is used as it is.
                            int iPosition = strPSTPath.IndexOf(" (", 0);
                            blnCellPresence = (iPosition == -1 ? false : true);
                            if (blnCellPresence)
                            {
                                // For example, "Inbox (C:\m\a.pst)" becomes "C:\m\a.pst", and "x
                                // ([OST] -C:\b.ost)" becomes "C:\b.ost". Every ")" is removed,
                                // including any inside the path.
                                strPSTPath = strPSTPath.Remove(0, iPosition + 2);
                                strPSTPath = strPSTPath.Replace("[OST] -", "");
                                strPSTPath = strPSTPath.Replace(")", "");
                            }
                        }
                        catch
                        {
                        }

                        // Every row is added before the check, including "Entire Repository", so
                        // the list stays filled even when the import is refused.
                        alImportList.Add(strPSTPath);
                        // blnNonImportable is set when any row's text equals exactly "Entire
                        // Repository".
                        blnCellPresence = (strPSTPath != "Entire Repository") ? false : true;
                        if (blnCellPresence)
                        {
                            blnNonImportable = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                System.IDisposable disposable = enumerator as System.IDisposable;
                blnCellPresence = (disposable == null) ? false : true;
                if (blnCellPresence) disposable.Dispose();
            }
            blnCellPresence = (blnNonImportable == true) ? true : false;
            if (blnCellPresence)
            {
                string strTo = "Entire Repository is intended only for export/convert, not for importing into existing data sources.\n\nPlease select valid pst or folder to import.";
                System.Windows.Forms.MessageBoxButtons messageButton = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show(strTo, this.appName, messageButton, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else
            {
                // btnBrowse is disabled and coBoImportpst is reset before dispatching. OutlookList
                // 32 runs the Outlook import, and 33 or 34 runs the IMAP folder import. Any other
                // value starts neither import.
                this.btnBrowse.Enabled = false;
                this.coBoImportpst.SelectedIndex = 0;
                blnCellPresence = (this.OutlookList == 32);
                if (blnCellPresence)
                {
                    this.ImportPSTFileToOutlook();
                }
                else
                {
                    blnCellPresence = ((this.OutlookList == 33) || (this.OutlookList == 34));
                    if (blnCellPresence)
                    {
                        this.ImportFolderToIMap();
                    }
                }
            }

        }

        #endregion

        #endregion
    }
}
