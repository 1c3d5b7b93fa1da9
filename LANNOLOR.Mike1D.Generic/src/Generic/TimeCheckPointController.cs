using System;
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic
{
	/// <summary>
	/// Controller for checkpoints in time. Limits a solver time step to accommodate checkpoints
	/// </summary>
	public class TimeCheckPointController : ITimeCheckPointSet
	{
		private int _nLookAhead = 2;
		private readonly List<ITimeCheckPointSet> _checkPointSets = new List<ITimeCheckPointSet>();
		private readonly List<DateTime> _timeCheckPoints = new List<DateTime>();

		/// <summary>
		/// Defines how many time steps are examined when time step growth is limited
		/// </summary>
		public int LookAhead
		{
			get { return _nLookAhead; }
			set
			{
				// Zero or negative look-ahead is rejected, so at least one step is always
				// examined.
				if (value < 1) throw new ArgumentOutOfRangeException("value","Look-ahead value must be equal or larger than 1");
				_nLookAhead = value;
			}
		}

		/// <summary>
		/// Get all checkpointsets
		/// </summary>
		public List<ITimeCheckPointSet> CheckPointSets { get { return _checkPointSets; } }

		/// <summary>
		/// Limit the suggested time step to accommodate the next checkpoint in time
		/// </summary>
		/// <param name="currentTime">The current time of the simulation</param>
		/// <param name="suggestedTimeStep">The suggested time step. This will be limited to accommodate next checkpoint in time</param>
		/// <returns></returns>
		public TimeSpan LimitToCheckPoint(DateTime currentTime, TimeSpan suggestedTimeStep)
		{
			// The earliest checkpoint across this list and every attached set wins; a set with
			// nothing ahead returns MaxValue and never wins.
			DateTime nextCheckPoint = GetCheckpoint(currentTime);
			foreach (ITimeCheckPointSet checkpointSet in CheckPointSets)
			{
				DateTime cp = checkpointSet.GetCheckpoint(currentTime);
				if (cp < nextCheckPoint)
					nextCheckPoint = cp;
			}
			return LimitToCheckPoint(currentTime, suggestedTimeStep, nextCheckPoint);
		}

		private TimeSpan LimitToCheckPoint(DateTime currentTime, TimeSpan suggestedTimeStep, DateTime nextCheckPoint)
		{
			return Util.LimitTimeStepToCheckPoint(currentTime, suggestedTimeStep, nextCheckPoint, LookAhead);
		}

		/// <summary>
		/// Get all checkpoints
		/// </summary>
		public List<DateTime> CheckPoints { get { return _timeCheckPoints; } }

		/// <summary>
		/// Prepare for evaluations. Called once before simulation is started.
		/// </summary>
		public void Prepare(DateTime simulationStart, DateTime simulationEnd)
		{
			foreach (ITimeCheckPointSet set in _checkPointSets)
				set.Prepare(simulationStart, simulationEnd);
		}

		/// <summary>
		/// Get next checkpoint after currentTime
		/// </summary>
		/// <param name="currentTime"></param>
		/// <returns></returns>
		public DateTime GetCheckpoint(DateTime currentTime)
		{
			if (_timeCheckPoints.Count == 0)
				return DateTime.MaxValue;
			int inputDataIndex;
			if (_timeCheckPoints.Count == 1)
			{
				// A time equal to the single checkpoint is past it, as in the multi-point
				// case where it is skipped.
				if (currentTime >= _timeCheckPoints[0])
					return DateTime.MaxValue;
				inputDataIndex = 0;
			}
			else
			{
				double interpolationFactor;
				// Relies on the list being sorted ascending; call SortCheckPoints after adding
				// points, since adding does not sort.
				inputDataIndex = MathUtil.GetInterval(currentTime, _timeCheckPoints, out interpolationFactor);
				// A factor of exactly 1 means currentTime sits on the upper end of the interval,
				// so the following checkpoint is taken instead of that one.
				if (interpolationFactor == 1.0)
					inputDataIndex++;
				// Past the last checkpoint there is no next one; MaxValue then places no limit on
				// the step.
				if (inputDataIndex >= _timeCheckPoints.Count)
					return DateTime.MaxValue;
			}
			return _timeCheckPoints[inputDataIndex];
		}

		/// <summary>
		/// Sort CheckPoints in ascending order
		/// </summary>
		public void SortCheckPoints()
		{
			_timeCheckPoints.Sort();
		}

		/// <summary>
		/// Add a checkpoint in time
		/// </summary>
		/// <param name="checkPoint"></param>
		/// <returns></returns>
		public bool AddCheckPoint(DateTime checkPoint)
		{
			// Duplicates are rejected, so the list holds each time once.
			if (_timeCheckPoints.Contains(checkPoint))
				return false;

			_timeCheckPoints.Add(checkPoint);
			return true;
		}

		/// <summary>
		/// Add a list of new time checkpoints
		/// </summary>
		/// <param name="checkPoints">The new checkpoints to add</param>
		public bool AddCheckPoints(List<DateTime> checkPoints)
		{
			var ret = false;

			foreach (var checkPoint in checkPoints)
			{
				// True if at least one of the given times was new; an empty list gives false.
				ret |= AddCheckPoint(checkPoint);
			}

			return ret;
		}
	}
}
