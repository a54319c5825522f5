/*
 * Builds a tabbed user control that shows one editing control for each property described by an
 * ADPropertiesTemplate, then reads the edited values back. The constructor stores the template and
 * mode and sets the header text, but the editors are built only when Load fires: one tab and one
 * single-column table per tab config. Callers that want autocompletion on text fields must fill
 * controlsWithContent before Load. When OK or Cancel is clicked, the host gets the okClicked or
 * cancelClicked callback and can then collect changed values through the three Get methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
#pragma warning disable 168
#pragma warning disable 219
namespace ValriRix
{
    /// <summary>
    /// Selects the header text and whether the overwrite checkbox is shown, and is passed on to
    /// every created editor through its propertyMode.
    /// </summary>
    public enum PropertyWindowMode
    {
        Create = 0,
        Modify = 1,
        Preview = 2,
        SingleObjectView = 3,
    }
    public class FormADProperties : UserControl
    {
        private GeneralLib.DesktopControls.ADPropertiesTemplate _template;
        private PropertyWindowMode _propertyMode;
        /// <summary>
        /// Reads the checkbox directly, so it still returns the box's state in SingleObjectView
        /// mode, where the box is hidden.
        /// </summary>
        public bool OverWriteExistingColumns
        {
            get { return checkBoxOverWrite.Checked; }
        }

        /// <summary>
        /// Runs from the Load handler, so the template and mode set in the constructor, and any
        /// controlsWithContent set after it, are in place by then.
        /// </summary>
        private void CreateDynamicControls()
        {
            foreach (GeneralLib.DesktopControls.ADPropertiesTabConfig tabConfig in _template.AdPropertyTabs)
            {
                TabPage page = new TabPage(tabConfig.Name);
                page.Name = tabConfig.Name.Replace(LanguageUtil.GetString(4758), string.Empty);
                page.BackColor = Color.White;
                this.tabMultiProperties.TabPages.Add(page);

                TableLayoutPanel m_table = new TableLayoutPanel();
                m_table.Name = LanguageUtil.GetString(4764) + tabConfig.Name.Replace(LanguageUtil.GetString(4774), string.Empty);
                m_table.ColumnCount = 1;
                m_table.AutoScroll = true;
                // Reserves a strip on the right the width of a vertical scroll bar, so docked rows
                // are not covered when AutoScroll shows the bar.
                m_table.Padding = new System.Windows.Forms.Padding(0, 0, SystemInformation.VerticalScrollBarWidth, 0);
                // One row per parameter, matching rowIndex below, which advances even when no
                // editor is created.
                m_table.RowCount = tabConfig.AdPropertyParams.Count;
                m_table.BackColor = System.Drawing.Color.Transparent;
                page.Controls.Add(m_table);
                m_table.CellPaint += new TableLayoutCellPaintEventHandler(CellPaintHandle);
                m_table.Dock = DockStyle.Fill;
                int rowIndex = 0;
                foreach (var item in tabConfig.AdPropertyParams)
                {
                    // The type chain picks one editor class; a property type with no branch leaves
                    // ucBase null, and its row stays empty.
                    AttributeBase ucBase = null;
                    if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.Image)
                    {
                        ucBase = new UCImage();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.user)
                    {
                        ucBase = new UCUser();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.text)
                    {
                        ucBase = new UCText();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.multi_value)
                    {
                        ucBase = new UCMultiValue();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.multi_text)
                    {
                        ucBase = new UCMultiText();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.group)
                    {
                        ucBase = new UCGroups();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.time)
                    {
                        ucBase = new UCDateTime();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.drop_down)
                    {
                        ucBase = new UCDropDown();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.home_folder)
                    {
                        ucBase = new UCProfileHomeFolder();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.users)
                    {
                        ucBase = new UCUsers();
                    }
                    else if (item.PropertyType == GeneralLib.DesktopControls.ADPropertyType.group_type)
                    {
                        ucBase = new UCGroupType();
                    }

                    if (ucBase != null)
                    {
                        // Only text editors are tracked in _DynamicControls, and only they get
                        // autocompletion lists, looked up by the parameter's LdapName.
                        if (ucBase is UCText)
                        {
                            _DynamicControls.Add(ucBase);
                            if (controlsWithContent != null && controlsWithContent.ContainsKey(item.LdapName))
                            {
                                (ucBase as UCText).SetAutoCompletion(controlsWithContent[item.LdapName]);
                            }
                        }
                        ucBase.Dock = DockStyle.Fill;
                        // Mode and docking are set before LoadAttribute, so that call runs on an
                        // editor that already has its mode and sits in its table cell.
                        ucBase.propertyMode = _propertyMode;
                        m_table.Controls.Add(ucBase, 0, rowIndex);
                        ucBase.LoadAttribute(item);
                    }
                    rowIndex++;
                }
            }
        }

        void CellPaintHandle(object sender, TableLayoutCellPaintEventArgs e)
        {
        }

        /// <summary>
        /// The header text depends on the mode; SingleObjectView formats the template's Name into
        /// its string, and any other value leaves the designer text.
        /// </summary>
        public FormADProperties(GeneralLib.DesktopControls.ADPropertiesTemplate template, PropertyWindowMode propertyMode)
        {
            InitializeComponent();
            this._template = template;
            switch (propertyMode)
            {
                case PropertyWindowMode.Create:
                    this.labelUserName.Text = LanguageUtil.GetString(4470);
                    break;
                case PropertyWindowMode.Modify:
                    this.labelUserName.Text = LanguageUtil.GetString(4564);
                    break;
                case PropertyWindowMode.Preview:
                    this.labelUserName.Text = LanguageUtil.GetString(4658);
                    break;
                case PropertyWindowMode.SingleObjectView:
                    this.labelUserName.Text = string.Format(LanguageUtil.GetString(4722),template.Name);
                    break;
                default:
                    break;
            }
            this._propertyMode = propertyMode;
            // The overwrite choice is hidden only when viewing a single object.
            checkBoxOverWrite.Visible = propertyMode != PropertyWindowMode.SingleObjectView;
        }

        private void FormADProperties_Load(object sender, EventArgs e)
        {
            CreateDynamicControls();
            // Editors are still built when unlicensed; only the OK button is disabled.
            buttonOK.Enabled = FormBase.IsLicensed;
            // Runs after CreateDynamicControls, so the new tabs and editors are already in the
            // control tree it receives.
            new FormBase().SetControlStyles(this);
        }

        /// <summary>
        /// When hosted in a ToolStripDropDown, the drop-down is closed before the callback runs;
        /// the callback is optional and gets this control as sender.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                if (this.Parent is ToolStripDropDown)
                    (this.Parent as ToolStripDropDown).Hide();
            }
            if (okClicked != null)
            {
                okClicked(this);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                if (this.Parent is ToolStripDropDown)
                    (this.Parent as ToolStripDropDown).Hide();
            }
            if (cancelClicked != null)
            {
                cancelClicked(this);
            }
        }

        private List<System.Windows.Forms.Control> _DynamicControls= new List<Control>();
        /// <summary>
        /// Maps an LDAP attribute name to the suggestions for its text editor; may be null, in
        /// which case no autocompletion is set.
        /// </summary>
        public Dictionary<string, List<string>> controlsWithContent;
        /// <summary>
        /// Walks every tab's table and keeps only editors whose NeedUpdate is true. GetAttribute is
        /// called on every editor, but its result is kept only for those. The indexer is used, so
        /// if two editors report the same key, the later one in tab and row order wins.
        /// </summary>
        public Dictionary<string, object> GetAttributesAsDic()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();

            foreach (TabPage page in tabMultiProperties.TabPages)
            {
                foreach (Control item in page.Controls)
                {
                    if (item is TableLayoutPanel)
                    {
                        foreach (Control panelControl in item.Controls)
                        {
                            if (panelControl is AttributeBase)
                            {
                                AttributeBase attrBase = panelControl as AttributeBase;
                                KeyValuePair<string, object> attr = attrBase.GetAttribute();
                                if (attrBase.NeedUpdate())
                                {
                                    values[attr.Key] = attr.Value;
                                }
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Same walk as GetAttributesAsDic, but returns each changed editor's parameters as a list
        /// in tab and row order, so duplicates are kept.
        /// </summary>
        public List<GeneralLib.DesktopControls.ADPropertyParameters> GetAttributesAsTemplate()
        {
            List<GeneralLib.DesktopControls.ADPropertyParameters> values = new List<GeneralLib.DesktopControls.ADPropertyParameters>();

            foreach (TabPage page in tabMultiProperties.TabPages)
            {
                foreach (Control item in page.Controls)
                {
                    if (item is TableLayoutPanel)
                    {
                        foreach (Control panelControl in item.Controls)
                        {
                            if (panelControl is AttributeBase)
                            {
                                AttributeBase attrBase = panelControl as AttributeBase;
                                if (attrBase.NeedUpdate())
                                {
                                    GeneralLib.DesktopControls.ADPropertyParameters attr = attrBase.GetAttributeAsTemp();
                                    values.Add(attr);
                                }
                            }
                        }
                    }
                }
            }
            return values;
        }

        private void panelHeader_Paint(object sender, PaintEventArgs e)
        {
            FormBase.PaintHeaderLabel(sender as Control, e);
        }

        /// <summary>
        /// Covers only text editors tracked in _DynamicControls, pairing key and value text for
        /// those that changed. Dictionary.Add throws if two of them report the same key.
        /// </summary>
        public Dictionary<string, string> GetAutoCompletionControlContent()
        {
            Dictionary<string, string> contentPair = new Dictionary<string, string>();
            foreach (Control control in _DynamicControls)
            {
                if (control is UCText && (control as UCText).NeedUpdate())
                {
                    KeyValuePair<string, object> attr = (control as UCText).GetAttribute();
                    contentPair.Add(attr.Key, attr.Value.ToString());
                }
            }
            return contentPair;
        }

        /// <summary>
        /// The delegate type serves both the OK and the Cancel callback fields.
        /// </summary>
        public delegate void OKClicked(Control sender);
        public OKClicked okClicked;
        public OKClicked cancelClicked;
        /// <summary>
        /// Write-only: it toggles the header label, even though the name says header.
        /// </summary>
        public bool HideHeader
        {
            set { this.labelUserName.Visible = value; }
        }

        private System.ComponentModel.IContainer components = null;
        private GeneralLib.FormUtil.BELLARIATabControl tabMultiProperties;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxOverWrite;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelOverWrite;

        /// <summary>
        /// Disposes the components container when disposing from code, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The main layout is three rows: a header at about 5.4 percent, the tabs at about 94.6
        /// percent, and a fixed 36-pixel bottom bar. In that bar, the 200-pixel button panel is
        /// docked right and the 214-pixel overwrite panel docked left. Cancel also carries
        /// DialogResult.Cancel. SuspendLayout and ResumeLayout group the changes into one layout
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxOverWrite = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tabMultiProperties = new GeneralLib.FormUtil.BELLARIATabControl();
            this.labelUserName = new System.Windows.Forms.Label();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelOverWrite = new System.Windows.Forms.Panel();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelOverWrite.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxOverWrite
            // 
            this.checkBoxOverWrite.AutoSize = true;
            this.checkBoxOverWrite.Location = new System.Drawing.Point(6, 12);
            this.checkBoxOverWrite.Name = LanguageUtil.GetString(4780);
            this.checkBoxOverWrite.Size = new System.Drawing.Size(172, 17);
            this.checkBoxOverWrite.TabIndex = 4;
            this.checkBoxOverWrite.Text = LanguageUtil.GetString(4806);
            this.checkBoxOverWrite.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(122, 8);
            this.buttonCancel.Name = LanguageUtil.GetString(4872);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = LanguageUtil.GetString(4894);
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(41, 8);
            this.buttonOK.Name = LanguageUtil.GetString(4910);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = LanguageUtil.GetString(4928);
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // tabMultiProperties
            // 
            this.tabMultiProperties.DisplayStyle = GeneralLib.FormUtil.TabStyle.VisualStudio;
            this.tabMultiProperties.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.tabMultiProperties.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.tabMultiProperties.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(132, 130, 132);
            this.tabMultiProperties.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.tabMultiProperties.DisplayStyleProvider.FocusTrack = false;
            this.tabMultiProperties.DisplayStyleProvider.HotTrack = true;
            this.tabMultiProperties.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tabMultiProperties.DisplayStyleProvider.Opacity = 1F;
            this.tabMultiProperties.DisplayStyleProvider.Overlap = 7;
            this.tabMultiProperties.DisplayStyleProvider.Padding = new System.Drawing.Point(14, 1);
            this.tabMultiProperties.DisplayStyleProvider.ShowTabCloser = false;
            this.tabMultiProperties.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.tabMultiProperties.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.tabMultiProperties.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.tabMultiProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMultiProperties.HotTrack = true;
            this.tabMultiProperties.Location = new System.Drawing.Point(3, 24);
            this.tabMultiProperties.Name = LanguageUtil.GetString(4940);
            this.tabMultiProperties.SelectedIndex = 0;
            this.tabMultiProperties.Size = new System.Drawing.Size(569, 372);
            this.tabMultiProperties.TabIndex = 1;
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelUserName.Font = new System.Drawing.Font(LanguageUtil.GetString(4966), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUserName.Location = new System.Drawing.Point(0, 0);
            this.labelUserName.Margin = new System.Windows.Forms.Padding(0);
            this.labelUserName.Name = LanguageUtil.GetString(5010);
            this.labelUserName.Size = new System.Drawing.Size(575, 21);
            this.labelUserName.TabIndex = 5;
            this.labelUserName.Text = LanguageUtil.GetString(5030);
            this.labelUserName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelUserName.Paint += new System.Windows.Forms.PaintEventHandler(this.panelHeader_Paint);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.labelUserName, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.tabMultiProperties, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panelBottom, 0, 2);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = LanguageUtil.GetString(5044);
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.395683F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 94.60432F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(575, 436);
            this.tableLayoutPanelMain.TabIndex = 6;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelButtons);
            this.panelBottom.Controls.Add(this.panelOverWrite);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 399);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panelBottom.Name = LanguageUtil.GetString(5082);
            this.panelBottom.Size = new System.Drawing.Size(575, 37);
            this.panelBottom.TabIndex = 6;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelButtons.Location = new System.Drawing.Point(375, 0);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelButtons.Name = LanguageUtil.GetString(5098);
            this.panelButtons.Size = new System.Drawing.Size(200, 37);
            this.panelButtons.TabIndex = 6;
            // 
            // panelOverWrite
            // 
            this.panelOverWrite.Controls.Add(this.checkBoxOverWrite);
            this.panelOverWrite.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelOverWrite.Location = new System.Drawing.Point(0, 0);
            this.panelOverWrite.Margin = new System.Windows.Forms.Padding(0);
            this.panelOverWrite.Name = LanguageUtil.GetString(5114);
            this.panelOverWrite.Size = new System.Drawing.Size(214, 37);
            this.panelOverWrite.TabIndex = 5;
            // 
            // FormADProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = LanguageUtil.GetString(5130);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(575, 436);
            this.Load += new System.EventHandler(this.FormADProperties_Load);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelOverWrite.ResumeLayout(false);
            this.panelOverWrite.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
