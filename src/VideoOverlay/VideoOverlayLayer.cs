namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// The video overlay draws its items first, then their handles on top.
    /// </summary>
    public class VideoOverlayLayer : ILayer
    {
        public enum VideoOverlayLayerType
        {
            Items,
            Handles
        }

        public VideoOverlayLayer(VideoOverlayLayerType layerType)
        {
            LayerType = layerType;
        }

        public VideoOverlayLayerType LayerType { get; }
    }
}
