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
            strSourceDirectory = tbDirectory.Text;
            ShowLoading();
            new Thread(AddtoTreeNode) { IsBackground = true }.Start();
        }

        /// <summary>Puts the machine and folder nodes into the tree, then walks the folder.</summary>
        private void PerformAddCheckedNode()
        {
            tvImportPST.Nodes.Clear();
            tvImportPST.Nodes.Add(tnRoot);
            TreeNode tnFolder = tnRoot.Nodes[0];
            tnFolder.Checked = true;
            new Thread(() => { MakeTreeViewMenu((string)tnFolder.Tag, tnFolder); SetTreeNodeSelected(); }) { IsBackground = true }.Start();
        }

        /// <summary>Fills the tree from the chosen files or folder on the background worker.</summary>
        private void StartFillTree()
        {
            if (backgroundWorker1.IsBusy)
                return;
            tvImportPST.Nodes.Clear();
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

        /// <summary>Lists under the node the folders that the file's marker headers name.</summary>
        private void GenerateEACList(TreeNode node) { IsPSTExist(node, (string)node.Tag, false); }

        private void RemoveNode(TreeNode node) { scanningNodes.Remove(node); }

        private void MakeSubfolderSentForMailMonitor(TreeNode node)
        {
            tvImportPST.Invoke(new MethodInvoker(node.Expand));
        }

        /// <summary>Folder paths in the marker header use '/' between levels.</summary>
        private void GetProcessedFolderName(ref string folderName)
        {
            folderName = folderName.Replace('\\', '/').Trim('/');
        }
    }
}
