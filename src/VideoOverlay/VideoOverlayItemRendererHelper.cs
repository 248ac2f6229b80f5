using SharpDX;
using SharpDX.Direct2D1;

namespace Garvanex.D2D.VideoOverlay
{
    public static class VideoOverlayItemRendererHelper
    {
        /// <summary>
        /// The radius is in target units, so a round handle is 8 across and a cross spans 8 by 8.
        /// </summary>
        private const float HandleRadius = 4;

        public static Brush GetHandleBrush(ItemStatuses status, VideoOverlayResources resources)
        {
            // Every status without Selected, None included, uses the mouse-over brush.
            return status.HasFlag(ItemStatuses.Selected) ? resources.SelectedBrush : resources.MouseOverBrush;
        }

        /// <summary>
        /// A small filled circle outlined with the handle brush.
        /// </summary>
        public static void DrawRoundHandle(RenderTarget renderTarget, Vector2 center, ItemStatuses status, VideoOverlayResources resources)
        {
            var ellipse = new Ellipse(center, HandleRadius, HandleRadius);
            // The fill comes first so the outline is drawn over its edge.
            renderTarget.FillEllipse(ellipse, resources.HandleFillBrush);
            renderTarget.DrawEllipse(ellipse, GetHandleBrush(status, resources), 1);
        }

        /// <summary>
        /// An X that marks an invalid vertex.
        /// </summary>
        public static void DrawCrossHandle(RenderTarget renderTarget, Vector2 center, VideoOverlayResources resources)
        {
            // These are two diagonals of width 2 through the vertex. For (100,100) they run from
            // 96,96 to 104,104 and from 96,104 to 104,96.
            renderTarget.DrawLine(new Vector2(center.X - HandleRadius, center.Y - HandleRadius), new Vector2(center.X + HandleRadius, center.Y + HandleRadius), resources.CrossHandleBrush, 2);
            renderTarget.DrawLine(new Vector2(center.X - HandleRadius, center.Y + HandleRadius), new Vector2(center.X + HandleRadius, center.Y - HandleRadius), resources.CrossHandleBrush, 2);
        }
    }
}
