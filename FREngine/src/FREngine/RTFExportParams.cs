namespace FREngine
{
    /// <summary>
    /// The parameters of the word-processor formats, DOCX among them.
    /// </summary>
    public interface RTFExportParams
    {
        bool KeepLines { get; set; }

        PageSynthesisModeEnum PageSynthesisMode { get; set; }

        bool WriteRunningTitles { get; set; }
    }
}
