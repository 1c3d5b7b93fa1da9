using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Extension methods on dfs files, axes and item data.
    /// </summary>
    public static class DfsExtensions
    {
        /// <summary>True if data can be written in a file open in this mode.</summary>
        public static bool IsEditable(this DfsFileMode mode)
        {
            return mode == DfsFileMode.ReadWrite || mode == DfsFileMode.Append;
        }

        #region Spatial axis

        /// <summary>A copy of the axis, not attached to any file.</summary>
        public static IDfsSpatialAxis Clone(this IDfsSpatialAxis spatialAxis)
        {
            var axis = spatialAxis as DfsAbstractSpatialAxis;
            if (axis == null)
            {
                throw new NotSupportedException("Can not clone axis of type " + spatialAxis.GetType());
            }
            return axis.CloneAxis();
        }

        /// <summary>True if the two axes have same type, unit and values.</summary>
        public static bool AxisEquals(this IDfsSpatialAxis spatialAxis, IDfsSpatialAxis other)
        {
            var a = spatialAxis as DfsAbstractSpatialAxis;
            var b = other as DfsAbstractSpatialAxis;
            if (a == null || b == null)
            {
                return ReferenceEquals(spatialAxis, other);
            }
            return a.ValuesEqual(b);
        }

        /// <summary>Sets unit and values of the axis to those of <paramref name="other"/>, which must be of the same type.</summary>
        public static void Update(this IDfsSpatialAxis spatialAxis, IDfsSpatialAxis other)
        {
            var a = spatialAxis as DfsAbstractSpatialAxis;
            var b = other as DfsAbstractSpatialAxis;
            if (a == null || b == null)
            {
                throw new NotSupportedException("Can not update axis of type " + spatialAxis.GetType());
            }
            a.CopyValues(b);
        }

        /// <summary>The item type of the axis coordinates: lengths (geometry), none for a single value axis.</summary>
        public static eumItem GeometryItemType(this IDfsSpatialAxis spatialAxis)
        {
            return spatialAxis.Dimension == 0 ? eumItem.eumIItemUndefined : eumItem.eumIItemGeometry1D;
        }

        #endregion

        #region Temporal axis

        public static bool IsEquidistant(this IDfsTemporalAxis timeAxis)
        {
            return timeAxis.TimeAxisType == TimeAxisType.TimeEquidistant || timeAxis.TimeAxisType == TimeAxisType.CalendarEquidistant;
        }

        public static bool IsCalendar(this IDfsTemporalAxis timeAxis)
        {
            return timeAxis.TimeAxisType == TimeAxisType.CalendarEquidistant || timeAxis.TimeAxisType == TimeAxisType.CalendarNonEquidistant;
        }

        /// <summary>Start date of a calendar axis; <see cref="DateTime.MinValue"/> for other axes.</summary>
        public static DateTime StartDateTime(this IDfsTemporalAxis timeAxis)
        {
            return timeAxis.StartTime();
        }

        /// <summary>Start date of a calendar axis; <see cref="DateTime.MinValue"/> for other axes.</summary>
        public static DateTime StartTime(this IDfsTemporalAxis timeAxis)
        {
            var eq = timeAxis as IDfsEqCalendarAxis;
            if (eq != null)
            {
                return eq.StartDateTime;
            }
            var neq = timeAxis as IDfsNonEqCalendarAxis;
            if (neq != null)
            {
                return neq.StartDateTime;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Date and time of each time step. Steps whose time is only known by reading the file
        /// (non-equidistant axes) are <see cref="DateTime.MinValue"/>.
        /// </summary>
        public static DateTime[] GetDateTimes(this IDfsTemporalAxis timeAxis)
        {
            var times = new DateTime[timeAxis.NumberOfTimeSteps];
            var eq = timeAxis as IDfsEqCalendarAxis;
            for (int i = 0; i < times.Length; i++)
            {
                times[i] = eq == null
                               ? DateTime.MinValue
                               : eq.StartDateTime.AddSeconds(timeAxis.ToSeconds(eq.StartTimeOffset + i * eq.TimeStep));
            }
            return times;
        }

        public static DateTime EndDateTime(this IDfsEqCalendarAxis timeAxis)
        {
            int steps = Math.Max(timeAxis.NumberOfTimeSteps - 1, 0);
            return timeAxis.StartDateTime.AddSeconds(timeAxis.ToSeconds(timeAxis.StartTimeOffset + steps * timeAxis.TimeStep));
        }

        public static DateTime EndDateTime(this IDfsNonEqCalendarAxis timeAxis)
        {
            return timeAxis.StartDateTime.AddSeconds(timeAxis.ToSeconds(timeAxis.StartTimeOffset + timeAxis.TimeSpan));
        }

        /// <summary>Time from the first to the last time step.</summary>
        public static TimeSpan TimeSpanAsTimeSpan(this IDfsTemporalAxis timeAxis)
        {
            return TimeSpan.FromSeconds(timeAxis.TimeSpanInSeconds());
        }

        /// <summary>
        /// The year with the fraction of it passed at the date, e.g. 2023.5 at noon on 2 July 2023.
        /// </summary>
        public static double TotalYear(this DateTime dateTime)
        {
            var startOfYear = new DateTime(dateTime.Year, 1, 1);
            double ticksInYear = startOfYear.AddYears(1).Ticks - startOfYear.Ticks;
            return dateTime.Year + (dateTime.Ticks - startOfYear.Ticks) / ticksInYear;
        }

        /// <summary>Time from the first to the last time step, in seconds.</summary>
        public static double TimeSpanInSeconds(this IDfsTemporalAxis timeAxis)
        {
            switch (timeAxis.TimeAxisType)
            {
                case TimeAxisType.TimeEquidistant:
                    return timeAxis.ToSeconds(Math.Max(timeAxis.NumberOfTimeSteps - 1, 0) * ((IDfsEqTimeAxis)timeAxis).TimeStep);
                case TimeAxisType.CalendarEquidistant:
                    return timeAxis.ToSeconds(Math.Max(timeAxis.NumberOfTimeSteps - 1, 0) * ((IDfsEqCalendarAxis)timeAxis).TimeStep);
                case TimeAxisType.TimeNonEquidistant:
                    return timeAxis.ToSeconds(((IDfsNonEqTimeAxis)timeAxis).TimeSpan);
                case TimeAxisType.CalendarNonEquidistant:
                    return timeAxis.ToSeconds(((IDfsNonEqCalendarAxis)timeAxis).TimeSpan);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>Relative time of a date on a calendar axis.</summary>
        public static double ToRelativeTime(this IDfsTemporalAxis timeAxis, DateTime dateTime)
        {
            return timeAxis.ToRelativeTime((dateTime - timeAxis.StartTime()).TotalSeconds);
        }

        #endregion

        #region Item data

        /// <summary>Time of the item data in seconds from the start of the axis.</summary>
        public static double TimeInSeconds(this IDfsItemData itemData, IDfsTemporalAxis timeAxis)
        {
            return timeAxis.ToSeconds(itemData.Time);
        }

        /// <summary>Empty item data, of the right type and size, for the given item (1-based).</summary>
        public static IDfsItemData CreateEmptyItemData(this IDfsFile dfsFile, int itemNumber = 1)
        {
            IDfsDynamicItemInfo item = dfsFile.ItemInfo[itemNumber - 1];
            switch (item.DataType)
            {
                case DfsSimpleType.Float:
                    return DfsItemData<float>.Create(item);
                case DfsSimpleType.Double:
                    return DfsItemData<double>.Create(item);
                case DfsSimpleType.Byte:
                    return DfsItemData<byte>.Create(item);
                case DfsSimpleType.Int:
                    return DfsItemData<int>.Create(item);
                case DfsSimpleType.UInt:
                    return DfsItemData<uint>.Create(item);
                case DfsSimpleType.Short:
                    return DfsItemData<short>.Create(item);
                case DfsSimpleType.UShort:
                    return DfsItemData<ushort>.Create(item);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>Throws if the item's data type is not <typeparamref name="T"/>.</summary>
        public static void ValidateItemDataType<T>(this IDfsSimpleItemInfo itemInfo)
        {
            if (DfsDLLWrapperUtil.GetSystemType(itemInfo.DataType) != typeof(T))
            {
                throw new ArgumentException(string.Format("Item data type is {0}, not {1}", itemInfo.DataType, typeof(T).Name));
            }
        }

        /// <summary>
        /// Index of the time step at the relative time. If no step is at that time, the bitwise
        /// complement of the index of the first step after it (as <see cref="Array.BinarySearch(Array,object)"/>).
        /// </summary>
        public static int Search(this IDfsFile dfsFile, double relativeTime)
        {
            IDfsTemporalAxis timeAxis = dfsFile.FileInfo.TimeAxis;
            int count = timeAxis.NumberOfTimeSteps;
            if (timeAxis.IsEquidistant())
            {
                double step = timeAxis.TimeAxisType == TimeAxisType.TimeEquidistant
                                  ? ((IDfsEqTimeAxis)timeAxis).TimeStep
                                  : ((IDfsEqCalendarAxis)timeAxis).TimeStep;
                double position = (relativeTime - timeAxis.StartTimeOffset) / step;
                int index = (int)Math.Ceiling(position - 1e-9);
                if (index < 0)
                {
                    return ~0;
                }
                if (index >= count)
                {
                    return ~count;
                }
                return Math.Abs(position - index) < 1e-9 ? index : ~index;
            }

            IDfsItemData itemData = dfsFile.CreateEmptyItemData();
            int lo = 0;
            int hi = count - 1;
            while (lo <= hi)
            {
                int mid = lo + (hi - lo) / 2;
                dfsFile.ReadItemTimeStep(itemData, mid);
                if (itemData.Time == relativeTime)
                {
                    return mid;
                }
                if (itemData.Time < relativeTime)
                {
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                }
            }
            return ~lo;
        }

        #endregion

        #region Items and arrays

        /// <summary>Sets a unit conversion that needs no unit (e.g. to user units).</summary>
        public static void SetUnitConversion(this IDfsSimpleItemInfo itemInfo, UnitConversionType conversionType)
        {
            itemInfo.SetUnitConversion(conversionType, eumUnit.eumUUnitUndefined);
        }

        /// <summary>Sets an axis unit conversion that needs no unit (e.g. to user units).</summary>
        public static void SetAxisUnitConversion(this IDfsItemInfo itemInfo, UnitConversionType conversionType)
        {
            itemInfo.SetAxisUnitConversion(conversionType, eumUnit.eumUUnitUndefined);
        }

        public static double[] ToDoubleArray(this float[] values)
        {
            var result = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = values[i];
            }
            return result;
        }

        public static float[] ToFloatArray(this double[] values)
        {
            var result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }

        #endregion
    }
}
