/*
 * Holds the root of the projects-and-calculations tree for one scope and tracks which node is
 * selected. The constructor builds a single ScopeNode, which recursively builds the function and
 * calculation nodes. It also records the project folder as ScopeName, which nodes later use. Nodes
 * report selection by setting SelectedNode, which raises TreeNodeSelectionChanged with the new and
 * previous node.
 */
using System.Collections.ObjectModel;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public class FunctionTree: NotifyPropertyChangedBase
    {
        TreeNode _selectedNode;

        public FunctionTree(IScope scope, bool refreshed = true)
        {
            // With a null scope the tree is left empty and Nodes stays null.
            if (scope == null)
                return;

            this.Nodes = new ObservableCollection<TreeNode>();
            // IsSelected is set inside the constructor, before any handler can be attached, so
            // that selection event reaches no one; SelectedNode still ends up pointing at the
            // root.
            var node = new ScopeNode(scope, this, refreshed) { IsSelected = true };
            this.Nodes.Add(node);

            this.ScopeName = scope.ParentProject?.Folder;

            OnPropertyChanged("Nodes", true);
            OnPropertyChanged("ScopeName", true);
        }

        public TreeNode SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                // The event fires only on a real change, carrying the new node and the one it
                // replaces.
                if(_selectedNode != value)
                {
                    var oldNode = _selectedNode;
                    _selectedNode = value;

                    TreeNodeSelectionChanged?.Invoke(this, new TreeNodeSelectionChangedEventArgs(_selectedNode, oldNode));
                }
            }
        }

        public TreeNode FindNode(System.Guid oid)
        {
            foreach (var n in Nodes)
            {
                if (n.NodeId == oid)
                {
                    return n;
                }
                var node = n.FindNode(oid);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        public string ScopeName { get; set; }
        public ObservableCollection<TreeNode> Nodes { get; set; }

        public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;
    }
}
