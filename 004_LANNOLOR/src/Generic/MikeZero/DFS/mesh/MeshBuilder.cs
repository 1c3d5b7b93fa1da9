using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero.DFS.mesh
{
    /// <summary>
    /// Builds a <see cref="MeshFile"/> from nodes and elements.
    /// </summary>
    public class MeshBuilder
    {
        private string _projection;
        private double[] _x;
        private double[] _y;
        private double[] _z;
        private int[] _code;
        private int[][] _elements;

        public void SetProjection(string projectionString)
        {
            _projection = projectionString;
        }

        public void SetNodes(double[] x, double[] y, double[] z, int[] code)
        {
            if (x == null || y == null || z == null || code == null)
            {
                throw new ArgumentNullException();
            }
            if (x.Length != y.Length || x.Length != z.Length || x.Length != code.Length)
            {
                throw new ArgumentException("All node arguments must have the same length");
            }
            _x = x;
            _y = y;
            _z = z;
            _code = code;
        }

        public void SetElements(int[][] elementTable)
        {
            if (elementTable == null || elementTable.Length == 0)
            {
                throw new ArgumentException("Element table has no rows");
            }
            _elements = elementTable;
        }

        public MeshFile CreateMesh()
        {
            var errors = new List<string>();
            if (_projection == null)
                errors.Add("Projection has not been set");
            if (_x == null)
                errors.Add("Nodes have not been set");
            if (_elements == null)
                errors.Add("Elements have not been set");
            if (errors.Count == 0)
            {
                foreach (int[] element in _elements)
                {
                    foreach (int node in element)
                    {
                        if (node <= 0 || node > _x.Length)
                        {
                            errors.Add("Node numbers must be within [1,numberOfNodes]");
                            break;
                        }
                    }
                }
            }
            if (errors.Count > 0)
            {
                throw new DfsException(DfsBuilder.ErrorMessage(errors));
            }

            var nodeIds = new int[_x.Length];
            for (int i = 0; i < nodeIds.Length; i++)
                nodeIds[i] = i + 1;
            var elementIds = new int[_elements.Length];
            for (int i = 0; i < elementIds.Length; i++)
                elementIds[i] = i + 1;

            return new MeshFile
            {
                ProjectionString = _projection,
                EumQuantity = new eumQuantity(eumItem.eumIBathymetry, eumUnit.eumUmeter),
                NodeIds = nodeIds,
                X = _x,
                Y = _y,
                Z = _z,
                Code = _code,
                ElementIds = elementIds,
                ElementTable = _elements
            };
        }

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
