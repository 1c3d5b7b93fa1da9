namespace LANNOLOR.Mike1D.Generic.TimeSeries
{
    /// <summary>Convention for the values represented along the time axis</summary>
    public enum TsItemValueType
    {
        /// <summary>Instantaneous value</summary>
        Instantaneous = 0,
        /// <summary>Backward step value</summary>
        BackwardStep = 1,
        /// <summary>Forward step value</summary>
        ForwardStep = 2,
        /// <summary>Accumulated value</summary>
        Accumulated = 3,
        /// <summary>Step accumulated value, modified only due to mass error</summary>
        StepAccumulated = 4
    }
}
