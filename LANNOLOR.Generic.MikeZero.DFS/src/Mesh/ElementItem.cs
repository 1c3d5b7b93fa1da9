#region Using directives


#endregion

namespace LANNOLOR.Mesh
{
    /// <summary>
    ///  An ElementItem is used in a quadtree as items for faster query
    ///  The ElementItem class can be inherited to enable general Query usages of either ElementIds of QuaryPoint
    /// </summary>
    public class ElementItem : ITreeItem
    {
        #region Public Properties

        /// <summary>
        /// Element number
        /// </summary>
        public int ElementId { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Implemente the IsEqual Method in the interface
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsEqual(ITreeItem item)
        {
            // Any item that is not an ElementItem, including null, compares as unequal, so mixed
            // item types never suppress each other on insert.
            var ei = item as ElementItem;
            if (ei == null) return false;
            return ElementId == ei.ElementId;
        }
        #endregion
    }
}
