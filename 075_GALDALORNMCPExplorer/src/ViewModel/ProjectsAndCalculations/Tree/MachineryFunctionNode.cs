/*
 * Builds the tree node for one machinery function and, recursively, nodes for its calculations and
 * sub-functions. Calculation children are added first, then one child per sub-function. Names of
 * calculations that could not be turned into nodes are gathered from the whole subtree into
 * FailedCalculations. Adding a drawing or removing a function changes the underlying
 * IMachineryFunction; removing a function also rescues its calculations to the recycle folder
 * before the component disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public class MachineryFunctionNode : TreeNode
    {
        public MachineryFunctionNode(IMachineryFunction machineryFunction, FunctionTree tree, TreeNode parent) : base(tree, parent)
        {
            MachineryFunction = machineryFunction;
            TreeObject = machineryFunction;
            // A short name prefixes the display name with a space: "P1" and "Pump" give "P1 Pump",
            // while an empty short name gives just "Pump".
            this.Title = (string.IsNullOrEmpty(MachineryFunction.ShortName) ? "" : MachineryFunction.ShortName + " ") + MachineryFunction.DisplayName;

            FailedCalculations = AddNodes(machineryFunction?.LightCalculations);

            foreach (var function in machineryFunction.Functions)
            {
                var node = new MachineryFunctionNode(function, tree, this);
                this.Nodes.Add(node);
                // Each child's failures are merged upward, so this list covers every level below
                // this node.
                FailedCalculations.AddRange(node.FailedCalculations);
            }


            try
            {
                // An icon lookup that throws is logged and leaves Icon unset rather than stopping
                // the tree from being built.
                Icon = Util.GetImage(machineryFunction.IconKey);
            }
            catch (Exception ex)
            {
                new Logger().Error(typeof(MachineryFunctionNode), $"Failed to get icon for machinery function {machineryFunction.DisplayName}.", ex);
            }

            OnPropertyChanged("Nodes", true);
            OnPropertyChanged("Image", true);
        }

        public IMachineryFunction MachineryFunction { get; set; }

        public override Guid NodeId
        {
            get
            {
                // Falls back to Guid.Empty when there is no model object.
                if (TreeObject != null)
                {
                    return TreeObject.OID;
                }
                return new Guid();
            }
        }

        public override void AddFunction(IMachineryFunction function)
        {
            // Only a child node is created; the function is not added to the model here.
            this.Nodes.Add(new MachineryFunctionNode(function, this.Tree, this));
        }

        public override void AddDrawing(IDrawing drawing)
        {
            MachineryFunction.AddAttachment(drawing);
        }

        public override void RemoveFunction(IMachineryFunction function)
        {
            // Calculations of the function and all its sub-functions are collected before
            // RemoveComponent, while they can still be reached, and copied to the recycle folder
            // under ScopeName.
            var calcs = GetAllCalculations(function);
            Util.RescueDeletedCalculationsToRecycleFolder(this.Tree.ScopeName, calcs);
            MachineryFunction.RemoveComponent(function.OID);
            // If no child node holds this function, nothing is removed from Nodes.
            this.Nodes.Remove(Nodes.FirstOrDefault(n => n.TreeObject == function));
        }

        List<string> AddNodes(IList<ILightCalculation> lightCalculations)
        {
            var errorCalculations = new List<string>();
            if (lightCalculations != null)
            {
                foreach (var c in lightCalculations)
                {
                    var calcName = string.Empty;
                    try
                    {
                        // The name is read before the node is built, so a failure in the
                        // CalculationNode constructor can be logged and reported by name; if
                        // reading the name itself throws, an empty string is recorded.
                        calcName = c.Name;
                        this.Nodes.Add(new CalculationNode(c, this.Tree, this));
                    }
                    catch (Exception ex)
                    {
                        new Logger().Error(typeof(MachineryFunctionNode), $"Failed to add calculation {calcName} to machinery function node.", ex);
                        errorCalculations.Add(calcName);
                    }
                }
            }


            return errorCalculations;
        }
    }
}
