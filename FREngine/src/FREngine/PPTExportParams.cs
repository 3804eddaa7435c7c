/*
 * Settings for PPTX export, passed to IFRDocument.Export as ExportParams.
 */
namespace FREngine
{
    public interface PPTExportParams
    {
        bool KeepLines { get; set; }

        bool WrapTextInBlock { get; set; }

        bool WriteRunningTitles { get; set; }
    }
}
