/*
 * Represents one calculation as a leaf of the projects-and-calculations tree, wrapping an
 * ILightCalculation rather than a model tree object. Its id, icon and title are captured once at
 * construction. Every add and remove operation is overridden to do nothing, and every collect
 * operation returns an empty list, so a calculation node never gains children.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public class CalculationNode : TreeNode
    {
        Guid _calcId;
        ILightCalculation _lightCalculation;

        public CalculationNode(ILightCalculation lightCalc, FunctionTree tree, TreeNode parent) : base(tree, parent)
        {
            // TreeObject stays null; the NodeId override below supplies the identity that searches
            // such as FindNode compare.
            TreeObject = null;
            Scope = parent.Scope; // the parent is the Scope node. It must be here already.
            _lightCalculation = lightCalc;
            // The OID is copied once here, so NodeId returns this captured value from then on.
            _calcId = _lightCalculation.Calculation.OID;
            // Util.FixCalculationIcon runs before Icon is read, so the node takes the icon as it
            // is after that call.
            Util.FixCalculationIcon(_lightCalculation);
            Icon = _lightCalculation.Icon;
            Title = _lightCalculation.Calculation.CalculationName;
        }

        public ILightCalculation LightCalculation
        {
            get
            {
                return _lightCalculation;
            }
        }

        public override Guid NodeId
        {
            get
            {
                return _calcId;
            }
        }

        public override void AddCalculation(ICalculation calculation)
        {
            // Do nothing
        }

        public override void AddDrawing(IDrawing drawing)
        {
            // Do nothing
        }

        public override void AddFunction(IMachineryFunction function)
        {
            // Do nothing
        }

        public override IList<ILightCalculation> GetAllLightCalculations(out IList<string> errorCalcs)
        {
            errorCalcs = new List<string>();
            return new List<ILightCalculation>();
        }

        public override IList<ICalculation> GetAllCalculations()
        {
            return new List<ICalculation>();
        }

        public override IList<IDrawing> GetAllDrawings()
        {
            return new List<IDrawing>();
        }

        public override void RemoveCalculation(ICalculation calculation)
        {
            // Do nothing
        }

        public override void RemoveDrawing(IDrawing drawing)
        {
            // Do nothing
        }

        public override void RemoveFunction(IMachineryFunction function)
        {
            // Do nothing
        }
    }
}
