/*
 * Adds a command that covers a panel with a plate strake. GetPanel finds the panel from a single
 * selected plate or a single selected segment. The entry is shown only outside transverse
 * bulkheads and the global model, and is enabled only while the panel is not already covered by
 * plates.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class CoverPanelWithPlateCommand : ContextCommandBase
    {
		public override string DisplayTitle
		{
			get { return "Cover panel with plate"; }
		}

        public override bool IsVisible(ContextMenuContext context)
        {
            return GetPanel(context) != null && !context.IsTransverseBulkhead && !context.IsGlobalModel;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            var panel = GetPanel(context);
            return panel != null && !panel.IsCoveredByPlates();
        }

		public override void Execute(ContextMenuContext context, RoutedEventArgs args)
		{
            var panel = GetPanel(context);
			// The strake is added only when the panel belongs to a CrossSectionPart; otherwise the
			// click does nothing.
			if (panel?.StructuralPart is CrossSectionPart)
			{
                // The thickness is the default plate thickness in millimetres divided by 1000,
                // measured from the panel start with the material centred.
                StructuralModelCommands.AddPlateStrakeCommand(panel, EnumDistRef.DistanceFromPanelStart, new LengthParameter(), new LengthParameter(Plate.DefaultThicknessInMiilimeter / 1000), EnumMaterialSides2D.Centre, -1, 1);
			}
		}

        private static Panel GetPanel(ContextMenuContext context)
        {
            // A plate selection walks up from plate to group to panel, and any missing link yields
            // null.
            if (context.IsSinglePlateSelected)
            {
                return context.SelectedPlate?.Plate?.Plate?.ParentGroup?.ParentPanel;
            }
            // A segment selection goes through the segment's 3D parent panel to the matching
            // scantlings panel.
            if (context.IsSingleSegmentSelected)
            {
                var uvSegment = context.SelectedSegment;
                if (uvSegment == null) return null;
                var parentPanel3D = uvSegment.ParentPanel3D;
                if (parentPanel3D == null) return null;
                var scantlingsPanel = parentPanel3D.GetScantlingsPanel();
                return scantlingsPanel;
            }
            return null;
        }

        protected static CrossSectionPart GetCrossSectionPart(IWorkspace workspace)
        {
            return workspace.CurrentItem as CrossSectionPart;
        }
    }
}
