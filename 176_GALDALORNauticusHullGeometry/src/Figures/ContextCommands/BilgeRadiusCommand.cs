/*
 * Offers a context-menu entry that sets a suggested radius on the selected bilge segments of a
 * panel. IsVisible, through TryGetRadius, both decides visibility and stores the segment range,
 * radius and title. DisplayTitle and Execute later read those stored values, so IsVisible must run
 * for the current selection before the menu is built or clicked.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class BilgeRadiusCommand : ContextCommandBase
    {
        private LengthParameter _radius;
        private int _segStart, _segEnd;
        private string _title;
        public override string DisplayTitle => _title;

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            if (_radius != null)
            {
                context.SelectedSegment?.ParentPanel.SetRadius(_segStart, _segEnd, _radius.Expression);
            }
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            return TryGetRadius(context);
        }

        /// <summary>
        /// Succeeds only outside the global model, with one or more segments selected, all of bilge
        /// function type, and when the first selected segment's panel accepts a radius. For
        /// example, 250.5 mm gives the title "(250.5 mm)" and 300 gives "(300 mm)".
        /// </summary>
        private bool TryGetRadius(ContextMenuContext context)
        {
            if (!context.IsGlobalModel && (context.IsSingleGeometrySegmentSelected || context.AreMultipleSegmentsSelected))
                if (context.SelectedSegments.All(s=>s.FunctionType.Value==GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.BILGE)&&context.SelectedSegment.ParentPanel.CanModelBilgeWithRadius(out _segStart, out _segEnd, out _radius))
                {
                    _title ="Set suggested bilge radius (" + _radius.ValueInMillimeter.ToString("0.##") + " mm)";
                    return true;
                }
            return false;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return true;
        }
    }
}
