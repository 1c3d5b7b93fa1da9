/*
 * Data-contract record naming an observed-data file, the item to use in it, and whether it feeds a
 * calibration plot.
 */
using System.Runtime.Serialization;

namespace LANNOLOR.Mike1D.Generic
{
  [DataContract(Namespace = "LANNOLOR.Mike1D")]
  public class ObservedData
  {
    #region Properties

    [DataMember(Name = "FilePath")]
    public IFilePath FilePath;

    [DataMember(Name = "ItemNumber")]
    public int ItemNumber;

    [DataMember(Name = "UseCalibrationPlot")]
    public bool CalibrationPlot;

    #endregion
  }
}
