namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;

    /// <summary>
    /// QuadTree node for handling virtual rectangles in two dimensions
    /// </summary>
    public class QuadTreeNode<T>
           where T : IQuadIndex
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuadTreeNode{T}"/> class.
        /// </summary>
        public QuadTreeNode(IBound bounds)
        {
            // Children get Ids 1 to 4, so node numbers are unique only among siblings.
            this.QuadTreeNodeNumber = bounds.Centre.Id;
            this.QuadTreeNodeBounds = bounds;
            this.Nodes = new List<QuadTreeNode<T>>(4);
            this.Contents = new List<T>();
        }

        /// <summary>
        /// Gets the QuadTree nodes.
        /// </summary>
        public List<QuadTreeNode<T>> Nodes { get; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        public List<T> Contents { get; }

        /// <summary>
        /// Gets the node number.
        /// </summary>
        public int QuadTreeNodeNumber { get; }

        /// <summary>
        /// Gets the node content area.
        /// </summary>
        public IBound QuadTreeNodeBounds { get; }

        /// <summary>
        /// Inserts the specified item to add.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="minimumArea">The minimum area in which to split a rectangle.</param>
        /// <param name="onTheWayDown">Are we recursing down the QuadTree.</param>
        /// <param name="totalContents">All contents in all QuadTree Nodes.</param>
        public bool Insert(T item, double minimumArea, ref bool onTheWayDown, List<T> totalContents)
        {
            // If the Quad does not contain our point, just exit.
            if (this.QuadTreeNodeBounds.Contains(item.Rectangle))
            {
                // If we have no children, split!
                if (!(this.Nodes.Count > 0))
                {
                    // The split is refused when the rectangle is below the minimum, and then the
                    // node stays a leaf.
                    this.CreateQuadTreePartition(minimumArea);
                }

                // If we have children, recurse!
                if (this.Nodes.Count == 4)
                {
                    foreach (var childNode in this.Nodes)
                    {
                        if (childNode.QuadTreeNodeBounds.Contains(item.Rectangle))
                        {
                            // The first child that contains the item gets it; an item crossing a
                            // child boundary stays here.
                            return childNode.Insert(item, minimumArea, ref onTheWayDown, totalContents);
                        }
                    }
                }
            }

            // This is going to happen a lot!
            if (onTheWayDown)
            {
                // The item is added both here and to the tree-wide list, exactly once per insert.
                this.Contents.Add(item);
                totalContents.Add(item);
                onTheWayDown = false;
            }

            return false;
        }

        public List<T> Query(IBound queryArea)
        {
            var values = new List<T>();

            // Search Area contains the entire partition.
            if (queryArea.Contains(this.QuadTreeNodeBounds))
            {
                // A fully covered node returns the items lying within its bounds without further testing.
                values.AddRange(this.SearchAreaContainsPartition(queryArea));
            }
            else if (this.QuadTreeNodeBounds.Intersects(queryArea))
            {
                // Search Area intersects the Quad.
                values.AddRange(this.PartitionContainsOrIntersectsSearchArea(queryArea));
            }

            return values;
        }

        private List<T> SearchAreaContainsPartition(IBound queryArea)
        {
            var values = new List<T>();

            if (this.Contents.Count > 0)
            {
                foreach (var quadIndex in this.Contents)
                {
                    if (this.QuadTreeNodeBounds.Contains(quadIndex.Rectangle) || queryArea.Contains(quadIndex.Rectangle))
                    {
                        values.Add(quadIndex);
                    }
                }
            }

            values.AddRange(this.ContinueDownTheTree(queryArea));

            return values;
        }

        private List<T> PartitionContainsOrIntersectsSearchArea(IBound queryArea)
        {
            var values = new List<T>();

            if (this.Contents.Count > 0)
            {
                foreach (var quadIndex in this.Contents)
                {
                    // Items that are only partly inside the query are not returned.
                    if (queryArea.Contains(quadIndex.Rectangle))
                    {
                        values.Add(quadIndex);
                    }
                }
            }

            values.AddRange(this.ContinueDownTheTree(queryArea));

            return values;
        }

        private List<T> ContinueDownTheTree(IBound queryArea)
        {
            var values = new List<T>();

            if (this.Nodes.Count > 0)
            {
                foreach (var node in this.Nodes)
                {
                    values.AddRange(node.Query(queryArea));
                }
            }

            return values;
        }

        private void CreateQuadTreePartition(double minimumArea)
        {
            // The product of half-extents is a quarter of the true area. Example: a 4 x 2
            // rectangle compares 2, not 8, against minimumArea.
            if (this.QuadTreeNodeBounds.XDimHalf * this.QuadTreeNodeBounds.YDimHalf < minimumArea)
            {
                return;
            }

            // Children have half the parent's width and height, centred at the four quarter
            // points, in the order -x-y, +x-y, -x+y, +x+y.
            this.Nodes.Add(new QuadTreeNode<T>(QuadFactory.Create(1, this.QuadTreeNodeBounds.Centre.X - (this.QuadTreeNodeBounds.XDimHalf / 2.0D), this.QuadTreeNodeBounds.Centre.Y - (this.QuadTreeNodeBounds.YDimHalf / 2.0D), this.QuadTreeNodeBounds.XDimHalf, this.QuadTreeNodeBounds.YDimHalf)));
            this.Nodes.Add(new QuadTreeNode<T>(QuadFactory.Create(2, this.QuadTreeNodeBounds.Centre.X + (this.QuadTreeNodeBounds.XDimHalf / 2.0D), this.QuadTreeNodeBounds.Centre.Y - (this.QuadTreeNodeBounds.YDimHalf / 2.0D), this.QuadTreeNodeBounds.XDimHalf, this.QuadTreeNodeBounds.YDimHalf)));
            this.Nodes.Add(new QuadTreeNode<T>(QuadFactory.Create(3, this.QuadTreeNodeBounds.Centre.X - (this.QuadTreeNodeBounds.XDimHalf / 2.0D), this.QuadTreeNodeBounds.Centre.Y + (this.QuadTreeNodeBounds.YDimHalf / 2.0D), this.QuadTreeNodeBounds.XDimHalf, this.QuadTreeNodeBounds.YDimHalf)));
            this.Nodes.Add(new QuadTreeNode<T>(QuadFactory.Create(4, this.QuadTreeNodeBounds.Centre.X + (this.QuadTreeNodeBounds.XDimHalf / 2.0D), this.QuadTreeNodeBounds.Centre.Y + (this.QuadTreeNodeBounds.YDimHalf / 2.0D), this.QuadTreeNodeBounds.XDimHalf, this.QuadTreeNodeBounds.YDimHalf)));
        }
    }
}
