using System;
using System.Collections.Generic;
using System.Linq;
using SharpDX;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// The regions of interest of a picture; RoiRenderer shades all that lies outside them.
    /// </summary>
    public class Roi : ISceneItem
    {
        public List<RoiRegion> Regions { get; set; } = new List<RoiRegion>();

        public Color OverlayColor { get; set; }

        /// <summary>
        /// Builds a new list of region copies, so editing or replacing the source regions leaves
        /// the copy unchanged.
        /// </summary>
        public ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new Roi
            {
                OverlayColor = OverlayColor,
                Regions = Regions.Select(region => (RoiRegion)region.Compute(sceneData, renderTime)).ToList()
            };
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            // Only the Items layer is drawn, since the shade has no handles. A layer that is not a
            // VideoOverlayLayer throws here.
            return ((VideoOverlayLayer)layer).LayerType == VideoOverlayLayer.VideoOverlayLayerType.Items;
        }
    }
}
