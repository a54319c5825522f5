using ServiceController;

namespace ServiceController
{
    public partial class Form1 : ValriRix.FormBase
    {
        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を変更しないでください。
        /// </summary>
        private void BuildLayout()
        {
            this.MainTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.ErrorTextBox = new System.Windows.Forms.TextBox();
            this.ConfigPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.localServiceRadio = new System.Windows.Forms.RadioButton();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.PortLabel = new System.Windows.Forms.Label();
            this.manualStartRadio = new System.Windows.Forms.RadioButton();
            this.ServiceToggleButton = new System.Windows.Forms.Button();
            this.UninstallButton = new System.Windows.Forms.Button();
            this.HostNameTextBox = new System.Windows.Forms.TextBox();
            this.DisplayNameTextBox = new System.Windows.Forms.TextBox();
            this.ServiceStatusTextBox = new System.Windows.Forms.TextBox();
            this.HostNameLabel = new System.Windows.Forms.Label();
            this.DisplayNameLabel = new System.Windows.Forms.Label();
            this.ServicePanel = new System.Windows.Forms.Panel();
            this.installButton = new System.Windows.Forms.Button();
            this.TcpPortLabel = new System.Windows.Forms.Label();
            this.TcpPortTextBox = new System.Windows.Forms.TextBox();
            this.displayNameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.ServiceStatusLabel = new System.Windows.Forms.Label();
            this.portLabel = new System.Windows.Forms.Label();
            this.SettingsPanel = new System.Windows.Forms.Panel();
            this.StartButton = new System.Windows.Forms.Button();
            this.StopButton = new System.Windows.Forms.Button();
            this.ErrorLabel = new System.Windows.Forms.Label();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.installWorker = new System.ComponentModel.BackgroundWorker();
            this.mainWorker = new System.ComponentModel.BackgroundWorker();
            this.statusWorker = new System.ComponentModel.BackgroundWorker();
            this.MainTabControl = new GeneralLib.FormUtil.ASNTabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.scopeTab = new System.Windows.Forms.TabPage();
            this.ScopeManagementForm = new FormNewScopeManagement();
            this.advancedTab = new System.Windows.Forms.TabPage();
            this.DatabaseConfigControl = new UCDBConfiguration();
            this.StepTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.startupPanel = new System.Windows.Forms.Panel();
            this.ConnectButton = new System.Windows.Forms.Button();
            this.CancelSettingsButton = new System.Windows.Forms.Button();
            this.ProgressPanel = new System.Windows.Forms.Panel();
            this.defaultThemeRadio = new System.Windows.Forms.RadioButton();
            this.ManualModeRadio = new System.Windows.Forms.RadioButton();
            this.GeneralModeRadio = new System.Windows.Forms.RadioButton();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.restartWorker = new System.ComponentModel.BackgroundWorker();
            this.removeWorker = new System.ComponentModel.BackgroundWorker();
            this.dependencyWorker = new System.ComponentModel.BackgroundWorker();
            this.MainTableLayout.SuspendLayout();
            this.leftPanel.SuspendLayout();
            this.ConfigPanel.SuspendLayout();
            this.ServicePanel.SuspendLayout();
            this.SettingsPanel.SuspendLayout();
            this.MainTabControl.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.scopeTab.SuspendLayout();
            this.advancedTab.SuspendLayout();
            this.StepTableLayout.SuspendLayout();
            this.startupPanel.SuspendLayout();
            this.ProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainTableLayout
            // 
            this.MainTableLayout.ColumnCount = 3;
            this.MainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.MainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 442F));
            this.MainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.MainTableLayout.Controls.Add(this.statusLabel, 1, 0);
            this.MainTableLayout.Controls.Add(this.leftPanel, 1, 1);
            this.MainTableLayout.Controls.Add(this.SettingsPanel, 1, 3);
            this.MainTableLayout.Controls.Add(this.ErrorLabel, 1, 2);
            this.MainTableLayout.Controls.Add(this.ProgressLabel, 1, 4);
            this.MainTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTableLayout.Location = new System.Drawing.Point(3, 3);
            this.MainTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.MainTableLayout.Name = "tableLayoutPanel1";
            this.MainTableLayout.RowCount = 5;
            this.MainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.MainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 304F));
            this.MainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.MainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 127F));
            this.MainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.MainTableLayout.Size = new System.Drawing.Size(535, 486);
            this.MainTableLayout.TabIndex = 0;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusLabel.Location = new System.Drawing.Point(46, 0);
            this.statusLabel.Margin = new System.Windows.Forms.Padding(0);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(442, 1);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.statusLabel.Visible = false;
            this.statusLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.ErrorTextBox);
            this.leftPanel.Controls.Add(this.ConfigPanel);
            this.leftPanel.Controls.Add(this.ServiceToggleButton);
            this.leftPanel.Controls.Add(this.UninstallButton);
            this.leftPanel.Controls.Add(this.HostNameTextBox);
            this.leftPanel.Controls.Add(this.DisplayNameTextBox);
            this.leftPanel.Controls.Add(this.ServiceStatusTextBox);
            this.leftPanel.Controls.Add(this.HostNameLabel);
            this.leftPanel.Controls.Add(this.DisplayNameLabel);
            this.leftPanel.Controls.Add(this.ServicePanel);
            this.leftPanel.Controls.Add(this.versionLabel);
            this.leftPanel.Controls.Add(this.passwordLabel);
            this.leftPanel.Controls.Add(this.ServiceStatusLabel);
            this.leftPanel.Controls.Add(this.portLabel);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftPanel.Location = new System.Drawing.Point(49, 3);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(436, 298);
            this.leftPanel.TabIndex = 1;
            // 
            // ErrorTextBox
            // 
            this.ErrorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ErrorTextBox.Location = new System.Drawing.Point(4, 3);
            this.ErrorTextBox.Multiline = true;
            this.ErrorTextBox.Name = "ErrorTextBox";
            this.ErrorTextBox.Size = new System.Drawing.Size(429, 36);
            this.ErrorTextBox.TabIndex = 22;
            // 
            // ConfigPanel
            // 
            this.ConfigPanel.Controls.Add(this.applyButton);
            this.ConfigPanel.Controls.Add(this.localServiceRadio);
            this.ConfigPanel.Controls.Add(this.PortTextBox);
            this.ConfigPanel.Controls.Add(this.PortLabel);
            this.ConfigPanel.Controls.Add(this.manualStartRadio);
            this.ConfigPanel.Location = new System.Drawing.Point(15, 179);
            this.ConfigPanel.Name = "ConfigPanel";
            this.ConfigPanel.Size = new System.Drawing.Size(396, 116);
            this.ConfigPanel.TabIndex = 12;
            // 
            // applyButton
            // 
            this.applyButton.Enabled = false;
            this.applyButton.Location = new System.Drawing.Point(271, 60);
            this.applyButton.Name = "applyButton";
            this.applyButton.Text = "Check port";
            this.applyButton.Size = new System.Drawing.Size(118, 23);
            this.applyButton.TabIndex = 12;
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.RefreshStatus);
            // 
            // localServiceRadio
            // 
            this.localServiceRadio.AutoSize = true;
            this.localServiceRadio.Checked = true;
            this.localServiceRadio.Location = new System.Drawing.Point(13, 19);
            this.localServiceRadio.Name = "localServiceRadio";
            this.localServiceRadio.Text = "Default port";
            this.localServiceRadio.Size = new System.Drawing.Size(100, 17);
            this.localServiceRadio.TabIndex = 7;
            this.localServiceRadio.TabStop = true;
            this.localServiceRadio.UseVisualStyleBackColor = true;
            this.localServiceRadio.CheckedChanged += new System.EventHandler(this.UpdateApplyState);
            // 
            // PortTextBox
            // 
            this.PortTextBox.Enabled = false;
            this.PortTextBox.Location = new System.Drawing.Point(138, 62);
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.Size = new System.Drawing.Size(127, 20);
            this.PortTextBox.TabIndex = 11;
            this.PortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleDigitKeyPress);
            // 
            // PortLabel
            // 
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(135, 93);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(35, 13);
            this.PortLabel.TabIndex = 6;
            // 
            // manualStartRadio
            // 
            this.manualStartRadio.AutoSize = true;
            this.manualStartRadio.Location = new System.Drawing.Point(13, 63);
            this.manualStartRadio.Name = "manualStartRadio";
            this.manualStartRadio.Text = "Custom port";
            this.manualStartRadio.Size = new System.Drawing.Size(108, 17);
            this.manualStartRadio.TabIndex = 8;
            this.manualStartRadio.UseVisualStyleBackColor = true;
            this.manualStartRadio.CheckedChanged += new System.EventHandler(this.UpdateManualState);
            // 
            // ServiceToggleButton
            // 
            this.ServiceToggleButton.Enabled = false;
            this.ServiceToggleButton.Location = new System.Drawing.Point(302, 140);
            this.ServiceToggleButton.Name = "btStop";
            this.ServiceToggleButton.Size = new System.Drawing.Size(75, 23);
            this.ServiceToggleButton.TabIndex = 21;
            this.ServiceToggleButton.Text = "停止";
            this.ServiceToggleButton.UseVisualStyleBackColor = true;
            this.ServiceToggleButton.Click += new System.EventHandler(this.RefreshServiceStatus);
            // 
            // UninstallButton
            // 
            this.UninstallButton.Enabled = false;
            this.UninstallButton.Location = new System.Drawing.Point(220, 140);
            this.UninstallButton.Name = "UninstallButton";
            this.UninstallButton.Text = "Refresh";
            this.UninstallButton.Size = new System.Drawing.Size(75, 23);
            this.UninstallButton.TabIndex = 20;
            this.UninstallButton.UseVisualStyleBackColor = true;
            this.UninstallButton.Click += new System.EventHandler(this.RefreshServiceState);
            // 
            // HostNameTextBox
            // 
            this.HostNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.HostNameTextBox.Enabled = false;
            this.HostNameTextBox.Location = new System.Drawing.Point(133, 142);
            this.HostNameTextBox.Name = "HostNameTextBox";
            this.HostNameTextBox.Size = new System.Drawing.Size(271, 13);
            this.HostNameTextBox.TabIndex = 19;
            this.HostNameTextBox.Visible = false;
            // 
            // DisplayNameTextBox
            // 
            this.DisplayNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DisplayNameTextBox.Enabled = false;
            this.DisplayNameTextBox.Location = new System.Drawing.Point(133, 88);
            this.DisplayNameTextBox.Name = "DisplayNameTextBox";
            this.DisplayNameTextBox.Size = new System.Drawing.Size(271, 13);
            this.DisplayNameTextBox.TabIndex = 18;
            this.DisplayNameTextBox.Visible = false;
            // 
            // ServiceStatusTextBox
            // 
            this.ServiceStatusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ServiceStatusTextBox.Enabled = false;
            this.ServiceStatusTextBox.Location = new System.Drawing.Point(133, 39);
            this.ServiceStatusTextBox.Name = "ServiceStatusTextBox";
            this.ServiceStatusTextBox.Size = new System.Drawing.Size(271, 13);
            this.ServiceStatusTextBox.TabIndex = 13;
            this.ServiceStatusTextBox.Visible = false;
            // 
            // HostNameLabel
            // 
            this.HostNameLabel.AutoSize = true;
            this.HostNameLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 8.25F, System.Drawing.FontStyle.Bold);
            this.HostNameLabel.Location = new System.Drawing.Point(130, 145);
            this.HostNameLabel.Name = "HostNameLabel";
            this.HostNameLabel.Size = new System.Drawing.Size(48, 13);
            this.HostNameLabel.TabIndex = 17;
            // 
            // DisplayNameLabel
            // 
            this.DisplayNameLabel.Location = new System.Drawing.Point(130, 91);
            this.DisplayNameLabel.Name = "DisplayNameLabel";
            this.DisplayNameLabel.Size = new System.Drawing.Size(291, 13);
            this.DisplayNameLabel.TabIndex = 15;
            // 
            // ServicePanel
            // 
            this.ServicePanel.Controls.Add(this.installButton);
            this.ServicePanel.Controls.Add(this.TcpPortLabel);
            this.ServicePanel.Controls.Add(this.TcpPortTextBox);
            this.ServicePanel.Controls.Add(this.displayNameLabel);
            this.ServicePanel.Location = new System.Drawing.Point(22, 188);
            this.ServicePanel.Name = "ServicePanel";
            this.ServicePanel.Size = new System.Drawing.Size(386, 69);
            this.ServicePanel.TabIndex = 13;
            this.ServicePanel.Visible = false;
            // 
            // installButton
            // 
            this.installButton.Location = new System.Drawing.Point(264, 7);
            this.installButton.Name = "installButton";
            this.installButton.Text = "Check port";
            this.installButton.Size = new System.Drawing.Size(118, 23);
            this.installButton.TabIndex = 13;
            this.installButton.UseVisualStyleBackColor = true;
            this.installButton.Click += new System.EventHandler(this.HandleInstallClick);
            // 
            // TcpPortLabel
            // 
            this.TcpPortLabel.AutoSize = true;
            this.TcpPortLabel.Location = new System.Drawing.Point(108, 46);
            this.TcpPortLabel.Name = "lbLeafServerURL";
            this.TcpPortLabel.Size = new System.Drawing.Size(35, 13);
            this.TcpPortLabel.TabIndex = 7;
            this.TcpPortLabel.Text = "LEAFサーバー用URL :";
            // 
            // TcpPortTextBox
            // 
            this.TcpPortTextBox.Location = new System.Drawing.Point(111, 9);
            this.TcpPortTextBox.Name = "TcpPortTextBox";
            this.TcpPortTextBox.Size = new System.Drawing.Size(147, 20);
            this.TcpPortTextBox.TabIndex = 6;
            this.TcpPortTextBox.TextChanged += new System.EventHandler(this.MarkChanged);
            this.TcpPortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleDigitKeyPress);
            // 
            // displayNameLabel
            // 
            this.displayNameLabel.AutoSize = true;
            this.displayNameLabel.Location = new System.Drawing.Point(6, 12);
            this.displayNameLabel.Name = "displayNameLabel";
            this.displayNameLabel.Text = "TCP Port";
            this.displayNameLabel.Size = new System.Drawing.Size(26, 13);
            this.displayNameLabel.TabIndex = 5;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new System.Drawing.Point(28, 145);
            this.versionLabel.Name = "lbInstallPath";
            this.versionLabel.Size = new System.Drawing.Size(37, 13);
            this.versionLabel.TabIndex = 4;
            this.versionLabel.Text = "インストール先      ：";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(28, 91);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Text = "Display name :";
            this.passwordLabel.Size = new System.Drawing.Size(70, 13);
            this.passwordLabel.TabIndex = 2;
            // 
            // ServiceStatusLabel
            // 
            this.ServiceStatusLabel.Location = new System.Drawing.Point(130, 42);
            this.ServiceStatusLabel.Name = "lbInstallPathValue";
            this.ServiceStatusLabel.Size = new System.Drawing.Size(291, 13);
            this.ServiceStatusLabel.TabIndex = 1;
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(28, 42);
            this.portLabel.Name = "lbStatus";
            this.portLabel.Size = new System.Drawing.Size(72, 13);
            this.portLabel.TabIndex = 0;
            this.portLabel.Text = "起動中     ：";
            // 
            // SettingsPanel
            // 
            this.SettingsPanel.Controls.Add(this.StartButton);
            this.SettingsPanel.Controls.Add(this.StopButton);
            this.SettingsPanel.Location = new System.Drawing.Point(49, 307);
            this.SettingsPanel.Name = "SettingsPanel";
            this.SettingsPanel.Size = new System.Drawing.Size(436, 110);
            this.SettingsPanel.TabIndex = 2;
            // 
            // StartButton
            // 
            this.StartButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.StartButton.Location = new System.Drawing.Point(325, 3);
            this.StartButton.Name = "StartButton";
            this.StartButton.Text = "Save";
            this.StartButton.Size = new System.Drawing.Size(75, 23);
            this.StartButton.TabIndex = 10;
            this.StartButton.UseVisualStyleBackColor = true;
            this.StartButton.Click += new System.EventHandler(this.HandleSaveClick);
            // 
            // StopButton
            // 
            this.StopButton.Location = new System.Drawing.Point(244, 3);
            this.StopButton.Name = "StopButton";
            this.StopButton.Text = "Install";
            this.StopButton.Size = new System.Drawing.Size(75, 23);
            this.StopButton.TabIndex = 9;
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.ShowProgress);
            // 
            // ErrorLabel
            // 
            this.ErrorLabel.AutoSize = true;
            this.ErrorLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ErrorLabel.Location = new System.Drawing.Point(46, 304);
            this.ErrorLabel.Margin = new System.Windows.Forms.Padding(0);
            this.ErrorLabel.Name = "ErrorLabel";
            this.ErrorLabel.Size = new System.Drawing.Size(442, 1);
            this.ErrorLabel.TabIndex = 3;
            this.ErrorLabel.Visible = false;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 8.25F, System.Drawing.FontStyle.Italic);
            this.ProgressLabel.Location = new System.Drawing.Point(49, 431);
            this.ProgressLabel.Name = "lbText";
            this.ProgressLabel.Size = new System.Drawing.Size(436, 55);
            this.ProgressLabel.TabIndex = 11;
            this.ProgressLabel.Text = "文字列を入力してください。（空白の場合、デフォルト名となります。）";
            this.ProgressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // installWorker
            // 
            this.installWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ShowInstallProgress);
            this.installWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnProgressClosed);
            // 
            // mainWorker
            // 
            this.mainWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.InstallInBackground);
            this.mainWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnSetupFinished);
            // 
            // statusWorker
            // 
            this.statusWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnWorkerStarted);
            this.statusWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnWorkerFinished);
            // 
            // MainTabControl
            // 
            this.MainTabControl.Controls.Add(this.generalTab);
            this.MainTabControl.Controls.Add(this.scopeTab);
            this.MainTabControl.Controls.Add(this.advancedTab);
            this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTabControl.HotTrack = true;
            this.MainTabControl.Location = new System.Drawing.Point(3, 3);
            this.MainTabControl.Name = "tabControl";
            this.MainTabControl.SelectedIndex = 0;
            this.MainTabControl.Size = new System.Drawing.Size(549, 519);
            this.MainTabControl.TabIndex = 1;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.MainTableLayout);
            this.generalTab.Location = new System.Drawing.Point(4, 23);
            this.generalTab.Name = "tabPage1";
            this.generalTab.Padding = new System.Windows.Forms.Padding(3);
            this.generalTab.Size = new System.Drawing.Size(541, 492);
            this.generalTab.TabIndex = 0;
            this.generalTab.Text = "共通";
            // 
            // scopeTab
            // 
            this.scopeTab.Controls.Add(this.ScopeManagementForm);
            this.scopeTab.Location = new System.Drawing.Point(4, 23);
            this.scopeTab.Name = "scopeTab";
            this.scopeTab.Text = "Scopes";
            this.scopeTab.Padding = new System.Windows.Forms.Padding(3);
            this.scopeTab.Size = new System.Drawing.Size(541, 492);
            this.scopeTab.TabIndex = 2;
            // 
            // ScopeManagementForm
            // 
            this.ScopeManagementForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScopeManagementForm.Location = new System.Drawing.Point(3, 3);
            this.ScopeManagementForm.Margin = new System.Windows.Forms.Padding(4, 7, 4, 7);
            this.ScopeManagementForm.Name = "newScopeManagement";
            this.ScopeManagementForm.Size = new System.Drawing.Size(535, 486);
            this.ScopeManagementForm.TabIndex = 0;
            // 
            // advancedTab
            // 
            this.advancedTab.Controls.Add(this.DatabaseConfigControl);
            this.advancedTab.Location = new System.Drawing.Point(4, 23);
            this.advancedTab.Name = "advancedTab";
            this.advancedTab.Text = "Database";
            this.advancedTab.Padding = new System.Windows.Forms.Padding(3);
            this.advancedTab.Size = new System.Drawing.Size(541, 492);
            this.advancedTab.TabIndex = 1;
            // 
            // DatabaseConfigControl
            // 
            this.DatabaseConfigControl.AutoScroll = true;
            this.DatabaseConfigControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DatabaseConfigControl.Font = new System.Drawing.Font("ＭＳ ゴシック", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DatabaseConfigControl.Location = new System.Drawing.Point(3, 3);
            this.DatabaseConfigControl.Margin = new System.Windows.Forms.Padding(0);
            this.DatabaseConfigControl.Name = "dbConfiguration";
            this.DatabaseConfigControl.Size = new System.Drawing.Size(535, 486);
            this.DatabaseConfigControl.TabIndex = 0;
            // 
            // StepTableLayout
            // 
            this.StepTableLayout.ColumnCount = 1;
            this.StepTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.StepTableLayout.Controls.Add(this.MainTabControl, 0, 3);
            this.StepTableLayout.Controls.Add(this.startupPanel, 0, 5);
            this.StepTableLayout.Controls.Add(this.ProgressPanel, 0, 1);
            this.StepTableLayout.Controls.Add(this.MessageLabel, 0, 2);
            this.StepTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StepTableLayout.Location = new System.Drawing.Point(0, 0);
            this.StepTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.StepTableLayout.Name = "StepTableLayout";
            this.StepTableLayout.RowCount = 6;
            this.StepTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.StepTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.StepTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.StepTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.StepTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.StepTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.StepTableLayout.Size = new System.Drawing.Size(555, 555);
            this.StepTableLayout.TabIndex = 2;
            // 
            // startupPanel
            // 
            this.startupPanel.Controls.Add(this.ConnectButton);
            this.startupPanel.Controls.Add(this.CancelSettingsButton);
            this.startupPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.startupPanel.Location = new System.Drawing.Point(303, 528);
            this.startupPanel.Name = "startupPanel";
            this.startupPanel.Size = new System.Drawing.Size(249, 24);
            this.startupPanel.TabIndex = 2;
            // 
            // ConnectButton
            // 
            this.ConnectButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.ConnectButton.Location = new System.Drawing.Point(99, 0);
            this.ConnectButton.Name = "btOK";
            this.ConnectButton.Size = new System.Drawing.Size(75, 24);
            this.ConnectButton.TabIndex = 1;
            this.ConnectButton.Text = "設定変更";
            this.ConnectButton.UseVisualStyleBackColor = true;
            this.ConnectButton.Click += new System.EventHandler(this.ConfirmRestart);
            // 
            // CancelSettingsButton
            // 
            this.CancelSettingsButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.CancelSettingsButton.Location = new System.Drawing.Point(174, 0);
            this.CancelSettingsButton.Name = "btCancel";
            this.CancelSettingsButton.Size = new System.Drawing.Size(75, 24);
            this.CancelSettingsButton.TabIndex = 0;
            this.CancelSettingsButton.Text = "キャンセル";
            this.CancelSettingsButton.UseVisualStyleBackColor = true;
            this.CancelSettingsButton.Visible = false;
            this.CancelSettingsButton.Click += new System.EventHandler(this.HandleLoad);
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Controls.Add(this.defaultThemeRadio);
            this.ProgressPanel.Controls.Add(this.ManualModeRadio);
            this.ProgressPanel.Controls.Add(this.GeneralModeRadio);
            this.ProgressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressPanel.Location = new System.Drawing.Point(0, 0);
            this.ProgressPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(555, 1);
            this.ProgressPanel.TabIndex = 3;
            this.ProgressPanel.Visible = false;
            // 
            // defaultThemeRadio
            // 
            this.defaultThemeRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.defaultThemeRadio.Enabled = false;
            this.defaultThemeRadio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.defaultThemeRadio.Location = new System.Drawing.Point(130, 0);
            this.defaultThemeRadio.Name = "defaultThemeRadio";
            this.defaultThemeRadio.Text = "Server settings";
            this.defaultThemeRadio.Size = new System.Drawing.Size(132, 30);
            this.defaultThemeRadio.TabIndex = 2;
            this.defaultThemeRadio.TabStop = true;
            this.defaultThemeRadio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.defaultThemeRadio.UseVisualStyleBackColor = false;
            // 
            // ManualModeRadio
            // 
            this.ManualModeRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.ManualModeRadio.Enabled = false;
            this.ManualModeRadio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ManualModeRadio.Location = new System.Drawing.Point(260, 0);
            this.ManualModeRadio.Name = "ManualModeRadio";
            this.ManualModeRadio.Text = "Scopes and database";
            this.ManualModeRadio.Size = new System.Drawing.Size(185, 30);
            this.ManualModeRadio.TabIndex = 1;
            this.ManualModeRadio.TabStop = true;
            this.ManualModeRadio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ManualModeRadio.UseVisualStyleBackColor = false;
            // 
            // GeneralModeRadio
            // 
            this.GeneralModeRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.GeneralModeRadio.Enabled = false;
            this.GeneralModeRadio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GeneralModeRadio.Location = new System.Drawing.Point(2, 0);
            this.GeneralModeRadio.Name = "GeneralModeRadio";
            this.GeneralModeRadio.Text = "Service";
            this.GeneralModeRadio.Size = new System.Drawing.Size(132, 30);
            this.GeneralModeRadio.TabIndex = 0;
            this.GeneralModeRadio.TabStop = true;
            this.GeneralModeRadio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.GeneralModeRadio.UseVisualStyleBackColor = false;
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MessageLabel.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold);
            this.MessageLabel.Location = new System.Drawing.Point(3, 0);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(549, 1);
            this.MessageLabel.TabIndex = 4;
            this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MessageLabel.Visible = false;
            // 
            // restartWorker
            // 
            this.restartWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunMainWork);
            this.restartWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.FinishProgress);
            // 
            // removeWorker
            // 
            this.removeWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunSecondaryWork);
            this.removeWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.CompleteLoad);
            // 
            // dependencyWorker
            // 
            this.dependencyWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunSharedWork);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 555);
            this.Controls.Add(this.StepTableLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "SolleVex.NetPM.Service.ServiceManager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmClose);
            this.Shown += new System.EventHandler(this.StartInstallWorker);
            this.MainTableLayout.ResumeLayout(false);
            this.MainTableLayout.PerformLayout();
            this.leftPanel.ResumeLayout(false);
            this.leftPanel.PerformLayout();
            this.ConfigPanel.ResumeLayout(false);
            this.ConfigPanel.PerformLayout();
            this.ServicePanel.ResumeLayout(false);
            this.ServicePanel.PerformLayout();
            this.SettingsPanel.ResumeLayout(false);
            this.MainTabControl.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.scopeTab.ResumeLayout(false);
            this.advancedTab.ResumeLayout(false);
            this.StepTableLayout.ResumeLayout(false);
            this.StepTableLayout.PerformLayout();
            this.startupPanel.ResumeLayout(false);
            this.ProgressPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
