/*
 * Base class holding a native 2D vector-data pointer that subclasses supply through
 * SetupVector2DData.
 */
namespace LANNOLOR.Chart.Map
{
public abstract class Vector2DData
{
    private unsafe CMz2DVectorData* _data;
    protected unsafe void SetupVector2DData(CMz2DVectorData* data)
    {
        _data = data;
    }
    public unsafe Vector2DData()
    {
        _data = null;
    }
}
}
