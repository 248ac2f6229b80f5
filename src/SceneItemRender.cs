using SharpDX.Direct2D1;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    /// <summary>
    /// Draws one kind of scene item on one layer.
    /// </summary>
    public abstract class SceneItemRender<TResources, TLayer> where TResources : ISceneResources where TLayer : ILayer
    {
        public abstract void Render(RenderTarget renderTarget, Factory directWriteFactory, TResources resources, IScene scene, ISceneItem sceneItem, TLayer layer);
    }
}
