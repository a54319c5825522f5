using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System;
using ValriRix.StaticUtil;
using System.Globalization;
using System.Drawing.Imaging;
using GeneralLib.Export;
using System.Windows.Forms.DataVisualization.Charting;
using GeneralLib;
using GeneralLib.FormUtil;

namespace ValriRix
{
    /// <summary>
    /// FormBase class is the base class for the other forms, and it is an instance of System.Windows.Forms -> Form class. 
    /// It applies the color theme to the controls of the application forms and holds the domain, scope and license state.
    /// It must be inherited by all forms that must be displayed in order to get these base configurations.
    /// </summary>
    public class FormBase: Form
    {
        #region Class Members

        protected IContainer components = null;
        /// <summary>
        /// Object which implements the green color style theme to application controls.
        /// </summary>
        public static ASNThemeManager themeManager = new ASNThemeManager(ASNThemes.Green);
        /// <summary>
        /// Domain controller's name.
        /// </summary>
        public static string CurrentDomainController = String.Empty;
        /// <summary>
        /// Distinguished Name of scope that specific user account belongs to.
        /// </summary>
        public static string CurrentDomainScope = String.Empty;
        /// <summary>
        /// Domain name of logged on user.
        /// </summary>
        public static string CurrentDomainName = String.Empty;
        /// <summary>
        /// An ScopeManagement object has connection to Active Directory server and information about user account and settings.
        /// </summary>
        public static ScopeManagement CurrentScopeMgmt = null;
        /// <summary>
        /// Application title
        /// </summary>
        public static string ApplicationName;
        /// <summary>
        /// Application global font mode
        /// </summary>
        public static FontMode fontMode = FontMode.Normal;
        /// <summary>
        /// Flag if the application runs as trial version
        /// </summary>
        public static bool IsTrialVersion = true;
        /// <summary>
        /// Flag if software license is valid or not
        /// </summary>
        public static bool IsLicensed = false;
        /// <summary>
        /// Application form's icon
        /// </summary>
        public static Icon FormIco = null;

        // Cell mouse over state handling
        private List<TextBox> txtBoxes      = new List<TextBox>();
        private int lastRowOver             = -1;
       
        #endregion

        #region Methods

        /// <summary>
        /// Clean up any child forms
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }       

        private void InitializeComponent () 
        {
                System.ComponentModel.ComponentResourceManager resources
                        = new System.ComponentModel.ComponentResourceManager(typeof(FormBase));
                this.SuspendLayout();
                // 
                // FormBase
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.BackColor = System.Drawing.Color.White;
                this.ClientSize = new System.Drawing.Size(426, 423);
                this.Font = new System.Drawing.Font("Calibri", 12F);
                this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
                this.Name = "FormBase";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "FormBase";
                this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormBase_Paint);
                this.ResumeLayout(false);
        }

        /// <summary>
        /// Constructor of FormBase
        /// </summary>
        public FormBase()
        {
                //
                // The InitializeComponent() call is required for Windows Forms designer support.
                //
                InitializeComponent();

                if (FormIco != null)
                    this.Icon = FormIco;

                if (fontMode == FontMode.Normal)
                    this.Font = new Font("Arial", 8.25f);

                if (themeManager == null)
                    themeManager = new ASNThemeManager(ASNThemes.Green);

                this.DoubleBuffered = true;
        }

        /// <summary>
        /// Used to set the same styles to all the controls of each form. Parent Control must be given as parameter.
        /// </summary>
        /// <param name="ctrlParent"></param>
        public void SetControlStyles(Control ctrlParent)
        {
                // Get all controls
                List<Control> list = new List<Control>();
                GetAllControl(ctrlParent, list);

                // Apply color scheme in All components
                foreach (Control ctrl in list)
                        ApplyControlStyle(ctrl);
                
                // Apply components style
                SetComponentsStyle();
        }

        /// <summary>
        /// Used to set the same styles to all the controls of each form.
        /// </summary>
        public void SetControlStyles() 
        {
                // Get all controls
                List<Control> list = new List<Control>();
                GetAllControl(this, list);

                // Apply color scheme in All components
                foreach (Control ctrl in list)
                        ApplyControlStyle(ctrl);

                // Apply components style
                SetComponentsStyle();
        }
        
        /// <summary>
        /// Applies specific design (color scheme) to given control.
        /// </summary>
        /// <param name="ctrl"></param>
        public static void ApplyControlStyle(Control ctrl)
        {
            // Font family of every control
            ctrl.Font = new Font("Segoe UI", ctrl.Font.Size, ctrl.Font.Style);

            // Text Boxes
            if (ctrl is TextBox)
            {
                TextBox txt = ctrl as TextBox;

                // Text boxes of numeric controls keep their style
                if (txt.Parent is NumericUpDown)
                    return;

                txt.BorderStyle = txt.BorderStyle == BorderStyle.None ? BorderStyle.None : BorderStyle.FixedSingle;
            }
            // Link Label color
            else if (ctrl is LinkLabel)
            {
                LinkLabel lnkLbl = ctrl as LinkLabel;
                lnkLbl.LinkColor = themeManager.LabelHeaderForeColor;

                if (ctrl.Tag == (object)"LNK_HEADER")
                {
                    ctrl.BackColor = themeManager.LabelHeaderForeColor;
                    lnkLbl.LinkColor = Color.White;
                }
            }
            // Back Panel
            else if (ctrl is Panel)
            {
                Panel pnl = (Panel)ctrl;
                if (pnl.Tag != null)
                {
                    ApplySecondMenuDesign(pnl);
                }
            }
            // Label
            else if (ctrl is Label)
            {
                if (ctrl.Tag != null)
                {
                    ctrl.BackColor = themeManager.DataGridViewSelectedCellBackColor;

                    if (ctrl.Tag == (object)"lblFormHeader")
                    {
                        ctrl.BackColor = themeManager.DataGridViewSelectedCellBackColor;
                        ctrl.ForeColor = Color.White;
                    }
                }
            }
            // Tab Control
            else if (ctrl is ASNTabControl)
            {
                ASNTabControl tabCtrl = ctrl as ASNTabControl;
                tabCtrl.DisplayStyle = TabStyle.Rounded;

                (tabCtrl.DisplayStyleProvider as TabStyleProvider).TabDarkBackColor = themeManager.LabelHeaderForeColor;
                (tabCtrl.DisplayStyleProvider as TabStyleProvider).TabLightBackColor = themeManager.DataGridViewHeaderEdgeBackColor;

                tabCtrl.DisplayStyleProvider.TextColorSelected = themeManager.DataGridViewSelectionForeColor;
                tabCtrl.DisplayStyleProvider.TextColor = Color.White;
            }
            // Status Strip
            else if (ctrl is StatusStrip)
            {
                // StatusStrip Color
                ((StatusStrip)ctrl).BackColor = themeManager.LabelHeaderBackColor;
            }
            // Binding Navigator
            else if (ctrl is BindingNavigator)
            {
                BindingNavigator navigator = ctrl as BindingNavigator;
                navigator.Renderer = new ASNRenderer();

                // Colors
                if (ctrl.Tag != null && "NAV_SELECTED" == ctrl.Tag.ToString())
                    navigator.BackColor = themeManager.DataGridViewSelectedCellBackColor;
                else if (ctrl.Tag != null && "NAV_GRADIENT" == ctrl.Tag.ToString())
                    navigator.Paint += new PaintEventHandler(BindingNavigator_Paint);
                else
                    navigator.BackColor = Color.Transparent;
            }
            // Tree View
            else if (ctrl is TreeView)
            {
                TreeView treeView = ctrl as TreeView;
                treeView.FullRowSelect = true;
                treeView.ShowLines = true;
                treeView.ShowPlusMinus = true;
                treeView.ShowRootLines = true;
                treeView.BackColor = Color.White;
                treeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
                treeView.DrawNode += new DrawTreeNodeEventHandler(TreeView_DrawNode);
            }
            // Button style
            else if (ctrl is Button)
            {
                Button btn = ctrl as Button;

                // Buttons without a tag only
                if (btn.Tag == null)
                {
                    btn.FlatStyle = FlatStyle.Flat;
                    btn.BackColor = themeManager.ButtonBackColor;
                    btn.ForeColor = Color.White;
                }
            }
            // Combo Box
            else if (ctrl is ComboBox)
            {
                ComboBox cmbBox = ctrl as ComboBox;

                cmbBox.DrawMode = DrawMode.OwnerDrawFixed;
                cmbBox.BackColor = StringToColor("333333");
                cmbBox.ForeColor = Color.White;
                cmbBox.FlatStyle = FlatStyle.Flat;

                cmbBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
            }
            // DataGrid
            else if (ctrl is DataGridView)
            {
                DataGridView dgv = (ctrl as DataGridView);

                dgv.BackgroundColor = Color.White;
                dgv.ColumnHeadersHeight = 50;

                // Seperator color
                dgv.GridColor = StringToColor(WebColors.GRAY_LIGHT);
                dgv.CellBorderStyle = DataGridViewCellBorderStyle.Single;

                // Header Style
                dgv.ColumnHeadersDefaultCellStyle.ForeColor = themeManager.LabelHeaderForeColor;
                dgv.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);

                // Data Style
                dgv.DefaultCellStyle.SelectionBackColor = themeManager.DataGridViewSelectedCellBackColor;
                dgv.DefaultCellStyle.SelectionForeColor = themeManager.DataGridViewSelectionForeColor;
                dgv.DefaultCellStyle.ForeColor = Color.Black;

                // RowsDefaultCellStyle
                dgv.RowsDefaultCellStyle.Font = new Font("Segoe UI", 8.25f);

                // Paint Function
                dgv.CellPainting += new DataGridViewCellPaintingEventHandler(DataGridView_CellPainting);

                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    // Columns
                    if (col is DataGridViewButtonColumn)
                    {
                        (col as DataGridViewButtonColumn).FlatStyle = FlatStyle.Flat;
                        (col as DataGridViewButtonColumn).DefaultCellStyle.BackColor = themeManager.ButtonBackColor;
                        (col as DataGridViewButtonColumn).DefaultCellStyle.ForeColor = Color.White;
                    }
                }

                dgv.ColumnHeadersDefaultCellStyle.Padding = new Padding(10, 5, 10, 5);
            }
            // Split container
            else if (ctrl is SplitContainer)
            {
                ((SplitContainer)ctrl).Paint += new PaintEventHandler(SplitContainer_Paint);
            }
            // Rich Text Box
            else if (ctrl is RichTextBox)
            {
                RichTextBox rtb = ctrl as RichTextBox;
                rtb.BackColor = Color.White;
                rtb.BorderStyle = BorderStyle.None;
                rtb.ReadOnly = true;
                rtb.Margin = new Padding(0);
                rtb.Cursor = Cursors.Default;
                rtb.AcceptsTab = false;

                if (ctrl.Tag != null && "RTB_HIGHLIGHT" == ctrl.Tag.ToString())
                    rtb.ForeColor = Color.DarkViolet;
                else
                    rtb.ForeColor = themeManager.LabelHeaderForeColor;
            }
            // Charts
            else if (ctrl is Chart)
            {
                Chart chart = (Chart)ctrl;

                if (chart.Titles.Count > 0)
                    chart.Titles[0].ForeColor = themeManager.LabelHeaderForeColor;

                if (chart.Series.Count > 0)
                {
                    for (int i = 0; i < chart.Series[0].Points.Count; i++)
                    {
                        if (chart.Series[0].ChartType != SeriesChartType.Pie)
                            chart.Series[0].Points[i].Color = themeManager.ChartPoints[0];
                    }
                }

                chart.Invalidate();
            }
        }

        /// <summary>
        /// Paint textboxes with a colored border.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="e"></param>
        public static void PaintTextBoxes(Control container, PaintEventArgs e)
        {
            List<Control> list = new List<Control>();
            GetAllControl(container, list);
            foreach (Control c in list)
            {
                if (fontMode == FontMode.Normal)
                    continue;

                if (c is TextBox)
                {
                    int offset = 2;
                    Rectangle rec = new Rectangle(c.Location.X - offset, c.Location.Y - offset, c.Width + offset * 2, c.Height + offset * 2);
                    e.Graphics.DrawRectangle(new Pen(themeManager.ButtonBackColor), rec);
                }
            }
        }

        /// <summary>
        /// Custom paint of BindingNavigator
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void BindingNavigator_Paint(object c, PaintEventArgs e)
        {
            LinearGradientBrush lgb = new LinearGradientBrush(((BindingNavigator)c).ClientRectangle, 
                                                        Color.Red, 
                                                        Color.White, 
                                                        LinearGradientMode.Vertical);

            ColorBlend cb = new ColorBlend();
            Color colorStart = StringToColor("FFFFFF");
            cb.Positions = new[] { 0, 0.75f, 1.0f };
            cb.Colors = new Color[] { colorStart, 
                                      themeManager.LabelHeaderBackColor, 
                                      themeManager.LabelHeaderBackColor };
            
            lgb.InterpolationColors = cb;

            // Paint from top to bottom
            e.Graphics.FillRectangle(lgb, ((BindingNavigator)c).ClientRectangle);
        }

        /// <summary>
        /// Highlights the row under the mouse
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private void DataGridView_MouseMove(object c, MouseEventArgs e)
        {
            DataGridView dgv = c as DataGridView;
            int row = dgv.HitTest(e.X, e.Y).RowIndex;

            if (row < 0 || row == dgv.NewRowIndex)
                return;

            if (lastRowOver != -1 && row != lastRowOver)
                dgv.Rows[lastRowOver].DefaultCellStyle.BackColor = Color.White;

            dgv.Rows[row].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            lastRowOver = row;
        }

        /// <summary>
        /// Double click on a row
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private void DataGridView_CellDoubleClick(object c, DataGridViewCellEventArgs e)
        {
            // Only if user selects the row
            if (e.RowIndex >= 0)
            {
                ((DataGridView)c).Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;               
            }
        }

        /// <summary>
        /// User selects a row
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private void DataGridView_CellClick(object c, DataGridViewCellEventArgs e)
        {
            // Only if user selects the row
            if (e.RowIndex >= 0)
            {
                ((DataGridView)c).Rows[e.RowIndex].DefaultCellStyle.BackColor = themeManager.LabelHeaderBackColor;
            }
        }

        /// <summary>
        /// Paints the splitter of a SplitContainer
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void SplitContainer_Paint(object c, PaintEventArgs e)
        {
           e.Graphics.FillRectangle(new SolidBrush(themeManager.DataGridViewSelectedCellBackColor), 
                ((SplitContainer)c).SplitterRectangle);
        }

        /// <summary>
        /// Sets style to form's components which are not visible on interface, but available on code.
        /// </summary>
        public void SetComponentsStyle()
        {
            if (components == null)
                return;

            foreach (Component c in components.Components)
            {
                if (c is System.Windows.Forms.ToolTip)
                {
                    ((System.Windows.Forms.ToolTip)c).BackColor = themeManager.DataGridViewSelectedCellBackColor;
                    ((System.Windows.Forms.ToolTip)c).ForeColor = themeManager.DataGridViewSelectionForeColor;
                    ((System.Windows.Forms.ToolTip)c).IsBalloon = (true);
                }
                else if (c is System.Windows.Forms.ContextMenuStrip)
                {
                    ((System.Windows.Forms.ContextMenuStrip)c).Renderer = new ASNRenderer();
                }
                else if (c is System.Windows.Forms.StatusStrip)
                {
                    ((System.Windows.Forms.StatusStrip)c).BackColor = themeManager.LabelHeaderBackColor;
                }
            }
        }

        /// <summary>
        /// Base
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetControlStyles();
        }

        /// <summary>
        /// Customize the treeView colors and paint with font styles
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void TreeView_DrawNode(object c, DrawTreeNodeEventArgs e)
        {
            Font f = e.Node.NodeFont;
            if (f == null)
                f = e.Node.TreeView.Font;

            Color foreColor = themeManager.DataGridViewSelectionForeColor;

            if (e.Node == e.Node.TreeView.SelectedNode)
            {
                Color backColor = themeManager.DataGridViewSelectedCellBackColor;
                Rectangle bounds = e.Bounds;

                e.Graphics.FillRectangle(new SolidBrush(backColor), bounds);
                ControlPaint.DrawFocusRectangle(e.Graphics, bounds, foreColor, backColor);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, f, bounds, foreColor, TextFormatFlags.Default);
                return;
            }

            TextRenderer.DrawText(e.Graphics, e.Node.Text, f, e.Bounds, foreColor, TextFormatFlags.Default);
        }

        /// <summary>
        /// Color schemes for ComboBox
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void ComboBox_DrawItem(object c, DrawItemEventArgs e)
        {
            ComboBox cmbBox = c as ComboBox;

            if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
                e.Graphics.FillRectangle(new SolidBrush(themeManager.ComboBoxBackColor), e.Bounds);
            else
                e.Graphics.FillRectangle(new SolidBrush(themeManager.ComboBoxSelectionBackColor), e.Bounds);

            if (e.Index < 0)
                return;

            e.Graphics.DrawString(cmbBox.Items[e.Index].ToString(), e.Font, new SolidBrush(Color.White), new PointF(e.Bounds.X, e.Bounds.Y));
        }

        /// <summary>
        /// Gradient design for a button
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private void Button_ApplyGradient(object c, EventArgs e)
        {
            Color colorTop = StringToColor("000000");

            Color colorMiddle = StringToColor("4B4B4B");

            Color colorBottom = StringToColor("4B4B4B");

            Button btn;
            LinearGradientBrush brush;
            ColorBlend cBlend;

            btn = c as Button;
            btn.ForeColor = Color.White;

            // Button Gradient color
            brush = new LinearGradientBrush(btn.Bounds, colorTop, colorBottom, 90, true);

            cBlend = new ColorBlend();
            cBlend.Positions = new[] { 0, .5f, 1.0f };
            cBlend.Colors = new Color[] { colorTop, colorMiddle, colorBottom };

            brush.InterpolationColors = cBlend;

            btn.CreateGraphics();
        }

        /// <summary>
        /// Round corners on image
        /// </summary>
        /// <param name="g"></param>
        /// <param name="color"></param>
        /// <param name="rec"></param>
        /// <param name="radius"></param>
        /// <param name="corners"></param>
        public static void DrawRoundedRectangle(Graphics g, Color color, Rectangle rec, int radius, RoundedCorners corners)
        {
            using (var brush = new SolidBrush(color))
            {
                var x = rec.X; 
                var y = rec.Y;
                var diameter = radius * 2;

                var rect2 = new Rectangle(x, y + radius, rec.Width, rec.Height - diameter);
                var rect1 = new Rectangle(x + radius, y, rec.Width - diameter, rec.Height);

                g.FillRectangle(brush, rect2);
                g.FillRectangle(brush, rect1);
                
                if ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
                {
                    g.FillEllipse(brush, x, y, diameter, diameter);
                }
                else
                {
                    g.FillRectangle(brush, x, y, diameter, diameter);
                }
              
                if ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight)
                {
                    g.FillEllipse(brush, x + rec.Width - (diameter + 1), y, diameter, diameter);
                }
                else
                {
                    g.FillRectangle(brush, x + rec.Width - (diameter + 1), y, diameter, diameter);
                }

                if ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
                {
                    g.FillEllipse(brush, x, y + rec.Height - (diameter + 1), diameter, diameter);
                }
                else
                {
                    g.FillRectangle(brush, x, y + rec.Height - (diameter + 1), diameter, diameter);
                }

                if ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
                {
                    g.FillEllipse(brush, x + rec.Width - (diameter + 1), y + rec.Height - (diameter + 1),
                        diameter, diameter);
                }
                else
                {
                    g.FillRectangle(brush, x + rec.Width - (diameter + 1), y + rec.Height - (diameter + 1),
                        diameter, diameter);
                }
            }
        }
        
        /// <summary>
        /// Converts color code string to Color structure.
        /// </summary>
        /// <param name="colorCode"></param>
        /// <returns></returns>
        public static Color StringToColor(string colorCode)
        {
            int r = 0;
            int g = 0;
            int b = 0;

            //2,2,2
            r = int.Parse(colorCode.Substring(0, 2), NumberStyles.AllowHexSpecifier);
            g = int.Parse(colorCode.Substring(2, 2), NumberStyles.AllowHexSpecifier);
            b = int.Parse(colorCode.Substring(4, 2), NumberStyles.AllowHexSpecifier);

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Button paint method
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private void Button_Paint(object c, System.Windows.Forms.PaintEventArgs e) 
        {
        }

        /// <summary>
        /// Add round rectangle as border with corners as seen on an image.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="color">Border color</param>
        /// <param name="rec">Border's container</param>
        /// <param name="radius"></param>
        /// <param name="borderWidth"></param>
        /// <param name="corners"></param>
        public static void DrawRoundedBorder(Graphics g, Color color, Rectangle rec, int radius, int borderWidth, RoundedCorners corners)
        {
            using (var img = new Bitmap(rec.Width, rec.Height))
            {
                using (var graph = Graphics.FromImage(img))
                {
                    var r = new Rectangle(0, 0, rec.Width, rec.Height);

                    graph.Clear(Color.Green);

                    DrawRoundedRectangle(graph, color, r, radius, corners);

                    r.Height -= borderWidth << 1;
                    r.Width -= borderWidth << 1;
                    r.X += borderWidth;
                    r.Y += borderWidth;

                    DrawRoundedRectangle(graph, Color.Green, r, radius - borderWidth, corners);

                    using (var attr = new ImageAttributes())
                    {
                        attr.SetColorKey(Color.Green, Color.Green);

                        g.DrawImage(img, rec, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
                    }
                }
            }
        }

        /// <summary>
        /// DataGridViewCellPaintingEventHandler
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void DataGridView_CellPainting(object c, DataGridViewCellPaintingEventArgs e) 
        {
            // Column headers
            if (e.RowIndex == -1)
            {
                Color colorTop = themeManager.LabelHeaderBackColor;
                Color colorMiddle = themeManager.LabelHeaderBackColor;
                Color colorBottom = themeManager.DataGridViewHeaderEdgeBackColor;

                LinearGradientBrush brush = new LinearGradientBrush(e.CellBounds, colorTop, colorBottom, 90f, true);

                ColorBlend cBlend = new ColorBlend();
                cBlend.Positions = new[] { 0, 0.75f, 1.0f };
                cBlend.Colors = new Color[] { colorTop, colorMiddle, colorBottom };
                brush.InterpolationColors = cBlend;

                e.Graphics.FillRectangle(brush, e.CellBounds);
                e.PaintContent(e.ClipBounds);
                e.Handled = true;

                e.Graphics.DrawRectangle(new Pen(StringToColor("D3D3D3"), 1f), e.CellBounds);
                return;
            }

            // Body rows
            e.Graphics.DrawRectangle(new Pen(StringToColor("F5F5F5"), 3f), e.CellBounds);
        }

        /// <summary>
        /// Gets all of the controls in a group
        /// </summary>
        public static void GetAllControl(Control c, List<Control> list)
        {            
            // For each control
            foreach (Control control in c.Controls)
            {
                // Add it to the list
                list.Add(control);
                GetAllControl(control, list);
            }
        }


        /// <summary>
        /// Forms's Load function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormBase_Load(object sender, EventArgs e)
        {
        }        

        /// <summary>
        /// Gets control location relative to form, not screen.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Point GetLocationRelativeToForm(Control c)
        {
            Point formPoint = c.FindForm().PointToClient(c.Parent.PointToScreen(c.Location));
            return formPoint;
        }

        /// <summary>
        /// Paint method
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private void FormBase_Paint(object c, PaintEventArgs e)
        {
        }

        /// <summary>
        /// All the settings for the first menu panel
        /// </summary>
        /// <param name="pnl"></param>
        public static void ApplyFirstMenuDesign(Panel pnl)
        {
            foreach (Control c in pnl.Controls)
            {
                if (c is RadioButton)
                {
                    RadioButton radioButton = (RadioButton)c;
                    radioButton.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
                    radioButton.FlatAppearance.BorderSize = 0;
                    radioButton.BackColor = Color.Transparent;
                    radioButton.ForeColor = themeManager.LabelHeaderForeColor;
                    radioButton.Height = 33;
                    radioButton.Padding = new Padding(5, 5, 5, 5);
                    radioButton.FlatAppearance.CheckedBackColor = themeManager.DataGridViewSelectedCellBackColor;
                    radioButton.FlatAppearance.MouseOverBackColor = themeManager.HeaderItemHoverBackColor;
                }
            }
        }

        /// <summary>
        /// Gradient paint of the main header panel
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void MainHeaderPanel_Paint(object c, PaintEventArgs e)
        {
            if (!(c is Panel))
                return;

            LinearGradientBrush lgb = new LinearGradientBrush(((Panel)c).ClientRectangle,
                                                                Color.Red,
                                                                Color.White,
                                                                LinearGradientMode.Horizontal);
            ColorBlend cb = new ColorBlend();
            Color colorEnd = StringToColor("FFFFFF");
            cb.Positions = new[] { 0, 0.75f, 1.0f };
            cb.Colors = new Color[] { themeManager.MainHeaderStartBackColor,
                                      themeManager.MainHeaderCenterBackColor,
                                      colorEnd };
            lgb.InterpolationColors = cb;

            // Paint from left to right
            e.Graphics.FillRectangle(lgb, ((Panel)c).ClientRectangle);
        }

        /// <summary>
        /// All the settings for the second menu panel
        /// </summary>
        /// <param name="pnlSecond"></param>
        public static void ApplySecondMenuDesign(Panel pnlSecond)
        {
            List<Control> list = new List<Control>();
            GetAllControl(pnlSecond, list);

            foreach (Control c in list)
            {
                if (c is RadioButton)
                {
                    RadioButton radioButton = (RadioButton)c;
                    radioButton.FlatAppearance.BorderSize = 0;

                    // Without a tag it belongs in the standard menu items
                    if (((RadioButton)c).Tag == null)
                        radioButton.ForeColor = themeManager.LabelHeaderForeColor;
                    // With a tag it belongs in submenu items below the standard menu items
                    else
                        radioButton.ForeColor = Color.FromArgb(51, 51, 51);

                    radioButton.Font = new Font("Calibri", 9f);
                    radioButton.BackColor = Color.Transparent;

                    radioButton.FlatAppearance.CheckedBackColor = themeManager.DataGridViewSelectedCellBackColor;
                    radioButton.FlatAppearance.MouseOverBackColor = themeManager.HeaderItemHoverBackColor;
                }
            }
        }

        /// <summary>
        /// Shows child dialog in a parent form with a colored overlay.
        /// </summary>
        /// <param name="currentForm"></param>
        /// <param name="childForm"></param>
        /// <returns></returns>
        public static DialogResult ShowChildDialog(Form currentForm, Form childForm)
        {
            DialogResult diagResult = DialogResult.Cancel;
            ASNPanel pnlTran;

            try
            {
                if (currentForm.Modal)
                    diagResult = childForm.ShowDialog();
                else
                {
                    if (childForm.FormBorderStyle != FormBorderStyle.Sizable)
                        childForm.FormBorderStyle = FormBorderStyle.None;

                    //Panel transparent create
                    pnlTran = new ASNPanel();
                    pnlTran.Margin = new Padding(0);
                    pnlTran.Dock = DockStyle.Fill;

                    // Cover the parent form when there is one
                    if (currentForm.ParentForm != null)
                        currentForm.ParentForm.Controls.Add(pnlTran);
                    else
                        currentForm.Controls.Add(pnlTran);

                    pnlTran.BringToFront();

                    // Show Child
                    diagResult = childForm.ShowDialog();

                    pnlTran.SendToBack();

                    // Remove fake panel
                    if (currentForm.ParentForm != null)
                        currentForm.ParentForm.Controls.Remove(pnlTran);
                    else
                        currentForm.Controls.Remove(pnlTran);

                    // Invalidate if child form is maximized
                    if (currentForm.ParentForm != null)
                        currentForm.ParentForm.Invalidate(true);
                    else
                        currentForm.Invalidate(true);
                }
            }
            catch { }
            return diagResult;
        }
        
        /// <summary>
        /// Paint transparent panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void pnlTransparent_Paint(object sender, PaintEventArgs e)
        {
            Rectangle boundsBorder = new Rectangle(Point.Empty, (sender as ASNPanel).Size);

            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(90, Color.Black)), boundsBorder);
            e.Graphics.DrawRectangle(Pens.Orange, 1, 0, boundsBorder.Width - 2, boundsBorder.Height - 1);
        }

        /// <summary>
        /// Paints a header label: the theme's header gradient with the label's text in white.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void PaintHeaderLabel(object sender, PaintEventArgs e)
        {
            Control label = (Control)sender;
            Rectangle rect = label.ClientRectangle;
            if (rect.Width == 0 || rect.Height == 0)
                return;

            using (LinearGradientBrush lgb = new LinearGradientBrush(rect, themeManager.MainHeaderStartBackColor, themeManager.MainHeaderCenterBackColor, LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(lgb, rect);
            TextRenderer.DrawText(e.Graphics, label.Text, label.Font, rect, Color.White, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Paints a control's background with the theme's header colour fading from white (top to bottom).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void DrawBackground(object sender, PaintEventArgs e)
        {
            Rectangle rect = ((Control)sender).ClientRectangle;
            if (rect.Width == 0 || rect.Height == 0)
                return;

            using (LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.White, themeManager.LabelHeaderBackColor, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(lgb, rect);
        }

        /// <summary>
        /// Gradient paint of the second header panel
        /// </summary>
        /// <param name="c"></param>
        /// <param name="e"></param>
        private static void SecondHeaderPanel_Paint(object c, PaintEventArgs e)
        {
            LinearGradientBrush lgb = new LinearGradientBrush(((Panel)c).ClientRectangle,
                                                                Color.Red,
                                                                Color.White,
                                                                LinearGradientMode.Horizontal);
            ColorBlend cb = new ColorBlend();
            Color colorEnd = StringToColor("FFFFFF");
            cb.Positions = new[] { 0, 0.75f, 1.0f };
            cb.Colors = new Color[] { themeManager.HeaderItemSelectedBackColor,
                                      themeManager.SecondHeaderCenterBackColor,
                                      colorEnd };
            lgb.InterpolationColors = cb;

            // Paint from left to right
            e.Graphics.FillRectangle(lgb, ((Panel)c).ClientRectangle);
        }
    }
    #endregion // Methods
}
