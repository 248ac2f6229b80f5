namespace Garvanex.D2D
{
    /// <summary>
    /// The handle of one vertex, by its index in the item's points.
    /// </summary>
    public class PointHandleType : HandleType
    {
        public int PointIndex { get; set; }

        public bool IsValid { get; set; } = true;
    }
}
