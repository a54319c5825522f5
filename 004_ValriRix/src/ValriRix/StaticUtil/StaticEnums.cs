using System;

namespace ValriRix.StaticUtil
{
    /// <summary>
    /// Corners FormBase.DrawRoundedRectangle rounds.
    /// </summary>
    [Flags]
    public enum RoundedCorners
    {
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8
    }

    /// <summary>
    /// The application's font mode (FormBase.fontMode).
    /// </summary>
    public enum FontMode
    {
        Normal
    }
}
