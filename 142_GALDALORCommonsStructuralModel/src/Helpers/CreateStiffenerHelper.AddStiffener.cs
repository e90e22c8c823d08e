/*
 * Adds stiffeners to a panel from click points or a prepared path, and filters a batch of
 * stiffeners before they are added. Each public add method checks the click points and suspends
 * data flow. It opens an undo scope and passes the panel's valid stiffeners to
 * DeleteStiffenerHelper.DeleteStiffeners. It then rewrites the input stiffener's path, builds a
 * one-stiffener group through PrepareGroup, and hands that group to
 * SplitPanelWithGroupAndDeleteFailing. The undo scope is completed only when at least one result
 * is Completed. An exception is logged and turned into a single error result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        /// <summary>
        /// Builds the list of stiffeners that may be added. A stiffener whose path fails Validate
        /// against the panel is logged and skipped. A stiffener whose path equals the path of any
        /// earlier stiffener in the input, on overlapping sides, is logged and dropped, so the
        /// first occurrence wins. For example, if A and B share a path and both are Centered, A is
        /// kept and B is dropped. The comparison runs over all earlier input items by index, not
        /// only over those already accepted.
        /// </summary>
        private static List<Stiffener> GetValidStiffeners(Panel panel, IEnumerable<Stiffener> stiffenersValues)
        {
            List<Stiffener> stiffenersToAdd = [];
            using (_ = new SuspendDataFlowServiceScope(false, false))
            {
                // The sequence is materialised once so each item can be compared by index with the
                // items before it.
                Stiffener[] stiffeners = stiffenersValues.ToArray();
                for (int index = 0; index < stiffeners.Length; index++)
                {
                    Stiffener stiffenerValues = stiffeners[index];
                    ResultItem validationResult = stiffenerValues.Path.Validate(panel, out List<Concept> errorObjects);
                    if (validationResult.Status == ResultStatus.Error)
                    {
                        LogStiffenerError(stiffenerValues, panel, validationResult.Message);
                        continue;
                    }

                    bool isignored = false;
                    // Only indices below the current one are checked, so each pair is compared
                    // once and the later item of the pair is the one dropped.
                    for (int alreadyAddedStiffenerIndex = 0; alreadyAddedStiffenerIndex < index; alreadyAddedStiffenerIndex++)
                    {
                        if (stiffenerValues.Path.Equals(stiffeners[alreadyAddedStiffenerIndex].Path) && AreStiffenerPanelSidesOverlapping(stiffenerValues.PanelSideValue, stiffeners[alreadyAddedStiffenerIndex].PanelSideValue))
                        {
                            LogStiffenerError(stiffenerValues, panel, "Stiffener with equal trace line and web direction exists. Stiffener will be deleted.");
                            isignored = true;
                            break;
                        }
                    }
                    if (!isignored)
                    {
                        stiffenersToAdd.Add(stiffenerValues);
                    }
                }
            }
            
            return stiffenersToAdd;
        }

        /// <summary>
        /// Two sides overlap when they are equal, or when either one is BothSides or Centered,
        /// because those occupy both faces. For example, Centered against any side returns true.
        /// Two different values that are neither BothSides nor Centered return false.
        /// </summary>
        private static bool AreStiffenerPanelSidesOverlapping(PanelSides side1, PanelSides side2)
        {
            return side1 == side2 || side1 == PanelSides.BothSides || side1 == PanelSides.Centered || side2 == PanelSides.BothSides || side2 == PanelSides.Centered;
        }

        /// <summary>
        /// Adds one stiffener at the given click points. With exactly two points, the stiffener's
        /// path is replaced by a click path. With a PathPositions path, the path is rebuilt from
        /// the first point. The returned list holds the split results, or a single error result.
        /// </summary>
        public static List<ResultItem> AddStiffener(Panel panel, Stiffener stiffenerValues, IEnumerable<Point3D> clickPoints,
            int firstId, bool increasingIds, bool includeGirdersInNumbering, bool canAdjustId = true, EnumStiffenerAtPanelIntersectionAction stiffAtPanelIntersectionAction = EnumStiffenerAtPanelIntersectionAction.Undefined)
        {
            // An Undefined action is resolved from the numbering flag. When girders are included
            // in numbering, a stiffener whose web crosses another panel is removed; otherwise it
            // is always kept.
            if(stiffAtPanelIntersectionAction == EnumStiffenerAtPanelIntersectionAction.Undefined)
                stiffAtPanelIntersectionAction = includeGirdersInNumbering ? EnumStiffenerAtPanelIntersectionAction.RemoveIfWebIntersectsOtherPanel : EnumStiffenerAtPanelIntersectionAction.KeepAlways;
            // The points are copied into a list once, so the validation and the later index and
            // count checks all see the same points.
            List<Point3D> clickPointList = clickPoints.ToList();
            ResultItem validationResult = ValidateClickPoints(stiffenerValues, clickPointList);
            if (validationResult.Status == ResultStatus.Error)
            {
                return [validationResult];
            }

            List<ResultItem> stiffResults;
            try
            {
                using (_ = new SuspendDataFlowServiceScope(false, false))
                {
                    {
                        // The undo scope is disposed at the end of this block. Complete is called
                        // only on the success branch below, so an early return or an exception
                        // leaves it uncompleted.
                        using var undoScope = panel.BeginUndoScope(panel.GetCreateStiffenersUndoCommand());

                        // The valid stiffeners are collected into a list before the delete call,
                        // so the query is not enumerated while the panel's stiffeners change.
                        List<Stiffener> existingStiffeners = panel.GetAllStiffeners().Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                        DeleteStiffenerHelper.DeleteStiffeners(existingStiffeners, false);

                        // Exactly two points mean a lone stiffener drawn between them. The new
                        // click path, holding both points, replaces whatever path the input
                        // stiffener had.
                        if (clickPointList.Count == 2) // This one is called when we just want to add a lone stiffener in the panel
                        {
                            using (_ = new InitializationScope())
                            {
                                PathClickData clickPath = new()
                                {
                                    Name = "pathClick",
                                    ScriptableName = "pathClick",
                                };
                                stiffenerValues.Path = clickPath;
                                clickPath.ClickPoints.AddRange(clickPointList);
                            }
                        }

                        if (stiffenerValues.Path is PathPositions path)
                        {
                            // Only the first click point is used. SetClickPoint succeeds only for
                            // a longitudinal stiffener whose start position uses GLOBALX, GLOBALY
                            // or GLOBALZ, so every other type or reference returns here with an
                            // error.
                            ResultItem setPointResult = SetClickPoint(stiffenerValues, new ClickPoint(clickPointList[0]), out LengthParameter distValue, out EnumDistRef distanceReference);
                            if (setPointResult.Status == ResultStatus.Error)
                            {
                                // This return happens inside the undo scope without Complete and
                                // after the delete call has already run.
                                return [setPointResult];
                            }

                            using (_ = new InitializationScope())
                            {
                                // The start and end positions get the same distance reference and
                                // the same distance in metres, anchored at the start and end
                                // panel. For example, with GLOBALY and a click at (2, 5, 1), both
                                // ends sit at 5 m.
                                Position position = new();
                                position.DistanceReference.Value = distanceReference;
                                position.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
                                position.ReferenceObject.Value = DistanceReferenceObject.Stiffener;
                                position.DistanceValue.ValueInMeter = distValue.ValueInMeter;

                                Position position2 = new();
                                position2.DistanceReference.Value = distanceReference;
                                position2.DistanceValue.ValueInMeter = distValue.ValueInMeter;
                                position2.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                                position2.ReferenceObject.Value = DistanceReferenceObject.Stiffener;

                                // The path is cleared first, so only these two positions and the
                                // click point remain from the rebuild.
                                path.Clear();
                                path.Positions.Add(position);
                                path.Positions.Add(position2);
                                path.ClickPoint = new ClickPoint(clickPointList[0]);
                            }
                        }

                        StiffenerGroup stiffenerGroup;
                        using (_ = new InitializationScope())
                        {
                            // Panel relations are refreshed before the group is built, so the new
                            // stiffener is placed against the current geometry.
                            if (panel.HasPanelGeometryChanged())
                            {
                                panel.UpdateRelations();
                            }

                            // A group holding exactly one stiffener is built from the prepared
                            // input values.
                            stiffenerGroup = PrepareGroup(panel, stiffenerValues, 1);

                            AddStiffenerInput addStiffenerInput = new()
                            {
                                StartId = firstId,
                                IncreaseId = increasingIds,
                                CanAdjustId = canAdjustId,
                                IncludeGirdersInNumbering = includeGirdersInNumbering,
                                StiffenerAtPanelIntersectionAction = stiffAtPanelIntersectionAction,
                                IgnoreWhenOverlappingWithExisting = false
                            };

                            stiffResults = SplitPanelWithGroupAndDeleteFailing(panel, stiffenerGroup, addStiffenerInput, false);
                        }

                        // A single Completed result is enough to record the undo action and
                        // commit, even when other results are errors.
                        if (stiffResults.Any(r => r.Status == ResultStatus.Completed))
                        {
                            stiffenerGroup.CreateAddStiffenersUndoRedoAction(stiffResults);
                            undoScope.Complete();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the scopes is logged with the method name and reported as
                // one error result, so callers always get a list back.
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
                stiffResults = [new ResultItem { Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + ex.Message }];
            }

            return stiffResults;
        }



        /// <summary>
        /// Adds a longitudinal stiffener from one ClickPoint. The point is wrapped into a one-item
        /// list, so ValidateClickPoints rejects transverse and vertical stiffeners, which need two
        /// points. Distances are copied as expressions rather than metre values. The
        /// web-intersection action is fixed to RemoveIfWebIntersectsOtherPanel.
        /// </summary>
        public static List<ResultItem> AddStiffener(Panel panel, string referencePanelName, Stiffener stiffenerValues, ClickPoint clickPoint, int firstId, bool increasingIds, bool includeGirdersInNumbering, bool canAdjustId)
        {
            // The ClickPoint is converted to a Point3D in metres only for the count check, while
            // the original ClickPoint is used for the path.
            List<Point3D> clickPoints = new List<Point3D>() { new Point3D(clickPoint.X.ValueInMeter,clickPoint.Y.ValueInMeter,clickPoint.Z.ValueInMeter) };

            ResultItem validationResult = ValidateClickPoints(stiffenerValues, clickPoints);
            if (validationResult.Status == ResultStatus.Error)
            {
                return [validationResult];
            }

            List<ResultItem> stiffResults;
            try
            {
                using (_ = new SuspendDataFlowServiceScope(false, false))
                {
                    using var undoScope = panel.BeginUndoScope(panel.GetCreateStiffenersUndoCommand());

                    List<Stiffener> existingStiffeners = panel.GetAllStiffeners().Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                    DeleteStiffenerHelper.DeleteStiffeners(existingStiffeners, false);

                    if (stiffenerValues.Path is PathPositions path)
                    {
                        ResultItem setPointResult = SetClickPoint(stiffenerValues, clickPoint, out LengthParameter distValue, out EnumDistRef distanceReference);
                        if (setPointResult.Status == ResultStatus.Error)
                        {
                            return [setPointResult];
                        }

                        using (_ = new InitializationScope())
                        {
                            Position position = new();
                            position.DistanceReference.Value = distanceReference;
                            position.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
                            position.ReferenceObject.Value = DistanceReferenceObject.Stiffener;
                            // The expression is copied rather than the metre value, so a
                            // parametric distance from the click stays parametric in both
                            // positions.
                            position.DistanceValue.Expression = distValue.Expression;
                            // When a reference panel other than this panel is named, the start is
                            // measured from that panel's intersection instead of the start panel.
                            // An empty name or this panel's own name keeps the plain start-panel
                            // reference.
                            if (!string.IsNullOrEmpty(referencePanelName) && referencePanelName != panel.Name)
                            {
                                position.StructureReference.ReferenceType = StructureReferenceType.StartPanelPanelIntersection;
                                position.StructureReference.PanelName = referencePanelName;
                            }

                            Position position2 = new();
                            position2.DistanceReference.Value = distanceReference;
                            position2.DistanceValue.Expression = distValue.Expression;
                            position2.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                            position2.ReferenceObject.Value = DistanceReferenceObject.Stiffener;
                            // The same reference-panel rule is applied to the end position, so
                            // both ends use the same kind of reference.
                            if (!string.IsNullOrEmpty(referencePanelName) && referencePanelName != panel.Name)
                            {
                                position2.StructureReference.ReferenceType = StructureReferenceType.EndPanelPanelIntersection;
                                position2.StructureReference.PanelName = referencePanelName;
                            }
                            path.Clear();
                            path.Positions.Add(position);
                            path.Positions.Add(position2);
                            path.ClickPoint = clickPoint;
                        }
                    }

                    StiffenerGroup stiffenerGroup;
                    using (_ = new InitializationScope())
                    {
                        if (panel.HasPanelGeometryChanged())
                        {
                            panel.UpdateRelations();
                        }

                        stiffenerGroup = PrepareGroup(panel, stiffenerValues, 1);

                        AddStiffenerInput addStiffenerInput = new()
                        {
                            StartId = firstId,
                            IncreaseId = increasingIds,
                            CanAdjustId = canAdjustId,
                            IncludeGirdersInNumbering = includeGirdersInNumbering,
                            StiffenerAtPanelIntersectionAction = EnumStiffenerAtPanelIntersectionAction.RemoveIfWebIntersectsOtherPanel,
                        };

                        // IgnoreWhenOverlappingWithExisting is not set here, so it keeps the
                        // default of AddStiffenerInput.
                        stiffResults = SplitPanelWithGroupAndDeleteFailing(panel, stiffenerGroup, addStiffenerInput, false);
                    }


                    if (stiffResults.Any(r => r.Status == ResultStatus.Completed))
                    {
                        stiffenerGroup.CreateAddStiffenersUndoRedoAction(stiffResults);
                        undoScope.Complete();
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
                stiffResults = [new ResultItem { Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + ex.Message }];
            }

            return stiffResults;
        }

        /// <summary>
        /// Adds a stiffener whose path is already defined, without rebuilding it from click points.
        /// Only a PathPositions path is trimmed, to its first and last positions. The click points
        /// take part only in the count check. No web-intersection action is set on the input.
        /// </summary>
        public static List<ResultItem> AddIdealisedTrvStiffener(Panel panel, Stiffener stiffenerValues, IEnumerable<Point3D> clickPoints,
            int firstId, bool increasingIds, bool includeGirdersInNumbering, bool canAdjustId = true)
        {
            List<Point3D> clickPointList = clickPoints.ToList();
            ResultItem validationResult = ValidateClickPoints(stiffenerValues, clickPointList);
            if (validationResult.Status == ResultStatus.Error)
            {
                return [validationResult];
            }

            List<ResultItem> stiffResults;
            try
            {
                AddStiffenerInput addStiffenerInput = new()
                {
                    CanAdjustId = canAdjustId,
                    IncreaseId = increasingIds,
                    StartId = firstId,
                    IncludeGirdersInNumbering = includeGirdersInNumbering,
                    IgnoreWhenOverlappingWithExisting = false
                };

                using (_ = new SuspendDataFlowServiceScope(false, false))
                {
                    using var undoScope = panel.BeginUndoScope(panel.GetCreateStiffenersUndoCommand());

                    List<Stiffener> existingStiffeners = panel.GetAllStiffeners().Where(ps => ps.Validity == EnumValidation.Valid).ToList();
                    DeleteStiffenerHelper.DeleteStiffeners(existingStiffeners, false);
                                
                    // Make sure the path of the input stiffener is a 'plain' PathPositions to make sure no older rubbish is left in the path
                    if (stiffenerValues.Path is PathPositions path)
                    {
                        using (_ = new InitializationScope())
                        {
                            // Only the outer positions are kept: with four positions, indices 0
                            // and 3 survive. With a single position, that same object is added
                            // twice.
                            Position posStart = path.Positions[0];
                            Position posEnd = path.Positions[^1];
                            path.Clear();
                            path.Positions.Add(posStart);
                            path.Positions.Add(posEnd);
                        }
                    }

                    using (_ = new InitializationScope())
                    {
                        {
                            // Relations are refreshed once when the geometry changed.
                            if (panel.HasPanelGeometryChanged())
                            {
                                panel.UpdateRelations();
                            }

                            StiffenerGroup stiffenerGroup;
                            using (_ = new InitializationScope())
                            {
                                // Relations are refreshed again when the geometry still reports a
                                // change, or when any valid stiffeners were passed to the delete
                                // call, so the split sees the panel without them.
                                if (panel.HasPanelGeometryChanged() || existingStiffeners.Count > 0)
                                {
                                    panel.UpdateRelations();
                                }

                                stiffenerGroup = PrepareGroup(panel, stiffenerValues, 1);
                                stiffResults = SplitPanelWithGroupAndDeleteFailing(panel, stiffenerGroup, addStiffenerInput, false);

                            }
                            
                            // As in the other add methods, one Completed result records the undo
                            // action and commits the scope.
                            if(stiffResults.Any(r => r.Status == ResultStatus.Completed))
                            {
                                stiffenerGroup.CreateAddStiffenersUndoRedoAction(stiffResults);
                                undoScope.Complete();
                            }

                        }
                    }

                   
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
                stiffResults = [new ResultItem { Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + ex.Message }];
            }

            return stiffResults;      
        
        }

        /// <summary>
        /// Checks the number of points each stiffener type needs. Longitudinal needs at least one
        /// point, and transverse and vertical need at least two. Any other type is an error. For
        /// example, one point for a transverse stiffener fails, and two pass.
        /// </summary>
        private static ResultItem ValidateClickPoints(Stiffener stiffenerValues, IReadOnlyCollection<Point3D> clickPoints)
        {
            switch (stiffenerValues.Type)
            {
                case StiffenerType.Longitudinal:
                    if (!clickPoints.Any())
                    {
                        return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points is empty. Cannot add stiffener." };
                    }

                    return new ResultItem { Status = ResultStatus.Completed };

                case StiffenerType.Transverse:
                    if (clickPoints.Count <= 1)
                    {
                        return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points should contain at least 2 points. Cannot add stiffener." };
                    }

                    return new ResultItem { Status = ResultStatus.Completed };

                case StiffenerType.Vertical:
                    if (clickPoints.Count <= 1)
                    {
                        return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points should contain at least 2 points. Cannot add stiffener." };
                    }

                    return new ResultItem { Status = ResultStatus.Completed };
                default:
                    return new ResultItem { Status = ResultStatus.Error, Message = "Stiffener type not handled." };
            }
        }

        /// <summary>
        /// Derives the distance reference and value for a click. The outputs start as DISTCURVE and
        /// null, so callers must check the status before using them. Only a longitudinal stiffener
        /// with a PathPositions path gets a value.
        /// </summary>
        private static ResultItem SetClickPoint(Stiffener stiffenerValues, ClickPoint clickPoint, out LengthParameter distValue, out EnumDistRef distanceReference)
        {
            distanceReference = EnumDistRef.DISTCURVE;
            distValue = null;

            if (stiffenerValues.Path is not PathPositions path)
            {
                return new ResultItem { Status = ResultStatus.Error, Message = "Wrong stiffener path definition type. Cannot add stiffener." };
            }

            if (stiffenerValues.Type == StiffenerType.Longitudinal)
            {
                // The reference comes from the path's existing start position, so the caller's
                // rebuilt positions keep the axis the stiffener was set up with.
                distanceReference = path.StartPosition.DistanceReference.Value;
                return GetValueFromClick(path.StartPosition.DistanceReference.Value, clickPoint, out distValue);
                
            }

            return new ResultItem { Status = ResultStatus.Error, Message = "Stiffener type not handled." };
        }

        /// <summary>
        /// Picks the click coordinate that matches the reference axis: GLOBALX gives X, GLOBALY
        /// gives Y, GLOBALZ gives Z. Any other reference, including DISTCURVE, yields null and an
        /// error.
        /// </summary>
        private static ResultItem GetValueFromClick(EnumDistRef distRef, ClickPoint clickPoint, out LengthParameter clickValue)
        {
            ResultItem result = new() { Status = ResultStatus.Completed };

            switch (distRef)
            {
                case EnumDistRef.GLOBALX:
                    clickValue = clickPoint.X;
                    return result;

                case EnumDistRef.GLOBALY:
                    clickValue = clickPoint.Y;
                    return result;

                case EnumDistRef.GLOBALZ:
                    clickValue = clickPoint.Z;
                    return result;

                default:
                    clickValue = null;
                    return new ResultItem { Status = ResultStatus.Error, Message = "Adding by click only handles GLOBAL axes." };

            }
        }

        /// <summary>
        /// Fills the stiffener's path wire from the panel edges that match its name. A null or
        /// empty edge list returns an error before anything is changed. The edges are first ordered
        /// into a connected chain, then given directions based on that order, and only then added
        /// to the wire.
        /// </summary>
        public static ResultItem PrepareStiffenerEdges(Stiffener stiffener)
        {
            List<RefCoEdge> applicableEdges = GetApplicableEdges(stiffener.Panel, stiffener.Name);

            //Error handling
            if (applicableEdges == null || applicableEdges.Count == 0)
            {
                return new ResultItem { Status = ResultStatus.Error, Message = "Error occured when adding stiffener." +
                    "Could not find edges applicable for stiffener. " +
                    "Check if stiffener curve was inserted correctly." };
            }

            //Creation of stiffener refedge paths
            List<RefCoEdge> sortedEdges = applicableEdges.ToConnectedList();
            Utilities.SetCoEdgeDirectionOnSortedCoEdges(sortedEdges);
            AddCoEdgesToStiffenerPathWire(stiffener, sortedEdges);

            return new ResultItem { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Creates a new group under a suggested name on the panel and fills it with the requested
        /// number of stiffeners built from the input values. The group is then passed to
        /// CheckForPanelReferenceInGroup before it is returned.
        /// </summary>
        private static StiffenerGroup PrepareGroup(Panel panel, Stiffener stiffenerValues, int numberOfStiffeners)
        {
            string suggestedStiffenergroupName = Utilities.GetSuggestedStiffenerGroupName(panel);
            StiffenerGroup stiffenerGroup = panel.CreateStiffenerGroup(suggestedStiffenergroupName);

            CreateStiffenersInGroup(panel, stiffenerValues, numberOfStiffeners, stiffenerGroup);

            CheckForPanelReferenceInGroup(stiffenerGroup);
            return stiffenerGroup;
        }

        /// <summary>
        /// Creates numberOfStiffeners stiffeners in the group. When the input has a non-blank name
        /// and the flag is set, every stiffener gets that same name.
        /// </summary>
        private static void CreateStiffenersInGroup(Panel panel, Stiffener inputStiffener, int numberOfStiffeners, StiffenerGroup stiffenerGroup, bool setNameFromInputStiffenerIfGiven = true)
        {
            for (int stiffenerCount = 0; stiffenerCount < numberOfStiffeners; stiffenerCount++)
            {
                string stiffenerName = GetStiffenerName(panel, inputStiffener, setNameFromInputStiffenerIfGiven);
                Stiffener stiffener = GetNewStiffener(stiffenerGroup, inputStiffener, stiffenerName);
                if (stiffener.Path is PathPositions path)
                {
                    // Each position's structure reference refreshes its data-flow relations after
                    // the copy, so the references belong to the new stiffener.
                    foreach (StructureReference item in path.Positions.Select(p => p.StructureReference))
                    {
                        item.UpdateDataFlowRelations();
                    }
                }

                // The parent group and the panel are set last, after the path references are
                // refreshed.
                stiffener.ParentGroup = stiffenerGroup;
                stiffener.Panel = panel;
            }
        }

        /// <summary>
        /// A name that is null, empty or whitespace counts as unset. In that case, or when the flag
        /// is false, the name comes from the type-based overload for this panel.
        /// </summary>
        public static string GetStiffenerName(Panel panel, Stiffener stiffenerValues, bool setNameFromInputStiffenerIfGiven = true)
        {
                // If we can set the name from the input and there is a name set we keep it and don't try to find a name
            if (setNameFromInputStiffenerIfGiven && !string.IsNullOrWhiteSpace(stiffenerValues.Name))
            {
                return stiffenerValues.Name;
            }

            return GetStiffenerName(panel, stiffenerValues.Type);
        } 
    } 
} 
