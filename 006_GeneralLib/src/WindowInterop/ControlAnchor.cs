namespace WindowInterop
{
    /// <summary>
    /// Mode of NativeWindowHelper.CursorState.
    /// </summary>
    internal enum ControlAnchor
    {
        ANSI
    }
}
