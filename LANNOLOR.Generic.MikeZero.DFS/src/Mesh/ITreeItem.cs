/*
 * Defines a contract for tree items that can be compared with one another.
 */
namespace LANNOLOR.Mesh
{
    public interface ITreeItem
    {
        bool IsEqual(ITreeItem item);
    }

}
