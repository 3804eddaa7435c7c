/*
 * How RTFExportParams.PageSynthesisMode rebuilds pages, from exact copy to plain text.
 */
namespace FREngine
{
    public enum PageSynthesisModeEnum
    {
        PSM_ExactCopy,
        PSM_EditableCopy,
        PSM_FormattedText,
        PSM_PlainText
    }
}
