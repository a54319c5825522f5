/*
 * Edits a group's groupType value through two radio groups: one picks the scope (DomainLocal,
 * Global or Universal), the other whether Security is added. LoadAttribute decodes the incoming
 * value into the radios and keeps the parameters object. GetAttribute and GetAttributeAsTemp
 * encode the radios back into a decimal string. The edit checkbox enables both groups and, through
 * NeedUpdate, decides whether the value is written back.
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
    /// <summary>
    /// UserControl for modifying the GroupType attribute.
    /// </summary>
    public class UCGroupType : AttributeBase
    {
        //UserControl overrides dispose to clean up the component list.
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkEdit;
        private System.Windows.Forms.Label lblName;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkEdit = new System.Windows.Forms.CheckBox();
            this.lblName = new System.Windows.Forms.Label();
            this.grpType = new System.Windows.Forms.GroupBox();
            this.rbGlobal = new System.Windows.Forms.RadioButton();
            this.rbSimpleLocal = new System.Windows.Forms.RadioButton();
            this.grpPrecedence = new System.Windows.Forms.GroupBox();
            this.rbInvalid = new System.Windows.Forms.RadioButton();
            this.rbMandatory = new System.Windows.Forms.RadioButton();
            this.rbOptional = new System.Windows.Forms.RadioButton();
            this.pbHelp = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpType.SuspendLayout();
            this.grpPrecedence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // chkEdit
            // 
            this.chkEdit.AutoSize = true;
            this.chkEdit.Location = new System.Drawing.Point(436, 9);
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.Size = new System.Drawing.Size(15, 14);
            this.chkEdit.TabIndex = 21;
            this.chkEdit.UseVisualStyleBackColor = true;
            this.chkEdit.CheckedChanged += new System.EventHandler(this.chkEdit_CheckedChanged);
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(28, 7);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(46, 13);
            lblName.TabIndex = 20;
            lblName.Text = "GroupType";
            // 
            // grpType
            // 
            this.grpType.Controls.Add(this.rbGlobal);
            this.grpType.Controls.Add(this.rbSimpleLocal);
            this.grpType.Enabled = false;
            this.grpType.Location = new System.Drawing.Point(291, 7);
            this.grpType.Name = "grpType";
            this.grpType.Size = new System.Drawing.Size(139, 87);
            this.grpType.TabIndex = 23;
            this.grpType.TabStop = false;
            this.grpType.Text = "groupType";
            // 
            // rbGlobal
            // 
            this.rbGlobal.AutoSize = true;
            this.rbGlobal.Checked = true;
            this.rbGlobal.Location = new System.Drawing.Point(6, 19);
            this.rbGlobal.Name = "rbGlobal";
            this.rbGlobal.Size = new System.Drawing.Size(63, 17);
            this.rbGlobal.TabIndex = 0;
            this.rbGlobal.TabStop = true;
            this.rbGlobal.Text = "global";
            this.rbGlobal.UseVisualStyleBackColor = true;
            // 
            // rbSimpleLocal
            // 
            this.rbSimpleLocal.AutoSize = true;
            this.rbSimpleLocal.Location = new System.Drawing.Point(6, 42);
            this.rbSimpleLocal.Name = "rbSimpleLocal";
            this.rbSimpleLocal.Size = new System.Drawing.Size(77, 17);
            this.rbSimpleLocal.TabIndex = 1;
            this.rbSimpleLocal.Text = "simpleLocal";
            this.rbSimpleLocal.UseVisualStyleBackColor = true;
            // 
            // grpPrecedence
            // 
            this.grpPrecedence.Controls.Add(this.rbInvalid);
            this.grpPrecedence.Controls.Add(this.rbMandatory);
            this.grpPrecedence.Controls.Add(this.rbOptional);
            this.grpPrecedence.Enabled = false;
            this.grpPrecedence.Location = new System.Drawing.Point(151, 7);
            this.grpPrecedence.Name = "grpPrecedence";
            this.grpPrecedence.Size = new System.Drawing.Size(134, 87);
            this.grpPrecedence.TabIndex = 22;
            this.grpPrecedence.TabStop = false;
            this.grpPrecedence.Text = "precedence";
            // 
            // rbInvalid
            // 
            this.rbInvalid.AutoSize = true;
            this.rbInvalid.Location = new System.Drawing.Point(6, 19);
            this.rbInvalid.Name = "rbInvalid";
            this.rbInvalid.Size = new System.Drawing.Size(86, 17);
            this.rbInvalid.TabIndex = 0;
            this.rbInvalid.Text = "invalid";
            this.rbInvalid.UseVisualStyleBackColor = true;
            // 
            // rbMandatory
            // 
            this.rbMandatory.AutoSize = true;
            this.rbMandatory.Checked = true;
            this.rbMandatory.Location = new System.Drawing.Point(7, 42);
            this.rbMandatory.Name = "rbMandatory";
            this.rbMandatory.Size = new System.Drawing.Size(55, 17);
            this.rbMandatory.TabIndex = 1;
            this.rbMandatory.TabStop = true;
            this.rbMandatory.Text = "mandatory";
            this.rbMandatory.UseVisualStyleBackColor = true;
            // 
            // rbOptional
            // 
            this.rbOptional.AutoSize = true;
            this.rbOptional.Location = new System.Drawing.Point(6, 65);
            this.rbOptional.Name = "rbOptional";
            this.rbOptional.Size = new System.Drawing.Size(69, 17);
            this.rbOptional.TabIndex = 2;
            this.rbOptional.Text = "optional";
            this.rbOptional.UseVisualStyleBackColor = true;
            // 
            // pbHelp
            // 
            this.pbHelp.Image = new System.Drawing.Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("pbHelp.Image"));
            this.pbHelp.Location = new System.Drawing.Point(3, 3);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(19, 20);
            this.pbHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbHelp.TabIndex = 24;
            this.pbHelp.TabStop = false;
            this.pbHelp.Visible = false;
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.Yellow;
            // 
            // UCGroupType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbHelp);
            this.Controls.Add(this.grpPrecedence);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.chkEdit);
            this.Controls.Add(this.grpType);
            this.Name = "UCGroupType";
            this.Size = new System.Drawing.Size(471, 99);
            this.grpType.ResumeLayout(false);
            this.grpType.PerformLayout();
            this.grpPrecedence.ResumeLayout(false);
            this.grpPrecedence.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Chooses whether Security is combined into the value: rbGlobal adds it, rbSimpleLocal
        /// leaves it out.
        /// </summary>
        private System.Windows.Forms.GroupBox grpType;
        private System.Windows.Forms.RadioButton rbGlobal;
        private System.Windows.Forms.RadioButton rbSimpleLocal;
        /// <summary>
        /// Chooses the scope: rbInvalid is DomainLocal, rbMandatory is Global and rbOptional is
        /// Universal.
        /// </summary>
        private System.Windows.Forms.GroupBox grpPrecedence;
        private System.Windows.Forms.RadioButton rbInvalid;
        private System.Windows.Forms.RadioButton rbMandatory;
        private System.Windows.Forms.RadioButton rbOptional;
        private System.Windows.Forms.PictureBox pbHelp;
        private ToolTip toolTip1;

        private void chkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Both groups start disabled in the designer, so the radios can only be changed while
            // this box is checked.
            grpType.Enabled = chkEdit.Checked;
            grpPrecedence.Enabled = chkEdit.Checked;
        }

        public override void LoadAttribute(ADPropertyParameters attr)
        {
            chkEdit.Visible = attr.Editable;
            lblName.Text = attr.DisplayName;
            // The icon shows only for non-whitespace help text, although the tooltip is set either
            // way.
            pbHelp.Visible = !string.IsNullOrWhiteSpace(attr.HelpInfo);
            toolTip1.SetToolTip(pbHelp, attr.HelpInfo);

            string value = Convert.ToString(attr.Value);
            // The value is compared as a decimal string against six scope and Security pairs. A
            // value matching none leaves the radios unchanged; on a fresh control that means
            // rbMandatory and rbGlobal, which encode Global | Security.
            if (value == ToValueString(GroupType.DomainLocal | GroupType.Security))
            {
                // Radios inside one GroupBox uncheck each other, so each branch sets one radio per
                // box and the two boxes stay independent.
                rbInvalid.Checked = true;
                rbGlobal.Checked = true;
            }
            else if (value == ToValueString(GroupType.DomainLocal))
            {
                rbInvalid.Checked = true;
                rbSimpleLocal.Checked = true;
            }
            else if (value == ToValueString(GroupType.Global | GroupType.Security))
            {
                rbMandatory.Checked = true;
                rbGlobal.Checked = true;
            }
            else if (value == ToValueString(GroupType.Global))
            {
                rbMandatory.Checked = true;
                rbSimpleLocal.Checked = true;
            }
            else if (value == ToValueString(GroupType.Universal | GroupType.Security))
            {
                rbOptional.Checked = true;
                rbGlobal.Checked = true;
            }
            else if (value == ToValueString(GroupType.Universal))
            {
                rbOptional.Checked = true;
                rbSimpleLocal.Checked = true;
            }

            // Kept so GetAttributeAsTemp can write the edited value back into this same object.
            AttrPar = attr;
        }

        private static string ToValueString(GroupType groupType)
        {
            // Casting the OR-combined flags to int yields one number, so a pair such as Global |
            // Security compares as a single string.
            return ((int)groupType).ToString();
        }

        private string GetGroupTypeValue()
        {
            GroupType groupType;
            // Reverses LoadAttribute; when neither rbInvalid nor rbMandatory is checked, Universal
            // is used.
            if (rbInvalid.Checked)
            {
                groupType = rbGlobal.Checked ? GroupType.DomainLocal | GroupType.Security : GroupType.DomainLocal;
            }
            else if (rbMandatory.Checked)
            {
                groupType = rbGlobal.Checked ? GroupType.Global | GroupType.Security : GroupType.Global;
            }
            else
            {
                groupType = rbGlobal.Checked ? GroupType.Universal | GroupType.Security : GroupType.Universal;
            }
            return ToValueString(groupType);
        }

        public override KeyValuePair<string, object> GetAttribute()
        {
            return new KeyValuePair<string, object>("groupType", GetGroupTypeValue());
        }

        public override ADPropertyParameters GetAttributeAsTemp()
        {
            // Changes and returns the object stored by LoadAttribute, so LoadAttribute must run
            // first.
            AttrPar.Value = GetAttribute().Value;
            return AttrPar;
        }

        public override bool NeedUpdate()
        {
            // When Editable is false the checkbox is hidden, so the user cannot check it.
            return chkEdit.Checked;
        }
    }
}
