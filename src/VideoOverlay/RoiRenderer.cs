/*
 * Shades everything outside a region-of-interest item. Each region becomes a Direct2D geometry,
 * the geometries are unioned, and that union is cut out of a rectangle covering the whole render
 * target, which is then filled with the item's overlay colour.
 */
using System.Collections.Generic;
using Garvanex.Infrastructure.Utilities;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Color = SharpDX.Color;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.VideoOverlay
{
    public class RoiRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        public override void Render(RenderTarget renderTarget, Factory directWriteFactory, VideoOverlayResources resources, IScene scene, ISceneItem sceneItem, VideoOverlayLayer layer)
        {
            // Only the Items layer is drawn; the Handles layer gets nothing from this renderer.
            if (layer.LayerType == VideoOverlayLayer.VideoOverlayLayerType.Items)
            {
                DrawItem(renderTarget, directWriteFactory, scene, sceneItem as Roi, resources);
            }
        }

        private void DrawItem(RenderTarget renderTarget, Factory directWriteFactory, IScene scene, Roi item, VideoOverlayResources resources)
        {
            using (var mainGeometry = new DisposableWrapper<PathGeometry>(null))
            {
                var subGeometries = new List<Geometry>();
                // The per-region geometries are disposed when this block ends, after UnionAll has
                // built the combined geometry from them; mainGeometry stays alive for the
                // exclusion below.
                using (new CollectionDisposer<Geometry>(subGeometries))
                {
                    foreach (var region in item.Regions)
                    {
                        subGeometries.Add(GetItemGeometry(renderTarget, directWriteFactory, scene, region, resources));
                    }
                    mainGeometry.Value = HelpersD2D.UnionAll(renderTarget.Factory, subGeometries);
                }
                using (var pathGeometry = new PathGeometry(renderTarget.Factory))
                {
                    using (var geometrySink = pathGeometry.Open())
                    {
                        using (var targetGeometry = new RectangleGeometry(renderTarget.Factory, new RectangleF(0, 0, renderTarget.Size.Width, renderTarget.Size.Height)))
                        {
                            // Exclude keeps the part of the full-target rectangle that no region
                            // covers, so the fill leaves the regions clear.
                            targetGeometry.Combine(mainGeometry, CombineMode.Exclude, geometrySink);
                        }
                        geometrySink.Close();
                    }
                    using (var brush = new SolidColorBrush(renderTarget, item.OverlayColor))
                    {
                        renderTarget.FillGeometry(pathGeometry, brush);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a region's geometry: its bounding rectangle for Rectangle and Square, or a closed
        /// path through its points for Polygon. Detach passes the finished geometry out of the
        /// wrapper to the caller, which adds it to the list disposed later. For other shape types
        /// no geometry is assigned.
        /// </summary>
        private Geometry GetItemGeometry(RenderTarget renderTarget, Factory directWriteFactory, IScene scene, RoiRegion item, VideoOverlayResources resources)
        {
            using (var geometry = new DisposableWrapper<Geometry>(null))
            {
                switch (item.ShapeType)
                {
                    case ShapeType.Square:
                    case ShapeType.Rectangle:
                        var rect = item.Rectangle.ToRectangleF();
                        geometry.Value = new RectangleGeometry(renderTarget.Factory, rect);
                        break;
                    case ShapeType.Polygon:
                        var pathGeometry = new PathGeometry(renderTarget.Factory);
                        geometry.Value = pathGeometry;
                        using (var sink = pathGeometry.Open())
                        {
                            sink.BeginFigure(item.Points[0].ToVector2(), FigureBegin.Filled);
                            for (int i = 1; i < item.Points.Length; i++)
                            {
                                sink.AddLine(item.Points[i].ToVector2());
                            }
                            sink.EndFigure(FigureEnd.Closed);
                            sink.Close();
                        }
                        break;
                }
                return geometry.Detach();
            }
        }
    }
}
