using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace GeneralLib.UI
{
  /// <summary>
  /// Provides a way to figure out what theme is being used in Windows XP
  /// </summary>
  internal sealed class Appearance
  {
    /// <summary>
    /// Available themes in XP
    /// </summary>
    public enum Style
    {
      /// <summary>
      /// Home and Office Editions
      /// </summary>
      XPBlue = 1, 
      /// <summary>
      /// Professional Edition
      /// </summary>
      Olive, 
      /// <summary>
      /// No theme to be applied
      /// </summary>
      Classic
    }

    /// <summary>
    /// The possible colors for XP's Professional Theme
    /// </summary>
    public enum Scheme
    {
      NormalColor=0, 
      HomeStead, 
      Metallic, 
      NoTheme 
    }

    private const string NormalColorScheme = "NormalColor";
    private const string HomesteadColorScheme = "HomeStead";
    private const string MetallicColorScheme = "Metallic";
    private const string NoThemeColorScheme = "NoTheme";

    private static object comboColors;

    static Appearance()
    {
      Color[] combo = new Color[4];
      combo[0] = Color.FromArgb(127, 157, 185);
      combo[1] = Color.FromArgb(164, 185, 127);
      combo[2] = Color.FromArgb(165, 172, 178);
      combo[3] = Color.FromArgb(132, 130, 132);
      comboColors = combo;
    }

    Appearance()
    {	}

    /// <summary>
    /// The color scheme of the current XP theme.
    /// </summary>
    public static Scheme ColorScheme
    {
      get { return GetColorScheme(); }
    }

    /// <summary>
    /// The combo box border color for the current XP color scheme.
    /// </summary>
    public static Color ComboColor
    {
      get { return ((Color[])comboColors)[(int)ColorScheme]; }
    }

    /// <summary>
    /// Returns the color scheme of the current XP theme, or NoTheme when 
    /// visual styles are not in use.
    /// </summary>
    private static Scheme GetColorScheme()
    {
      if(Appearance.UsingXPPro())
      {
        switch ((string)VisualStyleInformation.ColorScheme)
        {
          case NormalColorScheme:
            return Scheme.NormalColor;
          case HomesteadColorScheme:
            return Scheme.HomeStead;
          case MetallicColorScheme:
            return Scheme.Metallic;
          case NoThemeColorScheme:
            return Scheme.NoTheme;
          default:
            return Scheme.NoTheme;
        }
      }
      return Scheme.NoTheme;
    }

    /// <summary>
    /// Find if OS supports visual styles and if use of visual styles is enabled 
    /// by user.
    /// </summary>
    static bool UsingXPPro()
    {
      // Check whether OS supports visual styles
      if (Appearance.CheckIfXP())
      {
        // Check whether the user has enabled visual styles
        if (VisualStyleInformation.IsEnabledByUser)
        {
          // Check whether visual styles are enabled
          return Application.RenderWithVisualStyles;
        }
        else
        {
          return false;
        }
      }
      return false;
    }

    /// <returns>
    /// Checks to see if this OS supports visual styles.
    /// </returns>
    static bool CheckIfXP()
    {
      return VisualStyleInformation.IsSupportedByOS;
    }
  }
}
