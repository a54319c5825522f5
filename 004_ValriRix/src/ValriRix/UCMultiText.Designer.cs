namespace ValriRix
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using GeneralLib.DesktopControls;

	public partial class UCMultiText : AttributeBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private CheckBox chkUpdate;
		private TextBox txtValue;
		private Label lblName;
		private PictureBox picHelp;
		private ToolTip toolTip;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkUpdate = new CheckBox();
			this.txtValue = new TextBox();
			this.lblName = new Label();
			this.picHelp = new PictureBox();
			this.toolTip = new ToolTip(this.components);
			((ISupportInitialize)this.picHelp).BeginInit();
			this.SuspendLayout();
			// 
			// chkUpdate
			// 
			this.chkUpdate.AutoSize = true;
			this.chkUpdate.Location = new Point(474, 8);
			this.chkUpdate.Name = "chkUpdate";
			this.chkUpdate.Size = new Size(15, 14);
			this.chkUpdate.TabIndex = 7;
			this.chkUpdate.UseVisualStyleBackColor = true;
			this.chkUpdate.CheckedChanged += new EventHandler(this.chkUpdate_CheckedChanged);
			// 
			// txtValue
			// 
			this.txtValue.Location = new Point(151, 6);
			this.txtValue.Multiline = true;
			this.txtValue.Name = "txtValue";
			this.txtValue.ReadOnly = true;
			this.txtValue.Size = new Size(317, 70);
			this.txtValue.TabIndex = 5;
			// 
			// lblName
			// 
			this.lblName.AutoEllipsis = true;
			this.lblName.Location = new Point(26, 9);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(119, 67);
			this.lblName.TabIndex = 4;
			this.lblName.Text = "Attribute";
			// 
			// picHelp
			// 
			this.picHelp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.Resources.help.png"));
			this.picHelp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.Resources.info.png"));
			this.picHelp.Location = new Point(3, 6);
			this.picHelp.Name = "picHelp";
			this.picHelp.Size = new Size(19, 20);
			this.picHelp.SizeMode = PictureBoxSizeMode.StretchImage;
			this.picHelp.TabIndex = 8;
			this.picHelp.TabStop = false;
			this.picHelp.Visible = false;
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ToolTipIcon = ToolTipIcon.Info;
			// 
			// UCMultiText
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.picHelp);
			this.Controls.Add(this.chkUpdate);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.lblName);
			this.Name = "UCMultiText";
			this.Size = new Size(499, 81);
			((ISupportInitialize)this.picHelp).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
