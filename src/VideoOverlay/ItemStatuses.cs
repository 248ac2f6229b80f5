using System;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// Flags can combine, for example Selected with MouseOver. Anything that tests Selected wins
    /// over MouseOver.
    /// </summary>
    [Flags]
    public enum ItemStatuses
    {
        None = 0,
        Selected = 1,
        Active = 2,
        MouseOver = 4
    }
}
