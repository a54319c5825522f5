using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GeneralLib.FormUtil
{
    /// <summary>
    /// TabControl that draws its tabs in a TabStyle with the colours of its DisplayStyleProvider.
    /// </summary>
    public class ASNTabControl : TabControl
    {
        private TabStyle displayStyle;
        private readonly TabStyleProvider displayStyleProvider = new TabStyleProvider();
        private int hotIndex = -1;

        public ASNTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public TabStyle DisplayStyle
        {
            get { return displayStyle; }
            set { displayStyle = value; Invalidate(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TabStyleProvider DisplayStyleProvider
        {
            get { return displayStyleProvider; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = -1;
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(e.Location))
                    index = i;
            }
            if (index != hotIndex)
            {
                hotIndex = index;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hotIndex = -1;
            Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            TabStyleProvider style = displayStyleProvider;
            Rectangle bounds = e.Bounds;
            bool selected = e.Index == SelectedIndex;
            bool hot = HotTrack && e.Index == hotIndex;

            using (GraphicsPath path = GetTabPath(bounds))
            {
                Color top = selected || hot ? style.TabLightBackColor : SystemColors.Control;
                Color bottom = selected ? style.TabDarkBackColor : SystemColors.Control;
                using (Brush fill = new LinearGradientBrush(bounds, top, bottom, LinearGradientMode.Vertical))
                    e.Graphics.FillPath(fill, path);
                using (Pen border = new Pen(style.BorderColor))
                    e.Graphics.DrawPath(border, path);
            }

            Color textColor = !Enabled ? style.TextColorDisabled : selected ? style.TextColorSelected : style.TextColor;
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, bounds, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        private GraphicsPath GetTabPath(Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            int right = bounds.Right - 1;

            if (displayStyle == TabStyle.Rounded)
            {
                int diameter = Math.Min(8, bounds.Height);
                path.AddLine(bounds.Left, bounds.Bottom, bounds.Left, bounds.Top + diameter / 2);
                path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
                path.AddArc(right - diameter, bounds.Top, diameter, diameter, 270, 90);
                path.AddLine(right, bounds.Top + diameter / 2, right, bounds.Bottom);
            }
            else
            {
                path.AddRectangle(new Rectangle(bounds.Left, bounds.Top, right - bounds.Left, bounds.Height));
            }

            return path;
        }
    }
}
