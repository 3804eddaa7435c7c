/*
 * Output formats that IFRDocument.Export takes: Unicode text, PDF, DOCX, XLSX and PPTX.
 */
namespace FREngine
{
    public enum FileExportFormatEnum
    {
        FEF_TextUnicodeDefaults,
        FEF_PDF,
        FEF_DOCX,
        FEF_XLSX,
        FEF_PPTX
    }
}
