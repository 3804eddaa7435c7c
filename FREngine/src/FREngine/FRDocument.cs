namespace FREngine
{
    /// <summary>
    /// The document that IEngine.CreateFRDocument returns: IFRDocument with its progress event.
    /// </summary>
    public interface FRDocument : IFRDocument
    {
        /// <summary>
        /// Raised while Process runs, with the percentage of the whole document done so far.
        /// </summary>
        event DIFRDocumentEvents_OnProgressEventHandler OnProgress;
    }
}
