// Stand-in for the Direct2D geometries of the SharpDX.Direct2D1 package, used where Direct2D
// cannot run. A geometry computes nothing: it describes what it covers as text.
using System.Collections.Generic;
using System.Text;
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct2D1
{
    public enum CombineMode { Union, Intersect, Xor, Exclude }

    public enum FigureBegin { Filled, Hollow }

    public enum FigureEnd { Open, Closed }

    public abstract class Geometry : Resource
    {
        /// <summary>
        /// This only records the call in the sink as text. Direct2D would compute the combined
        /// outline.
        /// </summary>
        public void Combine(Geometry inputGeometry, CombineMode combineMode, GeometrySink geometrySink)
        {
            geometrySink.Parts.Add($"{combineMode}({this}, {inputGeometry})");
        }
    }

    public class RectangleGeometry : Geometry
    {
        private readonly RawRectangleF _rectangle;

        public RectangleGeometry(Factory factory, RawRectangleF rectangle) { _rectangle = rectangle; }

        public override string ToString() => "Rectangle" + RenderTarget.Text(_rectangle);
    }

    public class PathGeometry : Geometry
    {
        private readonly List<string> _parts = new List<string>();

        public PathGeometry(Factory factory) { }

        public GeometrySink Open() => new GeometrySink(_parts);

        public override string ToString() => "Path[" + string.Join(" ", _parts) + "]";
    }

    public class GeometrySink : DisposeBase
    {
        private StringBuilder _figure;

        internal GeometrySink(List<string> parts) { Parts = parts; }

        internal List<string> Parts { get; }

        public void BeginFigure(RawVector2 startPoint, FigureBegin figureBegin) => _figure = new StringBuilder("(" + RenderTarget.Text(startPoint));
        public void AddLine(RawVector2 point) => _figure.Append(" " + RenderTarget.Text(point));
        public void EndFigure(FigureEnd figureEnd) => Parts.Add(_figure.Append(figureEnd == FigureEnd.Closed ? " closed)" : ")").ToString());
        public void Close() { }

        protected override void Dispose(bool disposing) { }
    }
}
