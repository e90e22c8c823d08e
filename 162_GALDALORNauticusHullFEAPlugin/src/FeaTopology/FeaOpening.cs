/*
 * Converts a ship-data cut-out into a Genie hole script. The constructor derives a signed rotation
 * angle from the panel normal and computes the hole centre from the path curve. SetJsCode must
 * then be called with the parent plate and an id. It names the hole, adjusts the rotation to the
 * plate normal, projects the centre onto the plate plane and emits the hole line and the
 * mesh-option line.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public class FeaOpening : IFeaItem
    {
        public string JsCode { get; private set; }

        public string JsName { get; private set; }

        public FeaOpeningTemplate FeaOpeningTemplate { get; private set; }

        public FeaPoint CenterPoint { get; private set; }

        public FeaVector PathNormal { get; private set; }

        public double RotationAngle { get; private set; }

        private int _nhGenieConFactor = 1;

        public FeaOpening(CutOut nhCutOut, FeaOpeningTemplate openingTemplate)
        {
            FeaOpeningTemplate = openingTemplate;

            // The cut-out must be a GeneralCutOut with a ClosedLoopTemplateAndReferencePointPath;
            // otherwise an as-cast yields null and a later member access throws.
            var gco = nhCutOut as GeneralCutOut;
            var path = gco.Path as ClosedLoopTemplateAndReferencePointPath;
            var shape = path.Shape as HeightWidthRadiusTemplateDefinition;

            PathNormal = new FeaVector(path.Panel.GetPanelNormal(path.StartPoint));
            double angle = Vector3D.AngleBetween(PathNormal.Vector3D, new Vector3D(1, 0, 0));
            // Outside the 45 to 135 degree band the normal lies mostly along plus or minus X. For
            // example, normal (1,0,0) gives an angle of 0, so a path rotation of 30 becomes -30.
            if ((angle < 45) || (angle > 135))
            {
                _nhGenieConFactor = -1;
            }

            RotationAngle = path.RotationInDegrees * _nhGenieConFactor;

            CenterPoint = GetGlobalCenter(FeaOpeningTemplate, path);
        }

        /// <summary>
        /// This changes RotationAngle in place, so a second call flips it again. Only the first
        /// face of parentPlate is used, and that face must exist.
        /// </summary>
        public void SetJsCode(FeaPlate parentPlate, int id)
        {
            JsName = "Hole" + id.ToString() + "_" + parentPlate.JsName;
            var planeNormal = new FeaVector(parentPlate.FeaFaces.First().PlaneNormal);
            //Focusing on circinating in (W/R)
            var xNormal = Math.Abs(planeNormal.X);
            var yNormal = Math.Abs(planeNormal.Y);
            var zNormal = Math.Abs(planeNormal.Z);
            // The angle is negated when the dominant normal component is +X, -Y or +Z; a tie
            // between two components triggers no flip.
            if ((xNormal > yNormal) && (xNormal > zNormal) && (planeNormal.X > 0))
            {
                RotationAngle = -RotationAngle;
            }
            if ((yNormal > xNormal) && (yNormal > zNormal) && (planeNormal.Y < 0))
            {
                RotationAngle = -RotationAngle;
            }
            if ((zNormal > yNormal) && (zNormal > xNormal) && (planeNormal.Z > 0))
            {
                RotationAngle = -RotationAngle;
            }
            //This focuses on ensuring that circles are always positive in (H)
            //Focusing on circinating in (W)
            var angleWithHAxis = (5 / 360.00) * 2 * Math.PI; //5 degrees in radians
            // This applies when Z dominates but the normal tilts more than 5 degrees toward X,
            // meaning x/z is above about 0.087. For example, normal (0.2, 0, 0.98) gives 0.204, so
            // 30 becomes 120.
            if ((zNormal > yNormal) && (zNormal > xNormal) && (xNormal / zNormal > Math.Tan(angleWithHAxis)))
            {
                RotationAngle = RotationAngle + 90;
            }
            // Clears rounding residue before the angle is written as text.
            if (Math.Abs(RotationAngle) < 1e-10)
            {
                RotationAngle = 0;
            }
            FeaPoint proj2dCenterPoint = new FeaPoint(FeaGeometryHelper.ProjectPointOn1Plane(CenterPoint, parentPlate.FeaFaces.First().FeaPlane.NhPlane));
            JsCode = JsName + " = CreateHoleFromProfile(" + FeaOpeningTemplate.JsName + ", "  + proj2dCenterPoint.JsCode + ", " + planeNormal.JsCode + ", " +
                RotationAngle.ToString() + " deg, Vector3d(0 m, 0 m, 0 m));" + "\n";
            JsCode = JsCode + JsName + ".meshOption = " + FeaConstants.MeshOptionName_RemoveHole + ";" + "\n"; 
        }

        private FeaPoint GetGlobalCenter(FeaOpeningTemplate template, ClosedLoopTemplateAndReferencePointPath path)
        {
            // If GetCurve returns null, the bounding-box access throws; the bounding-box centre is
            // the fallback result.
            var curve = path.GetCurve()?.CreateCopy();
            var pathCenter = curve.BoundingBox.GetCentre();
            if (template.NhShape.Type == Nauticus.ShipData.Plugin.Model.OpeningTypes.Circular)
            {
                //In the case there exists at least one curve that contains an elipse-segment:
                //Get all the points in the curve that have a part-of-circle-object
                List<CurvePoint> circularCurvePoints = new List<CurvePoint>();
                foreach (var elem in curve.Segments)
                {
                    if (elem.EllipseType != EnumEllipseType.Undefined)
                    {
                        circularCurvePoints.Add(elem.EndPoint);
                        circularCurvePoints.Add(elem.StartPoint);
                    }
                }
                //Find all cut-points that are in the middle of the circle and stores all other points in a flat list:
                List<Point3D> circlePoints2D = new List<Point3D>();
                foreach (var pt in circularCurvePoints)
                {
                    // The count includes the point itself, so a count above one means another arc
                    // end lies within snap distance; both coincident points are added.
                    if (circularCurvePoints.Where(x => x.DistanceToSquared(pt) < Tolerance.SnapSquared).Count() > 1)
                    {
                            circlePoints2D.Add(pt.Point3D);
                    }
                }
                //Get the center from the flat list of points:
                if (circlePoints2D.Count > 1)
                {
                    return new FeaPoint(new BoundingBox(circlePoints2D).GetCentre());
                }
                else
                {
                    return new FeaPoint(pathCenter);
                }
            }
            return new FeaPoint(pathCenter);
        }

    }
}
