// Stand-in for the Direct2D brushes, bitmaps and ellipse of the SharpDX.Direct2D1 package, used
// where Direct2D cannot run. They hold their values and describe themselves as text.
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct2D1
{
    public abstract class Brush : Resource { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(RenderTarget renderTarget, RawColor4 color) { Color = color; }

        public RawColor4 Color { get; }

        public override string ToString() => $"brush=({RenderTarget.Text(Color.R)},{RenderTarget.Text(Color.G)},{RenderTarget.Text(Color.B)},{RenderTarget.Text(Color.A)})";
    }

    public struct BitmapProperties
    {
        public BitmapProperties(PixelFormat pixelFormat) { PixelFormat = pixelFormat; }

        public PixelFormat PixelFormat;
    }

    public class Bitmap : Resource
    {
        /// <summary>
        /// Only the size is kept. The target and bitmapProperties are ignored, and no device bitmap
        /// exists.
        /// </summary>
        public Bitmap(RenderTarget renderTarget, Size2 size, BitmapProperties bitmapProperties) { Size = new Size2F(size.Width, size.Height); }

        public Size2F Size { get; }

        public override string ToString() => $"bitmap={Size.Width}x{Size.Height}";
    }

    public struct Ellipse
    {
        public Ellipse(RawVector2 center, float radiusX, float radiusY)
        {
            Point = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
        }

        public RawVector2 Point;
        public float RadiusX;
        public float RadiusY;

        public override string ToString() => $"{RenderTarget.Text(Point)} r={RenderTarget.Text(RadiusX)}";
    }
}
