namespace PSTConverterWizard
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    public partial class MainWindow
    {
        /// <summary>Loads the source folder into the tree (the folder walk runs on a worker).</summary>
        private void btnLoadSource_Click(object sender, EventArgs e)
        {
            strSourceDirectory = c36a30f87111809fc13bb619b5ebde68b.Text;
            ShowLoading();
            new Thread(AddtoTreeNode) { IsBackground = true }.Start();
        }

        /// <summary>Puts the machine and folder nodes into the tree, then walks the folder.</summary>
        private void PerformAddCheckedNode()
        {
            c200dc2b7dda7a43f58b1459465cc63a8.Nodes.Clear();
            c200dc2b7dda7a43f58b1459465cc63a8.Nodes.Add(ccb870856e9217f647b40c87eaa0d8f31);
            TreeNode tnFolder = ccb870856e9217f647b40c87eaa0d8f31.Nodes[0];
            tnFolder.Checked = true;
            new Thread(() => { MakeTreeViewMenu((string)tnFolder.Tag, tnFolder); SetTreeNodeSelected(); }) { IsBackground = true }.Start();
        }

        /// <summary>Fills the tree from the chosen files or folder on the background worker.</summary>
        private void StartFillTree()
        {
            if (backgroundWorker1.IsBusy)
                return;
            c200dc2b7dda7a43f58b1459465cc63a8.Nodes.Clear();
            ShowLoading();
            backgroundWorker1.RunWorkerAsync();
        }

        private void ShowLoading()
        {
            cbOffices.Enabled = false;
            btnCancel.Visible = true;
            textStopImag.Visible = true;
            pbarImport.Visible = true;
        }

        private void ProcessNode(string fullName, TreeNode parent_node) { MakeTreeViewMenu(fullName, parent_node); }

        private bool OpenEACPST(TreeNode node, string path, bool isMBox) { return IsPSTExist(node, path, isMBox); }

        /// <summary>Lists under the node the folders that the file's marker headers name.</summary>
        private void GenerateEACList(TreeNode node) { IsPSTExist(node, (string)node.Tag, false); }

        private void RemoveNode(TreeNode node) { c2ed544edeb6cb71327e1864e48332065.Remove(node); }

        private void MakeSubfolderSentForMailMonitor(TreeNode node)
        {
            c200dc2b7dda7a43f58b1459465cc63a8.Invoke(new MethodInvoker(node.Expand));
        }

        /// <summary>Folder paths in the marker header use '/' between levels.</summary>
        private void GetProcessedFolderName(ref string folderName)
        {
            folderName = folderName.Replace('\\', '/').Trim('/');
        }
    }
}
