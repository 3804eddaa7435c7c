namespace FREngine
{
    public interface IFRDocument
    {
        /// <summary>
        /// Adds one page for each page of the image file. FileType and PreprocessingParams may be
        /// null, which means the file's own type and no preprocessing.
        /// </summary>
        void AddImageFile(string ImageFileName, object FileType, object PreprocessingParams);

        IFRPages Pages { get; }

        /// <summary>
        /// Recognizes every page of the document with the given parameters.
        /// </summary>
        void Process(DocumentProcessingParams ProcessingParams);

        /// <summary>
        /// ExportParams is the params object of the format, or null for the format's defaults.
        /// </summary>
        void Export(string FileName, FileExportFormatEnum ExportFormat, object ExportParams);

        void Close();
    }
}
