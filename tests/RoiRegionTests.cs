/*
 * Exercises RoiRegion editing on a 640x480 test scene: picking and dragging handles, rolling back
 * drags that make a simple polygon cross itself, placing new vertices, hit testing, moving,
 * rescaling and per-frame copies.
 */
using System;
using System.Linq;
using System.Windows;
using Garvanex.D2D.VideoOverlay;
using Xunit;

namespace Garvanex.D2D.Tests
{
    public class RoiRegionTests
    {
        private readonly TestScene _scene = new TestScene();

        [Fact]
        public void ARectangleIsResizedByAHandleWithinTheScene()
        {
            var region = _scene.Rectangle(10, 10, 100, 50);
            // (112,63) is 2 and 3 units past the corner (110,60); only a selected region offers
            // ResizeSe there, and at zoom 2 only the nearer (111,61) still picks it.
            Assert.Same(HandleType.None, region.GetHandleTypeByPoint(_scene, new Point(112, 63)));

            region.Status = ItemStatuses.Selected;
            Assert.Same(HandleType.ResizeSe, region.GetHandleTypeByPoint(_scene, new Point(112, 63)));
            Assert.Same(HandleType.None, region.GetHandleTypeByPoint(new TestScene(2), new Point(112, 63)));
            Assert.Same(HandleType.ResizeSe, region.GetHandleTypeByPoint(new TestScene(2), new Point(111, 61)));

            // Dragging the corner to (700,5) clamps x to the right edge 640, giving width 630, and
            // leaves height 0 since y is above the top 10.
            region.SetHandleLocation(_scene, HandleType.ResizeSe, new Point(700, 5));

            Assert.Equal(new Rect(10, 10, 630, 0), region.Rectangle);
            Assert.Equal(new[] { new Point(10, 10), new Point(640, 10), new Point(640, 10), new Point(10, 10) }, region.Points);
        }

        [Fact]
        public void ADragThatMakesASimplePolygonCrossItselfIsRolledBack()
        {
            var region = _scene.Square();
            var handle = region.GetHandleTypeByPoint(_scene, new Point(201, 99));
            Assert.Equal(1, ((PointHandleType)handle).PointIndex);

            region.BeginHandleMove(handle);
            region.SetHandleLocation(_scene, handle, new Point(50, 150));
            // Moving vertex 1 to (50,150) makes the outline cross, and only the moved vertex is
            // marked invalid.
            Assert.Equal(new[] { true, false, true, true }, RoiRegion.CalculateHandles(region).Keys.Select(key => ((PointHandleType)key).IsValid));
            // Ending the move puts vertex 1 back at (200,100), since the drag began on a simple
            // polygon, and clears the active handle.
            region.EndHandleMove();

            Assert.Equal(new Point(200, 100), region.Points[1]);
            Assert.True(region.IsSimple);
            Assert.Null(region.ActiveHandle);
        }

        [Fact]
        public void ADragOfACrossingPolygonKeepsItsPoints()
        {
            var region = _scene.BowTie();
            var handle = region.GetHandleTypeByPoint(_scene, new Point(100, 100));

            // The bow tie crosses before the drag, so moving vertex 0 is not rolled back and keeps
            // (110,100).
            region.BeginHandleMove(handle);
            region.SetHandleLocation(_scene, handle, new Point(110, 100));
            // The frame draws the per-frame copy, which must mark every vertex as the source does.
            var copy = (RoiRegion)region.Compute(_scene, TimeSpan.Zero);
            Assert.All(RoiRegion.CalculateHandles(copy).Keys, key => Assert.False(((PointHandleType)key).IsValid));
            region.EndHandleMove();

            Assert.Equal(new Point(110, 100), region.Points[0]);
        }

        [Fact]
        public void ANewVertexGoesOnTheEdgeNearThePoint()
        {
            var region = _scene.Square();

            // (150,102) is 2 units below the top edge from vertex 0 to 1, so the insert goes at
            // index 1, projected to (150,100); the closing left edge gives index 0.
            Assert.Equal(1, region.GetInsertPointIndex(_scene, new Point(150, 102), out var target));
            Assert.Equal(new Point(150, 100), target);
            Assert.Equal(0, region.GetInsertPointIndex(_scene, new Point(98, 150), out target));
            Assert.Equal(new Point(100, 150), target);
            // (99,99) is sqrt 2 from both the top and the left edge at their shared corner
            // (100,100); index 1 is returned.
            Assert.Equal(1, region.GetInsertPointIndex(_scene, new Point(99, 99), out target));
            Assert.Equal(new Point(100, 100), target);
            // The centre is far from every edge, and a rectangle region takes no inserted vertex
            // even on its edge, so both give -1.
            Assert.Equal(-1, region.GetInsertPointIndex(_scene, new Point(150, 150), out target));
            Assert.Equal(-1, _scene.Rectangle(100, 100, 100, 100).GetInsertPointIndex(_scene, new Point(150, 100), out target));
        }

        [Fact]
        public void HitTestingTakesTheInsideAndThreeUnitsAroundTheEdges()
        {
            var region = _scene.Square();

            // The top edge is y=100: 3 units above it still hits, 4 units above misses.
            Assert.True(region.HitTest(_scene, new Point(150, 150)));
            Assert.True(region.HitTest(_scene, new Point(150, 97)));
            Assert.False(region.HitTest(_scene, new Point(150, 96)));
        }

        [Fact]
        public void SettingTheLocationMovesEveryPoint()
        {
            var region = _scene.Square();

            region.Location = new Point(10, 20);

            Assert.Equal(new[] { new Point(10, 20), new Point(110, 20), new Point(110, 120), new Point(10, 120) }, region.Points);
            Assert.Equal(new Rect(10, 20, 100, 100), region.Rectangle);

            // At x=600 the 100-wide square would end at 700, so it is pushed back to 540 to end at
            // the right edge 640.
            region.Location = new Point(600, 20);
            Assert.Equal(new Rect(540, 20, 100, 100), region.Rectangle);
        }

        [Fact]
        public void PointsFollowTheSceneWhenItsSizeChanges()
        {
            var region = _scene.Square();
            _scene.Bounds = new Rect(0, 0, 320, 240);

            // Halving the scene from 640x480 to 320x240 halves every coordinate, so (100,100)
            // becomes (50,50).
            region.RecalculateBounds(new Rect(0, 0, 640, 480), _scene.Bounds);

            Assert.Equal(new[] { new Point(50, 50), new Point(100, 50), new Point(100, 100), new Point(50, 100) }, region.Points);
            Assert.Equal(new Rect(50, 50, 50, 50), region.Rectangle);
        }

        [Fact]
        public void AcceptShapeTurnsTheRectangleIntoItsCornersClockwise()
        {
            var region = new RoiRegion { SceneData = _scene, Rectangle = new Rect(10, 20, 30, 40) };

            region.AcceptShape();

            Assert.Equal(new[] { new Point(10, 20), new Point(40, 20), new Point(40, 60), new Point(10, 60) }, region.Points);
        }

        [Fact]
        public void APerFrameCopyKeepsItsStateAndLayers()
        {
            var region = _scene.Square();
            var roi = new Roi { Regions = { region } };
            // Later changes to the source do not reach these copies: moving vertex 0 and clearing
            // the status leave both copies, including the region inside the Roi copy, unchanged.
            var regionCopy = (RoiRegion)region.Compute(_scene, TimeSpan.Zero);
            var roiCopy = (Roi)roi.Compute(_scene, TimeSpan.Zero);

            region.SetHandleLocation(_scene, new PointHandleType { PointIndex = 0 }, new Point(0, 0));
            region.Status = ItemStatuses.None;

            Assert.Equal(new Point(100, 100), regionCopy.Points[0]);
            Assert.Equal(ItemStatuses.Selected, regionCopy.Status);
            Assert.Equal(new Point(100, 100), roiCopy.Regions.Single().Points[0]);
            var items = new VideoOverlayLayer(VideoOverlayLayer.VideoOverlayLayerType.Items);
            var handles = new VideoOverlayLayer(VideoOverlayLayer.VideoOverlayLayerType.Handles);
            Assert.True(roiCopy.IsDrawableOnLayer(items) && !roiCopy.IsDrawableOnLayer(handles));
            Assert.True(regionCopy.IsDrawableOnLayer(items) && regionCopy.IsDrawableOnLayer(handles));
        }
    }
}
