/*
 * Draws one region on two overlay layers. The items pass draws a hover outline for an unselected
 * region, then the region's icon and title in its top-left corner, both clipped to the bounding
 * box. The handles pass draws the outline and grab handles of a selected or hovered region.
 * Polygon handles that RoiRegion.CalculateHandles marks invalid are drawn as crosses instead of
 * round dots.
 */
using Garvanex.Infrastructure.Utilities;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using System.Windows;
using Color = SharpDX.Color;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.VideoOverlay
{
    public class RoiRegionRenderer : SceneItemRender<VideoOverlayResources, VideoOverlayLayer>
    {
        public override void Render(RenderTarget renderTarget, Factory directWriteFactory, VideoOverlayResources resources, IScene scene, ISceneItem sceneItem, VideoOverlayLayer layer)
        {
            // Layers other than Items and Handles draw nothing for a region.
            switch (layer.LayerType)
            {
                case VideoOverlayLayer.VideoOverlayLayerType.Items:
                    DrawItem(renderTarget, directWriteFactory, scene, sceneItem as RoiRegion, resources);
                    break;
                case VideoOverlayLayer.VideoOverlayLayerType.Handles:
                    DrawHandles(renderTarget, scene, sceneItem as RoiRegion, resources);
                    break;
            }
        }

        private void DrawHandles(RenderTarget renderTarget, IScene scene, RoiRegion item, VideoOverlayResources resources)
        {
            // Nothing is drawn unless the region is selected or under the mouse. Grab handles
            // appear only when it is also selected or active, so a hovered region that is neither
            // shows just its outline.
            if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
            {
                var brush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                switch (item.ShapeType)
                {
                    case ShapeType.Square:
                    case ShapeType.Rectangle:
                        if (item.Status.HasFlag(ItemStatuses.Selected) || item.Status.HasFlag(ItemStatuses.MouseOver))
                        {
                            renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), brush, 2);
                            if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                            {
                                foreach (var keyValuePair in RoiRegion.CalculateHandles(item))
                                {
                                    VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, keyValuePair.Value.ToVector2(), item.Status, resources);
                                }
                            }
                        }
                        break;
                    case ShapeType.Polygon:
                        // Builds a closed figure through the points in order from Points[0];
                        // FigureEnd.Closed adds the segment back to the first point. The geometry
                        // and sink are disposed after each draw.
                        using (var pathGeometry = new PathGeometry(renderTarget.Factory))
                        {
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
                            renderTarget.DrawGeometry(pathGeometry, brush, 2);
                        }
                        if (item.Status.HasFlag(ItemStatuses.Active) || item.Status.HasFlag(ItemStatuses.Selected))
                        {
                            foreach (var keyValuePair in RoiRegion.CalculateHandles(item))
                            {
                                // Invalid point handles become crosses; every other handle is a
                                // round dot drawn with the item status.
                                if (keyValuePair.Key is PointHandleType pht && !pht.IsValid)
                                {
                                    VideoOverlayItemRendererHelper.DrawCrossHandle(renderTarget, keyValuePair.Value.ToVector2(), resources);
                                }
                                else
                                {
                                    VideoOverlayItemRendererHelper.DrawRoundHandle(renderTarget, keyValuePair.Value.ToVector2(), item.Status, resources);
                                }
                            }
                        }
                        break;
                }
            }
        }

        private void DrawItem(RenderTarget renderTarget, Factory directWriteFactory, IScene scene, RoiRegion item, VideoOverlayResources resources)
        {
            switch (item.ShapeType)
            {
                case ShapeType.Polygon:
                    using (var pathGeometry = new PathGeometry(renderTarget.Factory))
                    {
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
                        // The outline is drawn here only for a region that is hovered and not
                        // selected; a selected region gets its outline from the handles pass.
                        if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
                        {
                            var brush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                            renderTarget.DrawGeometry(pathGeometry, brush, 2);
                        }
                    }
                    break;
                case ShapeType.Square:
                case ShapeType.Rectangle:
                    if (!item.Status.HasFlag(ItemStatuses.Selected) && item.Status.HasFlag(ItemStatuses.MouseOver))
                    {
                        var brush = VideoOverlayItemRendererHelper.GetHandleBrush(item.Status, resources);
                        renderTarget.DrawRectangle(item.Rectangle.ToRectangleF(), brush, 2);
                    }
                    break;
            }
            // Horizontal space the title leaves for the icon; it stays 0 when there is no icon or
            // its bitmap is not available.
            var titleOffset = 0f;
            if (item.IconId != null)
            {
                // The icon is tinted white and placed 2 units in from the box's top left, as
                // mapped through scene.Matrix, with BaseMatrix applied on top. It is clipped to
                // the bounding box, and the transform change is made inside a drawing state block.
                var image = new BitmapInfo(item.IconId, Color.White);
                var bitmap = resources.GetBitmap(image.Id, renderTarget);
                if (bitmap != null)
                {
                    titleOffset = bitmap.Size.Width + 2;
                    var matrix = scene.Matrix.Transform(item.Rectangle.TopLeft);
                    var iconMatrix = System.Windows.Media.Matrix.Identity;
                    iconMatrix.Translate(matrix.X + 2, matrix.Y + 2);
                    iconMatrix *= scene.BaseMatrix;
                    using (HelpersD2D.Clip(renderTarget, item.Rectangle.ToRectangleF(), AntialiasMode.Aliased))
                    {
                        using (HelpersD2D.DrawingStateBlock(renderTarget))
                        {
                            renderTarget.Transform = iconMatrix.ToMatrix3X2();
                            HelpersD2D.RenderBitmap(renderTarget, bitmap, image.Color);
                        }
                    }
                }
            }
            if (item.Title != null)
            {
                var matrix = scene.Matrix.Transform(item.Rectangle.TopLeft);
                var titleMatrix = System.Windows.Media.Matrix.Identity;
                // The title starts 2 units after the icon. With a 16-wide icon, titleOffset
                // becomes 18 and then 20, and the text area is the box width minus 22, floored at
                // 0, by the height minus 4, so a 100-wide box gives 78. With no icon, the title
                // starts 2 units in.
                titleOffset += 2;
                titleMatrix.Translate(matrix.X + titleOffset, matrix.Y + 2);
                titleMatrix *= scene.BaseMatrix;
                var layoutRect = new RectangleF(0, 0, (float)(item.Rectangle.Width - titleOffset - 2 < 0 ? 0 : item.Rectangle.Width - titleOffset - 2), (float)(item.Rectangle.Height - 4));
                using (HelpersD2D.Clip(renderTarget, item.Rectangle.ToRectangleF(), AntialiasMode.Aliased))
                {
                    using (HelpersD2D.DrawingStateBlock(renderTarget))
                    {
                        // A white brush is created and disposed for each title draw.
                        using (var brush = new SolidColorBrush(renderTarget, Color.White))
                        {
                            renderTarget.Transform = titleMatrix.ToMatrix3X2();
                            renderTarget.DrawText(item.Title, resources.TitleTextFormat, layoutRect, brush);
                        }
                    }
                }
            }
        }
    }
}
