/*
 * Per-page settings reached from DocumentProcessingParams, holding the recognizer parameters.
 */
namespace FREngine
{
    public interface IPageProcessingParams
    {
        IRecognizerParams RecognizerParams { get; }
    }
}
