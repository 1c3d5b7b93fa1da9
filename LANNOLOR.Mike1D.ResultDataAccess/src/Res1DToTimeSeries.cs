/*
 * Builds a one-item time series collection from a catchment's result data. The catchment and then
 * its data item are looked up by id under a case rule. If either is missing, a runtime error goes
 * to diagnostics and null is returned, so callers must check. Otherwise the result times become a
 * non-equidistant calendar axis, and the item's values at element 0 are copied in, one per time
 * step.
 */
using System;

using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.TimeSeries;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    // ReSharper disable once InconsistentNaming
    public static class Res1DToTimeSeries
    {
        public static TsCollection CreateTsCollection(IResultData resultData, string catchmentId, string quantityId, IDiagnostics diagnostics, bool? ignoreCase)
        {
            // An explicit ignoreCase wins; when it is null, the result data's own IgnoreCase
            // setting decides.
            var comparer = (ignoreCase ?? resultData.IgnoreCase) ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            var catchment = resultData.Catchments.Find(c => comparer.Equals(c.Id, catchmentId));
            if (catchment == null)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_CatchmentNotFound", catchmentId));
                return null;
            }
            var dataItem = catchment.DataItems.Find(d => comparer.Equals(d.Quantity.Id, quantityId));
            if (dataItem == null)
            {
                diagnostics.RuntimeError(new DiagnosticItemID("RES_ERR_QuantityNotFound", quantityId, catchmentId));
                return null;
            }

            var tsCollection = TsCollection.Create("");
            var quantity = dataItem.Quantity;
            var times = new DateTime[resultData.TimesList.Count];
            for (var i = 0; i < resultData.TimesList.Count; i++) times[i] = resultData.TimesList[i];
            tsCollection.Time = TsFactory.CreateNonEqCalendarAxis(times);
            var tsItem = new TsItem(tsCollection)
            {
                Name = quantity.Id + ", " + catchment.Id
            };
            var doubleData = TsItemDataDouble.Create(tsItem);
            doubleData.DeleteValue = resultData.DeleteValue;
            // The item is labelled as discharge in m³/s whatever quantity was found.
            tsItem.EumQuantity = new LANNOLOR.Generic.MikeZero.eumQuantity(LANNOLOR.Generic.MikeZero.eumItem.eumIDischarge, LANNOLOR.Generic.MikeZero.eumUnit.eumUm3PerSec);

            // copy ResultData data item to ts
            var data = new double[dataItem.TimeData.NumberOfTimeSteps];
            for (var j = 0; j < data.Length; j++)
                data[j] = dataItem.TimeData.GetValue(j, 0);

            doubleData.Data = data;
            tsItem.Data = doubleData;
            tsCollection.Add(tsItem);
            // Marked as loaded only after the item and its data are attached.
            tsCollection.LoadState = TsLoadState.DataLoaded;

            return tsCollection;
        }
    }
}
