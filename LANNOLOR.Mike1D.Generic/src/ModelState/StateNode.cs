/*
 * Identifies a node in the model state by its id.
 */
namespace LANNOLOR.Mike1D.ModelState
{
    public class StateNode
    {
        public string Id;
    }
}
