using System.Collections.Generic;
using System.Windows.Forms;
using GeneralLib.DesktopControls;
using System;

namespace ValriRix
{
	/// <summary>
	/// Text user control (with a text and name label, a help icon, and a checkbox)
	/// </summary>
#pragma warning disable CS0612
	public partial class UCText : AttributeBase
	{
		private void checkBox1_CheckedChanged( object c, EventArgs e )
		{
			textBox1.ReadOnly = !checkBox1.Checked;
			textBox1.ContextMenuStrip = checkBox1.Checked ? contextMenuStrip1 : null;
		}

		private void showValueAsDateTimeToolStripMenuItem_Click( object c, EventArgs e )
		{
			var x = c as ToolStripMenuItem;
			var cursorPosition = textBox1.SelectionStart;
			textBox1.Text = textBox1.Text.Insert( cursorPosition, x.Tag.ToString() );
			textBox1.SelectionStart = cursorPosition + x.Tag.ToString().Length;
		}

		/// <summary>
		/// Load attribute parameters
		/// </summary>
		/// <param name="attr"></param>
		public override void LoadAttribute( ADPropertyParameters attr )
		{
			label1.Text = attr.DisplayName;
			textBox1.Text = Convert.ToString( attr.Value );
			checkBox1.Visible = attr.Editable;
			pictureBox1.Visible = !string.IsNullOrWhiteSpace( attr.HelpInfo );
			toolTip1.SetToolTip( pictureBox1, attr.HelpInfo );
			AttrPar = attr;
		}

		/// <summary>
		/// Get values for LDAP object from this control
		/// </summary>
		/// <returns></returns>
		public override KeyValuePair<string, object> GetAttribute()
		{
			return new KeyValuePair<string, object>( NeedUpdate() ? AttrPar.LdapName : string.Empty, textBox1.Text );
		}

		/// <summary>
		/// Returns a temporary attribute parameter object in order to support generic control creation.
		/// </summary>
		/// <returns>ADPropertyParameters object</returns>
		public override ADPropertyParameters GetAttributeAsTemp()
		{
			AttrPar.Value = GetAttribute().Value;
			return AttrPar;
		}

		/// <summary>
		/// Whether control value is updated and has to be included in the GetAttribute() method return value; else empty KeyValuePair is returned.
		/// </summary>
		/// <returns>True if the attribute has to be changed, false if not</returns>
		public override bool NeedUpdate()
		{
			return checkBox1.Checked;
		}

		private void UCText_Paint( object c, PaintEventArgs e )
		{
			FormBase.PaintTextBoxes( c as Control, e );
		}

		/// <summary>
		/// Set values used for text autocompletion
		/// </summary>
		/// <param name="values">The new values to autocomplete</param>
		public void SetAutoCompletion( List<string> values )
		{
			textBox1.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			textBox1.AutoCompleteSource = AutoCompleteSource.CustomSource;
			AutoCompleteStringCollection autoComplete = new AutoCompleteStringCollection();
			autoComplete.AddRange( values.ToArray() );
			textBox1.AutoCompleteCustomSource = autoComplete;
		}

		/// <summary>
		/// Returns the text of the text box
		/// </summary>
		/// <returns>The text into the control</returns>
		public string GetTextVal()
		{
			return (string)textBox1.Text;
		}
	}
#pragma warning restore CS0612
}
