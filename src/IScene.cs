using System.Windows.Media;

namespace Garvanex.D2D
{
    /// <summary>
    /// The scene that the library's caller hands to the renderers.
    /// </summary>
    public interface IScene : ISceneData
    {
        /// <summary>
        /// Maps view units to render target units.
        /// </summary>
        Matrix BaseMatrix { get; }
    }
}
