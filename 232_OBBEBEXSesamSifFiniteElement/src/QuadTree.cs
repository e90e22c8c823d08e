namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;

    /// <summary>
    /// QuadTree for handling virtual rectangles in two dimensions
    /// </summary>
    public class QuadTree<T>
    where T : IQuadIndex
    {
        private readonly QuadTreeNode<T> _theQuadTreeRoot;


        /// <summary>
        /// Initializes a new instance of the <see cref="QuadTree{T}"/> class.
        /// </summary>
        /// <param name="rectangle">Root box</param>
        public QuadTree(IBound rectangle)
        {
            // Items that fall outside the root rectangle are kept at the root.
            this._theQuadTreeRoot = new QuadTreeNode<T>(rectangle);
            this.Contents = new List<T>();
        }

        /// <summary>
        /// Gets the QuadContents.
        /// </summary>
        public List<T> Contents { get; }

        /// <summary>
        /// Inserts an item into the QuadTree.
        /// </summary>
        public void Insert(T item, double minimumArea)
        {
            // A fresh flag per insert makes sure each item is stored once.
            var onTheWayDown = true;
            this._theQuadTreeRoot.Insert(item, minimumArea, ref onTheWayDown, this.Contents);
        }

        /// <summary>
        /// Query a specific area
        /// </summary>
        /// <param name="area">given search area</param>
        /// <returns>A list containing results of a search</returns>
        public List<T> Query(IBound area)
        {
            return this._theQuadTreeRoot.Query(area);
        }
    }
}
