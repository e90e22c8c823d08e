namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;

    /// <summary>
    /// OctTree for handling virtual boxes in three dimensions
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class OctTree<T>
        where T : IOctIndex
    {
        private readonly OctTreeNode<T> _theOctTreeRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="OctTree{T}"/> class.
        /// </summary>
        /// <param name="box">Root box</param>
        public OctTree(IBound box)
        {
            // The root only covers the given box; an item not contained in it is kept at the root,
            // not rejected.
            this._theOctTreeRoot = new OctTreeNode<T>(box);
            // Contents collects every item inserted, whatever node it ended up in.
            this.Contents = new List<T>();
        }

        /// <summary>
        /// Gets the OctContents.
        /// </summary>
        public List<T> Contents { get; }

        /// <summary>
        /// Inserts an item into the OctTree.
        /// </summary>
        public void Insert(T item, double minimumBox)
        {
            // The flag is reset for each insert so that the item is added exactly once, at the
            // deepest node that takes it.
            var onTheWayDown = true;
            this._theOctTreeRoot.Insert(item, minimumBox, ref onTheWayDown, this.Contents);
        }

        /// <summary>
        /// Query a specific area
        /// </summary>
        /// <param name="area">given search area</param>
        /// <returns>A list containing results of a search</returns>
        public List<T> Query(IBound area)
        {
            return this._theOctTreeRoot.Query(area);
        }
    }
}
