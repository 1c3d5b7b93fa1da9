/*
 * Scores how closely two result quantities match by comparing their ids, descriptions and EUM
 * items. Each id first loses a zone number that is tied to it by an underscore, and is then mapped
 * through a rename table so that older and newer ids compare equal. QuantityMatch adds up several
 * scores: up to 20 for the id, 2 for equal zone numbers, up to 20 for the description and 3 for
 * the same EUM item, so the top score is 45. The shared Instance holds the tables, which are
 * filled once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    class IdMatch
    {
        private IdMatch()
        {
            // StringDictionary keys are case-insensitive, and Add throws if a key is already
            // present.
            _reNames= new System.Collections.Specialized.StringDictionary();
            _reNames.Add("BF+IF","InterFlowAndBaseFlow");
            _reNames.Add("RelMoistureContL","RootZoneStorage");
            _reNames.Add("RelMoistureContU","SurfaceStorage");
            _reNames.Add("Infiltration","TotalInfiltration");
            _reNames.Add("Recharge","InfiltrationToGroundWater");
            _reNames.Add("OF1_Flow","OverlandFlowFirstReservoir");
            _reNames.Add("IF1_Flow","InterFlowFirstReservoir");
            _reNames.Add("SurfStorage_of1","OverlandFirstReservoirStorage");
            _reNames.Add("SurfStorage_of0","OverlandSecondReservoirStorage");
            _reNames.Add("BaseflowLower","LowerBaseFlow");
            _reNames.Add("SnowCover","SnowStorage");

            _reNames.Add("ZoneCS","ZoneMeltingCoeff");
            _reNames.Add("ZoneAreaCoverage","ZoneSnowAreaCoverage");
            _reNames.Add("ZoneQmelt","ZoneMeltingWater");
            // ExtractNum splits a numeric prefix or suffix off an id only when the rest of the id
            // contains one of these names.
            _zoneNames = new HashSet<string>();

            _zoneNames.Add("Temperature");
            _zoneNames.Add("SnowCover");
            _zoneNames.Add("SnowStorage");
            _zoneNames.Add("ZoneRainfall");
            _zoneNames.Add("ZoneWaterRetention");
            _zoneNames.Add("ZoneCS");
            _zoneNames.Add("ZoneMeltingCoeff");
            _zoneNames.Add("ZoneAreaCoverage");
            _zoneNames.Add("ZoneSnowAreaCoverage");
            _zoneNames.Add("ZoneQmelt");
            _zoneNames.Add("ZoneMeltingWater");

            // Both snow-storage variants end up at ZoneMeltingCoeff.
            _reNames.Add("ZoneSnowStorage","ZoneMeltingCoeff");
            _reNames.Add("BaseFlowAndInterFlow","InterFlowAndBaseFlow");
            _zoneNames.Add("ZoneSnowStorage");

        }
        /// <summary>
        /// Single shared instance, built with its tables when the class is first used.
        /// </summary>
        public static IdMatch  Instance = new IdMatch();
        public double QuantityMatch(IQuantity quantity1, IQuantity quantity2)
        {
            string num1;
            string quantity1Id = ReName(ExtractNum(quantity1.Id, out num1));
            string num2;
            string quantity2Id = ReName(ExtractNum(quantity2.Id, out num2));

            double score = QuantityIdMatch(quantity1Id, quantity2Id);

            // Splits at the first comma only, so "A,B,C" is also tried as "B,C,A", and the better
            // of the two id scores is kept.
            if (quantity1Id.Contains(","))
            {
                string swapQuantity1Id = String.Join(",", Enumerable.Reverse(quantity1Id.Split(new[] { ',' }, 2)));
                score = Math.Max(score, QuantityIdMatch(swapQuantity1Id, quantity2Id));
            }

            // Two ids with no zone number both have empty nums, so they also get the 2 points.
            if (StringComparer.OrdinalIgnoreCase.Equals(num1, num2))
                score += 2;
            int maxLength = Math.Max(quantity1.Description.Length, quantity2.Description.Length);
            // For example, descriptions of lengths 10 and 8 at distance 3 score 20 × (1 − 3/10) =
            // 14.
            if (maxLength > 0)
                score += 20 * (1 - StringAlgorithms.LevenshteinDistance(quantity1.Description.ToLower(), quantity2.Description.ToLower()) / (double)maxLength);
            else
                score += 20;
            if (quantity1.EumQuantity.Item == quantity2.EumQuantity.Item)
                score += 3;
            return score;
        }

        

        /// <summary>
        /// Equal ids, including two empty ones, score 20 before any division, so maxLength is never
        /// zero where it is used.
        /// </summary>
        private static double QuantityIdMatch(string quantity1Id, string quantity2Id)
        {
            var score = 0.0;
                if (StringComparer.OrdinalIgnoreCase.Equals(quantity1Id, quantity2Id))
                    score += 20;
                else
                {
                    var maxLength = Math.Max(quantity1Id.Length, quantity2Id.Length);
                    score += 20 * (1 - StringAlgorithms.LevenshteinDistance(quantity1Id.ToLower(), quantity2Id.ToLower()) / (double)maxLength);
                }
            return score;
        }

        /// <summary>
        /// _regexS captures a leading "digits_" prefix, and _regexE captures a trailing "_digits"
        /// suffix.
        /// </summary>
        static Regex _regexS = new Regex(@"^([0-9]+)_(.*)");
        static Regex _regexE = new Regex(@"(.*)_([0-9]+)$");
        private readonly System.Collections.Specialized.StringDictionary _reNames;
        private readonly HashSet<string> _zoneNames;

        private bool ZoneNameMatch(string str)
        {
            foreach (var name in _zoneNames)
            {
                // This is a substring test, so "ZoneRainfallDepth" also counts as a zone name.
                if (str.Contains(name))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The prefix is tried first. "3_ZoneQmelt" gives num "3" and returns "ZoneQmelt", while
        /// "Flow_3" is returned whole with an empty num.
        /// </summary>
        string ExtractNum(string str,out string num)
        {
            num = String.Empty;
            var match = _regexS.Match(str);
            if (match.Success && ZoneNameMatch(match.Groups[2].Value))
            {
                num = match.Groups[1].Value;
                return match.Groups[2].Value;
            }
            match = _regexE.Match(str);
            if (match.Success && ZoneNameMatch(match.Groups[1].Value))
            {
                num = match.Groups[2].Value;
                return match.Groups[1].Value;
            }
            num = String.Empty;
            return str;
        }

        string ReName(string str)
        {
            // Ids with no entry in the table pass through unchanged.
            return _reNames[str] ?? str;
        }
    }
}
