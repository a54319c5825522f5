/*
 * A WinForms user control for entering one directory scope: domain name, display name, scope,
 * account and password, and an ordered list of domain controllers. It writes that scope into the
 * shared domain settings file. Both background workers pass their real work back to the UI thread
 * through Invoke. Loading fills the fields from the local scope while a progress dialog is shown.
 * Saving runs UIValidation, then ValidateScopeStatus, then adds or updates the entry whose scope
 * text matches. The completion handlers close progressForm, and after a save they read
 * isScopeSaved to set the parent dialog's result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelfServiceComman;
using ValriRix;
using ADLibrary;
using GeneralLib;
namespace ServiceController
{
    /// <summary>
    /// UserControl to manage a new scope
    /// </summary>
    public class FormNewScopeManagement : UserControl
    {
        private IContainer components = null;
        private ErrorProvider ErrorProviderSSC;
        private ToolTip toolTip;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panelForm;
        private TextBox DomainName;
        private Button buttonAdd;
        private Label labelDomainName;
        private Button buttonUp;
        private PictureBox pictureScope;
        private ListBox DomainControllerAddress;
        private Label labelDomainController;
        private Button buttonRemove;
        private PictureBox pictureUserName;
        private TextBox Scope;
        private Label labelPassword;
        private Button buttonDown;
        private PictureBox picturePassword;
        private TextBox UserName;
        private Label labelUserName;
        private Button buttonSave;
        private PictureBox pictureDomainController;
        private TextBox Password;
        private Label labelScope;
        private Button buttonCancel;
        private PictureBox pictureDomainName;
        private TextBox textDomainController;
        private Panel buttonsPanel;
        private BackgroundWorker saveBackgroundWorker;
        private BackgroundWorker scopeBackgroundWorker;
        private Label labelHeader;
        private PictureBox pictureScopeName;
        private TextBox ScopeName;
        private Label labelScopeName;
        private Label labelHelp;
        /// <summary>
        /// Null until SetToUI or SaveScope assigns it. While it is null, UIValidation also rejects
        /// a scope name that already exists.
        /// </summary>
        private string currentScope;
        /// <summary>
        /// Set to true after a settings write succeeds. SaveScope returns it, and the save
        /// completion handler reads it.
        /// </summary>
        private bool isScopeSaved = false;
        /// <summary>
        /// Created just before each background run and closed by that worker's completion handler,
        /// so it must be non-null whenever SetProgressText runs.
        /// </summary>
        private FormProgress progressForm = null;

        /// <summary>
        /// Scope Management Form
        /// </summary>
        public FormNewScopeManagement()
        {
            InitializeComponent();
        }
        /// <summary>
        /// components owns the tooltip and the error provider, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// The outer table has rows 0 to 3: header, field panel, help line, buttons. HideFooter and
        /// ShowHelp collapse rows by these indexes, so reordering the rows here breaks them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormNewScopeManagement));
            this.toolTip = new ToolTip(this.components);
            this.pictureScopeName = new PictureBox();
            this.pictureScope = new PictureBox();
            this.pictureUserName = new PictureBox();
            this.picturePassword = new PictureBox();
            this.pictureDomainController = new PictureBox();
            this.pictureDomainName = new PictureBox();
            this.saveBackgroundWorker = new BackgroundWorker();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.labelHelp = new Label();
            this.panelForm = new Panel();
            this.ScopeName = new TextBox();
            this.labelScopeName = new Label();
            this.textDomainController = new TextBox();
            this.DomainName = new TextBox();
            this.buttonAdd = new Button();
            this.labelDomainName = new Label();
            this.buttonUp = new Button();
            this.DomainControllerAddress = new ListBox();
            this.labelDomainController = new Label();
            this.buttonRemove = new Button();
            this.Scope = new TextBox();
            this.labelPassword = new Label();
            this.buttonDown = new Button();
            this.UserName = new TextBox();
            this.labelUserName = new Label();
            this.Password = new TextBox();
            this.labelScope = new Label();
            this.buttonsPanel = new Panel();
            this.buttonCancel = new Button();
            this.buttonSave = new Button();
            this.labelHeader = new Label();
            this.ErrorProviderSSC = new ErrorProvider(this.components);
            this.scopeBackgroundWorker = new BackgroundWorker();
            ((ISupportInitialize)(this.pictureScopeName)).BeginInit();
            ((ISupportInitialize)(this.pictureScope)).BeginInit();
            ((ISupportInitialize)(this.pictureUserName)).BeginInit();
            ((ISupportInitialize)(this.picturePassword)).BeginInit();
            ((ISupportInitialize)(this.pictureDomainController)).BeginInit();
            ((ISupportInitialize)(this.pictureDomainName)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.panelForm.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((ISupportInitialize)(this.ErrorProviderSSC)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // pictureScopeName
            // 
            this.pictureScopeName.Image = ((Image)(resources.GetObject("pictureScopeName.Image")));
            this.pictureScopeName.Location = new Point(12, 50);
            this.pictureScopeName.Margin = new Padding(4, 3, 4, 3);
            this.pictureScopeName.Name = "pictureScopeName";
            this.pictureScopeName.Size = new Size(22, 16);
            this.pictureScopeName.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureScopeName.TabIndex = 32;
            this.pictureScopeName.TabStop = false;
            this.toolTip.SetToolTip(this.pictureScopeName, "Name under which the scope is listed");
            // 
            // pictureScope
            // 
            this.pictureScope.Image = ((Image)(resources.GetObject("pictureScope.Image")));
            this.pictureScope.Location = new Point(12, 87);
            this.pictureScope.Margin = new Padding(4, 3, 4, 3);
            this.pictureScope.Name = "pictureScope";
            this.pictureScope.Size = new Size(22, 16);
            this.pictureScope.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureScope.TabIndex = 29;
            this.pictureScope.TabStop = false;
            this.toolTip.SetToolTip(this.pictureScope, "Scope within the directory");
            // 
            // pictureUserName
            // 
            this.pictureUserName.Image = ((Image)(resources.GetObject("pictureUserName.Image")));
            this.pictureUserName.Location = new Point(12, 129);
            this.pictureUserName.Margin = new Padding(4, 3, 4, 3);
            this.pictureUserName.Name = "pictureUserName";
            this.pictureUserName.Size = new Size(22, 19);
            this.pictureUserName.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureUserName.TabIndex = 28;
            this.pictureUserName.TabStop = false;
            this.toolTip.SetToolTip(this.pictureUserName, "Account used to connect to the domain");
            // 
            // picturePassword
            // 
            this.picturePassword.Image = ((Image)(resources.GetObject("picturePassword.Image")));
            this.picturePassword.Location = new Point(12, 169);
            this.picturePassword.Margin = new Padding(4, 3, 4, 3);
            this.picturePassword.Name = "picturePassword";
            this.picturePassword.Size = new Size(22, 16);
            this.picturePassword.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picturePassword.TabIndex = 27;
            this.picturePassword.TabStop = false;
            this.toolTip.SetToolTip(this.picturePassword, "Password of the account");
            // 
            // pictureDomainController
            // 
            this.pictureDomainController.Image = ((Image)(resources.GetObject("pictureDomainController.Image")));
            this.pictureDomainController.Location = new Point(12, 207);
            this.pictureDomainController.Margin = new Padding(4, 3, 4, 3);
            this.pictureDomainController.Name = "pictureDomainController";
            this.pictureDomainController.Size = new Size(22, 16);
            this.pictureDomainController.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureDomainController.TabIndex = 26;
            this.pictureDomainController.TabStop = false;
            this.toolTip.SetToolTip(this.pictureDomainController, "Domain controllers to contact, in order of preference");
            // 
            // pictureDomainName
            // 
            this.pictureDomainName.Image = ((Image)(resources.GetObject("pictureDomainName.Image")));
            this.pictureDomainName.Location = new Point(12, 13);
            this.pictureDomainName.Margin = new Padding(4, 3, 4, 3);
            this.pictureDomainName.Name = "pictureDomainName";
            this.pictureDomainName.Size = new Size(22, 16);
            this.pictureDomainName.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureDomainName.TabIndex = 25;
            this.pictureDomainName.TabStop = false;
            this.toolTip.SetToolTip(this.pictureDomainName, "Name of the domain");
            // 
            // saveBackgroundWorker
            // 
            this.saveBackgroundWorker.WorkerReportsProgress = true;
            this.saveBackgroundWorker.WorkerSupportsCancellation = true;
            this.saveBackgroundWorker.DoWork += new DoWorkEventHandler(this.saveBackgroundWorker_DoWork);
            this.saveBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.saveBackgroundWorker_RunWorkerCompleted);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.labelHelp, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.panelForm, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.buttonsPanel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.labelHeader, 0, 0);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Margin = new Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new Size(541, 422);
            this.tableLayoutPanel.TabIndex = 31;
            // 
            // labelHelp
            // 
            this.labelHelp.AutoSize = true;
            this.labelHelp.Dock = DockStyle.Fill;
            this.labelHelp.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic);
            this.labelHelp.ForeColor = Color.SlateGray;
            this.labelHelp.Location = new Point(3, 373);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new Size(535, 20);
            this.labelHelp.TabIndex = 4;
            this.labelHelp.Text = "Move the mouse over an icon to see help";
            this.labelHelp.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelForm
            // 
            this.panelForm.Controls.Add(this.pictureScopeName);
            this.panelForm.Controls.Add(this.ScopeName);
            this.panelForm.Controls.Add(this.labelScopeName);
            this.panelForm.Controls.Add(this.textDomainController);
            this.panelForm.Controls.Add(this.DomainName);
            this.panelForm.Controls.Add(this.buttonAdd);
            this.panelForm.Controls.Add(this.labelDomainName);
            this.panelForm.Controls.Add(this.buttonUp);
            this.panelForm.Controls.Add(this.pictureScope);
            this.panelForm.Controls.Add(this.DomainControllerAddress);
            this.panelForm.Controls.Add(this.labelDomainController);
            this.panelForm.Controls.Add(this.buttonRemove);
            this.panelForm.Controls.Add(this.pictureUserName);
            this.panelForm.Controls.Add(this.Scope);
            this.panelForm.Controls.Add(this.labelPassword);
            this.panelForm.Controls.Add(this.buttonDown);
            this.panelForm.Controls.Add(this.picturePassword);
            this.panelForm.Controls.Add(this.UserName);
            this.panelForm.Controls.Add(this.labelUserName);
            this.panelForm.Controls.Add(this.pictureDomainController);
            this.panelForm.Controls.Add(this.Password);
            this.panelForm.Controls.Add(this.labelScope);
            this.panelForm.Controls.Add(this.pictureDomainName);
            this.panelForm.Dock = DockStyle.Fill;
            this.panelForm.Location = new Point(0, 20);
            this.panelForm.Margin = new Padding(0);
            this.panelForm.Name = "panelForm";
            this.panelForm.Size = new Size(541, 353);
            this.panelForm.TabIndex = 0;
            // 
            // ScopeName
            // 
            this.ScopeName.Location = new Point(206, 50);
            this.ScopeName.Margin = new Padding(4, 3, 4, 3);
            this.ScopeName.Name = "ScopeName";
            this.ScopeName.Size = new Size(242, 20);
            this.ScopeName.TabIndex = 30;
            // 
            // labelScopeName
            // 
            this.labelScopeName.AutoSize = true;
            this.labelScopeName.Location = new Point(34, 54);
            this.labelScopeName.Margin = new Padding(4, 0, 4, 0);
            this.labelScopeName.Name = "labelScopeName";
            this.labelScopeName.Size = new Size(67, 13);
            this.labelScopeName.TabIndex = 31;
            this.labelScopeName.Text = "Scope Name";
            // 
            // textDomainController
            // 
            this.textDomainController.Location = new Point(206, 205);
            this.textDomainController.Margin = new Padding(4, 3, 4, 3);
            this.textDomainController.Name = "textDomainController";
            this.textDomainController.Size = new Size(242, 20);
            this.textDomainController.TabIndex = 5;
            this.textDomainController.KeyPress += new KeyPressEventHandler(this.TextName_KeyPress);
            // 
            // DomainName
            // 
            this.DomainName.Location = new Point(206, 13);
            this.DomainName.Margin = new Padding(4, 3, 4, 3);
            this.DomainName.Name = "DomainName";
            this.DomainName.Size = new Size(242, 20);
            this.DomainName.TabIndex = 1;
            this.DomainName.TextChanged += new EventHandler(this.DomainName_TextChanged);
            this.DomainName.KeyDown += new KeyEventHandler(this.DomainName_KeyDown);
            this.DomainName.KeyPress += new KeyPressEventHandler(this.TextName_KeyPress);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new Point(456, 205);
            this.buttonAdd.Margin = new Padding(4, 3, 4, 3);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(76, 23);
            this.buttonAdd.TabIndex = 6;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // labelDomainName
            // 
            this.labelDomainName.AutoSize = true;
            this.labelDomainName.Location = new Point(34, 16);
            this.labelDomainName.Margin = new Padding(4, 0, 4, 0);
            this.labelDomainName.Name = "labelDomainName";
            this.labelDomainName.Size = new Size(72, 13);
            this.labelDomainName.TabIndex = 0;
            this.labelDomainName.Text = "Domain Name";
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new Point(456, 240);
            this.buttonUp.Margin = new Padding(4, 3, 4, 3);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new Size(76, 23);
            this.buttonUp.TabIndex = 15;
            this.buttonUp.Text = "Up";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new EventHandler(this.buttonUp_Click);
            // 
            // DomainControllerAddress
            // 
            this.DomainControllerAddress.FormattingEnabled = true;
            this.DomainControllerAddress.Location = new Point(206, 240);
            this.DomainControllerAddress.Margin = new Padding(4, 3, 4, 3);
            this.DomainControllerAddress.Name = "DomainControllerAddress";
            this.DomainControllerAddress.Size = new Size(242, 108);
            this.DomainControllerAddress.TabIndex = 13;
            // 
            // labelDomainController
            // 
            this.labelDomainController.AutoSize = true;
            this.labelDomainController.Location = new Point(34, 210);
            this.labelDomainController.Margin = new Padding(4, 0, 4, 0);
            this.labelDomainController.Name = "labelDomainController";
            this.labelDomainController.Size = new Size(148, 13);
            this.labelDomainController.TabIndex = 2;
            this.labelDomainController.Text = "Domain Controller Addresses";
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new Point(456, 312);
            this.buttonRemove.Margin = new Padding(4, 3, 4, 3);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(76, 23);
            this.buttonRemove.TabIndex = 16;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // Scope
            // 
            this.Scope.Location = new Point(206, 87);
            this.Scope.Margin = new Padding(4, 3, 4, 3);
            this.Scope.Name = "Scope";
            this.Scope.Size = new Size(242, 20);
            this.Scope.TabIndex = 2;
            this.Scope.KeyPress += new KeyPressEventHandler(this.TextName_KeyPress);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(34, 172);
            this.labelPassword.Margin = new Padding(4, 0, 4, 0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(53, 13);
            this.labelPassword.TabIndex = 3;
            this.labelPassword.Text = "Password";
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new Point(456, 276);
            this.buttonDown.Margin = new Padding(4, 3, 4, 3);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new Size(76, 23);
            this.buttonDown.TabIndex = 17;
            this.buttonDown.Text = "Down";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new EventHandler(this.buttonDown_Click);
            // 
            // UserName
            // 
            this.UserName.Location = new Point(206, 129);
            this.UserName.Margin = new Padding(4, 3, 4, 3);
            this.UserName.Name = "UserName";
            this.UserName.Size = new Size(242, 20);
            this.UserName.TabIndex = 3;
            this.UserName.KeyPress += new KeyPressEventHandler(this.TextName_KeyPress);
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new Point(34, 129);
            this.labelUserName.Margin = new Padding(4, 0, 4, 0);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new Size(58, 13);
            this.labelUserName.TabIndex = 4;
            this.labelUserName.Text = "User Name";
            // 
            // Password
            // 
            this.Password.Location = new Point(206, 169);
            this.Password.Margin = new Padding(4, 3, 4, 3);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '*';
            this.Password.Size = new Size(242, 20);
            this.Password.TabIndex = 4;
            this.Password.KeyPress += new KeyPressEventHandler(this.TextName_KeyPress);
            // 
            // labelScope
            // 
            this.labelScope.AutoSize = true;
            this.labelScope.Location = new Point(34, 91);
            this.labelScope.Margin = new Padding(4, 0, 4, 0);
            this.labelScope.Name = "labelScope";
            this.labelScope.Size = new Size(38, 13);
            this.labelScope.TabIndex = 5;
            this.labelScope.Text = "Scope";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.buttonCancel);
            this.buttonsPanel.Controls.Add(this.buttonSave);
            this.buttonsPanel.Dock = DockStyle.Right;
            this.buttonsPanel.Location = new Point(237, 393);
            this.buttonsPanel.Margin = new Padding(0);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new Size(304, 29);
            this.buttonsPanel.TabIndex = 2;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(224, 3);
            this.buttonCancel.Margin = new Padding(4, 3, 4, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(76, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new Point(142, 3);
            this.buttonSave.Margin = new Padding(4, 3, 4, 3);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(76, 23);
            this.buttonSave.TabIndex = 7;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.Dock = DockStyle.Fill;
            this.labelHeader.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelHeader.Location = new Point(0, 0);
            this.labelHeader.Margin = new Padding(0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(541, 20);
            this.labelHeader.TabIndex = 3;
            this.labelHeader.Text = "New Scope";
            this.labelHeader.TextAlign = ContentAlignment.MiddleCenter;
            this.labelHeader.Paint += new PaintEventHandler(this.labelHeader_Paint);
            // 
            // ErrorProviderSSC
            // 
            this.ErrorProviderSSC.ContainerControl = this;
            // 
            // scopeBackgroundWorker
            // 
            this.scopeBackgroundWorker.DoWork += new DoWorkEventHandler(this.bgwAdd_DoWork);
            this.scopeBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgwAdd_RunWorkerCompleted);
            // 
            // FormNewScopeManagement
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new Padding(4, 7, 4, 7);
            this.Name = "FormNewScopeManagement";
            this.Size = new Size(541, 422);
            this.Load += new EventHandler(this.FormScopeManagement_Load);
            ((ISupportInitialize)(this.pictureScopeName)).EndInit();
            ((ISupportInitialize)(this.pictureScope)).EndInit();
            ((ISupportInitialize)(this.pictureUserName)).EndInit();
            ((ISupportInitialize)(this.picturePassword)).EndInit();
            ((ISupportInitialize)(this.pictureDomainController)).EndInit();
            ((ISupportInitialize)(this.pictureDomainName)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelForm.ResumeLayout(false);
            this.panelForm.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.ErrorProviderSSC)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Form Load
        /// </summary>
        /// <param name="sender">Form</param>
        /// <param name="e">Argument</param>
        private void FormScopeManagement_Load(object sender, EventArgs e)
        {
            // The header is visible unless HideFooter was set, so only a host that hid the footer
            // gets the local scope loaded automatically. The worker starts before the progress
            // dialog is shown, and bgwAdd_RunWorkerCompleted closes that dialog.
            if (!labelHeader.Visible)
            {
                progressForm = new FormProgress("Loading scope...", false);
                scopeBackgroundWorker.RunWorkerAsync();
                FormBase.ShowChildDialog(ParentForm, progressForm);
            }
        }
        private void LoadScope()
        {
            // ScopeName copies the domain name and UserName takes the current Windows account.
            // Domain controllers are appended, so anything already in the list stays.
            ScopeManagement scope = (ScopeManagement)ADCommonMethods.GetLocalScopeManagement();
            DomainName.Text = scope.DomainName;
            ScopeName.Text = scope.DomainName;
            Scope.Text = scope.Scope;
            UserName.Text = Environment.UserName;
            foreach (string key in scope.DomainControllers)
                DomainControllerAddress.Items.Add(key);
        }
        /// <summary>
        /// Grt ScopManagement Instance based on UI entries
        /// </summary>
        /// <returns>Scoopmanagement</returns>
        public ScopeManagement GetFromUI()
        {
            // Builds a new instance from the current field text. Domain controllers are copied in
            // list order, which is their order of preference.
            ScopeManagement scopeManagement = new ScopeManagement();
            scopeManagement.Scope = Scope.Text;
            scopeManagement.DomainName = DomainName.Text;
            scopeManagement.ScopeName = ScopeName.Text;
            foreach (var key in DomainControllerAddress.Items)
                scopeManagement.DomainControllers.Add(key.ToString());
            scopeManagement.Username = UserName.Text;
            scopeManagement.Password = Password.Text;
            return scopeManagement;
        }
        /// <summary>
        /// Set to UI
        /// </summary>
        /// <param name="scopeManagement">Scope</param>
        public void SetToUI(ScopeManagement scopeManagement)
        {
            // Recording the scope here turns off the duplicate-name check in UIValidation for this
            // edit. Controllers are appended to any items the list already holds.
            currentScope = scopeManagement.Scope;
            Scope.Text = scopeManagement.Scope;
            DomainName.Text = scopeManagement.DomainName;
            ScopeName.Text = scopeManagement.ScopeName;
            foreach (string key in scopeManagement.DomainControllers)
                DomainControllerAddress.Items.Add(key.ToString());
            UserName.Text = scopeManagement.Username;
            Password.Text = scopeManagement.Password;
        }
        /// <summary>
        /// Validate UI
        /// </summary>
        /// <returns>Validation successful</returns>
        public bool UIValidation()
        {
            // Every empty required field is marked first. Only the UserName branch returns with
            // those marks still showing, because each later check starts with Clear. Example:
            // UserName filled, DomainName and Password empty: the marks are wiped and only "Enter
            // the domain name." appears.
            Control[] objects = { DomainName, Scope, UserName, Password };
            foreach (Control control in objects.Where(o => string.IsNullOrEmpty(o.Text)))
                ErrorProviderSSC.SetError(control, "This field is required.");
            if (UserName.Text == "")
            {
                ErrorProviderSSC.SetError(UserName, "Enter the user name.");
                return false;
            }
            ErrorProviderSSC.Clear();
            if (DomainName.Text == "")
            {
                ErrorProviderSSC.SetError(DomainName, "Enter the domain name.");
                return false;
            }
            ErrorProviderSSC.Clear();
            if (ScopeName.Text == "")
            {
                ErrorProviderSSC.SetError(ScopeName, "Enter the scope name.");
                return false;
            }
            ErrorProviderSSC.Clear();
            if (Scope.Text == "")
            {
                ErrorProviderSSC.SetError(Scope, "Enter the scope.");
                return false;
            }
            ErrorProviderSSC.Clear();
            if (Password.Text == "")
            {
                ErrorProviderSSC.SetError(Password, "Enter the password.");
                return false;
            }
            ErrorProviderSSC.Clear();
            if (DomainControllerAddress.Items.Count == 0)
            {
                ErrorProviderSSC.SetError(DomainControllerAddress, "Add at least one domain controller.");
                return false;
            }
            ErrorProviderSSC.Clear();
            string message = string.Empty;
            // The lookup runs only for a new scope (currentScope null). Its message is ignored,
            // and the error is attached to the controller list.
            if (currentScope == null && CalneVan.ServiceHelperUtil.CheckScopeNameExist(ScopeName.Text, out message))
            {
                ErrorProviderSSC.SetError(DomainControllerAddress, "The scope already exists.");
                return false;
            }
            ErrorProviderSSC.Clear();
            return true;
        }
        /// <summary>
        /// Save Scope
        /// </summary>
        /// <param name="progress">Deletegate to show the progress</param>
        /// <param name="message">message - as to why the save failed</param>
        /// <returns>True or False</returns>
        public bool SaveScope(ProgressDelegate progress, out string message)
        {
            // Returns isScopeSaved. If validation or the status check fails, nothing is written
            // and the return is false unless an earlier save on this control succeeded.
            int index = -1;
            DomainSettings settings;
            message = string.Empty;
            if (UIValidation() && ValidateScopeStatus())
            {
                settings = (DomainSettings)DomainSettings.ConvertStringToInstance(SSCommonMethods.LoadSettings(SSCommanVariables.DomainSettingsFileName));
                // The match is case-insensitive, so a scope typed as "ou=sales" updates an
                // existing "OU=Sales" entry instead of adding a second one.
                index = settings.Scopes.FindIndex(i => i.Scope.Equals(Scope.Text, StringComparison.InvariantCultureIgnoreCase));
                // After this point currentScope is set, so later validations on this control skip
                // the duplicate-name check.
                currentScope = Scope.Text;
                if (index < 0)
                {
                    ScopeManagement current = GetFromUI();
                    settings.Scopes.Add(current);
                    if (progress != null)
                        progress(string.Format("Adding scope {0}...", currentScope));
                }
                else
                {
                    if (progress != null)
                        progress(string.Format("Updating scope {0}...", currentScope));
                    settings.Scopes[index].Scope = Scope.Text;
                    settings.Scopes[index].Username = UserName.Text;
                    settings.Scopes[index].ScopeName = ScopeName.Text;
                    settings.Scopes[index].Password = Password.Text;
                    settings.Scopes[index].DomainName = DomainName.Text;
                    // The saved controller list is replaced entirely, not merged, so controllers
                    // removed in the UI disappear from the settings.
                    settings.Scopes[index].DomainControllers.Clear();
                    foreach (var key in DomainControllerAddress.Items)
                    {
                        if (progress != null)
                            progress(string.Format("Adding domain controller {0}...", key));
                        settings.Scopes[index].DomainControllers.Add(key.ToString());
                    }
                    if (progress != null)
                        progress(string.Format("Saving settings of scope {0}...", currentScope));
                }
                // The default-settings copy and the autocomplete save run only after a successful
                // write. Each assigns message, so the caller sees the autocomplete result.
                if (SSCommonMethods.SaveSettings(settings.ConvertInstanceToString(), SSCommanVariables.DomainSettingsFileName))
                {
                    isScopeSaved = true;
                    CalneVan.ServiceHelperUtil.DoCopyDefaultSettingsToDomainFolder(Scope.Text, out message);
                    AutoCompletionContent.SaveContent(AutoContentApllication.NewScopeManagement.ToString(), this.Name, GetAutoCompleteControls(), out message);
                }
            }
            return isScopeSaved;
        }
        private bool ValidateScopeStatus()
        {
            // Reports a failure in a message box and returns false, which makes SaveScope stop
            // before loading settings.
            string message = null;
            if (!ADCommonMethods.CheckScopeStatus(GetFromUI(), null, out message))
            {
                System.Windows.Forms.MessageBox.Show(message, SSCommanVariables.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        private void SetProgressText(string text)
        {
            // Invoke runs the setter on the UI thread. When called from that thread, as SaveScope
            // is through the save worker, the setter runs directly.
            this.Invoke(new EventHandler((unused, args) => progressForm.SetProgressText = text));
        }
        /// <summary>
        /// To Hide Help footer
        /// </summary>
        public bool HideFooter
        {
            set
            {
                // The assigned value is ignored, so any assignment hides the header and buttons.
                // Hiding labelHeader also makes the Load handler fill the fields from the local
                // scope.
                buttonsPanel.Visible = false;
                labelHeader.Visible = false;
                tableLayoutPanel.RowStyles[0].Height = 0;
                tableLayoutPanel.RowStyles[3].Height = 0;
            }
        }
        /// <summary>
        /// Hide Help Labels
        /// </summary>
        public bool HideHelpLabels
        {
            set
            {
                // Only PictureBox children of panelForm are affected. These are the help icons
                // that carry tooltips.
                foreach (Control control in panelForm.Controls)
                    if (control is PictureBox)
                        control.Visible = !value;
            }
        }
        /// <summary>
        /// Defaults Select Scope Header
        /// </summary>
        public string HeaderText
        {
            set
            {
                labelHeader.Text = value;
            }
        }
        /// <summary>
        /// Shows the help line
        /// </summary>
        public bool ShowHelp
        {
            set
            {
                // Row 2 is collapsed whatever the value is, so setting true makes the label
                // visible in a zero-height row.
                labelHelp.Visible = value;
                tableLayoutPanel.RowStyles[2].Height = 0;
            }
        }
        private void TextName_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        #region Auto Completion
        private void AutoContentPrep()
        {
            // Reads the stored suggestions for this control's Name, keyed by each field's Name.
            // All five listed controls are TextBoxes, so the as cast yields a box. Fields with no
            // stored entry keep their current autocomplete settings.
            Dictionary<string, List<string>> dictionary = AutoCompletionContent.GetControlContent(AutoContentApllication.NewScopeManagement.ToString(), Name);
            List<Control> controls = new List<Control>();
            controls.Add(DomainName);
            controls.Add(Scope);
            controls.Add(ScopeName);
            controls.Add(UserName);
            controls.Add(textDomainController);
            foreach (Control control in controls)
            {
                if (dictionary.ContainsKey(control.Name))
                {
                    TextBox box = control as TextBox;
                    box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    box.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    AutoCompleteStringCollection col = new AutoCompleteStringCollection();
                    col.AddRange(dictionary[box.Name].ToArray());
                    box.AutoCompleteCustomSource = col;
                }
            }
        }
        private Dictionary<string, string> GetAutoCompleteControls()
        {
            // Records the non-empty text of each listed field under its control Name. Example: a
            // blank textDomainController is left out, so its stored suggestions are not replaced.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            List<Control> controls = new List<Control>() { DomainName, Scope, ScopeName, UserName, textDomainController };
            foreach (Control control in controls)
            {
                if (control.Text != "")
                    dictionary[control.Name] = control.Text;
                else if (control.Name == "DomainControllerAddress")
                {
                    List<string> values = new List<string>();
                    foreach (var key in DomainControllerAddress.Items)
                        values.Add(key.ToString());
                    dictionary[control.Name] = string.Join(", ", values);
                }
            }
            return dictionary;
        }
        #endregion

        /// <summary>
        /// Draws the header label through FormBase.PaintHeaderLabel.
        /// </summary>
        private void labelHeader_Paint(object sender, PaintEventArgs e)
        {
            FormBase.PaintHeaderLabel(sender, e);
        }

        #region Background odperations for Not Initialzed
        private void bgwAdd_DoWork(object sender, DoWorkEventArgs e)
        {
            // LoadScope touches controls, so it is invoked on the UI thread. The worker thread
            // waits until it finishes.
            this.Invoke(new System.EventHandler((unused, args) => LoadScope()));
        }

        private void bgwAdd_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closes the "Loading scope..." dialog opened in the Load handler.
            progressForm.Close();
        }

        private void saveBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // progress reports through SetProgressText. The save result is read later from
            // isScopeSaved, and the out message is discarded.
            ProgressDelegate progress = new ProgressDelegate(SetProgressText);
            string message = string.Empty;
            this.Invoke(new System.EventHandler((unused, args) => SaveScope(progress, out message)));
        }

        private void saveBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Close();
            // The dialog result is set only when the host form is named FormNewScope. Other hosts
            // stay open after a save.
            if (isScopeSaved && ParentForm != null && ParentForm.Name == "FormNewScope")
                ParentForm.DialogResult = DialogResult.OK;
        }
        #endregion

        #region Events
        private void DomainName_TextChanged(object sender, EventArgs e)
        {
            // Any scope name typed earlier is overwritten whenever the domain name changes.
            ScopeName.Text = DomainName.Text;
        }
        private void DomainName_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown fires before the key changes the text, so this copies the previous value;
            // TextChanged then copies the new one.
            ScopeName.Text = DomainName.Text;
        }
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Empty input is ignored, and duplicate addresses are accepted. Focus returns to the
            // entry box so the next address can be typed.
            if (textDomainController.Text != "")
            {
                DomainControllerAddress.Items.Add(textDomainController.Text);
                textDomainController.Text = "";
                textDomainController.Focus();
            }
        }
        private void buttonUp_Click(object sender, EventArgs e)
        {
            // Index 0 cannot move up. Example: the item at index 2 is removed and inserted at
            // index 1.
            if (DomainControllerAddress.SelectedItem != null && DomainControllerAddress.SelectedIndex > 0)
            {
                int index = DomainControllerAddress.SelectedIndex;
                object item = DomainControllerAddress.SelectedItem;
                DomainControllerAddress.Items.Remove(item);
                DomainControllerAddress.Items.Insert(index - 1, item);
            }
        }
        private void buttonDown_Click(object sender, EventArgs e)
        {
            // The last item cannot move down. Example: with 3 items, index 1 moves to 2, and index
            // 2 stays put.
            if (DomainControllerAddress.SelectedItem != null && DomainControllerAddress.SelectedIndex < DomainControllerAddress.Items.Count - 1)
            {
                int index = DomainControllerAddress.SelectedIndex;
                object item = DomainControllerAddress.SelectedItem;
                DomainControllerAddress.Items.Remove(item);
                DomainControllerAddress.Items.Insert(index + 1, item);
            }
        }
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Nothing happens when no item is selected.
            if (DomainControllerAddress.SelectedItem != null)
                DomainControllerAddress.Items.Remove(DomainControllerAddress.SelectedItem);
        }
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The IsBusy check stops a second click from starting an overlapping save.
            if (!saveBackgroundWorker.IsBusy)
            {
                saveBackgroundWorker.RunWorkerAsync();
                progressForm = new FormProgress("Saving scope...", false);
                FormBase.ShowChildDialog(ParentForm, progressForm);
            }
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Like the save completion handler, this acts only when the host form is named
            // FormNewScope.
            if (ParentForm != null && ParentForm.Name == "FormNewScope")
                ParentForm.DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
