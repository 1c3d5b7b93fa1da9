#region Using directives

using LANNOLOR.Generic.MikeZero.DFS.mesh;

#endregion

namespace LANNOLOR.Mesh
{
    /// <summary>
    ///  The MeshQuadtree is specialised for quary on Mesh structure
    ///  The quary point will triger intersection test on each element which is subdevided into the 
    ///  subtree based on the bound box of the terminal element node.
    /// </summary>
    public class MeshQuadTree : QuadTree<ElementItem>
    {

        #region Fields

        MeshFile m_MeshFile;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///  Construct a MeshQuadTree with a meshfile and its extent
        /// </summary>
        /// <param name="recExtent"></param>
        /// <param name="meshFile"></param>
        public MeshQuadTree(RectangleExtent recExtent, MeshFile meshFile)
            : base(recExtent)
        {
            m_MeshFile = meshFile;
        }

        /// <summary>
        ///  Construct a MeshQuadTree with a meshfile, its extent and number of item in the terminal node
        /// </summary>
        /// <param name="recExtent"></param>
        /// <param name="itemsNumber"></param>
        /// <param name="meshFile"></param>
        public MeshQuadTree(RectangleExtent recExtent, int itemsNumber, MeshFile meshFile)
            : base(recExtent, itemsNumber)
        {
            m_MeshFile = meshFile;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Quarycondition of the MeshQuadTree is defined that binary method on a quary point and an
        /// element. The method returns true if the element contains the point.
        /// </summary>
        /// <param name="term"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool QuaryCondition(IQuery term, ElementItem item)
        {
            var qp = term as QueryPoint;
            if (qp != null)
            {
                //get the node location from mesh and call function in the quadtree to test
                int elementId = item.ElementId;

                // Element node ids are 1-based, so each is shifted by one to index the X and Y
                // arrays. An element with node ids {5,6,7} reads X[4], X[5], X[6].
                int[] Element = m_MeshFile.ElementTable[elementId];
                int Nnodes = Element.Length;

                double[] Xe = new double[Nnodes];
                double[] Ye = new double[Nnodes];

                for (int i = 0; i < Nnodes; ++i)
                {
                    Xe[i] = m_MeshFile.X[Element[i] - 1];
                    Ye[i] = m_MeshFile.Y[Element[i] - 1];
                }
                // Only 3- and 4-node elements can return true here; any other node count reports
                // the point as outside.
                return IsNodeInsideElement2D(qp.X, qp.Y, Nnodes, Xe, Ye);
            }
            // Any query that is not a QueryPoint matches no element, so box queries return nothing
            // from this tree.
            return false;
        }

        /// <summary>
        /// Returns true when any edge of the element touches the node box, so one element may be
        /// stored in several leaves. An element that lies wholly inside the box without its edges
        /// crossing the box outline still passes, because the edge line then crosses the box
        /// corners.
        /// </summary>
        public override bool InsertCondition(RectangleExtent ext, ElementItem item)
        {
            double x1 = ext.XMin;
            double y1 = ext.YMin;
            double x2 = ext.XMax;
            double y2 = ext.YMin;
            double x3 = ext.XMax;
            double y3 = ext.YMax;
            double x4 = ext.XMin;
            double y4 = ext.YMax;

            int elementId = item.ElementId;
            int[] Element = m_MeshFile.ElementTable[elementId];
            int lastnodeid = Element[0];
            double lastnodex = m_MeshFile.X[lastnodeid - 1];
            double lastnodey = m_MeshFile.Y[lastnodeid - 1];

            int nedge = Element.Length;
            // The loop runs one past the last node so the closing edge from the last node back to
            // the first is also tested.
            for (int iedge = 0; iedge <= nedge; ++iedge)
            {
                int nodeid;
                if (iedge == nedge)
                {
                    nodeid = Element[0];
                    // got back to the first point
                }
                else
                {
                    nodeid = Element[iedge];
                }
                double nodex = m_MeshFile.X[nodeid - 1];
                double nodey = m_MeshFile.Y[nodeid - 1];
                // Quick reject: both edge ends lie beyond the same side of the box, so the edge
                // cannot reach it.
                if (lastnodex > x3 && nodex > x3 || (lastnodex < x1 && nodex < x1) || lastnodey > y3 && nodey > y3 ||
                    lastnodey < y1 && nodey < y1)
                {
                    //no intersect at all
                    lastnodex = nodex;
                    lastnodey = nodey;
                }
                else
                {
                    // Line through the two edge ends in the form dy*x + dx*y + cc = 0. The sign of
                    // each corner's value tells which side of the line the corner lies on.
                    double dy = nodey - lastnodey;
                    double dx = lastnodex - nodex;
                    double cc = nodex * lastnodey - lastnodex * nodey;

                    double eq1 = dy * x1 + dx * y1 + cc;
                    double eq2 = dy * x2 + dx * y2 + cc;
                    double eq3 = dy * x3 + dx * y3 + cc;
                    double eq4 = dy * x4 + dx * y4 + cc;

                    // All four corners on one side of the edge's line means the line misses the
                    // box, so move on to the next edge.
                    if (eq1 < 0 && eq2 < 0 && eq3 < 0 && eq4 < 0)
                    {
                        lastnodex = nodex;
                        lastnodey = nodey;
                    }
                    else if (eq1 > 0 && eq2 > 0 && eq3 > 0 && eq4 > 0)
                    {
                        lastnodex = nodex;
                        lastnodey = nodey;
                    }
                    else
                    {
                        // Corners on both sides of the line, or one exactly on it, count as a hit,
                        // combined with the bounding test above.
                        return true;
                    }

                }
            }
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Element coordination calculation
        /// </summary>
        /// <param name="xr"></param>
        /// <param name="yr"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="nnodes"></param>
        /// <param name="xe"></param>
        /// <param name="ye"></param>
        private void CalcElementCoordinate2D(ref double xr, ref double yr, double x, double y, int nnodes, double[] xe,
                                             double[] ye)
        {
            double x1 = xe[0];
            double x2;
            double y1 = ye[0];
            double x3;
            x2 = xe[1];
            double y2 = ye[1];
            x3 = xe[2];
            double y3 = ye[2];
            double dx = x3 - x2;
            double dx1;
            double dy = y2 - y3;
            dx1 = x1 - x3;
            double dy1 = y3 - y1;
            double cc1 = x2 * y3 - x3 * y2;
            double cc2 = x3 * y1 - x1 * y3;
            // areac is the reciprocal of twice the signed triangle area. A degenerate triangle
            // divides by zero and yields infinities or NaN, which fail every range test below.
            double areac = 1.0 / (dy * dx1 - dy1 * dx);
            // xr and yr are the barycentric weights of the first and second node. For the triangle
            // (0,0),(1,0),(0,1) and the point (0.25,0.25), xr is 0.5 and yr is 0.25.
            xr = (cc1 + dy * x + dx * y) * areac;
            yr = (cc2 + dy1 * x + dx1 * y) * areac;
        }

        /// <summary>
        /// 2D point in Element test with corodination normalisation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="nnodes"></param>
        /// <param name="xe"></param>
        /// <param name="ye"></param>
        /// <returns></returns>
        public bool IsNodeInsideElement2D(double x, double y, int nnodes, double[] xe, double[] ye)
        {
            double xr = 0;  //transformed local coordinate 0-1
            double yr = 0;
            // The tolerance lets points on an edge or vertex count as inside, so a point on a
            // shared edge can match both neighbouring elements.
            double tolerance = 1.0e-10;

            if (nnodes == 3)
            {
                CalcElementCoordinate2D(ref xr, ref yr, x, y, nnodes, xe, ye);
                if (xr >= 0 - tolerance && xr <= 1 + tolerance && yr >= 0 - tolerance && yr <= 1 + tolerance &&
                    ((xr + yr) <= 1 + tolerance))
                {
                    return true;
                }
            }
            else if (nnodes == 4)
            {
                // A quad is tested as the two triangles (0,1,2) and (0,2,3), split along its diagonal
                // from node 0 to node 2.
                var xq = new double[3];
                var yq = new double[3];
                xq[0] = xe[0];
                yq[0] = ye[0];
                xq[1] = xe[1];
                yq[1] = ye[1];
                xq[2] = xe[2];
                yq[2] = ye[2];
                CalcElementCoordinate2D(ref xr, ref yr, x, y, nnodes, xq, yq);
                if (xr >= 0 - tolerance && xr <= 1 + tolerance && yr >= 0 - tolerance && yr <= 1 + tolerance &&
                    ((xr + yr) <= 1 + tolerance))
                {
                    return true;
                }
                xq[0] = xe[0];
                yq[0] = ye[0];
                xq[1] = xe[2];
                yq[1] = ye[2];
                xq[2] = xe[3];
                yq[2] = ye[3];
                CalcElementCoordinate2D(ref xr, ref yr, x, y, nnodes, xq, yq);
                if (xr >= 0 - tolerance && xr <= 1 + tolerance && yr >= 0 - tolerance && yr <= 1 + tolerance &&
                    ((xr + yr) <= 1 + tolerance))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
