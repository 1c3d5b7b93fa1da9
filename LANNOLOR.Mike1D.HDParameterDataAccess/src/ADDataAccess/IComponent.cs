/*
 * Minimal view of a component, its ID and scope, as ADComponent provides.
 */
namespace LANNOLOR.Mike1D.ADDataAccess
{
    public interface IComponent
    {
        string Id { get; }
        ADScope Scope { get; }       
    }


}
