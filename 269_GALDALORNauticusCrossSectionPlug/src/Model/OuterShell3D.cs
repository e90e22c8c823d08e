using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// Plate panel built from OuterShell parameter sets; both constructors set the same outside
    /// direction and plate function type.
    /// </summary>
    public sealed class OuterShell3D : GeneralParameterPanel3D
    {
        [XmlIgnore]
        public List<OuterShell> OuterShellParameters => Parameters.OfType<OuterShell>().ToList();

        public OuterShell3D()
        {
            // Outside is the +Y direction.
            Outside = new OBBEBEX.One.Geometry.Vector3D(0, 1, 0);
            FunctionType = EnumSurfaceFunctionType.Plate;
            Surface.FunctionType = EnumSurfaceFunctionType.Plate;
        }

        public OuterShell3D(CompositeConcept parent, string name) : base(parent, name)
        {
            Outside = new OBBEBEX.One.Geometry.Vector3D(0, 1, 0);
            FunctionType = EnumSurfaceFunctionType.Plate;
            Surface.FunctionType = EnumSurfaceFunctionType.Plate;
        }

        /// <summary>
        /// Records the creation as an undoable action together with a CreateOuterShell script line.
        /// Only the first parameter set is scripted, and DeckOverstand and CreateSeparateDeckPanel
        /// are not part of the script. When the parent is not a StructuralPartModel, nothing is
        /// recorded.
        /// </summary>
        public override void CreateNewInstanceUndoRedoAction()
        {
            if (ParentPart is not StructuralPartModel parent)
                return;

            // The index given is the last surface of the cross-section part, so this runs after
            // the surface has been added.
            GetUndoRedoService().AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(parent, parent.StructuralObjects[0], this, CrossSectionPart.Surfaces.Count - 1,
                ScriptableName,
                ScriptableName + " = CreateOuterShell(" + CrossSectionPart.ScriptableName + ", " + "\"" + Name + "\"" + ", " +
                OuterShellParameters[0].BilgeRadius.GetExpressionScript() + ", " +
                OuterShellParameters[0].DeckCamber.GetExpressionScript() + ", " +
                OuterShellParameters[0].DeckCamberKnuckle.GetExpressionScript() + ", " +
                OuterShellParameters[0].DeckCornerRadius.GetExpressionScript() + ", " +
                OuterShellParameters[0].RiseOfFloor.GetExpressionScript() + ", " +
                OuterShellParameters[0].RiseOfFloorKnuckle.GetExpressionScript() + ");", null));
        }

        /// <summary>
        /// Returns the UVNode that is to be used to snap to when creating a new strength deck in aft, if this outer shell has a valid uv surface with a curved aft end.
        /// The preferred snap node is the last control point if this control point is located on the edge between the starboard side and 
        /// bottom of the outer shell, and the last segment radius is larger than zero, resulting in an aft edge with the form of a quarter circle.
        /// If ths control point is not located on the edge mentioned above before (e.g. the control point is located on the starboard side), the 
        /// snap node will be the center of the radius of the quarter circe in the aft part of the edge between the starboard side and bottom of the outer shell.
        /// </summary>
        /// <returns></returns>
        internal UVNode GetStrengthDeckSnapNodeAft()
        {
            if (ParentPart is not CrossSectionPart crossSectionPart)
                return null;

            var firstGeneralPanel = GeneralPanels.FirstOrDefault();
            var lastUVNode = firstGeneralPanel?.UVNodes.LastOrDefault();
            if(lastUVNode == null)
                return null;

            // Half the hull breadth is the Y position of the side; for example, a 32 m breadth
            // gives 16 m.
            var breadthValue = crossSectionPart.HullBreadth.ValueInMeter/2;
            // The last node is used when it lies inside the half-breadth and the last segment has
            // a positive radius. A missing segment yields null, and the comparison is then false.
            if (lastUVNode.CurvePoint.Y < breadthValue &&
                firstGeneralPanel.UVSegments.LastOrDefault()?.Radius.ValueInMeter > 0)
                return lastUVNode;

            var depthValue = crossSectionPart.HullDepth.ValueInMeter;
            // Otherwise, this takes the first node within Snap1D of the corner at (half-breadth,
            // hull depth); the result is null if there is none.
            return firstGeneralPanel.UVNodes.FirstOrDefault(n =>
                System.Math.Abs(n.CurvePoint.Y - breadthValue) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D &&
                System.Math.Abs(n.CurvePoint.Z - depthValue) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D);
        }

        /// <summary>
        /// Returns the UVNode that is to be used to snap to when creating a new strength deck in aft, if this outer shell has a valid uv surface with a curved aft end.
        /// The preferred snap node is the last control point if this control point is located on the edge between the starboard side and 
        /// deck, and the last segment radius is larger than zero, resulting in an aft edge with the form of a quarter circle.
        /// If ths control point is not located on the edge mentioned above before (e.g. the control point is located on the port side), the 
        /// snap node will be the center of the radius of the quarter circe in the aft part of the edge between the port side and deck of the outer shell.
        /// </summary>
        /// <returns></returns>
        internal static UVNode GetTopDeckSnapNodeAftOnStarboardSide(GeneralPanel3DBase outerShell)
        {
            if (outerShell.ParentPart is not CrossSectionPart crossSectionPart)
                return null;

            var firstGeneralPanel = outerShell.GeneralPanels.FirstOrDefault();
            var lastUVNode = firstGeneralPanel?.UVNodes.LastOrDefault();
            if (lastUVNode == null)
                return null;

            // This mirrors the aft search on the negative-Y side, at -HullBreadth/2, with the
            // comparison reversed.
            var breadthValue = -crossSectionPart.HullBreadth.ValueInMeter / 2;
            if (lastUVNode.CurvePoint.Y > breadthValue &&
                firstGeneralPanel.UVSegments.LastOrDefault()?.Radius.ValueInMeter > 0)
                return lastUVNode;

            var depthValue = crossSectionPart.HullDepth.ValueInMeter;
            // Uses the fallback corner at (-half-breadth, hull depth), within Snap1D.
            return firstGeneralPanel.UVNodes.FirstOrDefault(n =>
                System.Math.Abs(n.CurvePoint.Y - breadthValue) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D &&
                System.Math.Abs(n.CurvePoint.Z - depthValue) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D);
        }

        /// <summary>
        /// Each source parameter gets a new OuterShell set on the target panel; CopyFrom ignores
        /// any parameter that is not an OuterShell. The mapping, when one is given, links each
        /// source parameter to its copy.
        /// </summary>
        protected override void CreateParametersCopiesTo(GeneralPanel3DBase panelToCopyTo, TransformationInfo transInfo = null, GALDALOR.Commons.Plugin.Interfaces.ICopyMappings mapping = null)
        {
            foreach (CrossSectionParameterBase parameter in Parameters)
            {
                var newParameter = panelToCopyTo.CreateParameterSet<OuterShell>();
                newParameter.CopyFrom(parameter, transInfo, mapping);
                mapping?.AddNewMapping<CrossSectionParameterBase>(parameter, newParameter);
            }
        }
    }
}
