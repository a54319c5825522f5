/*
 * A user control for viewing and editing one attribute whose value is picked from user objects.
 * LoadAttribute fills the labels, help icon, tooltip and read-only text box, and keeps the
 * parameters in AttrPar, so it must run before GetAttribute or GetAttributeAsTemp. The Select and
 * Clear buttons follow the update checkbox, so the value only changes while that box is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GeneralLib.DesktopControls;

namespace ValriRix
{
    public class UCUser : AttributeBase
    {
        private System.ComponentModel.IContainer components = null;
        #region Declarations
        private CheckBox cbxNeedUpdate;
        private Label lblHelp;
        private TextBox txtValue;
        private Label lblDisplayName;
        private Button btnSelect;
        private Button btnClear;
        private PictureBox pbHelp;
        private ToolTip ttHelp;
        #endregion Declarations

        /// <summary>
        /// Both buttons start disabled, so they stay off until the box is first checked.
        /// </summary>
        private void cbxNeedUpdate_CheckedChanged(Object c, EventArgs e)
        {
            btnClear.Enabled = cbxNeedUpdate.Checked;
            btnSelect.Enabled = cbxNeedUpdate.Checked;
        }

        public override void LoadAttribute(ADPropertyParameters attr)
        {
            cbxNeedUpdate.Visible = attr.Editable;
            lblDisplayName.Text = attr.DisplayName;
            lblHelp.Text = attr.HelpInfo;
            // The icon shows only when the help text is not null, empty or whitespace.
            pbHelp.Visible = !string.IsNullOrWhiteSpace(attr.HelpInfo);
            ttHelp.SetToolTip(pbHelp, attr.HelpInfo);
            txtValue.Text = Convert.ToString(attr.Value);
            AttrPar = attr;
        }

        public override KeyValuePair<string, Object> GetAttribute()
        {
            // The key is empty when the box is unchecked, so a caller can skip this attribute; an
            // empty text box yields a string-table value, not an empty string.
            return new KeyValuePair<string, object>(NeedUpdate() ? AttrPar.LdapName : string.Empty, string.IsNullOrEmpty(txtValue.Text) ? ResourceStrings.StringTable.GetString(2958) : txtValue.Text);
        }

        public override ADPropertyParameters GetAttributeAsTemp()
        {
            // This writes into the object given to LoadAttribute even when the box is unchecked.
            AttrPar.Value = GetAttribute().Value;
            return AttrPar;
        }

        public override bool NeedUpdate()
        {
            return cbxNeedUpdate.Checked;
        }

        private void btnClear_Click(Object c, EventArgs e)
        {
            txtValue.Text = string.Empty;
        }

        private void btnSelect_Click(Object c, EventArgs e)
        {
            GeneralLib.DesktopControls.ObjectType[] objectTypes = new GeneralLib.DesktopControls.ObjectType[1];
            objectTypes[0] = GeneralLib.DesktopControls.ObjectType.User;
            FormObjectPicker picker = new FormObjectPicker(objectTypes, false);
            // Any result other than OK leaves the current text as it was.
            if (DialogResult.OK != picker.ShowDialog())
            {
                return;
            }
            // All picked objects are joined into one string with a string-table separator.
            txtValue.Text = string.Join(ResourceStrings.StringTable.GetString(2972), picker.SelectedObjects.ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            cbxNeedUpdate = new CheckBox();
            lblHelp = new Label();
            txtValue = new TextBox();
            lblDisplayName = new Label();
            btnSelect = new Button();
            btnClear = new Button();
            pbHelp = new PictureBox();
            ttHelp = new System.Windows.Forms.ToolTip(components);
            ((ISupportInitialize)pbHelp).BeginInit();
            SuspendLayout();
            // 
            // cbxNeedUpdate
            // 
            cbxNeedUpdate.AutoSize = true;
            cbxNeedUpdate.Location = new Point(474, 10);
            cbxNeedUpdate.Name = ResourceStrings.StringTable.GetString(2980);
            cbxNeedUpdate.Size = new Size(15, 14);
            cbxNeedUpdate.TabIndex = 7;
            cbxNeedUpdate.UseVisualStyleBackColor = true;
            cbxNeedUpdate.CheckedChanged += new EventHandler(this.cbxNeedUpdate_CheckedChanged);
            // 
            // lblHelp
            // 
            lblHelp.AutoSize = true;
            lblHelp.Font = new Font(ResourceStrings.StringTable.GetString(2996), 8.25f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            lblHelp.ForeColor = Color.RoyalBlue;
            lblHelp.Location = new Point(148, 66);
            lblHelp.Name = ResourceStrings.StringTable.GetString(3040);
            lblHelp.Size = new Size(164, 13);
            lblHelp.TabIndex = 6;
            lblHelp.Text = ResourceStrings.StringTable.GetString(3058);
            // 
            // txtValue
            // 
            txtValue.Location = new Point(151, 7);
            txtValue.Name = ResourceStrings.StringTable.GetString(3140);
            txtValue.ReadOnly = true;
            txtValue.Size = new Size(317, 20);
            txtValue.TabIndex = 5;
            // 
            // lblDisplayName
            // 
            lblDisplayName.AutoEllipsis = true;
            lblDisplayName.Location = new Point(28, 9);
            lblDisplayName.Name = ResourceStrings.StringTable.GetString(3158);
            lblDisplayName.Size = new Size(117, 13);
            lblDisplayName.TabIndex = 4;
            lblDisplayName.Text = ResourceStrings.StringTable.GetString(3186);
            // 
            // btnSelect
            // 
            btnSelect.Enabled = false;
            btnSelect.Location = new Point(151, 33);
            btnSelect.Name = ResourceStrings.StringTable.GetString(3208);
            btnSelect.Size = new Size(75, 23);
            btnSelect.TabIndex = 8;
            btnSelect.Text = ResourceStrings.StringTable.GetString(3230);
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += new EventHandler(this.btnSelect_Click);
            // 
            // btnClear
            // 
            btnClear.Enabled = false;
            btnClear.Location = new Point(232, 33);
            btnClear.Name = ResourceStrings.StringTable.GetString(3252);
            btnClear.Size = new Size(75, 23);
            btnClear.TabIndex = 9;
            btnClear.Text = ResourceStrings.StringTable.GetString(3272);
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // pbHelp
            // 
            pbHelp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceStrings.StringTable.GetString(3286)));
            pbHelp.Location = new Point(3, 7);
            pbHelp.Name = ResourceStrings.StringTable.GetString(3350);
            pbHelp.Size = new Size(19, 20);
            pbHelp.SizeMode = PictureBoxSizeMode.StretchImage;
            pbHelp.TabIndex = 10;
            pbHelp.TabStop = false;
            pbHelp.Visible = false;
            // 
            // ttHelp
            // 
            ttHelp.IsBalloon = true;
            ttHelp.ToolTipIcon = ToolTipIcon.Info;
            // 
            // UCUser
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pbHelp);
            Controls.Add(btnClear);
            Controls.Add(btnSelect);
            Controls.Add(cbxNeedUpdate);
            Controls.Add(lblHelp);
            Controls.Add(txtValue);
            Controls.Add(lblDisplayName);
            Name = ResourceStrings.StringTable.GetString(3366);
            Size = new Size(499, 87);
            ((ISupportInitialize)pbHelp).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
