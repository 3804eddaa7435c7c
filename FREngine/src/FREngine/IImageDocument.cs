namespace FREngine
{
    public interface IImageDocument
    {
        /// <summary>
        /// The horizontal resolution of the source file, in dots per inch.
        /// </summary>
        int SourceImageXResolution { get; }

        ImageColorTypeEnum ImageColorType { get; }

        IImage ColorImage { get; }
    }
}
