/*
 * Text box that draws itself. With UserPaint on, OnPaint outlines the client area and renders the
 * text in a 12-point font, both in the theme's label header colour. Click, double-click and focus
 * changes only invalidate the control, so each of them leads to a repaint.
 */
using System.Drawing;

using System.Windows.Forms;
using System;
using System.Runtime.CompilerServices;

namespace ValriRix
{
    public partial class BELLARIATextBox : TextBox
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BELLARIATextBox()
        {
            disEvents();
            InitializeControl(this);
            SetStyle(ControlStyles.UserPaint,true);
            this.ForeColor = FormBase.themeManager.LabelHeaderForeColor;
            // The font family name comes from ProtectedStrings.Get(0); OnPaint uses this font in
            // place of the control's Font property.
            bigFont = new Font(ProtectedStrings.Get(0), 12, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        }

        protected override void OnClick(EventArgs e)
        {
            Invalidate();
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            Invalidate();
        }
        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
        }
        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
        }

        void TextBox_GotFocus(object sender, EventArgs e)
        {
            Invalidate();
        }


        void TextBox_LostFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rc = new Rectangle();
            // Width and height shrink by 2 so the outline stays inside the client area: a 100x20
            // client area gives a 98x18 rectangle starting at the client origin.
            rc = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
            e.Graphics.DrawRectangle(new Pen(new SolidBrush(FormBase.themeManager.LabelHeaderForeColor)), rc);
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            // ForeColor is set again on every paint so it follows whatever colour the theme
            // manager currently holds.
            this.ForeColor = FormBase.themeManager.LabelHeaderForeColor;
            // The text is drawn from the top-left corner at (0, 0).
            TextRenderer.DrawText(e.Graphics, this.Text, bigFont, new Point(0, 0), FormBase.themeManager.LabelHeaderForeColor);
        }

        #region LocalObfuscationCode

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void disEvents()
        {
            ProtectionRuntime.Initialize();
        }


        /// <summary>
        /// Assigned in the constructor; OnPaint reads it on every paint.
        /// </summary>
        Font bigFont;

        #endregion
    }
}
