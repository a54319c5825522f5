namespace NativeInterop
{
    /// <summary>
    /// Where a point lies on a tab (ControlMessageRelay.LocationAlignment).
    /// </summary>
    internal enum PanelAlignment
    {
        Center
    }
}
