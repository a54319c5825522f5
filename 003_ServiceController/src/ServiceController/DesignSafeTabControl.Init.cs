namespace DesignSafeControls
{
    internal partial class DesignSafeTabControl
    {
        /// <summary>The obfuscator's per-instance init call: nothing to do.</summary>
        internal static void InitializeInstance(object e)
        {
        }
    }
}
