using System.Collections.Generic;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Color = SharpDX.Color;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// The text format, brushes and icons that the video overlay renderers draw with.
    /// </summary>
    public class VideoOverlayResources : Resources
    {
        public TextFormat TitleTextFormat { get; private set; }
        public SolidColorBrush SelectedBrush { get; private set; }
        public SolidColorBrush MouseOverBrush { get; private set; }
        public SolidColorBrush HandleFillBrush { get; private set; }
        public SolidColorBrush CrossHandleBrush { get; private set; }

        /// <summary>
        /// The icon for the id, made once and kept until the resources are released. The icon art
        /// is not part of the library: each icon is a blank 16x16 placeholder.
        /// </summary>
        public Bitmap GetBitmap(string id, RenderTarget renderTarget)
        {
            if (!_bitmaps.TryGetValue(id, out var bitmap))
            {
                bitmap = new Bitmap(renderTarget, new Size2(16, 16), new BitmapProperties(renderTarget.PixelFormat));
                Add(bitmap);
                _bitmaps.Add(id, bitmap);
            }
            return bitmap;
        }

        protected override void OnInitialize(RenderTarget renderTarget, Factory directWriteFactory)
        {
            Add(TitleTextFormat = new TextFormat(directWriteFactory, "Segoe UI", 12));
            Add(SelectedBrush = new SolidColorBrush(renderTarget, Color.Yellow));
            Add(MouseOverBrush = new SolidColorBrush(renderTarget, Color.LightBlue));
            Add(HandleFillBrush = new SolidColorBrush(renderTarget, Color.White));
            Add(CrossHandleBrush = new SolidColorBrush(renderTarget, Color.Red));
        }

        protected override void OnRelease()
        {
            base.OnRelease();
            _bitmaps.Clear();
        }

        private readonly Dictionary<string, Bitmap> _bitmaps = new Dictionary<string, Bitmap>();
    }
}
