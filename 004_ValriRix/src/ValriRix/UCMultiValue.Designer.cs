namespace ValriRix
{
    partial class UCMultiValue
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnRemAttrb = new System.Windows.Forms.Button();
            this.btnAddAttrb = new System.Windows.Forms.Button();
            this.chkEditField = new System.Windows.Forms.CheckBox();
            this.lbDescription = new System.Windows.Forms.Label();
            this.txtEntry = new System.Windows.Forms.TextBox();
            this.lbAttributeList = new System.Windows.Forms.CheckedListBox();
            this.pbOptForHelp = new System.Windows.Forms.PictureBox();
            this.lbNote = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbOptForHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRemAttrb
            // 
            this.btnRemAttrb.Enabled = false;
            this.btnRemAttrb.Location = new System.Drawing.Point(385, 32);
            this.btnRemAttrb.Name = "btnRemAttrb";
            this.btnRemAttrb.Size = new System.Drawing.Size(83, 23);
            this.btnRemAttrb.TabIndex = 27;
            this.btnRemAttrb.Text = "Remove";
            this.btnRemAttrb.UseVisualStyleBackColor = true;
            this.btnRemAttrb.Click += new System.EventHandler(this.btnRemAttrb_Click);
            // 
            // btnAddAttrb
            // 
            this.btnAddAttrb.Enabled = false;
            this.btnAddAttrb.Location = new System.Drawing.Point(385, 3);
            this.btnAddAttrb.Name = "btnAddAttrb";
            this.btnAddAttrb.Size = new System.Drawing.Size(83, 23);
            this.btnAddAttrb.TabIndex = 26;
            this.btnAddAttrb.Text = "Add";
            this.btnAddAttrb.UseVisualStyleBackColor = true;
            this.btnAddAttrb.Click += new System.EventHandler(this.btnAddAttrb_Click);
            // 
            // chkEditField
            // 
            this.chkEditField.AutoSize = true;
            this.chkEditField.Location = new System.Drawing.Point(474, 8);
            this.chkEditField.Name = "chkEditField";
            this.chkEditField.Size = new System.Drawing.Size(15, 14);
            this.chkEditField.TabIndex = 25;
            this.chkEditField.UseVisualStyleBackColor = true;
            this.chkEditField.CheckedChanged += new System.EventHandler(this.chkEditField_CheckedChanged);
            // 
            // lbDescription
            // 
            this.lbDescription.AutoEllipsis = true;
            this.lbDescription.Location = new System.Drawing.Point(26, 9);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(119, 115);
            this.lbDescription.TabIndex = 23;
            this.lbDescription.Text = "Description";
            // 
            // txtEntry
            // 
            this.txtEntry.Location = new System.Drawing.Point(151, 5);
            this.txtEntry.Name = "txtEntry";
            this.txtEntry.Size = new System.Drawing.Size(228, 20);
            this.txtEntry.TabIndex = 29;
            // 
            // lbAttributeList
            // 
            this.lbAttributeList.FormattingEnabled = true;
            this.lbAttributeList.Location = new System.Drawing.Point(151, 31);
            this.lbAttributeList.Name = "lbAttributeList";
            this.lbAttributeList.Size = new System.Drawing.Size(228, 109);
            this.lbAttributeList.TabIndex = 30;
            // 
            // pbOptForHelp
            // 
            this.pbOptForHelp.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.Images.Help.png"));
            this.pbOptForHelp.Location = new System.Drawing.Point(3, 6);
            this.pbOptForHelp.Name = "pbOptForHelp";
            this.pbOptForHelp.Size = new System.Drawing.Size(19, 20);
            this.pbOptForHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOptForHelp.TabIndex = 31;
            this.pbOptForHelp.TabStop = false;
            this.pbOptForHelp.Visible = false;
            // 
            // lbNote
            // 
            this.lbNote.AutoSize = true;
            this.lbNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbNote.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lbNote.Location = new System.Drawing.Point(3, 149);
            this.lbNote.Name = "lbNote";
            this.lbNote.Size = new System.Drawing.Size(479, 26);
            this.lbNote.TabIndex = 32;
            this.lbNote.Text = "Note";
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // UCMultiValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbNote);
            this.Controls.Add(this.pbOptForHelp);
            this.Controls.Add(this.lbAttributeList);
            this.Controls.Add(this.txtEntry);
            this.Controls.Add(this.btnRemAttrb);
            this.Controls.Add(this.btnAddAttrb);
            this.Controls.Add(this.chkEditField);
            this.Controls.Add(this.lbDescription);
            this.Name = "UCMultiValue";
            this.Size = new System.Drawing.Size(499, 179);
            ((System.ComponentModel.ISupportInitialize)(this.pbOptForHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnRemAttrb;
        private System.Windows.Forms.Button btnAddAttrb;
        private System.Windows.Forms.CheckBox chkEditField;
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.TextBox txtEntry;
        private System.Windows.Forms.CheckedListBox lbAttributeList;
        private System.Windows.Forms.PictureBox pbOptForHelp;
        private System.Windows.Forms.Label lbNote;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
