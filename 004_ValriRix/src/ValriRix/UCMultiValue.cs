using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GeneralLib.DesktopControls;

namespace ValriRix
{
    /// <summary>
    /// Shows an attribute that has multiple values in a list
    /// </summary>
    public partial class UCMultiValue : AttributeBase
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public UCMultiValue()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean used resources
        /// </summary>
        /// <param name="disposing">Should the dispose occur</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InterfaceMethods

        /// <summary>
        /// Loads the attribute information
        /// </summary>
        /// <param name="attr">Attribute information object</param>
        public override void LoadAttribute(ADPropertyParameters attr)
        {
            lbDescription.Text = attr.DisplayName;
            pbOptForHelp.Visible = !string.IsNullOrWhiteSpace(attr.HelpInfo);
            chkEditField.Visible = attr.Editable;
            string[] part = Convert.ToString(attr.Value).Split(';');
            foreach (var piece in part)
            {
                if (string.IsNullOrWhiteSpace(piece)) continue; // "empty" item, don't bother with them
                lbAttributeList.Items.Add(piece, true);
            }
            AttrPar = attr;
            toolTip.SetToolTip(pbOptForHelp, attr.HelpInfo);
        }

        /// <summary>
        /// Get the attribute name and value changed
        /// </summary>
        /// <returns>LDAP name/value pair with the information</returns>
        public override KeyValuePair<string, object> GetAttribute()
        {
            string val = string.Empty;
            List<string> list = new List<string>();
            for (int i = 0; i < lbAttributeList.Items.Count; i++)
            {
                if (lbAttributeList.CheckedIndices.Contains(i))
                    list.Add("[9]" + lbAttributeList.Items[i].ToString());
                else
                    list.Add("[D]" + lbAttributeList.Items[i].ToString());
            }
            if (list.Count > 0) val = string.Join(";", list.ToArray());
            else val = "<EMPTY>";
            return new KeyValuePair<string, object>(NeedUpdate() ? AttrPar.LdapName : string.Empty, val);
        }

        /// <summary>
        /// Any information got changed to this control?
        /// </summary>
        /// <returns>True if the edit box is checked, else false</returns>
        public override bool NeedUpdate()
        {
            return chkEditField.Checked;
        }

        /// <summary>
        /// Gets the information contained in the attribute.
        /// WARNING: If the attribute has not been changed, you are only getting 
        /// the old value (from when the parameters were sent). Use NeedUpdate()
        /// to be sure if the attribute has been updated.
        /// </summary>
        /// <returns>The object with the information and the information about 
        /// the attribute.
        /// WARNING: NEVER Update Record information while editing this object</returns>
        public override ADPropertyParameters GetAttributeAsTemp()
        {
            AttrPar.Value = GetAttribute().Value;
            return AttrPar;
        }

        #endregion InterfaceMethods

        #region Callbacks

        /// <summary>
        /// Adds an entry to the list
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void btnAddAttrb_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtEntry.Text))
            {
                if (!lbAttributeList.Items.Contains(txtEntry.Text))
                {
                    lbAttributeList.Items.Add(txtEntry.Text, true);
                    txtEntry.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Removes the selected entry in the list
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void btnRemAttrb_Click(object sender, EventArgs e)
        {
            if (lbAttributeList.SelectedItem != null)
                lbAttributeList.Items.Remove(lbAttributeList.SelectedItem);
        }

        /// <summary>
        /// Toggles the buttons
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void chkEditField_CheckedChanged(object sender, EventArgs e)
        {
            btnRemAttrb.Enabled = chkEditField.Checked;
            btnAddAttrb.Enabled = chkEditField.Checked;
        }

        #endregion Callbacks
    }
}
