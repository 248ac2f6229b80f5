using SharpDX;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// An icon by its id, and the colour it is drawn in.
    /// </summary>
    public class BitmapInfo
    {
        public BitmapInfo(string id, Color color)
        {
            Id = id;
            Color = color;
        }

        public string Id { get; }
        public Color Color { get; }
    }
}
