// Part of the stand-in for the OCR engine (see Engine.cs): the export parameters. Writer acts on
// the PDF text layer and security settings and on OnePagePerWorksheet; the rest is kept only.
using FREngine;

namespace FREngineStub
{
    class PdfParams : PDFExportParams
    {
        public bool AddTextLayer { get; set; } = true;

        public PDFCompressionModeEnum CompressionMode { get; set; }

        public int CompressionQuality { get; set; } = 75;

        public bool PDFACompatible { get; set; }

        public PDFEncryptionLevelEnum EncryptionLevel { get; set; } = PDFEncryptionLevelEnum.PEL_RC4_128;

        public bool UseOpenPassword { get; set; }

        public string OpenPassword { get; set; }

        public bool UseOwnerPassword { get; set; }

        public string OwnerPassword { get; set; }

        public bool ProhibitCopy { get; set; }

        public bool ProhibitEdit { get; set; }

        public bool ProhibitPrint { get; set; }
    }

    class RtfParams : RTFExportParams
    {
        public bool KeepLines { get; set; }

        public PageSynthesisModeEnum PageSynthesisMode { get; set; }

        public bool WriteRunningTitles { get; set; }
    }

    class XlParams : XLExportParams
    {
        public bool ConvertNumberStrings { get; set; }

        public bool OnePagePerWorksheet { get; set; }

        public bool RemoveFormatting { get; set; }

        public bool TablesOnly { get; set; }

        public bool WriteRunningTitles { get; set; }
    }

    class PptParams : PPTExportParams
    {
        public bool KeepLines { get; set; }

        public bool WrapTextInBlock { get; set; }

        public bool WriteRunningTitles { get; set; }
    }
}
