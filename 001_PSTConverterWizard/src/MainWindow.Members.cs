namespace PSTConverterWizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using System.Windows.Forms;
    using Aspose.Email.Clients.Exchange;
    using Aspose.Email.Clients.Exchange.WebService;
    using Aspose.Email.Storage.Mbox;
    using Aspose.Email.Storage.Pst;

    public partial class MainWindow
    {
        public delegate void Add(TreeNode treeNodes, String strSource, int iImage, int yImage);

        public delegate void SetTheNodeSelected();

        // Window state read and written by the jobs.
        private string cd0ae8e3ba78a411d849ed496e5266f0b = "PST Converter Wizard";
        private Thread cd548f985aa945d2587d5ac801699b091;
        private bool ce10489e5b3f9028d2886f18182e3d2cb;
        private bool cf2c51b23b6c0746dd33236c43c5520a9;
        private bool caf5f75f209e15e90e94ac73d07cddcc0;
        private bool cb8a273365661024d38e0a583297734c2;
        private bool c1cbb9314b2f0d403f8e23f7068f97143;
        private bool cc4fc2434b1ee2a30eb3f0cd2a5eaf059;
        private bool cb1bbe43092b24992f8475d439f3e0fe9;
        private int c0f6fe501c45f8830135b15c4642dd41c;
        private int c226713bf3510b4d8c39991fb8df0262d;
        private int c5faa5005739ff0998c05b05e6064c2d7 = -1;
        private int ca902b4f32e2306a5dbafe434a7d16224;
        private int formatGroup;
        private int outputType;
        private int intDocIndex;
        private int intImportDocIndex;
        private string c41660ec4823e48d63551acda79abcd66;
        private string c52dbe4f1755647d1ac3cfffd88f1a46c;
        private string c44bafb6c0ac03c332884d1835a2b5257;
        private string c104f04f29caf7ca0b5e761dae5b913d0;
        private string c32c5d221615dd079ecf95252c825d28c;
        private string cef1f5fd459a93e570b40dd79de2964f0;
        private string cc635e13c9bdbbb2b1d1c2280754cef63;
        private string c3127714b2d54775976db197c2dfe642d;
        private string c354127f6cbfe99c6289bfc6b2bd6768b;
        private string c494a729f85792ad367716a818d39aea3;
        private string c560b80aa6ceef6bf3dc0edc9f24fd83a;
        private string c68d01641d0ebd2b7e09f120b69593e94;
        private string c74cae9ebf4f7abbeda431bcc03e112e9 = "PSTConverterWizard";
        private string c9a42128f7700ec091433fb056a74f31b;
        private string m_strOtherFolders = "OTHER";
        private string m_dest_filename;
        private string strSourceDirectory = string.Empty;
        private string appDataFolder;
        private string Taget_Folder;
        private bool SelectSinglePST;
        private bool allversions { get { return chkAllVersions.Checked; } }
        private bool bcreateLogFile { get { return chkCreateLogFile.Checked; } }
        private TreeNode c304e45b2ee1c5be3c6837f1f911993fc;
        private TreeNode ccb870856e9217f647b40c87eaa0d8f31;
        private List<TreeNode> c2ed544edeb6cb71327e1864e48332065 = new List<TreeNode>();
        private List<string> srcMboxFiles = new List<string>();
        private List<string> SourceDirectories = new List<string>();
        private List<string> c06904d24f51f83c1edbdc72e323f7c4d = new List<string>();
        private List<string> c4e9cdf52e518edbba52642991ada4942 = new List<string>();
        private ArrayList alImportList = new ArrayList();
        private ArrayList alFolderInformation = new ArrayList();
        private PersonalStorage c9b4525c8cd86d004a7edd4c217069fb3;
        private FolderInfo c174de96ed7d7c025c7ffba358ea9e58b;
        private MboxrdStorageWriter c0d177c6db0a0c8ae9f3578a50ec078df;
        private SautinSoft.PdfVision c40e501e172c67145766e9779ee57c0ce;
        private IEWSClient Client;
        private ExchangeMailboxInfo c942ba594a830c8d52268398f9a8c4979;
        private ExchangeFolderInfo c5709a0e2b2ffcdf0ce3deda867bcdb89;
        private Domino.NotesSession NSession;
        private Domino.NotesDatabase NDest;
        private Domino.NotesDatabase NBrand;
        private int c83fd0c66ddfb0e59afd90c7d488cebd7;
        private static RemoteCertificateValidationCallback c3444fb051bdda9d959718a0861b6e0ba;

        // Names that other parts of the files use for the same things.
        private TreeView tvImportPST { get { return c200dc2b7dda7a43f58b1459465cc63a8; } }
        private TreeNode nodeX { get { return c304e45b2ee1c5be3c6837f1f911993fc; } set { c304e45b2ee1c5be3c6837f1f911993fc = value; } }
        private TextBox tbDirectory { get { return c36a30f87111809fc13bb619b5ebde68b; } }
        private TextBox tbSourceDirectory { get { return cfd602587b3ca55eca4c9d81eb32f11d8; } }
        private Button buttonLook { get { return c48fc126e932a6181e7643752bfec239d; } }
        private Label labelLook { get { return c5831f99f648b6311117e5e0147fc66f5; } }
        private TextBox tb { get { return ca56451a33cef7e67a4cd8d721b11baf7; } }
        private string strTempDirectory { get { return c52dbe4f1755647d1ac3cfffd88f1a46c; } }
        private string appName { get { return cd0ae8e3ba78a411d849ed496e5266f0b; } }
        private string strDialogTitle { get { return cd0ae8e3ba78a411d849ed496e5266f0b; } }
        private bool CancelJob { get { return c1cbb9314b2f0d403f8e23f7068f97143; } set { c1cbb9314b2f0d403f8e23f7068f97143 = value; } }
        private string DisplayRootFolder { get { return c44bafb6c0ac03c332884d1835a2b5257; } set { c44bafb6c0ac03c332884d1835a2b5257 = value; } }
        private bool m_bTerminate { get { return cf2c51b23b6c0746dd33236c43c5520a9; } set { cf2c51b23b6c0746dd33236c43c5520a9 = value; } }
        private bool bTerminatedByUserDuringCustomerVault { get { return caf5f75f209e15e90e94ac73d07cddcc0; } set { caf5f75f209e15e90e94ac73d07cddcc0 = value; } }

        /// <summary>Message boxes that stay on top of other windows.</summary>
        public static class TopMostMessageBox
        {
            public static DialogResult Show(string text, string title)
            {
                return Show(text, title, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string text, string title, MessageBoxButtons buttons)
            {
                using (Form owner = new Form { TopMost = true, ShowInTaskbar = false })
                    return MessageBox.Show(owner, text, title, buttons);
            }
        }

        // Mono's ShowDialog disables every other open form from the dialog's own thread, so a job's
        // message box would disable and repaint this window's controls while the window's thread
        // paints them, and free a control's paint region under it. The window's own thread does it.
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (InvokeRequired && IsHandleCreated)
                BeginInvoke(new MethodInvoker(() => base.OnEnabledChanged(e)));
            else
                base.OnEnabledChanged(e);
        }

        // The log writers: each job's lines go to the log file that job opens at its end; jobs
        // that open none write to the program's log.
        private void FormLogs(string text) { DebugLog(text); }
        private void UpdateStatus(string text) { DebugLog(text); }
        private void WriteToTxtFile(string text) { DebugLog(text); }
        private void c6666df265f8aecbf598f401666a7ae53(string text) { DebugLog(text); }
        private void WriteTextLog(string text) { DebugLog(text, "output.log"); }
        private void AppendStatus(string text) { DebugLog(text, "ConversionLog.txt"); }
        // The job waits for the line to be shown: under Mono a box the job opens meanwhile takes the
        // X events that the status box's scroll waits for, and the window's thread waits forever.
        private void ShowTextBoxInfo(string text)
        {
            DebugLog(text);
            c3e4c0b6427cfa2b137af2564eca76c1a.Invoke(new MethodInvoker(() => c3e4c0b6427cfa2b137af2564eca76c1a.AppendText(text + Environment.NewLine)));
        }

        /// <summary>A source the job could not convert: the job's log and the user are told which and why; the job goes on.</summary>
        private void ReportFileNotConverted(Action<string> log, string sourceFile, Exception ex)
        {
            string text = "Not converted: " + sourceFile + Environment.NewLine + ex.Message;
            log(text);
            TopMostMessageBox.Show(text, cd0ae8e3ba78a411d849ed496e5266f0b);
        }

        /// <summary>Puts the window back after a job: the job's thread is over.</summary>
        private void ResetControls()
        {
            cd548f985aa945d2587d5ac801699b091 = null;
            SetProgress(0);
        }
        private void ConversionfinishMsg() { ResetControls(); }
        private void ResetAppStatus() { ResetControls(); }
        private void EnableControlsForConversion() { ResetControls(); }
        private void configurationChanges() { ResetControls(); }
        private void StopCPUAndMemoryCounter() { ResetControls(); }
        private void stopEmail() { ResetControls(); }
        private void cccba8514103834ecfc5821ae2845c410() { ResetControls(); }

        private void SetProgress(int value)
        {
            pbarImport.BeginInvoke(new MethodInvoker(() => pbarImport.Visible = value < 0));
        }

        private void UpdateArchiveStatus(int state)
        {
            WriteTextLog(state == -1 ? "Creating the archive." : "Archive created.");
        }

        private void FreeMemory()
        {
            GC.Collect();
        }

        /// <summary>Logs go to the program's folder; the temp and profile folders are noted.</summary>
        private void AddLogging()
        {
            strInstallationPath = AppDomain.CurrentDomain.BaseDirectory.Replace('/', '\\').TrimEnd('\\') + "\\";
            appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace('/', '\\');
        }

        private void AssignResources()
        {
            c6fafb9872fffc3a3ad281addaf2e05d7.Text = cd0ae8e3ba78a411d849ed496e5266f0b;
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        private bool ConversionSuccess() { return Directory.Exists(ca56451a33cef7e67a4cd8d721b11baf7.Text); }
        private bool ConversionFailure() { return !ConversionSuccess(); }

        private void btnStop_Click(object sender, EventArgs e)
        {
            ce10489e5b3f9028d2886f18182e3d2cb = true;
        }
    }
}
