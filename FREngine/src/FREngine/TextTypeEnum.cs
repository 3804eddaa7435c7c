namespace FREngine
{
    /// <summary>
    /// The values are bits, so that IRecognizerParams.TextTypes can hold several of them.
    /// </summary>
    public enum TextTypeEnum
    {
        TT_OCR_A = 0x1,
        TT_OCR_B = 0x2
    }
}
