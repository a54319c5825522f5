/*
 * Shows one attribute as read-only multiline text, and ticking the checkbox makes it editable and
 * marks it for update. LoadAttribute must run first because it stores the parameters in AttrPar,
 * which the later calls read.
 */
namespace ValriRix
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using GeneralLib.DesktopControls;

	public partial class UCMultiText : AttributeBase
	{
		private void chkUpdate_CheckedChanged(object sender, EventArgs e)
		{
			txtValue.ReadOnly = !chkUpdate.Checked;
		}

		public override void LoadAttribute(ADPropertyParameters attr)
		{
			chkUpdate.Visible = attr.Editable;
			lblName.Text = attr.DisplayName;
			picHelp.Visible = !string.IsNullOrWhiteSpace(attr.HelpInfo);
			toolTip.SetToolTip(picHelp, attr.HelpInfo);
			txtValue.Text = Convert.ToString(attr.Value);
			AttrPar = attr;
		}

		public override KeyValuePair<string, object> GetAttribute()
		{
			// The key is empty unless the checkbox is ticked; the text is returned either way.
			return new KeyValuePair<string, object>(
				NeedUpdate() ? AttrPar.LdapName : string.Empty,
				txtValue.Text);
		}

		public override bool NeedUpdate()
		{
			return chkUpdate.Checked;
		}

		public override ADPropertyParameters GetAttributeAsTemp()
		{
			// Overwrites the stored Value with the current text and returns the same object.
			AttrPar.Value = GetAttribute().Value;
			return AttrPar;
		}
	}
}
