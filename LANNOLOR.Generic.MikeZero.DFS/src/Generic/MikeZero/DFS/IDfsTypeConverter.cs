using System;
using System.Runtime.InteropServices;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Converter interface for converting dfs types.
    /// </summary>
    [Guid("038A9999-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDfsTypeConverter
    {
        #region ConverterHelpers

        /// <summary>
        /// Helper that splits a DateTime into a vector of doubles. The layout of the returned
        /// vector is fixed by the implementing class.
        /// </summary>
        double[] GetDateTimeVector(DateTime time);
        #endregion

        #region DfsFileConvertinMethods

        /// <summary>
        /// Converts the dfs file to a dfs123 file if possible. If temporal axis is
        /// not of the 123 type or if any other conversion fails at unit level, a null
        /// object is returned.
        /// </summary>
        /// <param name="dfsFile">dfs123 file on output</param>
        /// <returns>dfs 123 file</returns>
		IDfs123File Dfs2File123(IDfs2File dfsFile);

        /// <summary>
        /// Converts the dfs file to a IDfsFileIO object
        /// </summary>
        /// <param name="dfsFile">dfs123 file to convert</param>
		IDfsFileIO Dfs2FileIO(IDfs2File dfsFile);

        /// <summary>
        /// Converts the dfs file to a IDfsFileStaticIO file.
        /// </summary>
        /// <param name="dfsFile">Dfs123 file to convert</param>
		IDfsFileStaticIO Dfs2FileStaticIO(IDfs2File dfsFile);

        /// <summary>
        /// Converts a dfsfile into a IDfsFileIO object.
        /// </summary>
        /// <param name="dfsFile">Dfs file to convert</param>
        IDfsFileIO DfsFileIO(IDfsFile dfsFile);

        /// <summary>
        /// Converts a dfsfile into a IDfsStaticFileIO object.
        /// </summary>
        /// <param name="dfsFile">Dfs file to convert</param>
        IDfsFileStaticIO DfsFileStaticIO(IDfsFile dfsFile);
        #endregion

        /// <summary>
        /// Converts a static item to a IDfsItemInfo object.
        /// </summary>
        /// <param name="staticItem">static item to convert</param>
        /// <returns>Item info</returns>
		IDfsItemInfo DfsStaticItemInfo(IDfsStaticItem staticItem);

        /// <summary>
        /// Converts a dynamic item info to a IDfsItemInfo object
        /// </summary>
        /// <param name="item">Dynamic item to convert</param>
		IDfsItemInfo DfsDynamicItemInfo(IDfsDynamicItemInfo item);

        #region Rank1ArrayConversion

        /// <summary>
        /// Rank 1 accessors return the item's data as a typed one dimensional array. Pick the
        /// accessor whose element type matches the item's DfsSimpleType.
        /// </summary>
        float[] GetFloatData(IDfsItemData itemData);
        double[] GetDoubleData(IDfsItemData itemData);
        byte[] GetByteData(IDfsItemData itemData);
        int[] GetIntData(IDfsItemData itemData);
        #endregion

        #region Rank2ArrayConversions
        /// <summary>
        /// Rank 2 accessors reshape two dimensional item data into a matrix. The bounds follow the
        /// item's x and y sizes, so for example nx 4 and ny 3 give a 4 by 3 matrix of 12 values.
        /// </summary>
        float[,] GetFloatMatrix(IDfsItemData2D itemData);
        double[,] GetDoubleMatrix(IDfsItemData2D itemData);
        byte[,] GetByteMatrix(IDfsItemData2D itemData);
        int[,] GetIntMatrix(IDfsItemData2D itemData);

        /// <summary>
        /// Views a two dimensional item as the generic IDfsItemData interface, so it can be passed
        /// to APIs taking the base type.
        /// </summary>
        IDfsItemData DfsItemData2D(IDfsItemData2D itemData2D);
        #endregion
        #region Helpers
        /// <summary>
        /// Typed write helpers forward to IDfsFileIO.WriteItemTimeStep. The array length must match
        /// the element count of the dynamic item, and the element type must match the file's data
        /// type, for example float data for a float file.
        /// </summary>
        void WriteItemTimeStepFloat(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, float[] data);
        void WriteItemTimeStepDouble(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, double[] data);
        void WriteItemTimeStepByte(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, byte[] data);
        void WriteItemTimeStepInt(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, int[] data);
        #endregion
        #region AxisConversions
        /// <summary>
        /// Converts the temporal axis to a equidistant time axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="temporalAxis">Temporal axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
        IDfsEqTimeAxis DfsTemporalEqTime(IDfsTemporalAxis temporalAxis);

        /// <summary>
        /// Converts the temporal axis to a non-equidistant time axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="temporalAxis">Temporal axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsNonEqTimeAxis DfsTemporalNonEqTime(IDfsTemporalAxis temporalAxis);

        /// <summary>
        /// Converts the temporal axis to a equidistant calendar axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="temporalAxis">Temporal axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsEqCalendarAxis DfsTemporalEqCal(IDfsTemporalAxis temporalAxis);

        /// <summary>
        /// Converts the temporal axis to a non-equidistant calendar axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="temporalAxis">Temporal axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsNonEqCalendarAxis DfsTemporalNonEqCal(IDfsTemporalAxis temporalAxis);

        /// <summary>
        /// Converts the spatial axis to a equidistant zero dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisEqD0 DfsSpatialEqD0(IDfsSpatialAxis axis);

        /// <summary>
        /// Converts the spatial axis to a equidistant one dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisEqD1 DfsSpatialEqD1(IDfsSpatialAxis axis);


        /// <summary>
        /// Converts the spatial axis to a equidistant two dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisEqD2 DfsSpatialEqD2(IDfsSpatialAxis axis);

        /// <summary>
        /// Converts the spatial axis to a equidistant three dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisEqD3 DfsSpatialEqD3(IDfsSpatialAxis axis);

        /// <summary>
        /// Converts the spatial axis to a equidistant four dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisEqD4 DfsSpatialEqD4(IDfsSpatialAxis axis);

        /// <summary>
        /// Converts the spatial axis to a non-equidistant one dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisNeqD1 DfsSpatialNeqD1(IDfsSpatialAxis axis);

        /// <summary>
        /// Converts the spatial axis to a non-equidistant two dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisNeqD2 DfsSpatialNeqD2(IDfsSpatialAxis axis);
        
        /// <summary>
        /// Converts the spatial axis to a non-equidistant three dimension spatial axis. Can be used as a type validator.
        /// If the conversion cannot be done the result is null.
        /// </summary>
        /// <param name="axis">Spatial axis to convert</param>
        /// <returns>
        /// Returns the new axis or null if type cast cannot be done.
        /// </returns>
		IDfsAxisNeqD3 DfsSpatialNeqD3(IDfsSpatialAxis axis);



        #region Obsoletry Marked
        /// <summary>
        /// Obsolete
        /// </summary>
		IDfsAxisCurveLinearD2 DfsSpatialCurveLinearD2(IDfsSpatialAxis axis);
        
        /// <summary>
        /// Curvilinear 3D axis conversion. Like the other conversions here, it returns null when
        /// the axis is not of that type.
        /// </summary>
        IDfsAxisCurveLinearD3 DfsSpatialCurveLinearD3(IDfsSpatialAxis axis);

        /// <summary>
        /// Obsolete
        /// </summary>
        IDfsAxisTvarD1 DfsSpatialTvarD1(IDfsSpatialAxis axis);

        /// <summary>
        /// Obsolete
        /// </summary>
        IDfsAxisTvarD2 DfsSpatialTvarD2(IDfsSpatialAxis axis);
        /// <summary>
        /// Obsolete
        /// </summary>
        IDfsAxisTvarD3 DfsSpatialTvarD3(IDfsSpatialAxis axis);
        #endregion

        #endregion
    }
}
