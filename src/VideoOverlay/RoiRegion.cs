/*
 * Models an editable region of interest on the video overlay as an array of points plus a bounding
 * Rectangle that is recomputed from them. Rectangle and Square regions are resized through eight
 * handles on that box and then rebuilt as four corners, while Polygon regions move one vertex per
 * handle. A drag runs BeginHandleMove, then SetHandleLocation calls, then EndHandleMove. The first
 * call snapshots the points and the simple-polygon flag, handle calculation uses that snapshot to
 * mark vertices, and the last call restores it if the drag made a simple polygon
 * self-intersecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Garvanex.D2D.VideoOverlay
{
    public class RoiRegion : VideoOverlayItem, ISceneItem, IMultiPoint
    {
        private Point[] _points = { };
        /// <summary>
        /// Whether the points formed a simple polygon when the current drag began; it starts true
        /// and changes only in BeginHandleMove and the copy constructor.
        /// </summary>
        private bool _wasSimple = true;

        public bool IsSimple { get; private set; }

        /// <summary>
        /// Point snapshot taken by BeginHandleMove; EndHandleMove sets it back to null.
        /// </summary>
        public Point[] OldPoints { get; private set; }

        public Point[] Points
        {
            get => _points;
            set
            {
                // _points is stored before Rectangle is assigned, so a rectangle-update hook that
                // reads Points, such as the IsSimple check in OnRectangleUpdate, sees the new
                // array. The array is kept by reference.
                _points = value;
                Rectangle = Helpers.GetRect(_points);
            }
        }

        public ShapeType ShapeType { get; set; } = ShapeType.Rectangle;

        public RoiRegion()
        {
            IsSelectable = false;
            VideoOverlayItemType = VideoOverlayItemType.RoiRegion;
            IconId = ImageHelpers.GetId(ImageType.Roi);
        }

        /// <summary>
        /// Copies the point arrays so the clone and the source can be edited separately, and the
        /// drag state, so the clone marks invalid handles as the source does.
        /// </summary>
        public RoiRegion(RoiRegion other) : base(other)
        {
            _points = other.Points.ToArray();
            OldPoints = other.OldPoints?.ToArray();
            IsSimple = other.IsSimple;
            _wasSimple = other._wasSimple;
            ShapeType = other.ShapeType;
        }

        /// <summary>
        /// Returns the index a new vertex should take when a click lands within 3 units of a
        /// polygon edge, and sets target to the click projected onto that edge. For non-polygons,
        /// or when no edge is near, it returns -1 with target equal to the click. For points A, B,
        /// C, a click beside B–C returns 2, which places the new vertex before C.
        /// </summary>
        public int GetInsertPointIndex(ISceneData sceneData, Point point, out Point target)
        {
            if (ShapeType != ShapeType.Polygon)
            {
                target = point;
                return -1;
            }
            for (var i = 1; i < Points.Length; i++)
            {
                if (Helpers.IsPointInLine(point, new Line(Points[i - 1], Points[i]), 3))
                {
                    target = Helpers.GetNearestPointOnLine(point, Points[i - 1], Points[i]);
                    return i;
                }
            }
            // The closing edge from the last vertex to the first returns 0, so the new vertex goes
            // to the front of the array, which in the closed ring still lies between the last and
            // first points.
            if (Helpers.IsPointInLine(point, new Line(Points[Points.Length - 1], Points[0]), 3))
            {
                target = Helpers.GetNearestPointOnLine(point, Points[Points.Length - 1], Points[0]);
                return 0;
            }
            target = point;
            return -1;
        }

        public int MaxPoints { get; } = 15;

        public bool IsDrawableOnLayer(ILayer layer)
        {
            var type = ((VideoOverlayLayer)layer).LayerType;
            return type == VideoOverlayLayer.VideoOverlayLayerType.Items || type == VideoOverlayLayer.VideoOverlayLayerType.Handles;
        }

        public override void BeginHandleMove(HandleType handleType)
        {
            // Copies the array, because SetHandleLocationMultiPoint writes vertices into the live
            // array in place.
            OldPoints = _points.ToArray();
            _wasSimple = IsSimple;
            base.BeginHandleMove(handleType);
        }

        private static IDictionary<HandleType, Point> CalculateHandlesRectangle(RoiRegion item)
        {
            return new Dictionary<HandleType, Point>
            {
                { HandleType.ResizeSw, new Point(item.Rectangle.Left, item.Rectangle.Bottom) },
                { HandleType.ResizeNe, new Point(item.Rectangle.Right, item.Rectangle.Top) },
                { HandleType.ResizeNw, new Point(item.Rectangle.Left, item.Rectangle.Top) },
                { HandleType.ResizeSe, new Point(item.Rectangle.Right, item.Rectangle.Bottom) },
                { HandleType.ResizeN, new Point(HelpersD2D.Center(item.Rectangle).X, item.Rectangle.Top) },
                { HandleType.ResizeW, new Point(item.Rectangle.Left, HelpersD2D.Center(item.Rectangle).Y) },
                { HandleType.ResizeS, new Point(HelpersD2D.Center(item.Rectangle).X, item.Rectangle.Bottom) },
                { HandleType.ResizeE, new Point(item.Rectangle.Right, HelpersD2D.Center(item.Rectangle).Y) },
            };
        }

        /// <summary>
        /// Builds one point handle per vertex. While the polygon is simple every handle is valid.
        /// Once it is not, all handles are invalid if no point handle is being dragged or the drag
        /// began on a non-simple polygon. If the drag began simple, only the dragged vertex is
        /// invalid, and EndHandleMove will revert that drag.
        /// </summary>
        public static IDictionary<HandleType, Point> CalculateHandlesMultiPoint(RoiRegion item)
        {
            var result = new Dictionary<HandleType, Point>();
            var pointHandle = item.ActiveHandle as PointHandleType;
            for (var i = 0; i < item.Points.Length; i++)
            {
                if (item.IsSimple)
                {
                    result.Add(new PointHandleType { PointIndex = i }, item.Points[i]);
                }
                else
                {
                    if (item.ActiveHandle == null || pointHandle == null)
                    {
                        result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                    }
                    else
                    {
                        if (!item._wasSimple)
                        {
                            result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                        }
                        else
                        {
                            if (i == pointHandle.PointIndex)
                            {
                                result.Add(new PointHandleType { PointIndex = i, IsValid = false }, item.Points[i]);
                            }
                            else
                            {
                                result.Add(new PointHandleType { PointIndex = i }, item.Points[i]);
                            }
                        }
                    }
                }
            }
            return result;
        }

        public static IDictionary<HandleType, Point> CalculateHandles(RoiRegion item)
        {
            switch (item.ShapeType)
            {
                case ShapeType.Square:
                case ShapeType.Rectangle:
                    return CalculateHandlesRectangle(item);
                case ShapeType.Polygon:
                    return CalculateHandlesMultiPoint(item);
                // Other shape types get no handles, so nothing can be grabbed on them.
                default:
                    return new Dictionary<HandleType, Point>();
            }
        }

        public override object Clone()
        {
            return new RoiRegion(this);
        }

        /// <summary>
        /// Each render gets a copy, so drawing works on point arrays that later edits to this
        /// instance do not touch.
        /// </summary>
        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return (RoiRegion)Clone();
        }

        public override void EndHandleMove()
        {
            // The drag is reverted only when it turned a simple polygon into a non-simple one; a
            // polygon that was already non-simple keeps its new positions.
            if (!IsSimple && _wasSimple)
            {
                Points = OldPoints;
            }
            OldPoints = null;
            base.EndHandleMove();
        }

        public override HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
        {
            if (!Status.HasFlag(ItemStatuses.Selected) && !Status.HasFlag(ItemStatuses.Active))
            {
                return HandleType.None;
            }
            foreach (var keyValuePair in CalculateHandles(this))
            {
                // The grab radius is 5 divided by the M11 scale, so it stays the same on screen at
                // any zoom: at M11 = 2 it is 2.5 scene units. The first handle whose circle
                // contains the point wins.
                var circle = new Circle(keyValuePair.Value, 5 / sceneData.Matrix.M11);
                if (circle.ContainsPoint(point))
                {
                    return keyValuePair.Key;
                }
            }
            return HandleType.None;
        }

        private IEnumerable<Line> GetLines()
        {
            for (int i = 1; i < Points.Length; i++)
            {
                yield return new Line(Points[i - 1], Points[i]);
            }
            yield return new Line(Points[Points.Length - 1], Points[0]);
        }

        public override Rect GetPlacementBounds(ISceneData sceneData)
        {
            return Rectangle;
        }

        public override bool HitTest(ISceneData sceneData, Point point)
        {
            // A click counts when it is inside the polygon or within 3 units of any edge,
            // including the closing edge.
            return Helpers.IsPointInPolygon(point, Points) || GetLines().Any(line => Helpers.IsPointInLine(point, line, 3));
        }

        public override void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                // The elements are rewritten in place, which bypasses the Points setter, so
                // Rectangle is recomputed after the loop.
                Points[i] = Points[i].ToRelative(oldSceneBounds.Size).ToAbsolute(newSceneBounds.Size);
            }
            Rectangle = Helpers.GetRect(_points);
        }

        /// <summary>
        /// Clamps the target to the scene bounds, then moves only the edges that belong to the
        /// handle. Square takes the same path, and nothing here keeps its sides equal.
        /// </summary>
        private void SetHandleLocationRectangle(ISceneData sceneData, HandleType handleType, Point point)
        {
            var clampedPoint = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
            if (handleType == HandleType.ResizeSw)
            {
                // Min and Max stop a moving edge from passing the opposite one, so the box
                // collapses instead of flipping: for ResizeSe with Left at 100, a target X of 50
                // gives a width of 0.
                Rectangle = new Rect(new Point(Math.Min(clampedPoint.X, Rectangle.Right), Rectangle.Top), new Point(Rectangle.Right, Math.Max(clampedPoint.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeNe)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Math.Min(clampedPoint.Y, Rectangle.Bottom)), new Point(Math.Max(clampedPoint.X, Rectangle.Left), Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeNw)
            {
                Rectangle = new Rect(new Point(Math.Min(clampedPoint.X, Rectangle.Right), Math.Min(clampedPoint.Y, Rectangle.Bottom)), new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeSe)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top), new Point(Math.Max(clampedPoint.X, Rectangle.Left), Math.Max(clampedPoint.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeN)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Math.Min(clampedPoint.Y, Rectangle.Bottom)), new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeW)
            {
                Rectangle = new Rect(new Point(Math.Min(clampedPoint.X, Rectangle.Right), Rectangle.Top), new Point(Rectangle.Right, Rectangle.Bottom));
            }
            else if (handleType == HandleType.ResizeS)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top), new Point(Rectangle.Right, Math.Max(clampedPoint.Y, Rectangle.Top)));
            }
            else if (handleType == HandleType.ResizeE)
            {
                Rectangle = new Rect(new Point(Rectangle.Left, Rectangle.Top), new Point(Math.Max(clampedPoint.X, Rectangle.Left), Rectangle.Bottom));
            }
            // Rebuilds the corners clockwise from the top left, so the points match the resized
            // box.
            Points = new[]
            {
                Rectangle.TopLeft,
                Rectangle.TopRight,
                Rectangle.BottomRight,
                Rectangle.BottomLeft
            };
        }

        private void SetHandleLocationMultiPoint(ISceneData sceneData, HandleType handleType, Point point)
        {
            var clampedPoint = Helpers.Clamp(point, sceneData.Bounds.TopLeft, sceneData.Bounds.BottomRight);
            if (handleType is PointHandleType pointHandle)
            {
                // An in-place write does not go through the setter, so Rectangle is recomputed by
                // hand. Handles that are not point handles are ignored.
                Points[pointHandle.PointIndex] = clampedPoint;
                Rectangle = Helpers.GetRect(_points);
            }
        }

        /// <summary>
        /// Turns a Rectangle or Square into the four corners of its current box, in the same
        /// clockwise order used by resizing; Polygon points are left alone.
        /// </summary>
        public void AcceptShape()
        {
            if (ShapeType == ShapeType.Square || ShapeType == ShapeType.Rectangle)
            {
                Points = new[]
                {
                    Rectangle.TopLeft,
                    Rectangle.TopRight,
                    Rectangle.BottomRight,
                    Rectangle.BottomLeft
                };
            }
        }

        public override void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
        {
            switch (ShapeType)
            {
                case ShapeType.Square:
                case ShapeType.Rectangle:
                    SetHandleLocationRectangle(sceneData, handleType, point);
                    break;
                case ShapeType.Polygon:
                    SetHandleLocationMultiPoint(sceneData, handleType, point);
                    break;
            }
        }

        protected override void OnRectangleUpdate(ref Rect rect)
        {
            // Without SceneData there are no bounds to clamp to, so the rect passes through
            // unchanged and IsSimple is not recomputed.
            if (SceneData == null)
            {
                return;
            }
            rect = rect.ConstrainRectangle(SceneData.Bounds);
            IsSimple = Helpers.IsSimplePolygon(Points);
        }

        protected override void UpdateLocation(Point location)
        {
            // Shifts every vertex by the offset from the box's current top left to the new
            // location: moving a box at (4, 5) to (10, 20) adds (6, 15).
            var v = location - Rectangle.Location;
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] += v;
            }
            Rectangle = Helpers.GetRect(_points);
        }
    }
}
