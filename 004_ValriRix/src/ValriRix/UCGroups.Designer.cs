namespace ValriRix
{
    /// <summary>
    /// نمایش کارت مدیریت گروه های کاربر
    /// </summary>
    public partial class UCGroups
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnUnSelect = new System.Windows.Forms.Button();
            this.chkEditGroup = new System.Windows.Forms.CheckBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.lbGroups = new System.Windows.Forms.CheckedListBox();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.ToolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.lblHelpInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSelect
            // 
            this.btnSelect.Enabled = false;
            this.btnSelect.Location = new System.Drawing.Point(393, 9);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 14;
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnUnSelect
            // 
            this.btnUnSelect.Enabled = false;
            this.btnUnSelect.Location = new System.Drawing.Point(393, 38);
            this.btnUnSelect.Name = "btnUnSelect";
            this.btnUnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnUnSelect.TabIndex = 15;
            this.btnUnSelect.UseVisualStyleBackColor = true;
            this.btnUnSelect.Click += new System.EventHandler(this.btnUnSelect_Click);
            // 
            // chkEditGroup
            // 
            this.chkEditGroup.AutoSize = true;
            this.chkEditGroup.Location = new System.Drawing.Point(393, 67);
            this.chkEditGroup.Name = "chkEditGroup";
            this.chkEditGroup.Size = new System.Drawing.Size(15, 14);
            this.chkEditGroup.TabIndex = 13;
            this.chkEditGroup.UseVisualStyleBackColor = true;
            this.chkEditGroup.CheckedChanged += new System.EventHandler(this.chkEditGroup_CheckedChanged);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Location = new System.Drawing.Point(28, 9);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(46, 13);
            this.lblCaption.TabIndex = 10;
            this.lblCaption.Text = "gb_caption";
            // 
            // lbGroups
            // 
            this.lbGroups.Enabled = false;
            this.lbGroups.FormattingEnabled = true;
            this.lbGroups.Location = new System.Drawing.Point(151, 9);
            this.lbGroups.Name = "lbGroups";
            this.lbGroups.Size = new System.Drawing.Size(236, 109);
            this.lbGroups.TabIndex = 16;
            // 
            // pbHelp
            // 
            this.pbHelp.Image = global::ValriRix.Properties.Resources.Info;
            this.pbHelp.Location = new System.Drawing.Point(3, 6);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(19, 20);
            this.pbHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbHelp.TabIndex = 17;
            this.pbHelp.TabStop = false;
            this.pbHelp.Visible = false;
            // 
            // ToolTipInfo
            // 
            this.ToolTipInfo.IsBalloon = true;
            this.ToolTipInfo.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // lblHelpInfo
            // 
            this.lblHelpInfo.AutoSize = true;
            this.lblHelpInfo.Font = new System.Drawing.Font("Lucida Calligraphy", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelpInfo.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblHelpInfo.Location = new System.Drawing.Point(3, 131);
            this.lblHelpInfo.Name = "lblHelpInfo";
            this.lblHelpInfo.Size = new System.Drawing.Size(479, 26);
            this.lblHelpInfo.TabIndex = 33;
            this.lblHelpInfo.Text = "لطفا در صورتی که کاربر عضو گروهی نیست خط زیر را تغییر ندهید";
            // 
            // UCGroups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHelpInfo);
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.lbGroups);
            this.Controls.Add(this.btnUnSelect);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.chkEditGroup);
            this.Controls.Add(this.lblCaption);
            this.Name = "UCGroups";
            this.Size = new System.Drawing.Size(499, 168);
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnUnSelect;
        private System.Windows.Forms.CheckBox chkEditGroup;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.CheckedListBox lbGroups;
        private System.Windows.Forms.PictureBox pbHelp;
        private System.Windows.Forms.ToolTip ToolTipInfo;
        private System.Windows.Forms.Label lblHelpInfo;
    }
}
