using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Mesh
{
    /// <summary>
    /// Class of QuadTree
    /// This is the base quadratic tree class with a few functionalities.
    /// </summary>
    public abstract class QuadTree<T> where T : ITreeItem
    {

        #region Fields

        /// <summary>
        /// The root node covers the extent given at construction. Items outside it fail
        /// InsertCondition at the root and are silently dropped.
        /// </summary>
        private TreeNode<T> m_head;

        #endregion

        #region Public Methods

        /// <summary>
        /// An abstract method to be overridden to test if an item matches the query term,
        /// </summary>
        /// <param name="term"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public abstract bool QuaryCondition(IQuery term, T item);

        /// <summary>
        /// An abstract method to be overridden to test for intersection for inserting items into the tree,
        /// </summary>
        /// <param name="ext"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public abstract bool InsertCondition(RectangleExtent ext, T item);


        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Constructor that takes as a parameter the bounding box
        /// </summary>
        /// <param name="recExtent"></param>
        public QuadTree(RectangleExtent recExtent)
        {
            m_head = new TreeNode<T>(recExtent);
        }

        /// <summary>
        /// Constructor that takes as a parameter the bounding box
        /// and the allowed number of items per node
        /// </summary>
        /// <param name="recExtent"></param>
        /// <param name="itemsNumber"></param>
        public QuadTree(RectangleExtent recExtent, int itemsNumber)
        {
            m_head = new TreeNode<T>(itemsNumber, recExtent);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Inserts the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Insert(T item)
        {
            // The tree's own InsertCondition override is passed down as a delegate, so every node
            // applies the same test.
            m_head.Insert(item, InsertCondition);
        }

        /// <summary>
        /// Queries the specified term.
        /// </summary>
        /// <param name="term">The term.</param>
        /// <returns>
        /// Elemtent has been queried
        /// </returns>
        public List<T> Query(IQuery term)
        {
            // One item stored in several leaves, as an item on a split line is, is found in each of
            // them; it is returned once.
            return m_head.Query(term, QuaryCondition).Distinct().ToList();
        }
        #endregion

    }
}
