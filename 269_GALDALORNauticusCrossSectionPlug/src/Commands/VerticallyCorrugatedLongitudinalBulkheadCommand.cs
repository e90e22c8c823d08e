/*
 * Builds and rebuilds a vertically corrugated longitudinal bulkhead in a cross-section part, made
 * of optional upper and lower stool tanks and a zig-zag corrugation panel, and checks the inputs
 * before anything is created. The public create overloads lead into one private method that checks
 * the limits and inputs, opens a geometry undo scope, creates the bulkhead and sets its
 * parameters, then places UV nodes through SetNodes, builds the geometry, and creates or updates
 * the scantlings panels. SetNodes always runs in the same order: upper stool, then lower stool,
 * then corrugation. The stool node heights are expressions that refer to point-reference objects,
 * so they follow the limit surfaces unless splitting replaces them with fixed Z values from plane
 * intersections. RegenerateFromParameters deletes every node of an existing bulkhead and replays
 * the same placement with splitting always on. RegenerateCorrugation redoes only the corrugation
 * profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Holds no state of its own. Everything these methods produce is stored on the bulkhead
    /// object, its parameter set and its panels, so every method reads its inputs back from
    /// bulkhead.BulkheadParameters.
    /// </summary>
    public static class CreateVerticallyCorrugatedLongitudinalBulkheadCommand
    {
        /// <summary>
        /// Overload for callers that have limit surface objects. Both limit function types are
        /// passed as UNDEFINED, so each of lowerLimit and upperLimit must be non-null or the
        /// private worker throws. The minZ and maxZ defaults of -1000 and 1000 are passed through
        /// to CreateCorrugationLimits.
        /// </summary>
        public static void CreateVerticallyCorrugatedLongitudinalBulkhead(CrossSectionPart part, string name, LengthParameter yPosition, VerticalCorrugationParameters vCorrParams,
            BulkheadStoolParameters upperStoolParams, BulkheadStoolParameters lowerStoolParams, double fbdg1, double fbdg2, double fbdg3, bool corrugationInCompression,
            string boundaryCondition, SurfaceConceptBase lowerLimit = null, SurfaceConceptBase upperLimit = null, double minZ = -1000, double maxZ = 1000)
        {
            CreateVerticallyCorrugatedLongitudinalBulkhead(part, name, yPosition, vCorrParams, upperStoolParams, lowerStoolParams, fbdg1, fbdg2, fbdg3, corrugationInCompression,
                boundaryCondition, lowerLimit, upperLimit, EnumSurfaceFunctionType.UNDEFINED, EnumSurfaceFunctionType.UNDEFINED, minZ, maxZ);
        }

        /// <summary>
        /// Overload for callers that name the limits by surface function type. The limit objects
        /// are passed as null, so each function type must be something other than UNDEFINED, or the
        /// worker throws "No lower limit defined" or "No upper limit defined".
        /// </summary>
        public static void CreateVerticallyCorrugatedLongitudinalBulkhead(CrossSectionPart part, string name, LengthParameter yPosition, VerticalCorrugationParameters vCorrParams,
            BulkheadStoolParameters upperStoolParams, BulkheadStoolParameters lowerStoolParams, double fbdg1, double fbdg2, double fbdg3, bool corrugationInCompression,
            string boundaryCondition, EnumSurfaceFunctionType lowerLimitFunctionType, EnumSurfaceFunctionType upperLimitFunctionType, double minZ = -1000, double maxZ = 1000)
        {
            CreateVerticallyCorrugatedLongitudinalBulkhead(part, name, yPosition, vCorrParams, upperStoolParams,
                lowerStoolParams, fbdg1, fbdg2, fbdg3, corrugationInCompression, boundaryCondition, null, null, lowerLimitFunctionType,
                upperLimitFunctionType, minZ, maxZ);
        }

        /// <summary>
        /// All creation steps run in a fixed order: checks, validation, naming, undo scope, object
        /// creation, parameter input, panel creation, node placement, geometry build, corrugation
        /// limits, scantlings, selection. Each step reads state that the step before it wrote, so
        /// moving a step changes what it sees.
        /// </summary>
        private static void CreateVerticallyCorrugatedLongitudinalBulkhead(CrossSectionPart part, string name, LengthParameter yPosition, VerticalCorrugationParameters vCorrParams,
            BulkheadStoolParameters upperStoolParams, BulkheadStoolParameters lowerStoolParams, double fbdg1, double fbdg2, double fbdg3, bool corrugationInCompression,
            string boundaryCondition, SurfaceConceptBase lowerLimit, SurfaceConceptBase upperLimit, EnumSurfaceFunctionType lowerLimitFunctionType, EnumSurfaceFunctionType upperLimitFunctionType,
            double minZ = -1000, double maxZ = 1000)
        {
            // Data-flow processing stays suspended for the whole construction. The geometry update
            // at the end of the method is started only after this scope has been disposed.
            using (new SuspendDataFlowServiceScope(false))
            {
                // A limit may be given either as a surface object or as a function type. The check
                // fails only when both are missing, and it throws before anything has been added
                // to the part.
                if (lowerLimit == null && lowerLimitFunctionType == EnumSurfaceFunctionType.UNDEFINED)
                {
                    throw new Exception("No lower limit defined");
                }

                if (upperLimit == null && upperLimitFunctionType == EnumSurfaceFunctionType.UNDEFINED)
                {
                    throw new Exception("No upper limit defined");
                }

                // Passes a null bulkhead, so the overlap checks compare the new Y position against
                // every existing corrugation panel and bulkhead in the part, with none skipped.
                InputValidation(yPosition, lowerStoolParams, upperStoolParams, vCorrParams, part, null);

                // The display name gets the Y position appended. For example, name "VCLB" and a Y
                // of 12500 mm give "VCLB 12500".
                var name2 = name + " " + yPosition.ValueInMillimeter;

                // The suggested name is null when the part has no PluginWorkspace ancestor. It
                // goes into the command string as the script name.
                var panelName = part.GetAncestor<PluginWorkspace>()?.SuggestConceptName($"{part.ScriptableName}_{name2}");
                // The undo scope records a script command built from the inputs. Complete further
                // down is reached only when every step succeeded; an exception leaves the scope to
                // be disposed without it.
                using (var undoScope = part.BeginGeometryUndoScope(GetCommandString(part, panelName, name2, yPosition, upperStoolParams, lowerStoolParams, vCorrParams, fbdg1, fbdg2, fbdg3), "Create vertically corrugated longitudinal bulkhead"))
                {
                    var vclb = part.CreateVerticallyCorrugatedLongitudinalBulkhead(name2);

                    using (new InitializationScope(false))
                    {
                        vclb.Name = name2;

                        // Stores the caller's inputs on the bulkhead's parameter set. From here
                        // on, every helper reads sizes and positions from vclb.BulkheadParameters
                        // rather than from the method arguments.
                        vclb.BulkheadParameters.SetInput(yPosition, upperStoolParams, lowerStoolParams, vCorrParams, fbdg1, fbdg2, fbdg3, corrugationInCompression,
                            boundaryCondition, lowerLimit, upperLimit);

                        // The upper stool's right height takes the left height's expression, so
                        // both sides of the upper stool follow one height value. This matches the
                        // script command, which records only the upper HeightLeft.
                        vclb.BulkheadParameters.StoolTop.HeightRight.Expression = vclb.BulkheadParameters.StoolTop.HeightLeft.Expression;
                        vclb.BulkheadParameters.StoolTop.HeightRight.Expression = vclb.BulkheadParameters.StoolTop.HeightLeft.Expression;

                        // The stool panels are created here, according to the parameters just set.
                        // SetNodes later asks UseStoolTop and UseStoolInnerBottom whether to place
                        // nodes on them.
                        vclb.CreateStoolTopPanelsIfNecessary();
                        vclb.CreateLowerStoolPanelsIfNecessary();

                        // The corrugation panel must exist before SetNodes, because
                        // InitializeGeneralPanelCorrugation reads CorrugationPanel.Value to get
                        // the general panel it fills.
                        vclb.CreateCorrugationPanel();
                    }

                    // Collects the panels changed when new stool segments are split at
                    // intersecting panels. It stays empty when the parameter SplitAtInnerStructure
                    // is false.
                    var changedPanels = new HashSet<GeneralPanel3DBase>();
                    var split = vclb.BulkheadParameters.SplitAtInnerStructure.Value;
                    // The last argument is true here, so each stool and corrugation stage opens
                    // its own InitializationScope. Regeneration passes false and relies on its
                    // outer service-suspension scope instead.
                    SetNodes(vclb, changedPanels, split, true);
                    using (new InitializationScope(false))
                    {
                        if (split)
                        {
                            // Only the panels that splitting touched are rebuilt, before the
                            // corrugation limits and the bulkhead's own geometry are built.
                            vclb.ParentPart.BuildAllGeometry(changedPanels.Cast<SurfaceConceptBase>().ToList(), GeometryAsyncService.Service);
                        }

                        // The corrugation is bounded by the given limit objects or function types,
                        // within the Z range from minZ to maxZ.
                        vclb.CreateCorrugationLimits(lowerLimit, upperLimit, lowerLimitFunctionType, upperLimitFunctionType, minZ, maxZ);

                        vclb.BuildGeometry(GeometryAsyncService.Service);

                        CreateOrUpdateScantlingsPanels(part, vclb);
                    }

                    part.SetObjectAsSelected(part.VerticallyCorrugatedLongitudinalBulkheads.Last());

                    // Marks the undo scope as successful, so the whole creation is recorded as one
                    // undoable step.
                    undoScope.Complete();
                }
            }

            // Runs after the suspend scope has been disposed, so the geometry update starts with
            // data flow active again. An exception thrown earlier skips this line.
            DataFlowService.Service.BeginUpdate("Geometry");
        }

        /// <summary>
        /// Panels other than the corrugation panel have an existing scantlings panel updated
        /// (stiffeners moved off stool nodes, last plate seam extended, topology rebuilt) or get a
        /// new one. The corrugation panel's scantlings panel is either rebuilt or created spanning
        /// the part from XStart to XEnd.
        /// </summary>
        private static void CreateOrUpdateScantlingsPanels(CrossSectionPart part, VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            // Stool panels and the bulkhead panel
            foreach (var gp3D in bulkhead.Panels.Where(p => p != bulkhead.CorrugationPanel.Value))
            {
                // A scantlings panel already exists when this is reached from regeneration; on
                // first creation the else branch creates one.
                var existing = gp3D.GetScantlingsPanel();
                if (existing != null)
                {
                    // Update stiffener locations in case the stool is deleted
                    foreach (var stif in existing.GetAllStiffeners())
                    {
                        // Only stiffeners whose path is a PathPositions are adjusted; stiffeners
                        // with other path kinds keep their references.
                        if (stif.Path is PathPositions pathPos)
                        {
                            UpdatePositionsReferencingDeletedNodes(pathPos, gp3D, bulkhead);
                        }
                    }

                    // When the panel size is increased, extend the last plate seam
                    if (existing.IsCoveredByPlates())
                    {
                        // Called only when plates cover the panel, so the plate strake list that
                        // ExtendLastPlate reads is expected to be non-empty.
                        ExtendLastPlate(existing);
                    }

                    // The topology is rebuilt after the stiffener positions and seams have been
                    // changed, so it picks up the new values.
                    existing.BuildTopology();
                }
                else
                {
                    gp3D.CreateScantlingsPanel();
                }
            }

            var existingScantlingsPanel = bulkhead.CorrugationPanel.Value.GetScantlingsPanel();
            if (existingScantlingsPanel != null)
            {
                existingScantlingsPanel.BuildTopology();
            }
            else
            {
                // The span is given as expression strings such as "Part1.XStart" and "Part1.XEnd",
                // so the scantlings panel follows later changes to the part's X range.
                var cp = bulkhead.CorrugationPanel.Value.CreateScantlingsPanel($"{part.ScriptableName}.XStart", $"{part.ScriptableName}.XEnd");
                // Bending efficiency is set only when the corrugation scantlings panel is created;
                // the rebuild branch above leaves an existing value as it is.
                cp.BendingEfficiency = 0;
            }
        }

        /// <summary>
        /// When the PathPositions of the stiffeners reference deleted nodes, project down on current panel
        /// </summary>
        private static void UpdatePositionsReferencingDeletedNodes(PathPositions pathPos, GeneralPanel3DBase gp3D, VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            // On a lower stool panel, a point keeps its distance below the scantlings geometry's
            // top, measured down from the stool panel's top. The out value here is the panel's
            // highest Z. Example: scantlings top 3.0 m and point Z 2.4 m give diff 0.6; with a
            // stool panel top of 2.8 m the new global Z is 2.2 m.
            if (IsPanelLowerStoolSide(gp3D, bulkhead, out var zMin))
            {
                // The start may lie anywhere on the panel and the end is tied to the panel end, so
                // the stiffener no longer depends on the old nodes.
                pathPos.StartPosition.StructureReference.ReferenceType = StructureReferenceType.AnyPositionOnThePanel;
                pathPos.EndPosition.StructureReference.ReferenceType = StructureReferenceType.EndPanel;

                var zMax = pathPos.Panel.PlateTopology.GeometryPart.BoundingBox.MaxPoint.Z;
                foreach (var pos in pathPos.Positions)
                {
                    // Set to no reference and project down
                    pos.StructureReference.ReferenceNode = null;
                    pos.StructureReference.ReferenceSurface = null;
                    pos.StructureReference.PanelObjectName = null;
                    // Positions with a point are re-expressed as an absolute global Z. Positions
                    // without one have their current distance from the panel start written back as
                    // an explicit value in millimetres.
                    if (pos.Point.HasValue)
                    {
                        var diff = zMax - pos.Point.Value.Z;
                        pos.DistanceReference.Value = EnumDistRef.GLOBALZ;
                        pos.DistanceValue.ValueInMeter = zMin - diff;
                    }
                    else
                    {
                        // Keep the distance
                        pos.DistanceValue.ValueInMillimeter = pos.DistanceFromPanelStartInMillimeter;
                    }
                }
            }
            else if (IsPanelUpperStoolSide(gp3D, bulkhead, out var inZMin))
            {
                pathPos.StartPosition.StructureReference.ReferenceType = StructureReferenceType.AnyPositionOnThePanel;
                pathPos.EndPosition.StructureReference.ReferenceType = StructureReferenceType.EndPanel;

                // Upper stool panels are measured upward from the scantlings geometry's bottom
                // instead. Example: bottom 18.0 m and point 18.5 m give diff 0.5; with a stool
                // panel bottom of 17.6 m the new global Z is 18.1 m.
                var partZMin = pathPos.Panel.PlateTopology.GeometryPart.BoundingBox.MinPoint.Z;
                foreach (var pos in pathPos.Positions)
                {
                    // Set to no reference and project down
                    pos.StructureReference.ReferenceNode = null;
                    pos.StructureReference.ReferenceSurface = null;
                    pos.StructureReference.PanelObjectName = null;
                    if (pos.Point.HasValue)
                    {
                        var diff = pos.Point.Value.Z - partZMin;
                        pos.DistanceReference.Value = EnumDistRef.GLOBALZ;
                        pos.DistanceValue.ValueInMeter = inZMin + diff;
                    }
                    else
                    {
                        // Keep the distance
                        pos.DistanceValue.ValueInMillimeter = pos.DistanceFromPanelStartInMillimeter;
                    }
                }
            }
        }

        /// <summary>
        /// Sets every position on the last strake's seam end to 100 m measured from the panel
        /// start, so that seam reaches past the end of the panel. A seam end that is not a
        /// PathPositions is left unchanged. Last() throws if the panel has no plate strakes.
        /// </summary>
        private static void ExtendLastPlate(Panel existing)
        {
            var lastSeamEndPosition = existing.GetAllPlateStrakes().Last().SeamEnd as PathPositions;
            if (lastSeamEndPosition != null)
            {
                foreach (var pos in lastSeamEndPosition.Positions)
                {
                    pos.DistanceValue.ValueInMeter = 100; // Must be bigger than the panel
                    pos.DistanceReference.Value = EnumDistRef.DistanceFromPanelStart; // From start
                }
            }
        }

        /// <summary>
        /// Matches only the left and right upper stool panels, not the bottom one. The out value is
        /// the panel's lowest Z, or -1 when there is no match; callers read it only when true is
        /// returned.
        /// </summary>
        private static bool IsPanelUpperStoolSide(GeneralPanel3DBase gp3D, VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, out double zMin)
        {
            if (bulkhead.StoolTopPanelLeft.Value == gp3D || bulkhead.StoolTopPanelRight.Value == gp3D)
            {
                zMin = gp3D.BoundingBox.MinPoint.Z;
                return true;
            }

            zMin = -1;
            return false;
        }

        /// <summary>
        /// Matches only the left and right inner-bottom stool panels, not the top one. The out
        /// value is the panel's highest Z, or -1 when there is no match.
        /// </summary>
        private static bool IsPanelLowerStoolSide(GeneralPanel3DBase gp3D, VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, out double zMax)
        {
            if (bulkhead.StoolInnerBottomPanelLeft.Value == gp3D || bulkhead.StoolInnerBottomPanelRight.Value == gp3D)
            {
                zMax = gp3D.BoundingBox.MaxPoint.Z;
                return true;
            }

            zMax = -1;
            return false;
        }

        /// <summary>
        /// Builds the script command recorded with the undo scope. The second argument becomes the
        /// script name given to GetScriptCommand, and the third goes into the argument list. The
        /// list order decides the argument positions in the replayed
        /// CreateVerticallyCorrugatedLongitudinalBulkhead call.
        /// </summary>
        private static string GetCommandString(CrossSectionPart part, string scriptName, string panelName, LengthParameter y, BulkheadStoolParameters us, 
            BulkheadStoolParameters ls, VerticalCorrugationParameters vc, double fbdg1, double fbdg2, double fbdg3)
        {
            var paramList = new List<object>
            {
                part,
                y,
                panelName,
                vc.Height,
                vc.WidthFlange,
                vc.WidthProjection,
                us.HeightLeft,
                us.WidthLeft,
                us.WidthMid,
                us.WidthRight,
                ls.HeightLeft,
                ls.HeightRight,
                ls.WidthLeft,
                ls.WidthMid,
                ls.WidthRight,
                fbdg1,
                fbdg2,
                fbdg3
            };

            // The list is passed as an object array, so values keep their own types: parameter
            // objects, strings and doubles.
            return GeometryScriptCommandsBase.GetScriptCommand("CreateVerticallyCorrugatedLongitudinalBulkhead", scriptName, paramList.ToArray());
        }

        /// <summary>
        /// Stool nodes are placed only when that stool is in use; corrugation nodes are always
        /// placed. A missing stool simply skips its stage and adds nothing to changedSurfaces.
        /// </summary>
        private static void SetNodes(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, HashSet<GeneralPanel3DBase> changedSurfaces, bool split, bool useInitializationScope)
        {
            if (bulkhead.UseStoolTop())
            {
                InitializeGeneralPanelUpperStool(bulkhead, changedSurfaces, split, useInitializationScope);
            }
            if (bulkhead.UseStoolInnerBottom())
            {
                InitializeGeneralPanelLowerStool(bulkhead, changedSurfaces, split, useInitializationScope);
            }

            InitializeGeneralPanelCorrugation(bulkhead, useInitializationScope);
        }

        /// <summary>
        /// Traces the upper stool as three segments: an outer vertical from the limit surface at Y
        /// + mid/2 + left down to the stool height, a horizontal towards Y - mid/2 (or to 0 when
        /// there is no right part), and an outer vertical up at Y - mid/2 - right. Each stool panel
        /// has two general panels; NewNode is called on the first, and the last node of the second
        /// is then edited to the same U.
        /// </summary>
        private static void InitializeGeneralPanelUpperStool(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, ISet<GeneralPanel3DBase> changedSurfaces, bool split, bool useInitializationScope)
        {
            var paramSet = bulkhead.BulkheadParameters;
            // A parent part that is not a CrossSectionPart makes the method return without placing
            // any nodes.
            var part = paramSet.ParentPart as CrossSectionPart;
            if (part == null)
            {
                return;
            }

            // Both general panels used for the first vertical segment are taken from the
            // StoolTopPanelLeft panel.
            var generalPanelLeft = bulkhead.StoolTopPanelLeft.Value.GeneralPanels[0]; //GeneralPanelTopLeft
            var generalPanelRight = bulkhead.StoolTopPanelLeft.Value.GeneralPanels[1]; //GeneralPanelTopRight

            // Stays empty when no second limit is found; it is later used as the snap target for
            // the outer right node.
            var intersectionLimitName = "";

            SurfaceConceptBase intersectionLimit;
            SurfaceConceptBase intersectionLimit2;
            double width;
            UVSegment uvsSegmentLeft;
            UVNode uvNodeLeft;
            UVNode uvNodeRight;
            UVNode lastuvNodeLeft;
            GeneralPanel generalPanelTop;
            GeneralPanel generalPanelLeftRight;

            // A null expression in a using statement is allowed in C# and disposes nothing, so the
            // InitializationScope exists only when useInitializationScope is true.
            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                // Finds the upper limit surface at the stool's outer left Y. Example: Y 10 m,
                // WidthMid 2 m and WidthLeft 1.5 m give 10 + 1 + 1.5 = 12.5 m.
                intersectionLimit = bulkhead.GetPanelLimit(paramSet.IntersectionPanelTop, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, paramSet.YPosition.ValueInMeter
                                       + paramSet.StoolTop.WidthMid.ValueInMeter * 0.5 + paramSet.StoolTop.WidthLeft.ValueInMeter, 100);
                // The first limit is required; a missing limit, or one without a scriptable name,
                // stops the upper stool.
                if (intersectionLimit?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }

                // Finds the limit at the outer right Y; with the sizes above this is 10 - 1 - 1.5
                // = 7.5 m.
                intersectionLimit2 = bulkhead.GetPanelLimit(paramSet.IntersectionPanelTop, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead,
                                            paramSet.YPosition.ValueInMeter - paramSet.StoolTop.WidthMid.ValueInMeter * 0.5 - paramSet.StoolTop.WidthRight.ValueInMeter, 100);
                // Together with the next check, a missing second limit is accepted only for a
                // centre-line bulkhead in a part that is not mirrored; every other combination
                // throws.
                if (intersectionLimit2 == null && bulkhead.BulkheadParameters.IsInCentreLine && part.IsMirrored)
                {
                    throw new Exception("Failed to create upper stool");
                }
                if (intersectionLimit2 == null && !bulkhead.BulkheadParameters.IsInCentreLine)
                {
                    throw new Exception("Failed to create upper stool");
                }

                if (intersectionLimit2 != null)
                {
                    intersectionLimitName = intersectionLimit2.ScriptableName;
                }

                // U of the outer left edge in millimetres; with the example sizes it is 10000 +
                // 1000 + 1500 = 12500 mm. The same width also positions the right-part point
                // references further down.
                width = paramSet.YPosition.ValueInMillimeter + paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0 + paramSet.StoolTop.WidthLeft.ValueInMillimeter;
                // The point reference gets its U as a text expression such as "12500 mm". Its Z
                // gives the height where the stool meets the limit surface.
                var pointRefLeftTop = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeft, $"{width} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefLeftTop?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }
                var pointRefRightTop = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRight, $"{width} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefRightTop?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }

                // These point references sit at the bulkhead's own Y. The inner nodes take their
                // heights from them minus the stool height.
                var pointRefLeft = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeft, $"{paramSet.YPosition.ValueInMillimeter} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefLeft?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }
                var pointRefRight = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRight, $"{paramSet.YPosition.ValueInMillimeter} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefRight?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }
                // NewNode returns the new segment through the out variable. The segment from the
                // second NewNode further down overwrites it, so the segment that gets typed is the
                // one ending at the inner node.
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeft.UVNodes[generalPanelLeft.UVNodes.Count - 1];
                uvNodeLeft.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter
                   + paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0 + paramSet.StoolTop.WidthLeft.ValueInMillimeter;
                // Point.Z is in metres; multiplying by 1000 mm turns it into a length, so the
                // node's V follows the point reference, and SnapPanelV names the limit surface the
                // node snaps to.
                uvNodeLeft.VPos.Expression = pointRefLeftTop.ScriptableName + ".Point.Z * (1000 mm)";
                uvNodeLeft.SnapPanelV = intersectionLimit.ScriptableName;

                uvNodeRight = generalPanelRight.UVNodes[generalPanelRight.UVNodes.Count - 1];
                uvNodeRight.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter
                   + paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0 + paramSet.StoolTop.WidthLeft.ValueInMillimeter;
                uvNodeRight.VPos.Expression = pointRefRightTop.ScriptableName + ".Point.Z * (1000 mm)";
                uvNodeRight.SnapPanelV = intersectionLimit.ScriptableName;

                // With splitting, the expressions are replaced by fixed Z values. A plane at the
                // node's U is cut with the limit surface and the points are sorted by increasing
                // Z; the lowest Z goes to the left general panel and the highest to the right.
                // Snapping is reset to the default because the nodes no longer follow the limit.
                if (split)
                {
                    var z = new LengthParameter("D").ValueInMeter;
                    var curve = Curve.CreateIntersectionCurve();
                    var uvNodePlane = new PlaneObject(EnumIntersectPlane.X, uvNodeLeft.UPos.ValueInMeter);
                    IntersectHelper.IntersectPlaneSurfaces(curve, uvNodePlane, EnumIntersectPlane.Z, z, EnumIntersectPlane.Y, 0, new List<Surface> { intersectionLimit.Surface }, EnumSortCriterion.IncreasingZ, null, null, 16);
                    // At least two intersection points are needed to give the two general panels
                    // their own heights.
                    if (curve.CurvePoints.Count < 2)
                    {
                        throw new Exception("Unable to intersect upper stool with inner bottom");
                    }

                    z = curve.CurvePoints.First().Z;
                    var z2 = curve.CurvePoints.Last().Z;

                    uvNodeLeft.VPos.ValueInMeter = z;
                    uvNodeRight.VPos.ValueInMeter = z2;
                    uvNodeLeft.SnapPanelV = UVNode.SnapPanelDefault;
                    uvNodeRight.SnapPanelV = UVNode.SnapPanelDefault;
                }

                // Second node at the inner edge Y + mid/2. Its V is the reference Z minus the
                // upper stool height. Example: a reference Z of 20 m and HeightLeft 2500 mm give
                // "Ref.Point.Z * (1000 mm) - 2500 mm", which is 17500 mm.
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeft.UVNodes[generalPanelLeft.UVNodes.Count - 1];
                uvNodeLeft.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter + paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0;
                uvNodeLeft.VPos.Expression = pointRefLeft.ScriptableName + ".Point.Z * (1000 mm) - " + paramSet.StoolTop.HeightLeft.ValueInMillimeter + " mm";

                uvNodeRight = generalPanelRight.UVNodes.Last();
                uvNodeRight.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter + paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0;
                uvNodeRight.VPos.Expression = pointRefRight.ScriptableName + ".Point.Z * (1000 mm) - " + paramSet.StoolTop.HeightLeft.ValueInMillimeter + " mm";

                // Kept so the horizontal segment's first node can be tied to this inner corner as
                // its master.
                lastuvNodeLeft = uvNodeLeft;
                CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegmentLeft, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_UpperStoolVertical1);
            }

            if (split)
            {
                // Splitting runs after the InitializationScope has closed. UnionWith ignores
                // panels that are already in the set, so a panel changed by several segments is
                // rebuilt once.
                changedSurfaces.UnionWith(generalPanelLeft.SplitNewSegmentAtIntersectingPanels(uvsSegmentLeft));
            }

            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                // The horizontal segment is placed on the general panels of the bottom panel of
                // the upper stool.
                generalPanelTop = bulkhead.StoolTopPanelBottom.Value.GeneralPanels[0]; //GeneralPanelBottomLeft
                var generalPanelBottom = bulkhead.StoolTopPanelBottom.Value.GeneralPanels[1]; //GeneralPanelBottomRight

                var pointRefLeft = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelTop, $"{paramSet.YPosition.ValueInMillimeter} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefLeft?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }
                var pointRefRight = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelBottom, $"{paramSet.YPosition.ValueInMillimeter} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefRight?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }

                generalPanelTop.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelTop.UVNodes.Last();
                // The new first node is made a slave of the vertical segment's inner node, joining
                // the two segments at that corner.
                uvNodeLeft.SetMasterNode(lastuvNodeLeft, true, true);

                generalPanelTop.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelTop.UVNodes.Last();

                // Without a right part the horizontal runs to U 0. Otherwise it ends at Y - mid/2;
                // with Y 10000 mm and WidthMid 2000 mm that is 9000 mm.
                var rightLimit = bulkhead.CanCreateRightPartOfStoolTank() ? paramSet.YPosition.ValueInMillimeter - paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0 : 0;
                // Uses HeightRight, which on creation holds the same expression as HeightLeft, so
                // the horizontal sits at the same height as the inner corner.
                var heightExpressionLeft = pointRefLeft.ScriptableName + ".Point.Z * (1000 mm) - " + paramSet.StoolTop.HeightRight.ValueInMillimeter + " mm";
                var heightExpressionRight = pointRefRight.ScriptableName + ".Point.Z * (1000 mm) - " + paramSet.StoolTop.HeightRight.ValueInMillimeter + " mm";
                uvNodeLeft.UPos.ValueInMillimeter = rightLimit;
                uvNodeLeft.VPos.Expression = heightExpressionLeft;

                uvNodeRight = generalPanelBottom.UVNodes.Last();
                uvNodeRight.UPos.ValueInMillimeter = rightLimit;
                uvNodeRight.VPos.Expression = heightExpressionRight;

                CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegmentLeft, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_UpperStoolHorizontal);
            }

            if (split)
            {
                changedSurfaces.UnionWith(generalPanelTop.SplitNewSegmentAtIntersectingPanels(uvsSegmentLeft));
            }

            // Without a right part the upper stool ends after the horizontal segment, and the
            // second limit is not used.
            if (!bulkhead.CanCreateRightPartOfStoolTank())
            {
                return;
            }

            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                // The end node of the horizontal becomes the master of the right vertical's first
                // node.
                var lastuvNodeRight = uvNodeLeft;
                generalPanelLeftRight = bulkhead.StoolTopPanelRight.Value.GeneralPanels[0]; //GeneralPanelRightLeft
                var generalPanelRightRight = bulkhead.StoolTopPanelRight.Value.GeneralPanels[1]; //GeneralPanelRightRight
                var pointRefLeft = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeftRight, $"{width} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefLeft?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }
                var pointRefRight = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRightRight, $"{width} mm", "D", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, useInitializationScope);
                if (pointRefRight?.ScriptableName == null)
                {
                    throw new Exception("Failed to create upper stool");
                }

                generalPanelLeftRight.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeftRight.UVNodes.Last();
                uvNodeLeft.SetMasterNode(lastuvNodeRight, true, true);

                generalPanelLeftRight.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeftRight.UVNodes[generalPanelLeftRight.UVNodes.Count - 1];
                // Outer right edge at Y - mid/2 - right; with the example sizes this is 7500 mm.
                uvNodeLeft.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter - paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0
                   - paramSet.StoolTop.WidthRight.ValueInMillimeter;
                uvNodeLeft.VPos.Expression = pointRefLeft.ScriptableName + ".Point.Z * (1000 mm)";
                // Snaps to the second limit by name; this is the empty string when no second limit
                // was found.
                uvNodeLeft.SnapPanelV = intersectionLimitName;

                uvNodeRight = generalPanelRightRight.UVNodes[generalPanelRightRight.UVNodes.Count - 1];
                uvNodeRight.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter - paramSet.StoolTop.WidthMid.ValueInMillimeter / 2.0
                   - paramSet.StoolTop.WidthRight.ValueInMillimeter;
                uvNodeRight.VPos.Expression = pointRefRight.ScriptableName + ".Point.Z * (1000 mm)";

                CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegmentLeft, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_UpperStoolVertical1);
            }

            // Splitting of the right vertical happens only when a second limit exists, and unlike
            // the first two segments it happens inside this branch.
            if (split && intersectionLimit2 != null)
            {
                double z = new LengthParameter("D").ValueInMeter;
                var curve = Curve.CreateIntersectionCurve();
                var uvNodePlane = new PlaneObject(EnumIntersectPlane.X, uvNodeLeft.UPos.ValueInMeter);
                IntersectHelper.IntersectPlaneSurfaces(curve, uvNodePlane, EnumIntersectPlane.Z, z, EnumIntersectPlane.Y, 0, new List<Surface> { intersectionLimit2.Surface }, EnumSortCriterion.IncreasingZ, null, null, 16);
                if (curve.CurvePoints.Count < 2)
                {
                    throw new Exception("Unable to intersect lower stool with inner bottom");
                }

                z = curve.CurvePoints.First().Z;
                var z2 = curve.CurvePoints.Last().Z;

                uvNodeLeft.VPos.ValueInMeter = z;
                uvNodeRight.VPos.ValueInMeter = z2;
                uvNodeLeft.SnapPanelV = UVNode.SnapPanelDefault;
                uvNodeRight.SnapPanelV = UVNode.SnapPanelDefault;

                changedSurfaces.UnionWith(generalPanelLeftRight.SplitNewSegmentAtIntersectingPanels(uvsSegmentLeft));
            }
            else if (intersectionLimit2 != null)
            {
                using (useInitializationScope ? new InitializationScope(false) : null)
                {
                    // Without splitting, the right general panel's node also snaps to the second
                    // limit, matching the left node.
                    uvNodeRight.SnapPanelV = intersectionLimitName;
                }
            }
        }

        /// <summary>
        /// Builds the lower stool the same way as the upper stool, but upward from the inner-bottom
        /// limit. The vertical segments rise from the limit at the outer edges to the stool height
        /// above the inner-bottom point references, and a horizontal joins them at the top. Here
        /// GetPanelLimit gets 0 as its last argument, and the point references use "0 m" as their
        /// second coordinate.
        /// </summary>
        private static void InitializeGeneralPanelLowerStool(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, ISet<GeneralPanel3DBase> changedSurfaces, bool split, bool useInitializationScope)
        {
            var paramSet = bulkhead.BulkheadParameters;

            var generalPanelLeft = bulkhead.StoolInnerBottomPanelLeft.Value.GeneralPanels[0]; //GeneralPanelTopLeft
            var generalPanelRight = bulkhead.StoolInnerBottomPanelLeft.Value.GeneralPanels[1]; //GeneralPanelTopRight

            var part = paramSet.ParentPart as CrossSectionPart;
            if (part == null)
            {
                return;
            }

            SurfaceConceptBase intersectionLimit;
            SurfaceConceptBase intersectionLimit2;
            string intersectionName2;
            double width;
            UVSegment uvsSegmentLeft;
            UVNode uvNodeLeft;
            UVNode uvNodeRight;

            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                // Finds the inner-bottom limit at the outer left Y of the lower stool, from
                // IntersectionPanelBottom.
                intersectionLimit = bulkhead.GetPanelLimit(paramSet.IntersectionPanelBottom.Value, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit,
                                            paramSet.YPosition.ValueInMeter + paramSet.StoolInnerBottom.WidthMid.ValueInMeter * 0.5 + paramSet.StoolInnerBottom.WidthLeft.ValueInMeter, 0);
                // With no inner-bottom limit no lower stool can be built, so creation stops here.
                if (intersectionLimit == null)
                {
                    throw new Exception("Error Vertically corrugated longitudinal bulkhead - no inner bottom found");
                }

                var intersectionLimitName = intersectionLimit.ScriptableName;
                // A missing limit at the outer right is accepted on the same condition as for the
                // upper stool: a centre-line bulkhead in a part that is not mirrored.
                intersectionLimit2 = bulkhead.GetPanelLimit(paramSet.IntersectionPanelBottom.Value, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit,
                                            paramSet.YPosition.ValueInMeter - paramSet.StoolInnerBottom.WidthMid.ValueInMeter * 0.5 - paramSet.StoolInnerBottom.WidthRight.ValueInMeter, 0);
                if (intersectionLimit2 == null && bulkhead.BulkheadParameters.IsInCentreLine && part.IsMirrored)
                {
                    throw new Exception("Failed to create upper stool");
                }
                if (intersectionLimit2 == null && !bulkhead.BulkheadParameters.IsInCentreLine)
                {
                    throw new Exception("Failed to create upper stool");
                }
                // Null when no second limit exists; the right-hand snap targets then also get
                // null.
                intersectionName2 = intersectionLimit2?.ScriptableName;

                // These references use the Y position's expression rather than its value, so they
                // stay linked to the parameter.
                var pointRefLeftBottom = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeft, paramSet.YPosition.Expression, "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefLeftBottom?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }
                var pointRefRightBottom = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRight, paramSet.YPosition.Expression, "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefRightBottom?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }

                width = paramSet.YPosition.ValueInMillimeter + paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0 + paramSet.StoolInnerBottom.WidthLeft.ValueInMillimeter;
                var pointRefLeft = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeft, $"{width}mm", "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefLeft?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }
                var pointRefRight = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRight, $"{width}mm", "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefRight?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }

                // First vertical stool shell: UL -> LL
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                // The outer node starts at V "0m" and is snapped onto the inner-bottom limit,
                // which sets its actual height.
                uvNodeLeft = generalPanelLeft.UVNodes[generalPanelLeft.UVNodes.Count - 1];
                uvNodeLeft.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter + paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0 + paramSet.StoolInnerBottom.WidthLeft.ValueInMillimeter;
                uvNodeLeft.VPos.Expression = "0m";
                uvNodeLeft.SnapPanelV = intersectionLimitName;

                uvNodeRight = generalPanelRight.UVNodes[generalPanelRight.UVNodes.Count - 1];
                uvNodeRight.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter + paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0 + paramSet.StoolInnerBottom.WidthLeft.ValueInMillimeter;
                uvNodeRight.VPos.Expression = "0m";
                uvNodeRight.SnapPanelV = intersectionLimitName;

                // With splitting, the limit surface is cut directly by a plane at the node's U,
                // and the lowest and highest Z become fixed heights for the two general panels.
                if (split)
                {
                    var heightLeft = Curve.CreateIntersectionCurve();
                    intersectionLimit.Surface.IntersectPlane(heightLeft, new PlaneObject(EnumIntersectPlane.X, uvNodeLeft.UPos.ValueInMeter), null, null,
                        EnumSortCriterion.IncreasingZ, 16);
                    if (heightLeft.CurvePoints.Count < 2)
                    {
                        throw new Exception("Unable to intersect lower stool with inner bottom");
                    }

                    var h = heightLeft.CurvePoints.First().Z;
                    var h2 = heightLeft.CurvePoints.Last().Z;

                    uvNodeLeft.VPos.ValueInMeter = h;
                    uvNodeRight.VPos.ValueInMeter = h2;
                    uvNodeLeft.SnapPanelV = UVNode.SnapPanelDefault;
                    uvNodeRight.SnapPanelV = UVNode.SnapPanelDefault;
                }

                // Second vertical stool shell: UR -> LR
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                // Inner node at Y + mid/2, raised by the lower HeightLeft above the reference.
                // Example: a reference Z of 1.5 m and a 3000 mm height give 1500 + 3000 = 4500 mm.
                uvNodeLeft = generalPanelLeft.UVNodes.Last();
                uvNodeLeft.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter + paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0;
                uvNodeLeft.VPos.Expression = pointRefLeftBottom.ScriptableName + ".Point.Z * (1000 mm) + " + paramSet.StoolInnerBottom.HeightLeft.ValueInMillimeter + " mm";

                uvNodeRight = generalPanelRight.UVNodes.Last();
                uvNodeRight.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter + paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0;
                uvNodeRight.VPos.Expression = pointRefRightBottom.ScriptableName + ".Point.Z * (1000 mm) + " + paramSet.StoolInnerBottom.HeightLeft.ValueInMillimeter + " mm";

                CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegmentLeft, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_LowerStoolVertical1);
            }

            if (split)
            {
                changedSurfaces.UnionWith(generalPanelLeft.SplitNewSegmentAtIntersectingPanels(uvsSegmentLeft));
            }

            // The horizontal top of the lower stool is placed on the general panels of
            // StoolInnerBottomPanelTop, replacing the general panel variables used above.
            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                //GeneralPanelTopBottomLeft
                generalPanelLeft = bulkhead.StoolInnerBottomPanelTop.Value.GeneralPanels[0];
                //GeneralPanelTopBottomRight
                generalPanelRight = bulkhead.StoolInnerBottomPanelTop.Value.GeneralPanels[1];

                var pointRefLeftBottom = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeft, paramSet.YPosition.Expression, "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefLeftBottom?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }
                var pointRefRightBottom = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRight, paramSet.YPosition.Expression, "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefRightBottom?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }

                //connect to vertical 1
                var lastUVNodeLeft = uvNodeLeft;
                // The new first node is tied to the inner corner of the first vertical as its
                // master, so the horizontal starts there.
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeft.UVNodes.Last();
                uvNodeLeft.SetMasterNode(lastUVNodeLeft, true, true);

                //connect to vertical 2
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeft.UVNodes.Last();
                // Ends at Y - mid/2 when a right part can be made, otherwise at U 0.
                double yPosition = bulkhead.CanCreateRightPartOfStoolTank() ? paramSet.YPosition.ValueInMillimeter - paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0 : 0.0;
                // The far end of the horizontal uses the lower HeightRight, so the top of the
                // lower stool may slope when the two heights differ.
                var exprHeightLeft = pointRefLeftBottom.ScriptableName + ".Point.Z * (1000 mm) + " + paramSet.StoolInnerBottom.HeightRight.ValueInMillimeter + " mm";
                uvNodeLeft.UPos.ValueInMillimeter = yPosition;
                uvNodeLeft.VPos.Expression = exprHeightLeft;

                uvNodeRight = generalPanelRight.UVNodes.Last();
                uvNodeRight.UPos.ValueInMillimeter = yPosition;
                // Each general panel takes its height from its own point reference.
                uvNodeRight.VPos.Expression = pointRefRightBottom.ScriptableName + ".Point.Z * (1000 mm) + " + paramSet.StoolInnerBottom.HeightRight.ValueInMillimeter + " mm";

                CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegmentLeft, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_LowerStoolHorizontal);
            }

            if (split)
            {
                changedSurfaces.UnionWith(generalPanelLeft.SplitNewSegmentAtIntersectingPanels(uvsSegmentLeft));
            }

            // Without a right part the lower stool ends after the horizontal segment.
            if (!bulkhead.CanCreateRightPartOfStoolTank())
            {
                return;
            }

            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                //GeneralPanelInnerBottomRightLeft 
                generalPanelLeft = bulkhead.StoolInnerBottomPanelRight.Value.GeneralPanels[0];
                //GeneralPanelInnerBottomRightRight
                generalPanelRight = bulkhead.StoolInnerBottomPanelRight.Value.GeneralPanels[1];

                var pointRefLeftTop = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelLeft, $"{width}mm", "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefLeftTop?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }
                var pointRefRightTop = VerticallyCorrugatedLongitudinalBulkhead3D.SetPointReferenceOnStoolTank(generalPanelRight, $"{width}mm", "0 m", intersectionLimit, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit, useInitializationScope);
                if (pointRefRightTop?.ScriptableName == null)
                {
                    throw new Exception("Failed to create lower stool");
                }

                //connect to vertical 1
                var lastUVNodeLeft = uvNodeLeft;
                // The right vertical's first node is tied to the end of the horizontal as its
                // master.
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeft.UVNodes.Last();
                uvNodeLeft.SetMasterNode(lastUVNodeLeft, true, true);

                //connect to vertical 2
                generalPanelLeft.NewNode(true, out uvsSegmentLeft);
                uvNodeLeft = generalPanelLeft.UVNodes.Last();
                // Outer right U at Y - mid/2 - right. Its height comes from the point reference
                // and the snap to the second limit.
                uvNodeLeft.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter - paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0 - paramSet.StoolInnerBottom.WidthRight.ValueInMillimeter;
                uvNodeLeft.VPos.Expression = pointRefLeftTop.ScriptableName + ".Point.Z * (1000 mm)";
                uvNodeLeft.SnapPanelV = intersectionName2;

                uvNodeRight = generalPanelRight.UVNodes.Last();
                uvNodeRight.UPos.ValueInMillimeter = paramSet.YPosition.ValueInMillimeter - paramSet.StoolInnerBottom.WidthMid.ValueInMillimeter / 2.0 - paramSet.StoolInnerBottom.WidthRight.ValueInMillimeter;
                uvNodeRight.VPos.Expression = pointRefRightTop.ScriptableName + ".Point.Z * (1000 mm)";

                // With splitting and a second limit, the right vertical gets fixed heights from
                // the second limit's plane cut, and snapping is cleared.
                if (split && intersectionLimit2 != null)
                {
                    var heightLeft = Curve.CreateIntersectionCurve();
                    intersectionLimit2.Surface.IntersectPlane(heightLeft, new PlaneObject(EnumIntersectPlane.X, uvNodeLeft.UPos.ValueInMeter), null, null,
                        EnumSortCriterion.IncreasingZ, 16);
                    if (heightLeft.CurvePoints.Count < 2)
                    {
                        throw new Exception("Unable to intersect lower stool with inner bottom");
                    }

                    var h = heightLeft.CurvePoints.First().Z;
                    var h2 = heightLeft.CurvePoints.Last().Z;

                    uvNodeLeft.VPos.ValueInMeter = h;
                    uvNodeRight.VPos.ValueInMeter = h2;
                    uvNodeLeft.SnapPanelV = UVNode.SnapPanelDefault;
                    uvNodeRight.SnapPanelV = UVNode.SnapPanelDefault;
                }
                else if (intersectionLimit2 != null)
                {
                    // Without splitting, the right general panel's node snaps to the second limit
                    // as well.
                    uvNodeRight.SnapPanelV = intersectionName2;
                }

                CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegmentLeft, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_LowerStoolVertical1);
            }

            if (split)
            {
                // The last vertical is split whenever splitting is on, whether or not a second
                // limit was found.
                changedSurfaces.UnionWith(generalPanelLeft.SplitNewSegmentAtIntersectingPanels(uvsSegmentLeft));
            }
        }

        /// <summary>
        /// Traces the corrugation as a zig-zag in the first general panel of the corrugation panel.
        /// U advances from XStart in steps of flange + projection width, with two nodes per step at
        /// one V, one flange width apart, while V alternates between Y + h/2 and Y - h/2. The
        /// profile ends on a node at XEnd, either one that lands there within tolerance or the
        /// first one past it, which is clipped back onto XEnd.
        /// </summary>
        private static void InitializeGeneralPanelCorrugation(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead, bool useInitializationScope)
        {
            using (useInitializationScope ? new InitializationScope(false) : null)
            {
                var vclbParameters = bulkhead?.BulkheadParameters;
                if (vclbParameters == null)
                {
                    throw new Exception("No bulkhead parameters defined.");
                }

                var csp = vclbParameters.VerticalCorrugation.CorrugationStart.Value;
                // A parent part that is not a CrossSectionPart leaves the corrugation panel
                // without nodes.
                var part = vclbParameters.ParentPart as CrossSectionPart;

                if (part == null)
                {
                    return;
                }

                // When the workspace has a frame table, node U values are stored as frame
                // expressions, so they follow the frame table rather than staying fixed in
                // millimetres.
                var workspaceSvc = ServiceContainer.Current.Resolve<IWorkspaceService>();
                var frameTable = workspaceSvc?.CurrentWorkspace.Items.OfType<IFrameTable>().FirstOrDefault();

                var vCoords = GetCorrugationStartVCoordinate(csp, vclbParameters);

                var predefinedPanel = bulkhead.CorrugationPanel.Value;
                var solidGeneralPanel = predefinedPanel.GeneralPanels[0];
                bool left = true;
                var allowIncompleteCorrugation = false;

                var totalWidth = part.XEnd.ValueInMeter - part.XStart.ValueInMeter;
                var corrWidth = vclbParameters.VerticalCorrugation.FlangeWidth.ValueInMeter + vclbParameters.VerticalCorrugation.WidthProj.ValueInMeter;

                // Gives the number of loop passes. Example: a part 20 m long with corrugation
                // width 1.4 m gives (2·20/1.4 + 1)/2 ≈ 14.79, which rounds up to 15, and the loop
                // runs 16 times. The last step starts at 21 m, which exceeds XEnd, so the clipping
                // branch ends the profile.
                var lengthTowardsEnd = (2 * totalWidth / corrWidth + 1) / 2;
                var numberOfGoes = (int)Math.Ceiling(lengthTowardsEnd);

                // Worked example with XStart 0, flange 800, projection 600, height 1000 and Y
                // 10000 mm, starting at Middle. Pass 0 gives nodes (0,10000) and (800,10000). left
                // turns false after pass 0, so pass 1 gives (1400,9500) and (2200,9500), and pass
                // 2 gives (2800,10500) and (3600,10500).
                for (int i = 0; i < numberOfGoes + 1; i++)
                {
                    double v;
                    if (i == 0)
                    {
                        v = vCoords.StartInMillimeter;
                    }
                    else if (left)
                    {
                        v = vCoords.LeftInMillimeter;
                    }
                    else
                    {
                        v = vCoords.RightInMillimeter;
                    }

                    var u = part.XStart.ValueInMillimeter +
                            i * (vclbParameters.VerticalCorrugation.FlangeWidth.ValueInMillimeter + vclbParameters.VerticalCorrugation.WidthProj.ValueInMillimeter);

                    if (solidGeneralPanel.UVNodes.Count > 0)
                    {
                        var lastU = solidGeneralPanel.UVNodes.Last().UPos.ValueInMillimeter;
                        var lastV = solidGeneralPanel.UVNodes.Last().VPos.ValueInMillimeter;
                        // A sign change in V between the last node and the next one means the web
                        // crosses V 0, so an extra node is inserted at V 0. This can happen for a
                        // bulkhead near the centre line. Example: from (800, 500) to (1400, -500)
                        // the web crosses at U 1100.
                        if (lastV * v < -Tolerance.Snap1D)
                        {
                            var uOld = StraightLine.GetUOnLinearInterpolant(0, lastU, lastV, u, v);

                            solidGeneralPanel.NewNode(false, out var uvSegment);
                            var uvNode1 = solidGeneralPanel.UVNodes.Last();
                            // The crossing node's U is either converted to the nearest frame
                            // expression or stored directly in millimetres.
                            if (frameTable != null)
                            {
                                uvNode1.UPos.Expression = FrameUtils.FrameToFrameExpression(frameTable.GetFrameNoAtPos(uOld));
                            }
                            else
                            {
                                uvNode1.UPos.ValueInMillimeter = uOld;
                            }

                            uvNode1.VPos.ValueInMillimeter = 0;

                            CrossSectionCommandBase.SetStraightSegmentProperties(uvSegment, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_Corrugation1);
                        }
                    }

                    solidGeneralPanel.NewNode(allowIncompleteCorrugation, out var uvsSegment);
                    var uvNode = solidGeneralPanel.UVNodes.Last();
                    if (frameTable != null)
                    {
                        uvNode.UPos.Expression = FrameUtils.FrameToFrameExpression(frameTable.GetFrameNoAtPos(u));
                    }
                    else
                    {
                        uvNode.UPos.ValueInMillimeter = u;
                    }

                    uvNode.VPos.ValueInMillimeter = v;
                    CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegment, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_Corrugation1);

                    // A node that lands on XEnd within tolerance ends the profile exactly there.
                    if (Math.Abs(u - part.XEnd.ValueInMillimeter) < Tolerance.Snap1D)
                    {
                        return;
                    }

                    // When the node overshoots XEnd, it is moved back onto the line from the
                    // previous node and its U becomes XEnd's expression. Example: from (19600,
                    // 10500) to (21000, 9500), clipping at 20000 gives 10500 - 1000/1400·400 ≈
                    // 10214.3.
                    if (u > part.XEnd.ValueInMillimeter)
                    {
                        var lastUVNode = solidGeneralPanel.UVNodes[solidGeneralPanel.UVNodes.Count - 2];
                        var lastUVNode2 = solidGeneralPanel.UVNodes.Last();
                        var uLast = lastUVNode.UPos.ValueInMillimeter;
                        var uLast2 = lastUVNode2.UPos.ValueInMillimeter;
                        var vLast = lastUVNode.VPos.ValueInMillimeter;
                        var vLast2 = lastUVNode2.VPos.ValueInMillimeter;
                        var vNew = vLast + (vLast2 - vLast) / (uLast2 - uLast) * (part.XEnd.ValueInMillimeter - uLast);
                        uvNode.UPos.Expression = part.XEnd.Expression;
                        uvNode.VPos.ValueInMillimeter = vNew;
                        return;
                    }

                    // Second node of the flange: same V, one flange width further along. The next
                    // pass then adds the projection width and the other V, which forms the sloped
                    // web.
                    u += vclbParameters.VerticalCorrugation.FlangeWidth.ValueInMillimeter;
                    solidGeneralPanel.NewNode(allowIncompleteCorrugation, out uvsSegment);
                    uvNode = solidGeneralPanel.UVNodes.Last();
                    if (frameTable != null)
                    {
                        uvNode.UPos.Expression = FrameUtils.FrameToFrameExpression(frameTable.GetFrameNoAtPos(u));
                    }
                    else
                    {
                        uvNode.UPos.ValueInMillimeter = u;
                    }

                    uvNode.VPos.ValueInMillimeter = v;
                    CrossSectionCommandBase.SetStraightSegmentProperties(uvsSegment, EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_Corrugation1);

                    if (Math.Abs(u - part.XEnd.ValueInMillimeter) < Tolerance.Snap1D)
                    {
                        return;
                    }
                    // The same clipping as above, for a flange end that overshoots; here the
                    // interpolation is done by the StraightLine helper.
                    if (u > part.XEnd.ValueInMillimeter)
                    {
                        var lastUVNode = solidGeneralPanel.UVNodes[solidGeneralPanel.UVNodes.Count - 2];
                        var lastUVNode2 = solidGeneralPanel.UVNodes.Last();
                        var uLast = lastUVNode.UPos.ValueInMillimeter;
                        var uLast2 = lastUVNode2.UPos.ValueInMillimeter;
                        var vLast = lastUVNode.VPos.ValueInMillimeter;
                        var vLast2 = lastUVNode2.VPos.ValueInMillimeter;
                        var vNew = StraightLine.GetVOnLinearInterpolant(part.XEnd.ValueInMillimeter, uLast, vLast, uLast2, vLast2);
                        uvNode.UPos.Expression = part.XEnd.Expression;
                        uvNode.VPos.ValueInMillimeter = vNew;
                        return;
                    }

                    // Flips the side after every pass, including the first, so the pass after a
                    // Middle start uses the right V.
                    left = !left;
                }
            }
        }

        /// <summary>
        /// Left is Y + h/2 and Right is Y - h/2. Middle and Undefined start at Y itself. Example: Y
        /// 10000 mm and height 1000 mm give 10500, 9500 and 10000.
        /// </summary>
        private static CorrugationVCoordinates GetCorrugationStartVCoordinate(EnumCorrugationStart corrugationStart, VerticallyCorrugatedLongitudinalBulkhead vclbParam )
        {
            var valueLeft = vclbParam.YPosition.ValueInMillimeter + vclbParam.VerticalCorrugation.Height.ValueInMillimeter / 2.0;
            var valueRight = vclbParam.YPosition.ValueInMillimeter - vclbParam.VerticalCorrugation.Height.ValueInMillimeter / 2.0;
            var corrugationVCoordinates = new CorrugationVCoordinates { LeftInMillimeter = valueLeft, RightInMillimeter = valueRight };
            switch (corrugationStart)
            {
                case EnumCorrugationStart.Middle:
                    corrugationVCoordinates.StartInMillimeter = vclbParam.YPosition.ValueInMillimeter;
                    break;
                case EnumCorrugationStart.Left:
                    corrugationVCoordinates.StartInMillimeter = valueLeft;
                    break;
                case EnumCorrugationStart.Right:
                    corrugationVCoordinates.StartInMillimeter = valueRight;
                    break;
                case EnumCorrugationStart.Undefined:
                    corrugationVCoordinates.StartInMillimeter = vclbParam.YPosition.ValueInMillimeter;
                    break;
            }
            return corrugationVCoordinates;
        }

        /// <summary>
        /// Rebuilds an existing bulkhead from its stored parameters. The parameters are validated
        /// first (skipping the bulkhead itself in the overlap checks), every node is deleted,
        /// stools are added or removed, nodes are placed again with splitting forced on, and then
        /// the limits, geometry, scantlings and selection are redone. No undo scope is opened here.
        /// </summary>
        public static void RegenerateFromParameters(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            var part = bulkhead.GetAncestor<CrossSectionPart>();
            InputValidation(bulkhead.BulkheadParameters, part, bulkhead);

            // TryResolve is used here, so the geometry-and-rooms service may be absent; whatever
            // it returns is passed to the suspend scope.
            var globalGeometry = ServiceContainer.Current.TryResolve<IGlobalGeometryAndRoomsService>();

            using (new SuspendServicesScope(null, DataFlowService.Service, null, null, globalGeometry, false))
            {
                //Remove limits that are no longer relevent
                var panels = bulkhead.GetPanelsSortedByParameterDependency().Reverse();
                // Panels are visited in reverse dependency order, so panels that depend on others
                // are cleared first.
                foreach (var panel in panels)
                {
                    if (panel is GeneralLimitPanel3D limitPanel)
                    {
                        // Walks the list from the end, so removing entries does not shift the ones
                        // still to be visited.
                        for (int i = limitPanel.OppositeLimits.Count - 1; i >= 0; i--)
                        {
                            var opposite = limitPanel.OppositeLimits[i];
                            limitPanel.OppositeLimits.Remove(opposite);
                        }
                    }
                    panel.DeleteAllNodes(true);
                }

                //Delete the stool panels if a stool side is resized to zero width/zero height
                bulkhead.CreateOrDeleteStoolPanels();

                var changedPanels = new HashSet<GeneralPanel3DBase>();
                // Splitting is always on during regeneration, unlike creation, which follows
                // SplitAtInnerStructure. The scope flag is false because the outer suspension
                // scope already surrounds the work.
                SetNodes(bulkhead, changedPanels, true, false);

                // The panels changed by splitting are rebuilt before the corrugation limits and
                // the bulkhead geometry.
                bulkhead.ParentPart.BuildAllGeometry(changedPanels.Cast<SurfaceConceptBase>().ToList(), GeometryAsyncService.Service);

                // Corrugation predefined limits
                bulkhead.CreateCorrugationLimits(bulkhead.BulkheadParameters.IntersectionPanelBottom, bulkhead.BulkheadParameters.IntersectionPanelTop,
                    EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_InnerBottomLimit,
                    EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_TransverseBulkhead, -1000, 1000);

                // The bulkhead's geometry is built after its corrugation limits have been
                // recreated from the stored intersection panels.
                bulkhead.BuildGeometry(GeometryAsyncService.Service);

                // Update scantlings
                CreateOrUpdateScantlingsPanels(part, bulkhead);

                // The regenerated bulkhead is selected again, the same way creation selects the
                // new one.
                part.SetObjectAsSelected(bulkhead);
            }
        }

        /// <summary>
        /// Regenerate corrugation panel
        /// </summary>
        public static void RegenerateCorrugation(VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            // A bulkhead without a corrugation panel is left unchanged.
            if (!bulkhead.CorrugationPanel.HasValue)
            {
                return;
            }

            using (new InitializationScope(false))
            {
                var cp = bulkhead.CorrugationPanel.Value;
                // Old UV nodes and curves are cleared on every general panel of the corrugation
                // panel, and the new profile is built, all within the suspended-build scope for
                // that panel.
                using (new SuspendBuildGeometryScope(cp))
                {
                    foreach (var gp in cp.GeneralPanels)
                    {
                        gp.DeleteUVNodes(true);
                        gp.Curve = null;
                    }

                    // Passes true, so the corrugation stage opens its own InitializationScope
                    // inside the outer one.
                    InitializeGeneralPanelCorrugation(bulkhead, true);
                }
            }
        }

        /// <summary>
        /// Maps the stored parameter names onto the input types, FlangeWidth to WidthFlange and
        /// WidthProj to WidthProjection, so regeneration runs exactly the checks that creation
        /// runs.
        /// </summary>
        private static void InputValidation(VerticallyCorrugatedLongitudinalBulkhead paramSet, CrossSectionPart part, VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            // Copy the parameters object, allows validating input before modifying the actual parameters

            var lowerStool = new BulkheadStoolParameters
            {
                HeightLeft = paramSet.StoolInnerBottom.HeightLeft,
                HeightRight = paramSet.StoolInnerBottom.HeightRight,
                WidthLeft = paramSet.StoolInnerBottom.WidthLeft,
                WidthMid = paramSet.StoolInnerBottom.WidthMid,
                WidthRight = paramSet.StoolInnerBottom.WidthRight
            };
            var upperStool = new BulkheadStoolParameters
            {
                HeightLeft = paramSet.StoolTop.HeightLeft,
                HeightRight = paramSet.StoolTop.HeightRight,
                WidthLeft = paramSet.StoolTop.WidthLeft,
                WidthMid = paramSet.StoolTop.WidthMid,
                WidthRight = paramSet.StoolTop.WidthRight
            };
            var vertCorr = new VerticalCorrugationParameters
            {
                Height = paramSet.VerticalCorrugation.Height,
                WidthFlange = paramSet.VerticalCorrugation.FlangeWidth,
                WidthProjection = paramSet.VerticalCorrugation.WidthProj
            };

            InputValidation(paramSet.YPosition, lowerStool, upperStool, vertCorr, part, bulkhead);
        }

        /// <summary>
        /// Checks run in this order: nulls, the Y domain against the hull half-breadth, corrugation
        /// height against stool width, flange width, and overlap with other corrugation panels and
        /// bulkheads. The first failing check throws, before any model change.
        /// </summary>
        private static void InputValidation(LengthParameter yPos, BulkheadStoolParameters lowerStool, BulkheadStoolParameters upperStool, VerticalCorrugationParameters vertCorr, CrossSectionPart part, VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            if (upperStool == null)
            {
                throw new ArgumentNullException(nameof(upperStool));
            }
            if (vertCorr == null)
            {
                throw new ArgumentNullException(nameof(vertCorr));
            }

            // A bulkhead on the centre line must keep both stools within ±half breadth. Example:
            // breadth 32 m, lower WidthMid 4 m, WidthRight 14 m gives 2 - 14 = -12, which is at
            // least -16, so it passes.
            if (Math.Abs(yPos.ValueInMeter) < Tolerance.Snap1D)
            {
                if (lowerStool.WidthMid.ValueInMeter / 2.0 - lowerStool.WidthRight.ValueInMeter < -part.HullBreadth.ValueInMeter / 2.0
                    || upperStool.WidthMid.ValueInMeter / 2.0 - upperStool.WidthRight.ValueInMeter < -part.HullBreadth.ValueInMeter / 2.0
                    || lowerStool.WidthMid.ValueInMeter / 2.0 + lowerStool.WidthLeft.ValueInMeter > part.HullBreadth.ValueInMeter / 2.0
                    || upperStool.WidthMid.ValueInMeter / 2.0 + upperStool.WidthLeft.ValueInMeter > part.HullBreadth.ValueInMeter / 2.0)
                {
                    throw new Exception("Vertically Corrugated Longitudinal Bulkhead not created: Out of domain");
                }
            }
            else if (!part.IsMirrored)
            {
                // In a part that is not mirrored, the whole stool must stay between 0 and half
                // breadth. Example: Y 10 m, mid 2 m, right 1.5 m gives 10 - 1 - 1.5 = 7.5, which
                // is at least 0, and left 1.5 m gives 12.5, which is at most 16.
                if (yPos.ValueInMeter < 0 || yPos.ValueInMeter - lowerStool.WidthMid.ValueInMeter / 2.0 - lowerStool.WidthRight.ValueInMeter < 0
                    || yPos.ValueInMeter - upperStool.WidthMid.ValueInMeter / 2.0 - upperStool.WidthRight.ValueInMeter < 0
                    || yPos.ValueInMeter + lowerStool.WidthMid.ValueInMeter / 2.0 + lowerStool.WidthLeft.ValueInMeter > part.HullBreadth.ValueInMeter / 2.0
                    || yPos.ValueInMeter + upperStool.WidthMid.ValueInMeter / 2.0 + upperStool.WidthLeft.ValueInMeter > part.HullBreadth.ValueInMeter / 2.0)
                {
                    throw new Exception("Vertically Corrugated Longitudinal Bulkhead not created: Out of domain");
                }
            }
            else if (yPos.ValueInMeter + lowerStool.WidthMid.ValueInMeter / 2.0 + lowerStool.WidthLeft.ValueInMeter > part.HullBreadth.ValueInMeter / 2.0
                || yPos.ValueInMeter + upperStool.WidthMid.ValueInMeter / 2.0 + upperStool.WidthLeft.ValueInMeter > part.HullBreadth.ValueInMeter / 2.0)
            {
                // In a mirrored part only the outer left edge of each stool is checked against
                // half breadth.
                throw new Exception("Vertically Corrugated Longitudinal Bulkhead not created: Out of domain");
            }

            // The corrugation height must fit within WidthMid of any stool that is present. A
            // lower stool counts as present only when both of its heights are above zero; an upper
            // stool counts when its HeightLeft is above zero. Example: mid 2 m with a corrugation
            // height of 2.2 m throws.
            if ((lowerStool.HeightLeft.ValueInMeter > 0 && lowerStool.HeightRight.ValueInMeter > 0 && lowerStool.WidthMid.ValueInMeter < vertCorr.Height.ValueInMeter)
                || (upperStool.HeightLeft.ValueInMeter > 0 && upperStool.WidthMid.ValueInMeter < vertCorr.Height.ValueInMeter))
            {
                throw new Exception("Vertically Corrugated Longitudinal Bulkhead not created: Corrugation wider than stool width");
            }

            // A flange width below the snap tolerance is rejected.
            if (vertCorr.WidthFlange.ValueInMeter < Tolerance.Snap)
            {
                throw new Exception("Vertically Corrugated Longitudinal Bulkhead not created: Flange width (essentially) zero");
            }

            // Any other corrugation surface whose Y bounding range includes the new Y, with both
            // ends inclusive, blocks the bulkhead.
            foreach (var surf in part.FindAllSurfacesOfType(EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_Corrugation1).OfType<SurfaceConceptBase>())
            {
                if (bulkhead != null)
                {
                    // When regenerating, the bulkhead's own corrugation panel is skipped, so it
                    // does not count as a clash with itself.
                    if (surf == bulkhead.CorrugationPanel.Value)
                    {
                        continue;
                    }
                }

                var tsl = surf.GetBoundingBox(EnumSurfaceFunctionType.VerticallyCorrugatedLongitudinalBulkhead_Corrugation1);
                if ((tsl.MinPoint.Y <= yPos.ValueInMeter) && (tsl.MaxPoint.Y >= yPos.ValueInMeter))
                {
                    throw new Exception("Vertically corrugated bulkhead not created. A longitudinal bulkhead already exist at the given position.");
                }
            }

            // Other bulkheads of this kind among the combined panels are checked the same way,
            // using their full bounding box.
            foreach (var mgp3D in part.CombinedPanels)
            {
                if (mgp3D is VerticallyCorrugatedLongitudinalBulkhead3D && mgp3D != bulkhead)
                {
                    var tsl = mgp3D.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
                    if ((tsl.MinPoint.Y <= yPos.ValueInMeter) && (tsl.MaxPoint.Y >= yPos.ValueInMeter))
                    {
                        throw new Exception("Vertically corrugated longitudinal bulkhead not created. A panel already exist at the given position.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the three V values in millimetres produced by GetCorrugationStartVCoordinate: the
    /// first node's V and the two alternating side values.
    /// </summary>
    internal class CorrugationVCoordinates
    {
        public double StartInMillimeter { get; set; }
        public double LeftInMillimeter { get; set; }
        public double RightInMillimeter { get; set; }
    }
}
