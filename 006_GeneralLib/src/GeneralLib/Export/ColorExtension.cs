using System.Drawing;
using System.Globalization;

namespace GeneralLib.Export
{
    public static class ColorExtension
    {
        /// <summary>
        /// Converts an "RRGGBB" hex string to a Color.
        /// </summary>
        public static Color ToColor(this string colorCode)
        {
            return Color.FromArgb(int.Parse(colorCode.Substring(0, 2), NumberStyles.AllowHexSpecifier),
                                  int.Parse(colorCode.Substring(2, 2), NumberStyles.AllowHexSpecifier),
                                  int.Parse(colorCode.Substring(4, 2), NumberStyles.AllowHexSpecifier));
        }
    }
}
