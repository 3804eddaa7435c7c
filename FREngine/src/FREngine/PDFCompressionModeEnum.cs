/*
 * Compression modes for PDFExportParams.CompressionMode: standard or high.
 */
namespace FREngine
{
    public enum PDFCompressionModeEnum
    {
        PCM_Standard,
        PCM_High
    }
}
