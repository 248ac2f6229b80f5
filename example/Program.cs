using System;
using System.Linq;
using System.Windows;
using Garvanex.D2D.VideoOverlay;
using SharpDX;
using SharpDX.Direct2D1;
using Color = SharpDX.Color;
using Matrix = System.Windows.Media.Matrix;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Example
{
    /// <summary>
    /// The host's part: the scene that the renderers are handed.
    /// </summary>
    internal class Scene : IScene
    {
        public Rect Bounds { get; set; }
        public Matrix Matrix { get; set; } = Matrix.Identity;
        public Matrix BaseMatrix { get; set; } = Matrix.Identity;
    }

    /// <summary>
    /// Creates a Roi with two regions, edits them as a user's mouse would and renders one frame.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Each step goes through the same calls a mouse drag makes, and the region points are
        /// printed after each step. A single frame is rendered at the end.
        /// </summary>
        private static void Main()
        {
            var scene = new Scene { Bounds = new Rect(0, 0, 640, 480) };
            using (var direct2DFactory = new SharpDX.Direct2D1.Factory())
            using (var directWriteFactory = new SharpDX.DirectWrite.Factory())
            using (var renderTarget = new WindowRenderTarget(direct2DFactory, new RenderTargetProperties(), new HwndRenderTargetProperties { PixelSize = new Size2(640, 480) }))
            using (var resources = new VideoOverlayResources())
            {
                resources.Initialize(renderTarget, directWriteFactory);
                var rectangle = new RoiRegion { SceneData = scene, Title = "Door", Rectangle = new Rect(40, 40, 200, 120) };
                // AcceptShape sets Points to the corners, clockwise from the top-left. For
                // Rect(40,40,200,120) that gives (40,40) (240,40) (240,160) (40,160).
                rectangle.AcceptShape();
                var polygon = new RoiRegion { SceneData = scene, Title = "Window", ShapeType = ShapeType.Polygon, Points = new[] { new Point(300, 200), new Point(500, 220), new Point(450, 400) } };
                var roi = new Roi { OverlayColor = new Color(0, 0, 0, 128), Regions = { rectangle, polygon } };
                Print("Created", roi);

                // MouseOver without Selected gives an outline on the Items layer but no handles.
                rectangle.Status = ItemStatuses.MouseOver;
                Print("Hovered the rectangle", roi);

                // The region must be Selected for GetHandleTypeByPoint to return anything but
                // None. (501,221) is one unit off the second vertex (500,220).
                polygon.Status = ItemStatuses.Selected;
                Drag(scene, polygon, new Point(501, 221), new Point(560, 180));
                Print("Dragged the polygon's second vertex", roi);

                rectangle.Status = ItemStatuses.Selected;
                polygon.Status = ItemStatuses.MouseOver;
                // (240,160) is the bottom-right corner of Rect(40,40,200,120), so this drag
                // resizes from that corner.
                Drag(scene, rectangle, new Point(240, 160), new Point(280, 200));
                Print("Resized the rectangle by its bottom-right corner", roi);

                // This goes through UpdateLocation, which moves every point and keeps the region
                // inside the scene bounds.
                polygon.Location = new Point(polygon.Location.X - 100, polygon.Location.Y + 20);
                Print("Moved the polygon", roi);

                Console.WriteLine("Frame:");
                var roiRenderer = new RoiRenderer();
                var regionRenderer = new RoiRegionRenderer();
                // Compute gives per-frame copies, so the frame draws a snapshot that later edits
                // do not reach.
                var items = new ISceneItem[] { roi, rectangle, polygon }.Select(item => item.Compute(scene, TimeSpan.Zero)).ToList();
                // Items come first, so handles are drawn on top of shading and outlines.
                foreach (var layerType in new[] { VideoOverlayLayer.VideoOverlayLayerType.Items, VideoOverlayLayer.VideoOverlayLayerType.Handles })
                {
                    var layer = new VideoOverlayLayer(layerType);
                    foreach (var item in items.Where(item => item.IsDrawableOnLayer(layer)))
                    {
                        // The cast gives the conditional operator one type for both renderers.
                        SceneItemRender<VideoOverlayResources, VideoOverlayLayer> renderer = item is Roi ? (SceneItemRender<VideoOverlayResources, VideoOverlayLayer>)roiRenderer : regionRenderer;
                        renderer.Render(renderTarget, directWriteFactory, resources, scene, item, layer);
                    }
                }
            }
        }

        /// <summary>
        /// EndHandleMove can roll back a drag that makes a simple polygon cross itself, so Points
        /// are final only after it returns.
        /// </summary>
        private static void Drag(IScene scene, RoiRegion region, Point from, Point to)
        {
            var handle = region.GetHandleTypeByPoint(scene, from);
            region.BeginHandleMove(handle);
            region.SetHandleLocation(scene, handle, to);
            region.EndHandleMove();
        }

        private static void Print(string step, Roi roi)
        {
            Console.WriteLine(step + ":");
            foreach (var region in roi.Regions)
            {
                Console.WriteLine($"  {region.Title} ({region.Status}): {string.Join(" ", region.Points)}");
            }
        }
    }
}
