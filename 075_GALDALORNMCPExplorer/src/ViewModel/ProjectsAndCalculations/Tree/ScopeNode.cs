/*
 * Builds the root node of the tree for one scope, the only node type here whose IsRoot is true.
 * Its constructor adds a CalculationNode for each of the scope's own calculations, then a
 * MachineryFunctionNode for each function, which builds its own subtree. Failures from all levels
 * end up in FailedCalculations. Drawings and function removals act on the IScope model, and
 * removal rescues calculations to the recycle folder first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public partial class ScopeNode : TreeNode
    {
        /// <summary>
        /// No parent is passed, so Parent stays null for the root.
        /// </summary>
        public ScopeNode(IScope scope, FunctionTree tree, bool refreshed = true) : base(tree)
        {
            this.Scope = scope;
            this.TreeObject = scope;
            // Title is empty when the scope or its parent project is not set.
            this.Title = Scope?.ParentProject == null ? string.Empty : Scope.ParentProject.Folder;

            var calculations = scope.LightCalculations;
            if (scope != null && calculations != null)
            {
                foreach (var c in calculations)
                {
                    // A calculation whose node cannot be built is logged and its name recorded,
                    // and the loop carries on with the rest.
                    var calcName = string.Empty;
                    try
                    {
                        calcName = c.Name;
                        this.Nodes.Add(new CalculationNode(c, tree, this));
                    }
                    catch (Exception ex)
                    {
                        new Logger().Error(typeof(ScopeNode), $"Failed to add calculation {calcName} to scope node.", ex);
                        FailedCalculations.Add(calcName);
                    }
                }
            }

            var functions = scope.Functions;
            if (scope != null && functions != null)
            {
                foreach (var m in functions)
                {
                    var node = new MachineryFunctionNode(m, tree, this);
                    this.Nodes.Add(node);
                    // Merges each function subtree's failures, so the root lists every calculation
                    // that failed anywhere.
                    FailedCalculations.AddRange(node.FailedCalculations);
                }
            }

            // Takes the icon registered under the key DefaultProject, or null when Util.Images has
            // none.
            this.Icon = Util.Images.FirstOrDefault(i => i.Key == "DefaultProject")?.Icon;
            OnPropertyChanged("Nodes", true);
            OnPropertyChanged("Image", true);
        }

        public override Guid NodeId
        {
            get
            {
                // Falls back to Guid.Empty when there is no model object.
                return TreeObject != null ? TreeObject.OID : new Guid();
            }
        }

        public override bool IsRoot
        {
            get
            {
                return true;
            }
        }

        public override void AddFunction(IMachineryFunction function)
        {
            // Only the node is created; the model is not changed here.
            this.Nodes.Add(new MachineryFunctionNode(function, this.Tree, this));
        }

        public override void AddDrawing(IDrawing drawing)
        {
            Scope.AddAttachment(drawing);
        }

        public override void RemoveFunction(IMachineryFunction function)
        {
            // As in MachineryFunctionNode: the calculations are rescued before the function is removed.
            var calcs = GetAllCalculations(function);
            Util.RescueDeletedCalculationsToRecycleFolder(this.Tree.ScopeName, calcs);
            Scope.RemoveComponent(function.OID);
            this.Nodes.Remove(Nodes.FirstOrDefault(n => n.TreeObject == function));
        }
    }
}
