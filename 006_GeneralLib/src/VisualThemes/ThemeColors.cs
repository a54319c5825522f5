using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace VisualThemes
{
    internal sealed partial class ThemeColors
    {
        private const string NormalColorScheme = "NormalColor";
        private const string HomeSteadScheme = "HomeStead";
        private const string MetallicScheme = "Metallic";
        private const string NoThemeName = "NoTheme";
        private static object palette;

        public static ColorSchemeKind ColorScheme
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return DetectColorScheme();
            }
        }

        public static Color PaletteColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((Color[])palette)[(int)ColorScheme];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ThemeColors()
        {
            Color[] array = new Color[4];
            array[0] = Color.FromArgb(127, 157, 185);
            array[1] = Color.FromArgb(164, 185, 127);
            array[2] = Color.FromArgb(165, 172, 178);
            array[3] = Color.FromArgb(132, 130, 132);
            palette = array;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ThemeColors()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ColorSchemeKind DetectColorScheme()
        {
            if (!VisualStyleInformation.IsSupportedByOS || !VisualStyleInformation.IsEnabledByUser || !Application.RenderWithVisualStyles)
            {
                return ColorSchemeKind.NoTheme;
            }
            string schemeName = VisualStyleInformation.ColorScheme;
            if (schemeName == null)
            {
                return ColorSchemeKind.NoTheme;
            }
            if (schemeName == ResourceStrings.StringTable.GetString(15438))
            {
                return ColorSchemeKind.NormalColor;
            }
            if (schemeName == ResourceStrings.StringTable.GetString(15464))
            {
                return ColorSchemeKind.HomeStead;
            }
            if (schemeName == ResourceStrings.StringTable.GetString(15486))
            {
                return ColorSchemeKind.Metallic;
            }
            return ColorSchemeKind.NoTheme;
        }
    }
}
