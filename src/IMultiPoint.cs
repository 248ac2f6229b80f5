using System.Windows;

namespace Garvanex.D2D
{
    public interface IMultiPoint
    {
        Point[] Points { get; set; }

        int MaxPoints { get; }

        /// <summary>
        /// Returns -1 when the point is near no edge. target receives the point on the edge where
        /// the vertex would go.
        /// </summary>
        int GetInsertPointIndex(ISceneData sceneData, Point point, out Point target);
    }
}
