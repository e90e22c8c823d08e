using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        private static void LogStiffenerError(Stiffener stiffener, Panel panel, string errorMessage)
        {
            // The warning puts the message, the stiffener name and the panel name on separate
            // lines.
            LogService.Warning(Constants.LogServiceModellingCategory, "Stiffener error: " + errorMessage + "\n" + Utilities.GenerateScantlingsObjectNameForErrorMessages(stiffener) + "\n" + Utilities.GeneratePanelNameForErrorMessages(panel));
        }

        private static string GetCreateStiffenersUndoCommand(Panel panel)
        {
            // Global models get no undo command. Callers in this file also skip the undo scope
            // entirely for them.
            if (panel.StructuralPart.IsGlobalModel)
            {
                return string.Empty;
            }
            return panel.ScriptableName + ".CreateStiffeners();";
        }

        #region Stiffener creation methods (Legacy)

        /// <summary>
        /// Add stiffeners tool.
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="stiffenerValues">An instance of Stiffener whose properties are used to generate the values for all stiffeners.</param>
        /// <param name="firstId">The ID number of the first stiffener that is to be added.</param>
        /// <param name="increasingIds">True if the ID numbers of subsequent stiffeners are to be higher, 
        /// otherwise false (i.e. stiffeners are added by numbering downwards).
        /// </param>
        /// <param name="canAdjustId">True if the ID can be adjusted if conflicting with an existing ID.</param>
        /// <param name="includeGirdersInNumbering">If true, any girder on the panel will be numbered as part of the stiffener numbering.</param> 
        /// <param name="numberOfStiffeners">The number of stiffeners to be added.</param>
        /// <param name="selectedStiffener">An optional selenected stiffener for positioning of new stiffeners</param>
        /// <param name="selectedUVSegments">Optional UV path for positioning stiffeners between two points.</param>
        /// <param name="isYZGrid">Generation of stiffeners by grid</param>
        /// <param name="isIncludeStart">Passed on when splitting the panel with the new stiffener group.</param>
        /// <returns>The result items of the stiffener generation.</returns>
        public static List<ResultItem> AddStiffeners(Panel panel, Stiffener stiffenerValues, int firstId, bool increasingIds, bool canAdjustId,
            bool includeGirdersInNumbering, int numberOfStiffeners, Stiffener selectedStiffener,
            List<UVSegment> selectedUVSegments = null, bool isYZGrid = false, bool isIncludeStart = false)
        {
            // Every branch below assigns resultItems before the return, including the exception
            // handler.
            List<ResultItem> resultItems;
            try
            {
                // Setup Data
                AddStiffenerInput input = new AddStiffenerInput
                {
                    Previous = selectedStiffener,
                    CanAdjustId = canAdjustId,
                    IncreaseId = increasingIds,
                    StartId = firstId,
                    IncludeGirdersInNumbering = includeGirdersInNumbering,
                    IsYZGrid = isYZGrid,
                    SelectedUVSegments = selectedUVSegments,
                    IgnoreWhenOverlappingWithExisting = panel.StructuralPart.IsGlobalModel
                };

                // Number of stiffeners follows the grid lines when generating by grid
                if (isYZGrid && stiffenerValues.Path is PathPositions pathPositions)
                {
                    // When generating by grid, the grid line count along the start position's
                    // reference axis overrides numberOfStiffeners. If the reference is neither
                    // GLOBALY nor GLOBALZ, the caller's count is kept.
                    GetGridLinesCount(out int yGridLinesCount, out int zGridLinesCount);
                    if (pathPositions.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALY)
                    {
                        numberOfStiffeners = yGridLinesCount;
                    }
                    else if (pathPositions.StartPosition.DistanceReference.Value == EnumDistRef.GLOBALZ)
                    {
                        numberOfStiffeners = zGridLinesCount;
                    }
                }

                // Data flow is suspended for the whole delete/create/notify sequence, so the
                // change notifications below are issued while the suspension scope is still open.
                using (new SuspendDataFlowServiceScope())
                {
                    // For a global model no undo scope is opened and `tr` is null, which is why
                    // the completion below uses `?.`. GetCreateStiffenersUndoCommand would return
                    // an empty command in that case anyway.
                    using (UndoTransactionScope tr = panel.StructuralPart.IsGlobalModel ? null : panel.BeginUndoScope(GetCreateStiffenersUndoCommand(panel)))
                    {
                        // All currently valid stiffeners on the panel are collected and then
                        // deleted, so each call replaces the panel's stiffeners rather than adding
                        // to them. The list is kept because its count decides below whether
                        // relations must be rebuilt.
                        List<Stiffener> stiffenersToDelete = panel.GetAllStiffeners().Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                        StiffenerGroup sg;
                        // In this method the deletion runs in its own initialization scope,
                        // separate from the scope that prepares and splits the new group.
                        using (new InitializationScope())
                        {
                            DeleteStiffenerHelper.DeleteStiffeners(stiffenersToDelete);
                        }
                        // Prepare panel and stiffener group
                        using (new InitializationScope())
                        {
                            // Relations are refreshed when the panel geometry changed or when
                            // stiffeners were just removed, because both leave the panel's
                            // relations out of date before the new group is split in.
                            if (panel.HasPanelGeometryChanged() || stiffenersToDelete.Count > 0)
                            {
                                panel.UpdateRelations(true);
                            }
                            sg = PrepareGroup(panel, stiffenerValues, numberOfStiffeners);
                            // Conversion to a UV path is requested only for global models,
                            // matching IgnoreWhenOverlappingWithExisting above, which is also set
                            // only for global models.
                            input.ConvertToUVPathIfPossible = panel.StructuralPart.IsGlobalModel;
                            resultItems = SplitPanelWithGroupAndDeleteFailing(panel, sg, input, isIncludeStart);
                        }
                        // Update relations on panel and notify Structure Service.
                        panel.NotifyStructurePropertiesChanged();
                        // The panel is notified without rebuilding topology, after its structure
                        // properties have changed.
                        panel.NotifyUpdatedWithoutBuildingTopology();

                        // Finalize Undo Transactions:
                        if (resultItems.Any(r => r.Status == ResultStatus.Completed))
                        {
                            // The undo/redo action is built from the result items, so it covers
                            // only what this call produced.
                            sg.CreateAddStiffenersUndoRedoAction(resultItems);

                            tr?.Complete();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception is logged and turned into a single Error result item. The method
                // never rethrows, so callers must check the item status.
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                resultItems = new List<ResultItem>() {

                            new ResultItem() {Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + e.Message }
                        };
            }
            return resultItems;
        }

        #endregion
        #region Stiffener creation methods for Dummy UI. The inputs are in the PropertyGrid

        /// <summary>
        /// Existing "Evenly Distributed Between" implementation
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="stiffenerProperties">An instance of Stiffener whose properties are used to generate the values for all stiffeners.</param>
        /// <param name="firstId">The ID number of the first stiffener that is to be added.</param>
        /// <param name="increasingIds">True if the ID numbers of subsequent stiffeners are to be higher, 
        /// otherwise false (i.e. stiffeners are added by numbering downwards).
        /// </param>
        /// <param name="includeGirdersInNumbering">If true, any girder on the panel will be numbered as part of the stiffener numbering.</param> 
        /// <param name="numberOfStiffeners">The number of stiffeners to be added.</param>
        /// <param name="startAt">Stiffener limiting object at start, if any</param>
        /// <param name="endAt">Stiffener limiting object at end, if any</param>
        /// <param name="end1">Stiffener limiting object 1, if any</param>
        /// <param name="end2">Stiffener limiting object 2, if any</param>
        /// <param name="validationError"> </param>
        /// <param name="minSpacing"> </param>
        /// <param name="maxSpacing"> </param> 
        /// <param name="numberOfReferenceCurves">Number of curves that will be generated on the panel to see if we have more or less than the given amount of stiffeners.</param> 
        /// <param name="validateSpacing">True if stiffeners spacing need to be validated. This flag will be false if the panel boundaries are sloping (i.e UV boundaries).</param>         
        /// <returns>The result items of the stiffener generation.</returns>
        public static List<ResultItem> AddStiffeners_EvenlyDistributed(Panel panel, Stiffener stiffenerProperties, int firstId, bool increasingIds,
            bool includeGirdersInNumbering, int numberOfStiffeners, StiffenerLimitObject startAt, StiffenerLimitObject endAt, StiffenerLimitObject end1, StiffenerLimitObject end2,
            out double validationError, out double minSpacing, out double maxSpacing, int numberOfReferenceCurves = 5, bool validateSpacing = true)
        {
            // The script is generated before creation because the shared implementation uses it as
            // the undo scope command.
            string scriptCommand = GetEvenlyDistributedScriptCommand(panel, stiffenerProperties, firstId, increasingIds, includeGirdersInNumbering, numberOfStiffeners, startAt, endAt, end1, end2, numberOfReferenceCurves);
            return AddStiffeners_EvenlyDistributed(panel, stiffenerProperties, firstId, increasingIds, includeGirdersInNumbering, numberOfStiffeners, startAt, endAt, EnumSortCriterion.Undefined, null, end1, end2, out validationError, out minSpacing, out maxSpacing, scriptCommand, numberOfReferenceCurves, validateSpacing);
        }

        /// <summary>
        /// Existing "Along Curve" implementation
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="stiffenerProperties">An instance of Stiffener whose properties are used to generate the values for all stiffeners.</param>
        /// <param name="firstId">The ID number of the first stiffener that is to be added.</param>
        /// <param name="increasingIds">True if the ID numbers of subsequent stiffeners are to be higher, 
        /// otherwise false (i.e. stiffeners are added by numbering downwards).
        /// </param>
        /// <param name="includeGirdersInNumbering">If true, any girder on the panel will be numbered as part of the stiffener numbering.</param> 
        /// <param name="numberOfStiffeners">The number of stiffeners to be added.</param>
        /// <param name="startAt">Stiffener limiting object at start, if any</param>
        /// <param name="coordinateDirection">The coordinate which is the start origin for the spacing. If positive, the spacing direction is the same as the coordinate direction, if negative, it resets towards zero from this direction.</param>
        /// <param name="spacingInMillimeter">The spacing to be applied</param>
        /// <param name="end1">Stiffener limiting object 1, if any. This is only applicable if starting deltas are positive. The stiffeners will be omitted outside this line (meanwhile; it keeps going on virtually)</param>
        /// <param name="end2">Stiffener limiting object 2, if any. This is only applicable if starting deltas are positive. The stiffeners will be omitted outside this line (meanwhile; it keeps going on virtually)</param>
        /// <param name="validationError">OUT; where the software will record the amount of deviation occurred on spacing</param>
        /// <param name="numberOfReferenceCurves">Number of curves that will be generated on the panel to see if we have more or less than the given amount of stiffeners.</param> 
        /// <param name="validateSpacing">True if stiffeners spacing need to be validated. This flag will be false if the panel boundaries are sloping (i.e UV boundaries).</param>         
        /// <returns>The result items of the stiffener generation.</returns>
        public static List<ResultItem> AddStiffeners_AlongCurve(Panel panel, Stiffener stiffenerProperties, int firstId, bool increasingIds,
            bool includeGirdersInNumbering, int numberOfStiffeners, StiffenerLimitObject startAt, EnumCoordinate coordinateDirection, double spacingInMillimeter, StiffenerLimitObject end1, StiffenerLimitObject end2,
            out double validationError, int numberOfReferenceCurves = 5, bool validateSpacing = true)
        {
            // The sign of the spacing picks the NEG_ variant of the coordinate criterion.
            EnumSortCriterion sortCriterion = GetCoordinateDirection_AlongCurve(coordinateDirection, spacingInMillimeter);
            string scriptCommand = GetAlongCurveScriptCommand(panel, stiffenerProperties, firstId, increasingIds, includeGirdersInNumbering, numberOfStiffeners, startAt, coordinateDirection, spacingInMillimeter, end1, end2, numberOfReferenceCurves);

            // Along-curve generation has no end object, so endAt is null. The direction comes from
            // the sort criterion and the signed spacing, and minimum and maximum spacing are
            // discarded.
            return AddStiffeners_EvenlyDistributed(panel, stiffenerProperties, firstId, increasingIds, includeGirdersInNumbering, numberOfStiffeners, startAt, null, sortCriterion, spacingInMillimeter, end1, end2, out validationError, out _, out _, scriptCommand, numberOfReferenceCurves, validateSpacing);
        }

        /// <summary>
        /// Creates a single stiffener between two points.
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="stiffenerProperties">An instance of Stiffener whose properties are used to generate the values for the stiffener.</param>
        /// <param name="id">The ID number of the stiffener that is to be added.</param>
        /// <param name="end11">First limiting object of the first point.</param>
        /// <param name="end12">Second limiting object of the first point.</param>
        /// <param name="end21">First limiting object of the second point.</param>
        /// <param name="end22">Second limiting object of the second point.</param>
        /// <returns>The result item of the stiffener generation.</returns>
        public static ResultItem AddStiffener_BetweenTwoPoints(Panel panel, Stiffener stiffenerProperties, int id,
            StiffenerLimitObject end11, StiffenerLimitObject end12, StiffenerLimitObject end21, StiffenerLimitObject end22)
        {
            // The script command is built before any change so that it can name the undo scope.
            string scriptCommand = GetTwoPointsScriptCommand(panel, stiffenerProperties, id, end11, end12, end21, end22);
            List<ResultItem> resultItems;
            try
            {
                // Setup Data
                AddStiffenerInput input = new AddStiffenerInput
                {
                    StartId = id
                };

                // Generate tracelines
                EnumCoordinate coordinateDirection;
                List<CreateScantlingsObjectsIn3DModelHelper.StiffenerLimitObjectIntersection> referenceCurves =
                    CreateScantlingsObjectsIn3DModelHelper.GetTracelinePoints_TwoPoints(panel, end11, end12, end21, end22, out coordinateDirection);

                // The same guard as the evenly distributed path applies here: at least two curves
                // with points are needed, or one error item is returned without touching the
                // panel.
                if (referenceCurves == null || referenceCurves.Count < 2 || referenceCurves.Any(c => c.StiffenerPointsAndNormals.Count <= 0))
                {
                    resultItems = new List<ResultItem>() {

                            new ResultItem() {Status = ResultStatus.Error, Message = "Error occured when adding stiffeners: Not able to find limiting curves" }
                        };
                    return resultItems.First();
                }

                using (new SuspendDataFlowServiceScope())
                {
                    // Unlike AddStiffeners, this path always opens an undo scope, and it records
                    // the two-point script command built above, even for global models.
                    using (UndoTransactionScope tr = panel.BeginUndoScope(scriptCommand))
                    {
                        List<Stiffener> stiffenersToDelete = panel.GetAllStiffeners().Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                        DeleteStiffenerHelper.DeleteStiffeners(stiffenersToDelete);
                        StiffenerGroup sg;
                        // Prepare panel and stiffener group
                        using (new InitializationScope())
                        {
                            if (panel.HasPanelGeometryChanged() || stiffenersToDelete.Count > 0)
                            {
                                panel.UpdateRelations(true);
                            }
                            // Exactly one stiffener is prepared, because a single stiffener is
                            // created between the two points.
                            sg = PrepareGroup(panel, stiffenerProperties, 1);
                            // AddStiffenerInput here only sets StartId, so IncreaseId keeps its
                            // default value. With a single stiffener, only the first ID is used.
                            SetIdNo(sg.Stiffeners, input.StartId, input.IncreaseId);   // Numbering before defining the path
                            // Trim planes are derived from the reference curve points and used as
                            // the path limits in place of user-supplied end objects.
                            CreateScantlingsObjectsIn3DModelHelper.GetTrimPlanesFromPoints(referenceCurves, out StiffenerLimitObject trimPlane1, out StiffenerLimitObject trimPlane2);
                            CreateScantlingsObjectsIn3DModelHelper.SetPaths(sg.Stiffeners, referenceCurves, trimPlane1, trimPlane2, CreateGeneralPlateSeamHelper.OffsetOptions.None, coordinateDirection);
                            resultItems = SplitPanelWithGroupAndDeleteFailing(panel, sg, input);
                        }
                        panel.NotifyStructurePropertiesChanged();
                        panel.NotifyUpdatedWithoutBuildingTopology();

                        // Finalize Undo Transactions:
                        if (resultItems.Any(r => r.Status == ResultStatus.Completed))
                        {
                            sg.CreateAddStiffenersUndoRedoAction(resultItems);

                            tr?.Complete();
                        }

                    }
                }
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                resultItems = new List<ResultItem>() {

                            new ResultItem() {Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + e.Message }
                        };
            }

            // Only the first result item is returned, whether it comes from the split or from the
            // exception handler.
            return resultItems.First();
        }

        /// <summary>
        /// Generates a scriptable command for limited draw of stiffeners along a curve.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="stiffenerProperties"></param>
        /// <param name="firstId"></param>
        /// <param name="increasingIds"></param>
        /// <param name="includeGirdersInNumbering"></param>
        /// <param name="numberOfStiffeners"></param>
        /// <param name="startAt"></param>
        /// <param name="coordinateDirection"></param>
        /// <param name="spacingInMillimeter"></param>
        /// <param name="end1"></param>
        /// <param name="end2"></param>
        /// <param name="numberOfReferenceCurves"></param>
        /// <returns></returns>
        private static string GetAlongCurveScriptCommand(Panel panel, Stiffener stiffenerProperties, int firstId,
            bool increasingIds, bool includeGirdersInNumbering, int numberOfStiffeners, StiffenerLimitObject startAt,
            EnumCoordinate coordinateDirection, double spacingInMillimeter, StiffenerLimitObject end1, StiffenerLimitObject end2, int numberOfReferenceCurves)
        {
            StringBuilder s = new StringBuilder();
            // GetPropertiesObjectForScripting writes into the same builder, so any lines it emits
            // come before the create command.
            Stiffener stiffenerPropertiesScript = stiffenerProperties.GetPropertiesObjectForScripting(s);

            // The group name is the suggested stiffener group name joined to the panel name with
            // an underscore.
            string createStiffenerGroupName = Utilities.GetSuggestedStiffenerGroupName(panel) + "_" + panel.Name;
            s.Append(GeometryScriptCommandsBase.GetScriptCommand("CreateStiffeners_AlongPanel", createStiffenerGroupName, new object[] {
                            Utilities.GetPanelObjectForScriptCommandInput(panel), stiffenerPropertiesScript, 
                            firstId, increasingIds, includeGirdersInNumbering, numberOfStiffeners, 
                            startAt, coordinateDirection, spacingInMillimeter, end1, end2, numberOfReferenceCurves
                        }));
            // The trailing newline keeps successive script commands on separate lines.
            s.AppendLine();
            return s.ToString();
        }

        /// <summary>
        /// Generates a scriptable command for limited draw of stiffeners.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="stiffenerProperties"></param>
        /// <param name="firstId"></param>
        /// <param name="increasingIds"></param>
        /// <param name="includeGirdersInNumbering"></param>
        /// <param name="numberOfStiffeners"></param>
        /// <param name="startAt"></param>
        /// <param name="endAt"></param>
        /// <param name="end1"></param>
        /// <param name="end2"></param>
        /// <param name="numberOfReferenceCurves"></param>
        /// <returns></returns>
        private static string GetEvenlyDistributedScriptCommand(Panel panel, Stiffener stiffenerProperties, int firstId,
            bool increasingIds, bool includeGirdersInNumbering, int numberOfStiffeners, StiffenerLimitObject startAt, StiffenerLimitObject endAt, StiffenerLimitObject end1, StiffenerLimitObject end2, int numberOfReferenceCurves)
        {
            StringBuilder s = new StringBuilder();
            Stiffener stiffenerPropertiesScript = stiffenerProperties.GetPropertiesObjectForScripting(s);

            // The naming here matches the along-curve command, so both script commands name the
            // group the same way.
            string createStiffenerGroupName = Utilities.GetSuggestedStiffenerGroupName(panel) + "_" + panel.Name;
            s.Append(GeometryScriptCommandsBase.GetScriptCommand("CreateStiffeners_CountBetween", createStiffenerGroupName, new object[] {
                            Utilities.GetPanelObjectForScriptCommandInput(panel), stiffenerPropertiesScript, 
                            firstId, increasingIds, includeGirdersInNumbering, numberOfStiffeners, 
                            startAt, endAt, end1, end2, numberOfReferenceCurves
                        }));
            s.AppendLine();
            return s.ToString();
        }

        /// <summary>
        /// Generates a scriptable command for drawing a stiffener between two points.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="stiffenerProperties"></param>
        /// <param name="id"></param>
        /// <param name="end11"></param>
        /// <param name="end12"></param>
        /// <param name="end21"></param>
        /// <param name="end22"></param>
        /// <returns></returns>
        private static string GetTwoPointsScriptCommand(Panel panel, Stiffener stiffenerProperties, int id, StiffenerLimitObject end11, StiffenerLimitObject end12, StiffenerLimitObject end21, StiffenerLimitObject end22)
        {
            StringBuilder s = new StringBuilder();
            Stiffener stiffenerPropertiesScript = stiffenerProperties.GetPropertiesObjectForScripting(s);

            // A single stiffener is named with a suggested stiffener scriptable name, not a group
            // name.
            string createStiffenerGroupName = Utilities.GetSuggestedStiffenerScriptableName(panel, "");
            s.Append(GeometryScriptCommandsBase.GetScriptCommand("CreateStiffener_TwoPoints", createStiffenerGroupName, new object[] {
                            Utilities.GetPanelObjectForScriptCommandInput(panel), stiffenerPropertiesScript,
                            id, end11, end12, end21, end22
                        }));
            s.AppendLine();
            return s.ToString();
        }

        /// <summary>
        /// Resolves <see cref="EnumSortCriterion"/> by <see cref="EnumCoordinate"/>
        /// </summary>
        /// <param name="coordinate"></param>
        /// <param name="spacing"></param>
        /// <returns></returns>
        private static EnumSortCriterion GetCoordinateDirection_AlongCurve(EnumCoordinate coordinate, double spacing)
        {
            switch (coordinate)
            {
                case EnumCoordinate.X:
                    // `!(spacing < 0)` treats zero and NaN as positive, so only a strictly
                    // negative spacing selects a NEG_ criterion. For example, spacing 0 gives
                    // X_COORDINATE and spacing -600 gives NEG_X_COORDINATE. The same rule applies
                    // to Y and Z.
                    if (!(spacing < 0))
                        return EnumSortCriterion.IncreasingX;

                    return EnumSortCriterion.DecreasingX;
                case EnumCoordinate.Y:
                    if (!(spacing < 0))
                        return EnumSortCriterion.IncreasingY;

                    return EnumSortCriterion.DecreasingY;
                case EnumCoordinate.Z:
                    if (!(spacing < 0))
                        return EnumSortCriterion.IncreasingZ;

                    return EnumSortCriterion.DecreasingZ;
                default:
                    // Any coordinate other than X, Y or Z yields NULL, which is the same criterion
                    // the evenly distributed entry point passes when no direction applies.
                    return EnumSortCriterion.Undefined;
            }
        }

        /// <summary>
        /// Creates stiffeners spaced evenly between <paramref name="startAt"/> and <paramref name="endAt"/>.
        /// If <paramref name="startAt"/> is null or <paramref name="endAt"/> is null, they will be set at the panel boundaries before use.
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="stiffenerProperties">An instance of Stiffener whose properties are used to generate the values for all stiffeners.</param>
        /// <param name="firstId">The ID number of the first stiffener that is to be added.</param>
        /// <param name="increasingIds">True if the ID numbers of subsequent stiffeners are to be higher, 
        /// otherwise false (i.e. stiffeners are added by numbering downwards).
        /// </param>
        /// <param name="includeGirdersInNumbering">If true, any girder on the panel will be numbered as part of the stiffener numbering.</param> 
        /// <param name="numberOfStiffeners">The number of stiffeners to be added.</param>
        /// <param name="startAt">Stiffener limiting object at start, if any</param>
        /// <param name="endAt">Stiffener limiting object at end, if any</param>
        /// <param name="end1">Stiffener limiting object 1. This is only applicable if both <paramref name="startAt"/> and <paramref name="endAt"/> exists. The stiffeners will be omitted outside this line (meanwhile; it keeps going on virtually)</param>
        /// <param name="end2">Stiffener limiting object 2. This is only applicable if both <paramref name="startAt"/> and <paramref name="endAt"/> exists. The stiffeners will be omitted outside this line (meanwhile; it keeps going on virtually)</param>
        /// <param name="validationError">OUT; where the software will record the amount of deviation occurred on spacing</param>
        /// <param name="minSpacing">OUT; minimum spacing that occurred in the drawing of stiffeners</param>
        /// <param name="maxSpacing">OUT; maximum spacing that occurred in the drawing of stiffeners</param>
        /// <param name="numberOfReferenceCurves">Number of curves that will be generated on the panel to see if we have more or less than the given amount of stiffeners.</param> 
        /// <param name="validateSpacing">True if stiffeners spacing need to be validated. This flag will be false if the panel boundaries are sloping (i.e UV boundaries).</param>         
        /// <returns>The result items of the stiffener generation.</returns>
        private static List<ResultItem> AddStiffeners_EvenlyDistributed(Panel panel, Stiffener stiffenerProperties, int firstId, bool increasingIds,
            bool includeGirdersInNumbering, int numberOfStiffeners, StiffenerLimitObject startAt, StiffenerLimitObject endAt, EnumSortCriterion sortCriterion, double? spacingInMillimeter,
            StiffenerLimitObject end1, StiffenerLimitObject end2,
            out double validationError, out double minSpacing, out double maxSpacing, string scriptCommand, int numberOfReferenceCurves = 5, bool validateSpacing = true)
        {

            // The out parameters are set to zero first, so the early return and the exception path
            // still report zeros.
            validationError = 0.0;
            minSpacing = 0.0;
            maxSpacing = 0.0;

            List<ResultItem> resultItems;
            try
            {
                // Setup Data
                AddStiffenerInput input = new AddStiffenerInput
                {
                    IncreaseId = increasingIds,
                    StartId = firstId,
                    IncludeGirdersInNumbering = includeGirdersInNumbering,
                };

                // Generate tracelines
                List<CreateScantlingsObjectsIn3DModelHelper.StiffenerLimitObjectIntersection> referenceCurves =
                    CreateScantlingsObjectsIn3DModelHelper.GetTracelinePoints_ModelCurves(panel, numberOfStiffeners, startAt, endAt, 
                        sortCriterion, (spacingInMillimeter / 1000), 
                        end1, end2, numberOfReferenceCurves, validateSpacing, out List<Curve> surfaceCurves, 
                        out minSpacing, out maxSpacing, out EnumCoordinate coordinateDirection, 
                        CreateGeneralPlateSeamHelper.OffsetOptions.None);

                // At least two reference curves are required, and every curve must carry points.
                // Otherwise nothing is deleted or created, and a single error item is returned
                // before any undo scope is opened.
                if (referenceCurves == null || referenceCurves.Count < 2 || referenceCurves.Any(c => c.StiffenerPointsAndNormals.Count <= 0))
                {
                    resultItems = new List<ResultItem>() {

                            new ResultItem() {Status = ResultStatus.Error, Message = "Error occured when adding stiffeners: Not able to find limiting curves" }
                        };
                    return resultItems;
                }
                // The requested count is replaced by the number of points found on the first
                // reference curve. The traceline generation decides how many stiffeners are
                // actually created, and PrepareGroup below is sized from this value, not from the
                // caller's count.
                numberOfStiffeners = referenceCurves[0].StiffenerPointsAndNormals.Count;

                using (new SuspendDataFlowServiceScope())
                {
                    using (UndoTransactionScope tr = panel.BeginUndoScope(scriptCommand))
                    {
                        List<Stiffener> stiffenersToDelete = panel.GetAllStiffeners().Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                        DeleteStiffenerHelper.DeleteStiffeners(stiffenersToDelete);

                        StiffenerGroup sg;
                        // Prepare panel and stiffener group
                        using (new InitializationScope())
                        {
                            if (panel.HasPanelGeometryChanged() || stiffenersToDelete.Count > 0)
                            {
                                panel.UpdateRelations(true);
                            }
                            sg = PrepareGroup(panel, stiffenerProperties, numberOfStiffeners);
                            // IDs are assigned using the increase flag taken from increasingIds.
                            SetIdNo(sg.Stiffeners, input.StartId, input.IncreaseId);   // Numbering before defining the path
                            CreateScantlingsObjectsIn3DModelHelper.SetPaths(sg.Stiffeners, 
                                referenceCurves, end1, end2, CreateGeneralPlateSeamHelper.OffsetOptions.None, coordinateDirection);
                            resultItems = SplitPanelWithGroupAndDeleteFailing(panel, sg, input);

                            // Validate; this is only for sorting purposes and number of stiffeners after attempted draw on the surface
                            if (validateSpacing)
                            {
                                // Spacing is validated only when requested, after the split,
                                // against the surface curves from traceline generation.
                                // validationError keeps 0.0 when validation is skipped.
                                CreateScantlingsObjectsIn3DModelHelper.ValidateSpacing(sg.Stiffeners, surfaceCurves,
                                    spacingInMillimeter/1000, out validationError,
                                    CreateGeneralPlateSeamHelper.OffsetOptions.AlongPanel, EnumCoordinate.Undefined);
                            }
                        }
                        // Update relations on panel and notify Structure Service.
                        panel.NotifyStructurePropertiesChanged();
                        panel.NotifyUpdatedWithoutBuildingTopology();

                        // Finalize Undo Transactions:
                        if (resultItems.Any(r => r.Status == ResultStatus.Completed))
                        {
                            sg.CreateAddStiffenersUndoRedoAction(resultItems);

                            tr?.Complete();
                        }

                    }
                }
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), e);
                resultItems = new List<ResultItem>() {

                            new ResultItem() {Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + e.Message }
                        };
            }

            return resultItems;
        }

        /// <summary>
        /// Sets stiffeners id for new created stiffeners
        /// </summary>
        /// <param name="stiffeners"></param>
        /// <param name="firstId"></param>
        /// <param name="increasingId"></param>
        private static void SetIdNo(IEnumerable<Stiffener> stiffeners, int firstId, bool increasingId)
        {
            // IDs step by one in the chosen direction and follow the enumeration order of the
            // stiffeners. For example, firstId 10 with decreasing IDs and three stiffeners gives
            // 10, 9, 8. In C#'s default unchecked context, stepping past int.MaxValue or
            // int.MinValue wraps around.
            int idNo = firstId;
            foreach (var stiffener in stiffeners)
            {
                stiffener.IdNo = idNo;
                if (increasingId)
                {
                    idNo++;
                }
                else
                {
                    idNo--;
                }
            }
        }



        #endregion
        #region Stiffener creation methods (Editor)

        /// <summary>
        /// Creates stiffeners based on user inputs.
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="stiffenersValues">Specifies the stiffeners that are to be added.</param>
        /// <param name="firstId">The ID number of the first stiffener that is to be added.</param>
        /// <param name="increasingIds">True if the ID numbers of subsequent stiffeners are to be higher, 
        /// otherwise false (i.e. stiffeners are added by numbering downwards).</param>
        /// <param name="groupingOptions">Specifies how stiffener concepts should be grouped.</param>
        /// <param name="validateStiffeners"> Determines if stiffeners should be validated against panel.</param>
        /// <returns></returns>
        public static List<Stiffener> CreateStiffenersConcepts(Panel panel, List<Stiffener> stiffenersValues, int firstId, 
            bool increasingIds, StiffenerGroupingOptions groupingOptions, bool validateStiffeners = true)
        {
            List<Stiffener> result = new List<Stiffener>();

            // An empty input returns an empty list. A null list is not handled and throws before
            // the try block.
            if (stiffenersValues.Count <= 0)
            {
                return result;
            }

            // Build path of the Stiffener. When Path is defined again from updated traceline after changing ReferenceCurve.
            // In some cases, Path data needs to be known for example when checking whether the Path is within its Panel.
            BuildPathGeometryIfDefinedByCurve(stiffenersValues);

            // When validation is off, all supplied stiffeners are grouped as given, without
            // filtering against the panel.
            List<Stiffener> selectedScantlingsObjectsToAdd = validateStiffeners ? GetValidStiffeners(panel, stiffenersValues) : stiffenersValues;
            try
            {
                // Stiffeners are split into groups according to groupingOptions, and each group is
                // prepared on the panel separately.
                IEnumerable<List<Stiffener>> stiffenerGroups = Utilities.GroupScantlingsObjects(selectedScantlingsObjectsToAdd, groupingOptions);

                foreach (List<Stiffener> validStiffeners in stiffenerGroups)
                {
                    IEnumerable<Stiffener> validatedStiffeners = PrepareGroup(panel, validStiffeners);
                    result.AddRange(validatedStiffeners);
                }

                return result;
            }
            catch (Exception e)
            {
                // A failure is logged as a warning, and the stiffeners from groups prepared before
                // the failure are still returned.
                LogService.Warning(Constants.LogServiceModellingCategory, "Error creating stiffener concepts in " + System.Reflection.MethodBase.GetCurrentMethod(), e, true);
                return result;
            }
        }

        /// <summary>
        /// Creates stiffener concept based on user inputs.
        /// </summary>
        /// <param name="panel">The panel object on which the stiffener generation is executed.</param>
        /// <param name="input">Specifies the stiffeners that are to be added.</param>
        /// <param name="validateStiffener"> Determines if stiffeners should be validated against panel.</param>
        /// <returns></returns>
        public static Stiffener CreateStiffenerConcept(Panel panel, Stiffener input, bool validateStiffener = true)
        {
            List<Stiffener> stiffeners = new List<Stiffener>() {input};
            // A single concept is created with ID 0, increasing numbering and one group. The
            // result is null if validation drops the input or preparation fails.
            return CreateStiffenersConcepts(panel, stiffeners, 0, true, StiffenerGroupingOptions.OneGroup, validateStiffener).FirstOrDefault();
        }

        internal static void BuildPathGeometryIfDefinedByCurve(IEnumerable<Stiffener> stiffeners)
        {
            // Paths are built in the order given by ToListSortedByDependency, not the caller's
            // order.
            List<Stiffener> stiffenerList = stiffeners.ToListSortedByDependency();
            if (stiffenerList == null || stiffenerList.Count <= 0)
            {
                return;
            }
            // One snapping context is created from the first stiffener's parent part and shared by
            // every stiffener in the list.
            StructuralPartObjectSnappingContext snappingContext = new StructuralPartObjectSnappingContext(stiffenerList[0].ParentPart, stiffenerList);
            foreach (Stiffener stiffener in stiffenerList)
            {
                // Stiffeners without a path are skipped.
                stiffener.Path?.BuildGeometry(snappingContext);
            }
        }

        #endregion
    }
}
