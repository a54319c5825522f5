/*
 * Shows a user's groups as a checked list and turns them back into an attribute value.
 * LoadAttribute fills the list from the semicolon-separated value and keeps the parameters that
 * GetAttribute and GetAttributeAsTemp later read, so it must run first. The edit check box unlocks
 * the list and buttons and, through NeedUpdate, decides whether the result carries the LDAP name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using GeneralLib.DesktopControls;

namespace ValriRix
{
    /// <summary>
    /// نمایش کارت مدیریت گروه های کاربر
    /// </summary>
    public partial class UCGroups : AttributeBase
    {
        public UCGroups()
        {
            InitializeComponent();
        }

        /// <summary>
        /// فراخوانی اطلاعات از مشخصه ارسالی
        /// </summary>
        /// <param name="attr"></param>
        public override void LoadAttribute(ADPropertyParameters attr)
        {
            chkEditGroup.Visible = attr.Editable;
            lblCaption.Text = attr.DisplayName;

            pbHelp.Visible = !string.IsNullOrWhiteSpace(attr.HelpInfo);
            ToolTipInfo.SetToolTip(pbHelp, attr.HelpInfo);

            // Blank pieces are skipped, so a null or ";" value loads an empty list; every loaded
            // group starts checked.
            foreach (string sItem in Convert.ToString(attr.Value).Split(';'))
                if (!string.IsNullOrWhiteSpace(sItem))
                    lbGroups.Items.Add(sItem, true);

            AttrPar = attr;
        }

        /// <summary>
        /// ارسال مشخصه به ویژگی جدید به کمک ابزار
        /// </summary>
        /// <returns></returns>
        public override KeyValuePair<string, object> GetAttribute()
        {
            List<string> list = new List<string>();
            for (int i = 0; i < this.lbGroups.Items.Count; i++)
            {
                // Checked groups get ":+:" and unchecked ones ":-:", so A checked and B unchecked
                // yields ":+:A@:@:-:B".
                if (this.lbGroups.CheckedIndices.Contains(i))
                    list.Add(":+:" + this.lbGroups.Items[i].ToString());
                else
                    list.Add(":-:" + this.lbGroups.Items[i].ToString());
            }

            // An empty key means the value is not to be sent; an empty list is encoded as ";".
            return new KeyValuePair<string, object>(NeedUpdate() ? AttrPar.LdapName : string.Empty, list.Count > 0 ? string.Join("@:@", list.ToArray()) : ";");
        }

        /// <summary>
        /// مشخص کردن توسط کاربر که این ابزار باید به Ldap ارسال شود یا خیر
        /// </summary>
        /// <returns></returns>
        public override bool NeedUpdate() { return chkEditGroup.Checked; }

        /// <summary>
        /// فراخوانی اطلاعات و ویژگی جدید به کمک ابزار به همراه اطلاعات پایه
        /// </summary>
        /// <returns></returns>
        public override ADPropertyParameters GetAttributeAsTemp()
        {
            // This overwrites the stored value with the encoded string, not the semicolon list
            // that was loaded.
            AttrPar.Value = GetAttribute().Value;
            return AttrPar;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            FormObjectPicker frm = new FormObjectPicker(new ObjectType[] { ObjectType.Group }, true);

            if (DialogResult.OK == FormBase.ShowChildDialog(this.ParentForm, frm))
            {
                // Names already listed are skipped, so each group appears once and newly added
                // ones start checked.
                foreach (string sDN in frm.SelectedObjects)
                    if (!lbGroups.Items.Contains(sDN))
                        lbGroups.Items.Add(sDN, true);
            }
        }

        private void btnUnSelect_Click(object sender, EventArgs e)
        {
            if (lbGroups.SelectedItem != null)
            {
                // The selection is copied first because removing items changes SelectedItems while
                // it is being enumerated.
                foreach (object item in new System.Collections.ArrayList(lbGroups.SelectedItems))
                    lbGroups.Items.Remove(item);
            }
        }

        private void chkEditGroup_CheckedChanged(object sender, EventArgs e)
        {
            // All three controls start disabled in the designer, so nothing can change until this
            // box is checked.
            this.btnSelect.Enabled = this.chkEditGroup.Checked;
            this.btnUnSelect.Enabled = this.chkEditGroup.Checked;
            this.lbGroups.Enabled = this.chkEditGroup.Checked;
        }
    }
}
