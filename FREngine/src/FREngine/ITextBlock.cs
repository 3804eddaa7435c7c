/*
 * A text block's own recognition and image settings, such as languages and inversion.
 */
namespace FREngine
{
    public interface ITextBlock
    {
        IRecognizerParams RecognizerParams { get; }

        IImageProcessingParams ImageProcessingParams { get; }
    }
}
