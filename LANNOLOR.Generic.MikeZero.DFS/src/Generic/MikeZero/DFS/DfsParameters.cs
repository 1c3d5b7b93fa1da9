/*
 * Bundles option flags with a converter list that is created once and only exposed, so callers
 * fill that list rather than replace it.
 */
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public class DfsParameters : IDfsParameters 
    {
        public bool UbgConversion { get; set; } 
        public bool ModifyTimes { get; set; }
        public IList<IDfsDataConverter> Converters => _converters; 

        private readonly List<IDfsDataConverter> _converters = new List<IDfsDataConverter>(); 
        public bool EnablePlugin { get; set; }
    }
}
