/*
 * Builds a 3D general panel from one cross-section intersection curve, giving it a unique
 * scriptable name and, when continuity is requested, aft and forward position expressions tied to
 * the cross-section part if the source surface ends exactly at that part's x position. The panel's
 * scriptable name is recorded in the shared name set, so later calls avoid it. Helpers decide
 * whether a curve's point order should be flipped, and rotate closed curves that cross the
 * centreline so they start on it. Ship data and frame table are read from the current plugin
 * workspace.
 */
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands;

public static partial class CreateCrossSectionFrom3DModelCommand
{
    public static bool ApplyAutomaticPointReduction { get; set; } = true;

    /// <summary>
    /// Static setting, so a change affects every later call in the process; it defaults to the
    /// shared curve point reduction tolerance.
    /// </summary>
    public static double PointReductionTolerance { get; set; } = Tolerance.CurvePointReductionTolerance;

    private static GeneralPanel3D CreatePanelFromCurve(PanelIntersectionCurve curveEntry, CrossSectionPart csPart, BoundingBox boundingBoxCS, 
        Dictionary<string, List<GeneralPanel3DBase>> surfaceToPanelMapping, HashSet<string> generalPanelScriptableNames, bool setPanelContinuity)
    {
        // The scantlings panel name wins when it is not blank; otherwise the surface concept name
        // is used, and both can be null when the curve has no surface concept.
        Panel scantlingsPanel = curveEntry.SurfaceConcept?.GetScantlingsPanel();
        string name = string.IsNullOrWhiteSpace(scantlingsPanel?.Name) ? curveEntry.SurfaceConcept?.Name : scantlingsPanel.Name;

        string scriptableName = name;

        if(curveEntry.SurfaceConcept != null)
        {
            // We append the count of associated 2D panels of each 3D panel, this will make the resulted 3D panel name to be more readable
            if (surfaceToPanelMapping.TryGetValue(curveEntry.SurfaceConcept.ScriptableName, out List<GeneralPanel3DBase> generalPanel3Ds))
            {
                // Appends how many panels are already mapped to the surface, e.g. "Deck" with two
                // mapped panels becomes "Deck2".
                scriptableName += generalPanel3Ds.Count.ToString();
            }
        }

        // Just in case we create identical scriptable names
        if (generalPanelScriptableNames.Contains(scriptableName))
        {
            // Finds the lowest free numeric suffix, e.g. with "Deck2" and "Deck2_1" both taken the
            // name becomes "Deck2_2".
            var j = 1;
            while (generalPanelScriptableNames.Contains(scriptableName + "_" + j))
            {
                j++;
            }

            scriptableName = scriptableName + "_" + j;
        }




        // The name is reserved before creation, so it stays reserved even if panel creation below
        // returns null.
        generalPanelScriptableNames.Add(scriptableName);

        // Continuity expressions are only produced when requested; null leaves the end unbound.
        string xAft = setPanelContinuity ? GetXAftFromPanel(curveEntry, csPart) : null;
        string xFwd = setPanelContinuity ? GetXFwdFromPanel(curveEntry, csPart) : null;
        var generalPanel3D = CreateGeneralPanel.CreateCustomGeneralPanelFromCoordinates(csPart,
            curveEntry.Curve, boundingBoxCS, curveEntry.GetFunctionTypeAfterPoint, curveEntry.GetFunctionTypeLevel2AfterPoint, curveEntry.GetWaterTightAfterPoint,
            surfaceToPanelMapping, false, scriptableName, xAft, xFwd);

        if (generalPanel3D == null)
        {
            return null;
        }

        // The visible name uses the plain name, while the suffixed name stays only as the
        // scriptable name.
        generalPanel3D.Name = name;
        generalPanel3D.Surface.DisplayName = name;
        return generalPanel3D;
    }
    private static bool IsSurfaceAbuttingFwd(SurfaceConceptBase surface, CrossSectionPart csPart)
    {
        return IsSurfaceAbuttingFwd(surface, csPart.Position);
    }
    private static bool IsSurfaceAbuttingAft(SurfaceConceptBase surface, CrossSectionPart csPart)
    {
        return IsSurfaceAbuttingAft(surface, csPart.Position);
    }

    /// <summary>
    /// A surface counts as abutting forward when its bounding box starts (minimum X) at the section
    /// position within Snap1D, so it lies forward of the section.
    /// </summary>
    private static bool IsSurfaceAbuttingFwd(SurfaceConceptBase surface, LengthParameter xPos)
    {
        return Math.Abs(surface.BoundingBox.MinPoint.X - xPos.ValueInMeter) < Tolerance.Snap1D;
    }

    /// <summary>
    /// Abutting aft means the surface's maximum X equals the section position within Snap1D.
    /// </summary>
    private static bool IsSurfaceAbuttingAft(SurfaceConceptBase surface, LengthParameter xPos)
    {
        return Math.Abs(surface.BoundingBox.MaxPoint.X - xPos.ValueInMeter) < Tolerance.Snap1D;
    }

    private static string GetXAftFromPanel(PanelIntersectionCurve curveEntry,  CrossSectionPart csPart)
    {
        if (curveEntry.SurfaceConcept != null && IsSurfaceAbuttingFwd(curveEntry.SurfaceConcept, csPart))
        {
            return csPart.ScriptableName + ".Position";
        }

        return null;
    }

    private static string GetXFwdFromPanel(PanelIntersectionCurve curveEntry,  CrossSectionPart csPart)
    {
        if (curveEntry.SurfaceConcept != null && IsSurfaceAbuttingAft(curveEntry.SurfaceConcept, csPart))
        {
            // Calculation parts hand back their raw position expression rather than a reference to
            // the part's Position.
            if (csPart is CrossSectionCalculationPart)
            {

                return csPart.Position.Expression;
            }
            return csPart.ScriptableName + ".Position";
        }

        return null;
    }

    /// <summary>
    /// Rules are checked in order and the first match wins; a curve from y = 5 to y = 1 is reversed
    /// so it runs outward from the centreline.
    /// </summary>
    private static bool ShouldReversePanel(PanelIntersectionCurve curveEntry)
    {
        var curve = curveEntry.Curve;

        if (!curve.IsValid())
        {
            return false;
        }

        // Corrugations running downward are reversed regardless of their y values.
        if (curveEntry.FunctionType == EnumSurfaceFunctionType.Corrugation &&
            curve.CurvePoints[0].Z > curve.CurvePoints.Last().Z)
        {
            return true;
        }

        if (Math.Abs(curve.CurvePoints[0].Y) > Math.Abs(curve.CurvePoints.Last().Y) + Tolerance.Snap1D)
        {
            return true;
        }

        // When both ends share a y value, the curve is reversed if it runs downward, so it ends up
        // running upward.
        if (Math.Abs(curve.CurvePoints[0].Y - curve.CurvePoints.Last().Y) < Tolerance.Snap1D &&
            curve.CurvePoints[0].Z > curve.CurvePoints.Last().Z)
        {
            return true;
        }

        return false;
    }

    private static void PreProcessClosedCurve(Curve curve)
    {
        if (curve.CurvePoints.Count < 2)
        {
            return;
        }

        var isCloseCurve = curve.IsClosedCurve();

        if (!isCloseCurve && curve.IsIntersectingNurbsGeometry())
        {
            // A squared distance under 0.01 means ends within 0.1 of each other; such a curve is
            // closed by repeating its first point.
            isCloseCurve = curve.CurvePoints.First().DistanceToSquared(curve.CurvePoints.Last()) < 0.01;

            if (isCloseCurve)
            {
                curve.CurvePoints.Add(curve.CurvePoints[0]);
                curve.CreateCurveSegments();
            }
        }

        // Only closed curves that start off the centreline and reach both sides of it are rotated.
        if (isCloseCurve && Math.Abs(curve.CurvePoints[0].Y) > Tolerance.Snap1D)
        {
            if (curve.BoundingBox.MinPoint.Y < -Tolerance.Snap1D)
            {
                if (curve.BoundingBox.MaxPoint.Y > Tolerance.Snap1D)
                {
                    var index = FindIndexOfCurvePointInCentreLine(curve);
                    if (index < 0)
                    {
                        // No existing point lies on the centreline, so intersection points with
                        // the y = 0 plane are inserted and the search is repeated.
                        var curvePoints = curve.IntersectFindAll(EnumIntersectPlane.XZ, 0);

                        foreach (var curvePoint in curvePoints)
                        {
                            curve.InsertCurvePointExactlyOnCurve(curvePoint);
                        }

                        index = FindIndexOfCurvePointInCentreLine(curve);
                    }

                    // Index 0 already starts on the centreline, and the last index is the closing
                    // duplicate, so both are left alone.
                    if (index > 0 && index < curve.CurvePoints.Count - 1)
                    {
                        // Drops the closing point, rotates, then re-closes; e.g. A,B,C,D,A with C
                        // on the centreline becomes C,D,A,B,C.
                        curve.CurvePoints.RemoveAt(curve.CurvePoints.Count - 1);
                        for (int i = 0; i < index; i++)
                        {
                            var pointToMove = curve.CurvePoints[0];
                            curve.CurvePoints.RemoveAt(0);
                            curve.CurvePoints.Add(pointToMove);
                        }
                        curve.CurvePoints.Add(curve.CurvePoints[0]);

                        curve.CreateCurveSegments();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first point within Snap1D of y = 0, or -1 when there is none.
    /// </summary>
    private static int FindIndexOfCurvePointInCentreLine(Curve curve)
    {
        for (int i = 0; i < curve.CurvePoints.Count; i++)
        {
            if (Math.Abs(curve.CurvePoints[i].Y) < Tolerance.Snap1D)
            {
                return i;
            }
        }

        return -1;
    }

    private static GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData GetShipData()
    {
        var currentInstance = PluginWorkspace.CurrentInstance();
        if (currentInstance == null)
        {
            return null;
        }
        // Null when there is no current workspace or it holds no ship data child.
        return currentInstance.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
    }

    private static GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable GetFrameTable()
    {
        var currentInstance = PluginWorkspace.CurrentInstance();
        if (currentInstance == null)
        {
            return null;
        }
        return currentInstance.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
    }
}
