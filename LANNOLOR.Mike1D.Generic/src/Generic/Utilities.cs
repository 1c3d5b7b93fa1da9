// The namespace LANNOLOR.Mike1D.Generic.Utilities is named by the geometry interfaces
// (Spatial/Geometry/ICoordinate.cs); it holds no types of its own in this library.
namespace LANNOLOR.Mike1D.Generic.Utilities
{
}
