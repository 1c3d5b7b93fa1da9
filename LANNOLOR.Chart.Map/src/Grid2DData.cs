namespace LANNOLOR.Chart.Map
{
	/// <summary>
	/// Base class for Data to be used by a 2D grid overlay
	/// </summary>
	public unsafe abstract class Grid2DData:MapData
	{
		/// <summary>
		/// Set only by SetupGrid2DData; until a subclass calls it, CGetMapData returns null.
		/// </summary>
		private CMz2DGridData* _gridData;
		/// <summary>
		/// 
		/// </summary>
		/// <param name="gridData">Data passed to the function</param>
		protected 
    void SetupGrid2DData(CMz2DGridData* gridData)
    {
      _gridData = gridData;
    }

    protected override CMzIMapData* CGetMapData()
    {
      // Handed to the MapData base as generic map data, so derived setups must pass a pointer that
      // really is 2D grid data.
      return (CMzIMapData*)_gridData;
    }
  }
}
