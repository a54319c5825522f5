/*
 * A Windows Forms control that edits one home-folder attribute, either as a network share path or
 * as a drive letter plus a path. LoadAttribute fills the controls from the attribute's value and
 * keeps the attribute object in AttrPar. GetAttribute builds the value back from whichever radio
 * button is checked, and GetAttributeAsTemp writes that value into the kept object. The checkbox
 * both enables the input panel and decides whether an update is reported, so LoadAttribute must
 * run before the other overrides read AttrPar.
 */
namespace ValriRix
{
    using GeneralLib;
    using GeneralLib.DesktopControls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    public class UCProfileHomeFolder : AttributeBase
    {
        private IContainer components;
        private CheckBox ChbUseHome;
        private Label LbDesciption;
        private Panel panelHome;
        private TextBox TbPath;
        private ComboBox CbDiskLetters;
        private RadioButton RbLocal;
        private TextBox TbShare;
        private RadioButton RbUNC;
        private PictureBox pictureBox1;
        private ToolTip toolTip1;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChbUseHome_CheckedChanged(object c, EventArgs e) {
            // The panel starts disabled, so the share and local inputs stay unusable until the box
            // is ticked.
            this.panelHome.Enabled = this.ChbUseHome.Checked;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            this.components = new Container();
            this.ChbUseHome = new CheckBox();
            this.LbDesciption = new Label();
            this.panelHome = new Panel();
            this.TbPath = new TextBox();
            this.CbDiskLetters = new ComboBox();
            this.RbLocal = new RadioButton();
            this.TbShare = new TextBox();
            this.RbUNC = new RadioButton();
            this.pictureBox1 = new PictureBox();
            this.toolTip1 = new ToolTip(this.components);
            this.panelHome.SuspendLayout();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.ChbUseHome.AutoSize = true;
            this.ChbUseHome.Location = new System.Drawing.Point(0x1bf, 7);
            this.ChbUseHome.Name = "ChbUseHome";
            this.ChbUseHome.Size = new System.Drawing.Size(15, 14);
            this.ChbUseHome.TabIndex = 0x19;
            this.ChbUseHome.UseVisualStyleBackColor = true;
            this.ChbUseHome.CheckedChanged += new EventHandler(this.ChbUseHome_CheckedChanged);
            this.LbDesciption.AutoSize = true;
            this.LbDesciption.Location = new System.Drawing.Point(0x1a, 9);
            this.LbDesciption.Name = "LbDesciption";
            this.LbDesciption.Size = new System.Drawing.Size(0x2e, 13);
            this.LbDesciption.TabIndex = 0x17;
            this.LbDesciption.Text = "label1";
            this.panelHome.Controls.Add(this.TbPath);
            this.panelHome.Controls.Add(this.CbDiskLetters);
            this.panelHome.Controls.Add(this.RbLocal);
            this.panelHome.Controls.Add(this.TbShare);
            this.panelHome.Controls.Add(this.RbUNC);
            this.panelHome.Enabled = false;
            this.panelHome.Location = new System.Drawing.Point(0x97, 3);
            this.panelHome.Name = "panelHome";
            this.panelHome.Size = new System.Drawing.Size(0x125, 0x36);
            this.panelHome.TabIndex = 0x1a;
            this.TbPath.Location = new System.Drawing.Point(0x7d, 0x1c);
            this.TbPath.Name = "TbPath";
            this.TbPath.Size = new System.Drawing.Size(0xa5, 20);
            this.TbPath.TabIndex = 0x23;
            this.CbDiskLetters.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CbDiskLetters.FormattingEnabled = true;
            this.CbDiskLetters.Items.AddRange(new object[] { 
                "C:", "D:", "E:", "F:", "G:", "H:", "I:", "J:", "K:", "L:", "M:", "N:", "O:", "P:", 
                "Q:", "R:", "S:", "T:", "U:", "V:", "W:", "X:", "Y:", "Z:"
             });
            this.CbDiskLetters.Location = new System.Drawing.Point(0x51, 0x1c);
            this.CbDiskLetters.Name = "CbDiskLetters";
            this.CbDiskLetters.Size = new System.Drawing.Size(0x26, 0x15);
            this.CbDiskLetters.TabIndex = 0x22;
            this.RbLocal.AutoSize = true;
            this.RbLocal.Location = new System.Drawing.Point(0, 0x1d);
            this.RbLocal.Name = "RbLocal";
            this.RbLocal.Size = new System.Drawing.Size(0x41, 0x11);
            this.RbLocal.TabIndex = 0x21;
            this.RbLocal.TabStop = true;
            this.RbLocal.Text = "Локальный";
            this.RbLocal.UseVisualStyleBackColor = true;
            this.TbShare.Location = new System.Drawing.Point(0x51, 2);
            this.TbShare.Name = "TbShare";
            this.TbShare.Size = new System.Drawing.Size(0xd1, 20);
            this.TbShare.TabIndex = 0x20;
            this.RbUNC.AutoSize = true;
            this.RbUNC.Location = new System.Drawing.Point(0, 3);
            this.RbUNC.Name = "RbUNC";
            this.RbUNC.Size = new System.Drawing.Size(0x4b, 0x11);
            this.RbUNC.TabIndex = 0x1f;
            this.RbUNC.TabStop = true;
            this.RbUNC.Text = "Сетевой";
            this.RbUNC.UseVisualStyleBackColor = true;
            this.pictureBox1.Image = new System.Drawing.Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.GeneralLib.DesktopControls.WarningNoEdit.File.png"));
            this.pictureBox1.Location = new System.Drawing.Point(3, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(0x13, 20);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0x1b;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.panelHome);
            base.Controls.Add(this.ChbUseHome);
            base.Controls.Add(this.LbDesciption);
            base.Name = "UCProfileHomeFolder";
            base.Size = new System.Drawing.Size(0x1d7, 0x40);
            this.panelHome.ResumeLayout(false);
            this.panelHome.PerformLayout();
            ((ISupportInitialize) this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void LoadAttribute(ADPropertyParameters attr) {
            string[] parts;
            // The checkbox is private and starts unchecked, so hiding it for read-only attributes
            // keeps NeedUpdate false.
            this.ChbUseHome.Visible = attr.Editable;
            this.LbDesciption.Text = attr.DisplayName;
            this.pictureBox1.Visible = !string.IsNullOrWhiteSpace(attr.HelpInfo);
            this.toolTip1.SetToolTip(this.pictureBox1, attr.HelpInfo);
            if (attr.Value != null && !string.IsNullOrEmpty(attr.Value.ToString())) {
                // One part means a share path; two or more mean a drive letter, then a path. For
                // example, "H:\tusers\docs" selects H: with path "users\docs".
                parts = attr.Value.ToString().Split(new string[] { "\t" }, StringSplitOptions.None);
                if (parts.Length <= 1) {
                    this.RbUNC.Checked = true;
                    this.TbShare.Text = parts[0];
                } else {
                    this.RbLocal.Checked = true;
                    this.TbPath.Text = parts[1];
                    this.CbDiskLetters.SelectedItem = parts[0];
                }
            }
            this.AttrPar = attr;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override KeyValuePair<string, object> GetAttribute() {
            object homeFolder;
            if (this.RbUNC.Checked) {
                homeFolder = this.TbShare.Text;
            } else {
                homeFolder = string.Format("{0}\\{1}", this.CbDiskLetters.SelectedItem, this.TbPath.Text);
            }
            // An empty key signals no update; the value is built either way.
            return new KeyValuePair<string, object>(this.NeedUpdate() ? this.AttrPar.LdapName : string.Empty, homeFolder);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override ADPropertyParameters GetAttributeAsTemp() {
            // The stored parameters object itself is changed and returned.
            this.AttrPar.Value = this.GetAttribute().Value;
            return this.AttrPar;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool NeedUpdate() {
            return this.ChbUseHome.Checked;
        }
    }
}
