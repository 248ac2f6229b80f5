using System.Windows;

namespace Garvanex.D2D
{
    /// <summary>
    /// An immutable segment from Start to End.
    /// </summary>
    public class Line
    {
        public Line(Point start, Point end)
        {
            Start = start;
            End = end;
        }

        public Point Start { get; }
        public Point End { get; }
    }
}
