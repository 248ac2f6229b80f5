/*
 * Checks three geometric helpers on small hand-built cases: the simple-polygon test, the
 * point-in-polygon test on a concave shape, and fitting a Rect into bounds.
 */
using System.Linq;
using System.Windows;
using Xunit;

namespace Garvanex.D2D.Tests
{
    public class HelpersTests
    {
        private static Point[] Polygon(params double[] coordinates)
        {
            return Enumerable.Range(0, coordinates.Length / 2).Select(i => new Point(coordinates[2 * i], coordinates[2 * i + 1])).ToArray();
        }

        /// <summary>
        /// In the second case the third edge starts at (5,0), which lies on the first edge, so two
        /// non-adjacent edges meet.
        /// </summary>
        [Theory]
        [InlineData(true, new double[] { 0, 0, 10, 0, 10, 10, 5, 2, 0, 10 })]
        [InlineData(false, new double[] { 0, 0, 10, 0, 5, 0, 5, 10 })]
        public void APolygonIsSimpleWhenNoTwoNonAdjacentEdgesMeet(bool isSimple, double[] coordinates)
        {
            Assert.Equal(isSimple, Helpers.IsSimplePolygon(Polygon(coordinates)));
        }

        [Fact]
        public void APointInTheNotchOfAConcavePolygonIsOutside()
        {
            var polygon = Polygon(0, 0, 10, 0, 10, 10, 5, 2, 0, 10);

            Assert.False(Helpers.IsPointInPolygon(new Point(5, 8), polygon));
            Assert.True(Helpers.IsPointInPolygon(new Point(2, 5), polygon));
        }

        [Fact]
        public void ARectangleIsConstrainedToTheBounds()
        {
            var bounds = new Rect(0, 0, 100, 50);

            // The result is the whole bounds rather than the overlap (0,10,100,40): the 300x60
            // size is cut to 100x50 and the rectangle lands at the origin.
            Assert.Equal(new Rect(0, 0, 100, 50), new Rect(-20, 10, 300, 60).ConstrainRectangle(bounds));
            Assert.True(Rect.Empty.ConstrainRectangle(bounds).IsEmpty);
        }
    }
}
