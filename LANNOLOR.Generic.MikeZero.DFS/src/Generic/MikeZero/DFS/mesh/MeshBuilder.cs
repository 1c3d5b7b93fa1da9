namespace LANNOLOR.Generic.MikeZero.DFS.mesh
{
    /// <summary>
    /// Builder of a <see cref="MeshFile"/>.
    /// </summary>
    public class MeshBuilder
    {
        /// <summary>Double values as floats.</summary>
        public static float[] Convert(double[] values)
        {
            var result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }
    }
}
