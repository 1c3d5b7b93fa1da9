using System.Collections.Generic;

namespace LANNOLOR.Mesh
{
    /// <summary>
    /// A node in a QuadTree
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TreeNode<T> where T : ITreeItem
    {
        #region Fields

        /// <summary>
        /// upperlimit of the items in the terminal node
        /// </summary>
        private int m_MaxNumbersOfItem;

        /// <summary>
        /// container of the items in the terminal node
        /// </summary>
        private List<T> m_contents;
        private List<TreeNode<T>> m_nodes;
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the extent.
        /// </summary>
        /// <value>The extent.</value>
        public RectangleExtent Extent { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructs a node with MaxNumbersof item set to a defaul value
        /// </summary>
        /// <param name="recExtent">The bound box of the tree node</param>
        public TreeNode(RectangleExtent recExtent)
        {
            // Default leaf capacity. A leaf splits once it holds more than this many items.
            m_MaxNumbersOfItem = 20;
            m_contents = new List<T>(m_MaxNumbersOfItem);
            Extent = recExtent;
        }

        /// <summary>
        /// Constructs a node by specifying max numbers of item as well as the bound box
        /// </summary>
        /// <param name="itemsNumber">Max number of item in each terminal node.</param>
        /// <param name="recExtent">The bound box of the tree node</param>
        public TreeNode(int itemsNumber, RectangleExtent recExtent)
        {
            m_MaxNumbersOfItem = itemsNumber;
            m_contents = new List<T>(m_MaxNumbersOfItem);
            Extent = recExtent;
        }
        #endregion

        #region Public Methods

        public delegate bool InsertCondition(RectangleExtent extent, T item);
        public delegate bool QuaryCondition(IQuery term, T item);

        /// <summary>
        /// Insert an item into the specific nodes according to the item bound box
        /// and the condition defined in the insertcondition method.
        /// </summary>
        /// <param name="item"></param>
        public void Insert(T item, InsertCondition condition)
        {
            if (!condition(Extent, item))
            {
                // if not in this node, just return
                return;
            }


            // Once a node has children it keeps no items itself; m_contents stays empty from then
            // on.
            if (m_nodes != null)
            {
                // if has subnodes, insert to the subnodes
                foreach (TreeNode<T> node in m_nodes)
                {
                    node.Insert(item, condition);
                }
            }
            else
            {
                //check if item already exist
                foreach (var el in m_contents)
                {
                    // Duplicates are checked only within this leaf. The same item can still sit in
                    // several leaves when it overlaps them.
                    if (el.IsEqual(item)) return;
                }
                // wont insert double items
                // Add the item to this node
                m_contents.Add(item);

                //if the content number exceed the limit, divide into sub nodes
                if (m_contents.Count > m_MaxNumbersOfItem)
                {
                    // A split happens only after adding one more item than the limit. Many items
                    // all overlapping one spot keep splitting with no depth limit, since each
                    // child receives them all again.
                    SubDivide(condition);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// subdivide the node into 4 sub nodes in a quaternary tree
        /// </summary>
        private void SubDivide(InsertCondition condition)
        {
            // Create empty subnodes.
            m_nodes = new List<TreeNode<T>>(4);

            // The four children are the quadrants around the midpoint, in the order upper-right,
            // upper-left, lower-left, lower-right. For the box 0..10 by 0..4 the children are
            // split at x=5 and y=2.
            double mid_x = (Extent.XMax + Extent.XMin) * 0.5;
            double mid_y = (Extent.YMax + Extent.YMin) * 0.5;

            m_nodes.Add(new TreeNode<T>(m_MaxNumbersOfItem,
                                        new RectangleExtent(mid_x, Extent.XMax, mid_y, Extent.YMax)));
            m_nodes.Add(new TreeNode<T>(m_MaxNumbersOfItem,
                                        new RectangleExtent(Extent.XMin, mid_x, mid_y, Extent.YMax)));
            m_nodes.Add(new TreeNode<T>(m_MaxNumbersOfItem,
                                        new RectangleExtent(Extent.XMin, mid_x, Extent.YMin, mid_y)));
            m_nodes.Add(new TreeNode<T>(m_MaxNumbersOfItem,
                                        new RectangleExtent(mid_x, Extent.XMax, Extent.YMin, mid_y)));

            // Redistribute items.
            foreach (var item in m_contents)
            {
                // Each item is offered to every child, so an item straddling the midlines is
                // copied into several children.
                foreach (TreeNode<T> node in m_nodes)
                {
                    node.Insert(item, condition);
                }
            }

            // Clear items.
            m_contents.Clear();
        }

        /// <summary>
        /// Query the items considered in the bounding box
        /// in a generic way in the terminal node subnodes
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="condition">Need to define the binary comparision between IQuery and the item in the tree for the element node.</param>
        /// <returns>
        /// Items have been queried
        /// </returns>
        public List<T> Query(IQuery query, QuaryCondition condition)
        {
            // A new list is built at every node and merged upward, so a query allocates once per
            // visited node.
            List<T> result = new List<T>();
            // Do not continue if node bounding box does not intersect query area.
            if (!Extent.Intersects(query))
                return result;
            // Else continue searching for intersecting items.
            if (m_nodes != null)
            {
                // Intermediate node, query child nodes.
                foreach (TreeNode<T> node in m_nodes)
                {
                    result.AddRange(node.Query(query, condition));
                }
            }
            else
            {
                // Final node, query items.
                foreach (var item in m_contents)
                {
                    if (condition(query, item))
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
