/*
 * Derives the upper and lower spacing of transverse stiffeners on the outer shell. It divides the
 * nominal spacing by the cosine of the bow angle of the 3D hull form at each end of the stiffener.
 * The StiffenerSpan overload sets Spacing and the longitudinal position and writes the results
 * back onto the span. The private worker then queries the start point for the lower values and the
 * end point for the upper values. Results live in the public properties, so an instance carries
 * the state of its last call.
 */
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils;

/// <summary>
/// Contains the methods used to calculated spacings of trans stiffeners.
/// </summary>
public class TransStiffenerSpacingCalculator
{
    /// <summary>
    /// This is the longitudinal position used for every bow-geometry query. Only the StiffenerSpan
    /// overload assigns it, so on a fresh instance it stays 0.0.
    /// </summary>
    public double xPosInM { get; set; }
    public double Spacing { get; set; }

    public double SpacingUpper { get; set; }

    public Vector3D NormalUpper { get; set; }

    public double SpacingLower { get; set; }

    public Vector3D NormalLower { get; set; }

    /// <summary>
    /// This overload assigns neither Spacing nor xPosInM, so it works with whatever values the
    /// instance already holds.
    /// </summary>
    public void CalculateSpacings(Stiffener stiffener)
    {
        Point3D startPoint = default, endPoint = default;
        StiffenerUtilities.GetStartEndPointFromTransverseStiffener(stiffener, out startPoint, out endPoint);
        CalculateSpacings(startPoint, endPoint);
    }

    public void CalculateSpacings(StiffenerSpan span)
    {
        //The common part
        Spacing = span.Spacing;

        var panel = span.ParentStiffener.Panel;
        CrossSectionPart? part = panel.StructuralPart as CrossSectionPart;
        Point3D startPoint = default, endPoint = default;
        if (part != null && span.ParentStiffener.Panel.IsOuterShell)
        {
            // xPosInM is the longitudinal midpoint of the part, in meters.
            xPosInM = (part.XStart.ValueInMeter + part.XEnd.ValueInMeter) / 2.0;
            StiffenerUtilities.GetStartEndPointFromTransverseStiffenerSpan(span, out startPoint, out endPoint);
            CalculateSpacings(startPoint, endPoint);
            span.SpacingUpper = SpacingUpper;
            span.SpacingLower = SpacingLower;
            span.WebAnglePlate = WebAngleCalculator.GetWebAnglePlateFromNormalVectors(span, NormalLower, NormalUpper);
        }
        else
        {
            // Outside outer-shell panels of cross-section parts, upper and lower spacing equal the
            // nominal spacing, and nothing is written back onto the span.
            SpacingUpper = Spacing;
            SpacingLower = Spacing;
        }
    }

    private void CalculateSpacings(Point3D start, Point3D end)
    {
        try
        {
            var iBow = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>().GetBowImpactGeometry();
            double curBowBuckleAngle = 0.0, curBowAngle = 0.0;
            Vector3D curBowNormalToNormal = default;
            double cosFactor;
            iBow.GetBowImpactAngles(xPosInM, start.Y, start.Z, out curBowBuckleAngle, out curBowAngle, out curBowNormalToNormal, true);
            cosFactor = 1;
            // The bow angle only scales the spacing when the normal is not mostly vertical and has
            // a longitudinal component.
            if ((Math.Abs(curBowNormalToNormal.Z) < 0.8) && (Math.Abs(curBowNormalToNormal.X) > 0.01))
            {
                cosFactor = Math.Cos(curBowAngle * Math.PI / 180);
            }
            // Dividing by the cosine widens the spacing on an inclined bow: at 60° the factor is
            // 0.5, so 700 mm becomes 1400 mm. At a factor of 0.1 or less (beyond about 84°) the
            // nominal spacing is kept, so the result stays bounded.
            if (cosFactor > 0.1)
            {
                SpacingLower = Spacing / cosFactor;
            }
            else
            {
                SpacingLower = Spacing;
            }
            NormalLower = curBowNormalToNormal;
            // A null bow normal falls back to the vertical-plane normal at the same point.
            if (curBowNormalToNormal == Vector3D.Null)
            {
                NormalLower = iBow.GetVerticalPlaneNormalVector(xPosInM, start.Y, start.Z);
            }

            // The same steps at the end point produce the upper spacing and normal.
            iBow.GetBowImpactAngles(xPosInM, end.Y, end.Z, out curBowBuckleAngle, out curBowAngle, out curBowNormalToNormal, true);
            cosFactor = 1;
            if ((Math.Abs(curBowNormalToNormal.Z) < 0.8) && (Math.Abs(curBowNormalToNormal.X) > 0.01))
            {
                cosFactor = Math.Cos(curBowAngle * Math.PI / 180);
            }
            if (cosFactor > 0.1)
            {
                SpacingUpper = Spacing / cosFactor;
            }
            else
            {
                SpacingUpper = Spacing;
            }
            NormalUpper = curBowNormalToNormal;
            if (curBowNormalToNormal == Vector3D.Null)
            {
                NormalUpper = iBow.GetVerticalPlaneNormalVector(xPosInM, end.Y, end.Z);
            }
        } catch (GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling.GeometryException)
        {
            // On a geometry failure both spacings fall back to the nominal spacing, while
            // NormalLower and NormalUpper keep whatever they held before.
            LogService.WarningMessage(Constants.LogServiceCalculateCategory, $"Not able to extract spacings of transverse stiffeners from 3D hull form");
            SpacingUpper = Spacing;
            SpacingLower = Spacing;
        }
    }
}
