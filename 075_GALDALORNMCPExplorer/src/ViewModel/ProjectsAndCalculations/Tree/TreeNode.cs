/*
 * Provides the shared view-model behaviour for the nodes of the projects-and-calculations tree,
 * pairing each node with a model object in TreeObject and a child collection in Nodes. Searches
 * (FindNode, SelectedNode) walk the Nodes tree depth first, while GetAllCalculations and
 * GetAllDrawings walk the model's Functions instead. Updating and removing calculations change
 * both the model and the node collections; adding one creates only the node. Each of these raises
 * NodeChanged. Selection flows upward: setting IsSelected to true makes the node the owning
 * FunctionTree's SelectedNode, which raises the tree's selection event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Imaging;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public abstract class TreeNode : NotifyPropertyChangedBase
    {
        private string _title;
        private bool _isSelected;
        private System.Drawing.Icon _icon;
        private BitmapImage _image;

        public abstract void AddFunction(IMachineryFunction function);
        public abstract void AddDrawing(IDrawing drawing);
        public abstract void RemoveFunction(IMachineryFunction function);
        internal FunctionTree Tree { get; set; }
        /// <summary>
        /// Names of calculations whose nodes or light calculations could not be built; ScopeNode
        /// and MachineryFunctionNode fill it with the names from their whole subtree.
        /// </summary>
        public virtual List<string> FailedCalculations { get; set; } = new List<string>();

        public TreeNode(FunctionTree tree) 
        {
            this.Nodes = new ObservableCollection<TreeNode>();

            // Scope defaults to the model of the tree's first root node when that is an IScope,
            // and stays null otherwise. While a FunctionTree is still building its ScopeNode it
            // has no root yet; ScopeNode and CalculationNode assign Scope themselves after this.
            this.Tree = tree;
            if (tree != null)
                Scope = tree.Nodes?.FirstOrDefault()?.TreeObject as IScope;
        }

        public TreeNode(FunctionTree tree, TreeNode parent) : this(tree)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Gets the parent node of this node.
        /// </summary>
        public TreeNode Parent { get; internal set; }

        /// <summary>
        /// Gets the scope of this node. For Machine Functions and Calculations, this is the scope of the Parent node.
        /// </summary>
        public IScope Scope { get; set; }

        public virtual bool IsRoot
        {
            get
            {
                return false;
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                // Raises the change notification on every set, even when the value is unchanged.
                _title = value;
                OnPropertyChanged("Title", true);
            }
        }

        public ITreeObject TreeObject { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected", true);
                    // Only a change to true updates the tree, and Tree must be set by then;
                    // clearing IsSelected leaves FunctionTree.SelectedNode pointing at this node.
                    if (_isSelected == true)
                    {
                        this.Tree.SelectedNode = this;
                    }
                }
            }
        }

        public Icon Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                OnPropertyChanged("Icon", true);
            }
        }

        public BitmapImage Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                OnPropertyChanged("Image", true);
            }
        }

        public ObservableCollection<TreeNode> Nodes { get; set; }

        public TreeNode SelectedNode
        {
            get
            {
                // Looks below this node only: a directly selected child wins. Otherwise each
                // child's subtree is searched in order, and the first hit is returned, or null if
                // nothing is selected.
                var currentNode = this.Nodes.FirstOrDefault(n => n.IsSelected);
                if (currentNode == null)
                {
                    foreach (var node in Nodes)
                    {
                        currentNode = node.SelectedNode;
                        if (currentNode != null)
                        {
                            break;
                        }
                    }
                }
                return currentNode;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of the descendants (this node itself is not compared);
        /// returns the first node whose NodeId matches, or null.
        /// </summary>
        public TreeNode FindNode(System.Guid oid)
        {
            foreach (var n in Nodes)
            {
                if (n.NodeId == oid)
                {
                    return n;
                }
                var node = n.FindNode(oid);
                if(node != null)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the ID of this node.
        /// </summary>
        public virtual System.Guid NodeId { get; }

        /// <summary>
        /// Gets all drawings of this node or its children
        /// Note that only returns drawings of function nodes and scope node because i can only add drawings to function or scope nodes
        /// </summary>
        public virtual IList<IDrawing> GetAllDrawings()
        {
            // Reads drawings from the model, not from Nodes: the TreeObject's own drawings
            // followed by those of each function in Functions, recursively.
            return GetAllDrawings(this.TreeObject);
        }

        /// <summary>
        /// Gets all calculations of this node or its children
        /// </summary>
        public virtual IList<ICalculation> GetAllCalculations()
        {
            return GetAllCalculations(this.TreeObject);
        }

        /// <summary>
        /// Gets all calculations of this node or its children
        /// </summary>
        public virtual IList<ILightCalculation> GetAllLightCalculations(out IList<string> failedCalcs)
        {
            // Each calculation found in the model is wrapped in a light calculation obtained from
            // ServiceContainer and stamped with the tree's ScopeName and the calculation's Status.
            // A null result is skipped without being recorded. A thrown exception is logged and
            // the calculation's name goes into failedCalcs. Example: three calculations where the
            // second throws give two light calculations and one failed name.
            failedCalcs = new List<string>();
            var lcs = new List<ILightCalculation>();
            foreach(var calc in this.GetAllCalculations())
            {
                try
                {
                    var lc = ServiceContainer.Current.GetObject<ILightCalculation>(new object[] { calc });
                    if(lc != null)
                    {
                        lc.Calculation.ProjectName = Tree.ScopeName;
                        lc.Status = calc.Status;
                        lcs.Add(lc);
                    }
                }
                catch(Exception ex)
                {
                    new Logger().Error(typeof(TreeNode), $"Failed to get light calculation for calculation {calc.CalculationName}", ex);
                    failedCalcs.Add(calc.CalculationName);
                }
            }

            return lcs;
        }

        /// <summary>
        /// Raised with Add, Edit or Remove details by the calculation insert, update and remove
        /// methods below.
        /// </summary>
        public event NodeChangedEventHandler NodeChanged;

        /// <summary>
        /// Null Calculations or Functions count as empty. With recursive false only the object's
        /// own calculations are returned; otherwise those come first, followed by each function's
        /// calculations depth first.
        /// </summary>
        public static IList<ICalculation> GetAllCalculations(ITreeObject treeObject, bool recursive = true)
        {
            var calcs = new List<ICalculation>();
            if (treeObject != null)
            {
                calcs.AddRange(treeObject.Calculations ?? Enumerable.Empty<ICalculation>());

                if (recursive)
                {
                    foreach (var obj in treeObject.Functions ?? Enumerable.Empty<ITreeObject>())
                    {
                        calcs.AddRange(GetAllCalculations(obj, recursive));
                    }
                }
            }
            return calcs;
        }

        private IList<IDrawing> GetAllDrawings(ITreeObject treeObject)
        {
            var result = new List<IDrawing>();
            if (treeObject != null)
            {
                result.AddRange(treeObject.Drawings);
                foreach (var obj in treeObject.Functions)
                {
                    result.AddRange(GetAllDrawings(obj));
                }
            }
            return result;
        }

        public virtual void AddCalculation(ICalculation calculation)
        {
            // An index of -1 means append.
            this.InsertCalculationInternal(-1, calculation);
        }

        public virtual void InsertCalculation(int index, ICalculation calculation)
        {
            this.InsertCalculationInternal(index,calculation);
        }

        private void InsertCalculationInternal(int index, ICalculation calculation)
        {
            // A node whose model is missing or has no LightCalculations list accepts no
            // calculations.
            if (TreeObject == null || TreeObject.LightCalculations == null)
            {
                return;
            }
            if (Nodes == null)
            {
                Nodes = new ObservableCollection<TreeNode>();
            }

            // Duplicates are checked by calculation OID among the direct children only, so a
            // repeat call for the same calculation is a no-op.
            if (Nodes.Any(n => (n as CalculationNode)?.LightCalculation?.Calculation?.OID == calculation.OID))
            {
                return;
            }

            // The light calculation already held by the model is reused; only if none matches is a
            // new one requested from ServiceContainer. The model itself is not changed here.
            var lightCalc = TreeObject.LightCalculations?.FirstOrDefault(lc => lc.Calculation.OID == calculation.OID) ?? ServiceContainer.Current.GetObject<ILightCalculation>(new object[] { calculation });

            if (lightCalc != null)
            {
                lightCalc.Calculation.ProjectName = Tree.ScopeName;
                lightCalc.Status = calculation.Status;
                var node = new CalculationNode(lightCalc, this.Tree, this);
                // Out-of-range indexes append: with 3 children, index 5 or -1 adds at position 3,
                // while index 1 inserts before the current second child.
                if (index < 0 || index >= this.Nodes.Count)
                    this.Nodes.Add(node);
                else
                    this.Nodes.Insert(index, node);

                // Raised only when a node was actually created.
                NodeChanged?.Invoke(new NodeChangedEventArgs() { NewNode = node, NodeChangedType = NodeChangedType.Add });
            }
        }

        public void UpdateCalculation(ICalculation calculation)
        {
            // The search covers descendants only, and a match that is not a CalculationNode is
            // ignored.
            var node = this.FindNode(calculation.OID);
            if (node != null)
            {
                var calcNode = node as CalculationNode;
                if (calcNode != null)
                {
                    calcNode.Title = calculation.CalculationName;

                    // Only this node's own TreeObject.Calculations is searched for the model copy.
                    // When that copy is the same instance as the argument, there is nothing to
                    // copy.
                    var calc = this.TreeObject?.Calculations?.FirstOrDefault(c => c.OID == calculation.OID);
                    if (calc != null && calc != calculation)
                    {
                        calc.CalculationName = calculation.CalculationName;
                        calc.Description = calculation.Description;
                        calc.ProductName = calculation.ProductName;
                        calc.Status = calculation.Status;
                        calc.Comments = calculation.Comments;
                        calc.RuleEdition = calculation.RuleEdition;
                        calc.LastModified = calculation.LastModified;
                        calc.History = calculation.History;
                    }

                    // Raised for every matching CalculationNode, whether or not a model copy was
                    // updated.
                    NodeChanged?.Invoke(new NodeChangedEventArgs() { NodeChangedType = NodeChangedType.Edit, OldNode = calcNode, Calculation = calculation });
                }
            }
        }

        public virtual void RemoveCalculation(ICalculation calculation)
        {
           if (calculation == null)
                return;
           
            // Matches only nodes whose runtime type is exactly CalculationNode, so a function node
            // with the same OID cannot be removed this way.
            var node = this.FindNode(typeof(CalculationNode), calculation.OID);
            if (node != null)
            {
                var parentNode = node.Parent;

                // Without a parent model holding calculations, nothing is removed or raised.
                if (parentNode == null || parentNode.TreeObject == null || parentNode.TreeObject.Calculations == null)
                    return;


                // copy calculation to DeletedItem folder which is on disk (beside the project files and under the project folder)
                // It has to be done here because the ScopeNode still has a reference to its project folder.
                Util.RescueDeletedCalculationToRecycleFolder(this.Scope?.ParentProject?.Folder, calculation);

                // The model entry is deleted before the node is taken out. NodeChanged is then
                // raised on the parent node and afterwards on this node.
                parentNode.TreeObject.DeleteComponent(calculation.OID);
                parentNode.Nodes.Remove(node);

                parentNode.NodeChanged?.Invoke(new NodeChangedEventArgs { NodeChangedType = NodeChangedType.Remove, OldNode = node });
                NodeChanged?.Invoke(new NodeChangedEventArgs { NodeChangedType = NodeChangedType.Remove, OldNode = node });
            }
        }

        public void MoveFunction(IMachineryFunction function, TreeNode newnode)
        {
            // Only a direct child can be moved; if the function is not found here, or either
            // argument is null, nothing changes.
            TreeNode node = this.Nodes.FirstOrDefault(n => n.TreeObject == function);
            if (function != null && newnode != null && node != null)
            {
                // The model and the node collections are moved together, and Parent is repointed
                // so later removals through the parent reach the new owner. newnode must have a
                // TreeObject.
                this.TreeObject.RemoveComponent(function.OID);
                this.Nodes.Remove(node);

                newnode.TreeObject.AddComponent(function);
                newnode.Nodes.Add(node);
                node.Parent = newnode;
            }
        }

        public virtual void RemoveDrawing(IDrawing drawing)
        {
            // Does nothing when this node has no model object.
            this.TreeObject?.DeleteDrawing(drawing);
        }

        public virtual void RemoveAll()
        {
            if (this.Nodes == null || this.Nodes.Count == 0)
                return;

            // Walks backwards because RemoveCalculation and RemoveFunction can take children out
            // of Nodes while the loop runs.
            for (int i = this.Nodes.Count - 1; i >= 0; i--)
            {
                var node = this.Nodes[i];

                if (node.TreeObject != null)
                {
                    // Each child's drawings are handed to this node's RemoveDrawing before the
                    // child itself is removed.
                    foreach (var drawing in node.TreeObject?.Drawings)
                    {
                        RemoveDrawing(drawing);
                    }
                }

                // Calculation children go through RemoveCalculation, which rescues them to the
                // recycle folder; every other child is treated as a machinery function.
                if(node is CalculationNode calcNode)
                    RemoveCalculation(calcNode.LightCalculation.Calculation);
                else
                    RemoveFunction(node.TreeObject as IMachineryFunction);
            }
        }

        private TreeNode FindNode(Type nodeType, System.Guid oid)
        {
            foreach (var n in this.Nodes)
            {
                // Compares the exact runtime type, so subclasses of nodeType do not match.
                if (n.GetType() == nodeType && n.NodeId == oid)
                {
                    return n;
                }
                var node = n.FindNode(nodeType, oid);
                if (node != null)
                    return node;
            }
            return null;
        }
    }
}
