namespace Garvanex.D2D
{
    /// <summary>
    /// A drag handle of an item. Handles are told apart by reference.
    /// </summary>
    public class HandleType
    {
        /// <summary>
        /// Each handle is one shared instance, compared by reference. A point on no handle gives
        /// None, not null.
        /// </summary>
        public static readonly HandleType None = new HandleType();
        public static readonly HandleType ResizeN = new HandleType();
        public static readonly HandleType ResizeE = new HandleType();
        public static readonly HandleType ResizeS = new HandleType();
        public static readonly HandleType ResizeW = new HandleType();
        public static readonly HandleType ResizeNe = new HandleType();
        public static readonly HandleType ResizeNw = new HandleType();
        public static readonly HandleType ResizeSe = new HandleType();
        public static readonly HandleType ResizeSw = new HandleType();
    }
}
