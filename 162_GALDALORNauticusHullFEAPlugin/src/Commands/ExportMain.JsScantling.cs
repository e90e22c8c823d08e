/*
 * Writes scantling JavaScript for FEA plates and builds outer-shell FEA plates from the hull-form
 * faces. Inner plates are written as they are. Hull-form plates are written between
 * tolerance-modeling on and off commands, and some short seams above the ship's depth D are
 * renamed. AddFeaPlatesFromOutershellPanelToPlatelist takes the panels that overlap _modelExtent
 * and collects their seams, plates, unattached face groups and stiffeners. It gives each hull-form
 * face the items near it and prepends the resulting plates to FeaPlates. FeaPlates is the shared
 * list: the builder inserts into it and the two writers read from it, split by IsOnHullform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Brix.Units;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using static GALDALOR.Nauticus.Hull.FEAPlugin.Helpers.FeaConstants;
using static GALDALOR.Nauticus.Hull.FEAPlugin.Helpers.FeaModelHelper;
using FaceType = GALDALOR.Commons.SurfaceGeometry.FeaGeometry.EnumFeaFaceType;
using LogServiceConstants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using Plate = GALDALOR.Commons.StructuralModel.Model.Plate;
using Point = System.Drawing.Point;
using PointObject = GALDALOR.Commons.SurfaceGeometry.PointObject;
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using ShipDataModel = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData;
using StringBuilder = System.Text.StringBuilder;
using Tolerance = GALDALOR.Commons.SurfaceGeometry.Tolerance;


namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    /// <summary>
    /// The main class for export
    /// </summary>
    /// <seealso cref="GALDALOR.Nauticus.Hull.FEAPlugin.Commands.ExportBase" />
    public partial class ExportMain : ExportBase
    {


        /// <summary>
        /// Gets the panel is in Aoi
        /// </summary>
        /// <returns></returns>
        internal List<Panel> GetPanels()
        {

            // Keeps only panels whose bounding box overlaps or touches the model extent within
            // Tolerance.Default, so panels wholly outside the area of interest are dropped.
            var retPanels = GetWorkSpaceStructuralPart().GetPanels().ToList().Where(p => _modelExtent.IsOverlappingOrTouching(p.BoundingBox, Tolerance.Default)).ToList();
            return retPanels;


        }


        /// <summary>
        /// Writes the js scantling inner plates.
        /// </summary>
        internal void WriteJsScantling_InnerPlates()
        {
            // Every plate not flagged IsOnHullform is written here; hull-form plates go through
            // WriteJsScantling_OuterShells instead, so each plate is written by exactly one of the
            // two methods.
            foreach (var plate in FeaPlates.Where(x => !x.IsOnHullform).ToList())
            {
                WriteJsScnantlingPanel_GeneralPlate(plate);
            }
        }

        /// <summary>
        /// Writes the js scantling outer shells.
        /// </summary>
        internal void WriteJsScantling_OuterShells()
        {

            // Debug mode 2 suppresses all outer-shell output.
            if (_debugMode == 2)
            {
                return;
            }

            // D is the moulded depth from the workspace's first ShipData child, in meters; it is
            // the height above which top seams are considered for renaming.
            double keepSideShellPlateHeight = ((PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace).Children.OfType<ShipDataModel>().FirstOrDefault().MainDimensions.D.ValueInMeter;

            List<FeaPlate> FeaPlates_onHullform = FeaPlates.Where(x => x.IsOnHullform).ToList();
            // Returning here means the tolerance-modeling on/off pair is not written at all when
            // there are no hull-form plates.
            if (FeaPlates_onHullform.Count == 0)
                return;

            // Tolerance modeling is switched on for the whole block of hull-form plates and
            // switched off after the last one, so the rename calls also fall inside it.
            WriteJsGeneral(ToleranceModeling_ON);
            foreach (var plate in FeaPlates_onHullform)
            {
                WriteJsScnantlingPanel_GeneralPlate(plate);
                CreateCurveForTopSeam(plate, keepSideShellPlateHeight);
            }
            WriteJsGeneral(ToleranceModeling_OFF);
        }

        /// <summary>
        /// Renames seams that are short in height, sit above depth d and stay below the plate's top
        /// edge. Example: d = 20, a seam spanning Z 20.2 to 20.6 on a plate topping at 25 has
        /// height 0.4 &lt; 1, centre 20.4 &gt; 20 and top 20.6 &lt; 25, so it gets
        /// KeptCurveNamePrefix; a seam reaching Z 25 is left alone.
        /// </summary>
        private void CreateCurveForTopSeam(FeaPlate plate, double d)
        {
            // The height limit is the integer 1 and is compared with bounding-box Z extents in
            // their own units.
            var maxPlateHeight = 1;
            foreach (var curve in plate.FeaSeams)
            {
                if (curve.BoundingBox.MaxPoint.Z - curve.BoundingBox.MinPoint.Z < maxPlateHeight)
                {
                    if (curve.BoundingBox.GetCentre().Z > d)
                    {
                        if (curve.BoundingBox.MaxPoint.Z < plate.BoundingBox.MaxPoint.Z)
                        {
                            WriteJsGeneral("RenameCurveWithNamePrefix('" + curve.JsName + "', '" + KeptCurveNamePrefix + "');");
                        }
                    }
                }
            }
        }

        private void WriteJsScnantlingPanel_GeneralPlate(FeaPlate plate)
        {

            if (!_isTryCatchSupportedInGeniE)
            {
                plate.JsCode.Replace(FeaGeoModelConstants.GenieTryCatchStart, "");
                plate.JsCode.Replace(FeaGeoModelConstants.GenieTryCatchEnd, "");
            }

            // Inner and outer-shell plates both pass through here, so each plate's accumulated
            // script reaches the output through this single call.
            WriteJsGeneral(plate.JsCode);

        }

        private void AddFeaPlatesFromOutershellPanelToPlatelist(List<Panel> outershellPanels, bool mirror)
        {
            // Plates built in the face loop below are gathered here and also consulted by the
            // symmetry-line stiffener check before being inserted into FeaPlates.
            var outShellPlates = new List<FeaPlate>();

            List<FeaFace> faces = new List<FeaFace>();
            faces.Add(GeoModel.MiddleHullForm);
            // Faces whose minimum Y is above -Snap are taken as one side of the hull. With mirror
            // on, the remaining faces, with minimum Y at or below -Snap, are added as well, so no
            // face is added twice.
            faces.AddRange(GeoModel.SternHullFormFaces.Where(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap));
            faces.AddRange(GeoModel.BowHullFormFaces.Where(x => x.BoundingBox.MinPoint.Y > -Tolerance.Snap));

            if (mirror)
            {
                faces.Add(GeoModel.MiddleHullForm_Mirrored);
                faces.AddRange(GeoModel.SternHullFormFaces.Where(x => x.BoundingBox.MinPoint.Y <= -Tolerance.Snap));
                faces.AddRange(GeoModel.BowHullFormFaces.Where(x => x.BoundingBox.MinPoint.Y <= -Tolerance.Snap));
            }

            // These three lists collect items from all in-extent panels together; each face later
            // picks the items that lie near it.
            var feaCurves = new List<FeaCurve>();
            List<FeaSegment> segments = new List<FeaSegment>();
            List<FeaStiffener> stiffeners = new List<FeaStiffener>();

            List<Panel> panels = new List<Panel>();


            foreach (Panel panel in outershellPanels)
            {
                // Only panels overlapping the model extent contribute seams, plates, face groups
                // and stiffeners; the same panels are kept in panels for the per-face step.
                if (panel.BoundingBox.IsOverlapping(_modelExtent, -Tolerance.Snap))
                {
                    panels.Add(panel);
                    foreach (PlateSeam plateSeam in panel.GetAllValidPlateSeams())
                    {
                        // A copy of the seam curve is used so that the FeaCurve does not share the
                        // panel's curve object.
                        var curve = plateSeam.GetCurve()?.CreateCopy();

                        if (curve == null)
                        {
                            //log & continue
                            LogService.WarningMessage(LogServiceConstants.LogServiceFEManagerCategory, "Reading curve failed for seam: " + plateSeam.Name + " on " + panel.Name);
                            continue;
                        }

                        // Each seam becomes a shape-preserving cubic spline FEA curve.
                        var feaCurve = new FeaCurve(curve, EnumFeaCurveType.ShapePreservingCubicSpline);
                        feaCurves.Add(feaCurve);

                    }

                    foreach (PlateGroup plateGroup in panel.PlateGroups)
                    {
                        foreach (Plate plate in plateGroup.Plates)
                        {
                            BoundingBox bb = GetGetBoundingBoxFromNHPlate(plate);

                            // Plates are tested individually against the extent, so a panel that
                            // overlaps only partly contributes just its overlapping plates.
                            if (bb.IsOverlapping(_modelExtent, -Tolerance.Snap))
                            {
                                // skip plates below certain area
                                if (plate.GetArea() < Tolerance.Snap)
                                {
                                    string str = "Plate '" + plate.ScriptableName + "' is not exported as its area is less than 100 mm^2. \n";
                                    LogService.WarningMessage(LogServiceConstants.LogServiceFEManagerCategory, str);
                                    continue;
                                }
                                // The plate's material id and millimeter thickness are mapped to
                                // FEA material and thickness objects; the segment is anchored at
                                // the centre of the plate's bounding box.
                                var material = MapFeaMaterial(plate.MaterialId);
                                var thickness = MapFeaThickness(plate.T.ValueInMillimeter);

                                var point = new FeaPoint(bb.GetCentre());

                                FeaSegment segment = new FeaSegment(plate, point, material, thickness);

                                segments.Add(segment);
                            }
                        }
                    }

                    // The count covers segments from all panels handled so far, not only the
                    // current one.
                    if (segments.Count > 0) //only add group of face, if there are plates in _modelExtent, since we have panel in _ModelExtent?
                    {
                        foreach (var refFaceGroup in panel.GetAllFacesNotAttachedToPlate().GetFaceGroups())
                        {
                            // Face groups with no plate attached get the material and thickness
                            // mapped from -1.
                            var material = MapFeaMaterial(-1);
                            var thickness = MapFeaThickness(-1);
                            var bb = refFaceGroup.GetBoundingBox();
                            FeaSegment segment = new FeaSegment(refFaceGroup, material, thickness);
                            segments.Add(segment);
                        }
                    }


                    // Stiffeners from every in-extent panel are pooled; each face later takes
                    // copies of those inside its bounding box.
                    stiffeners.AddRange(GetStiffenersFromPanel(panel, true));
                }
            }




            foreach (FeaFace faceCandi in faces) //this is only the surfaces of the hullforms
            {
                // A face is skipped when it is null, which can happen for mirrored or end faces,
                // or when no panel is in extent; the second check also keeps panels.First() below
                // from running on an empty list.
                if (faceCandi == null || panels.Count == 0)
                    continue;
                    
                // In a global model every hull-form face is used; otherwise only faces overlapping
                // the extent get a plate.
                if (!_isGlobalModel && !faceCandi.BoundingBox.IsOverlapping(_modelExtent, -Tolerance.Snap))
                    continue;
                    
                List<FeaCurve> curves = new List<FeaCurve>();//aggregating the curves inside this hullform face
                List<FeaSegment> plates = new List<FeaSegment>();
                List<FeaStiffener> objectStiffeners = new List<FeaStiffener>();
                List<Panel> panelsInFace = new List<Panel>();


                foreach (FeaCurve curve in feaCurves)
                {
                    if (IsObjectOnOrInBoundingBox(curve.BoundingBox, faceCandi.BoundingBox))
                    {
                        // kick out the point curve as it's crossing with pillar planes
                        if (faceCandi.BoundingBox.MaxPoint.X - faceCandi.BoundingBox.MinPoint.X > Tolerance.FeaHullFormSnap)
                        {
                            if (curve.BoundingBox.MinPoint.X > faceCandi.BoundingBox.MaxPoint.X - Tolerance.Snap)
                            {
                                continue;
                            }
                            else if (curve.BoundingBox.MaxPoint.X < faceCandi.BoundingBox.MinPoint.X + Tolerance.Snap)
                            {
                                continue;
                            }
                        }
                        // include as it corrsponds to the surfance extend
                        curves.Add(curve);
                    }
                }

                foreach (var segment in segments)
                {
                    // Segments must overlap the face's box with tolerance -.2 and also have an X
                    // range crossing the face's X range widened by Snap on each side.
                    if (segment.BoundingBox.IsOverlapping(faceCandi.BoundingBox, -.2))
                    {
                        if (segment.BoundingBox.MaxPoint.X > (faceCandi.BoundingBox.MinPoint.X - Tolerance.Snap))
                        {
                            if (segment.BoundingBox.MinPoint.X < (faceCandi.BoundingBox.MaxPoint.X + Tolerance.Snap))
                            {
                                plates.Add(segment);
                            }
                        }
                    }
                }

                // Workaround to prevent creation of doublers in Bilge gullway due to erroneus 'Error
                // in (FE) surface groupd identification for UFC "penalty" plates', only valid for
                // plates passing symmetry line
                foreach (var stiffener in stiffeners)
                {
                    // A stiffener with both minimum and maximum Y within FeaPlateKnuckleTol of
                    // zero lies on the symmetry line. It is skipped when a plate already built in
                    // this loop has the same X extents as this face and already holds that
                    // stiffener, so only the first such face gets it.
                    if (Math.Abs(stiffener.BoundingBox.MaxPoint.Y) < Tolerance.FeaPlateKnuckleTol)
                    {
                        if ((Math.Abs(stiffener.BoundingBox.MinPoint.Y) < Tolerance.FeaPlateKnuckleTol) // vertical plates with min & max at symmetry
                        && outShellPlates.Any(ofp =>   // find parent plates
                                            // same extends
                                            Math.Abs(ofp.BoundingBox.MinPoint.X - faceCandi.BoundingBox.MinPoint.X) < Tolerance.Snap
                                            && Math.Abs(ofp.BoundingBox.MaxPoint.X - faceCandi.BoundingBox.MaxPoint.X) < Tolerance.Snap
                                            // has the stiffener as stiffener
                                            && ofp.FeaStiffeners.Any(fs => { return fs.NhStiffener == stiffener.NhStiffener; })
                                            ))
                        {
                            continue; // bail out
                        }
                    }
                    if (IsObjectOnOrInBoundingBox(stiffener.BoundingBox, faceCandi.BoundingBox))
                    {
                        // Each copy is named after both the stiffener and the face, so a stiffener
                        // shared by several faces gets a distinct name on each.
                        objectStiffeners.Add(stiffener.CreateCopy(stiffener.JsName + "_on_" + faceCandi.JsName));
                    }
                }
                foreach (var panel in panels)
                {
                    if (panel.BoundingBox.IsOverlapping(faceCandi.BoundingBox, -.2))
                    {
                        panelsInFace.Add(panel);
                    }
                }
                var feaSetList = GetFeaSetListForFeaFaces(new List<FeaFace> { faceCandi });

                // Each face becomes one plate named after the face. It takes the first in-extent
                // panel, the reference surfaces of all in-extent panels, and the curves,
                // stiffeners and segments picked for this face.
                var feaPlate = new FeaPlate(panels.First(), faceCandi.JsName, new List<FeaFace> { faceCandi }, panels.SelectMany(p => p.RefSurfaces).ToList(), curves, objectStiffeners, plates, feaSetList, null, false, FeaPlates)  ;
                outShellPlates.Add(feaPlate) ;
            }
            // Inserting at index 0 places all outer-shell plates ahead of the plates already in
            // FeaPlates, in face order.
            FeaPlates.InsertRange(0, outShellPlates);
        }

        /// <summary>
        /// The method that detects curves that intersects with coordinate x
        /// </summary>
        /// <param name="nhCurve"></param>
        /// <param name="refX"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        private bool IsCurvePartiallyOnX(Curve nhCurve, double refX, double tol)
        {
            // The box covers only curve points whose X lies within tol of refX. The curve counts
            // as lying on that X section when those points span more than tol in Y or more than
            // ten times tol in Z. Example: with tol 0.01, points spanning 0.05 in Z and nothing in
            // Y give false, because 0.05 is not above 0.1.
            var bb = new BoundingBox(nhCurve.CurvePoints.Where(cp => Math.Abs(cp.X - refX) < tol)
                .Select(p => p.Point3D).ToList());
            //tol*10 is used as there is some issue with plates being in panel of different orientation
            return bb.MaxPoint.Y - bb.MinPoint.Y > tol || bb.MaxPoint.Z - bb.MinPoint.Z > tol * 10;
        }
    }
}
