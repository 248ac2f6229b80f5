using System;
using System.Windows;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// An item drawn over the video picture, edited through its handles.
    /// </summary>
    public abstract class VideoOverlayItem
    {
        /// <summary>
        /// Written only through the Rectangle setter or the copy constructor. The setter lets
        /// OnRectangleUpdate adjust the value first.
        /// </summary>
        private Rect _rectangle;

        protected VideoOverlayItem()
        {
        }

        /// <summary>
        /// Copies the base state field by field, so no setter of a derived class runs.
        /// </summary>
        protected VideoOverlayItem(VideoOverlayItem other)
        {
            _rectangle = other._rectangle;
            IsSelectable = other.IsSelectable;
            VideoOverlayItemType = other.VideoOverlayItemType;
            IconId = other.IconId;
            Title = other.Title;
            Status = other.Status;
            SceneData = other.SceneData;
            // The active handle is copied too, so a copy made mid-drag still knows which handle is
            // being dragged.
            ActiveHandle = other.ActiveHandle;
        }

        public bool IsSelectable { get; set; }
        public VideoOverlayItemType VideoOverlayItemType { get; set; }
        public string IconId { get; set; }
        public string Title { get; set; }
        public ItemStatuses Status { get; set; }
        public ISceneData SceneData { get; set; }

        /// <summary>
        /// The handle being dragged, or null.
        /// </summary>
        public HandleType ActiveHandle { get; private set; }

        public Rect Rectangle
        {
            get => _rectangle;
            set
            {
                // A derived class may change value here, so reading Rectangle back can differ from
                // what was set.
                OnRectangleUpdate(ref value);
                _rectangle = value;
            }
        }

        /// <summary>
        /// The rectangle's top-left; setting it moves the item.
        /// </summary>
        public Point Location
        {
            // The getter reads the stored rectangle, but the setter hands the work to the derived
            // UpdateLocation.
            get => _rectangle.Location;
            set => UpdateLocation(value);
        }

        public virtual void BeginHandleMove(HandleType handleType)
        {
            // ActiveHandle has a private setter. An override that does not call base leaves the
            // handle unrecorded.
            ActiveHandle = handleType;
        }

        public virtual void EndHandleMove()
        {
            // After a finished or rolled-back drag, ActiveHandle is null.
            ActiveHandle = null;
        }

        public abstract object Clone();

        public abstract ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime);

        public abstract HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point);

        public abstract Rect GetPlacementBounds(ISceneData sceneData);

        public abstract bool HitTest(ISceneData sceneData, Point point);

        /// <summary>
        /// Points scale with the scene: going from 640x480 to 320x240 halves every coordinate.
        /// </summary>
        public abstract void RecalculateBounds(Rect oldSceneBounds, Rect newSceneBounds);

        /// <summary>
        /// The resulting shape is kept within the scene bounds. For example, dragging past the
        /// right edge stops at 640.
        /// </summary>
        public abstract void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point);

        protected virtual void OnRectangleUpdate(ref Rect rect)
        {
        }

        protected abstract void UpdateLocation(Point location);
    }
}
