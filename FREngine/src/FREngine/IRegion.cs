namespace FREngine
{
    public interface IRegion
    {
        /// <summary>
        /// The rectangle is given by its left, top, right and bottom edges, in pixels.
        /// </summary>
        void AddRect(int Left, int Top, int Right, int Bottom);
    }
}
