namespace ServiceController
{
    partial class UCDBConfiguration
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlDataBaseConfiguration;
        private System.Windows.Forms.TableLayoutPanel tlpDataBaseConfiguration;
        private System.Windows.Forms.Panel pnl_ExistingDB;
        private System.Windows.Forms.TextBox txtDataBaseFileName;
        private ValriRix.BELLARIAComboBox cmbSqlInstance;
        private System.Windows.Forms.Label lblSqlInstanceDesc;
        private System.Windows.Forms.Label lblSqlInstance;
        private System.Windows.Forms.Panel pnl_NewDB;
        private System.Windows.Forms.TextBox txtDatabaseSizeinMB;
        private System.Windows.Forms.Label lblAuditDBSize;
        private System.Windows.Forms.Button btnNEXT;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btn_TestDB;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Panel pnlDBFilename;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label lblDBFileName;
        private System.Windows.Forms.RadioButton rdbtnCreateDB;
        private System.Windows.Forms.RadioButton rdbtnExistingDB;
        private System.Windows.Forms.Label lblRequired;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code 

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDBConfiguration));
            this.pnlDataBaseConfiguration = new System.Windows.Forms.Panel();
            this.tlpDataBaseConfiguration = new System.Windows.Forms.TableLayoutPanel();
            this.pnl_ExistingDB = new System.Windows.Forms.Panel();
            this.rdbtnCreateDB = new System.Windows.Forms.RadioButton();
            this.rdbtnExistingDB = new System.Windows.Forms.RadioButton();
            this.pnl_NewDB = new System.Windows.Forms.Panel();
            this.btn_TestDB = new System.Windows.Forms.Button();
            this.btnNEXT = new System.Windows.Forms.Button();
            this.txtDatabaseSizeinMB = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblAuditDBSize = new System.Windows.Forms.Label();
            this.pnlDBFilename = new System.Windows.Forms.Panel();
            this.txtDataBaseFileName = new System.Windows.Forms.TextBox();
            this.lblSqlInstanceDesc = new System.Windows.Forms.Label();
            this.lblSqlInstance = new System.Windows.Forms.Label();
            this.lblDBFileName = new System.Windows.Forms.Label();
            this.lblRequired = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.cmbSqlInstance = new ValriRix.BELLARIAComboBox();
            this.pnlDataBaseConfiguration.SuspendLayout();
            this.tlpDataBaseConfiguration.SuspendLayout();
            this.pnl_ExistingDB.SuspendLayout();
            this.pnl_NewDB.SuspendLayout();
            this.pnlDBFilename.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDataBaseConfiguration
            // 
            this.pnlDataBaseConfiguration.Controls.Add(this.tlpDataBaseConfiguration);
            this.pnlDataBaseConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDataBaseConfiguration.Location = new System.Drawing.Point(0, 0);
            this.pnlDataBaseConfiguration.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDataBaseConfiguration.Name = "pnlDataBaseConfiguration";
            this.pnlDataBaseConfiguration.Size = new System.Drawing.Size(662, 413);
            this.pnlDataBaseConfiguration.TabIndex = 2;
            // 
            // tlpDataBaseConfiguration
            // 
            this.tlpDataBaseConfiguration.ColumnCount = 3;
            this.tlpDataBaseConfiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDataBaseConfiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 561F));
            this.tlpDataBaseConfiguration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDataBaseConfiguration.Controls.Add(this.pnl_ExistingDB, 1, 2);
            this.tlpDataBaseConfiguration.Controls.Add(this.lblDBFileName, 1, 3);
            this.tlpDataBaseConfiguration.Controls.Add(this.lblRequired, 1, 0);
            this.tlpDataBaseConfiguration.Controls.Add(this.lblDescription, 1, 4);
            this.tlpDataBaseConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDataBaseConfiguration.Location = new System.Drawing.Point(0, 0);
            this.tlpDataBaseConfiguration.Margin = new System.Windows.Forms.Padding(0);
            this.tlpDataBaseConfiguration.Name = "tlpDataBaseConfiguration";
            this.tlpDataBaseConfiguration.RowCount = 5;
            this.tlpDataBaseConfiguration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tlpDataBaseConfiguration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tlpDataBaseConfiguration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 230F));
            this.tlpDataBaseConfiguration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tlpDataBaseConfiguration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tlpDataBaseConfiguration.Size = new System.Drawing.Size(662, 413);
            this.tlpDataBaseConfiguration.TabIndex = 6;
            // 
            // pnl_ExistingDB
            // 
            this.pnl_ExistingDB.Controls.Add(this.rdbtnCreateDB);
            this.pnl_ExistingDB.Controls.Add(this.rdbtnExistingDB);
            this.pnl_ExistingDB.Controls.Add(this.pnl_NewDB);
            this.pnl_ExistingDB.Controls.Add(this.pnlDBFilename);
            this.pnl_ExistingDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_ExistingDB.Location = new System.Drawing.Point(53, 52);
            this.pnl_ExistingDB.Name = "pnl_ExistingDB";
            this.pnl_ExistingDB.Size = new System.Drawing.Size(555, 224);
            this.pnl_ExistingDB.TabIndex = 5;
            // 
            // rdbtnCreateDB
            // 
            this.rdbtnCreateDB.AutoSize = true;
            this.rdbtnCreateDB.Location = new System.Drawing.Point(315, 23);
            this.rdbtnCreateDB.Name = "rdbtnCreateDB";
            this.rdbtnCreateDB.Size = new System.Drawing.Size(199, 17);
            this.rdbtnCreateDB.TabIndex = 11;
            this.rdbtnCreateDB.Text = "Create new database on this instance";
            this.rdbtnCreateDB.UseVisualStyleBackColor = true;
            this.rdbtnCreateDB.CheckedChanged += new System.EventHandler(this.rdbtnCreateDB_CheckedChanged);
            // 
            // rdbtnExistingDB
            // 
            this.rdbtnExistingDB.AutoSize = true;
            this.rdbtnExistingDB.Checked = true;
            this.rdbtnExistingDB.Location = new System.Drawing.Point(14, 23);
            this.rdbtnExistingDB.Name = "rdbtnExistingDB";
            this.rdbtnExistingDB.Size = new System.Drawing.Size(255, 17);
            this.rdbtnExistingDB.TabIndex = 10;
            this.rdbtnExistingDB.TabStop = true;
            this.rdbtnExistingDB.Text = "Use an Existing database on a different instance";
            this.rdbtnExistingDB.UseVisualStyleBackColor = true;
            this.rdbtnExistingDB.CheckedChanged += new System.EventHandler(this.rdbtnExistingDB_CheckedChanged);
            // 
            // pnl_NewDB
            // 
            this.pnl_NewDB.Controls.Add(this.btn_TestDB);
            this.pnl_NewDB.Controls.Add(this.btnNEXT);
            this.pnl_NewDB.Controls.Add(this.txtDatabaseSizeinMB);
            this.pnl_NewDB.Controls.Add(this.btnCancel);
            this.pnl_NewDB.Controls.Add(this.lblAuditDBSize);
            this.pnl_NewDB.Enabled = false;
            this.pnl_NewDB.Location = new System.Drawing.Point(69, 141);
            this.pnl_NewDB.Name = "pnl_NewDB";
            this.pnl_NewDB.Size = new System.Drawing.Size(422, 70);
            this.pnl_NewDB.TabIndex = 8;
            // 
            // btn_TestDB
            // 
            this.btn_TestDB.Location = new System.Drawing.Point(134, 38);
            this.btn_TestDB.Name = "btn_TestDB";
            this.btn_TestDB.Size = new System.Drawing.Size(104, 23);
            this.btn_TestDB.TabIndex = 8;
            this.btn_TestDB.Text = "Test";
            this.btn_TestDB.UseVisualStyleBackColor = true;
            this.btn_TestDB.Click += new System.EventHandler(this.btn_TestDB_Click);
            // 
            // btnNEXT
            // 
            this.btnNEXT.Location = new System.Drawing.Point(244, 38);
            this.btnNEXT.Name = "btnNEXT";
            this.btnNEXT.Size = new System.Drawing.Size(75, 23);
            this.btnNEXT.TabIndex = 1;
            this.btnNEXT.Text = "&NEXT";
            this.btnNEXT.UseVisualStyleBackColor = true;
            this.btnNEXT.Click += new System.EventHandler(this.btnNEXT_Click);
            // 
            // txtDatabaseSizeinMB
            // 
            this.txtDatabaseSizeinMB.Enabled = false;
            this.txtDatabaseSizeinMB.Location = new System.Drawing.Point(114, 3);
            this.txtDatabaseSizeinMB.Name = "txtDatabaseSizeinMB";
            this.txtDatabaseSizeinMB.Size = new System.Drawing.Size(286, 20);
            this.txtDatabaseSizeinMB.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(325, 38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblAuditDBSize
            // 
            this.lblAuditDBSize.AutoSize = true;
            this.lblAuditDBSize.Location = new System.Drawing.Point(8, 6);
            this.lblAuditDBSize.Name = "lblAuditDBSize";
            this.lblAuditDBSize.Size = new System.Drawing.Size(77, 13);
            this.lblAuditDBSize.TabIndex = 6;
            this.lblAuditDBSize.Text = "Size in MB";
            // 
            // pnlDBFilename
            // 
            this.pnlDBFilename.Controls.Add(this.txtDataBaseFileName);
            this.pnlDBFilename.Controls.Add(this.lblSqlInstanceDesc);
            this.pnlDBFilename.Controls.Add(this.lblSqlInstance);
            this.pnlDBFilename.Controls.Add(this.cmbSqlInstance);
            this.pnlDBFilename.Enabled = false;
            this.pnlDBFilename.Location = new System.Drawing.Point(69, 59);
            this.pnlDBFilename.Name = "pnlDBFilename";
            this.pnlDBFilename.Size = new System.Drawing.Size(422, 85);
            this.pnlDBFilename.TabIndex = 9;
            // 
            // txtDataBaseFileName
            // 
            this.txtDataBaseFileName.Location = new System.Drawing.Point(114, 47);
            this.txtDataBaseFileName.Name = "txtDataBaseFileName";
            this.txtDataBaseFileName.Size = new System.Drawing.Size(286, 20);
            this.txtDataBaseFileName.TabIndex = 3;
            this.txtDataBaseFileName.TextChanged += new System.EventHandler(this.dbControl_TextChanged);
            // 
            // lblSqlInstanceDesc
            // 
            this.lblSqlInstanceDesc.AutoSize = true;
            this.lblSqlInstanceDesc.Location = new System.Drawing.Point(8, 50);
            this.lblSqlInstanceDesc.Name = "lblSqlInstanceDesc";
            this.lblSqlInstanceDesc.Size = new System.Drawing.Size(84, 13);
            this.lblSqlInstanceDesc.TabIndex = 1;
            this.lblSqlInstanceDesc.Text = "DB Filename";
            // 
            // lblSqlInstance
            // 
            this.lblSqlInstance.AutoSize = true;
            this.lblSqlInstance.Location = new System.Drawing.Point(8, 6);
            this.lblSqlInstance.Name = "lblSqlInstance";
            this.lblSqlInstance.Size = new System.Drawing.Size(100, 13);
            this.lblSqlInstance.TabIndex = 0;
            this.lblSqlInstance.Text = "SQL Server Instance";
            // 
            // lblDBFileName
            // 
            this.lblDBFileName.AutoSize = true;
            this.lblDBFileName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDBFileName.Location = new System.Drawing.Point(53, 279);
            this.lblDBFileName.Name = "lblDBFileName";
            this.lblDBFileName.Size = new System.Drawing.Size(555, 17);
            this.lblDBFileName.TabIndex = 7;
            this.lblDBFileName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRequired
            // 
            this.lblRequired.AutoSize = true;
            this.lblRequired.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRequired.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRequired.ForeColor = System.Drawing.Color.Red;
            this.lblRequired.Location = new System.Drawing.Point(53, 0);
            this.lblRequired.Name = "lblRequired";
            this.lblRequired.Size = new System.Drawing.Size(555, 49);
            this.lblRequired.TabIndex = 8;
            this.lblRequired.Text = "** Required";
            this.lblRequired.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRequired.Visible = false;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.ForeColor = System.Drawing.Color.SlateGray;
            this.lblDescription.Location = new System.Drawing.Point(53, 296);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Padding = new System.Windows.Forms.Padding(15, 0, 20, 0);
            this.lblDescription.Size = new System.Drawing.Size(555, 117);
            this.lblDescription.TabIndex = 9;
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // cmbSqlInstance
            // 
            this.cmbSqlInstance.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbSqlInstance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSqlInstance.FormattingEnabled = true;
            this.cmbSqlInstance.Location = new System.Drawing.Point(114, 3);
            this.cmbSqlInstance.Name = "cmbSqlInstance";
            this.cmbSqlInstance.Size = new System.Drawing.Size(286, 21);
            this.cmbSqlInstance.TabIndex = 2;
            this.cmbSqlInstance.SelectedIndexChanged += new System.EventHandler(this.cmbSqlInstance_SelectedIndexChanged);
            // 
            // UCDBConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlDataBaseConfiguration);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCDBConfiguration";
            this.Size = new System.Drawing.Size(662, 413);
            this.Load += new System.EventHandler(this.UCDBConfiguration_Load);
            this.pnlDataBaseConfiguration.ResumeLayout(false);
            this.tlpDataBaseConfiguration.ResumeLayout(false);
            this.tlpDataBaseConfiguration.PerformLayout();
            this.pnl_ExistingDB.ResumeLayout(false);
            this.pnl_ExistingDB.PerformLayout();
            this.pnl_NewDB.ResumeLayout(false);
            this.pnl_NewDB.PerformLayout();
            this.pnlDBFilename.ResumeLayout(false);
            this.pnlDBFilename.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
