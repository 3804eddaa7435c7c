namespace FREngine
{
    public interface PDFExportParams
    {
        /// <summary>
        /// When true, the recognized text lies invisibly over each page image; when false, the
        /// file holds the page images only.
        /// </summary>
        bool AddTextLayer { get; set; }

        PDFCompressionModeEnum CompressionMode { get; set; }

        /// <summary>
        /// Image quality from 1 to 100.
        /// </summary>
        int CompressionQuality { get; set; }

        bool PDFACompatible { get; set; }

        PDFEncryptionLevelEnum EncryptionLevel { get; set; }

        /// <summary>
        /// OpenPassword is required to open the file only when UseOpenPassword is true.
        /// </summary>
        bool UseOpenPassword { get; set; }

        string OpenPassword { get; set; }

        /// <summary>
        /// OwnerPassword lifts the prohibitions only when UseOwnerPassword is true.
        /// </summary>
        bool UseOwnerPassword { get; set; }

        string OwnerPassword { get; set; }

        bool ProhibitCopy { get; set; }

        bool ProhibitEdit { get; set; }

        bool ProhibitPrint { get; set; }
    }
}
