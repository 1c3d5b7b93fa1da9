/*
 * DfsDiffData holds one item's comparison statistics: largest absolute, relative and RMS
 * differences with their time steps, plus counts of differing values and delete-value differences.
 * Update folds another instance into a running total. DfsDiffTextReporter reads a DfsDiff's file
 * names, messages, static and dynamic item diffs and overall diff. From these it writes a
 * fixed-width text report into one StringBuilder shared by GetReport, PrintLine and NewMessage,
 * ending with a return-code line.
 */
using System;
using System.Text;
namespace LANNOLOR.Generic.MikeZero.DFS.Diff
{
	public class DfsDiffData
	{
		/// <summary>
		/// Item number (first item = 1)
		/// </summary>
		public int ItemNumber { get; set; }
		public string ItemName { get; set; }
		public bool Failed { get; set; }
		public double MaxDiff { get; set; }
		public double MaxRelDiff { get; set; }
		public double RMSDiff { get; set; }
		public int NumberOfDiffTimeSteps { get; set; }
		public int NumberOfDiffValues { get; set; }
		public int NumberOfDelValDiffs { get; set; }

		/// <summary>
		/// With 5 differing values and 2 delete-value differences this returns 7, or 5 when
		/// ignoreDelVals is true.
		/// </summary>
		public int NumberOfDiffs(bool ignoreDelVals)
		{
			int ndiffs = NumberOfDiffValues;
			if (!ignoreDelVals) ndiffs += NumberOfDelValDiffs;
			return ndiffs;
		}

		/// <summary>
		/// These start at the opposite extremes so that the first merged real value replaces them.
		/// </summary>
		public double MaxValue { get; set; } = double.MinValue;
		public double MinValue { get; set; } = double.MaxValue;

		public bool IsStaticItemDiff
		{
			// This stays true while FirstDiffTimeStep keeps its initial -1.
			get { return FirstDiffTimeStep == -1; }
		}

		/// <summary>
		/// First timestep with differences. -1 if no diffs 
		/// </summary>
		public int FirstDiffTimeStep { get; set; } = -1;
		public int MaxDiffTimeStep { get; set; } = -1;
		public int MaxRelTimeStep { get; set; } = -1;
		public int MaxRMSTimeStep { get; set; } = -1;

		/// <summary>
		/// Each maximum keeps the larger value together with its time step; the comparison is
		/// strict, so a tie keeps the existing step. Example: MaxDiff 0.3 at step 4 merged with 0.5
		/// at step 7 gives 0.5 at step 7. NumberOfDiffTimeSteps counts the merges that carry any
		/// differing values.
		/// </summary>
		public void Update(DfsDiffData other)
		{
			Failed |= other.Failed;
			if (other.MaxValue > MaxValue) MaxValue = other.MaxValue;
			if (other.MinValue < MinValue) MinValue = other.MinValue;

			if (other.MaxDiff > MaxDiff)
			{
				MaxDiff = other.MaxDiff;
				MaxDiffTimeStep = other.MaxDiffTimeStep;
			}
			if (other.MaxRelDiff > MaxRelDiff)
			{
				MaxRelDiff = other.MaxRelDiff;
				MaxRelTimeStep = other.MaxRelTimeStep;
			}
			if (other.RMSDiff > RMSDiff)
			{
				RMSDiff = other.RMSDiff;
				MaxRMSTimeStep = other.MaxRMSTimeStep;
			}
			if (other.MaxDiff > 0)
			{
				// A value below zero means no step has been recorded yet, so the first positive
				// difference sets it directly. After that, only an earlier step replaces it.
				if (FirstDiffTimeStep < 0 || other.FirstDiffTimeStep < FirstDiffTimeStep) FirstDiffTimeStep = other.FirstDiffTimeStep;
			}
			if (other.NumberOfDiffValues > 0)
			{
				NumberOfDiffTimeSteps++;
			}
			NumberOfDiffValues += other.NumberOfDiffValues;
			NumberOfDelValDiffs += other.NumberOfDelValDiffs;
		}
	}

	public class DfsDiffTextReporter
	{
		readonly DfsDiff _differ;
		public bool ReportAllItems { get; set; }

		#region Global variables
		System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.InvariantCulture;

		StringBuilder strBuilder = new StringBuilder();
		#endregion

		public DfsDiffTextReporter(DfsDiff differ)
		{
			_differ = differ;
		}

		/// <summary>
		/// Returns the last write time in the sortable "s" pattern, or "-" when the file does not
		/// exist.
		/// </summary>
		private string FileDate(string filename)
		{
			if (System.IO.File.Exists(filename))
				return System.IO.File.GetLastWriteTime(filename).ToString("s");
			return "-";
		}

		/// <summary>
		/// Make a summary report (string) of the diff. result (into strBuilder)
		/// </summary>
        public string GetReport()
		{
            // Without this, repeated calls would append to the previous report.
            strBuilder.Clear();
            PrintLine("Comparing: ");
            string file1 = _differ.FileRef.FileInfo.FileName;
            string file2 = _differ.FileNew.FileInfo.FileName;
            PrintLine(string.Format(_culture, "Reference: ({0}) {1}", FileDate(file1), file1));
			PrintLine(string.Format(_culture, "With new : ({0}) {1}", FileDate(file2), file2));
			if (_differ.Messages.Count > 0)
			{
				PrintLine("");
			}
			foreach (DfsDiff.Msgs msgs in _differ.Messages)
			{
				NewMessage(msgs.Level, msgs.Message);
			}

			string strLine = new string('-', 51);

			if (_differ.StaticItemDiffs != null && _differ.StaticItemDiffs.Count > 0)
			{
				PrintLine("");
				PrintLine("---- Static items ---" + strLine);
				int itemsReported = 0;
				int itemno = 0;
				bool hasDifferingItems = false;

				foreach (DfsDiffData item in _differ.StaticItemDiffs)
				{
					itemno++;
					if (item.MaxDiff > 0) hasDifferingItems = true;
					// A header row is printed only before the first listed item, so items with no
					// counted differences are skipped without leaving an empty table.
					if (item.NumberOfDiffs(_differ.IgnoreDeleteValueDiffs) > 0 || ReportAllItems)
					{
						if (itemsReported == 0)
						{
							PrintLine(string.Format(_culture, "{0,3}:{1,-20}:{2,15}:{3,15}:{4,15}", "No", "Item Name",
								"MaxDiff", "NumDiffValues", "NumDelValDiffs"));
							PrintLine("---------------------" + strLine);
						}
						// itemno is the 1-based position in the list, not the item's ItemNumber.
						PrintLine(string.Format(_culture, "{0,3}:{1,-20}:{2,15:G8}:{3,15}:{4,15}", itemno, MaxLength(item.ItemName, 20),
							item.MaxDiff, item.NumberOfDiffValues, item.NumberOfDelValDiffs));
						itemsReported++;
					}
				}
				// When no rows were listed, an exact match (all MaxDiff zero) is told apart from
				// differences that exist but are not counted as diffs.
				if (itemsReported == 0)
				{
					if (!hasDifferingItems)
						PrintLine(string.Format(_culture, "All {0} static items are identical", itemno));
					else
						PrintLine(string.Format(_culture, "All {0} static items are identical within tolerance", itemno));
				}

				PrintLine("---------------------" + strLine);
			}

			strLine = new string('-', 83);
			if (_differ.DynamicItemDiffs != null && _differ.DynamicItemDiffs.Count > 0)
			{
				// This is the short form when the overall data has no counted differences. The
				// column header is printed only in the within-tolerance case.
				if (_differ.OverAllDiff.NumberOfDiffs(_differ.IgnoreDeleteValueDiffs) == 0 && !ReportAllItems)
				{
					PrintLine("");
					PrintLine("---- Dynamic items --" + strLine);
					if (_differ.OverAllDiff.MaxDiff == 0)
					{
						PrintLine(string.Format(_culture, "All {0} dynamic items are identical", _differ.DynamicItemDiffs.Count));
					}
					else
					{
						PrintLine(string.Format(_culture, "{0,3}:{1,-20}:{2,15}:{3,15}:{4,15}:{5,15}:{6,15}", "No", "Item Name",
							"MaxDiff", "MaxDiffTime", "FirstDiffTime", "NumDiffValues", "NumDelValDiffs"));
						PrintLine("---------------------" + strLine);
						PrintLine(string.Format(_culture, "All {0} dynamic items are identical within tolerance", _differ.DynamicItemDiffs.Count));
					}
				}
				else
				{
					PrintLine("");
					PrintLine("---- Dynamic items --" + strLine);
					PrintLine(string.Format(_culture, "{0,3}:{1,-20}:{2,15}:{3,15}:{4,15}:{5,15}:{6,15}", "No", "Item Name",
						"MaxDiff", "MaxDiffTime", "FirstDiffTime", "NumDiffValues", "NumDelValDiffs"));
					PrintLine("---------------------" + strLine);
					for (int i = 0; i < _differ.DynamicItemDiffs.Count; i++)
					{
						DfsDiffData item = _differ.DynamicItemDiffs[i];
						if (item.NumberOfDiffs(_differ.IgnoreDeleteValueDiffs) > 0 || ReportAllItems)
						{
							PrintLine(string.Format(_culture, "{0,3}:{1,-20}:{2,15:G8}:{3,15}:{4,15}:{5,15}:{6,15}", item.ItemNumber,
								MaxLength(item.ItemName, 20), item.MaxDiff, item.MaxDiffTimeStep,
								item.FirstDiffTimeStep, item.NumberOfDiffValues, item.NumberOfDelValDiffs));
						}
					}
				}
				// The totals row is added only when there is more than one dynamic item and some
				// difference exists. Its number column is blank.
				if (_differ.DynamicItemDiffs.Count > 1)
				{
					if (_differ.OverAllDiff.MaxDiff > 0)
					{
						PrintLine("---------------------" + strLine);
						DfsDiffData diffdata = _differ.OverAllDiff;
						PrintLine(string.Format(_culture, "{0,3}:{1,-20}:{2,15:G8}:{3,15}:{4,15}:{5,15}:{6,15}", "", diffdata.ItemName,
							diffdata.MaxDiff, diffdata.MaxDiffTimeStep, diffdata.FirstDiffTimeStep, diffdata.NumberOfDiffValues,
							diffdata.NumberOfDelValDiffs));
					}
				}
				PrintLine("---------------------" + strLine);
			}
			bool failed = _differ.Failed;
			PrintLine("");
			// The code is 1 when the diff failed and 0 otherwise. The Info level adds no prefix.
			NewMessage(DfsDiff.MsgLevels.Info, "Return code: " + (failed ? "FAILED" : "OK") + " (" + (failed ? 1 : 0) + ")");
			return strBuilder.ToString();
		}

		private void PrintLine(string str)
		{
			strBuilder.AppendLine(str);
		}

		/// <summary>
		/// Error and Warn messages get a prefix; all other levels are written as given.
		/// </summary>
		private void NewMessage(DfsDiff.MsgLevels level, string msgs)
		{
			switch (level)
			{
				case DfsDiff.MsgLevels.Error:
					strBuilder.Append("ERROR: ");
					break;
				case DfsDiff.MsgLevels.Warn:
					strBuilder.Append("WARNING: ");
					break;
				default:
					break;
			}
			strBuilder.AppendLine(msgs);
		}

		/// <summary>
		/// Cuts the text to at most length characters; for example, a 25-character name with length
		/// 20 keeps its first 20 characters. Null or empty input is returned unchanged.
		/// </summary>
		public static string MaxLength(string input, int length)
		{
			if (string.IsNullOrEmpty(input))
			{
				return input;
			}
			return input.Substring(0, Math.Min(length, input.Length));
		}
	}
}
