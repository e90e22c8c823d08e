/*
 * Builds one plate seam at an offset from a start reference on the panel. It reuses the
 * count-and-spacing seam path view model but fixes its defaults: bounding-box distance reference,
 * a count of one, and a VlMiddle start option. CreateModelObjects uses Is3DCurveDistEnabled to
 * choose between an along-curve helper and a plain offset helper. Either way it records the
 * maximum error the helper reports. End-reference refresh and limit preview are turned off, so
 * nothing is drawn for limits in this mode.
 */
using System.Collections.Generic;
using System.Windows;

using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public sealed class AddPlateSeamPathByOffsetVertically_ViewModel : AddPlateSeamPathWithCountAndSpacing_ViewModel
    {
        public AddPlateSeamPathByOffsetVertically_ViewModel(AddScantlingsObjectsViewModelBase parentViewModel, Commands commands) : base(parentViewModel, commands)
        {
            // These defaults are assigned through DoActionWhileBlockingPickModes rather than
            // directly on the properties.
            DoActionWhileBlockingPickModes(() =>
            {
                DistanceReference = EnumDistRef.BoundingBox;
                NumberOfObjectsToCreate = 1;
                StartAt3DOption = EndReference.VlMiddle;   //Set as VLMid 
            });

            // With no pick target, no expression starts out waiting for a 2D pick, and the
            // inherited CanPickSurfaceByReference check stays false.
            SelectedExpressionForPicking = null;
        }
        protected override void UpdateEndReferences()
        {
            // This refresh method is not applicable, since Seam model direction depends only on the surface orientation
        }
        /// <summary>
        /// There are no limits to preview in this mode, so the polygons and curves are ignored, no
        /// reduced bounding is returned, and any existing preview is cleared.
        /// </summary>
        protected override void GetLimitPreview_TypeSpecific(List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, out BoundingBox reducedBounding)
        {
            reducedBounding = null;
            ClearPreview();
        }

        /// <summary>
        /// Each branch adds exactly one result, so the list always holds a single item.
        /// </summary>
        public override List<ResultItem> CreateModelObjects()
        {
            List<ResultItem> seams = new List<ResultItem>();
            PlateSeamStartReferenceObject start = GetStartAtLimit<PlateSeamStartReferenceObject>();

            // The flag only selects the helper. Both calls get the same panel, start limit, start
            // coordinate, millimetre spacing and intersection count.
            if (Is3DCurveDistEnabled)
            {
                seams.Add(CreateGeneralPlateSeamHelper.AddPlateSeam_OffsetAlongCurve(_panel, start, StartAt3DOption.ToCoordinate(), Spacing.ValueInMillimeter, out var maxErrorInMillimeter, NumberOfModelCurvesIntersections, validateSpacing: true));   //Discard boundary seams too close
                // Overwritten on every call, so it reflects only the most recent seam created.
                MaxErrorInMillimeter = maxErrorInMillimeter;
            }
            else
            {
                seams.Add(CreateGeneralPlateSeamHelper.AddPlateSeam_Offset(_panel, start, StartAt3DOption.ToCoordinate(), Spacing.ValueInMillimeter, out var maxErrorInMillimeter, NumberOfModelCurvesIntersections, validateSpacing: true));   //Discard boundary seams too close
                MaxErrorInMillimeter = maxErrorInMillimeter;
            }

            return seams;
        }
    }
}
