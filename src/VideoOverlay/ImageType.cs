namespace Garvanex.D2D.VideoOverlay
{
    public enum ImageType
    {
        Roi
    }
}
