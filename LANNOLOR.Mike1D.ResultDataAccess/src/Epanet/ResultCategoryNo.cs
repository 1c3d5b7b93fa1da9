namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
    /// <summary>
    /// Kind of result held by a sectioned CSV result file, from its section headers.
    /// </summary>
    internal enum ResultCategoryNo
    {
        Undefined = -1,
        PipeCriticality,
        FireFlow,
        FireFlowQh,
        FireFlowFlushing,
        PDD,
        Optimization,
    }
}
