using System.Windows;
using System.Windows.Media;

namespace Garvanex.D2D
{
    public interface ISceneData
    {
        Rect Bounds { get; }

        /// <summary>
        /// Maps scene units to view units.
        /// </summary>
        Matrix Matrix { get; }
    }
}
