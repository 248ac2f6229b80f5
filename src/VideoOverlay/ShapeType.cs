namespace Garvanex.D2D.VideoOverlay
{
    public enum ShapeType
    {
        /// <summary>
        /// Rectangle regions are outlined with DrawRectangle. Polygon regions are outlined as a
        /// path.
        /// </summary>
        Rectangle,
        Square,
        Polygon
    }
}
