namespace FREngine
{
    public interface IImageProcessingParams
    {
        /// <summary>
        /// When true, the block's image is inverted before it is read, for light text on a dark
        /// ground.
        /// </summary>
        bool InvertImage { get; set; }
    }
}
