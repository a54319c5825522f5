using System.Drawing;
using System.Linq;

namespace ValriRix
{
    /// <summary>
    /// Chooses the font family a control draws with.
    /// </summary>
    public static class FontController
    {
        /// <summary>
        /// The family asked for when it is installed, else the system's default family.
        /// </summary>
        public static string decideFont(string familyName)
        {
            return FontFamily.Families.Any(f => f.Name == familyName) ? familyName : SystemFonts.DefaultFont.FontFamily.Name;
        }
    }
}
