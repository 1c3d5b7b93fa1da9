/*
 * Gives callers one object whose methods re-type DFS objects. The upcasts return the same object
 * as a wider interface, while the axis downcasts use as and return null when the object is not of
 * the requested kind. The data getters likewise return an empty array, or a 0 by 0 matrix, rather
 * than throwing when the item holds another element type. The write helpers only forward to the
 * matching typed WriteItemTimeStep overload.
 */
using LANNOLOR.Generic.MikeZero.DFS.dfs123;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Exposed to COM under a fixed GUID with no generated class interface, so COM clients reach
    /// the members only through IDfsTypeConverter.
    /// </summary>
    [ComVisible(true), Guid("038A8999-7FE5-44db-9EA4-EFF25F9B1FFD")]
    [ClassInterface(ClassInterfaceType.None)] 
    public class DfsTypeConverter : IDfsTypeConverter
    {
        /// <summary>
        /// Each of these views returns its argument unchanged, typed as an interface it is
        /// implicitly convertible to; no wrapper is created, and a null argument comes back as
        /// null.
        /// </summary>
        public IDfs123File Dfs2File123(IDfs2File dfsFile) { return dfsFile; }

        public IDfsFileIO Dfs2FileIO(IDfs2File dfsFile) { return dfsFile; }

        public IDfsFileStaticIO Dfs2FileStaticIO(IDfs2File dfsFile) { return dfsFile; }

        public IDfsFileIO DfsFileIO(IDfsFile dfsFile) { return dfsFile; }

        public IDfsFileStaticIO DfsFileStaticIO(IDfsFile dfsFile) { return dfsFile; }

        public IDfsItemInfo DfsStaticItemInfo(IDfsStaticItem staticItem) { return staticItem; }

        public IDfsItemInfo DfsDynamicItemInfo(IDfsDynamicItemInfo item) { return item; }
        
        /// <summary>
        /// Splits a DateTime into year, month, day, hour, minute and fractional seconds; for a time
        /// at 9 s and 250 ms the last element is 9 + 250/1000.0 = 9.25, and the 1000.0 keeps that
        /// division in floating point.
        /// </summary>
        public double[] GetDateTimeVector(DateTime time) 
            =>  new double[]{time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second + time.Millisecond/1000.0};

        /// <summary>
        /// These as casts return null rather than throwing when the axis is of another kind or is
        /// null, so callers must check the result.
        /// </summary>
        public IDfsEqTimeAxis DfsTemporalEqTime(IDfsTemporalAxis temporalAxis) { return temporalAxis as IDfsEqTimeAxis; }

        public IDfsNonEqTimeAxis DfsTemporalNonEqTime(IDfsTemporalAxis temporalAxis) { return temporalAxis as IDfsNonEqTimeAxis; }

        public IDfsEqCalendarAxis DfsTemporalEqCal(IDfsTemporalAxis temporalAxis) { return temporalAxis as IDfsEqCalendarAxis; }

        public IDfsNonEqCalendarAxis DfsTemporalNonEqCal(IDfsTemporalAxis temporalAxis) { return temporalAxis as IDfsNonEqCalendarAxis; }

        public IDfsAxisEqD0 DfsSpatialEqD0(IDfsSpatialAxis axis) { return axis as IDfsAxisEqD0; }

        public IDfsAxisEqD1 DfsSpatialEqD1(IDfsSpatialAxis axis) { return axis as IDfsAxisEqD1; }

        public IDfsAxisEqD2 DfsSpatialEqD2(IDfsSpatialAxis axis) { return axis as IDfsAxisEqD2; }

        public IDfsAxisEqD3 DfsSpatialEqD3(IDfsSpatialAxis axis) { return axis as IDfsAxisEqD3; }

        public IDfsAxisEqD4 DfsSpatialEqD4(IDfsSpatialAxis axis) { return axis as IDfsAxisEqD4; }

        public IDfsAxisNeqD1 DfsSpatialNeqD1(IDfsSpatialAxis axis) { return axis as IDfsAxisNeqD1; }

        public IDfsAxisNeqD2 DfsSpatialNeqD2(IDfsSpatialAxis axis) { return axis as IDfsAxisNeqD2; }

        public IDfsAxisNeqD3 DfsSpatialNeqD3(IDfsSpatialAxis axis) { return axis as IDfsAxisNeqD3; }

        public IDfsAxisCurveLinearD2 DfsSpatialCurveLinearD2(IDfsSpatialAxis axis) { return axis as IDfsAxisCurveLinearD2; }

        public IDfsAxisCurveLinearD3 DfsSpatialCurveLinearD3(IDfsSpatialAxis axis) { return axis as IDfsAxisCurveLinearD3; }

        public IDfsAxisTvarD1 DfsSpatialTvarD1(IDfsSpatialAxis axis) { return axis as IDfsAxisTvarD1; }

        public IDfsAxisTvarD2 DfsSpatialTvarD2(IDfsSpatialAxis axis) { return axis as IDfsAxisTvarD2; }

        public IDfsAxisTvarD3 DfsSpatialTvarD3(IDfsSpatialAxis axis) { return axis as IDfsAxisTvarD3; }

        /// <summary>
        /// Matches the exact generic element type: an item holding double values passed here fails
        /// the pattern and yields an empty float array, with no numeric conversion; on a match,
        /// whatever item.Data gives is returned.
        /// </summary>
        public float[] GetFloatData(IDfsItemData itemData)
        { 
            if (!(itemData is IDfsItemData<float> item)) 
                return Array.Empty<float>();
            return item.Data; 
        }

        public double[] GetDoubleData(IDfsItemData itemData)
        { 
            if (!(itemData is IDfsItemData<double> item)) 
                return Array.Empty<double>();
            return item.Data;
        }

        public byte[] GetByteData(IDfsItemData itemData)
        { 
            if (!(itemData is IDfsItemData<byte> item)) 
                return Array.Empty<byte>();
            return item.Data;
        }

        public int[] GetIntData(IDfsItemData itemData)
        { 
            if (!(itemData is IDfsItemData<int> item)) 
                return Array.Empty<int>();
            return item.Data;
        }

        /// <summary>
        /// Same exact-type test for 2D items; a mismatch gives a new 0 by 0 array, and a match
        /// returns the result of To2DArray.
        /// </summary>
        public float[,] GetFloatMatrix(IDfsItemData2D itemData)
        { 
            if (!(itemData is IDfsItemData2D<float> item)) 
                return new float[0,0];
            return item.To2DArray();
        }

        public double[,] GetDoubleMatrix(IDfsItemData2D itemData)
        { 
            if (!(itemData is IDfsItemData2D<double> item)) 
                return new double[0,0];
            return item.To2DArray();
        }

        public byte[,] GetByteMatrix(IDfsItemData2D itemData)
        { 
            if (!(itemData is IDfsItemData2D<byte> item)) 
                return new byte[0,0];
            return item.To2DArray();
        }

        public int[,] GetIntMatrix(IDfsItemData2D itemData)
        { 
            if (!(itemData is IDfsItemData2D<int> item)) 
                return new int[0,0];
            return item.To2DArray();
        }

        /// <summary>
        /// Returns the 2D item unchanged, typed as its 1D base interface.
        /// </summary>
        public IDfsItemData DfsItemData2D(IDfsItemData2D itemData2D) { return itemData2D; }

        /// <summary>
        /// The write helpers differ only in array type, which picks the WriteItemTimeStep overload
        /// at compile time; arguments are passed through without checks.
        /// </summary>
        public void WriteItemTimeStepFloat(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, float[] data) { dfsFile.WriteItemTimeStep(itemNumber, timeStepIndex, time, data); }

        public void WriteItemTimeStepDouble(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, double[] data) { dfsFile.WriteItemTimeStep(itemNumber, timeStepIndex, time, data); }

        public void WriteItemTimeStepByte(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, byte[] data) { dfsFile.WriteItemTimeStep(itemNumber, timeStepIndex, time, data); }

        public void WriteItemTimeStepInt(IDfsFileIO dfsFile, int itemNumber, int timeStepIndex, double time, int[] data) { dfsFile.WriteItemTimeStep(itemNumber, timeStepIndex, time, data); }
    }
}
