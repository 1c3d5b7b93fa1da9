using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
  /// <summary>
  /// Object that can compare two <see cref="ResultData"/> objects.
  /// By using the <see cref="LoadFile"/> method these can be obtained.
  /// First object is assumed to be a reference that remains unchanged, while the second is the new file.
  /// <see cref="CheckAll"/> performs a compare and return true if no deviations where found.
  /// </summary>
  public class ResultDataDiff
  {
    private static readonly IFormatProvider _culture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Severity levels of messages
    /// </summary>
    public enum MsgLevels
    {
      /// <summary>
      /// Execution cannot be accepted/continued
      /// </summary>
      Exit,

      /// <summary>
      /// Serious data mismatch
      /// </summary>
      Error,

      /// <summary>
      /// Minor issue
      /// </summary>
      Warn,

      /// <summary>
      /// Informative message
      /// </summary>
      Info
    }

    /// <summary>
    /// Message and serverity container
    /// </summary>
    public class Msgs
    {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="level"></param>
      /// <param name="message"></param>
      public Msgs(MsgLevels level, string message)
      {
        this.Level = level;
        this.Message = message;
      }

      /// <summary>
      /// Severity
      /// </summary>
      public MsgLevels Level { get; set; }

      /// <summary>
      /// Message
      /// </summary>
      public string Message { get; set; }
    }

    /// <summary>
    /// Turn on or off case sensitive search for ID's last one wins
    /// </summary>
    public bool IgnoreCase { get; set; } = true;

    /// <summary>
    /// Turn on closest match lookup of the ID
    /// </summary>
    public bool IDCloseSearch { get; set; }

    /// <summary>
    /// The unit system of the data when compared in order to convert to a common unit system
    /// </summary>
    public UnitSystem UnitSystem { get; set; }

    /// <summary>
    /// The converted geometry picked up during load in order to use that in the output and make sure result is generated with the same geometry project
    /// </summary>
    public bool ConvertGeometry { get; set; }

    /// <summary>
    /// The threshold value for generating a warning if the deviation is larger than this threshold
    /// </summary>
    public double Tolerance { get; set; }

    /// <summary>
    /// Internal use only
    /// </summary>
    internal bool KeepStorageOpenTest { get; set; } = true;

    /// <summary>
    /// Any messages generated during a compare
    /// </summary>
    public List<Msgs> Messages { get; private set; }

    /// <summary>
    /// A list of the diffdata for each quantity found in the file
    /// </summary>
    public List<DiffData> QuantityDiffs { get; private set; }

    /// <summary>
    ///  Diffdata summarized for all the quantities
    /// </summary>
    public DiffData OverAllDiff { get; private set; }

    /// <summary>
    /// This variable is a map between reach no in the reference file and the corresponding reach in the file to check
    /// </summary>
    public int[] ReachMatchMap => _reachMatchMap;    

    /// <summary>
    /// The first timestep to load
    /// </summary>
    public int TimestepFirst { get; set; }

    /// <summary>
    /// The last timestep to load
    /// </summary>
    public int TimestepLast { get; set; } = int.MaxValue;

    /// <summary>
    /// The id of the reference resultdata object
    /// </summary>
    public ResultData ResRef { get; set; }

    /// <summary>
    /// The id of the resultdata object to compare with the reference
    /// </summary>
    public ResultData ResCheck { get; set; }

    /// <summary>
    /// Parameter to use if the compare should fail
    /// </summary>
    public bool Failed { get; private set; }

    ///<summary>
    /// Parameter to use if the comparison is not possible
    /// </summary>
    public bool Critical { get; private set; }

    /// <summary>
    /// A hashset of quantities not to include in the comparison process
    /// </summary>
    public HashSet<string> SkipQuantities;

    /// <summary>
    /// Report the progress if the <see cref="ConsoleProgress"/> is activated
    /// </summary>
    public bool ConsoleProgress { get; set; }


    /// <summary>
    /// Default constructor
    /// </summary>
    public ResultDataDiff()
    {
    }

    /// <summary>
    /// Loads the data from the file and produces a ResultData object
    /// </summary>
    /// <param name="connection">File connection object</param>
    /// <returns>A resultdata object of the type to compare</returns>
    public ResultData LoadFile(IConnection connection)
    {
      ResultData resultData = new ResultData();
      resultData.Connection = connection;
      resultData.Parameters.UnitSystem = UnitSystem;
      resultData.Parameters.ConvertGeometry = ConvertGeometry;
      var watch = new Stopwatch();
      ConsoleProgress progress = null;
      if (ConsoleProgress)
      {
        progress = new ConsoleProgress {Header = "Reading Header: "};
        resultData.ProgressEvent += delegate(IResultData sender, ResultProgressType type, double fraction, string msgs)
        {
          progress.CheckProgress(fraction, msgs);
        };
      }

      watch.Start();
      // Header loading and data loading are timed separately. The message reports the total time
      // and the data-only time.
      resultData.LoadHeader(KeepStorageOpenTest, new Diagnostics("Result diff"));
      watch.Stop();
      TimeSpan headerTime = watch.Elapsed;
      if (progress != null)
        progress.Header = "Reading Data  : ";
      watch.Reset();
      watch.Start();
      resultData.LoadData(new Diagnostics("Result diff"));
      watch.Stop();
      progress?.ClearLine();
      string dataTime = watch.Elapsed.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);
      string totTime = (headerTime + watch.Elapsed).TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture);

      FileInfo fileInfo = new FileInfo(connection.FilePath.FullFilePath);
      PrintLine(MsgLevels.Info, string.Format(_culture, "Loaded {0} time steps from file '{1}' ({2}) in {3} ({4}) secs ", resultData.NumberOfTimeSteps, resultData.Connection.FilePath.Path, fileInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"), totTime, dataTime));

      return resultData;
    }

    /// <summary>
    /// Setup the different relations and matches of quantities and locations to do he according compares.
    /// </summary>
    public void Init()
    {
      // File checks
      Failed = false;
      DateTime now = DateTime.Now;
      DateTime lastModified = File.GetLastWriteTime(ResCheck.Connection.FilePath.FullFilePath);
      // The new file must have been written within 12 hours of now, in either direction. This
      // catches a stale output that the run failed to overwrite. Math.Abs also flags timestamps
      // that lie in the future.
      if (Math.Abs(now.Subtract(lastModified).TotalDays) > 0.5)
      {
        PrintLine(MsgLevels.Error, "New file is more than half a day old: " + ResCheck.Connection.FilePath.Path);
        Failed = true;
      }

      // Timestep limits are set before the network match so that a Critical exit skips matching
      // entirely. In that case _nodeMatchMap stays null and HasRunInit remains false.
      FindTimestepLimits();
      if (Critical)
      {
        Failed = true;
        return;
      }

      Failed |= !CheckNetwork();
    }

    /// <summary>
    /// Perform the comparison of the result files
    /// </summary>
    public void CheckAll()
    {
      // Init runs only once per instance, because HasRunInit depends on the node map built in
      // CheckNetwork. To recompare after changing the files, create a new instance.
      if (!HasRunInit)
        Init();
      if (Critical)
      {
        Failed = true;
        return;
      }

      PrintLine(MsgLevels.Info, "Starting compare, comparing timesteps " + TimestepFirst.ToString() + " to " + TimestepLast.ToString());
      Failed |= !CheckAllQuantities();
    }

    /// <summary>
    /// The message list is created lazily, so Messages is null until the first message is added.
    /// </summary>
    private void PrintLine(MsgLevels level, string msgs)
    {
      if (Messages == null)
        Messages = new List<Msgs>();

      Messages.Add(new Msgs(level, msgs));
    }

    /// <summary>
    /// Setup the internal timestep space for processing
    /// </summary>
    public void FindTimestepLimits()
    {
      // The usable step count is the smaller of the two files. TimestepLast is clamped to it
      // silently when left at its default of int.MaxValue, and with a warning otherwise.
      int firstCounts = ResRef.NumberOfTimeSteps;
      bool warnOfTimesteps = false;
      if (ResRef.NumberOfTimeSteps != ResCheck.NumberOfTimeSteps)
      {
        if (ResCheck.NumberOfTimeSteps < ResRef.NumberOfTimeSteps)
        {
          firstCounts = ResCheck.NumberOfTimeSteps;
        }

        warnOfTimesteps = true;
      }

      if (warnOfTimesteps)
        PrintLine(MsgLevels.Warn, "WARNING: Files has different number of timesteps. Max number of timesteps is " + firstCounts.ToString());

      if (firstCounts == 0)
      {
        PrintLine(MsgLevels.Exit, "One of the files has no timesteps");
        Critical = true;
        return;
      }

      if (TimestepFirst < 0)
      {
        // A negative first step is clamped to 0 without any message.
        TimestepFirst = 0;
      }

      if (TimestepFirst >= firstCounts)
      {
        PrintLine(MsgLevels.Exit, "First timestep (" + TimestepFirst.ToString() + ") is larger than or equals the number of timesteps (" + firstCounts.ToString() + ")");
        Critical = true;
        return;
      }

      if (TimestepLast >= firstCounts)
      {
        if (TimestepLast < int.MaxValue)
        {
          PrintLine(MsgLevels.Warn, "WARNING: Last timestep (" + TimestepLast.ToString() + ") is larger than or equals the number of timesteps (" + firstCounts.ToString() + ")");
        }

        TimestepLast = firstCounts - 1;
      }
    }

    /// <summary>
    /// A compare has run and the instance variables have check for relations.
    /// </summary>
    private bool HasRunInit => _nodeMatchMap != null;

    // Do the start relation matching for nodes and reaches
    private bool CheckNetwork()
    {
      StringComparison comparison =  IgnoreCase ? StringComparison.OrdinalIgnoreCase: StringComparison.Ordinal;
      bool result = true;
      if (ResRef.Nodes.Count != ResCheck.Nodes.Count)
      {
        PrintLine(MsgLevels.Info, "Files do not have the same number of nodes (" + ResRef.Nodes.Count + "," + ResCheck.Nodes.Count + ")");
        result = false;
      }

      if (ResRef.Reaches.Count != ResCheck.Reaches.Count)
      {
        PrintLine(MsgLevels.Info, "Files do not have the same number of reaches (" + ResRef.Reaches.Count + "," + ResCheck.Reaches.Count + ")");
        result = false;
      }

      _nodeMatchMap = new int[ResRef.Nodes.Count];
      _reachMatchMap = new int[ResRef.Reaches.Count];
      ResultDataSearch search = new ResultDataSearch(ResCheck, IgnoreCase);
      bool nodesNotInSequence = false;
      bool[] matchedNodes = new bool[ResCheck.Nodes.Count];
      // The fast path compares the node at the same index in both files. The search fallback only
      // accepts a check node that no earlier reference node has already claimed, so each mapping
      // is one-to-one.
      for (int i = 0; i < ResRef.Nodes.Count; i++)
      {
        IRes1DNode locationNode = ResRef.Nodes[i];
        _nodeMatchMap[i] = -1;
        bool foundMatch = false;
        if (i < ResCheck.Nodes.Count)
        {
          IRes1DNode locationNode2 = ResCheck.Nodes[i];
          foundMatch = string.Equals(locationNode.Id, locationNode2.Id, comparison);
        }

        if (foundMatch)
        {
          _nodeMatchMap[i] = i;
          matchedNodes[i] = true;
        }
        else
        {
          nodesNotInSequence = true;
          int matchedIndex = search.FindNodeIndex(locationNode.Id);
          // A duplicate ID in the check file that has already been claimed leaves this reference
          // node unmatched, rather than mapping two reference nodes to one check node.
          if ((matchedIndex >= 0) && !matchedNodes[matchedIndex])
          {
            _nodeMatchMap[i] = matchedIndex;
            matchedNodes[matchedIndex] = true;
          }
        }
      }

      // The unused list is built once before the loop, so entries claimed during this loop are
      // rechecked through matchedNodes instead of being removed from the list.
      if (IDCloseSearch)
      {
        List<int> unusedNodes = new List<int>();
        for (int i = 0; i < matchedNodes.Length; i++)
        {
          if (!matchedNodes[i])
            unusedNodes.Add(i);
        }

        int nodeCloseErrors = 0;
        for (int i = 0; i < ResRef.Nodes.Count; i++)
        {
// Find close match
          if (_nodeMatchMap[i] < 0)
          {
            IRes1DNode node1 = ResRef.Nodes[i];
            int minDist = int.MaxValue;
            int minDistIndex = -1;
            IRes1DNode minDistLocation = null;
            for (int j = 0; j < unusedNodes.Count; j++)
            {
              int ix = unusedNodes[j];
              if (matchedNodes[ix])
              {
                continue;
              }

              IRes1DNode node2 = ResCheck.Nodes[ix];
              int dist = StringAlgorithms.LevenshteinDistance(node1.Id, node2.Id);
              if (dist < minDist)
              {
                minDist = dist;
                minDistLocation = node2;
                minDistIndex = ix;
              }
            }

            // A close match needs an edit distance below the ID length minus 2. For example, an ID
            // of 6 characters accepts a distance of at most 3. IDs of 2 characters or fewer can
            // never match this way.
            if ((minDistLocation != null) && (minDist < node1.ID.Length - 2))
            {
              _nodeMatchMap[i] = minDistIndex;
              matchedNodes[minDistIndex] = true;
              if (nodeCloseErrors < 100)
                PrintLine(MsgLevels.Warn, "Node  no " + i.ToString() + " is compared to node  with other name(" + node1.Id + " != " + minDistLocation.Id + ")");
              else if (nodeCloseErrors == 100)
                PrintLine(MsgLevels.Warn, "Disabling warning: Node no {i} is compared to node with  other name");
              nodeCloseErrors++;
              result = false;
            }
          }
        }
      }

      int nodeMatchErrors = 0;
      for (int i = 0; i < ResRef.Nodes.Count; i++)
      {
        if (_nodeMatchMap[i] < 0)
        {
          var nodeLoc = ResRef.Nodes[i];
          if (nodeMatchErrors < 100)
            PrintLine(MsgLevels.Error, "Node no " + i.ToString() + " cannot find a match in file to check (" + nodeLoc.Id + ")");
          else if (nodeMatchErrors == 100)
            PrintLine(MsgLevels.Warn, "Disabling error: Node no {i} cannot find a match in file to check");
          nodeMatchErrors++;
          result = false;
        }
      }

      if (nodesNotInSequence)
      {
        PrintLine(MsgLevels.Info, "Nodes do not occur in the same order.");
      }

      bool reachesNotInSequence = false;
      bool[] matchedReaches = new bool[ResCheck.Reaches.Count];
      for (int i = 0; i < ResRef.Reaches.Count; i++)
      {
        IRes1DReach reachGeo = ResRef.Reaches[i];
        _reachMatchMap[i] = -1;
        bool foundMatch = false;
        if (i < ResCheck.Reaches.Count)
        {
          IRes1DReach reachGeo1 = ResCheck.Reaches[i];
          // Reaches without grid points are treated as starting at chainage 0. This avoids calling
          // StartChainage on an empty list.
          double st0 = reachGeo.GridPoints.Count > 0 ? reachGeo.StartChainage() : 0;
          double st1 = reachGeo1.GridPoints.Count > 0 ? reachGeo1.StartChainage() : 0;
          foundMatch = string.Equals(reachGeo.Name, reachGeo1.Name,StringComparison.OrdinalIgnoreCase) && Util.ChainageEquals(st0, st1);
        }

        if (foundMatch)
        {
          _reachMatchMap[i] = i;
          matchedReaches[i] = true;
        }
        else
        {
          reachesNotInSequence = true;
          double match = 0;
          IRes1DReach matchedReach = null;
          foreach (IRes1DReach reach in search.FindReaches(reachGeo.Name))
          {
            // The candidate with the longest chainage overlap with the reference span wins. A
            // candidate that overlaps by zero length is never chosen, because match starts at 0
            // and must be strictly exceeded.
            if (reach.GridPoints.Count == 0)
              continue;
            ILocationSpan spec = new LocationSpan(reach.Name.ToLower(), reach.GridPoints[0].Chainage, reach.GridPoints[reach.GridPoints.Count - 1].Chainage).Intersection(reachGeo.LocationSpan);
            if (spec != null)
            {
              double d = spec.Length();
              if (d > match)
              {
                match = d;
                matchedReach = reach;
              }
            }
          }

          if (matchedReach != null)
          {
            int ix = search.FindReachIndex(matchedReach);
            _reachMatchMap[i] = ix;
            // An overlap match is not checked against matchedReaches, so two reference reaches can
            // map to the same check reach.
            matchedReaches[ix] = true;
          }
        }
      }

      if (IDCloseSearch)
      {
        List<int> unusedReaches = new List<int>();
        for (int i = 0; i < matchedReaches.Length; i++)
        {
          if (!matchedReaches[i])
            unusedReaches.Add(i);
        }

        int reachCloseErrors = 0;
        for (int i = 0; i < ResRef.Reaches.Count; i++)
        {
          if (_reachMatchMap[i] < 0)
          {
            // Find close match
            IRes1DReach reach = ResRef.Reaches[i];
            double minDist = double.MaxValue;
            int minDistIndex = -1;
            IRes1DReach minDistreach = null;
            for (int j = 0; j < unusedReaches.Count; j++)
            {
              int ix = unusedReaches[j];
              if (matchedReaches[ix])
              {
                continue;
              }

              IRes1DReach reach2 = ResCheck.Reaches[ix];
              double dist = StringAlgorithms.LevenshteinDistance(reach.Name, reach2.Name);
              // The chainage term is scaled down so it only breaks ties between equal name
              // distances. Name distance still dominates unless the chainage gap is around a
              // million units.
              dist += 1e-6 * Math.Abs((reach.GridPoints.Count > 0 ? reach.StartChainage() : 0) - (reach2.GridPoints.Count > 0 ? reach2.StartChainage() : 0));
              if (dist < minDist)
              {
                minDist = dist;
                minDistreach = reach2;
                minDistIndex = ix;
              }
            }

            // Uses integer halving. For example, a name of 7 characters needs a distance below 3.
            // A name of 1 character can never match this way.
            if ((minDistreach != null) && (minDist < reach.Name.Length/2))
            {
              _reachMatchMap[i] = minDistIndex;
              matchedReaches[minDistIndex] = true;

              if (reachCloseErrors < 100)
                PrintLine(MsgLevels.Warn, "reach no " + i.ToString() + " is compared to reach with other name(" + reach.Id + " != " + minDistreach.Id + ")");
              else if (reachCloseErrors == 100)
                PrintLine(MsgLevels.Warn, "Disabling warning: reach no {i} is compared to reach with other name");
              reachCloseErrors++;
              result = false;
            }
          }
        }
      }

      int reachGeoReachErrors = 0;
      int reachGeoGridPointsErrors = 0;
      for (int i = 0; i < ResRef.Reaches.Count; i++)
      {
        IRes1DReach reachGeo = ResRef.Reaches[i];
        if (_reachMatchMap[i] < 0)
        {
          if (reachGeoReachErrors < 100)
          {
            PrintLine(MsgLevels.Error, "reach no " + i.ToString() + " cannot find a match in file to check (" + reachGeo.LocationSpan + ")");
          }
          else if (reachGeoReachErrors == 100)
          {
            PrintLine(MsgLevels.Error, "Disabling warning: reach no {i} cannot find a match in file to check");
          }
          reachGeoReachErrors++;
          // An unmatched reach is reported but does not set result to false on its own, unlike a
          // node without a match.
          continue;
        }

        IRes1DReach reachCheck = ResCheck.Reaches[_reachMatchMap[i]];
        bool sameGridPointCount = reachGeo.GridPoints.Count == reachCheck.GridPoints.Count;
        if (!sameGridPointCount)
        {
          if (reachGeoGridPointsErrors < 100)
          {
            PrintLine(MsgLevels.Error,
              "reach no " + i.ToString() + " do not have the number of gridpoints (" + reachGeo.GridPoints.Count + "-" + reachCheck.GridPoints.Count + ")");
          }
          else if (reachGeoGridPointsErrors == 100)
          {
            PrintLine(MsgLevels.Error,
              "Disabling warning: reach no {i} do not have the number of gridpoints");
          }

          reachGeoGridPointsErrors++;
          result = false;
        }
      }

      if (reachesNotInSequence)
      {
        PrintLine(MsgLevels.Info, "Reaches do not occur in the same order.");
      }

      return result;
    }

    private int[] _nodeMatchMap, _reachMatchMap;

    private int _dataArrayCountMismatchErr;

    // Returns false if compare failed, including missing quantity data.
    /// <exclude/>
    public bool CheckAllQuantities()
    {
      _dataArrayCountMismatchErr = 0;
      QuantityDiffs = new List<DiffData>();
      OverAllDiff = new DiffData();
      bool found = false;
      for (int i = 0; i < ResRef.Quantities.Count; i++)
      {
        IQuantity quantityReference = ResRef.Quantities[i];
        if (SkipQuantities != null && SkipQuantities.Contains(quantityReference.Id))
        {
          continue;
        }

        // Quantities are first tried at the same index, and otherwise searched for by equality
        // across the whole list. Close matching is used only when IDCloseSearch is on, and the
        // same index is preferred by adding 1.0 to its score.
        IQuantity quantityCheck = i < ResCheck.Quantities.Count ? ResCheck.Quantities[i] : null;
        if (!quantityReference.Equals(quantityCheck))
        {
          bool found2 = false;
          foreach (var quantityCh in ResCheck.Quantities)
          {
            if (quantityReference.Equals(quantityCh))
            {
              quantityCheck = quantityCh;
              found2 = true;
              break;
            }
          }

          if (!found2)
          {
            // This sets the instance flag directly, so CheckAll fails even if a close match is
            // later found for this quantity.
            Failed = true;
            PrintLine(MsgLevels.Error, 
              string.Format(_culture, "Could not produce diff report for Quantity {0}: Missing in file to check",  quantityReference.Id));
            if (!IDCloseSearch)
            {
              QuantityDiffs.Add(new DiffData { Quantity1 = quantityReference, Failed = true });
              OverAllDiff.Failed = true;
              continue;
            }

            double match = 0;
            for (int j = 0; j < ResCheck.Quantities.Count; j++)
            {
              double m = IdMatch.Instance.QuantityMatch(quantityReference, ResCheck.Quantities[j]);
              if (i == j)
              {
                m += 1.0; // Prefer the same id orders
              }

              if (m > match)
              {
                match = m;
                quantityCheck = ResCheck.Quantities[j];
              }
            }
          }
        }

        DiffData result = CheckQuantity(quantityReference, quantityCheck);
        if (result == null)
        {
          PrintLine(MsgLevels.Error, string.Format(_culture, "Could not produce diff report" + Environment.NewLine + "    {0}" + Environment.NewLine + "    {1}", quantityReference, quantityCheck));
          QuantityDiffs.Add(new DiffData { Quantity1 = quantityReference, Failed = true });
          OverAllDiff.Failed = true;
        }
        else
        {
          QuantityDiffs.Add(result);
          OverAllDiff.UpdateIfLarger(result);
          found = true;
        }
      }

      if (!found)
      {
        OverAllDiff.Failed = true;
      }

      // Any point above Tolerance fails the whole comparison, not just the quantity where it
      // occurred.
      if (OverAllDiff.NumDiffs > 0)
      {
        OverAllDiff.Failed = true;
      }

      return !OverAllDiff.Failed;
    }

    private DiffData CheckQuantity(IQuantity quantity1, IQuantity quantity2)
    {
      DiffData result = new DiffData
      {
        Quantity1 = quantity1,
        Quantity2 = quantity2
      };

      bool foundData = false;
      // Loops run over the shorter count but index through the maps, which are sized to the
      // reference. Reference entries beyond the check file's count are not compared.
      for (int reachIndex = 0; reachIndex < Math.Min(ResRef.Reaches.Count, ResCheck.Reaches.Count); reachIndex++)
      {
        if (_reachMatchMap[reachIndex] >= 0)
        {
          var diffData = CheckReachQuantity(ResRef.Reaches[reachIndex], ResCheck.Reaches[_reachMatchMap[reachIndex]], quantity1, quantity2);
          if (diffData != null)
          {
            result.UpdateIfLarger(diffData);
            foundData = true;
          }
        }
      }

      for (int nodeIndex = 0; nodeIndex < Math.Min(ResRef.Nodes.Count, ResCheck.Nodes.Count); nodeIndex++)
      {
        if (_nodeMatchMap[nodeIndex] >= 0)
        {
          var diffData = CheckNodeQuantity(ResRef.Nodes[nodeIndex], ResCheck.Nodes[_nodeMatchMap[nodeIndex]], quantity1, quantity2);
          if (diffData != null)
          {
            result.UpdateIfLarger(diffData);
            foundData = true;
          }
        }
      }

      // Catchments are paired by position only, with no ID matching.
      for (int catchmentIndex = 0; catchmentIndex < Math.Min(ResRef.Catchments.Count, ResCheck.Catchments.Count); catchmentIndex++)
      {
        var diffData = CheckCatchmentQuantity(ResRef.Catchments[catchmentIndex], ResCheck.Catchments[catchmentIndex], quantity1, quantity2);
        if (diffData != null)
        {
          result.UpdateIfLarger(diffData);
          foundData = true;
        }
      }

      var diffData2 = CheckGlobalDataQuantity(ResRef.GlobalData, ResCheck.GlobalData, quantity1, quantity2);
      if (diffData2 != null)
      {
        result.UpdateIfLarger(diffData2);
        foundData = true;
      }

      // A quantity that has no data at any location is marked failed. This keeps a missing
      // quantity from passing silently.
      if (!foundData)
      {
        result.Failed = true;
        result.Message = "Could not produce diff report";
      }

      return result;
    }

    /// <exclude/>
    public DiffData CheckReachQuantity(IRes1DReach reach1, IRes1DReach reach2, IQuantity quantity)
    {
      return CheckReachQuantity(reach1, reach2, quantity, quantity);
    }

    /// <exclude/>
    public DiffData CheckReachQuantity(IRes1DReach reach1, IRes1DReach reach2, IQuantity quantity1, IQuantity quantity2)
    {
      return CheckDataSetQuantity(reach1, reach2, quantity1, quantity2, "reach");
    }

    /// <exclude/>
    public DiffData CheckCatchmentQuantity(IRes1DCatchment catchment1, IRes1DCatchment catchment2, IQuantity quantity)
    {
      return CheckCatchmentQuantity(catchment1, catchment2, quantity, quantity);
    }

    /// <exclude/>
    public DiffData CheckCatchmentQuantity(IRes1DCatchment catchment1, IRes1DCatchment catchment2, IQuantity quantity1, IQuantity quantity2)
    {
      return CheckDataSetQuantity(catchment1, catchment2, quantity1, quantity2, "catchment");
    }

    /// <exclude/>
    public DiffData CheckNodeQuantity(IRes1DNode node1, IRes1DNode node2, IQuantity quantity1, IQuantity quantity2)
    {
      return CheckDataSetQuantity(node1, node2, quantity1, quantity2, "node");
    }

    /// <exclude/>
    public DiffData CheckGlobalDataQuantity(IRes1DGlobalData globalData1, IRes1DGlobalData globalData2, IQuantity quantity1, IQuantity quantity2)
    {
      return CheckDataSetQuantity(globalData1, globalData2, quantity1, quantity2, "global");
    }

    /// <exclude/>
    public DiffData CheckDataSetQuantity(IRes1DDataSet dataSet1, IRes1DDataSet dataSet2, IQuantity quantity1,
      IQuantity quantity2, String locationString = "")
    {
      IRes1DReach reachGeo = dataSet1 as IRes1DReach;
      IDataItem dataItem1 = dataSet1.GetDataItem(quantity1);
      IDataItem dataItem2 = dataSet2.GetDataItem(quantity2);
      if ((dataItem1 == null) && (dataItem2 == null))
      {
        return null;
      }

      // A quantity the reference location lacks is not an error. Only a quantity missing from the
      // check location produces a warning, and both cases return null.
      if (dataItem1 == null)
      {
        return null;
      }

      if (dataItem2 == null)
      {
        PrintLine(MsgLevels.Warn,
          string.Format(_culture, "Unable to find quantity '{0}' in {1} reference '{2}'", quantity2, locationString,
            dataSet2.Id));
        return null;
      }

      DiffData result = new DiffData
      {
        MaxDataSet1 = dataSet1,
        MaxDataSet2 = dataSet2,
        RelDataSet = dataSet2,
        Quantity1 = quantity1,
        Quantity2 = quantity2
      };

      int[] matchIndexMap = null;
      if (dataItem1.NumberOfElements != dataItem2.NumberOfElements)
      {
        int no = 0;
        List<int> temp = new List<int>(dataItem1.NumberOfElements);
        for (int i = 0; i < dataItem1.NumberOfElements; i++)
        {
          // Elements are matched through their index lists. An index missing from the check list
          // yields -1, and such elements are skipped in the value loop. Without index lists every
          // element maps to element 0 of the check item.
          int match = dataItem1.IndexList != null && dataItem2.IndexList != null ? Array.IndexOf(dataItem2.IndexList, dataItem1.IndexList[i]) : 0;
          temp.Add(match);
          if (match >= 0)
            no++;
        }

        matchIndexMap = temp.ToArray();
        if (no != matchIndexMap.Length)
        {
          result.Failed = true;
          _dataArrayCountMismatchErr++;
          if (_dataArrayCountMismatchErr < 100)
            PrintLine(MsgLevels.Error,
              string.Format(_culture,
                "DataArrays do not match, comparing only {0} of {1} values for '{2}' on reach '{3}'", no,
                dataItem1.NumberOfElements, dataItem1.Quantity.Id, (dataSet1 as IRes1DReach)?.Name ?? "-"));
          else if (_dataArrayCountMismatchErr < 101)
            PrintLine(MsgLevels.Info, "Disabling Error: DataArray does not have the same length");
        }
      }

      // The sentinels stay in place when no point is compared, for example when every element is
      // unmatched. In that case max becomes double.MaxValue and rel becomes effectively 0.
      double maxValue = double.MinValue;
      double minValue = double.MaxValue;
      try
      {
        int i2 = -1;
        for (int x = TimestepFirst; x <= TimestepLast; x++)
        {
          DateTime date = ResRef.TimesList[x];
          if (dataItem1.VectorData && !dataItem2.VectorData)
          {
            PrintLine(MsgLevels.Error, "Can not compare data item : " + dataItem1.Quantity.Id);
          }

          // Maps the reference time onto the check file's time axis so files with different step
          // times can still be compared. Passing the previous interval as a start hint lets the
          // search resume from the last position instead of scanning from the beginning each step.
          int i1 = MathUtil.GetInterval(date, ResCheck.TimesList, out double fraction, i2);
          // Only the shorter element count is walked, so matchIndexMap entries beyond it are never
          // read.
          int index = Math.Min(dataItem1.NumberOfElements, dataItem2.NumberOfElements);
          for (int j = 0; j < index; j++)
          {
            double value1 = dataItem1.GetValue(x,j);
            double value2;
            int j2 = matchIndexMap != null ? matchIndexMap[j] : j;
            if (j2 >= 0)
            {
              // A zero fraction means the reference time falls on a check time step, so the value
              // at index i1 - 1 is read directly. Max with 0 keeps the index valid when i1 is 0.
              if (fraction == 0)
              {
                value2 = dataItem2.GetValue(Math.Max(i1 - 1, 0), j2);
              }
              else
              {
                value2 = Interpolate(dataItem2, i1, fraction, j2);
              }

              double maxV = Math.Max(value1, value2);
              double minV = Math.Min(value1, value2);
              maxValue = maxV > maxValue ? maxV : maxValue;
              minValue = minV < minValue ? minV : minValue;
              // diff is already non-negative, so NumDiffs counts every point whose absolute
              // deviation exceeds Tolerance. With the default Tolerance of 0, any difference at
              // all is counted.
              double diff = Math.Abs(value1 - value2);
              if (Math.Abs(diff) > Tolerance)
              {
// Check difference
                result.NumDiffs++;
              }

              // MaxDiff starts at -1 in DiffData, so the first compared point always sets the
              // location, even when its diff is 0.
              if (diff > result.MaxDiff)
              {
// Update max diff
                result.MaxDiff = diff;
                result.TimeStep = x;
                if (reachGeo != null)
                {
                  double[] chainages = dataItem1.IndexList != null ? reachGeo.GetChainages(dataItem1) : null;
                  if (chainages != null)
                  {
                    result.Chainage = chainages[j];
                  }
                  else
                  {
                    result.Chainage = double.MinValue;
                  }

                  result.ChainageIndex = j;
                }

                result.Message = string.Format(_culture, "({0},{1})", value1, value2);
              }
            }
          }
        }

        result.MaxValue = maxValue;
        result.MinValue = minValue;
        // The relative deviation is the largest absolute diff divided by the largest magnitude
        // seen in either file over the range. For example, MaxDiff 0.5 with values between -4 and
        // 2 gives 0.5 / 4 = 0.125. DivOrZero is used because all-zero data gives a max of 0.
        double max = Math.Max(Math.Abs(maxValue), Math.Abs(minValue));
        double rel = MathUtil.DivOrZero(result.MaxDiff, max);
        if (rel > result.RelMaxDiff)
        {
          result.RelMaxDiff = rel;
          result.RelTimeStep = result.TimeStep;
          result.RelDataSet = dataSet1;
          result.RelChainage = result.Chainage;
          result.RelChainageIndex = result.ChainageIndex;
          result.RelMessage = result.Message;
        }
      }
      catch (Exception e)
      {
        PrintLine(MsgLevels.Error, "Exception during data set compare: " + e.Message);
        return null;
      }

      return result;
    }

    public static float[] Interpolate(ITimeData timeData, int i1, float fraction)
    {
       // Same clamped linear blend as the scalar overload below, applied to every element of the
       // step vectors. Both vectors are assumed to have the same length as vr0.
       float[] vr0 = timeData.GetValues(Math.Max(0, i1 - 1)), vr1 = timeData.GetValues(Math.Min(i1, timeData.NumberOfTimeSteps - 1));
      float[] result = new float[vr0.Length];
      for (int i = 0; i < vr0.Length; i++)
      {
        result[i] = (1 - fraction) * vr0[i] + fraction * vr1[i];
      }

      return result;
    }

    /// <exclude/>
    public static double Interpolate(IDataItem dataItem, int i1, double fraction, int i2)
    {

      // Linear blend between step i1 - 1 and step i1, with both indices clamped into the data
      // range. For example, values 10 and 20 with fraction 0.25 give 0.75 * 10 + 0.25 * 20 = 12.5.
      double vr0 = dataItem.GetValue(Math.Max(0, i1 - 1),i2), vr1 = dataItem.GetValue(Math.Min(i1, dataItem.NumberOfTimeSteps - 1),i2);

      return (1 - fraction) * vr0 + fraction * vr1;
    }
  }

  /// <summary>
  /// The diff result object
  /// </summary>
  public class DiffData
  {
    /// <summary>
    /// Failed trigger
    /// </summary>
    public bool Failed;

    /// <summary>
    /// A counter of the number of differences
    /// </summary>
    public int NumDiffs;

    /// <summary>
    /// The larger of the MaxValue1 and MaxValue2
    /// </summary>
    public double MaxValue;

    /// <summary>
    /// The smallest of the MinValue1 and MinValue2
    /// </summary>
    public double MinValue;

    /// <summary>
    /// The absolute max difference
    /// </summary>
    public double MaxDiff = -1;

    /// <summary>
    /// The relative max difference
    /// </summary>
    public double RelMaxDiff = -1;

    /// <summary>
    /// The location at where the largest diff was found for the data set on resultfile 1
    /// </summary>
    public IRes1DDataSet MaxDataSet1;

    /// <summary>
    /// The location at where the largest diff was found for the data set on resultfile 2
    /// </summary>
    public IRes1DDataSet MaxDataSet2;

    /// <summary>
    /// The quantity on resultfile 1
    /// </summary>
    public IQuantity Quantity1;

    /// <summary>
    /// The quantity on resultfile 2
    /// </summary>
    public IQuantity Quantity2;

    /// <summary>
    /// The chainage of the max diff
    /// </summary>
    public double Chainage;

    /// <summary>
    /// The chainage index of the max diff
    /// </summary>
    public int ChainageIndex;

    /// <summary>
    /// The timestep of the max diff
    /// </summary>
    public int TimeStep;

    /// <summary>
    /// A message attached to the location of the diff
    /// </summary>
    public string Message;

    // Special for Relative difference

    /// <summary>
    /// The location that the relative diff is computed across
    /// </summary>
    public IRes1DDataSet RelDataSet;

    /// <summary>
    /// The chainage of the rel diff max value
    /// </summary>
    public double RelChainage;

    /// <summary>
    /// The chainageindex of the rel diff max value
    /// </summary>
    public int RelChainageIndex;

    /// <summary>
    /// The time step of the rel diff max value
    /// </summary>
    public int RelTimeStep;

    /// <summary>
    /// A message attached to the location where of the diff value
    /// </summary>
    public string RelMessage;

    /// <summary>
    /// Add the number of differences of the other diff and take over its max values where they are larger
    /// </summary>
    public void UpdateIfLarger(DiffData other)
    {
      // Counts and the failed flag are always accumulated. The location fields of the absolute and
      // relative maxima are taken over independently, so they can describe different points.
      NumDiffs += other.NumDiffs;
      Failed |= other.Failed;
      if (other.MaxDiff > MaxDiff)
      {
        MaxDiff = other.MaxDiff;
        MaxDataSet1 = other.MaxDataSet1;
        MaxDataSet2 = other.MaxDataSet2;
        Quantity1 = other.Quantity1;
        Quantity2 = other.Quantity2;
        MaxValue = other.MaxValue;
        MinValue = other.MinValue;
        Chainage = other.Chainage;
        ChainageIndex = other.ChainageIndex;
        TimeStep = other.TimeStep;
        Message = other.Message;
      }

      if (other.RelMaxDiff > RelMaxDiff)
      {
        RelMaxDiff = other.RelMaxDiff;
        RelDataSet = other.RelDataSet;
        RelChainage = other.RelChainage;
        RelChainageIndex = other.RelChainageIndex;
        RelTimeStep = other.RelTimeStep;
        RelMessage = other.RelMessage;
      }
    }
  }
}
