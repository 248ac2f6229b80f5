/*
 * Draws single scene items with RoiRenderer and RoiRegionRenderer onto the console-writing render
 * target and compares the captured lines, one per draw call, with expected text. Render builds
 * fresh factories, a 640x480 target and initialized VideoOverlayResources for every call. A last
 * test checks that the overlay resources can be released, rebuilt and disposed.
 */
using System;
using System.IO;
using System.Linq;
using Garvanex.D2D.VideoOverlay;
using SharpDX;
using SharpDX.Direct2D1;
using Xunit;
using LayerType = Garvanex.D2D.VideoOverlay.VideoOverlayLayer.VideoOverlayLayerType;

namespace Garvanex.D2D.Tests
{
    public class RendererTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own scene and a
        /// BaseMatrix changed in one test does not reach another.
        /// </summary>
        private readonly TestScene _scene = new TestScene();

        /// <summary>
        /// Renders the item on a 640x480 target and gives the lines that the stand-in wrote.
        /// </summary>
        private string[] Render(SceneItemRender<VideoOverlayResources, VideoOverlayLayer> renderer, ISceneItem item, LayerType layerType)
        {
            // The previous writer is restored in the finally block, so a render that throws still
            // leaves later output going to the real console.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                using (var direct2DFactory = new SharpDX.Direct2D1.Factory())
                using (var directWriteFactory = new SharpDX.DirectWrite.Factory())
                using (var renderTarget = new WindowRenderTarget(direct2DFactory, new RenderTargetProperties(), new HwndRenderTargetProperties { PixelSize = new Size2(640, 480) }))
                using (var resources = new VideoOverlayResources())
                {
                    resources.Initialize(renderTarget, directWriteFactory);
                    renderer.Render(renderTarget, directWriteFactory, resources, _scene, item, new VideoOverlayLayer(layerType));
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            // Console.WriteLine ends each entry with Environment.NewLine; RemoveEmptyEntries drops
            // the empty piece after the last one, so a render that draws nothing gives an empty
            // array.
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void RoiShadesTheTargetOutsideTheUnionOfItsRegions()
        {
            // The rectangle at (10,10) sized 100x50 shows as Rectangle(10,10,110,60) in left, top,
            // right, bottom form; the square becomes a closed path of its corners.
            var roi = new Roi { Regions = { _scene.Rectangle(10, 10, 100, 50), _scene.Square() } };

            var line = Assert.Single(Render(new RoiRenderer(), roi, LayerType.Items));
            // The union is folded region by region from an empty path, hence the innermost Path[],
            // and is cut out of the whole 640x480 target; StartsWith leaves the brush text
            // unchecked.
            Assert.StartsWith("FillGeometry Path[Exclude(Rectangle(0,0,640,480), Path[Union(Path[Union(Path[], Rectangle(10,10,110,60))], Path[(100,100 200,100 200,200 100,200 closed)])])]", line);

            Assert.StartsWith("FillGeometry Path[Exclude(Rectangle(0,0,640,480), Path[])]", Assert.Single(Render(new RoiRenderer(), new Roi(), LayerType.Items)));
            Assert.Empty(Render(new RoiRenderer(), roi, LayerType.Handles));
        }

        /// <summary>
        /// The Rectangle case reuses the square's points with ShapeType changed; a region both
        /// hovered and selected, or neither, gets no outline on this layer.
        /// </summary>
        [Theory]
        [InlineData(ShapeType.Rectangle, ItemStatuses.MouseOver, "DrawRectangle (100,100,200,200) width=2")]
        [InlineData(ShapeType.Square, ItemStatuses.MouseOver | ItemStatuses.Selected, null)]
        [InlineData(ShapeType.Polygon, ItemStatuses.MouseOver, "DrawGeometry Path[(100,100 200,100 200,200 100,200 closed)] width=2")]
        [InlineData(ShapeType.Polygon, ItemStatuses.None, null)]
        public void ItemsLayerOutlinesOnlyAHoveredUnselectedRegion(ShapeType shapeType, ItemStatuses status, string outline)
        {
            var region = _scene.Square(status);
            region.ShapeType = shapeType;

            var lines = Render(new RoiRegionRenderer(), region, LayerType.Items);

            var outlines = lines.Where(line => line.StartsWith("DrawRectangle") || line.StartsWith("DrawGeometry")).ToArray();
            if (outline == null)
            {
                Assert.Empty(outlines);
            }
            else
            {
                Assert.StartsWith(outline, Assert.Single(outlines));
            }
        }

        [Fact]
        public void ItemsLayerDrawsTheIconAndTitleClippedToTheRegion()
        {
            var region = _scene.Rectangle(10, 10, 100, 50);
            region.Title = "Door";

            var lines = Render(new RoiRegionRenderer(), region, LayerType.Items);

            // The icon sits at (12,12), 2 units inside the corner (10,10), and the title at
            // (30,12); its 78x46 box is the 100x50 region less 22 and 4.
            Assert.Equal(new[]
            {
                "PushAxisAlignedClip (10,10,110,60) Aliased",
                "FillOpacityMask bitmap=16x16 brush=(1,1,1,1) Graphics Aliased transform=(1,0,0,1,12,12)",
                "PopAxisAlignedClip",
                "PushAxisAlignedClip (10,10,110,60) Aliased",
                "DrawText \"Door\" font=Segoe UI 12 (0,0,78,46) brush=(1,1,1,1) transform=(1,0,0,1,30,12)",
                "PopAxisAlignedClip"
            }, lines);

            // With scale 2 and offset (5,0) the icon offset becomes 2*12+5=29, 2*12=24 and the
            // title's 2*30+5=65, so placement goes through BaseMatrix.
            _scene.BaseMatrix = new System.Windows.Media.Matrix(2, 0, 0, 2, 5, 0);
            lines = Render(new RoiRegionRenderer(), region, LayerType.Items);
            Assert.EndsWith("transform=(2,0,0,2,29,24)", lines[1]);
            Assert.EndsWith("transform=(2,0,0,2,65,24)", lines[4]);
        }

        [Fact]
        public void HandlesLayerDrawsTheOutlineAndTheHandlesOfASelectedRegion()
        {
            // A selected rectangle gets its outline first and eight filled handles; a hovered one
            // only the outline, and one with no status nothing.
            var lines = Render(new RoiRegionRenderer(), _scene.Rectangle(10, 10, 100, 50, ItemStatuses.Selected), LayerType.Handles);
            Assert.StartsWith("DrawRectangle (10,10,110,60) width=2", lines[0]);
            Assert.Equal(8, lines.Count(line => line.StartsWith("FillEllipse")));

            lines = Render(new RoiRegionRenderer(), _scene.Rectangle(10, 10, 100, 50, ItemStatuses.MouseOver), LayerType.Handles);
            Assert.StartsWith("DrawRectangle (10,10,110,60) width=2", Assert.Single(lines));

            Assert.Empty(Render(new RoiRegionRenderer(), _scene.Rectangle(10, 10, 100, 50), LayerType.Handles));

            lines = Render(new RoiRegionRenderer(), _scene.Square(), LayerType.Handles);
            Assert.StartsWith("DrawGeometry Path[(100,100 200,100 200,200 100,200 closed)] width=2", lines[0]);
            // The second space-separated field of each FillEllipse line is compared with the
            // vertices, one handle per vertex in point order.
            Assert.Equal(new[] { "100,100", "200,100", "200,200", "100,200" }, lines.Where(line => line.StartsWith("FillEllipse")).Select(line => line.Split(' ')[1]));
        }

        [Fact]
        public void HandlesLayerDrawsInvalidVerticesAsCrosses()
        {
            // Eight DrawLine calls and no FillEllipse are expected; the line from (96,96) to
            // (104,104) runs 4 units each way through vertex (100,100), so invalid vertices show
            // as crosses.
            var lines = Render(new RoiRegionRenderer(), _scene.BowTie(), LayerType.Handles);

            Assert.Equal(8, lines.Count(line => line.StartsWith("DrawLine")));
            Assert.StartsWith("DrawLine 96,96 104,104 width=2", lines[1]);
            Assert.DoesNotContain(lines, line => line.StartsWith("FillEllipse"));
        }

        [Fact]
        public void ResourcesCanBeReleasedAndInitializedAgain()
        {
            using (var direct2DFactory = new SharpDX.Direct2D1.Factory())
            using (var directWriteFactory = new SharpDX.DirectWrite.Factory())
            using (var renderTarget = new WindowRenderTarget(direct2DFactory, new RenderTargetProperties(), new HwndRenderTargetProperties { PixelSize = new Size2(640, 480) }))
            {
                var resources = new VideoOverlayResources();
                resources.Initialize(renderTarget, directWriteFactory);
                var textFormat = resources.TitleTextFormat;
                var brush = resources.SelectedBrush;
                var bitmap = resources.GetBitmap("Roi", renderTarget);
                Assert.True(resources.IsInitialized);
                Assert.False(textFormat.IsDisposed);
                // GetBitmap caches per key: a second request returns the same object until
                // Release.
                Assert.Same(bitmap, resources.GetBitmap("Roi", renderTarget));

                resources.Release();
                Assert.False(resources.IsInitialized);
                // Release disposes the text format, brush and cached bitmap taken above.
                Assert.True(textFormat.IsDisposed && brush.IsDisposed && bitmap.IsDisposed);

                resources.Initialize(renderTarget, directWriteFactory);
                Assert.True(resources.IsInitialized);
                Assert.False(resources.TitleTextFormat.IsDisposed);
                // After a second Initialize the bitmap cache starts empty, so a new bitmap is
                // created.
                Assert.NotSame(bitmap, resources.GetBitmap("Roi", renderTarget));

                resources.Dispose();
                Assert.True(resources.IsDisposed);
                Assert.True(resources.TitleTextFormat.IsDisposed);
            }
        }
    }
}
