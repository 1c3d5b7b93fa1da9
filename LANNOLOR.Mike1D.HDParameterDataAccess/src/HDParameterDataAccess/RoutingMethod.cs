/*
 * Routing method choice, implicitly numbered 0 to 2 in declaration order.
 */
namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    public enum RoutingMethod
    {
        Direct,
        Muskingum,
        MuskingumCunge
    }
}
