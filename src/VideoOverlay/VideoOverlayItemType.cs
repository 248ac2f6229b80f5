namespace Garvanex.D2D.VideoOverlay
{
    public enum VideoOverlayItemType
    {
        RoiRegion
    }
}
