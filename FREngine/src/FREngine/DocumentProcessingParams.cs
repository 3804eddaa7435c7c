namespace FREngine
{
    /// <summary>
    /// The parameters that IFRDocument.Process applies to every page.
    /// </summary>
    public interface DocumentProcessingParams
    {
        IPageProcessingParams PageProcessingParams { get; }
    }
}
