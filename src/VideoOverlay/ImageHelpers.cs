namespace Garvanex.D2D.VideoOverlay
{
    public static class ImageHelpers
    {
        /// <summary>
        /// The id under which VideoOverlayResources keeps the icon of the image type.
        /// </summary>
        public static string GetId(ImageType imageType)
        {
            return imageType.ToString();
        }
    }
}
