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

            DialogResult result;

            if (cd548f985aa945d2587d5ac801699b091 != null)
            {
                if (cd548f985aa945d2587d5ac801699b091 != null)
                {
                    if (cd548f985aa945d2587d5ac801699b091.IsAlive)
                        cd548f985aa945d2587d5ac801699b091.Suspend();
                }

                messageBoxText = "Cannot submit request. Migration is going on.";

                button = MessageBoxButtons.OK;

                result = MessageBox.Show(messageBoxText, cd0ae8e3ba78a411d849ed496e5266f0b, button, MessageBoxIcon.Exclamation);

                if (cd548f985aa945d2587d5ac801699b091 != null)
                {
                    if (cd548f985aa945d2587d5ac801699b091.IsAlive)
                        cd548f985aa945d2587d5ac801699b091.Resume();
                }
            }
            else
            {
                if (MessageBox.Show("Do you want to continue to process selected PST(s)?", cd0ae8e3ba78a411d849ed496e5266f0b, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    c0f6fe501c45f8830135b15c4642dd41c--;
                    AddtoConvProcessWindow(c0f6fe501c45f8830135b15c4642dd41c);
                }
            }
        }

        private void BtnViewLogs_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("notepad", "\"" + strInstallationPath + Constants.debug_log + "\"");
        }

        private void AddtoTreeNode()
        {
            ccb870856e9217f647b40c87eaa0d8f31 = new TreeNode(System.Environment.MachineName, 0, 0);

            TreeNode tnFolder = new TreeNode(c36a30f87111809fc13bb619b5ebde68b.Text, 2, 2);

            tnFolder.Tag = c36a30f87111809fc13bb619b5ebde68b.Text;
           
                tnFolder.Text = c36a30f87111809fc13bb619b5ebde68b.Text;
                
                tnFolder.Nodes.Add("OTHER");

            int nodeIndex = ccb870856e9217f647b40c87eaa0d8f31.Nodes.Add(tnFolder);

            this.Invoke(new MethodInvoker(PerformAddCheckedNode));
        }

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
                                rutTrans = tnNode.Tag.ToString().Replace(rutRaiz, "");
                            }
                            else
                            {
                                rutTrans = tnNode.FullPath.ToString().Replace(rutRaiz, "");
                            }

                            ServerCheckedItems.Add(rutTrans);
                        }
                    }

                    ServerCheckedItems.AddRange(GetCheckedNodes(tnNode.Nodes));
                }
            }
            return ServerCheckedItems;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((c1d316d6be88dd9fa0ecebe7f15122759 != null))
                {
                    c1d316d6be88dd9fa0ecebe7f15122759.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void MainWindow_Load(object sender, System.EventArgs e)
        {
        }

        public static void BypassCertificateError()
        {
            RemoteCertificateValidationCallback priorCallback = ServicePointManager.ServerCertificateValidationCallback;
            if (object.ReferenceEquals(c3444fb051bdda9d959718a0861b6e0ba, null))
                c3444fb051bdda9d959718a0861b6e0ba = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)System.Delegate.Combine(priorCallback, c3444fb051bdda9d959718a0861b6e0ba);
        }

        private void MainWindow_Shown(object sender, EventArgs e)
        {
            c41660ec4823e48d63551acda79abcd66 = System.IO.Path.GetTempPath().Replace('/', '\\');

            try
            {
                var nDate = DateTime.Now;
                var strtDt = nDate.ToString("dd-MMM-yyyy");
                c41660ec4823e48d63551acda79abcd66 = c41660ec4823e48d63551acda79abcd66 + @"VaultMigrationTool\" + strtDt;

                try
                {
                    if(!System.IO.Directory.Exists(c41660ec4823e48d63551acda79abcd66))
                    { 
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(c41660ec4823e48d63551acda79abcd66);
                    }
                    else
                    {
                   System.IO.Directory.Delete(c41660ec4823e48d63551acda79abcd66, true);
                   System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(c41660ec4823e48d63551acda79abcd66);
                    }
               }
                catch { }
                c41660ec4823e48d63551acda79abcd66 = c41660ec4823e48d63551acda79abcd66 + @"\";
            }
            catch { }


            c52dbe4f1755647d1ac3cfffd88f1a46c = c41660ec4823e48d63551acda79abcd66 + @"VaultMigrationTool\Converter";
            if (!System.IO.Directory.Exists(c52dbe4f1755647d1ac3cfffd88f1a46c))
                try
                {
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(c52dbe4f1755647d1ac3cfffd88f1a46c);
                    c76ce0492fed0bfc7ed1738c98cf2b4e8.Text = c52dbe4f1755647d1ac3cfffd88f1a46c;
                }
                catch { }

            AddLogging();
             
            AssignResources();
            
            BypassCertificateError();

            try
            {

                cfab4407124c1d0d32a4abd2423ba07ee.Checked = true;
                c3e6d90e6a20c88d356080cda8cd43dc2.Checked = false;
                c3e6d90e6a20c88d356080cda8cd43dc2.Enabled = true;

                String strDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData).Replace('/', '\\');

                strDirPath = strDirPath + @"\Microsoft\Outlook";

                // A missing folder holds no data files, so the browse fallback below is still reached.
                string[] arrFiles = Directory.Exists(strDirPath) ? Directory.GetFiles(strDirPath, "*.pst", System.IO.SearchOption.TopDirectoryOnly) : new string[0];

                bool bPSTExist = false;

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


                if (bPSTExist && System.IO.Directory.Exists(strDirPath))
                {
                    cfd602587b3ca55eca4c9d81eb32f11d8.Text = strDirPath;
                    cfab4407124c1d0d32a4abd2423ba07ee.Enabled = true;
                    c3e4c0b6427cfa2b137af2564eca76c1a.Clear();
                    c36a30f87111809fc13bb619b5ebde68b.Text = cfd602587b3ca55eca4c9d81eb32f11d8.Text;
                    cc4fc2434b1ee2a30eb3f0cd2a5eaf059 = false;
                    strSourceDirectory = cfd602587b3ca55eca4c9d81eb32f11d8.Text;
                }
                else
                {
                    cfab4407124c1d0d32a4abd2423ba07ee.Checked = false;
                    c3e6d90e6a20c88d356080cda8cd43dc2.Checked = true;
                    cfab4407124c1d0d32a4abd2423ba07ee.Enabled = false;
                    c48fc126e932a6181e7643752bfec239d.Enabled = true;
                    c5831f99f648b6311117e5e0147fc66f5.Enabled = true;
                }
            }
            catch { }
        }
    }
}
