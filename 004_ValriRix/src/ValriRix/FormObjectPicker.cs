/*
 * Lets the user choose an object category, an optional scope and a search value, runs the search
 * on a BackgroundWorker, and hands back the chosen rows' SelectColumn values. There are two paths.
 * When searchAdObjects is set, the whole query runs inside Invoke and its result is bound as the
 * grid's DataSource. Otherwise the grid's columns come from saved search settings for the
 * category, and rows arrive one at a time through callbacks that also drive the progress bar. The
 * IsCanceled field is shared between the Stop button and the running search, and
 * RunWorkerCompleted re-enables the controls afterwards.
 */
using GeneralLib;
using GeneralLib.DesktopControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValriRix
{
    public partial class FormObjectPicker : FormBase
    {
        /// <summary>
        /// Column name to select (displayed on the result column)
        /// </summary>
        static public string SelectColumn = "Displayed name in result";
        public Image IconSearch { set { btn_Search.Image = value; } }
        public Image IconCancel { set { btn_Cancel.Image = value; } }
        public Image IconOK { set { btn_OK.Image = value; } }
        public GeneralLib.DesktopControls.ObjectType SelectedType { get { return oType; } }
        /// <summary>
        /// Builds a new list on each read from the display text of every selected row's
        /// SelectColumn cell, so the grid must have a column with that name.
        /// </summary>
        public List<string> SelectedObjects
        {
            get
            {
                List<string> Objs = new List<string>();
                foreach (DataGridViewRow row in objView.SelectedRows)
                {
                    Objs.Add(row.Cells[SelectColumn].FormattedValue.ToString());
                }
                return Objs;
            }
        }
        /// <summary>
        /// Handed to the scope picker only when searchAdObjects is set; otherwise the picker gets
        /// null.
        /// </summary>
        public ExpandEventHandler Scope_Expand;
        /// <summary>
        /// If null is passed, no scope search button displayed
        /// </summary>
        public SearchADObjects searchAdObjects;

        /// <summary>
        /// Read only in FormObjectPicker_Load, so SearchFromOutSide triggers a search only if it is
        /// called before the form loads.
        /// </summary>
        private bool SearchFromOutSideFlag = false;
        private GeneralLib.DesktopControls.ObjectType oType;

        public FormObjectPicker()
        {
            InitializeComponent();
            foreach (GeneralLib.DesktopControls.ObjectType type in Enum.GetValues(typeof(GeneralLib.DesktopControls.ObjectType)))
                cb_Category.Items.Add(type);
            // Preselects the first enum value, so Search's cast of SelectedItem has a category
            // even if the user never touches the combo.
            cb_Category.SelectedIndex = 0;
        }
        /// <summary>
        /// For searching by outside this form
        /// </summary>
        /// <param name="keyword"></param>
        public void SearchFromOutSide(string keyword)
        {
            SearchFromOutSideFlag = true;
            txt_SearchValue.Text = keyword;
        }
        /// <summary>
        /// Passed by ref into the row-by-row search. btn_Stop sets it and RunWorkerCompleted clears
        /// it for the next run.
        /// </summary>
        private bool IsCanceled = false;

        private void btn_OK_Click(object Sender, EventArgs e)
        {
            // The dialog closes with OK only when at least one row is selected; otherwise it stays
            // open after the message.
            if (objView.SelectedRows.Count != 0)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            MessageBox.Show("Select at least one object.", FormBase.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void btn_Scope_Click(object Sender, EventArgs e)
        {
            FormScopePicker f = new FormScopePicker();
            // For example, the title "Select domain Users" becomes "Select scope for  Users", with
            // two spaces, because only the phrase is removed.
            if (Text.Contains("Select domain"))
                f.Text = string.Format("Select scope for {0}", Text.Replace("Select domain", ""));
            f.Icon = Icon;
            f.Scope_Expand = (searchAdObjects == null) ? null : Scope_Expand;
            if (DialogResult.OK != f.ShowDialog())
            {
                return;
            }
            txt_SearchScope.Text = f.SelectedScope;
        }

        private void btn_Search_Click(object Sender, EventArgs e)
        {
            Search();
        }

        private void Search()
        {
            // The button text acts as the mode. It becomes "&Clear" once the first row arrives in
            // the row-by-row path, and a click then empties the grid instead of searching.
            if (string.Equals("&Clear", btn_Search.Text))
            {
                if (searchAdObjects != null)
                    objView.DataSource = null;
                else
                    objView.Rows.Clear();
                btn_Search.Text = "&Search";
                lbl_Progress.Text = "";
                return;
            }
            oType = (GeneralLib.DesktopControls.ObjectType)cb_Category.SelectedItem;
            // A blank or whitespace value returns before any control is disabled.
            if (string.IsNullOrWhiteSpace(txt_SearchValue.Text))
                return;
            lbl_Progress.Text = "Searching...";
            btn_Search.Enabled = false;
            btn_Scope.Enabled = false;
            cb_Category.Enabled = false;
            if (searchAdObjects != null)
            {
                objView.DataSource = null;
            }
            else
            {
                objView.Rows.Clear();
                objView.Columns.Clear();
                // Each Key becomes a column name and each Value its header, in settings order. The
                // added row values must follow that same order.
                SearchSetting ss = (SearchSetting)SearchSetting.Load(FormBase.CurrentDomainScope);
                foreach (KeyValuePair<string, string> colname in ss.searchPars[(GeneralLib.DesktopControls.ObjectType)cb_Category.SelectedItem].propColList)
                    objView.Columns.Add(colname.Key, colname.Value);
            }
            // Disabling Search above keeps a second click from starting the worker while it is
            // still busy.
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (searchAdObjects != null)
            {
                // This path runs inside Invoke, on the UI thread, so it never shows the progress
                // bar, the Stop button or the Clear label.
                this.Invoke((EventHandler)(delegate
                {
                    objView.DataSource = searchAdObjects.Invoke(txt_SearchScope.Text, txt_SearchValue.Text, oType);
                    lbl_Progress.Text = string.Format("{0} object(s) found.", objView.Rows.Count);
                }));
                return;
            }

            GeneralLib.ProgressDelegate progress = new GeneralLib.ProgressDelegate(
                delegate (string progressText)
                {
                    this.Invoke((EventHandler)(delegate { lbl_Progress.Text = progressText; }));
                });

            GeneralLib.AddRecordDelegate addRow = new GeneralLib.AddRecordDelegate(
                delegate (List<string> vals, int resultCount)
                {
                    this.Invoke((EventHandler)(delegate {
                        // Add items one by one, since progress bar should be synchronized with number of addings.
                        objView.Rows.Add(vals.ToArray());
                        // Scrolls so the newest row stays in view.
                        objView.FirstDisplayedScrollingRowIndex = objView.Rows.Count - 1;
                        // Runs only for the first row: the bar's Maximum is set once from
                        // resultCount, and each row then adds one step.
                        if (!progBar_Search.Visible)
                        {
                            progBar_Search.Visible = true;
                            progBar_Search.Maximum = resultCount;
                            btn_Search.Text = "&Clear";
                            btn_Stop.Visible = true;
                        }
                        progBar_Search.PerformStep();
                    }));
                });
            // IsCanceled is passed by ref, so the search works on the field itself rather than a
            // copy taken at the start.
            GeneralLib.ADUtil.ObjectPickerUtil.SearchADObjects(txt_SearchScope.Text, CurrentDomainScope, oType, SelfServiceComman.SSCommonMethods.GetScopeMgmt(CurrentDomainScope), txt_SearchValue.Text, progress, addRow, ref IsCanceled);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btn_Search.Enabled = true;
            btn_Scope.Enabled = true;
            cb_Category.Enabled = true;
            // Resets the bar to zero so the next search starts empty. A worker exception shows
            // only as its message in the label.
            progBar_Search.Visible = false;
            progBar_Search.Value = 0;
            btn_Stop.Visible = false;
            IsCanceled = false;
            if (e.Error != null) lbl_Progress.Text = e.Error.Message;
        }

        private void btn_Stop_Click(object sender, EventArgs e)
        {
            IsCanceled = true;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            // Draws the Scope and Value panels through FormBase.PaintTextBoxes.
            FormBase.PaintTextBoxes(sender as Control, e);
        }

        private void FormObjectPicker_Load(object sender, EventArgs e)
        {
            // Runs the keyword set by SearchFromOutSide as soon as the form appears.
            if (SearchFromOutSideFlag)
            {
                Search();
            }
        }
    }
}
