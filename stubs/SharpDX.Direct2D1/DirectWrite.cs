// Stand-in for the DirectWrite part of the SharpDX.Direct2D1 package, used where DirectWrite
// cannot run. A text format only holds its font.
namespace SharpDX.DirectWrite
{
    public class Factory : DisposeBase
    {
        protected override void Dispose(bool disposing) { }
    }

    public class TextFormat : DisposeBase
    {
        public TextFormat(Factory factory, string fontFamilyName, float fontSize)
        {
            FontFamilyName = fontFamilyName;
            FontSize = fontSize;
        }

        public string FontFamilyName { get; }
        public float FontSize { get; }

        public override string ToString() => $"font={FontFamilyName} {FontSize}";

        protected override void Dispose(bool disposing) { }
    }
}
