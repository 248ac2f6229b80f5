// Stand-in for the Direct2D render target of the SharpDX.Direct2D1 package, used where Direct2D
// cannot run. It rasterises nothing: each drawing call writes one line to the console.
using System;
using System.Globalization;
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct2D1
{
    /// <summary>
    /// Releases nothing here; the SharpDX factory it imitates frees its native Direct2D object when
    /// disposed.
    /// </summary>
    public class Factory : DisposeBase
    {
        protected override void Dispose(bool disposing) { }
    }

    public abstract class Resource : DisposeBase
    {
        protected override void Dispose(bool disposing) { }
    }

    public enum AntialiasMode { PerPrimitive, Aliased }

    public enum OpacityMaskContent { Graphics, TextNatural, TextGdiCompatible }

    public struct PixelFormat { }

    public struct RenderTargetProperties { }

    public struct HwndRenderTargetProperties
    {
        public Size2 PixelSize;
    }

    public class DrawingStateBlock : Resource
    {
        public DrawingStateBlock(Factory factory) { }

        internal RawMatrix3x2 Transform;
        internal AntialiasMode AntialiasMode;
    }

    public class RenderTarget : Resource
    {
        protected RenderTarget(Factory factory, Size2F size)
        {
            Factory = factory;
            Size = size;
            Transform = new RawMatrix3x2(1, 0, 0, 1, 0, 0);
        }

        public Factory Factory { get; }
        public Size2F Size { get; }
        public PixelFormat PixelFormat { get; }
        public RawMatrix3x2 Transform { get; set; }
        public AntialiasMode AntialiasMode { get; set; }

        public void DrawRectangle(RawRectangleF rect, Brush brush, float strokeWidth) => Write($"DrawRectangle {Text(rect)} width={Text(strokeWidth)} {brush}");
        public void DrawGeometry(Geometry geometry, Brush brush, float strokeWidth) => Write($"DrawGeometry {geometry} width={Text(strokeWidth)} {brush}");
        public void FillGeometry(Geometry geometry, Brush brush) => Write($"FillGeometry {geometry} {brush}");
        public void DrawLine(RawVector2 point0, RawVector2 point1, Brush brush, float strokeWidth) => Write($"DrawLine {Text(point0)} {Text(point1)} width={Text(strokeWidth)} {brush}");
        public void DrawEllipse(Ellipse ellipse, Brush brush, float strokeWidth) => Write($"DrawEllipse {ellipse} width={Text(strokeWidth)} {brush}");
        public void FillEllipse(Ellipse ellipse, Brush brush) => Write($"FillEllipse {ellipse} {brush}");
        public void DrawText(string text, DirectWrite.TextFormat textFormat, RawRectangleF layoutRect, Brush defaultForegroundBrush) => Write($"DrawText \"{text}\" {textFormat} {Text(layoutRect)} {defaultForegroundBrush} transform={Text(Transform)}");
        public void FillOpacityMask(Bitmap opacityMask, Brush brush, OpacityMaskContent content) => Write($"FillOpacityMask {opacityMask} {brush} {content} {AntialiasMode} transform={Text(Transform)}");
        public void PushAxisAlignedClip(RawRectangleF clipRect, AntialiasMode antialiasMode) => Write($"PushAxisAlignedClip {Text(clipRect)} {antialiasMode}");
        public void PopAxisAlignedClip() => Write("PopAxisAlignedClip");

        /// <summary>
        /// Keeps only the transform and antialias mode, whereas Direct2D's state block also saves
        /// the text antialias mode, the tags and the text rendering parameters.
        /// </summary>
        public void SaveDrawingState(DrawingStateBlock drawingStateBlock)
        {
            drawingStateBlock.Transform = Transform;
            drawingStateBlock.AntialiasMode = AntialiasMode;
        }

        public void RestoreDrawingState(DrawingStateBlock drawingStateBlock)
        {
            Transform = drawingStateBlock.Transform;
            AntialiasMode = drawingStateBlock.AntialiasMode;
        }

        private static void Write(string line) => Console.WriteLine(line);

        internal static string Text(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
        internal static string Text(RawVector2 point) => $"{Text(point.X)},{Text(point.Y)}";
        internal static string Text(RawRectangleF rect) => $"({Text(rect.Left)},{Text(rect.Top)},{Text(rect.Right)},{Text(rect.Bottom)})";
        internal static string Text(RawMatrix3x2 m) => $"({Text(m.M11)},{Text(m.M12)},{Text(m.M21)},{Text(m.M22)},{Text(m.M31)},{Text(m.M32)})";
    }

    public class WindowRenderTarget : RenderTarget
    {
        /// <summary>
        /// Opens no window and ignores renderTargetProperties, unlike SharpDX, which binds a render
        /// target to the window handle in hwndProperties; Size here is simply the pixel size.
        /// </summary>
        public WindowRenderTarget(Factory factory, RenderTargetProperties renderTargetProperties, HwndRenderTargetProperties hwndProperties)
            : base(factory, new Size2F(hwndProperties.PixelSize.Width, hwndProperties.PixelSize.Height)) { }
    }
}
