/*
 * Stores items in a tree of nested axis-aligned boxes and answers box queries. OctTree creates the
 * root node and calls Insert per item, passing a flag that starts true and a shared list that gets
 * every stored item. Insert splits a leaf into eight half-size children the first time it holds an
 * item, if the children would not be too small. It then passes the item to the first child that
 * fully contains its box. The item stays at the deepest node reached. Query walks down only
 * through nodes whose bounds the search box contains or overlaps.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using System.Collections.Generic;

    /// <summary>
    /// OctTree node for handling virtual boxes in three dimensions
    /// </summary>
    public class OctTreeNode<T>
        where T : IOctIndex
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OctTreeNode{T}"/> class.
        /// </summary>
        public OctTreeNode(IBound bounds)
        {
            // The node number is taken from the centre point's Id, so children get the numbers 1
            // to 8 passed to OctFactory.Create in CreateOctTreePartition.
            this.OctTreeNodeNumber = bounds.Centre.Id;
            this.OctTreeNodeBounds = bounds;
            this.Nodes = new List<OctTreeNode<T>>(8);
            this.Contents = new List<T>();
        }


        /// <summary>
        /// Gets the OctTree nodes.
        /// </summary>
        public List<OctTreeNode<T>> Nodes { get; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        public List<T> Contents { get; }

        /// <summary>
        /// Gets the node number.
        /// </summary>
        public int OctTreeNodeNumber { get; }

        /// <summary>
        /// Gets the node content box.
        /// </summary>
        public IBound OctTreeNodeBounds { get; }

        /// <summary>
        /// Inserts the specified item to add.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="minimumArea">The minimum area in which to split a box.</param>
        /// <param name="onTheWayDown">Are we recursing down the OctTree.</param>
        /// <param name="totalContents">All contents in all OctTree Nodes.</param>
        public bool Insert(T item, double minimumArea, ref bool onTheWayDown, List<T> totalContents)
        {
            // If the Oct does not contain our point, just exit.
            if (this.OctTreeNodeBounds.Contains(item.Box))
            {
                // If we have no children, split!
                if (!(this.Nodes.Count > 0))
                {
                    // The split is tried only while the node has no children. When the volume
                    // check refuses it, the node stays a leaf and keeps the item itself.
                    this.CreateOctTreePartition(minimumArea);
                }

                // If we have children, recurse!
                if (this.Nodes.Count == 8)
                {
                    // Children are tried in the order they were added, so an item whose box fits
                    // in more than one child goes to the first one.
                    foreach (var childNode in this.Nodes)
                    {
                        if (childNode.OctTreeNodeBounds.Contains(item.Box))
                        {
                            // Returning here stops this node from adding the item, because the
                            // child or a deeper node has already stored it.
                            return childNode.Insert(item, minimumArea, ref onTheWayDown, totalContents);
                        }
                    }
                }
            }

            // This is going to happen a lot!
            if (onTheWayDown)
            {
                // Reached when this node does not contain the item, has no children, or has no
                // child that contains it. The root therefore also keeps items lying outside its
                // bounds. Inserting the same item twice stores it twice.
                this.Contents.Add(item);
                totalContents.Add(item);
                // Clearing the shared flag makes sure that only the deepest node reached adds the
                // item to its own list and to totalContents.
                onTheWayDown = false;
            }

            return false;
        }

        /// <summary>
        /// Returns an empty list when the search box neither contains nor overlaps this node, and
        /// skips the whole subtree. Oct.Intersects uses strict comparisons, so boxes that only
        /// touch count as not overlapping.
        /// </summary>
        public List<T> Query(IBound queryBox)
        {
            var values = new List<T>();

            // Search Box contains the entire partition.
            if (queryBox.Contains(this.OctTreeNodeBounds))
            {
                // If the query covers this node, the items lying within its bounds are returned
                // without further testing.
                values.AddRange(this.SearchBoxContainsPartition(queryBox));
            }
            else if (this.OctTreeNodeBounds.Intersects(queryBox))
            {
                // Search Box intersects the Oct.
                values.AddRange(this.PartitionContainsOrIntersectsSearchBox(queryBox));
            }

            return values;
        }

        private List<T> SearchBoxContainsPartition(IBound queryBox)
        {
            var values = new List<T>();

            if (this.Contents.Count > 0)
            {
                foreach (var octIndex in this.Contents)
                {
                    // An item kept here because no child could hold it may stick out past the
                    // node's bounds. It is still returned if the search box contains it.
                    if (this.OctTreeNodeBounds.Contains(octIndex.Box) || queryBox.Contains(octIndex.Box))
                    {
                        values.Add(octIndex);
                    }
                }
            }

            values.AddRange(this.ContinueDownTheTree(queryBox));

            return values;
        }

        private List<T> PartitionContainsOrIntersectsSearchBox(IBound queryBox)
        {
            var values = new List<T>();

            if (this.Contents.Count > 0)
            {
                foreach (var octIndex in this.Contents)
                {
                    // With only partial overlap, an item is returned only when the search box
                    // fully contains it. Items that merely overlap the search box are left out.
                    if (queryBox.Contains(octIndex.Box))
                    {
                        values.Add(octIndex);
                    }
                }
            }

            values.AddRange(this.ContinueDownTheTree(queryBox));

            return values;
        }

        private List<T> ContinueDownTheTree(IBound queryBox)
        {
            var values = new List<T>();

            if (this.Nodes.Count > 0)
            {
                foreach (var node in this.Nodes)
                {
                    // Each child runs its own contain or overlap test against the search box, so
                    // children outside the box add nothing.
                    values.AddRange(node.Query(queryBox));
                }
            }

            return values;
        }

        private void CreateOctTreePartition(double minimumVolume)
        {
            // The product of the half sizes is one eighth of the box's volume, which is the volume
            // a child would have. For a 4 by 4 by 4 box it is 2*2*2 = 8, the volume of one 2 by 2
            // by 2 child.
            var volume = this.OctTreeNodeBounds.XDimHalf * this.OctTreeNodeBounds.YDimHalf * this.OctTreeNodeBounds.ZDimHalf;
            // With this check, minimumVolume is the smallest child volume that still allows a
            // split.
            if (volume < minimumVolume)
            {
                return;
            }

            // Each child centre is moved by a quarter of the parent's size, and its full size is
            // the parent's half size. Oct halves that size again. For a parent centred at 0 with
            // size 4, the children are centred at -1 and +1 with size 2. Together they cover -2 to
            // 2 with no gap.
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(1, this.OctTreeNodeBounds.Centre.X - (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y - (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z - (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            // The eight children are added with x changing fastest, then y, then z. Child 1 sits
            // in the lowest corner and child 8 in the highest.
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(2, this.OctTreeNodeBounds.Centre.X + (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y - (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z - (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(3, this.OctTreeNodeBounds.Centre.X - (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y + (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z - (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(4, this.OctTreeNodeBounds.Centre.X + (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y + (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z - (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(5, this.OctTreeNodeBounds.Centre.X - (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y - (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z + (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(6, this.OctTreeNodeBounds.Centre.X + (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y - (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z + (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(7, this.OctTreeNodeBounds.Centre.X - (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y + (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z + (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
            this.Nodes.Add(new OctTreeNode<T>(OctFactory.Create(8, this.OctTreeNodeBounds.Centre.X + (this.OctTreeNodeBounds.XDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Y + (this.OctTreeNodeBounds.YDimHalf / 2.0D), this.OctTreeNodeBounds.Centre.Z + (this.OctTreeNodeBounds.ZDimHalf / 2.0D), this.OctTreeNodeBounds.XDimHalf, this.OctTreeNodeBounds.YDimHalf, this.OctTreeNodeBounds.ZDimHalf)));
        }
    }
}
