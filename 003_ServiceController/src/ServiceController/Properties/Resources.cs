namespace ServiceController.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The service manager's images (Resources.resx): the application icon, the splash image and the edit icon.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("ServiceController.Properties.Resources", typeof(Resources).Assembly);

        internal static Icon apm
        {
            get { return (Icon)resourceManager.GetObject("apm"); }
        }

        internal static Bitmap apmstartup
        {
            get { return (Bitmap)resourceManager.GetObject("apmstartup"); }
        }

        internal static Bitmap edit
        {
            get { return (Bitmap)resourceManager.GetObject("edit"); }
        }
    }
}
