using System;

namespace Garvanex.D2D
{
    public interface ISceneItem
    {
        /// <summary>
        /// Gives the copy that one render frame draws.
        /// </summary>
        ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);

        bool IsDrawableOnLayer(ILayer layer);
    }
}
