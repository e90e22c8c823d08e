/*
 * Creates plate seams on a panel and records them for undo and redo. Each public entry point
 * builds a script command string. The along-curve and two-point variants also first compute helper
 * curves carrying intersection points. All of them then call the private AddPlateSeams with a
 * callback that gives paths to freshly initialized seams. That core method takes the existing
 * valid seams out of the topology and creates the requested seams. It drops any new seam that
 * overlaps an existing curve, splits the panel topology with the rest, and registers an undo
 * action built from the definition scripts of completed seams. Failures are reported as ResultItem
 * lists rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using static GALDALOR.Commons.StructuralModel.Helpers.CreateScantlingsObjectsIn3DModelHelper;
using static GALDALOR.Commons.StructuralModel.Helpers.Utilities;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Holds no fields, so all state read or changed here belongs to the panel, its seams and the
    /// services the methods call.
    /// </summary>
    public static class CreateGeneralPlateSeamHelper
    {
        #region Private methods

        /// <summary>
        /// Shared core of every entry point. It creates numberOfSeams seams and hands them to
        /// setPaths, which must give each one a path before the topology is split. newSeams returns
        /// the seams kept after overlap removal. When seams remain, the result list is whatever
        /// SplitPlateTopology returns. When none remain, it is a single error item. An exception
        /// yields a single error item as well.
        /// </summary>
        private static List<ResultItem> AddPlateSeams(Panel panel, int numberOfSeams, string command, Action<IEnumerable<PlateSeam>> setPaths, out List<PlateSeam> newSeams, bool includeStart = false)
        {
            List<ResultItem> results = null;
            newSeams = null;
            try
            {
                // The data-flow suspension covers the whole operation, including the undo
                // transaction and the topology split.
                using (new SuspendDataFlowServiceScope())
                {
                    // A null or empty command opens no undo scope, so transaction is null and the
                    // later Complete call is skipped. If every seam is discarded, the scope is
                    // disposed without being completed.
                    using (var transaction = string.IsNullOrEmpty(command)
                        ? null
                        : panel.BeginUndoScope(command))
                    {
                        var overlappingCheckOneLine = panel.GetAllPlateSeams()
                            .Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                        //We must remove the plate seams so that they're not take into account while searching for existing seams, removing them
                        //From the topology before the new plate seams are added.
                        using (new InitializationScope())
                        {
                            // Done before the new seams exist, so the overlap search below cannot
                            // match these seams against the new ones.
                            Panel.RemoveSeams(overlappingCheckOneLine, null);
                        }

                        newSeams = new List<PlateSeam>();
                        using (new InitializationScope())
                        {
                            #region Add seams

                            if (panel.HasPanelGeometryChanged() ||
                                overlappingCheckOneLine.Count > 0) //Need to update relations if we remove some plate seams
                            {
                                panel.UpdateRelations(true);
                            }

                            for (var i = 0; i < numberOfSeams; i++)
                            {
                                var plateSeam = CreateGeneralPlateGroupHelper.InitializeGeneralPlateSeam_WithoutUndoScope(panel);
                                newSeams.Add(plateSeam);
                            }

                            // The split data below is computed from the paths set here, so the
                            // callback must run before GetScantlingsSplitDataWithCurves.
                            setPaths(newSeams);

                            var lastResults = new List<ResultItem>();
                            // includeStart is passed through unchanged. The along-curve and
                            // two-point paths always call with false.
                            var splitDatas = GetScantlingsSplitDataWithCurves(newSeams, lastResults, includeStart);
                            // Remove overlapping seams
                            foreach (var (item1, item2) in splitDatas)
                            {
                                if (item1 is PlateSeam plateSeam && item2.Curve?.Segments != null)
                                {
                                    // Curves without segments get their segments built first,
                                    // because the overlap test works on segment bounding boxes.
                                    if (!item2.Curve.Segments.Any())
                                    {
                                        // calculating and Setting Curve bounding boxes in segments
                                        // so we can find overlapping curves more easily
                                        item2.Curve.CreateCurveSegments();
                                    }

                                    // The test is run against newSeams, which at that point still
                                    // holds every new seam that has not been discarded yet.
                                    if (Utilities.IsOverlappingExisting(plateSeam, item2.Curve, newSeams))
                                    {
                                        // The seam is removed from the panel and from the list, so
                                        // it is neither split nor included in the undo action.
                                        Panel.RemoveSeam(plateSeam, null);
                                        newSeams.Remove(plateSeam);
                                    }
                                }
                            }

                            if (newSeams.Any())
                            {
                                NauticusHullUndoRedoService.BeginUnsafeSuspend();

                                results = panel.SplitPlateTopology(newSeams);
                            }

                            #endregion
                        }

                        panel.NotifyStructurePropertiesChanged();

                        NauticusHullUndoRedoService.EndUnsafeSuspend(out var plateActions);

                        if (newSeams.Any())
                        {
                            if (results != null)
                            {
                                // The undo action is registered only if at least one result
                                // completed. It is built from the seams of those completed
                                // results.
                                if (results.Any(r => r.Status == ResultStatus.Completed))
                                {
                                    CreateAddUndoRedoAction(results, plateActions);
                                }

                                // Failed seams are deleted after the undo action is built, so the
                                // action only ever refers to completed seams.
                                using (new InitializationScope())
                                {
                                    DeleteFailingObjects(results);
                                }
                            }

                            // The transaction is committed only when seams remained, whatever the
                            // statuses of the individual results were.
                            transaction?.Complete();
                        }
                        else
                        {
                            results = new List<ResultItem>
                            {
                                new ResultItem
                                {
                                    Status = ResultStatus.Error,
                                    Message = "Error occured when adding seam(s): Overlapping with existing seam."
                                }
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Ends the suspend in case the exception came after BeginUnsafeSuspend. The
                // captured actions are discarded.
                NauticusHullUndoRedoService.EndUnsafeSuspend(out var eUR);
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
                results = new List<ResultItem>
                    {
                        new ResultItem
                        {
                            Status = ResultStatus.Error, Message = @"Error occured when adding seam: " + ex.Message
                        }
                    };
            }

            return results;
        }

        #endregion

        #region AddPlateSeams

        /// <summary>
        /// Coordinate-based creation. Each seam first gets an empty start/end position path, which
        /// SetPath then fills from the distance and limit arguments. The empty command means no
        /// undo scope is opened here, and the kept seams are not returned.
        /// </summary>
        public static List<ResultItem> AddPlateSeams(Panel panel, int numberOfSeams, LengthParameter startAt, EnumDistRef coordinateDirection, LengthParameter coordinateValue, PlateSeamLimitObject end1, PlateSeamLimitObject end2, EnumCoordinate sortCriterion, bool includeStart = false)
        {
            return AddPlateSeams(panel, numberOfSeams, "", newPlateSeams =>
            {
                foreach (var plateSeam in newPlateSeams)
                {
                    CreateEmptyPathPositions(plateSeam);
                    SetPath(plateSeam, startAt, coordinateDirection, coordinateValue, end1, end2, sortCriterion);
                }
            }, out _, includeStart);
        }

        #endregion

        #region AddPlateSeams_AlongCurve

        /// <summary>
        /// Public along-curve form with no offset. The seams are bounded by end1 and end2.
        /// </summary>
        public static List<ResultItem> AddPlateSeams_AlongCurve(Panel panel, int numberOfSeams, PlateSeamStartReferenceObject startAt, EnumCoordinate coordinateDirection, double spacingInMillimeter, PlateSeamLimitObject end1, PlateSeamLimitObject end2, out double validationError, int numberOfReferenceCurves = 5, bool validateSpacing = true)
        {
            return AddPlateSeams_AlongCurve(panel, numberOfSeams, startAt, coordinateDirection, spacingInMillimeter, end1, end2, out validationError, numberOfReferenceCurves, validateSpacing, OffsetOptions.None);
        }

        /// <summary>
        /// Creates one offset seam measured along the panel, with no end limits. It returns the
        /// first result, or null when the list is empty.
        /// </summary>
        public static ResultItem AddPlateSeam_OffsetAlongCurve(Panel panel, PlateSeamStartReferenceObject startAt, EnumCoordinate coordinateDirection, double spacingInMillimeter, out double validationError, int numberOfReferenceCurves = 5, bool validateSpacing = true)
        {
            var result = AddPlateSeams_AlongCurve(panel, 1, startAt, coordinateDirection, spacingInMillimeter,
                null, null, out validationError, numberOfReferenceCurves, validateSpacing, OffsetOptions.AlongPanel);
            return result?.FirstOrDefault();
        }

        /// <summary>
        /// Same as the panel-offset form, except that the offset is measured along the chosen
        /// coordinate.
        /// </summary>
        public static ResultItem AddPlateSeam_Offset(Panel panel, PlateSeamStartReferenceObject startAt, EnumCoordinate coordinateDirection, double spacingInMillimeter, out double validationError, int numberOfReferenceCurves = 5, bool validateSpacing = true)
        {
            var result = AddPlateSeams_AlongCurve(panel, 1, startAt, coordinateDirection, spacingInMillimeter,
                null, null, out validationError, numberOfReferenceCurves, validateSpacing, OffsetOptions.AlongCoordinate);
            return result?.FirstOrDefault();
        }

        /// <summary>
        /// The script command is built before the helper curves, so it reflects the caller's
        /// arguments, not the computed points. validationError stays 0 unless spacing validation
        /// runs.
        /// </summary>
        private static List<ResultItem> AddPlateSeams_AlongCurve(Panel panel, int numberOfSeams, PlateSeamStartReferenceObject startAt, EnumCoordinate spacingDirection, double spacingInMillimeter, PlateSeamLimitObject end1, PlateSeamLimitObject end2, out double validationError, int numberOfReferenceCurves, bool validateSpacing, OffsetOptions offsetOption)
        {
            var command = GetAlongCurveScriptCommand(panel, numberOfSeams, startAt, spacingDirection, spacingInMillimeter, end1, end2, numberOfReferenceCurves, offsetOption);

            validationError = 0;
            if (!TryCreateHelperCurves(panel, numberOfSeams, startAt, spacingDirection, spacingInMillimeter, end1, end2, out var validationCurves,
                    out var curvesWithPoints, out var startAtDirection, numberOfReferenceCurves, validateSpacing, offsetOption))
            {
                // Returned when the helper curves cannot be built. No seams are created in that
                // case.
                return new List<ResultItem> { new ResultItem{ Status = ResultStatus.Error, Message = @"Error occured when adding seams: Not able to find limiting curves" } };
            }

            // The requested count is replaced by the number of points found on the first helper
            // curve. For example, if 5 seams are asked for but that curve holds 3 points, 3 seams
            // are created.
            numberOfSeams = curvesWithPoints[0].StiffenerPointsAndNormals.Count;

            var results = AddPlateSeams(panel, numberOfSeams, command,
                s => { SetPaths(s, curvesWithPoints, end1, end2, offsetOption, startAtDirection); }, out var newSeams, false);

            if (validateSpacing)
            {
                // Spacing is converted from millimetres to metres, so 600 becomes 0.6. Only the
                // seams kept after overlap removal are validated.
                ValidateSpacing(newSeams, validationCurves, spacingInMillimeter / 1000.0, out validationError, offsetOption, spacingDirection);
            }

            return results;
        }

        /// <summary>
        /// Creates one seam between two pairs of limit objects. The trim planes derived from the
        /// curve points replace the caller's limits as the seam ends. A command is always built, so
        /// an undo scope is opened.
        /// </summary>
        public static ResultItem AddPlateSeam_BetweenTwoPoints(Panel panel, PlateSeamLimitObject end11, PlateSeamLimitObject end12, PlateSeamLimitObject end21, PlateSeamLimitObject end22)
        {
            var command = GetTwoPointsScriptCommand(panel, end11, end12, end21, end22);
            if (!TryCreateHelperCurves_TwoPoints(panel, end11, end12, end21, end22,
                    out var curvesWithPoints, out var startAtDirection))
            {
                // Wraps the error in a one-item list only to return its single element.
                return new List<ResultItem> { new ResultItem { Status = ResultStatus.Error, Message = @"Error occured when adding seams: Not able to find limiting curves" } }.First();
            }

            GetTrimPlanesFromPoints<PlateSeamLimitObject>(curvesWithPoints, out var end1, out var end2);

            var results = AddPlateSeams(panel, 1, command,
                s => { SetPaths(s, curvesWithPoints, end1, end2, OffsetOptions.None, startAtDirection); }, out _);

            return results.First();
        }

        #endregion

        #region Create scripts

        /// <summary>
        /// Gives the seam a positions path with two placeholder positions. The first refers to the
        /// start of the panel and the second to its end. The later path setup fills them in.
        /// </summary>
        private static void CreateEmptyPathPositions(IScantlingsObjectWithPathDefinition scantlingsObj)
        {
            var pathImplList = scantlingsObj.CreatePath<PathPositions>();
            var first = new Position { Name = "StartPosition" };
            first.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
            pathImplList.Positions.Add(first);

            var last = new Position { Name = "EndPosition" };
            last.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
            pathImplList.Positions.Add(last);
        }

        /// <summary>
        /// Builds a one-line script for the chosen offset mode. With no offset, startAt is passed
        /// as given. Both offset modes replace startAt with the limit surface or scantlings object
        /// it wraps, when it wraps one. An unknown option throws. AddPlateSeams_AlongCurve calls
        /// this outside any try block, so that exception reaches the caller.
        /// </summary>
        private static string GetAlongCurveScriptCommand(Panel panel, int numberOfStiffeners,
            PlateSeamStartReferenceObject startAt, EnumCoordinate coordinateDirection, double spacingInMillimeter,
            PlateSeamLimitObject end1, PlateSeamLimitObject end2, int numberOfReferenceCurves, OffsetOptions offsetOptions)
        {
            var scriptCommand = new StringBuilder();
            object startAtObject;

            switch (offsetOptions)
            {
                case OffsetOptions.None:
                {
                    scriptCommand.Append(GeometryScriptCommandsBase.GetScriptCommand("CreatePlateSeams_AlongPanel", null,
                        GetPanelObjectForScriptCommandInput(panel),
                        numberOfStiffeners, startAt, coordinateDirection, spacingInMillimeter,
                        end1, end2, numberOfReferenceCurves));
                    break;
                }
                case OffsetOptions.AlongPanel:
                {
                    if (startAt.IsSurfaceLimit(out var limitSurface))
                    {
                        startAtObject = limitSurface;
                    }
                    else if (startAt.IsScantlingsObjectLimit(out var startScantlings))
                    {
                        startAtObject = startScantlings;
                    }
                    else
                    {
                        startAtObject = startAt;
                    }

                    scriptCommand.Append(GeometryScriptCommandsBase.GetScriptCommand(
                        "CreatePlateSeam_OffsetAlongPanel",
                        null, GetPanelObjectForScriptCommandInput(panel),
                        startAtObject, coordinateDirection, spacingInMillimeter, numberOfReferenceCurves));
                    break;
                }
                case OffsetOptions.AlongCoordinate:
                {
                    if (startAt.IsSurfaceLimit(out var limitSurface))
                    {
                        startAtObject = limitSurface;
                    }
                    else if (startAt.IsScantlingsObjectLimit(out var startScantlings))
                    {
                        startAtObject = startScantlings;
                    }
                    else
                    {
                        startAtObject = startAt;
                    }

                    scriptCommand.Append(GeometryScriptCommandsBase.GetScriptCommand(
                        "CreatePlateSeam_Offset",
                        null, GetPanelObjectForScriptCommandInput(panel),
                        startAtObject, coordinateDirection, spacingInMillimeter, numberOfReferenceCurves));
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(offsetOptions), offsetOptions, null);
            }

            scriptCommand.AppendLine();

            return scriptCommand.ToString();
        }

        private static string GetTwoPointsScriptCommand(Panel panel,
            PlateSeamLimitObject end11, PlateSeamLimitObject end12, PlateSeamLimitObject end21, PlateSeamLimitObject end22)
        {
            var scriptCommand = new StringBuilder();
            // A suggested script name for the new seam is passed as the second argument. The
            // along-curve commands pass null in that position.
            var plateSeamName = Utilities.GetSuggestedPlateSeamScriptName(panel, "");
            scriptCommand.Append(GeometryScriptCommandsBase.GetScriptCommand(
                "CreatePlateSeam_TwoPoints",
                plateSeamName, GetPanelObjectForScriptCommandInput(panel),
                end11, end12, end21, end22));
            scriptCommand.AppendLine();

            return scriptCommand.ToString();
        }

        /// <summary>
        /// The axis and the sign of the spacing pick the sort order. For example, Y with -600 gives
        /// DecreasingY, and Y with 0 or 600 gives IncreasingY. Any other axis gives Undefined.
        /// </summary>
        private static EnumSortCriterion GetCoordinateDirection_AlongCurve(EnumCoordinate coordinate, double spacing)
        {
            switch (coordinate)
            {
                case EnumCoordinate.X: return spacing < 0 ? EnumSortCriterion.DecreasingX : EnumSortCriterion.IncreasingX;
                case EnumCoordinate.Y: return spacing < 0 ? EnumSortCriterion.DecreasingY : EnumSortCriterion.IncreasingY;
                case EnumCoordinate.Z: return spacing < 0 ? EnumSortCriterion.DecreasingZ : EnumSortCriterion.IncreasingZ;
                default: return EnumSortCriterion.Undefined;
            }
        }

        #endregion

        /// <summary>
        /// Computes the helper curves and the seam points along them, with the spacing converted to
        /// metres. It fails if fewer than two curves come back or if any curve has no points. Any
        /// exception is swallowed and reported as false, leaving the out values at the defaults set
        /// below.
        /// </summary>
        private static bool TryCreateHelperCurves(Panel panel, int numberOfSeams, PlateSeamStartReferenceObject startAt,
            EnumCoordinate spacingDirection, double spacingInMillimeter, PlateSeamLimitObject end1, PlateSeamLimitObject end2,
            out List<Curve> validationCurves,
            out List<StiffenerLimitObjectIntersection> curvesWithPoints, out EnumCoordinate startAtCurveDirection,
            int numberOfReferenceCurves, bool validateSpacing, OffsetOptions offsetOption)
        {
            curvesWithPoints = null;
            validationCurves = null;
            startAtCurveDirection = EnumCoordinate.Undefined;
            try
            {
                var sortCriterion = GetCoordinateDirection_AlongCurve(spacingDirection, spacingInMillimeter);
                // The first helper curve's point count later fixes how many seams are created, so
                // the check below requires every curve to have at least one point.
                curvesWithPoints = GetTracelinePoints_ModelCurves(panel, numberOfSeams, startAt, null, sortCriterion, spacingInMillimeter / 1000.0,
                    end1, end2, numberOfReferenceCurves, validateSpacing, out validationCurves, out _, out _, out startAtCurveDirection, offsetOption);
                if (curvesWithPoints == null || curvesWithPoints.Count < 2 ||
                    curvesWithPoints.Any(c => c.StiffenerPointsAndNormals.Count <= 0))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same success rule as the along-curve version: at least two curves, each with at least
        /// one point. Exceptions are turned into false.
        /// </summary>
        private static bool TryCreateHelperCurves_TwoPoints(Panel panel, PlateSeamLimitObject end11, PlateSeamLimitObject end12, PlateSeamLimitObject end21, PlateSeamLimitObject end22,
            out List<StiffenerLimitObjectIntersection> curvesWithPoints, out EnumCoordinate startAtCurveDirection)
        {
            curvesWithPoints = null;
            startAtCurveDirection = EnumCoordinate.Undefined;
            try
            {
                curvesWithPoints = GetTracelinePoints_TwoPoints(panel, end11, end12, end21, end22, out startAtCurveDirection);
                if (curvesWithPoints == null || curvesWithPoints.Count < 2 ||
                    curvesWithPoints.Any(c => c.StiffenerPointsAndNormals.Count <= 0))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chosen by the public entry points. It selects the script command and is passed on to
        /// path setup and spacing validation.
        /// </summary>
        internal enum OffsetOptions
        {
            None,
            AlongPanel,
            AlongCoordinate
        }

        /// <summary>
        /// Rebuilds a creation script for an existing seam, used as the redo command. A positions
        /// path yields one CreatePlateSeam line from its start and end positions. A general UV path
        /// yields an initialize line followed by one line per UV node of its panel. If the seam has
        /// no panel or neither path type, the result is an empty string.
        /// </summary>
        private static string GetDefinitionScript(PlateSeam seam)
        {
            StringBuilder command = new StringBuilder();
            if (seam.Panel != null)
            {
                var path = seam.Path as PathPositions;
                if (path != null)
                {
                    Position startPosition = path.StartPosition;
                    Position endPosition = path.EndPosition;

                    command.Append(seam.ScriptableName);
                    command.Append(" = ");
                    // Only the start position supplies the distance reference and value. The end
                    // position contributes just its limit object.
                    command.Append(GeometryScriptCommandsBase.GetScriptCommand("CreatePlateSeam", null,
                        GetPanelObjectForScriptCommandInput(seam.Panel), EnumHelper.ToEnumCoordinate(startPosition.DistanceReference.Value),
                        startPosition.DistanceValue,
                        startPosition.GetLimitObjectFromPosition<PlateSeamLimitObject>(),
                        endPosition.GetLimitObjectFromPosition<PlateSeamLimitObject>(),
                        GetSortCriterionFromPositions(path)));
                    command.AppendLine();
                }

                var generalUVPath = seam.Path as GeneralUVPath;
                if (generalUVPath != null)
                {
                    command.Append(seam.ScriptableName);
                    command.Append(" = ");
                    command.Append(GeometryScriptCommandsBase.GetScriptCommand("InitializeGeneralSeam",
                            null, GetPanelObjectForScriptCommandInput(seam.Panel)));
                    command.AppendLine();
                    foreach (var uvPoint in generalUVPath.GeneralPanel.UVNodes)
                    {
                        command.Append(generalUVPath.GetScriptCommand(uvPoint.UPos.Expression, uvPoint.VPos.Expression,
                            uvPoint.GetSnapObjectU(), uvPoint.GetSnapObjectV()));
                        command.AppendLine();
                    }
                }
            }

            return command.ToString();
        }

        #region UNDO / REDO

        /// <summary>
        /// Collects the PlateSeam objects from completed results only and joins their definition
        /// scripts into a single undo/redo command.
        /// </summary>
        private static void CreateAddUndoRedoAction(List<ResultItem> results, IEnumerable<UndoRedoActionBase> plateActions)
        {
            var seamsAdded = new List<PlateSeam>();
            foreach (var result in results)
            {
                if (result.Status == ResultStatus.Completed)
                {
                    if (result.ObjectCreated is PlateSeam s)
                    {
                        seamsAdded.Add(s);
                    }
                }
            }

            //Create undo/redo action for the creating of the plate seam
            if (seamsAdded.Count > 0)
            {
                StringBuilder knownCommands = new StringBuilder();
                foreach (var seam in seamsAdded)
                {
                    knownCommands.Append(GetDefinitionScript(seam));
                }
                CreateAddSeamsUndoRedoAction(seamsAdded, plateActions, knownCommands.ToString(), @"Create seams");
            }
        }

        private static void CreateAddSeamsUndoRedoAction(List<PlateSeam> seamsAdded, IEnumerable<UndoRedoActionBase> plateActions, string command, string description)
        {
            // An empty or null list adds no action, even though the caller already checks for
            // this.
            if (seamsAdded != null && seamsAdded.Count > 0)
            {
                NewPlateSeamInstanceUndoRedoAction.CreateAndAdd(seamsAdded, command, description, plateActions);
            }
        }

        /// <summary>
        /// Removes seams whose results did not complete from their parent group. The panel is taken
        /// from the first result only, so if that result carries no seam, nothing is removed.
        /// </summary>
        private static void DeleteFailingObjects(List<ResultItem> results)
        {
            if (results == null || !results.Any())
            {
                return;
            }

            var maybePanel = (results[0].ObjectCreated as PlateSeam)?.Panel;
            if (maybePanel == null)
            {
                return;
            }
            var topologyCorrupted = false;
            foreach (var result in results)
            {
                if (result.ObjectCreated is PlateSeam s)
                {
                    // A corrupted-topology status is only noted here. The relations refresh
                    // happens once, after the loop.
                    if (result.Status == ResultStatus.TopologyCorruptedError)
                    {
                        topologyCorrupted = true;
                    }

                    if (result.Status != ResultStatus.Completed)
                    {
                        // Any status other than Completed counts as a failure, including the
                        // corrupted-topology case flagged above.
                        s.ParentGroup.Seams.Remove(s);
                    }
                }
            }

            if (topologyCorrupted)
            {
                // Runs once if any result reported corrupted topology, after the failed seams have
                // been removed.
                maybePanel.UpdateRelations(false);
            }
        }

        #endregion UNDO / REDO
    }
}
