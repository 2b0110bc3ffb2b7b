/*
 * The wizard's main window, which finds Outlook PST data files and builds the list of ones to
 * process. MainWindow_Shown sets up a temp folder for each day, logging and certificate handling,
 * then picks a source folder that holds archive-style PSTs, or falls back to choosing single PST
 * files. AddtoTreeNode puts the chosen folder under a machine-named root node. GetCheckedNodes
 * walks the tree and collects the paths of checked file nodes. btnSubmit_Click starts a run only
 * while no conversion thread object is set.
 */
namespace PSTConverterWizard
{
    using Microsoft.Win32;
    using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Net.Security;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.Reflection;
        
	public partial class MainWindow : System.Windows.Forms.Form
	{
        private void btnSubmit_Click(object sender, System.EventArgs e)
        {
            string messageBoxText;

            MessageBoxButtons button;

            // Any conversionThread object blocks a new run, whether it is still alive or has
            // already finished.
            if (conversionThread != null)
            {
                if (conversionThread != null)
                {
                    // The worker is held while the warning box is open and resumed once it closes;
                    // the IsAlive checks keep a finished thread from being suspended or resumed.
                    if (conversionThread.IsAlive)
                        conversionThread.Suspend();
                }

                messageBoxText = "Cannot submit request. Migration is going on.";

                button = MessageBoxButtons.OK;

                MessageBox.Show(messageBoxText, appName, button, MessageBoxIcon.Exclamation);

                if (conversionThread != null)
                {
                    if (conversionThread.IsAlive)
                        conversionThread.Resume();
                }
            }
            else
            {
                if (MessageBox.Show("Do you want to continue to process selected PST(s)?", appName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The field is decremented before the call, so AddtoConvProcessWindow gets the
                    // new value, not the old one.
                    conversionRunNumber--;
                    AddtoConvProcessWindow(conversionRunNumber);
                }
            }
        }

        private void BtnViewLogs_Click(object sender, EventArgs e)
        {
            // The quotes keep an installation path with spaces as one Notepad argument.
            System.Diagnostics.Process.Start("notepad", "\"" + strInstallationPath + Constants.debug_log + "\"");
        }

        private void AddtoTreeNode()
        {
            // tnRoot is assigned here, before PerformAddCheckedNode runs, so the new root is in
            // place when it does.
            tnRoot = new TreeNode(System.Environment.MachineName, 0, 0);

            TreeNode tnFolder = new TreeNode(tbDirectory.Text, 2, 2);

            tnFolder.Tag = tbDirectory.Text;
           
                tnFolder.Text = tbDirectory.Text;
                
                // The folder node gets one child named OTHER, so the folder is not a leaf.
                tnFolder.Nodes.Add("OTHER");

            tnRoot.Nodes.Add(tnFolder);

            // Invoke runs PerformAddCheckedNode on the window's own thread and waits for it to
            // finish.
            this.Invoke(new MethodInvoker(PerformAddCheckedNode));
        }

        /// <summary>
        /// The method recurses depth-first and returns paths in tree order. A null collection gives
        /// an empty list.
        /// </summary>
        private List<string> GetCheckedNodes(TreeNodeCollection tnc)
        {
            List<string> ServerCheckedItems = new List<string>();

            TreeNode tnNode;

            if ((tnc != null))
            {

                foreach (TreeNode tnNode_loopVariable in tnc)
                {
                    tnNode = tnNode_loopVariable;

                    if ((tnNode.Checked))
                    {
                        // attr stays 0 unless the tag names an existing directory. So files, and
                        // tags that do not exist, count as non-directories and are collected.
                        FileAttributes attr = 0;

                        if (System.IO.Directory.Exists(Convert.ToString(tnNode.Tag)))
                            attr = System.IO.File.GetAttributes(Convert.ToString(tnNode.Tag));
                        string rutRaiz = string.Empty;
                        string rutTrans = string.Empty;
                        if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            rutRaiz = System.Environment.MachineName + @"\";
                            rutTrans = string.Empty;

                            if (tnNode.Tag != null)
                            {
                                // The "MACHINE\" prefix is removed wherever it occurs. On machine
                                // PC1, the FullPath "PC1\C:\Mail\a.pst" becomes "C:\Mail\a.pst".
                                rutTrans = tnNode.Tag.ToString().Replace(rutRaiz, "");
                            }
                            else
                            {
                                rutTrans = tnNode.FullPath.ToString().Replace(rutRaiz, "");
                            }

                            ServerCheckedItems.Add(rutTrans);
                        }
                    }

                    // Children are walked whether or not their parent is checked, so a checked
                    // file under an unchecked folder is still found.
                    ServerCheckedItems.AddRange(GetCheckedNodes(tnNode.Nodes));
                }
            }
            return ServerCheckedItems;
        }

        /// <summary>
        /// The container's components are released only on an explicit Dispose, not from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void MainWindow_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Any callback already registered is kept and this one is chained after it. A combined
        /// delegate returns the last callback's result, so ValidateServerCertificate decides the
        /// outcome.
        /// </summary>
        public static void BypassCertificateError()
        {
            RemoteCertificateValidationCallback priorCallback = ServicePointManager.ServerCertificateValidationCallback;
            if (object.ReferenceEquals(certificateCallback, null))
                certificateCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)System.Delegate.Combine(priorCallback, certificateCallback);
        }

        private void MainWindow_Shown(object sender, EventArgs e)
        {
            strTempRoot = System.IO.Path.GetTempPath().Replace('/', '\\');

            try
            {
                var nDate = DateTime.Now;
                var strtDt = nDate.ToString("dd-MMM-yyyy");
                // The root becomes Temp\VaultMigrationTool\ followed by the current date in
                // dd-MMM-yyyy form, giving one folder per day.
                strTempRoot = strTempRoot + @"VaultMigrationTool\" + strtDt;

                try
                {
                    if(!System.IO.Directory.Exists(strTempRoot))
                    { 
                    System.IO.Directory.CreateDirectory(strTempRoot);
                    }
                    else
                    {
                   // If today's folder already exists, it is deleted with its contents and
                   // recreated, so each start begins empty. Failures are swallowed.
                   System.IO.Directory.Delete(strTempRoot, true);
                   System.IO.Directory.CreateDirectory(strTempRoot);
                    }
               }
                catch { }
                // The trailing backslash is added even if creating the folder failed.
                strTempRoot = strTempRoot + @"\";
            }
            catch { }


            // This is a second VaultMigrationTool level under the dated root. The label is set
            // only when the folder is created here, not when it already exists.
            strTempDirectory = strTempRoot + @"VaultMigrationTool\Converter";
            if (!System.IO.Directory.Exists(strTempDirectory))
                try
                {
                    System.IO.Directory.CreateDirectory(strTempDirectory);
                    labelTempDirectory.Text = strTempDirectory;
                }
                catch { }

            // These steps run after both temp paths are assigned, and certificate handling is
            // registered before any later web requests.
            AddLogging();
             
            AssignResources();
            
            BypassCertificateError();

            try
            {

                radSelectDir.Checked = true;
                radSelectSinglePST.Checked = false;
                radSelectSinglePST.Enabled = true;

                String strDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData).Replace('/', '\\');

                strDirPath = strDirPath + @"\Microsoft\Outlook";

                // A missing folder holds no data files, so the browse fallback below is still reached.
                string[] arrFiles = Directory.Exists(strDirPath) ? Directory.GetFiles(strDirPath, "*.pst", System.IO.SearchOption.TopDirectoryOnly) : new string[0];

                bool bPSTExist = false;

                for (int iCounter = 0; iCounter < arrFiles.Length; iCounter++)
                {
                    string strPSTName = arrFiles[iCounter];

                    // The match ignores case, so "Archive.pst" counts. "backup_12.pst" does not
                    // match, because it ends in "2.pst".
                    if (strPSTName.ToLower().EndsWith("archive.pst")
                        || strPSTName.ToLower().EndsWith("_1.pst")
                        || strPSTName.ToLower().EndsWith("_2.pst")
                        || strPSTName.ToLower().EndsWith("_3.pst")
                        )
                    {
                        bPSTExist = true;
                        break;
                    }
                }


                // The Documents\Outlook Files folder is tried only when the local Outlook folder
                // had no matching file. After this, strDirPath holds the second folder even if it
                // matched nothing as well.
                if (!bPSTExist)
                {
                    strDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal).Replace('/', '\\');

                    strDirPath = strDirPath + @"\Outlook Files";

                    arrFiles = Directory.Exists(strDirPath) ? Directory.GetFiles(strDirPath, "*.pst", System.IO.SearchOption.TopDirectoryOnly) : new string[0];

                    bPSTExist = false;

                    for (int iCounter = 0; iCounter < arrFiles.Length; iCounter++)
                    {
                        string strPSTName = arrFiles[iCounter];

                        if (strPSTName.ToLower().EndsWith("archive.pst")
                            || strPSTName.ToLower().EndsWith("_1.pst")
                            || strPSTName.ToLower().EndsWith("_2.pst")
                            || strPSTName.ToLower().EndsWith("_3.pst")
                            )
                        {
                            bPSTExist = true;
                            break;
                        }
                    }
                }


                // When a match is found, its folder becomes the source for directory mode.
                if (bPSTExist && System.IO.Directory.Exists(strDirPath))
                {
                    tbSourceDirectory.Text = strDirPath;
                    radSelectDir.Enabled = true;
                    tbInfo.Clear();
                    tbDirectory.Text = tbSourceDirectory.Text;
                    SelectSinglePST = false;
                    strSourceDirectory = tbSourceDirectory.Text;
                }
                else
                {
                    // With no match, the window switches to single-PST mode, disables directory
                    // mode and enables the file browse controls.
                    radSelectDir.Checked = false;
                    radSelectSinglePST.Checked = true;
                    radSelectDir.Enabled = false;
                    buttonLook.Enabled = true;
                    labelLook.Enabled = true;
                }
            }
            catch { }
        }
    }
}
