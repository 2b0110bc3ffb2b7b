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
        private string appName = "PST Converter Wizard";
        private Thread conversionThread;
        private bool stopRequested;
        private bool m_bTerminate;
        private bool bTerminatedByUserDuringCustomerVault;
        private bool showFollowUpMessage;
        private bool CancelJob;
        private bool SelectSinglePST;
        private bool bPstSplit;
        private int conversionRunNumber;
        private int targetType;
        private int currentYear = -1;
        private int splitCount;
        private int formatGroup;
        private int outputType;
        private int intDocIndex;
        private int intImportDocIndex;
        private string strTempRoot;
        private string strTempDirectory;
        private string DisplayRootFolder;
        private string strPstFilePath;
        private string strCurrentPstFile;
        private string strPstDisplayName;
        private string strCurrentSourceFile;
        private string strCurrentFileName;
        private string strServerFolderName;
        private string strImpersonatedUser;
        private string strDownloadFile;
        private string strConverterArguments;
        private string strProductName = "PSTConverterWizard";
        private string strOutputFormatName;
        private string m_strOtherFolders = "OTHER";
        private string m_dest_filename;
        private string strSourceDirectory = string.Empty;
        private string appDataFolder;
        private string Taget_Folder;
        private bool allversions { get { return chkAllVersions.Checked; } }
        private bool bcreateLogFile { get { return chkCreateLogFile.Checked; } }
        private TreeNode nodeX;
        private TreeNode tnRoot;
        private List<TreeNode> scanningNodes = new List<TreeNode>();
        private List<string> srcMboxFiles = new List<string>();
        private List<string> SourceDirectories = new List<string>();
        private List<string> mappedFolders = new List<string>();
        private List<string> mappedUsers = new List<string>();
        private ArrayList alImportList = new ArrayList();
        private ArrayList alFolderInformation = new ArrayList();
        private PersonalStorage outputPst;
        private FolderInfo splitRootFolder;
        private MboxrdStorageWriter downloadMboxWriter;
        private SautinSoft.PdfVision pdfVision;
        private IEWSClient Client;
        private ExchangeMailboxInfo mailboxInfo;
        private ExchangeFolderInfo exchangeDestFolder;
        private Domino.NotesSession NSession;
        private Domino.NotesDatabase NDest;
        private Domino.NotesDatabase NBrand;
        private int splitSizeOption;
        private static RemoteCertificateValidationCallback certificateCallback;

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
        private void WriteTextLog(string text) { DebugLog(text, "output.log"); }
        private void AppendStatus(string text) { DebugLog(text, "ConversionLog.txt"); }
        // The job waits for the line to be shown: under Mono a box the job opens meanwhile takes the
        // X events that the status box's scroll waits for, and the window's thread waits forever.
        private void ShowTextBoxInfo(string text)
        {
            DebugLog(text);
            tbInfo.Invoke(new MethodInvoker(() => tbInfo.AppendText(text + Environment.NewLine)));
        }

        /// <summary>A source the job could not convert: the job's log and the user are told which and why; the job goes on.</summary>
        private void ReportFileNotConverted(Action<string> log, string sourceFile, Exception ex)
        {
            string text = "Not converted: " + sourceFile + Environment.NewLine + ex.Message;
            log(text);
            TopMostMessageBox.Show(text, appName);
        }

        /// <summary>Puts the window back after a job: the job's thread is over.</summary>
        private void ResetControls()
        {
            conversionThread = null;
            SetProgress(0);
        }
        private void ConversionfinishMsg() { ResetControls(); }
        private void ResetAppStatus() { ResetControls(); }
        private void EnableControlsForConversion() { ResetControls(); }
        private void configurationChanges() { ResetControls(); }
        private void StopCPUAndMemoryCounter() { ResetControls(); }
        private void stopEmail() { ResetControls(); }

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
            labelStatus.Text = appName;
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        private bool ConversionSuccess() { return Directory.Exists(tbOutputFolder.Text); }
        private bool ConversionFailure() { return !ConversionSuccess(); }

        private void btnStop_Click(object sender, EventArgs e)
        {
            stopRequested = true;
        }
    }
}
