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
        private const int CloserSize = 7;
        private TabStyle displayStyle;
        private readonly TabStyleProvider displayStyleProvider;
        private int hotIndex = -1;

        public ASNTabControl()
        {
            displayStyleProvider = new TabStyleProvider(this);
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
            int index = GetTabIndexAt(e.Location);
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

        protected override void OnMouseClick(MouseEventArgs e)
        {
            int index = GetTabIndexAt(e.Location);
            if (displayStyleProvider.ShowTabCloser && index >= 0 && GetCloserRect(GetTabRect(index)).Contains(e.Location))
            {
                TabPages.RemoveAt(index);
                return;
            }
            base.OnMouseClick(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            TabStyleProvider style = displayStyleProvider;
            TabPage page = TabPages[e.Index];
            Rectangle bounds = e.Bounds;
            bool selected = e.Index == SelectedIndex;
            bool hot = HotTrack && style.HotTrack && e.Index == hotIndex;
            int alpha = (int)(255 * Math.Max(0F, Math.Min(1F, style.Opacity)));

            using (GraphicsPath path = GetTabPath(bounds))
            {
                Color top = selected || hot ? style.TabLightBackColor : SystemColors.Control;
                Color bottom = selected ? style.TabDarkBackColor : SystemColors.Control;
                using (Brush fill = new LinearGradientBrush(bounds, Color.FromArgb(alpha, top), Color.FromArgb(alpha, bottom), LinearGradientMode.Vertical))
                    e.Graphics.FillPath(fill, path);
                using (Pen border = new Pen(selected ? style.BorderColorSelected : hot ? style.BorderColorHot : style.BorderColor))
                    e.Graphics.DrawPath(border, path);
            }

            Rectangle textRect = bounds;
            Image image = ImageList == null ? null : page.ImageIndex >= 0 ? ImageList.Images[page.ImageIndex] : ImageList.Images[page.ImageKey];
            if (image != null)
            {
                bool right = (style.ImageAlign & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0;
                int x = right ? bounds.Right - image.Width - 3 : bounds.Left + 3;
                e.Graphics.DrawImage(image, x, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                textRect = new Rectangle(right ? bounds.Left : x + image.Width, bounds.Top, bounds.Width - image.Width - 3, bounds.Height);
            }

            Color textColor = !Enabled ? style.TextColorDisabled : selected ? style.TextColorSelected : style.TextColor;
            TextRenderer.DrawText(e.Graphics, page.Text, Font, textRect, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);

            if (style.ShowTabCloser)
            {
                Rectangle closer = GetCloserRect(bounds);
                using (Pen pen = new Pen(style.CloserColor, 2F))
                {
                    e.Graphics.DrawLine(pen, closer.Left, closer.Top, closer.Right, closer.Bottom);
                    e.Graphics.DrawLine(pen, closer.Left, closer.Bottom, closer.Right, closer.Top);
                }
            }

            if (selected && style.FocusTrack && Focused)
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(bounds, -2, -2));
        }

        private int GetTabIndexAt(Point location)
        {
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(location))
                    return i;
            }
            return -1;
        }

        private static Rectangle GetCloserRect(Rectangle bounds)
        {
            return new Rectangle(bounds.Right - CloserSize - 4, bounds.Top + (bounds.Height - CloserSize) / 2, CloserSize, CloserSize);
        }

        private GraphicsPath GetTabPath(Rectangle bounds)
        {
            GraphicsPath path = new GraphicsPath();
            int right = bounds.Right - 1;
            int bottom = bounds.Bottom;

            if (displayStyle == TabStyle.Rounded)
            {
                int diameter = Math.Min(8, bounds.Height);
                path.AddLine(bounds.Left, bottom, bounds.Left, bounds.Top + diameter / 2);
                path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
                path.AddArc(right - diameter, bounds.Top, diameter, diameter, 270, 90);
                path.AddLine(right, bounds.Top + diameter / 2, right, bottom);
            }
            else
            {
                int slant = Math.Min(displayStyleProvider.Overlap, bounds.Width / 2);
                path.AddLine(bounds.Left, bottom, bounds.Left + slant, bounds.Top);
                path.AddLine(bounds.Left + slant, bounds.Top, right, bounds.Top);
                path.AddLine(right, bounds.Top, right, bottom);
            }

            return path;
        }
    }
}
