/*
 * Exposes one integer index for a block.
 */
namespace SPO.UI
{
    public interface IBlockIndex
    {
        int BlockIndex { get; }
    }
}
