namespace LANNOLOR.Mesh
{
    /// <summary>
    /// A query term of a quad tree search (<see cref="QueryPoint"/> or <see cref="QueryExtent"/>).
    /// </summary>
    public interface IQuery
    {
    }
}
