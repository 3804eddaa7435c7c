/*
 * Block types for ILayoutBlocks.AddNew; only BT_Text, a text block, is declared.
 */
namespace FREngine
{
    public enum BlockTypeEnum
    {
        BT_Text
    }
}
