using System.Drawing;
using System.Windows.Forms;

namespace ValriRix.StaticUtil
{
    /// <summary>
    /// Tool strip renderer (binding navigators, context menus) that highlights items in the theme's colour.
    /// </summary>
    public class ASNRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (!e.Item.Selected)
            {
                base.OnRenderMenuItemBackground(e);
                return;
            }

            using (SolidBrush brush = new SolidBrush(FormBase.themeManager.DataGridViewSelectedCellBackColor))
                e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, e.Item.Size));
        }
    }
}
