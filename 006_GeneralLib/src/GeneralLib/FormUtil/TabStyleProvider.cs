using System.ComponentModel;
using System.Drawing;

namespace GeneralLib.FormUtil
{
    /// <summary>
    /// Colours and options with which ASNTabControl draws its tabs.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TabStyleProvider
    {
        private readonly ASNTabControl tabControl;

        public TabStyleProvider(ASNTabControl tabControl)
        {
            this.tabControl = tabControl;
            BorderColor = SystemColors.ControlDark;
            BorderColorHot = SystemColors.ControlDark;
            BorderColorSelected = SystemColors.ControlDark;
            CloserColor = Color.DarkGray;
            TextColor = SystemColors.ControlText;
            TextColorSelected = SystemColors.ControlText;
            TextColorDisabled = SystemColors.ControlDark;
            TabLightBackColor = SystemColors.ControlLightLight;
            TabDarkBackColor = SystemColors.Control;
            ImageAlign = ContentAlignment.MiddleLeft;
            HotTrack = true;
            Opacity = 1F;
            Overlap = 0;
        }

        public Color BorderColor { get; set; }
        public Color BorderColorHot { get; set; }
        public Color BorderColorSelected { get; set; }
        public Color CloserColor { get; set; }
        public Color TextColor { get; set; }
        public Color TextColorSelected { get; set; }
        public Color TextColorDisabled { get; set; }
        /// <summary>Top colour of the selected tab's gradient.</summary>
        public Color TabLightBackColor { get; set; }
        /// <summary>Bottom colour of the selected tab's gradient.</summary>
        public Color TabDarkBackColor { get; set; }
        public ContentAlignment ImageAlign { get; set; }
        public bool FocusTrack { get; set; }
        public bool HotTrack { get; set; }
        public bool ShowTabCloser { get; set; }
        /// <summary>Opacity (0..1) of the tab fills.</summary>
        public float Opacity { get; set; }
        /// <summary>Width of the slanted edge of VisualStudio tabs.</summary>
        public int Overlap { get; set; }

        /// <summary>Space around a tab's text (the tab control's Padding).</summary>
        public Point Padding
        {
            get { return tabControl.Padding; }
            set { tabControl.Padding = value; }
        }
    }
}
