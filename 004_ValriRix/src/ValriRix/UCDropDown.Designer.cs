namespace ValriRix
{
    partial class UCDropDown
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
                checkBox = new System.Windows.Forms.CheckBox();
                labelHelp = new System.Windows.Forms.Label();
                labelTitle = new System.Windows.Forms.Label();
                comboBox = new System.Windows.Forms.ComboBox();
                this.SuspendLayout();
                // 
                // checkBox
                // 
                checkBox.AutoSize = true;
                checkBox.Location = new System.Drawing.Point(6, 28);
                checkBox.Name = "checkBox";
                checkBox.Size = new System.Drawing.Size(44, 17);
                checkBox.TabIndex = 7;
                checkBox.Text = "checkBox";
                checkBox.UseVisualStyleBackColor = true;
                checkBox.CheckedChanged += new System.EventHandler(checkBox_CheckedChanged);
                // 
                // label1
                // 
                labelHelp.AutoSize = true;
                labelHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                labelHelp.ForeColor = System.Drawing.Color.RoyalBlue;
                labelHelp.Location = new System.Drawing.Point(148, 29);
                labelHelp.Name = "label1";
                labelHelp.Size = new System.Drawing.Size(164, 13);
                labelHelp.TabIndex = 6;
                labelHelp.Text = "Help shows above your title.";
                // 
                // labelTitle
                // 
                labelTitle.AutoSize = true;
                labelTitle.Location = new System.Drawing.Point(3, 9);
                labelTitle.Name = "labelTitle";
                labelTitle.Size = new System.Drawing.Size(46, 13);
                labelTitle.TabIndex = 4;
                labelTitle.Text = "labelTitle";
                // 
                // comboBox1
                // 
                comboBox.Enabled = false;
                comboBox.FormattingEnabled = true;
                comboBox.Location = new System.Drawing.Point(151, 6);
                comboBox.Name = "comboBox1";
                comboBox.Size = new System.Drawing.Size(317, 21);
                comboBox.TabIndex = 8;
                // 
                // DefaultAttribute
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(comboBox);
                this.Controls.Add(checkBox);
                this.Controls.Add(labelHelp);
                this.Controls.Add(labelTitle);
                this.Name = "DefaultAttribute";
                this.Size = new System.Drawing.Size(471, 48);
                this.ResumeLayout(false);
                this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBox;
        private System.Windows.Forms.Label labelHelp;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.ComboBox comboBox;
    }
}
