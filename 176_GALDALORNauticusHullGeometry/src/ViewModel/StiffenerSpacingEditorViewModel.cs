using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.HullGeometry.ViewModel
{
    /// <summary>
    /// Holds the distance of the first selected stiffener from the panel start and the spacing
    /// between the following ones; ModifySpacings places the stiffeners, sorted along the panel,
    /// at these distances.
    /// </summary>
    public class StiffenerSpacingEditorViewModel
    {
        private readonly List<Stiffener> _stiffeners;

        public StiffenerSpacingEditorViewModel(List<Stiffener> stiffeners)
        {
            _stiffeners = stiffeners.OrderBy(DistanceFromPanelStartInMillimeter).ToList();
            // The entries start at the present distance of the first stiffener and its spacing to
            // the second.
            double first = _stiffeners.Count > 0 ? DistanceFromPanelStartInMillimeter(_stiffeners[0]) : 0;
            double second = _stiffeners.Count > 1 ? DistanceFromPanelStartInMillimeter(_stiffeners[1]) : first;
            DistanceToPreviousNode = new LengthParameter(first / 1000);
            SpacingBetween = new LengthParameter((second - first) / 1000);
        }

        public LengthParameter DistanceToPreviousNode { get; }

        public LengthParameter SpacingBetween { get; }

        public void ModifySpacings()
        {
            CreateStiffenerHelper.ModifySpacings(_stiffeners, DistanceToPreviousNode, SpacingBetween,
                EnumDistRef.DISTCURVE, EnumDistRefDirection.Forward, null);
        }

        private static double DistanceFromPanelStartInMillimeter(Stiffener stiffener)
        {
            return (stiffener.Path as PathPositions)?.StartPosition.DistanceFromPanelStartInMillimeter ?? 0;
        }

        /// <summary>
        /// The distance in metres of a UV node from the start of the panel, along the panel's girth (the arc length of
        /// the panel's general panel curve at the node), where longitudinal stiffeners are placed; -1 without a curve.
        /// </summary>
        public static double GetDistanceOfUVNodeFromPanelStart(GALDALOR.Commons.SurfaceConcepts.UVNode node, Panel panel, StiffenerType type)
        {
            var generalPanel = GALDALOR.Commons.SurfaceConcepts.Helpers.IPanelExtensions.GetSurfaceConceptsOnPanel(panel)
                .OfType<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>().FirstOrDefault()?.GeneralPanels.FirstOrDefault();
            if (generalPanel == null || node.CurvePoint == null)
                return -1.0;
            return generalPanel.GetArcLengthAtPoint(node.CurvePoint.Point3D);
        }
    }
}
