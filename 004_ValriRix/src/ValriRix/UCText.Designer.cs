namespace ValriRix
{
#pragma warning disable CS0612
	partial class UCText
	{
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

		#region Codice generato da Progettazione componenti

		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			label1 = new global::System.Windows.Forms.Label();
			textBox1 = new global::System.Windows.Forms.TextBox();
			checkBox1 = new global::System.Windows.Forms.CheckBox();
			contextMenuStrip1 = new global::System.Windows.Forms.ContextMenuStrip( components );
			showValueAsDateTimeToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			pictureBox1 = new global::System.Windows.Forms.PictureBox();
			toolTip1 = new global::System.Windows.Forms.ToolTip( components );
			contextMenuStrip1.SuspendLayout();
			( ( global::System.ComponentModel.ISupportInitialize ) pictureBox1 ).BeginInit();
			SuspendLayout();
			// 
			// label1
			// 
			label1.AutoEllipsis = true;
			label1.AutoSize = false;
			label1.Location = new global::System.Drawing.Point( 26, 9 );
			label1.Name = "label1";
			label1.Size = new global::System.Drawing.Size( 119, 36 );
			label1.TabIndex = 0;
			label1.Text = "label1";
			// 
			// textBox1
			// 
			textBox1.Location = new global::System.Drawing.Point( 151, 6 );
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.Size = new global::System.Drawing.Size( 317, 20 );
			textBox1.TabIndex = 1;
			// 
			// checkBox1
			// 
			checkBox1.AutoSize = true;
			checkBox1.Location = new global::System.Drawing.Point( 474, 8 );
			checkBox1.Name = "checkBox1";
			checkBox1.Size = new global::System.Drawing.Size( 15, 14 );
			checkBox1.TabIndex = 3;
			checkBox1.UseVisualStyleBackColor = true;
			checkBox1.CheckedChanged += new global::System.EventHandler( checkBox1_CheckedChanged );
			// 
			// contextMenuStrip1
			// 
			contextMenuStrip1.Items.AddRange( new global::System.Windows.Forms.ToolStripItem[] {
            showValueAsDateTimeToolStripMenuItem} );
			contextMenuStrip1.Name = "contextMenuStrip1";
			contextMenuStrip1.Size = new global::System.Drawing.Size( 198, 26 );
			// 
			// showValueAsDateTimeToolStripMenuItem
			// 
			showValueAsDateTimeToolStripMenuItem.Name = "showValueAsDateTimeToolStripMenuItem";
			showValueAsDateTimeToolStripMenuItem.Size = new global::System.Drawing.Size( 197, 22 );
			showValueAsDateTimeToolStripMenuItem.Text = "Mostra come dat<a,e> e ora";
			// 
			// pictureBox1
			// 
			pictureBox1.Location = new global::System.Drawing.Point( 3, 6 );
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new global::System.Drawing.Size( 19, 20 );
			pictureBox1.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureBox1.TabIndex = 4;
			pictureBox1.TabStop = false;
			pictureBox1.Visible = false;
			// 
			// toolTip1
			// 
			toolTip1.IsBalloon = true;
			toolTip1.ToolTipIcon = global::System.Windows.Forms.ToolTipIcon.Info;
			// 
			// AttributeBase
			// 
			AutoScaleDimensions = new global::System.Drawing.SizeF( 6F, 13F );
			AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add( pictureBox1 );
			Controls.Add( textBox1 );
			Controls.Add( checkBox1 );
			Controls.Add( label1 );
			Name = "AttributeBase";
			Size = new global::System.Drawing.Size( 499, 46 );
			Paint += new global::System.Windows.Forms.PaintEventHandler( UCText_Paint );
			contextMenuStrip1.ResumeLayout( false );
			( ( global::System.ComponentModel.ISupportInitialize ) pictureBox1 ).EndInit();
			ResumeLayout( false );
			PerformLayout();
		}

#pragma warning restore CS0612
		#endregion
		private global::System.ComponentModel.IContainer components;
#pragma warning disable CS0612
		private global::System.Windows.Forms.Label label1;
		private global::System.Windows.Forms.TextBox textBox1;
		private global::System.Windows.Forms.CheckBox checkBox1;
		private global::System.Windows.Forms.PictureBox pictureBox1;
		private global::System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private global::System.Windows.Forms.ToolStripMenuItem showValueAsDateTimeToolStripMenuItem;
		private global::System.Windows.Forms.ToolTip toolTip1;
#pragma warning restore CS0612
	}
}
