using System.Windows.Forms;

namespace ValriRix.StaticUtil
{
    /// <summary>
    /// Transparent panel that FormBase.ShowChildDialog lays over a form while a child dialog is open;
    /// it paints itself with FormBase.pnlTransparent_Paint (a dark veil).
    /// </summary>
    public class ASNPanel : Panel
    {
        public ASNPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = System.Drawing.Color.Transparent;
            Paint += FormBase.pnlTransparent_Paint;
        }
    }
}
