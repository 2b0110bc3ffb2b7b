/*
 * Builds the import tree from a folder on disk. MakeTreeViewMenu handles the folder's own mail
 * files first, then recurses into each subfolder that holds a mail file. A .pstz archive is
 * unpacked into strTempDirectory before use. Files without the mbx, msg, eml or emlx suffix are
 * opened as PersonalStorage and passed to the FolderInfo overload; files with those suffixes are
 * read by IsPSTExist as mbox streams, looking for an X-PSTCONVERTER header. That header's folder
 * list is turned into child nodes by the two-argument MakeTxtFiles, one path level per call. Each
 * node is added on the UI thread through Invoke and AddTreeNode and then read back from the shared
 * nodeX field, so node adds must not run from two threads at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Microsoft.Identity.Client;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Fills the tree for one disk folder. Mail files directly in it come first, then
        /// subfolders, and this method recurses for every subfolder that holds a mail file at any
        /// depth. A subfolder that cannot be read is left out; any other failure stops the whole
        /// scan of this folder without a message.
        /// </summary>
        private void MakeTreeViewMenu(String fullName, TreeNode parent_node)
        {
            try
            {
                String pst_path = String.Empty;
                // Slashes become backslashes so that the LastIndexOf('\\') calls below find the
                // file name. Only files directly inside fullName are listed here.
                String[] pstz_files = Array.ConvertAll(Directory.GetFiles(fullName, "*.*", SearchOption.TopDirectoryOnly), f => f.Replace('/', '\\'));
                for (int i = 0; i < pstz_files.Length; i++)
                {
                    // A cancel stops only this file loop. The subfolder loop further down still
                    // runs and still adds folder nodes.
                    if (CancelJob == true)
                    {
                        break;
                    }
                    pst_path = pstz_files[i];

                    // A file whose lowercased path ends with none of the seven AppUtils suffixes
                    // gets no node and is skipped.
                    if (pst_path.ToLower().EndsWith(AppUtils.pst_string) || pst_path.ToLower().EndsWith(AppUtils.pstz_string)
                        || pst_path.ToLower().EndsWith(AppUtils.msg_string) || pst_path.ToLower().EndsWith(AppUtils.mbx_string)
                        || pst_path.ToLower().EndsWith(AppUtils.ost_string) || pst_path.ToLower().EndsWith(AppUtils.eml_string)
                        || pst_path.ToLower().EndsWith(AppUtils.emlx_string))
                    {
                        String pst_file = String.Empty;
                        // If the path has no backslash, pst_file stays empty and the node is added
                        // with an empty label.
                        int ind1 = pst_path.ToString().LastIndexOf('\\');
                        if (ind1 != -1)
                        {
                            pst_file = pst_path.ToString().Substring(ind1 + 1);
                        }
                        // This test matches AppUtils.pstz_string anywhere in the file name, not
                        // only at its end.
                        if (pst_file.ToLower().LastIndexOf(AppUtils.pstz_string) != -1)
                        {
                            try
                            {
                                //unzip and then assign pst root                                                        
                                String pstz_root = this.strTempDirectory + @"\" + pst_file;
                                // ExtractToDirectory throws when an extracted file already exists,
                                // so a folder left by an earlier scan is removed first.
                                if (Directory.Exists(pstz_root))
                                    Directory.Delete(pstz_root, true);
                                // After the delete above this normally holds, so a fresh, empty
                                // folder named after the archive is made for the extraction.
                                if (!Directory.Exists(pstz_root))
                                {
                                    Directory.CreateDirectory(pstz_root);
                                }
                                System.IO.Compression.ZipFile.ExtractToDirectory(pst_path, pstz_root);
                                String[] pst_file2 = Array.ConvertAll(Directory.GetFiles(pstz_root), f => f.Replace('/', '\\'));
                                // Only the first top-level file of the unpacked folder is used, in
                                // whatever order GetFiles lists them. From here on pst_path and
                                // pst_file name that file, so the node, its tag and the storage
                                // below all refer to the unpacked file and not to the archive.
                                if (pst_file2.Length > 0)
                                {
                                    pst_path = pst_file2[0];

                                    pst_file = String.Empty;
                                    ind1 = pst_path.ToString().LastIndexOf('\\');

                                    if (ind1 != -1)
                                    {
                                        pst_file = pst_path.ToString().Substring(ind1 + 1);
                                    }
                                }
                                else
                                {
                                    // An archive with no top-level file but with folders is
                                    // scanned from its first folder as if it were a disk folder,
                                    // and its nodes go straight under parent_node.
                                    String[] folders = Array.ConvertAll(Directory.GetDirectories(pstz_root), f => f.Replace('/', '\\'));
                                    if (folders.Length > 0)
                                    {
                                        MakeTreeViewMenu(folders[0], parent_node);                                    
                                        // The continue means the archive itself gets no node of
                                        // its own.
                                        continue;
                                    }
                                }
                            }
                            catch { }
                        }
                        // Control.Invoke runs AddTreeNode on the UI thread and waits for it to finish.
                        // This field is read only after the call returns, so the line below gets
                        // the node that was just added.
                        tvImportPST.Invoke(new Add(AddTreeNode), parent_node, pst_file, 23, 23);
                        // If extraction failed, pst_path still names the archive, and that archive
                        // path is what goes into the tag.
                        TreeNode nodet = nodeX;
                        nodet.Tag = pst_path;
                        // Its import row is named again from the tag.
                        tvImportPST.Invoke(new TreeViewEventHandler(tvImportPST_AfterCheck), tvImportPST, new TreeViewEventArgs(nodet));
                        PersonalStorage personalStorage = null;
                        // For these four suffixes only the presence of a tagged message matters.
                        // IsPSTExist with isMBox true removes nodet itself when the first message
                        // has no X-PSTCONVERTER header.
                        if (pst_path.ToLower().EndsWith(AppUtils.mbx_string) || pst_path.ToLower().EndsWith(AppUtils.msg_string)
                            || pst_path.ToLower().EndsWith(AppUtils.eml_string) || pst_path.ToLower().EndsWith(AppUtils.emlx_string))
                        {
                            //MBox
                            bool pst_found = this.IsPSTExist(nodet, pst_path, true);
                            if (pst_found == true)
                            {
                                // MakeTxtFiles is given the exact text "sent items", which also
                                // makes it call MakeSubfolderSentForMailMonitor on nodet.
                                this.RemoveNode(nodet);
                                MakeTxtFiles("sent items", nodet);
                            }
                        }
                        else
                        {
                            #region Create PST node
                            try
                            {   
                                // FromFile throws for a file that cannot be read as a storage, and
                                // the catch below handles it.
                                personalStorage = PersonalStorage.FromFile(pst_path);

                                // An empty root display name is replaced by a fixed label in
                                // DisplayRootFolder.
                                if (personalStorage.RootFolder.DisplayName.Length == 0)
                                    DisplayRootFolder = "MSG/EML/EMLX to Office 365 Converter";
                                else DisplayRootFolder = personalStorage.RootFolder.DisplayName;

                                // The storage has to stay open while the FolderInfo overload walks
                                // it from the root folder with image 22, which is why it is
                                // disposed only after this call.
                                this.MakeTreeViewMenu(personalStorage.RootFolder, personalStorage, nodet, 22, pst_path);
                                // The storage is disposed here when building succeeds, and in the
                                // catch, before the message box, when it fails.
                                personalStorage.Dispose(); 
                                
                            }
                            catch (Exception ex)
                            {
                                // personalStorage is still null when FromFile itself threw.
                                if (personalStorage != null)
                                    personalStorage.Dispose();
                                // One message box is shown for each failing file, and the loop
                                // then goes on with the next file.
                                String error_message = ex.Message + ". Please check whether the specified pst file does not exist in the location or it is not valid.";
                                MessageBox.Show(error_message, appName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            #endregion
                        }
                    }
                }
                pst_path = String.Empty;
                // Subfolders are handled only after every file directly in fullName.
                String[] folders2 = Array.ConvertAll(Directory.GetDirectories(fullName, "*.*", SearchOption.TopDirectoryOnly), f => f.Replace('/', '\\'));
                for (int i = 0; i < folders2.Length; i++)
                {
                    pst_path = folders2[i];

                    String root_dir2 = String.Empty;
                    int ind2 = pst_path.ToString().LastIndexOf('\\');
                    if (ind2 != -1)
                    {
                        // The label is the last path part, so for C:\Mail\Old the node reads
                        // "Old".
                        root_dir2 = pst_path.ToString().Substring(ind2 + 1);
                    }
                    // The whole subtree is searched only to decide whether this folder gets a
                    // node. Folders with no mail file anywhere below them are left out of the
                    // tree.
                    // A folder that cannot be read is left out, and the scan goes on with the next.
                    String[] files2;
                    try
                    {
                        // With AllDirectories, any unreadable folder anywhere in the subtree makes
                        // this call throw. One such folder deep down therefore drops this whole
                        // subfolder.
                        files2 = Directory.GetFiles(pst_path, "*.*", System.IO.SearchOption.AllDirectories);
                    }
                    catch
                    {
                        continue;
                    }
                    if (files2.Length > 0)
                    {
                        bool pst_found = false;
                        // The search stops at the first file with one of the same seven suffixes.
                        // For example, if C:\Mail\Old holds only Sub\b.eml, b.eml is found, Old
                        // gets a node, and the recursion then gives Sub a node under it.
                        for (int j = 0; j < files2.Length; j++)
                        {
                            String pst_file2 = files2[j];
                            if (pst_file2.ToLower().EndsWith(AppUtils.pst_string) || pst_file2.ToLower().EndsWith(AppUtils.pstz_string)
                                || pst_file2.ToLower().EndsWith(AppUtils.msg_string) || pst_file2.ToLower().EndsWith(AppUtils.mbx_string)
                                || pst_file2.ToLower().EndsWith(AppUtils.ost_string) || pst_file2.ToLower().EndsWith(AppUtils.eml_string)
                                || pst_file2.ToLower().EndsWith(AppUtils.emlx_string))
                            {
                                pst_found = true;
                                break;
                            }
                        }
                        if (pst_found == true)
                        {
                            // Image 22 marks a folder node, while image 23 marks a mail-file node.
                            tvImportPST.Invoke(new Add(AddTreeNode), parent_node, root_dir2, 22, 22);
                            TreeNode nodet = nodeX;
                            nodet.Tag = pst_path;

                            // Each level repeats the full-subtree search for its own subfolders,
                            // so a deep file is listed once for every folder above it.
                            this.MakeTreeViewMenu(pst_path, nodet);
                        }
                    }                    
                }
            }
            catch { }
        }        

        /// <summary>
        /// Adds one child named pst_root_path under nodet and tags it with fileLocation. The image
        /// is chosen by the first name test that matches, in the order below: a name containing
        /// both "archive" and "inbox" gets 2, not 8. ContainerClass is read only when the
        /// conversation-history test fails. If it is null, the IndexOf call throws and the catch
        /// leaves the node out.
        /// </summary>
        private void MakeTxtFiles(String pst_root_path, TreeNode nodet, Aspose.Email.Storage.Pst.FolderInfo folder, String fileLocation)
        {
            try
            {
                String par_theTxt = pst_root_path;
                // 22 is the image used when no name test matches.
                int theIndex = 22;
                if (par_theTxt.ToLower().Trim().IndexOf("conversation history") != -1
                    || folder.ContainerClass.IndexOf("IPF.Imap", 0) == 0) { theIndex = 3; }
                else if (par_theTxt.ToLower().Trim().IndexOf("archive") != -1) { theIndex = 2; }
                else if (par_theTxt.ToLower().Trim().IndexOf("clutter") != -1) { theIndex = 4; }
                else if (par_theTxt.ToLower().Trim().IndexOf("outbox") != -1) { theIndex = 5; }
                else if (par_theTxt.ToLower().Trim().IndexOf("inbox") != -1) { theIndex = 8; }
                else if (par_theTxt.ToLower().Trim().IndexOf("sent items") != -1) { theIndex = 17; }
                else if (par_theTxt.ToLower().Trim().IndexOf("drafts") != -1) { theIndex = 13; }
                else if (par_theTxt.ToLower().Trim().IndexOf("deleted items") != -1) { theIndex = 18; }

                // If nodet already has a child whose key equals the text, nothing is added.
                if (!nodet.Nodes.ContainsKey(par_theTxt))
                {
                    tvImportPST.Invoke(new Add(AddTreeNode), nodet, par_theTxt, theIndex, theIndex);
                    TreeNode nParent = nodeX;
                    nParent.Tag = fileLocation;
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads a file as an mbox stream and reports whether it carries X-PSTCONVERTER headers.
        /// The first message decides what happens: if it lacks the header, parent_nodex is removed
        /// and the method returns false. With isMBox true, the first tagged message ends the read
        /// with true. With isMBox false, every tagged message's header values become folder nodes
        /// under parent_nodex, and the node is kept in scanningNodes while the read runs.
        /// </summary>
        private bool IsPSTExist(TreeNode parent_nodex, String pst_path, bool isMBox)
        {
            FileStream inStream = null;
            try
            {
                try
                {
                    bool result = false;
                    long imapCount = 0;
                    int thn_count = 0;
                    String root_dir = String.Empty;
                    int ind1 = pst_path.LastIndexOf('\\');
                    if (ind1 != -1)
                    {
                        root_dir = pst_path.Substring(ind1 + 1);
                    }

                    // GetAttributes throws for a path that does not exist, and the catch then
                    // returns false.
                    FileAttributes attr = System.IO.File.GetAttributes(pst_path);
                    //detect whether its a directory or file
                    if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        inStream = new FileStream(pst_path, FileMode.Open, FileAccess.Read);

                        Aspose.Email.Storage.Mbox.MboxrdStorageReader reader = new Aspose.Email.Storage.Mbox.MboxrdStorageReader(inStream, false);

                        Aspose.Email.MailMessage mail = reader.ReadNextMessage();

                        if (isMBox == false)
                        {
                            bool is_source_node_exist = false;
                            // Nodes are compared by reference, so a node is added to scanningNodes
                            // at most once.
                            for (int j = 0; j < scanningNodes.Count; j++)
                            {
                                if (parent_nodex == scanningNodes[j])
                                {
                                    is_source_node_exist = true;
                                    break;
                                }
                            }
                            if (is_source_node_exist == false)
                                scanningNodes.Add(parent_nodex);
                        }

                        // A file with no readable first message skips this loop, returns false and
                        // keeps its node.
                        while (mail != null)
                        {
                            if (CancelJob == true)
                            {
                                break;
                            }

                            try
                            {
                                bool found_tag = false;
                                Aspose.Email.Mime.HeaderCollection headers = mail.Headers;
                                // Keys are compared exactly, so a header key in other letter case
                                // does not count.
                                for (int i = 0; i < headers.Count; i++)
                                {
                                    string tag_text = string.Empty;
                                    try
                                    {
                                        tag_text = headers.GetKey(i);
                                        if (tag_text == "X-PSTCONVERTER")
                                        {
                                            found_tag = true;
                                            break;
                                        }
                                    }
                                    catch { }
                                }

                                if (found_tag == true)
                                {
                                    result = true;

                                    // In mbox mode one tagged message is enough, so the header
                                    // values are never read.
                                    if (isMBox == true)
                                        break;

                                    String[] words = headers.GetValues("X-PSTCONVERTER");

                                    for (int l = 0; l < words.Length; l++)
                                    {
                                        try
                                        {
                                            String content_location = words[l];
                                            // Each of the three words is removed wherever it
                                            // occurs in the value, even inside a folder name, and
                                            // only in lowercase.
                                            content_location = content_location.Replace("unlinked", "");
                                            content_location = content_location.Replace("unfilled", "");
                                            content_location = content_location.Replace("private", "");
                                            content_location = content_location.Trim();

                                            GetProcessedFolderName(ref content_location);
                                            // Commas split the value into folder paths, and each
                                            // path goes to the two-argument MakeTxtFiles. For
                                            // example, a value left as "Inbox/Sub,Drafts" gives
                                            // the calls "Inbox/Sub" and "Drafts".
                                            while (true)
                                            {
                                                int comma_index = content_location.IndexOf(',', 0);
                                                if (comma_index != -1)
                                                {
                                                    String processFolder = content_location.Substring(0, comma_index);
                                                    content_location = content_location.Remove(0, comma_index + 1);
                                                    this.MakeTxtFiles(processFolder, parent_nodex);
                                                }
                                                else
                                                {
                                                    this.MakeTxtFiles(content_location, parent_nodex);
                                                    break;
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                else
                                {
                                    // thn_count is 0 only for the first message. So only an
                                    // untagged first message removes the node, and later untagged
                                    // messages are just skipped.
                                    if (thn_count == 0)
                                    {
                                        inStream.Close();
                                        reader.Dispose();
                                        this.RemoveNode(parent_nodex);
                                        return false;
                                    }
                                }
                                thn_count++;
                                try
                                {
                                    mail = reader.ReadNextMessage();
                                }
                                catch
                                {
                                    // When a read throws, it is tried once more. If the retry also
                                    // throws, the outer catch ends the scan.
                                    mail = reader.ReadNextMessage();
                                }
                            }
                            catch
                            {
                                // A failure while handling one message ends the read but keeps the
                                // result found so far.
                                break;
                            }
                        }

                        FreeMemory();
                        inStream.Close();
                        reader.Dispose();

                        // After a cancel, the node stays in scanningNodes.
                        if (CancelJob == false && isMBox == false)
                        {
                            //find index at which parent nodex exists
                            for (int j = 0; j < scanningNodes.Count; j++)
                            {
                                if (parent_nodex == scanningNodes[j])
                                {
                                    scanningNodes.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }

                    // This is true only if at least one tagged message was read.
                    return result;
                }
                catch
                {
                    // The file is closed also when the reader or a read fails.
                    if (inStream != null)
                        inStream.Close();
                    FreeMemory();
                }
            }
            catch { }
            // The method reaches this line only after a failure caught above.
            return false;
        }

        /// <summary>
        /// Turns one '/'-separated folder path into a chain of nodes under nodet, one level per
        /// call. The first segment is added, or reused when a child with that key exists, and the
        /// rest of the path recurses under it. For example, "Inbox/Sub" first adds "Inbox" with
        /// image 8, then adds "Sub" under it with image 22. The while body runs once in every call,
        /// because a non-empty remainder returns after recursing and an empty one clears is_loop.
        /// </summary>
        private void MakeTxtFiles(String pst_root_path, TreeNode nodet)
        {
            try
            {
                String par_file = String.Empty;
                bool is_loop = true;
                while (is_loop)
                {
                    int ind1 = pst_root_path.IndexOf('/', 0);
                    if (ind1 != -1)
                    {
                        is_loop = true;
                        par_file = pst_root_path.Substring(0, ind1);
                    }
                    else
                    {
                        is_loop = false;
                        par_file = pst_root_path;
                    }

                    String par_theTxt = par_file;
                    int theIndex = 22;
                    // These are the same name tests as in the four-argument overload, minus the
                    // IPF.Imap test, and the first match wins.
                    if (par_theTxt.ToLower().Trim().IndexOf("conversation history") != -1) { theIndex = 3; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("archive") != -1) { theIndex = 2; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("clutter") != -1) { theIndex = 4; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("outbox") != -1) { theIndex = 5; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("inbox") != -1) { theIndex = 8; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("sent items") != -1) { theIndex = 17; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("drafts") != -1) { theIndex = 13; }
                    else if (par_theTxt.ToLower().Trim().IndexOf("deleted items") != -1) { theIndex = 18; }

                    TreeNode nParent = null;
                    if (!nodet.Nodes.ContainsKey(par_theTxt))
                    {
                        tvImportPST.Invoke(new Add(AddTreeNode), nodet, par_theTxt, theIndex, theIndex);
                        // A newly added segment that is exactly "sent items", case-sensitive, also
                        // calls MakeSubfolderSentForMailMonitor, and it is called on nodet, not on
                        // the new node.
                        nParent = nodeX;

                        //makeSubfolderss
                        if(par_file== "sent items")
                            MakeSubfolderSentForMailMonitor(nodet);
                    }
                    else nParent = nodet.Nodes[par_theTxt];

                    if (is_loop == true)
                    {
                        // A trailing '/' leaves an empty remainder, so "Inbox/" adds only "Inbox".
                        // A leading '/' makes the first segment an empty string.
                        pst_root_path = pst_root_path.Remove(0, ind1 + 1);
                        if (pst_root_path.Length > 0)
                        {
                            MakeTxtFiles(pst_root_path, nParent);
                            return;
                        }
                        is_loop = false;
                    }
                }
            }
            catch { }

        }

    }
}
