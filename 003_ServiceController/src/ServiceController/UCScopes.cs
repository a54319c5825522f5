/*
 * A WinForms user control that reads the scopes from the saved domain settings file and shows them
 * in a grid where they can be added, edited or checked. On load, loadScopesWorker starts and a
 * progress dialog is shown; the worker runs LoadScopes back on the UI thread, and its completion
 * handler closes the dialog. The Edit column opens FormNewScopeManagement inside a borderless
 * FormBase dialog. The Status column starts checkScopeWorker, which rereads the settings, calls
 * ADCommonMethods.CheckScopeStatus and writes its text into the row's Message cell. Both workers
 * close the shared progressForm field, which each new run replaces.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using ADLibrary;
using ValriRix;
using GeneralLib;
using SelfServiceComman;

namespace ServiceController
{
    public class UCScopes : UserControl
    {
        private IContainer components = null;
        private ErrorProvider errorProvider;
        private TableLayoutPanel tableLayoutPanel;
        private Button btAdd;
        private DataGridView dgvScopes;
        private BackgroundWorker loadScopesWorker;
        private BackgroundWorker checkScopeWorker;
        private DataGridViewImageColumn colEditIcon;
        private DataGridViewImageColumn colEdit;
        private DataGridViewTextBoxColumn colDomainName;
        private DataGridViewTextBoxColumn colScopeName;
        private DataGridViewTextBoxColumn colScope;
        private DataGridViewTextBoxColumn colUsername;
        private DataGridViewTextBoxColumn colDomainControllers;
        private DataGridViewButtonColumn colCheck;
        private DataGridViewTextBoxColumn colMessage;
        /// <summary>
        /// Holds the progress dialog of the latest background run; each worker's completion handler
        /// closes whatever instance is stored here.
        /// </summary>
        private FormProgress progressForm = null;

        public UCScopes()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            errorProvider = new ErrorProvider(components);
            tableLayoutPanel = new TableLayoutPanel();
            btAdd = new Button();
            dgvScopes = new DataGridView();
            colEdit = new DataGridViewImageColumn();
            colDomainName = new DataGridViewTextBoxColumn();
            colScopeName = new DataGridViewTextBoxColumn();
            colScope = new DataGridViewTextBoxColumn();
            colUsername = new DataGridViewTextBoxColumn();
            colDomainControllers = new DataGridViewTextBoxColumn();
            colCheck = new DataGridViewButtonColumn();
            colMessage = new DataGridViewTextBoxColumn();
            loadScopesWorker = new BackgroundWorker();
            checkScopeWorker = new BackgroundWorker();
            colEditIcon = new DataGridViewImageColumn();
            ((ISupportInitialize)errorProvider).BeginInit();
            tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)dgvScopes).BeginInit();
            SuspendLayout();
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(btAdd, 0, 0);
            tableLayoutPanel.Controls.Add(dgvScopes, 0, 1);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Location = new Point(0, 0);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 2;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Size = new Size(629, 305);
            tableLayoutPanel.TabIndex = 0;
            // 
            // btAdd
            // 
            btAdd.Location = new Point(0, 3);
            btAdd.Margin = new Padding(0, 3, 3, 3);
            btAdd.Name = "btAdd";
            btAdd.Size = new Size(121, 23);
            btAdd.TabIndex = 0;
            btAdd.Text = "Add scope";
            btAdd.UseVisualStyleBackColor = true;
            btAdd.Click += new EventHandler(btAdd_Click);
            // 
            // dgvScopes
            // 
            dgvScopes.AllowUserToAddRows = false;
            dgvScopes.AllowUserToDeleteRows = false;
            dgvScopes.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvScopes.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            dgvScopes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvScopes.Columns.AddRange(new DataGridViewColumn[] { colEdit, colDomainName, colScopeName, colScope, colUsername, colDomainControllers, colCheck, colMessage });
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvScopes.DefaultCellStyle = defaultCellStyle;
            dgvScopes.Dock = DockStyle.Fill;
            dgvScopes.Location = new Point(3, 33);
            dgvScopes.Name = "dgvScopes";
            dgvScopes.ReadOnly = true;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvScopes.RowHeadersDefaultCellStyle = rowHeadersStyle;
            dgvScopes.RowHeadersVisible = false;
            dgvScopes.Size = new Size(623, 269);
            dgvScopes.TabIndex = 1;
            dgvScopes.CellClick += new DataGridViewCellEventHandler(dgvScopes_CellClick);
            // 
            // colEdit
            // 
            colEdit.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colEdit.FillWeight = 177.665F;
            colEdit.HeaderText = "Edit";
            colEdit.Image = ServiceController.Properties.Resources.edit;
            colEdit.Name = "Edit";
            colEdit.ReadOnly = true;
            colEdit.Width = 50;
            // 
            // colDomainName
            // 
            colDomainName.DataPropertyName = "DomainName";
            colDomainName.FillWeight = 87.05584F;
            colDomainName.HeaderText = "Domain";
            colDomainName.Name = "DomainName";
            colDomainName.ReadOnly = true;
            colDomainName.Width = 89;
            // 
            // colScopeName
            // 
            colScopeName.DataPropertyName = "ScopeName";
            colScopeName.HeaderText = "Scope name";
            colScopeName.Name = "ScopeName";
            colScopeName.ReadOnly = true;
            colScopeName.Width = 85;
            // 
            // colScope
            // 
            colScope.DataPropertyName = "Scope";
            colScope.FillWeight = 87.05584F;
            colScope.HeaderText = "Scope";
            colScope.Name = "Scope";
            colScope.ReadOnly = true;
            colScope.Width = 63;
            // 
            // colUsername
            // 
            colUsername.DataPropertyName = "Username";
            colUsername.FillWeight = 87.05584F;
            colUsername.HeaderText = "Username";
            colUsername.Name = "Username";
            colUsername.ReadOnly = true;
            colUsername.Width = 77;
            // 
            // colDomainControllers
            // 
            colDomainControllers.DataPropertyName = "DomainControllers";
            colDomainControllers.FillWeight = 87.05584F;
            colDomainControllers.HeaderText = "Domain controllers";
            colDomainControllers.Name = "DomainControllers";
            colDomainControllers.ReadOnly = true;
            colDomainControllers.Width = 109;
            // 
            // colCheck
            // 
            colCheck.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colCheck.FillWeight = 87.05584F;
            colCheck.HeaderText = "Status";
            colCheck.Name = "IsSelected";
            colCheck.ReadOnly = true;
            colCheck.Width = 100;
            // 
            // colMessage
            // 
            colMessage.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colMessage.DataPropertyName = "Message";
            colMessage.FillWeight = 87.05584F;
            colMessage.HeaderText = "Message";
            colMessage.Name = "Message";
            colMessage.ReadOnly = true;
            colMessage.Width = 62;
            // 
            // loadScopesWorker
            // 
            loadScopesWorker.DoWork += new DoWorkEventHandler(loadScopesWorker_DoWork);
            loadScopesWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loadScopesWorker_RunWorkerCompleted);
            // 
            // checkScopeWorker
            // 
            checkScopeWorker.DoWork += new DoWorkEventHandler(checkScopeWorker_DoWork);
            checkScopeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(checkScopeWorker_RunWorkerCompleted);
            // 
            // colEditIcon
            // 
            colEditIcon.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colEditIcon.FillWeight = 177.665F;
            colEditIcon.HeaderText = "";
            colEditIcon.Image = ServiceController.Properties.Resources.edit;
            colEditIcon.Name = "EditIcon";
            colEditIcon.Width = 40;
            // 
            // UCScopes
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(tableLayoutPanel);
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Margin = new Padding(0);
            Name = "UCScopes";
            Size = new Size(629, 305);
            Load += new EventHandler(UCScopes_Load);
            ((ISupportInitialize)errorProvider).EndInit();
            tableLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)dgvScopes).EndInit();
            ResumeLayout(false);
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            bool IsSelected;
            FormNewScopeManagement ScopeManagementSettings = new FormNewScopeManagement();
            ScopeManagementSettings.ShowHelp = false;
            Form FormWindowSettings = new FormBase();
            FormWindowSettings.Name = "FormNewScope";
            // Width comes from the editor control, but Height is then forced to 450, so only the
            // width follows the editor.
            FormWindowSettings.Size = ScopeManagementSettings.Size;
            FormWindowSettings.FormBorderStyle = FormBorderStyle.None;

            ScopeManagementSettings.Dock = DockStyle.Fill;
            FormWindowSettings.Height = 450;
            FormWindowSettings.Controls.Add(ScopeManagementSettings);
            ScopeManagementSettings.Show();
            FormWindowSettings.ShowInTaskbar = false;

            // The grid is reloaded only when the dialog returns OK, so a cancelled add leaves the
            // rows as they were.
            IsSelected = FormBase.ShowChildDialog(this.ParentForm, FormWindowSettings) == DialogResult.OK;
            if (!IsSelected)
                return;
            LoadScopes();
        }

        private void UCScopes_Load(object sender, EventArgs e)
        {
            // The worker is started before the dialog is shown, so its completion handler can
            // close the dialog once loading ends.
            progressForm = new FormProgress("Loadig scopes...", false);
            loadScopesWorker.RunWorkerAsync();
            FormBase.ShowChildDialog(this.ParentForm, progressForm);
        }

        private void loadScopesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // LoadScopes changes dgvScopes, so it is marshalled to the UI thread; the worker
            // thread only waits for it to finish.
            this.Invoke(new EventHandler((x, p) => { LoadScopes(); }));
        }

        private void LoadScopes()
        {
            // Clearing first makes a reload after an add or edit replace the rows instead of
            // appending duplicates.
            dgvScopes.Rows.Clear();
            DomainSettings ScopeManagementSettings = (DomainSettings)DomainSettings.ConvertStringToInstance(SSCommonMethods.LoadSettings(SelfServiceComman.SSCommanVariables.DomainSettingsFileName));

            foreach (ScopeManagement ScopeSetting in ScopeManagementSettings.Scopes)
            {
                // Values map by position to the eight grid columns: no image for Edit, "Check" as
                // the button text, an empty message. Controllers {"dc1","dc2"} display as "dc1,
                // dc2".
                dgvScopes.Rows.Add(null, ScopeSetting.DomainName, ScopeSetting.ScopeName, ScopeSetting.Scope, ScopeSetting.Username, string.Join(", ", ScopeSetting.DomainControllers), "Check", "");
            }
        }

        private void loadScopesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Close();
        }

        private void dgvScopes_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is a header click, which has no scope to act on.
            if (e.RowIndex == -1)
                return;
            // The settings are reread on every click, so edits and checks use the saved data, not
            // what the grid shows.
            DomainSettings ScopeManagementSettings = (DomainSettings)DomainSettings.ConvertStringToInstance(SSCommonMethods.LoadSettings(SelfServiceComman.SSCommanVariables.DomainSettingsFileName));
            string ScopeValue = dgvScopes.Rows[e.RowIndex].Cells[colScope.Name].Value.ToString();
            // Column indexes follow the AddRange order: 0 is the Edit image column and 6 is the
            // Status button column.
            if (e.ColumnIndex == 0)
            {
                // Matching ignores case, and Find returns the first match if two scopes share a
                // value.
                ScopeManagement ADDomainSetting = ScopeManagementSettings.Scopes.Find(x => x.Scope.Equals(ScopeValue, StringComparison.InvariantCultureIgnoreCase));
                if (ADDomainSetting == null)
                    return;
                bool IsSelected;
                FormNewScopeManagement ScopeEditor = new FormNewScopeManagement();
                ScopeEditor.ShowHelp = false;
                ScopeEditor.SetToUI(ADDomainSetting);
                Form FormWindowSettings = new FormBase();
                FormWindowSettings.Name = "FormNewScope";
                FormWindowSettings.Size = ScopeEditor.Size;
                FormWindowSettings.Height = 450;
                FormWindowSettings.FormBorderStyle = FormBorderStyle.None;

                ScopeEditor.Dock = DockStyle.Fill;
                ScopeEditor.HeaderText = string.Format("Scope settings - {0}", ScopeValue);
                FormWindowSettings.Controls.Add(ScopeEditor);
                FormWindowSettings.ShowInTaskbar = false;
                ScopeEditor.Show();
                IsSelected = FormBase.ShowChildDialog(this.ParentForm, FormWindowSettings) == DialogResult.OK;
                if (!IsSelected)
                    return;
                LoadScopes();
            }
            else if (e.ColumnIndex == 6)
            {
                progressForm = new FormProgress("Checking scope...", false);
                // The row index travels as the worker argument and is parsed back in LoadNew.
                checkScopeWorker.RunWorkerAsync(e.RowIndex);
                FormBase.ShowChildDialog(this.ParentForm, progressForm);
            }
        }

        private void checkScopeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            LoadNew(e);

        }

        private void LoadNew(DoWorkEventArgs e)
        {
            // Argument is the boxed row index passed to RunWorkerAsync; parsing its text yields
            // that int again.
            int RowIndex = int.Parse(e.Argument.ToString());
            string LocalAdmins = string.Empty;
            // This runs on the worker thread, so the grid cell is read through Invoke.
            string ScopeValue = (string)this.Invoke(new Func<string>(() => dgvScopes.Rows[RowIndex].Cells[colScope.Name].Value.ToString()));
            DomainSettings ScopeManagementSettings = (DomainSettings)DomainSettings.ConvertStringToInstance(SSCommonMethods.LoadSettings(SelfServiceComman.SSCommanVariables.DomainSettingsFileName));
            ScopeManagement ADDomainSetting = ScopeManagementSettings.Scopes.Find(x => x.Scope.Equals(ScopeValue, StringComparison.InvariantCultureIgnoreCase));
            // With no matching scope, the row is left unchanged and only the progress dialog
            // closes.
            if (ADDomainSetting == null)
                return;
            else if (!ADCommonMethods.CheckScopeStatus(ADDomainSetting, (ProgressDelegate)null, out LocalAdmins))
                this.Invoke(new EventHandler((x, p) => { dgvScopes.Rows[RowIndex].Cells["Message"].Value = LocalAdmins; }));
            else
                this.Invoke(new EventHandler((x, p) =>
                {
                    // On a successful check, the Status button cell's value is replaced with false
                    // and the message is still shown.
                    dgvScopes.Rows[RowIndex].Cells["IsSelected"].Value = false;
                    dgvScopes.Rows[RowIndex].Cells["Message"].Value = LocalAdmins;
                }));
        }

        private void checkScopeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs whether or not the check found the scope, so the progress dialog is always
            // dismissed.
            progressForm.Close();
        }
    }
}
