/*
 * Validates a panel's stiffeners and face plates, checks the spacing of longitudinal stiffeners,
 * rebuilds plate strakes and their widths, keeps cut-out boundaries on the reference surfaces, and
 * intersects the panel's plate topology. Stiffener validation walks the stiffener groups, links
 * each stiffener back to this panel and its group, and sends failures to a shared badResults list
 * while marking them Error. Strake rebuilding first splits the panel into strakes, then computes
 * strake widths from the seam positions, then splits each strake into plates. The intersection
 * methods wrap PlateTopology.Intersect, log a warning on failure and return an empty face list
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using Face = GALDALOR.Commons.SurfaceGeometry.Face;
using KeyValuePairCI = System.Collections.Generic.KeyValuePair<
    string, object>;
using Point = OBBEBEX.One.Geometry.Point;

namespace GALDALOR.Commons.StructuralModel.Model;

public partial class Panel : CompositeConcept, IPanel
{

    #region Methods
    /// <summary>
    /// Collects the valid stiffeners of every stiffener group. Each group gets this panel as
    /// ParentPanel before the per-group overload validates its stiffeners; failures are added to
    /// badResults.
    /// </summary>
    private List<Stiffener> GetValidStiffeners(
        List<ResultItem> badResults)
    {
        var validStiffeners = new List<Stiffener>();
        foreach (var group in StiffenerGroups)
        {
            group.ParentPanel = this;
            validStiffeners.AddRange(
                GetValidStiffeners(
                    badResults, group));
        }
        return validStiffeners;
    }

    /// <summary>
    /// Same as the overload above, but only for groups whose parent is one of the given stiffeners.
    /// Groups whose parent is not a Stiffener never match, because the cast yields null.
    /// </summary>
    private List<Stiffener> GetValidStiffeners(
        List<Stiffener> stiffeners,
        List<ResultItem> badResults)
    {
        var validStiffeners = new List<Stiffener>();
        foreach (var group in
                 StiffenerGroups
                 .Where(g => stiffeners.Contains(g.GetParent() as Stiffener))
                     .Distinct()
                     .ToList())
        {
            group.ParentPanel = this;
            validStiffeners.AddRange(
                GetValidStiffeners(
                    badResults, group));
        }
        return validStiffeners;
    }

    /// <summary>
    /// Validates each stiffener of one group. Every stiffener is first reset to Valid and linked to
    /// this panel and the group, so a stiffener that failed in an earlier pass but now passes ends
    /// up Valid. Only stiffeners with a non-Error status are returned; Warning results still count
    /// as valid.
    /// </summary>
    private List<Stiffener> GetValidStiffeners(
        List<ResultItem> badResults,
        StiffenerGroup group)
    {
        var validStiffeners = new List<Stiffener>();

        group.ParentPanel = this;
        foreach (var stiffener in group.Stiffeners)
        {
            var facePlateGroup =
                group.GetParent() as FacePlate;
            stiffener.Panel = this;
            stiffener.Validity =
                EnumValidation.Valid;
            stiffener.Path?.ClearWire();

            stiffener.ParentGroup = group;

            var validateItem =
                StructureReferenceValidator.Validate(
                    this, stiffener);
            // When the group belongs to a FacePlate, the result item names the face plate rather
            // than the single stiffener, so reports point to the owning face plate.
            if (facePlateGroup != null)
            {
                validateItem.ObjectCreated =
                    facePlateGroup;
            }
            else
            {
                validateItem.ObjectCreated = stiffener;
            }
            // Error results are kept in badResults and mark the stiffener Error; such a stiffener
            // is not returned.
            if (validateItem.Status ==
                ResultStatus.Error)
            {
                badResults.Add(validateItem);
                stiffener.Validity =
                    EnumValidation.Error;
            }
            else
            {
                validStiffeners.Add(stiffener);
            }
        }

        return validStiffeners;
    }

    /// <summary>
    /// Validates the stiffeners that belong to face plates. Each face plate's own StiffenerGroup
    /// goes through the per-group overload after its ParentGroup link is set.
    /// </summary>
    private List<Stiffener> GetValidFacePlates(
        List<ResultItem> badResults)
    {
        var validStiffeners = new List<Stiffener>();

        foreach (var group in FacePlateGroups)
        {
            group.ParentPanel = this;

            foreach (var facePlate in group.FacePlates)
            {
                facePlate.ParentGroup = group;

                validStiffeners.AddRange(
                    GetValidStiffeners(
                        badResults,
                        facePlate.StiffenerGroup));
            }
        }

        return validStiffeners;
    }

    /// <summary>
    /// Flags objects that sit too close to each other across the panel. Longitudinal stiffeners
    /// with a PathPositions path and the UV nodes of the first general panel are put in one list as
    /// (distance from panel start, panel side, object). Neighbours that are within
    /// validationDistance, and whose sides PanelSidesOK rejects, are marked Warning or Error.
    /// </summary>
    public void ValidateLongitudinalStiffenersAgainstDistance(
        double validationDistance)

    {
        var validationList = GetAllValidStiffeners()
            .Where((s) =>
                s.Type == StiffenerType.Longitudinal)
            .Where((s) => s.Path is PathPositions)
            .Select((s) =>
                new Tuple<double, PanelSides,
                    IValidate>(
                    ((PathPositions)s.Path).StartPosition
                    .DistanceFromPanelStartInMillimeter,
                    s.PanelSideValue, s)).ToList();
        var generalPanel = GetGeneralPanels().FirstOrDefault();

        if (generalPanel != null)
        {
            // Only UV nodes that lie on a curve are used. Their arc length along that curve is
            // multiplied by 1000 so it is in the same millimetre scale as the stiffener distances.
            var uvNodes =generalPanel.UVNodes.Where(n=>n.CurvePoint.Curve!=null).Select(n =>
                new Tuple<double, PanelSides,
                    IValidate>(
                    n.CurvePoint.Curve.GetArcLengthAtPoint(n.CurvePoint.Point3D) * 1000.0,
                    GetConnectedUVSegmentsPanelSides(n), n));
            validationList.AddRange(uvNodes);
        }

        // After sorting by distance, each entry only needs to be compared with the entry before
        // it.
        validationList = validationList.OrderBy(s => s.Item1).ToList();

        // If a Panel with vertical stiffeners as floor plates on the bulkheads exists, we don't want validation
        var isFloorPlate = FunctionTypesLevel2.Count == 1 &&
                           FunctionTypesLevel2[0] ==
                           EnumSurfaceFunctionTypeLevel2.FLOOR;

        // Each object's earlier Warning or Error is cleared first. For UV nodes only Error is
        // cleared, so a UV node that was Warning stays Warning. A flag set later, when the object
        // is the predecessor, is kept.
        for (var i = 0; i < validationList.Count; i++)
        {
            var validObject = validationList[i].Item3;
            if (validObject is Stiffener &&
                (validObject.Validity == EnumValidation.Warning ||
                 validObject.Validity == EnumValidation.Error))
            {
                validObject.Validity = EnumValidation.Valid;
            }
            else if (validObject is UVNode && validObject.Validity ==
                     EnumValidation.Error)
            {
                validObject.Validity = EnumValidation.Valid;
            }

            // Floor-plate panels skip the pair check entirely, and the first entry has no
            // predecessor. Two neighbouring UV nodes are never compared with each other.
            if (!isFloorPlate && i != 0)
            {
                var preValidObject = validationList[i - 1].Item3;
                if (!(validObject is UVNode) || !(preValidObject is UVNode))
                {
                    if (validationList[i].Item1 - validationList[i - 1].Item1 <=
                        validationDistance && !PanelSidesOK(
                            validationList[i - 1].Item2,
                            validationList[i].Item2,
                            validationList[i].Item1 -
                            validationList[i - 1].Item1,
                            i,
                            validationList.Count - 1))
                    {
                        // A stiffener whose close neighbour is a UV node gets a Warning, while a
                        // stiffener next to another stiffener gets an Error. For example, with a
                        // UV node at 1000 mm, a stiffener at 1040 mm, a distance of 50 mm and
                        // rejected sides, the stiffener becomes Warning and the UV node becomes
                        // Error.
                        validObject.Validity = preValidObject is UVNode
                            ? EnumValidation.Warning
                            : EnumValidation.Error;
                        preValidObject.Validity = validObject is UVNode
                            ? EnumValidation.Warning
                            : EnumValidation.Error;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds which side of the panel the segments meeting at a UV node leave from. Segments of
    /// intersecting panels whose start or end lies within Tolerance.Snap of the node in UV
    /// coordinates give their far end as a neighbour. The 3D vector to each neighbour is tested
    /// against the inward surface normal. A positive dot product counts as FrontSide and a negative
    /// one as BackSide. If both kinds occur, the result is BothSides; if none occurs, it is
    /// Undefined.
    /// </summary>
    private PanelSides GetConnectedUVSegmentsPanelSides(UVNode uvNode)
    {
        var result = PanelSides.Undefined;
        var connectedNodes = new List<UVNode>();
        if (StructuralObject == null)
        {
            // Without a StructuralObject no neighbours are looked up, and the side stays
            // Undefined.
            return result;
        }
        var intersectingPanels = uvNode.GetIntersectingPanelsAndSegments();
        foreach (var panel in intersectingPanels)
        {
            if (panel.Item2 != null)
            {
                foreach (var existing in panel.Item2)
                {
                    if ((Math.Abs(existing.StartNode.Value.X - uvNode.X) < Tolerance.Snap &&
                         Math.Abs(existing.StartNode.Value.Y - uvNode.Y) <
                         Tolerance.Snap))
                    {
                        connectedNodes.Add(existing.EndNode.Value);
                    }
                    else if ((Math.Abs(
                                  existing.EndNode.Value.X - uvNode.X) <
                              Tolerance.Snap &&
                              Math.Abs(
                                  existing.EndNode.Value.Y - uvNode.Y) <
                              Tolerance.Snap))
                    {
                        connectedNodes.Add(existing.StartNode.Value);
                    }
                }
            }
        }

        var dotProductSides = new List<PanelSides>();
        var targetNormalIn = uvNode.GetSurfaceNormalIn();
        foreach (var node in connectedNodes)
        {
            var nodeVector = new Vector3D(
                node.CurvePoint.X - uvNode.CurvePoint.X, node.CurvePoint.Y - uvNode.CurvePoint.Y,
                node.CurvePoint.Z - uvNode.CurvePoint.Z);
            var dotResult = Vector3D.DotProduct(targetNormalIn, nodeVector);
            // A neighbour only counts when its dot product is clearly non-zero and its angle to
            // the normal differs from 90 by more than 20. Segments that run nearly along the panel
            // surface therefore add no side.
            if (Math.Abs(dotResult) > Tolerance.DotProductSnap && Math.Abs(Vector3D.AngleBetween(targetNormalIn, nodeVector) - 90)>20)
            {
                if (dotResult > 0)
                {
                    dotProductSides.Add(PanelSides.FrontSide);
                }
                else
                {
                    dotProductSides.Add(PanelSides.BackSide);
                }
            }
        }
        if (dotProductSides.Contains(PanelSides.BackSide) &&
            dotProductSides.Contains(PanelSides.FrontSide))
        {
            result = PanelSides.BothSides;
        }
        else if (dotProductSides.Contains(PanelSides.BackSide))
        {
            result = PanelSides.BackSide;
        }
        else if (dotProductSides.Contains(PanelSides.FrontSide))
        {
            result = PanelSides.FrontSide;
        }
        return result;
    }

    // Valid side assignemnts along the panel side:
    // | FrontSide | BackSide | BothSides |
    // | FrontSide |    X     | BothSides |    X    Not valid
    // |  BackSide | BothSides|    X      |
    // |BothSides  | BothSides| BothSides |
    // only if there is another UVNode on the next position with a normal side assignemnt other than BothSide
    // e.g. FrontSide -> BothSides -> FrontSide is ok, while FrontSide -> BothSides is not ok
    private static bool PanelSidesOK(PanelSides side1,
        PanelSides side2, double distance,
        int currentIdX, int maxIdx)
    {
        // When the two entries coincide (distance below Tolerance.Snap), they fail only if both
        // carry the same defined side; Front next to Back at the same spot passes. When they are
        // apart, two defined sides always fail. A pair with one Undefined side fails only if it is
        // the first pair and the second side is defined, or the last pair and the first side is
        // defined. All other pairs pass.
        var result = true;
        if (distance < Tolerance.Snap)
        {
            if (((side1 == PanelSides.FrontSide || side1 == PanelSides.BackSide ||
                  side1 == PanelSides.BothSides) &&
                 side1 == side2))
            {
                result = false;
            }
            else if (((side1 == PanelSides.BackSide ||
                       (side1 == PanelSides.FrontSide && side2 == PanelSides.BothSides)) &&
                      (side2 == PanelSides.BackSide || (side2 == PanelSides.FrontSide &&
                                                        side1 == PanelSides.BothSides))))
            {
                result = false;
            }
        }
        else
        {
            if ((side1 == PanelSides.FrontSide || side1 == PanelSides.BackSide ||
                 side1 == PanelSides.BothSides) &&
                (side2 == PanelSides.FrontSide || side2 == PanelSides.BackSide ||
                 side2 == PanelSides.BothSides))
            {
                result = false;
            }
            else if (currentIdX == 1 && (side2 == PanelSides.FrontSide ||
                                         side2 == PanelSides.BackSide ||
                                         side2 == PanelSides.BothSides))
            {
                result = false;
            }
            else if (currentIdX == maxIdx && (
                         side1 == PanelSides.FrontSide ||
                         side1 == PanelSides.BackSide ||
                         side1 == PanelSides.BothSides))
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Flattens the general panels of all general-panel concepts on this panel into one sequence.
    /// </summary>
    internal IEnumerable<GeneralPanel> GetGeneralPanels()
    {
        return GetGeneralPanelConceptsOnPanel().SelectMany(gp3D => gp3D.GeneralPanels);
    }

    /// <summary>
    /// Rebuilds the plate strakes and their plates. All strakes are reset to Valid and not-at-end
    /// before the panel is split again, so earlier flags do not survive. The split reports the
    /// strake at the panel end as an Error item. The first such strake becomes the last strake and
    /// its item becomes Completed; any further ones are reported and marked Error. Widths are then
    /// computed, and each strake is split into plates.
    /// </summary>
    public void UpdateRelationsPlateStrakes(List<ResultItem> badResults,
        bool adjustLastPlateStrake = true)
    {
        foreach (var plateStrake in GetAllPlateStrakes())
        {
            plateStrake.Validity = EnumValidation.Valid;
            plateStrake.IsAtPanelEnd = false;
        }

        var pureResultList =
            CreatePlatesHelper.SplitPanelForStrakes(this);

        if (pureResultList != null)
        {
            var isLastSet = false;

            foreach (var result in pureResultList)
            {
                if (result.Status == ResultStatus.Error)
                {
                    if (result.ObjectCreated is PlateStrake plateStrake)
                    {
                        if (!isLastSet)
                        {
                            plateStrake.IsAtPanelEnd = true;
                            result.Status = ResultStatus.Completed;
                            result.Message =
                                "Updated to Last strake.";
                            isLastSet = true;
                        }
                        else
                        {
                            result.Message = "Strake " +
                                             plateStrake.Name +
                                             " removed, because last strake is already added.";
                            badResults.Add(result);
                            plateStrake.Validity =
                                EnumValidation.Error;
                        }
                    }
                }
            }

            var plateStrakes =
                GetAllValidPlateStrakes();
            // If the two final valid strakes are both still marked as at the panel end, the last
            // one is reported with an empty message. It is dropped from the list used for width
            // calculation, but its Validity is not changed here.
            if (isLastSet && plateStrakes.Count > 1 &&
                plateStrakes[plateStrakes.Count - 1]
                    .IsAtPanelEnd &&
                plateStrakes[plateStrakes.Count - 2]
                    .IsAtPanelEnd)
            {
                badResults.Add(new ResultItem
                {
                    Message = "",
                    ObjectCreated = plateStrakes[plateStrakes.Count - 1],
                    Status = ResultStatus.Error
                });
                plateStrakes.Remove(
                    plateStrakes[plateStrakes.Count - 1]);
            }

            CalculateStrakesWidth(plateStrakes,
                adjustLastPlateStrake);
        }

        var result1 = GetAllValidPlateStrakes();
        for (var idx_PlateStrake = 0;
             idx_PlateStrake < result1.Count;
             idx_PlateStrake++)
        {
            // index counts every plate of the strake, so generated names follow plate order, e.g.
            // Plate0, Plate1. Seam names combine the strake name and the same index, e.g. SeamS1_1
            // for a strake named S1.
            var index = 0;
            var validPlates = result1[idx_PlateStrake]
                .Plates.ToList();
            foreach (var plate in result1[idx_PlateStrake]
                         .Plates)
            {
                if (string.IsNullOrEmpty(plate.ScriptableName))
                {
                    plate.ScriptableName =
                        $"Plate{index}";
                }

                var pl_PlateStrake =
                    plate as PlateStrakePlate;
                if (pl_PlateStrake?.SeamEnd != null &&
                    string.IsNullOrEmpty(pl_PlateStrake.SeamEnd.Name))
                {
                    pl_PlateStrake.SeamEnd.Name =
                        $"Seam{result1[idx_PlateStrake].Name}_{index}";
                }

                index++;
            }

            // Plates whose split reports an Error are removed from validPlates and marked Error,
            // so the plate widths below are computed only over the plates that were created
            // without error.
            pureResultList = CreatePlatesHelper.SplitStrakeForPlates(
                this, result1[idx_PlateStrake]);

            if (pureResultList != null)
            {
                foreach (var resultItem in pureResultList)
                {
                    if (resultItem.Status == ResultStatus.Error)
                    {
                        if (resultItem.ObjectCreated is
                            Plate plate)
                        {
                            resultItem.Message = "Plate " +
                                                 plate.ScriptableName +
                                                 " removed, because there was error during creation.";
                            badResults.Add(resultItem);
                            validPlates.Remove(plate);
                            plate.Validity =
                                EnumValidation.Error;
                        }
                    }
                }
            }

            result1[idx_PlateStrake]
                .CalculatePlatesWidth(
                    validPlates.OfType<PlateStrakePlate>().Select(plate => plate).ToList());
        }
    }

    /// <summary>
    /// Puts each cut-out's internal boundary on every reference surface exactly once. An existing
    /// reference to the same curve is removed before the curve is added again, and the boundary is
    /// made visible in graphics. The surface mesh is prepared again only when the panel has
    /// cut-outs.
    /// </summary>
    public void UpdateCutouts()
    {
        foreach (var refSurface in RefSurfaces)
        {
            foreach (var cutOut in CutOuts)
            {
                foreach (var curveRef in refSurface
                             .Surface.CurveReferences)
                {
                    if (curveRef.Curve ==
                        cutOut.InternalBoundary)
                    {
                        refSurface.Surface.RemoveCurve(
                            cutOut.InternalBoundary);
                    }
                }

                refSurface.Surface.AddCurve(
                    cutOut.InternalBoundary);
                cutOut.InternalBoundary
                    .IncludeInGraphics = true;
            }

            if (CutOuts.Count > 0)
            {
                refSurface.Surface
                    .PrepareSurfaceMesh();
            }
        }
    }

    /// <summary>
    /// Computes start and end widths for the strakes in list order. An ordinary strake spans from
    /// the previous strake's seam to its own seam, and the first strake spans from the panel start.
    /// The end strake spans from the previous seam to the panel lengths. For example, with seams at
    /// 2000/2100 mm and then 3500/3600 mm, the second strake is 1500 mm wide at both ends.
    /// </summary>
    private void CalculateStrakesWidth(IList<PlateStrake> strakes,
        bool adjustLastPlateStrake=true)
    {
        try
        {
            for (var i = 0;
                 i < strakes.Count;
                 i++)
            {
                var currentStrake = strakes[i];
                currentStrake.UpdateWire();
                // The end strake uses LengthStartMillimeter and LengthEndMillimeter. With a panel
                // length of 8000 mm and a previous seam starting at 6000 mm, its start width is
                // 2000 mm. If there is no previous PathPositions seam, it takes the full panel
                // lengths.
                if (strakes[i].IsAtPanelEnd)
                {
                    if (i > 0 && strakes[i - 1].SeamEnd is PathPositions seamPath)
                    {
                        currentStrake.WidthStart.ValueInMillimeter =
                            LengthStartMillimeter -
                            seamPath.StartPosition
                                .DistanceFromPanelStartInMillimeter;
                        currentStrake.WidthEnd
                            .ValueInMillimeter =
                            LengthEndMillimeter -
                            seamPath.EndPosition
                                .DistanceFromPanelStartInMillimeter;
                    }
                    else
                    {
                        currentStrake.WidthStart
                            .ValueInMillimeter =
                            LengthStartMillimeter;
                        currentStrake.WidthEnd
                            .ValueInMillimeter =
                            LengthEndMillimeter;
                    }

                    if (adjustLastPlateStrake)
                    {
                        AdjustSeamPositionOnLastPlateStrake(currentStrake);
                    }
                }
                else if (currentStrake.CanEvaluateSeamEnd)
                {
                    if (i > 0)
                    {
                        // If the previous strake's seam cannot be evaluated, the method stops
                        // here, and this strake and all later ones keep their old widths.
                        if (!strakes[i - 1]
                                .CanEvaluateSeamEnd)
                        {
                            return;
                        }

                        // Seam ends are cast to PathPositions. A seam end of another type throws
                        // InvalidCastException, which the catch below reports to the console, and
                        // the remaining strakes are left unchanged.
                        currentStrake.WidthStart
                            .ValueInMillimeter =
                            ((PathPositions)currentStrake.SeamEnd).StartPosition
                            .DistanceFromPanelStartInMillimeter
                            -
                            ((PathPositions)strakes[i - 1].SeamEnd).StartPosition
                            .DistanceFromPanelStartInMillimeter;
                        currentStrake.WidthEnd
                            .ValueInMillimeter =

                            ((PathPositions)currentStrake.SeamEnd)
                            .EndPosition.DistanceFromPanelStartInMillimeter
                            -
                            ((PathPositions)strakes[i - 1].SeamEnd).EndPosition
                            .DistanceFromPanelStartInMillimeter;
                    }
                    else
                    {
                        currentStrake.WidthStart
                            .ValueInMillimeter =
                            ((PathPositions)currentStrake.SeamEnd).StartPosition
                            .DistanceFromPanelStartInMillimeter;
                        currentStrake.WidthEnd
                            .ValueInMillimeter =
                            ((PathPositions)currentStrake.SeamEnd).EndPosition
                            .DistanceFromPanelStartInMillimeter;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(
                "Error calculating width of strake: " +
                ex.Message);
        }

    }

    /// <summary>
    /// Recomputes the widths of all plate strakes, including the seam adjustment on the end strake.
    /// </summary>
    public void CalculateStrakesWidth()
    {
        CalculateStrakesWidth(GetAllPlateStrakes());
    }

    /// <summary>
    /// Panel lengths in millimetres at the start and end, used as the outer edge for the end
    /// strake's width. They are excluded from XML serialization.
    /// </summary>
    [XmlIgnore]
    public double LengthStartMillimeter { get; set; }
    [XmlIgnore]
    public double LengthEndMillimeter { get; set; }

    /// <summary>
    /// Data-flow update for the panel. It throws when StructuralPart or StructuralObject is
    /// missing, and otherwise refreshes the surface references and topology before updating the
    /// relations.
    /// </summary>
    public override void PerformAction(
        IDataFlowSource[] sourceArray)
    {
        if (StructuralPart == null ||
            StructuralObject == null)
        {
            throw new Exception(
                "Cannot PerformAction on Panel, StructuralPart or StructuralObject not set.");
        }

        // If IShapingInput has requested this Panel to update, refsurfaces should not be reinitialized
        if (sourceArray.OfType<GeometryContainer>()
                .Count() == sourceArray.Length)
        {
            // This early return also happens for an empty sourceArray, because zero
            // GeometryContainer sources equals a length of zero.
            return;
        }

        // We want to handle RefSurface differently, to ensure that topology for Panel is updated
        if (HaveRefSurfacesChanged())
        {
            // For this to happen, Panel RefSurfaces must be out of sync. This avoids typecast error in surface update listener entredge
            if (HaveRefSurfacesChanged())
            {
                // The surfaces are re-read and the references updated before InitializeTopology,
                // so the topology is built on the current surfaces.
                var surfaces = SurfaceHelper
                    .GetSurfacesForScantlingsToList();
                UpdateSurfaceReferences(surfaces
                    .Select(s => s).ToList());
                InitializeTopology();
            }
        }

        UpdateRelations(new List<ResultItem>(), false, false, true, true, false);
    }

    /// <summary>
    /// Intersects the plate topology with a plane, using the panel's sort criterion. On any
    /// exception it logs a warning, returns an empty face list and sets intersectCurve to null.
    /// </summary>
    public List<Face> IntersectPlateTopology(
        PlaneObject intersectionPlane, out Curve intersectCurve)
    {
        List<Face> result;
        try
        {
            result = PlateTopology.Intersect(
                intersectionPlane,
                FindSortCriterion(),
                true, out intersectCurve);
        }
        catch (Exception ex)
        {
            LogService.Warning(Constants
                    .LogServiceModellingCategory,
                "Failed to intersect panel", ex,
                false, true, true);
            intersectCurve = null;
            return new List<Face>();
        }

        return result;
    }

    /// <summary>
    /// Same as the overload above but for several intersection curves. On failure the curve list is
    /// empty rather than null.
    /// </summary>
    public List<Face> IntersectPlateTopology(
        PlaneObject intersectionPlane,
        out List<Curve> intersectCurves)
    {
        List<Face> result;
        try
        {
            result = PlateTopology.Intersect(
                intersectionPlane, FindSortCriterion(),
                true, out intersectCurves);
        }
        catch (Exception ex)
        {
            LogService.Warning(Constants
                    .LogServiceModellingCategory,
                "Failed to intersect panel", ex,
                false, true, true);
            intersectCurves = new List<Curve>();
            return new List<Face>();
        }

        return result;
    }

    /// <summary>
    /// Intersects with the first surface of another panel's plate topology. A null panel passes a
    /// null surface to Intersect, and any exception from that call leads to the logged empty
    /// result. The curves start as null so the catch path can return without assigning them.
    /// </summary>
    public List<Face> IntersectPlateTopology(Panel panel,
        out List<Curve> intersectionCurves)
    {
        List<Face> result;
        intersectionCurves = null;
        try
        {
            result = PlateTopology.Intersect(
                panel?.PlateTopology.GeometryPart.Surfaces
                    .FirstOrDefault(), FindSortCriterion(),
                true,
                out intersectionCurves);
        }
        catch (Exception ex)
        {
            LogService.Warning(Constants
                    .LogServiceModellingCategory,
                "Failed to intersect panel", ex,
                false, true, true);
            return new List<Face>();
        }

        return result;
    }

    /// <summary>
    /// Returns the curves where this panel meets the given surface. Curves already on the plate
    /// topology that share a limit name with the surface are reused, but only when the lookup also
    /// found faces on them. Otherwise the first surface concept on the panel is intersected
    /// directly, which gives null when the panel has no surface concept. Exceptions give an empty
    /// list.
    /// </summary>
    public List<Curve> GetIntersectionCurves(
        SurfaceConceptBase surface)
    {
        List<Curve> result;
        try
        {
            if (TryFindExistingIntersectionCurve(surface, out var intersectionCurves)?.Count > 0)
            {
                return intersectionCurves;
            }
            result = GetSurfaceConceptsOnPanel().FirstOrDefault()
                ?.Surface.GetIntersectionCurves(
                    surface.Surface, false);
        }
        catch (Exception ex)
        {
            LogService.Warning(Constants
                    .LogServiceModellingCategory,
                "Failed to intersect panel", ex,
                false, true, true);
            return new List<Curve>();
        }

        return result;
    }

    /// <summary>
    /// Looks on the plate topology for curves tagged with any limit name shared by this panel and
    /// the surface. It outputs those curves and returns the faces on their edges, each face once
    /// thanks to the HashSet. With no shared limit names, both lists are empty.
    /// </summary>
    private List<Face> TryFindExistingIntersectionCurve(
        SurfaceConceptBase intersectingSurface,
        out List<Curve> intersectionCurves)
    {
        var limitNames = new HashSet<string>(Utilities.GetLimitNames(this, intersectingSurface));
        intersectionCurves = new List<Curve>();

        if (limitNames.Count > 0)
        {
            var facesOnCurve =
                new HashSet<Face>();

            foreach (var curveReference in
                     PlateTopology.GeometryPart.Surfaces
                         .SelectMany(s => s
                             .CurveReferences))
            {
                if (curveReference.Curve.LimitNames.Any(limitNames.Contains))
                {
                    intersectionCurves.Add(curveReference.Curve);
                    facesOnCurve.UnionWith(
                        curveReference.Edges.SelectMany(e => e.Faces));
                }
            }

            return facesOnCurve.ToList();
        }

        return new List<Face>();
    }

    /// <summary>
    /// Intersects the EPP topology with a plane. Unlike the plate-topology versions, this has no
    /// exception handling, so failures reach the caller.
    /// </summary>
    public List<Face> IntersectEppTopology(
        PlaneObject limit,
        out Curve intersectCurve)
    {
        return EppTopology.Intersect(
            limit,
            FindSortCriterion(),
            false, out intersectCurve);
    }

    /// <summary>
    /// Asks the helper for the panel's intersection axis and sort criterion, and returns only the
    /// sort criterion.
    /// </summary>
    private EnumSortCriterion FindSortCriterion()
    {
        AxisAndSortCriterionHelper
            .GetPanelIntersectionAxisAndSortCriterion(
                this,
                out EnumIntersectPlane axis,
                out var sortCriterion);
        return sortCriterion;
    }

    #endregion
}
