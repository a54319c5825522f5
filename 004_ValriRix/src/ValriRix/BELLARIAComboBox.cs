/*
 * Draws a combo box by hand. The constructor turns on user painting and fixed owner drawing, so
 * OnPaint draws the closed control and cbo_DrawItem draws each list entry. In drop-down-list mode
 * OnPaint fills a rounded gradient shape built by GetFigurePath and writes the current text. In
 * the editable modes it instead overlays a borderless child TextBox that shows that text. Both
 * modes then draw a themed border and a triangular arrow, and every Text change repaints through
 * PerformSearch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ValriRix
{
    public partial class BELLARIAComboBox : ComboBox
    {
        /// <summary>
        /// Gradient end colours and corner radius in pixels, used only in drop-down-list mode; both
        /// colours start as white, so the fill is flat until they are changed.
        /// </summary>
        private Color fromColor;
        private Color toColor;
        private int roundness;
        private Font font;
        /// <summary>
        /// Created lazily by OnPaint in the editable modes and reused on later paints.
        /// </summary>
        private TextBox editBox;

        public BELLARIAComboBox()
        {
            fromColor = Color.White;
            toColor = Color.White;

            roundness = 1;
            SetDefaultSize();
            // Without UserPaint the OnPaint override below would not draw the closed control.
            SetStyle(ControlStyles.UserPaint, true);
            font = new Font(FontController.decideFont(FontConstants.ARIAL), 10, FontStyle.Regular, GraphicsUnit.Point, 0);
            DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(cbo_DrawItem);

            // Repaints so the drawn text or the edit box follows each Text change.
            this.TextChanged += new EventHandler(PerformSearch);
        }

        private void PerformSearch(object c, EventArgs e)
        {
            Invalidate();
        }
        private void cbo_DrawItem(object c, DrawItemEventArgs e)
        {
            ComboBox comboBox = c as ComboBox;

            if (e.State.HasFlag(DrawItemState.Selected))
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.Orange), e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
            }

            // Index is -1 when there is no item to draw, so only the background is filled.
            if (e.Index >= 0)
            {
                e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, new SolidBrush(Color.Blue), new PointF(e.Bounds.X, e.Bounds.Y));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g;
            Rectangle r;
            SolidBrush b;
            Rectangle inner;
            GraphicsPath gP;
            Brush brsh;
            int handle;
            Point p1, p2, p3;

            g = e.Graphics;
            // Shrunk by two pixels in width and height so the border drawn with it stays inside
            // the client area.
            inner = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 2, ClientRectangle.Height - 2);

            if (DropDownStyle == ComboBoxStyle.DropDownList)
            {
                b = new SolidBrush(BackColor);
                g.FillRectangle(b, ClientRectangle);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                r = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                gP = GetFigurePath(r, roundness, 0);
                brsh = new LinearGradientBrush(r, fromColor, toColor, LinearGradientMode.Horizontal);
                g.FillPath(brsh, gP);

                // A second pass inset by two pixels on each side, drawn over the first.
                r = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                gP = GetFigurePath(r, roundness, 2);
                brsh = new LinearGradientBrush(r, fromColor, toColor, LinearGradientMode.Horizontal);
                g.FillPath(brsh, gP);

                g.DrawString(Text, Font, new SolidBrush(FormBase.themeManager.LabelHeaderForeColor), new Point(ClientRectangle.X + 2, ClientRectangle.Y + 3));
            }
            else
            {
                // Creates the edit box only while the control has no children; its width leaves 15
                // pixels free for the arrow.
                if (Controls.Count == 0)
                {
                    editBox = new TextBox();
                    editBox.BorderStyle = BorderStyle.None;
                    editBox.Font = this.font;
                    editBox.Width = inner.Width - 15;
                    editBox.Location = inner.Location;
                    Controls.Add(editBox);
                }
                // Copied on every paint, so the box shows the combo's current Text after a change.
                editBox.Text = Text;
                editBox.BringToFront();
            }

            g.DrawRectangle(new Pen(new SolidBrush(FormBase.themeManager.LabelHeaderForeColor)), inner);

            // For Height 20, handle is 5, the arrow's base runs from Width-26 to Width-6 at y 5,
            // and its tip sits at Width-16, y 15.
            handle = (int)(Height * 0.25);
            p1 = new Point(ClientRectangle.X + Width - 26, handle);
            p2 = new Point(ClientRectangle.X + Width - 6, handle);
            p3 = new Point(ClientRectangle.X - 16 + Width, (int)(Height * 0.5f) + handle);

            g.FillPolygon(new SolidBrush(FormBase.themeManager.ButtonBackColor), new Point[] { p1, p2, p3 });
        }

        /// <summary>
        /// Builds a closed rounded rectangle from four corner arcs of diameter curve*2, inset by
        /// offset and traced clockwise from the top-left; for r width 99, offset 2 and curve 1 the
        /// top-right arc starts at x 95.
        /// </summary>
        private GraphicsPath GetFigurePath(Rectangle r, int curve, int offset)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddArc(r.X + offset, r.Y + offset, curve * 2, curve * 2, 180, 90);
            graphicsPath.AddArc(r.X + r.Width - offset - curve * 2, r.Y + offset, curve * 2, curve * 2, 270, 90);
            graphicsPath.AddArc(r.X + r.Width - offset - curve * 2, r.Y + r.Height - offset - curve * 2, curve * 2, curve * 2, 0, 90);
            graphicsPath.AddArc(r.X + offset, r.Y + r.Height - offset - curve * 2, curve * 2, curve * 2, 90, 90);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
