using System;
using System.Collections.Generic;
using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using Color = SharpDX.Color;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Garvanex.D2D
{
    /// <summary>
    /// Conversions between scene types and Direct2D ones, and drawing helpers.
    /// </summary>
    public static class HelpersD2D
    {
        public static Point Center(Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// The point as fractions of the size.
        /// </summary>
        public static Point ToRelative(this Point point, Size size)
        {
            return new Point(point.X / size.Width, point.Y / size.Height);
        }

        public static Point ToAbsolute(this Point point, Size size)
        {
            return new Point(point.X * size.Width, point.Y * size.Height);
        }

        public static RectangleF ToRectangleF(this Rect rect)
        {
            return new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        public static Matrix3x2 ToMatrix3X2(this System.Windows.Media.Matrix matrix)
        {
            return new Matrix3x2((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY);
        }

        /// <summary>
        /// Clips drawing to the rectangle until the result is disposed.
        /// </summary>
        public static IDisposable Clip(RenderTarget renderTarget, RectangleF rect, AntialiasMode antialiasMode)
        {
            renderTarget.PushAxisAlignedClip(rect, antialiasMode);
            return new Restorer(renderTarget.PopAxisAlignedClip);
        }

        /// <summary>
        /// Saves the drawing state, the transform among it, and restores it when disposed.
        /// </summary>
        public static IDisposable DrawingStateBlock(RenderTarget renderTarget)
        {
            var block = new DrawingStateBlock(renderTarget.Factory);
            renderTarget.SaveDrawingState(block);
            return new Restorer(() =>
            {
                renderTarget.RestoreDrawingState(block);
                block.Dispose();
            });
        }

        /// <summary>
        /// Draws the bitmap as a mask filled with the colour. Direct2D fills opacity masks only
        /// when aliased.
        /// </summary>
        public static void RenderBitmap(RenderTarget renderTarget, Bitmap bitmap, Color color)
        {
            var antialiasMode = renderTarget.AntialiasMode;
            renderTarget.AntialiasMode = AntialiasMode.Aliased;
            using (var brush = new SolidColorBrush(renderTarget, color))
            {
                renderTarget.FillOpacityMask(bitmap, brush, OpacityMaskContent.Graphics);
            }
            renderTarget.AntialiasMode = antialiasMode;
        }

        /// <summary>
        /// A new geometry that is the union of all the geometries; empty for none.
        /// </summary>
        public static PathGeometry UnionAll(SharpDX.Direct2D1.Factory factory, IEnumerable<Geometry> geometries)
        {
            var result = new PathGeometry(factory);
            using (var sink = result.Open())
            {
                sink.Close();
            }
            foreach (var geometry in geometries)
            {
                var union = new PathGeometry(factory);
                using (var sink = union.Open())
                {
                    result.Combine(geometry, CombineMode.Union, sink);
                    sink.Close();
                }
                result.Dispose();
                result = union;
            }
            return result;
        }

        private class Restorer : IDisposable
        {
            private readonly Action _restore;

            public Restorer(Action restore)
            {
                _restore = restore;
            }

            public void Dispose()
            {
                _restore();
            }
        }
    }
}
