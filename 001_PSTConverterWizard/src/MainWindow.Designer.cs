namespace PSTConverterWizard
{
    using System.Windows.Forms;

    partial class MainWindow
    {
        private System.ComponentModel.IContainer c1d316d6be88dd9fa0ecebe7f15122759;

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem toolbarSettingsToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private TreeView c200dc2b7dda7a43f58b1459465cc63a8;
        private FlowLayoutPanel panelRight;
        private GroupBox groupBoxConversion;
        private FlowLayoutPanel panelConversion;
        private GroupBox groupBoxImport;
        private FlowLayoutPanel panelImport;
        private RadioButton cfab4407124c1d0d32a4abd2423ba07ee;
        private TextBox cfd602587b3ca55eca4c9d81eb32f11d8;
        private RadioButton c3e6d90e6a20c88d356080cda8cd43dc2;
        private Label c5831f99f648b6311117e5e0147fc66f5;
        private Button c48fc126e932a6181e7643752bfec239d;
        private TextBox c36a30f87111809fc13bb619b5ebde68b;
        private Button btnLoadSource;
        private CheckBox cbOffices;
        private Button btnCancel;
        private Label textStopImag;
        private ProgressBar pbarImport;
        private Label c6fafb9872fffc3a3ad281addaf2e05d7;
        private Label c76ce0492fed0bfc7ed1738c98cf2b4e8;
        private TextBox ca56451a33cef7e67a4cd8d721b11baf7;
        private Button cb4d1b5a8a1f116da90aad62d3289519f;
        private CheckBox c3939bc2febe8ec9296140e3ee1749615;
        private CheckBox ccd0015f803a63f23c0338071a66b9f62;
        private CheckBox c4d3dd133789879b7483f71fe52ae7d9c;
        private CheckBox cbc2bfbf38d4f7235f9509ca278a69351;
        private CheckBox cbSelectOpenAdMode;
        private ComboBox cmbOutputFormat;
        private ComboBox cmbSplitSize;
        private ComboBox cbDocType;
        private Button btnSubmit;
        private Button btnStop;
        private Button BtnViewLogs;
        private Button btnOpenLog;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabelLogMsgRB;
        private PictureBox pcbLogo;
        private TextBox c3e4c0b6427cfa2b137af2564eca76c1a;
        private CheckBox c0e47dde7b734bbdf709295125bf26913;
        private CheckBox c806d5967fc8dee505d364d897b5326d5;
        private CheckBox ce07b53e56fe21513dfd8dcfb831e8157;
        private Button btnMappingFile;
        private TextBox txtServer;
        private TextBox txtPort;
        private TextBox txtUser;
        private TextBox txtPassword;
        private CheckBox chkAllVersions;
        private CheckBox chkCreateLogFile;
        private DataGridView dgvPSTList;
        private ContextMenuStrip cmsPSTList;
        private ComboBox coBoImportpst;
        private Button btnBrowse;
        private CheckBox cbSelectOpenAdModeImport;
        private ComboBox cbImportDocType;
        private Button btnImport;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog c3a32d1d22baab2e4df88a805ae3c22f1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.c1d316d6be88dd9fa0ecebe7f15122759 = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem("File");
            this.settingsToolStripMenuItem = new ToolStripMenuItem("Settings");
            this.toolbarSettingsToolStripMenuItem = new ToolStripMenuItem("Toolbar settings");
            this.closeToolStripMenuItem = new ToolStripMenuItem("Close");
            this.c200dc2b7dda7a43f58b1459465cc63a8 = new TreeView();
            this.panelRight = new FlowLayoutPanel();
            this.groupBoxConversion = new GroupBox();
            this.panelConversion = new FlowLayoutPanel();
            this.groupBoxImport = new GroupBox();
            this.panelImport = new FlowLayoutPanel();
            this.cfab4407124c1d0d32a4abd2423ba07ee = new RadioButton();
            this.cfd602587b3ca55eca4c9d81eb32f11d8 = new TextBox();
            this.c3e6d90e6a20c88d356080cda8cd43dc2 = new RadioButton();
            this.c5831f99f648b6311117e5e0147fc66f5 = new Label();
            this.c48fc126e932a6181e7643752bfec239d = new Button();
            this.c36a30f87111809fc13bb619b5ebde68b = new TextBox();
            this.btnLoadSource = new Button();
            this.cbOffices = new CheckBox();
            this.btnCancel = new Button();
            this.textStopImag = new Label();
            this.pbarImport = new ProgressBar();
            this.c6fafb9872fffc3a3ad281addaf2e05d7 = new Label();
            this.c76ce0492fed0bfc7ed1738c98cf2b4e8 = new Label();
            this.ca56451a33cef7e67a4cd8d721b11baf7 = new TextBox();
            this.cb4d1b5a8a1f116da90aad62d3289519f = new Button();
            this.c3939bc2febe8ec9296140e3ee1749615 = new CheckBox();
            this.ccd0015f803a63f23c0338071a66b9f62 = new CheckBox();
            this.c4d3dd133789879b7483f71fe52ae7d9c = new CheckBox();
            this.cbc2bfbf38d4f7235f9509ca278a69351 = new CheckBox();
            this.cbSelectOpenAdMode = new CheckBox();
            this.cmbOutputFormat = new ComboBox();
            this.cmbSplitSize = new ComboBox();
            this.cbDocType = new ComboBox();
            this.btnSubmit = new Button();
            this.btnStop = new Button();
            this.BtnViewLogs = new Button();
            this.btnOpenLog = new Button();
            this.linkLabel1 = new LinkLabel();
            this.linkLabelLogMsgRB = new LinkLabel();
            this.pcbLogo = new PictureBox();
            this.c3e4c0b6427cfa2b137af2564eca76c1a = new TextBox();
            this.c0e47dde7b734bbdf709295125bf26913 = new CheckBox();
            this.c806d5967fc8dee505d364d897b5326d5 = new CheckBox();
            this.ce07b53e56fe21513dfd8dcfb831e8157 = new CheckBox();
            this.btnMappingFile = new Button();
            this.txtServer = new TextBox();
            this.txtPort = new TextBox();
            this.txtUser = new TextBox();
            this.txtPassword = new TextBox();
            this.chkAllVersions = new CheckBox();
            this.chkCreateLogFile = new CheckBox();
            this.dgvPSTList = new DataGridView();
            this.cmsPSTList = new ContextMenuStrip(this.c1d316d6be88dd9fa0ecebe7f15122759);
            this.coBoImportpst = new ComboBox();
            this.btnBrowse = new Button();
            this.cbSelectOpenAdModeImport = new CheckBox();
            this.cbImportDocType = new ComboBox();
            this.btnImport = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.c3a32d1d22baab2e4df88a805ae3c22f1 = new SaveFileDialog();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();

            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.settingsToolStripMenuItem, this.toolbarSettingsToolStripMenuItem, this.closeToolStripMenuItem });
            this.menuStrip1.Items.Add(this.fileToolStripMenuItem);
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            this.toolbarSettingsToolStripMenuItem.Click += new System.EventHandler(this.toolbarSettingsToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);

            this.c200dc2b7dda7a43f58b1459465cc63a8.CheckBoxes = true;
            this.c200dc2b7dda7a43f58b1459465cc63a8.Dock = DockStyle.Left;
            this.c200dc2b7dda7a43f58b1459465cc63a8.Width = 380;

            this.panelRight.Dock = DockStyle.Fill;
            this.panelRight.AutoScroll = true;
            this.panelRight.Controls.AddRange(new Control[] { this.groupBoxConversion, this.groupBoxImport });
            this.groupBoxConversion.Text = "Convert";
            this.groupBoxConversion.Size = new System.Drawing.Size(690, 530);
            this.groupBoxConversion.Controls.Add(this.panelConversion);
            this.groupBoxConversion.Enter += new System.EventHandler(this.groupBoxConversion_Enter);
            this.panelConversion.Dock = DockStyle.Fill;
            this.groupBoxImport.Text = "Import";
            this.groupBoxImport.Size = new System.Drawing.Size(690, 260);
            this.groupBoxImport.Controls.Add(this.panelImport);
            this.groupBoxImport.Enter += new System.EventHandler(this.groupBoxImport_Enter);
            this.panelImport.Dock = DockStyle.Fill;

            Setup(this.cfab4407124c1d0d32a4abd2423ba07ee, "Outlook data files in:", 170);
            this.cfab4407124c1d0d32a4abd2423ba07ee.CheckedChanged += new System.EventHandler(this.radSelectDir_CheckedChanged);
            Setup(this.cfd602587b3ca55eca4c9d81eb32f11d8, "", 480);
            Setup(this.c3e6d90e6a20c88d356080cda8cd43dc2, "Choose mail files", 170);
            this.c3e6d90e6a20c88d356080cda8cd43dc2.CheckedChanged += new System.EventHandler(this.radSelectSinglePST_CheckedChanged);
            Setup(this.c5831f99f648b6311117e5e0147fc66f5, "Files:", 50);
            Setup(this.c48fc126e932a6181e7643752bfec239d, "Browse...", 90);
            this.c48fc126e932a6181e7643752bfec239d.Click += new System.EventHandler(this.buttonLook_Click);
            Setup(this.c36a30f87111809fc13bb619b5ebde68b, "", 480);
            Setup(this.btnLoadSource, "Load folder", 100);
            this.btnLoadSource.Click += new System.EventHandler(this.btnLoadSource_Click);
            Setup(this.cbOffices, "Leave out system folders", 200);
            Setup(this.btnCancel, "Cancel loading", 120);
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnBrowseDesinationPST_Click);
            Setup(this.textStopImag, "Loading...", 80);
            this.textStopImag.Visible = false;
            Setup(this.pbarImport, "", 150);
            this.pbarImport.Style = ProgressBarStyle.Marquee;
            this.pbarImport.Visible = false;
            Setup(this.c6fafb9872fffc3a3ad281addaf2e05d7, "", 660);
            Setup(this.c76ce0492fed0bfc7ed1738c98cf2b4e8, "", 660);
            Setup(new Label(), "Output folder:", 100);
            Setup(this.ca56451a33cef7e67a4cd8d721b11baf7, "", 450);
            Setup(this.cb4d1b5a8a1f116da90aad62d3289519f, "Browse...", 90);
            Setup(this.c3939bc2febe8ec9296140e3ee1749615, "Save output beside the source", 250);
            this.c3939bc2febe8ec9296140e3ee1749615.CheckedChanged += new System.EventHandler(this.chkBodyOnly_CheckedChanged);
            Setup(this.ccd0015f803a63f23c0338071a66b9f62, "All sources into one folder", 250);
            Setup(this.c4d3dd133789879b7483f71fe52ae7d9c, "One PST file per source", 200);
            Setup(this.cbc2bfbf38d4f7235f9509ca278a69351, "One PST file per year", 200);
            Setup(this.cmbSplitSize, "", 150);
            this.cmbSplitSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSplitSize.Items.AddRange(new object[] { "Do not split", "Split at 2 GB", "Split at 5 GB", "Split at 10 GB", "Split at 20 GB" });
            this.cmbSplitSize.SelectedIndex = 0;
            Setup(this.c0e47dde7b734bbdf709295125bf26913, "Folders under the mailbox root", 250);
            Setup(this.c806d5967fc8dee505d364d897b5326d5, "Into the mailbox root itself", 220);
            Setup(this.ce07b53e56fe21513dfd8dcfb831e8157, "Map folders to mailboxes", 200);
            Setup(this.btnMappingFile, "Mapping file...", 110);
            this.btnMappingFile.Click += new System.EventHandler(this.btnMappingFile_Click);
            Setup(new Label(), "Server:", 50);
            Setup(this.txtServer, "", 250);
            Setup(new Label(), "Port:", 40);
            Setup(this.txtPort, "", 50);
            Setup(new Label(), "User:", 40);
            Setup(this.txtUser, "", 180);
            Setup(new Label(), "Password:", 70);
            Setup(this.txtPassword, "", 150);
            this.txtPassword.UseSystemPasswordChar = true;
            Setup(this.chkAllVersions, "All Domino versions", 160);
            Setup(this.chkCreateLogFile, "Create a log file", 150);
            Setup(this.cbSelectOpenAdMode, "Document type", 130);
            this.cbSelectOpenAdMode.CheckedChanged += new System.EventHandler(this.cbSelectOpenAdMode_CheckedChanged);
            Setup(this.cbDocType, "", 150);
            this.cbDocType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDocType.Items.AddRange(new object[] { "Mail", "Contacts", "Tasks" });
            this.cbDocType.Enabled = false;
            this.cbDocType.SelectedIndexChanged += new System.EventHandler(this.cbDocType_SelectedIndexChanged);
            Setup(new Label(), "Output:", 60);
            Setup(this.cmbOutputFormat, "", 250);
            this.cmbOutputFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (var choice in OutputChoices())
                this.cmbOutputFormat.Items.Add(choice.Key);
            this.cmbOutputFormat.SelectedIndex = 0;
            Setup(this.btnSubmit, "Convert", 90);
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            Setup(this.btnStop, "Stop", 90);
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            Setup(this.BtnViewLogs, "View Logs", 90);
            this.BtnViewLogs.Click += new System.EventHandler(this.BtnViewLogs_Click);
            Setup(this.btnOpenLog, "Open Log", 90);
            this.btnOpenLog.Click += new System.EventHandler(this.btnOpenLog_Click);
            Setup(this.linkLabel1, "Contact us", 90);
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            Setup(this.linkLabelLogMsgRB, "Licensing help", 100);
            this.linkLabelLogMsgRB.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelLogMsgRB_LinkClicked);
            Setup(this.pcbLogo, "", 32);
            this.pcbLogo.Click += new System.EventHandler(this.pcbLogo_Click);
            Setup(this.c3e4c0b6427cfa2b137af2564eca76c1a, "", 660);
            this.c3e4c0b6427cfa2b137af2564eca76c1a.Multiline = true;
            this.c3e4c0b6427cfa2b137af2564eca76c1a.ReadOnly = true;
            this.c3e4c0b6427cfa2b137af2564eca76c1a.ScrollBars = ScrollBars.Vertical;
            this.c3e4c0b6427cfa2b137af2564eca76c1a.Height = 80;

            this.panelImport.Controls.Add(this.dgvPSTList);
            this.dgvPSTList.Size = new System.Drawing.Size(660, 120);
            this.dgvPSTList.AllowUserToAddRows = false;
            this.dgvPSTList.Columns.Add("colNumber", "#");
            this.dgvPSTList.Columns.Add("colSource", "PST / folder");
            this.dgvPSTList.Columns.Add("colRemove", "Remove");
            this.dgvPSTList.Columns[1].Width = 400;
            this.dgvPSTList.CellClick += new DataGridViewCellEventHandler(this.dgvPSTList_CellClick);
            this.dgvPSTList.ContextMenuStrip = null;
            Setup(this.coBoImportpst, "", 150);
            this.coBoImportpst.DropDownStyle = ComboBoxStyle.DropDownList;
            this.coBoImportpst.Items.Add("Listed PSTs");
            this.coBoImportpst.SelectedIndex = 0;
            Setup(this.btnBrowse, "Browse...", 90);
            Setup(this.cbSelectOpenAdModeImport, "Document type", 130);
            this.cbSelectOpenAdModeImport.CheckedChanged += new System.EventHandler(this.cbSelectOpenAdModeImport_CheckedChanged);
            Setup(this.cbImportDocType, "", 150);
            this.cbImportDocType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbImportDocType.Items.AddRange(new object[] { "Mail", "Contacts", "Tasks" });
            this.cbImportDocType.Enabled = false;
            this.cbImportDocType.SelectedIndexChanged += new System.EventHandler(this.cbImportDocType_SelectedIndexChanged);
            Setup(this.btnImport, "Import", 90);
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);

            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.Filter = "Mail files|*.pst;*.ost;*.pstz;*.msg;*.eml;*.sbex|All files|*.*";
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.MiddleWare);

            this.ClientSize = new System.Drawing.Size(1100, 760);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.c200dc2b7dda7a43f58b1459465cc63a8);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "PST Converter Wizard";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.Shown += new System.EventHandler(this.MainWindow_Shown);
            this.FormClosing += new FormClosingEventHandler(this.MainWindow_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // Places a control in the group box being filled: the conversion one until the grid
        // starts the import one.
        private void Setup(Control control, string text, int width)
        {
            control.Text = text;
            control.Width = width;
            (this.panelImport.Controls.Count > 0 ? this.panelImport : this.panelConversion).Controls.Add(control);
        }
    }
}
