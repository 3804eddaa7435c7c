/*
 * A page's layout, giving the block list where new blocks are added.
 */
namespace FREngine
{
    public interface ILayout
    {
        ILayoutBlocks Blocks { get; }
    }
}
