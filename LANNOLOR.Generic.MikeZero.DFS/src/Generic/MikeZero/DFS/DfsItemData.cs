using System;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    /// <summary>
    /// Data of one item at one time step.
    /// </summary>
    public abstract class DfsItemData : IDfsItemData
    {
        public int ItemNumber { get; internal set; }
        public int TimeStepIndex { get; internal set; }
        public double Time { get; internal set; }

        public Array Data
        {
            get { return GetData(); }
        }

        protected abstract Array GetData();
    }

    /// <summary>
    /// Data of one item at one time step, of element type <typeparamref name="T"/>.
    /// </summary>
    public class DfsItemData<T> : DfsItemData, IDfsItemData<T>
    {
        public new T[] Data { get; set; }

        protected override Array GetData()
        {
            return Data;
        }

        /// <summary>
        /// Empty data (all values zero) for the given item.
        /// </summary>
        public static DfsItemData<T> Create(IDfsSimpleItemInfo itemInfo)
        {
            return new DfsItemData<T> { ItemNumber = itemInfo.ItemNumber, Data = new T[itemInfo.ElementCount] };
        }

        /// <summary>
        /// Data with the item number, time step and time of <paramref name="itemData"/> and the given values.
        /// </summary>
        public static DfsItemData<T> Create(IDfsItemData itemData, T[] data)
        {
            return new DfsItemData<T>
            {
                ItemNumber = itemData.ItemNumber,
                TimeStepIndex = itemData.TimeStepIndex,
                Time = itemData.Time,
                Data = data
            };
        }
    }
}
