using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS.dfsu
{
    /// <summary>
    /// Helpers on layered dfsu element tables. In a layered mesh the elements of a column come in
    /// order from bottom to top, and an element's top face is the bottom face of the element above.
    /// </summary>
    public static class DfsuUtil
    {
        /// <summary>
        /// Indices (0-based) of the top element of each column: an element is a top element when
        /// it is the last one, or the next element does not sit on it.
        /// </summary>
        public static IList<int> FindTopLayerElements(int[][] elementTable)
        {
            var topLayer = new List<int>();
            for (int i = 0; i < elementTable.Length; i++)
            {
                if (i == elementTable.Length - 1 || !IsOnTop(elementTable[i], elementTable[i + 1]))
                {
                    topLayer.Add(i);
                }
            }
            return topLayer;
        }

        // The first half of an element's nodes is its bottom face, the second half its top face.
        private static bool IsOnTop(int[] below, int[] above)
        {
            if (below.Length != above.Length || below.Length % 2 != 0)
            {
                return false;
            }
            int half = below.Length / 2;
            var top = new HashSet<int>();
            for (int i = half; i < below.Length; i++)
            {
                top.Add(below[i]);
            }
            for (int i = 0; i < half; i++)
            {
                if (!top.Contains(above[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Largest number of layers of a column, from the top layer elements.</summary>
        public static int FindMaxNumberOfLayers(IList<int> topLayerElements)
        {
            int max = 0;
            int previous = -1;
            foreach (int top in topLayerElements)
            {
                if (top - previous > max)
                {
                    max = top - previous;
                }
                previous = top;
            }
            return max;
        }

        /// <summary>Smallest number of layers of a column, from the top layer elements.</summary>
        public static int FindMinNumberOfLayers(IList<int> topLayerElements)
        {
            int min = int.MaxValue;
            int previous = -1;
            foreach (int top in topLayerElements)
            {
                if (top - previous < min)
                {
                    min = top - previous;
                }
                previous = top;
            }
            return topLayerElements.Count == 0 ? 0 : min;
        }
    }
}
