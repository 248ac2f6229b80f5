using System.Windows;
using System.Windows.Media;
using Garvanex.D2D.VideoOverlay;
using Xunit;

// The renderer tests capture the console, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garvanex.D2D.Tests
{
    /// <summary>
    /// The caller's part: a scene of 640x480 at the given zoom.
    /// </summary>
    internal class TestScene : IScene
    {
        public TestScene(double zoom = 1)
        {
            Matrix = new Matrix(zoom, 0, 0, zoom, 0, 0);
        }

        public Rect Bounds { get; set; } = new Rect(0, 0, 640, 480);
        public Matrix Matrix { get; }
        public Matrix BaseMatrix { get; set; } = Matrix.Identity;

        public RoiRegion Rectangle(double x, double y, double width, double height, ItemStatuses status = ItemStatuses.None)
        {
            var region = new RoiRegion { SceneData = this, Rectangle = new Rect(x, y, width, height), Status = status };
            region.AcceptShape();
            return region;
        }

        public RoiRegion Polygon(ItemStatuses status, params Point[] points)
        {
            return new RoiRegion { SceneData = this, ShapeType = ShapeType.Polygon, Points = points, Status = status };
        }

        /// <summary>
        /// The square (100,100)-(200,200), corners clockwise from the top-left.
        /// </summary>
        public RoiRegion Square(ItemStatuses status = ItemStatuses.Selected)
        {
            return Polygon(status, new Point(100, 100), new Point(200, 100), new Point(200, 200), new Point(100, 200));
        }

        /// <summary>
        /// A bow tie: its second and fourth edges cross.
        /// </summary>
        public RoiRegion BowTie()
        {
            return Polygon(ItemStatuses.Selected, new Point(100, 100), new Point(200, 200), new Point(200, 100), new Point(100, 200));
        }
    }
}
