/*
 * Returns one color for each named UI role, chosen by which of four ASNThemes values the manager
 * holds. The constructor stores the theme in a public field, and every color property re-reads
 * that field through its own switch on each access, so nothing is cached and reassigning the field
 * changes all later results. Most entries are hex-style string literals turned into a Color by the
 * ToColor extension from GeneralLib.Export, and a few use named System.Drawing colors directly.
 * The two chart properties instead build a fresh Dictionary keyed by small integer slot numbers.
 */
using System.Collections.Generic;
using GeneralLib.Export;
using System.Drawing;

namespace ValriRix
{
    /// <summary>
    /// Every property here is a getter with no setter, so the only way to change the palette is to
    /// assign theme. No constant table is shared between properties: a literal reused by several
    /// roles is written out again in each switch.
    /// </summary>
    public class ASNThemeManager
    {
        /// <summary>
        /// Assigning a new value retargets this same instance without rebuilding it. Colors already
        /// handed out are Color struct copies and keep their old values.
        /// </summary>
        public ASNThemes theme;
        /// <summary>
        /// Only stores the theme; no color is computed here, so ToColor first runs when a property
        /// is read.
        /// </summary>
        public ASNThemeManager(ASNThemes theme)
        {
            this.theme = theme;
        }
        public Color ButtonHoverBackColor
        {
            get
            {
                // Color.Empty is the fallback returned when the switch matches none of the four
                // cases, for example an integer cast to ASNThemes. The same start, overwrite and
                // return pattern repeats in every color property below.
                Color c = Color.Empty;
                // The switch reads the field on each call, and ToColor runs again on every read
                // because no property stores its result.
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = Color.Orange;
                        break;
                    case ASNThemes.ASNBlue:
                        c = "FFC107".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "055C9D".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "229f7f".ToColor();
                        break;
                }
                return c;
            }
        }
        /// <summary>
        /// The ASNDeepOrange literal is repeated in HeaderItemSelectedBackColor,
        /// HeaderItemHoverBackColor and MenuButtonSelectedBackColor, so changing that theme's shade
        /// means editing all four switches. The ASNGreen literal of ButtonHoverBackColor is
        /// likewise repeated in MenuButtonSelectedBackColor.
        /// </summary>
        public Color ButtonBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "212d3b".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "FFB424".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "E53D01".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "e57c01".ToColor();
                        break;
                }
                return c;
            }
        }
        /// <summary>
        /// Each theme case stands alone. A new ASNThemes member needs a case here and in every
        /// other color property, or it silently gets Color.Empty.
        /// </summary>
        public Color MainHeaderStartBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "4e5d6c".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "3F82FF".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "008543".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "c06102".ToColor();
                        break;
                }
                return c;
            }
        }
        /// <summary>
        /// For ASNDarkGray this literal is also returned by HeaderItemHoverBackColor and
        /// ComboBoxSelectionBackColor.
        /// </summary>
        public Color MainHeaderCenterBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "31597e".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "1d81c5".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "01C96B".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "f90b10".ToColor();
                        break;
                }
                return c;
            }
        }
        public Color SecondHeaderCenterBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "1d4770".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "005db0".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "2AE88A".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "".ToColor();
                        break;
                }
                return c;
            }
        }
        /// <summary>
        /// Gives, for all four themes, the same literal as SecondHeaderItemHoverBackColor. The two
        /// switches are separate, so if selected and hovered items are meant to match, both must be
        /// edited together.
        /// </summary>
        public Color SecondHeaderItemSelectedBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "19272e".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "4893ff".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "006029".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "346686".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// Matches HeaderItemHoverBackColor for ASNDeepOrange, ASNBlue and ASNGreen; ASNDarkGray is
        /// the only theme where the two differ.
        /// </summary>
        public Color HeaderItemSelectedBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "212d3b".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "1b81c5".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "FF000c".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "ec7502".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// The ASNBlue literal here is also returned by HeaderItemSelectedBackColor,
        /// MenuButtonSelectedBackColor, DataGridViewHeaderEdgeBackColor and
        /// DataGridViewSelectedCellBackColor, so that blue appears in five roles.
        /// </summary>
        public Color HeaderItemHoverBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "212d3b".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "1b81c5".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "FF000c".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "f90b10".ToColor();
                        break;
                }

                return c;
            }
        }
        public Color SecondHeaderItemHoverBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "19272e".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "4893ff".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "006029".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "346686".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// ASNDeepOrange uses the named Color.Maroon, while ASNBlue and ASNGreen pass one shared
        /// parsed literal.
        /// </summary>
        public Color LabelHeaderForeColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = Color.Maroon;
                        break;
                    case ASNThemes.ASNBlue:
                        c = "FFFFFF".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "FFFFFF".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "".ToColor();
                        break;
                }

                return c;
            }
        }
        public Color LabelHeaderBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "263649".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "011864".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "1F032C".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// For ASNDarkGray this returns the same literal as DataGridViewHeaderEdgeBackColor and
        /// DataGridViewHeaderMainBackColor.
        /// </summary>
        public Color MenuButtonSelectedBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "212d3b".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "1b81c5".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "055C9D".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "fd7002".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// Three themes pass the same lower-case literal, and ASNDarkGray passes the upper-case
        /// spelling of the same characters. Whether the four results are equal Color values depends
        /// on how ToColor treats letter case.
        /// </summary>
        public Color MenuButtonSelectedBorderColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "ff0000".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "ff0000".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "ff0000".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "FF0000".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// Each theme has its own literal here, and none of the four appears in any other property,
        /// so this switch can be edited without affecting other roles.
        /// </summary>
        public Color MenuItemSelectedBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "c4e0f9".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "dbe9da".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "f5ece0".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "c9ddde".ToColor();
                        break;
                }

                return c;
            }
        }


        /// <summary>
        /// The ASNGreen literal here appears in no other property.
        /// </summary>
        public Color DataGridViewHeaderEdgeBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "243547".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "1b81c5".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "043b69".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "fd7002".ToColor();
                        break;
                }

                return c;
            }
        }

        /// <summary>
        /// Compared with DataGridViewHeaderEdgeBackColor, three themes give different literals, but
        /// ASNDarkGray uses the same one in both. The ASNDeepOrange literal here matches
        /// ComboBoxSelectionBackColor for that theme.
        /// </summary>
        public Color DataGridViewHeaderMainBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "1d415b".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "303A66".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "216d69".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "fd7002".ToColor();
                        break;
                }

                return c;
            }
        }
        public Color DataGridViewSelectedCellBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "003e71".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "1b81c5".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "16a362".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "e97b02".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// For ASNDeepOrange this uses the same literal that LabelHeaderForeColor passes for
        /// ASNBlue and ASNGreen.
        /// </summary>
        public Color DataGridViewSelectionForeColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "FFFFFF".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "a6e8a9".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "fbfc9c".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// For ASNDeepOrange this matches DataGridViewHeaderMainBackColor, and for ASNDarkGray it
        /// matches MainHeaderCenterBackColor and HeaderItemHoverBackColor.
        /// </summary>
        public Color ComboBoxSelectionBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "1d415b".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "3A69C8".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "152F56".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "f90b10".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// Every theme has a literal of its own here.
        /// </summary>
        public Color ComboBoxBackColor
        {
            get
            {
                Color c = Color.Empty;
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c = "b3dfdf".ToColor();
                        break;
                    case ASNThemes.ASNBlue:
                        c = "c7d1f1".ToColor();
                        break;
                    case ASNThemes.ASNGreen:
                        c = "CDEACE".ToColor();
                        break;
                    case ASNThemes.ASNDarkGray:
                        c = "ffc9a6".ToColor();
                        break;
                }

                return c;
            }
        }
        /// <summary>
        /// Builds a new dictionary on every read, so a caller may add, remove or change entries
        /// without affecting later reads or other callers. Keys 0 through 3 all get the same named
        /// color for the current theme; for example, ASNBlue yields four LightBlue entries.
        /// </summary>
        public Dictionary<int, Color> ChartPoints
        {
            get
            {
                // If the theme matches none of the cases, this dictionary is returned empty, and
                // indexing it with any key throws KeyNotFoundException.
                Dictionary<int, Color> c = new Dictionary<int, Color>();
                switch (this.theme)
                {
                    case ASNThemes.ASNDeepOrange:
                        c[0] = Color.Orange;
                        c[1] = Color.Orange;
                        c[2] = Color.Orange;
                        c[3] = Color.Orange;
                        break;
                    case ASNThemes.ASNBlue:
                        c[0] = Color.LightBlue;
                        c[1] = Color.LightBlue;
                        c[2] = Color.LightBlue;
                        c[3] = Color.LightBlue;
                        break;
                    case ASNThemes.ASNGreen:
                        c[0] = Color.LightGreen;
                        c[1] = Color.LightGreen;
                        c[2] = Color.LightGreen;
                        c[3] = Color.LightGreen;
                        break;
                    case ASNThemes.ASNDarkGray:
                        c[0] = Color.LightGray;
                        c[1] = Color.LightGray;
                        c[2] = Color.LightGray;
                        c[3] = Color.LightGray;
                        break;
                }
                return c;
            }
        }
        /// <summary>
        /// Ignores theme and returns eleven entries keyed 0 through 10, each a different named
        /// color, in a fresh dictionary per read. Indexing with key 11 or higher throws
        /// KeyNotFoundException, while TryGetValue returns false instead.
        /// </summary>
        public Dictionary<int, Color> PieChartPoints
        {
            get
            {
                Dictionary<int, Color> c = new Dictionary<int,Color>();
                // Keys 0 to 3 hold, in order, the same colors that ChartPoints gives for
                // ASNDeepOrange, ASNBlue, ASNGreen and ASNDarkGray. For example, key 2 is
                // LightGreen, the ASNGreen chart color.
                c[0] = Color.Orange;
                c[1] = Color.LightBlue;
                c[2] = Color.LightGreen;
                c[3] = Color.LightGray;
                c[4] = Color.LightPink;
                c[5] = Color.LightCoral;
                c[6] = Color.LightCyan;
                c[7] = Color.LightGoldenrodYellow;
                c[8] = Color.LightSalmon;
                c[9] = Color.LightSkyBlue;
                c[10] = Color.LightSlateGray;
                return c;
            }
        }
    }
}
