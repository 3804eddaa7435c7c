/*
 * Choices for PDFExportParams.EncryptionLevel: RC4 or AES ciphers with their key sizes.
 */
namespace FREngine
{
    public enum PDFEncryptionLevelEnum
    {
        PEL_RC4_40,
        PEL_RC4_128,
        PEL_AES_128,
        PEL_AES_256
    }
}
