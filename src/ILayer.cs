namespace Garvanex.D2D
{
    /// <summary>
    /// One of the layers a scene is drawn in, one after another.
    /// </summary>
    public interface ILayer
    {
    }
}
