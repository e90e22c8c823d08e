/*
 * Event data that carries a tree node and an X/Y position, all three settable after construction.
 * Constructors that omit the node or the position leave them null and 0, so a handler can't tell
 * an explicit (0,0) from no position given.
 */
namespace GALDALOR.BRIX.Workflow.Win
{
    using System;
    using System.Windows.Forms;

    public class NavigatorTreeViewEventArgs : EventArgs
    {
        private TreeNode _node;
        private int _x;
        private int _y;

        public NavigatorTreeViewEventArgs()
        {
            this._node = null;
            this._x = 0;
            this._y = 0;
        }

        public NavigatorTreeViewEventArgs(TreeNode node)
        {
            this._node = node;
            this._x = 0;
            this._y = 0;
        }

        /// <summary>
        /// XPos and YPos are stored as given, with no range check, and nothing here ties them to
        /// the node's bounds.
        /// </summary>
        public NavigatorTreeViewEventArgs(TreeNode node, int XPos, int YPos)
        {
            this._node = node;
            this._x = XPos;
            this._y = YPos;
        }

        public TreeNode Node
        {
            get
            {
                return this._node;
            }
            set
            {
                this._node = value;
            }
        }

        public int X
        {
            get
            {
                return this._x;
            }
            set
            {
                this._x = value;
            }
        }

        public int Y
        {
            get
            {
                return this._y;
            }
            set
            {
                this._y = value;
            }
        }
    }
}
