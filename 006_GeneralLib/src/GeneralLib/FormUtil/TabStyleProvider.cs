using System.ComponentModel;
using System.Drawing;

namespace GeneralLib.FormUtil
{
    /// <summary>
    /// Colours with which ASNTabControl draws its tabs.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TabStyleProvider
    {
        public TabStyleProvider()
        {
            BorderColor = SystemColors.ControlDark;
            TextColor = SystemColors.ControlText;
            TextColorSelected = SystemColors.ControlText;
            TextColorDisabled = SystemColors.ControlDark;
            TabLightBackColor = SystemColors.ControlLightLight;
            TabDarkBackColor = SystemColors.Control;
        }

        public Color BorderColor { get; set; }
        public Color TextColor { get; set; }
        public Color TextColorSelected { get; set; }
        public Color TextColorDisabled { get; set; }
        /// <summary>Top colour of the selected (or hot) tab's gradient.</summary>
        public Color TabLightBackColor { get; set; }
        /// <summary>Bottom colour of the selected tab's gradient.</summary>
        public Color TabDarkBackColor { get; set; }
    }
}
