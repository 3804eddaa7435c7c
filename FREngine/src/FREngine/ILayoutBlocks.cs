namespace FREngine
{
    public interface ILayoutBlocks
    {
        /// <summary>
        /// Adds a block of the given type over the region. An Index of -1 appends it.
        /// </summary>
        IBlock AddNew(BlockTypeEnum BlockType, IRegion Region, int Index);
    }
}
