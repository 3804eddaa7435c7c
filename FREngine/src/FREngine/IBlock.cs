/*
 * A layout block, which GetAsTextBlock turns into its text-block view.
 */
namespace FREngine
{
    public interface IBlock
    {
        ITextBlock GetAsTextBlock();
    }
}
