/*
 * Compares a reference dfs file with a new one and records how far their values differ. Compare
 * resets all results, walks the static items in read order, then each dynamic item over the time
 * steps both files have, and passes each pair of value arrays to CompareValues, which fills one
 * DfsDiffData with counts, extremes and an RMS of the absolute differences. Mismatches in
 * structure are recorded as Error messages. Any Error message, any failed static item or a failed
 * overall dynamic result makes Compare return true.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS.Diff
{
    /// <summary>
    /// Compares two dfs files, a reference and a new one, value by value: static items in order,
    /// and each dynamic item at each time step. Results are collected per item in
    /// <see cref="DfsDiffData"/>; <see cref="DfsDiffTextReporter"/> prints them.
    /// </summary>
    public class DfsDiff
    {
        public enum MsgLevels
        {
            Info,
            Warn,
            Error
        }

        public class Msgs
        {
            public MsgLevels Level { get; set; }
            public string Message { get; set; }
        }

        public DfsDiff(IDfsFile fileRef, IDfsFile fileNew)
        {
            FileRef = fileRef;
            FileNew = fileNew;
            Messages = new List<Msgs>();
        }

        public IDfsFile FileRef { get; private set; }
        public IDfsFile FileNew { get; private set; }

        /// <summary>Absolute difference above which two values count as different. Default 0.</summary>
        public double Tolerance { get; set; }

        /// <summary>Differences between a delete value and a value do not make the comparison fail.</summary>
        public bool IgnoreDeleteValueDiffs { get; set; }

        public IList<Msgs> Messages { get; private set; }
        public IList<DfsDiffData> StaticItemDiffs { get; private set; }
        public IList<DfsDiffData> DynamicItemDiffs { get; private set; }

        /// <summary>All dynamic items together.</summary>
        public DfsDiffData OverAllDiff { get; private set; }

        public bool Failed { get; private set; }

        /// <summary>
        /// Only the Error level marks the comparison as failed; Info and Warn messages are recorded
        /// without changing Failed.
        /// </summary>
        private void Message(MsgLevels level, string message)
        {
            Messages.Add(new Msgs { Level = level, Message = message });
            if (level == MsgLevels.Error)
            {
                Failed = true;
            }
        }

        /// <summary>
        /// Compares the files. Returns true when they differ (<see cref="Failed"/>).
        /// </summary>
        public bool Compare()
        {
            // Every result is rebuilt here, so the results of an earlier call are replaced, not
            // merged.
            Messages.Clear();
            Failed = false;
            StaticItemDiffs = new List<DfsDiffData>();
            DynamicItemDiffs = new List<DfsDiffData>();
            OverAllDiff = new DfsDiffData { ItemName = "All items" };

            CompareStaticItems();
            CompareDynamicItems();

            // Static diffs are folded in one by one, while dynamic items count through
            // OverAllDiff. Failed may already be true from an Error message.
            foreach (DfsDiffData item in StaticItemDiffs)
            {
                Failed |= item.Failed;
            }
            Failed |= OverAllDiff.Failed;
            return Failed;
        }

        private void CompareStaticItems()
        {
            // Static items are read in pairs in file order and numbered from 1. The loop stops
            // when both files run out. If only one runs out, it stops with an Error, and the extra
            // items in the longer file are not compared.
            int itemNumber = 0;
            while (true)
            {
                IDfsStaticItem itemRef = FileRef.ReadStaticItemNext();
                IDfsStaticItem itemNew = FileNew.ReadStaticItemNext();
                if (itemRef == null && itemNew == null)
                {
                    break;
                }
                itemNumber++;
                if (itemRef == null || itemNew == null)
                {
                    Message(MsgLevels.Error, "Number of static items differ");
                    break;
                }
                var diff = new DfsDiffData { ItemNumber = itemNumber, ItemName = itemRef.Name };
                // On a size mismatch the item is still listed, but no values are compared and its
                // Failed stays as created. The Error message is what fails the run.
                if (itemRef.ElementCount != itemNew.ElementCount)
                {
                    Message(MsgLevels.Error, string.Format("Static item {0} ({1}): number of elements differ", itemNumber, itemRef.Name));
                }
                else
                {
                    CompareValues(diff, itemRef.Data, itemNew.Data, -1);
                }
                StaticItemDiffs.Add(diff);
            }
        }

        private void CompareDynamicItems()
        {
            int nItems = FileRef.ItemInfo.Count;
            // Differing item counts end the dynamic comparison with no per-item results.
            if (nItems != FileNew.ItemInfo.Count)
            {
                Message(MsgLevels.Error, string.Format("Number of dynamic items differ: {0} and {1}", nItems, FileNew.ItemInfo.Count));
                return;
            }
            int nStepsRef = FileRef.FileInfo.TimeAxis.NumberOfTimeSteps;
            int nStepsNew = FileNew.FileInfo.TimeAxis.NumberOfTimeSteps;
            if (nStepsRef != nStepsNew)
            {
                Message(MsgLevels.Error, string.Format("Number of time steps differ: {0} and {1}", nStepsRef, nStepsNew));
            }
            // Differing step counts are an Error, but the shared steps are still compared. For
            // example, 10 and 12 steps compare steps 0 to 9.
            int nSteps = Math.Min(nStepsRef, nStepsNew);

            for (int i = 1; i <= nItems; i++)
            {
                // ItemInfo is indexed from 0, while ReadItemTimeStep takes the 1-based item number
                // i.
                IDfsDynamicItemInfo itemRef = FileRef.ItemInfo[i - 1];
                IDfsDynamicItemInfo itemNew = FileNew.ItemInfo[i - 1];
                var itemDiff = new DfsDiffData { ItemNumber = i, ItemName = itemRef.Name };
                if (itemRef.ElementCount != itemNew.ElementCount)
                {
                    Message(MsgLevels.Error, string.Format("Dynamic item {0} ({1}): number of elements differ", i, itemRef.Name));
                    // A mismatched item is listed but never merged into OverAllDiff.
                    DynamicItemDiffs.Add(itemDiff);
                    continue;
                }
                for (int t = 0; t < nSteps; t++)
                {
                    IDfsItemData dataRef = FileRef.ReadItemTimeStep(i, t);
                    IDfsItemData dataNew = FileNew.ReadItemTimeStep(i, t);
                    // Each step is compared into a fresh DfsDiffData and then merged into the
                    // item's totals through Update.
                    var stepDiff = new DfsDiffData { ItemNumber = i, ItemName = itemRef.Name };
                    CompareValues(stepDiff, dataRef.Data, dataNew.Data, t);
                    itemDiff.Update(stepDiff);
                }
                // The item's Failed is recomputed from its merged counts rather than taken from
                // the per-step flags.
                itemDiff.Failed = itemDiff.NumberOfDiffs(IgnoreDeleteValueDiffs) > 0;
                DynamicItemDiffs.Add(itemDiff);
                OverAllDiff.Update(itemDiff);
            }
        }

        /// <summary>
        /// Walks the length of the reference array, so it relies on the callers having checked that
        /// element counts agree. timeStep is -1 for static items.
        /// </summary>
        private void CompareValues(DfsDiffData diff, Array valuesRef, Array valuesNew, int timeStep)
        {
            double deleteRef = DeleteValue(FileRef, valuesRef);
            double deleteNew = DeleteValue(FileNew, valuesNew);
            double sumSquares = 0;
            int count = 0;
            for (int i = 0; i < valuesRef.Length; i++)
            {
                double a = Convert.ToDouble(valuesRef.GetValue(i));
                double b = Convert.ToDouble(valuesNew.GetValue(i));
                // A value counts as deleted when it equals its own file's delete value. For array
                // types DeleteValue does not list, the delete value is NaN, and no value ever
                // equals NaN.
                bool aDeleted = a == deleteRef;
                bool bDeleted = b == deleteNew;
                // Pairs where only one side is deleted are counted separately, and pairs where
                // both are deleted count as equal. Either way, the pair is kept out of the min,
                // max, RMS and tolerance checks.
                if (aDeleted || bDeleted)
                {
                    if (aDeleted != bDeleted)
                    {
                        diff.NumberOfDelValDiffs++;
                    }
                    continue;
                }
                if (a > diff.MaxValue) diff.MaxValue = a;
                if (a < diff.MinValue) diff.MinValue = a;
                double d = Math.Abs(a - b);
                sumSquares += d * d;
                count++;
                // A value differs only when the difference is strictly above Tolerance, so the
                // default of 0 flags any nonzero difference.
                if (d > Tolerance)
                {
                    diff.NumberOfDiffValues++;
                }
                if (d > diff.MaxDiff)
                {
                    diff.MaxDiff = d;
                    diff.MaxDiffTimeStep = timeStep;
                    diff.FirstDiffTimeStep = timeStep;
                }
                // Difference relative to the reference value: a=2 and b=2.5 give 0.5/2 = 0.25. A
                // reference of 0 gives infinity for any difference and 0 when the values are
                // equal.
                double relative = a != 0 ? d / Math.Abs(a) : (d > 0 ? double.PositiveInfinity : 0);
                if (relative > diff.MaxRelDiff)
                {
                    diff.MaxRelDiff = relative;
                    diff.MaxRelTimeStep = timeStep;
                }
            }
            // RMS is taken over the compared, non-deleted pairs only. Differences 3 and 4 give
            // sqrt((9+16)/2) ≈ 3.54. With no pair compared, RMSDiff keeps its prior value.
            if (count > 0)
            {
                diff.RMSDiff = Math.Sqrt(sumSquares / count);
                diff.MaxRMSTimeStep = timeStep;
            }
            // IgnoreDeleteValueDiffs is passed on, so NumberOfDiffs can leave mismatches in
            // deleted values out of the count that decides failure.
            diff.Failed = diff.NumberOfDiffs(IgnoreDeleteValueDiffs) > 0;
        }

        /// <summary>
        /// Picks the delete value that matches the array's element type. Values are compared as
        /// doubles, so the float, byte, int and uint delete values are widened to double first.
        /// </summary>
        private static double DeleteValue(IDfsFile file, Array values)
        {
            if (values is float[])
            {
                return file.FileInfo.DeleteValueFloat;
            }
            if (values is double[])
            {
                return file.FileInfo.DeleteValueDouble;
            }
            if (values is byte[])
            {
                return file.FileInfo.DeleteValueByte;
            }
            if (values is int[])
            {
                return file.FileInfo.DeleteValueInt;
            }
            if (values is uint[])
            {
                return file.FileInfo.DeleteValueUnsignedInt;
            }
            return double.NaN;
        }
    }
}
