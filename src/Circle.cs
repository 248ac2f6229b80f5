using System.Windows;

namespace Garvanex.D2D
{
    public class Circle
    {
        private readonly Point _center;
        private readonly double _radius;

        public Circle(Point center, double radius)
        {
            _center = center;
            _radius = radius;
        }

        /// <summary>
        /// A point exactly on the circle counts as inside.
        /// </summary>
        public bool ContainsPoint(Point point)
        {
            return (point - _center).Length <= _radius;
        }
    }
}
