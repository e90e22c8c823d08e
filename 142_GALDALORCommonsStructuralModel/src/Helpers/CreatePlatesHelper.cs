using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>Helper class for creating and modifying plates and plate strakes on one panel.</summary>
    public static class CreatePlatesHelper
    {
        /// <summary>Add a plate strake to the panel.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="distRef">The distance reference start location of the new plate strake.</param>
        /// <param name="strakeValue">The value start location of the new plate strake.</param>
        /// <param name="defaultThickness">The default thickness of the new plate strake.</param>
        /// <param name="defaultMaterialSide">The default material side of the new plate strake.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>
        /// If the last strake is at panel end, then the add operation will fail.
        /// If the new strake is the last strake, the container geometry of the other normal plate strakes will be regenerated. This may take some time.
        /// </remarks>
        public static ResultItem AddPlateStrake(Panel panel, EnumDistRef distRef, LengthParameter strakeValue, double defaultThickness, EnumMaterialSides defaultMaterialSide)
        {
            // The same reference and value are used for both ends of a single strake.
            return AddPlateStrake(panel, distRef, strakeValue, distRef, strakeValue, defaultThickness, defaultMaterialSide, 1)[0];
        }

        /// <summary>Add plate strakes to the panel.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="distRef">The distance reference start location of the new plate strake.</param>
        /// <param name="strakeValue">The value start location of the new plate strake.</param>
        /// <param name="defaultThickness">The default thickness of the new plate strake.</param>
        /// <param name="defaultMaterialSide">The default material side of the new plate strake.</param>
        /// <param name="numberOfStrakes">The number of plate strakes to create.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>
        /// If the last strake is at panel end, then the add operation will fail.
        /// If the new strake is the last strake, the container geometry of the other normal plate strakes will be regenerated. This may take some time.
        /// </remarks>
        public static List<ResultItem> AddPlateStrake(Panel panel, EnumDistRef distRef, LengthParameter strakeValue, double defaultThickness, EnumMaterialSides defaultMaterialSide, int numberOfStrakes)
        {
            // The same reference and value are used for both ends of each strake.
            return AddPlateStrake(panel, distRef, strakeValue, distRef, strakeValue, defaultThickness, defaultMaterialSide, numberOfStrakes);
        }

        /// <summary>Add a plate strake to the panel based on click data.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="clickData">Holds info about DistRef and other user validated data.</param>
        /// <param name="clickPoint">Holds the X, Y, Z values used to create plate strake Y or Z position values.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <returns>The result of the operation.</returns>
        public static ResultItem AddPlateStrake(Panel panel, ClickData clickData, ClickPoint clickPoint, double thickness, EnumMaterialSides materialSide)
        {
            // The value expression is taken from the click.
            var strakeValue = new LengthParameter
            {
                Expression = clickData.DistRef == EnumDistRef.GLOBALY ? clickPoint.Y.Expression : clickPoint.Z.Expression
            };

            // The click point is passed along so that the seam keeps it for the point-on-curve
            // search.
            return AddPlateStrake(panel, clickData.DistRef, strakeValue, clickData.DistRef, strakeValue, thickness, materialSide, 1, clickPoint)[0];
        }

        /// <summary>Add plate strakes to the panel.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="startDistRef">The distance reference on where to start strake.</param>
        /// <param name="startStrakeValue">The distance value on where to start strake.</param>
        /// <param name="endDistRef">The distance reference on where to end strake.</param>
        /// <param name="endStrakeValue">The distance value on where to end strake.</param>
        /// <param name="thickness">The default thickness of the new plate strake.</param>
        /// <param name="materialSide">The material side of the new strake.</param>
        /// <param name="numberOfStrakes">The number of strakes to create and split.</param>
        /// <param name="data">The click different part data when add new strake by clicking in the view.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>If the last strake is at panel end, then the add operation will fail.
        /// If the new strake is the last strake, the container geometry of the other normal plate strakes will be regenerated. This may take some time.
        /// </remarks>
        private static List<ResultItem> AddPlateStrake(Panel panel, EnumDistRef startDistRef, LengthParameter startStrakeValue, EnumDistRef endDistRef, LengthParameter endStrakeValue, double thickness, EnumMaterialSides materialSide, int numberOfStrakes, ClickPoint data = null)
        {
            Position startPosition;
            Position endPosition;

            using (new InitializationScope())
            {
                // The start references StartPanel with an empty panel name.
                startPosition = new Position();
                startPosition.DistanceReference.Value = startDistRef;
                startPosition.DistanceValue.Expression = startStrakeValue.Expression;
                startPosition.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
                startPosition.StructureReference.PanelName = string.Empty;

                // The end references EndPanel with an empty panel name.
                endPosition = new Position();
                endPosition.DistanceReference.Value = endDistRef;
                endPosition.DistanceValue.Expression = endStrakeValue.Expression;
                endPosition.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                endPosition.StructureReference.PanelName = string.Empty;
            }

            // Both ends are passed on.
            return AddPlateStrake(panel, startPosition, endPosition, thickness, materialSide, numberOfStrakes, data);
        }

        /// <summary>Initialize an instance for a plate strake.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="startDistRef">The distance reference on where to start strake.</param>
        /// <param name="startStrakeValue">The distance value on where to start strake.</param>
        /// <param name="thickness">The default thickness of the new plate strake.</param>
        /// <param name="materialSide">The material side of the new strake.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>This method is used in Preview.
        /// If the last strake is at panel end, then the add operation will fail.
        /// </remarks>
        public static PlateStrake InitializePlateStrakeConcept(Panel panel, EnumDistRef startDistRef, LengthParameter startStrakeValue, double thickness, EnumMaterialSides materialSide)
        {
            Position startPosition;
            Position endPosition;

            using (new InitializationScope())
            {
                // The preview uses the same start and end values.
                startPosition = new Position();
                startPosition.DistanceReference.Value = startDistRef;
                startPosition.DistanceValue.Expression = startStrakeValue.Expression;
                startPosition.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
                startPosition.StructureReference.PanelName = string.Empty;

                // The end copies the start reference and value.
                endPosition = new Position();
                endPosition.DistanceReference.Value = startDistRef;
                endPosition.DistanceValue.Expression = startStrakeValue.Expression;
                endPosition.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                endPosition.StructureReference.PanelName = string.Empty;
            }

            // The preview concept is built from these positions.
            return InitializePlateStrakeConcept(panel, startPosition, endPosition, thickness, materialSide);
        }
        
        /// <summary>Add plate strakes to the panel.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="startPosition">The start position of strake path.</param>
        /// <param name="endPosition">The end position of strake path.</param>
        /// <param name="thickness">The default thickness of the new plate strake.</param>
        /// <param name="materialSide">The material side of the new strake.</param>
        /// <param name="numberOfStrakes">The number of strakes to create and split.</param>
        /// <param name="clickPoint">The click different part data when add new strake by clicking in the view.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>If the last strake is at panel end, then the add operation will fail.
        /// If the new strake is the last strake, the container geometry of the other normal plate strakes will be regenerated. This may take some time.</remarks>
        public static List<ResultItem> AddPlateStrake(Panel panel, Position startPosition, Position endPosition, double thickness, EnumMaterialSides materialSide, int numberOfStrakes, ClickPoint clickPoint = null)
        {
            try
            {
                using (new InitializationScope())
                {
                    // Relations are refreshed first so that the panel-end check below sees strakes
                    // matching the current geometry.
                    if (panel.HasPanelGeometryChanged())
                    {
                        panel.UpdateRelations(true);
                    }

                    // A strake already at the panel end leaves no room for another, so the add is
                    // refused before any change is made.
                    if (panel.GetAllValidPlateStrakes().Any(s => s.IsAtPanelEnd))
                    {
                        return new List<ResultItem>() { new ResultItem() { Status = ResultStatus.Error, Message = "Could not add new strake, last one is already added." } };
                    }
                }

                // The results are filled inside the undo scope.
                List<ResultItem> results;

                using (var scope = panel.BeginUndoScope(panel.ScriptableName + ".CreatePlateGroups();"))
                {
                    // Invalid strakes are deleted inside the undo scope and before the new strakes
                    // are created. This way their seams do not take part in the split, and the
                    // deletion is undone together with the add.
                    List<PlateStrake> invalidStrakes =
                        panel.GetAllPlateStrakes().Where(ps => ps.Validity == EnumValidation.Error).ToList();

                    //Remove the invalid strakes and re create this plates geometry topologies.
                    DeletePlatesHelper.DeleteStrakes(panel, invalidStrakes);

                    // The strakes are created and split within one initialization scope.
                    using (new InitializationScope())
                    {
                        var newStrakes = new List<PlateStrake>();

                        //Add another after each for the number of strakes wanted.
                        for (int i = 0; i < numberOfStrakes; i++)
                        {
                            // The column name is taken from the current group count on each pass,
                            // so every new strake gets its own index.
                            string columnName = Utilities.GetColumnNameFromIndex(panel.PlateGroups.Count);

                            newStrakes.Add(CreatePlateStrake(panel, columnName, startPosition, endPosition, clickPoint));
                        }

                        // The split runs before the first plates are added.
                        results = SplitPanel(panel, newStrakes);
                        // The first plates are added and the widths calculated after the split.
                        PostProcessNewStrakes(panel, thickness, materialSide, results, startPosition, endPosition);
                    }

                    // The undo scope is completed only if at least one PlateGroup was completed.
                    // Otherwise the scope ends without Complete.
                    if (results.Any(r => r.Status == ResultStatus.Completed && r.ObjectCreated is PlateGroup))
                    {
                        // The undo action records the results.
                        panel.CreateAddPlateStrakesUndoRedoAction(results);

                        scope.Complete();
                    }
                }

                // The results are returned even if the scope was not completed.
                return results;
            }
            catch (Exception exception)
            {
                // Any exception is logged and returned as one error result. The undo scope is
                // disposed without Complete.
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), exception);

                return new List<ResultItem>() { new ResultItem() { Status = ResultStatus.Error, Message = "Error occured when adding strake: " + exception.Message } };
            }
        }

        /// <summary>Initialize an instance for a plate strake.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="startPosition">The start position of strake path.</param>
        /// <param name="endPosition">The end position of strake path.</param>
        /// <param name="thickness">The default thickness of the new plate strake.</param>
        /// <param name="materialSide">The material side of the new strake.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>This method is used in Preview.
        /// If the last strake is at panel end, then the add operation will fail.</remarks>
        private static PlateStrake InitializePlateStrakeConcept(Panel panel, Position startPosition, Position endPosition, double thickness, EnumMaterialSides materialSide)
        {
            // The preview strake gets the next column name.
            string columnName = Utilities.GetColumnNameFromIndex(panel.PlateGroups.Count);
            // The preview has no click point.
            var psConcept = CreatePlateStrake(panel, columnName, startPosition, endPosition, null);

            // For preview, the plate is created without splitting, so the topology is not changed.
            AddFirstPlate(psConcept, thickness, materialSide, false);

            // Returns the preview strake.
            return psConcept;
        }

        /// <summary>Post processing after a new strake have beed split.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="thickness">The default thickness of the new plate strake.</param>
        /// <param name="materialSide">The material side of the new strake.</param>
        /// <param name="results">Holds the result for the operation.</param>
        /// <param name="startPosition">The start position of strake path. Used to check for a valid path.</param>
        /// <param name="endPosition">The end position of strake path. Used to check for a valid path.</param>
        private static void PostProcessNewStrakes(Panel panel, double thickness, EnumMaterialSides materialSide, List<ResultItem> results, Position startPosition = null, Position endPosition = null)
        {
            //Post setup
            bool isLastSet = false;

            // The results are handled in order, so the first qualifying one becomes the end
            // strake.
            foreach (ResultItem result in results)
            {
                // Only strake results are handled.
                if (result.ObjectCreated is PlateStrake strakeToSetupPostOperation)
                {
                    if (result.Status == ResultStatus.Completed)
                    {
                        // A completed strake gets its first plate split.
                        AddFirstPlate(strakeToSetupPostOperation, thickness, materialSide, true);
                        //The required width is calculated at this point.
                        strakeToSetupPostOperation.CalculatePlatesWidth();
                    }
                    else
                    {
                        if (startPosition != null && endPosition != null)
                        {
                            // Invalid input is handled separately from the panel-end logic, so a
                            // bad DISTCURVE value never becomes the end strake.
                            if (!IsValidInput(new List<Position>() { startPosition, endPosition }))
                            {
                                // Invalid input marks an error and removes the strake.
                                result.Status = ResultStatus.Error;
                                panel.PlateGroups.Remove(strakeToSetupPostOperation);
                                // A generic message is set only if none is present.
                                if (string.IsNullOrWhiteSpace(result.Message))
                                {
                                    result.SetGenericErrorMessage();
                                }
                                // The panel-end handling is skipped.
                                continue;
                            }
                        }

                        //If a strake is not at the same location as the previous, and not after the last strake which already is added, then it can be valid.
                        if (!isLastSet && !result.ObjectToBeRemoved)
                        {
                            // This strake takes the panel end.
                            strakeToSetupPostOperation.IsAtPanelEnd = true;

                            AddFirstPlate(strakeToSetupPostOperation, thickness, materialSide, true);
                            //The required width is now calculated at this point.
                            strakeToSetupPostOperation.CalculatePlatesWidth();
                            result.Status = ResultStatus.Completed;
                            isLastSet = true;
                        }
                        else
                        {
                            // Later failures remove the strake.
                            result.Status = ResultStatus.Error;
                            panel.PlateGroups.Remove(strakeToSetupPostOperation);

                            // A generic message is set only if none is present.
                            if (string.IsNullOrWhiteSpace(result.Message))
                            {
                                result.SetGenericErrorMessage();
                            }
                        }
                    }
                }
            }

            // The strake widths are recalculated after every result has been handled.
            panel.CalculateStrakesWidth();
        }

        /// <summary>
        /// Says if both <see cref="Position"/> objects have valid inputs
        /// </summary>
        /// <param name="positions">All positions</param>
        /// <returns><c>true</c> if both <see cref="Position"/> has valid parameters</returns>
        private static bool IsValidInput(IEnumerable<Position> positions)
        {
            foreach (var position in positions)
            {
                // Only DISTCURVE rejects a negative value. Global and local references accept
                // either sign.
                if (position.DistanceReference.Value == EnumDistRef.DISTCURVE && position.DistanceValue.ValueInMeter < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Create a plate strake with a path added.</summary>
        /// <param name="panel">The panel to add plate strake to.</param>
        /// <param name="strakeName">The strake name.</param>
        /// <param name="positionStart">The start position of strake path.</param>
        /// <param name="positionEnd">The end position of strake path.</param>
        /// <param name="clickPoint">The clickpoint.</param>
        /// <returns>The result.</returns>
        private static PlateStrake CreatePlateStrake(Panel panel, string strakeName, Position positionStart, Position positionEnd, ClickPoint clickPoint)
        {
            // The strake is created on the panel under the given name.
            PlateStrake psNew = panel.CreatePlateStrake(strakeName);

            // The parent panel is set right away for later lookups.
            psNew.ParentPanel = panel;

            // Only PathPositions seams get positions.
            if (psNew.SeamEnd is PathPositions seam)
            {
                // The click point is stored for the later split.
                seam.ClickPoint = clickPoint;
                // Positions.Count is read again for the end position name, so the two names differ
                // once the start position has been added.
                string name = psNew.Name + "_position" + seam.Positions.Count;

                // The start values are copied, not shared.
                Position startPos = seam.CreatePosition(name);
                startPos.DistanceReference.Value = positionStart.DistanceReference.Value;
                startPos.DistanceValue.Expression = positionStart.DistanceValue.Expression;
                startPos.StructureReference.ReferenceType = positionStart.StructureReference.ReferenceType;
                startPos.StructureReference.PanelName = positionStart.StructureReference.PanelName;

                // The end values are copied, not shared.
                Position endPos = seam.CreatePosition(psNew.Name + "_position" + seam.Positions.Count);
                endPos.DistanceReference.Value = positionEnd.DistanceReference.Value;
                endPos.DistanceValue.Expression = positionEnd.DistanceValue.Expression;
                endPos.StructureReference.ReferenceType = positionEnd.StructureReference.ReferenceType;
                endPos.StructureReference.PanelName = positionEnd.StructureReference.PanelName;
            }

            // The strake is returned even without a path.
            return psNew;
        }

        /// <summary>Create a plate on the strake without a path.</summary>
        /// <param name="strake">The strake to add plate to.</param>
        /// <param name="name">The plate name.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <returns>The result.</returns>
        private static PlateStrakePlate CreatePlate(PlateStrake strake, string name, double thickness, EnumMaterialSides materialSide)
        {
            // The plate gets an empty seam name.
            PlateStrakePlate psNew = strake.CreatePlateStrakePlate(name, string.Empty);

            // The first plate has no seam. GetPlateFaceDictionary relies on this to give a single
            // seamless valid plate every face of its strake.
            psNew.SeamEnd = null; // Remove unwanted path from creation
            // The thickness is set in millimetres.
            psNew.T.ValueInMillimeter = thickness;
            psNew.MaterialSide = materialSide;

            // Returns the plate.
            return psNew;
        }

        /// <summary>Splits the given topologies with the current strakes path attributes.</summary>
        /// <param name="panel">The panel to split.</param>
        /// <returns>The result of the operation.</returns>
        public static List<ResultItem> SplitPanelForStrakes(Panel panel)
        {
            // All strakes are re-split, and the patch mesh is not regenerated.
            return SplitPanel(panel, panel.GetAllPlateStrakes(), true);
        }

        /// <summary>Splits the given topologies with the current strakes path attributes.</summary>
        /// <param name="panel">The panel to split.</param>
        /// <param name="strakes">The plate strakes to use for splitting.</param>
        /// <param name="skipGeneratePatchMesh">Set to true to skip trigger recalculation for this operation.</param>
        /// <returns>Results of the operation.</returns>
        private static List<ResultItem> SplitPanel(Panel panel, List<PlateStrake> strakes, bool skipGeneratePatchMesh = false)
        {
            // Nothing to split returns null.
            if (strakes == null || strakes.Count == 0)
            {
                return null;
            }

            // Only the first strake's seam type is checked, and it decides for the whole list.
            if (!(strakes[0].SeamEnd is PathPositions))
            {
                // A non-path seam gives null.
                return null;
            }

            // A valid section table selects the 2D sheet split. Otherwise each strake is placed by
            // intersecting the surfaces with a plane.
            if (panel.IsSectionTableValid)
            {
                return SplitPanelUsingAcisSheetTopologyIn2D(panel, strakes, skipGeneratePatchMesh);
            }
            else
            {
                return SplitPanelUsingSurfacePlaneIntersection(panel, strakes, skipGeneratePatchMesh);
            }
        }

        /// <summary>Splits the given topologies with the current strakes path attributes.</summary>
        /// <param name="panel">The panel to split.</param>
        /// <param name="strakes">The plate strakes to use for splitting.</param>
        /// <param name="skipGeneratePatchMesh">Set to true to skip trigger recalculation for this operation.</param>
        /// <returns>Results of the operation.</returns>
        private static List<ResultItem> SplitPanelUsingAcisSheetTopologyIn2D(Panel panel, List<PlateStrake> strakes, bool skipGeneratePatchMesh = false)
        {
            // The prepared data pairs each result with its split data.
            List<Tuple<ResultItem, MultiSplitData>> data = PrepareSplitData(panel, strakes);
            // No data means no strakes or no path on the first strake.
            if (data == null)
            {
                return null;
            }

            // Only completed entries are split. Failed entries still appear in the results.
            List<MultiSplitData> multiSplitData = data.Where(t => t.Item1.Status == ResultStatus.Completed).Select(tuple => tuple.Item2).ToList();
            // The split is done only if any entry completed.
            if (multiSplitData.Count > 0)
            {
                // The section table is passed only to the 2D split.
                IntersectionHelper.SplitPanel(panel, panel.PlateTopology, multiSplitData, panel.EppTopology, panel.SectionTable, skipGeneratePatchMesh);
            }

            // The results keep the input order.
            return data.Select(t => t.Item1).ToList();
        }

        /// <summary>Splits the given topologies with the current strakes path attributes</summary>
        /// <param name="panel">The panel to split.</param>
        /// <param name="strakes">The plate strakes to use for splitting.</param>
        /// <param name="skipGeneratePatchMesh">Set to true to skip trigger recalculation for this operation.</param>
        /// <returns>Results of the operation.</returns>
        private static List<ResultItem> SplitPanelUsingSurfacePlaneIntersection(Panel panel, List<PlateStrake> strakes, bool skipGeneratePatchMesh = false)
        {
            // An empty list gives null.
            if (!strakes.Any())
            {
                return null;
            }

            // The results grow in strake order.
            List<ResultItem> resultList = new List<ResultItem>();
            PlateStrake lastStrake = strakes[0];
            PathPositions path = lastStrake.SeamEnd as PathPositions;

            // A first strake without a path returns the empty results.
            if (path == null)
            {
                return resultList;
            }

            // The previous strake comes from the first strake in the list.
            PlateStrake prevStrake = Utilities.GetPreviousStrake(panel, lastStrake);

            // The start and end curves are looked up once, from the first strake. All strakes in
            // the list share them.
            GetCurveAndPreviousLength(panel, prevStrake, path.StartPosition, path.ClickPoint, out Curve curveOnStartEdge, out double previousLength, out string startCurveName);
            GetCurveAndPreviousLength(panel, prevStrake, path.EndPosition, path.ClickPoint, out Curve curveOnEndEdge, out var previousLengthEnd, out string endCurveName);

            // Each missing curve adds its own error.
            if (curveOnStartEdge == null)
            {
                resultList.Add(new ResultItem() { Status = ResultStatus.Error });
            }

            if (curveOnEndEdge == null)
            {
                resultList.Add(new ResultItem() { Status = ResultStatus.Error });
            }

            // The errors added above carry no strake, so PostProcessNewStrakes does not act on
            // them.
            if (curveOnStartEdge == null || curveOnEndEdge == null)
            {
                // Missing curves stop the split and are logged.
                LogService.Error("Error adding plates on " + panel.Name + ": Could not find start of panel, possibly due to ill-defined geometry.", true);

                return resultList;
            }

            // The split data is collected for all accepted strakes.
            List<MultiSplitData> multiSplitDataList = new List<MultiSplitData>();
            EnumIntersectPlane axis;
            EnumSortCriterion sortCriterion;

            // The panel's axis and sort criterion are used for all strakes.
            AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, out axis, out sortCriterion);

            bool isLast = false;

            foreach (PlateStrake strake in strakes)
            {
                // Once a strake has failed or reached the panel end, every later strake in the
                // list is rejected and marked for removal.
                if (isLast)
                {
                    resultList.Add(new ResultItem() { ObjectToBeRemoved = true, Status = ResultStatus.Error, ObjectCreated = strake, Message = "Could not find start and endPoint for " + strake.Name });
                    continue;
                }

                // A missing seam marks a possible last strake and stops the later ones.
                if (!(strake.SeamEnd is PathPositions seam))
                {
                    resultList.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = strake, Message = "Seam null. Possible last strake" });
                    isLast = true;
                    continue;
                }

                // The start point is searched forward from previousLength.
                IntersectionResult startIR = IntersectionHelper.GetPointOnCurve(panel.PlateTopology, curveOnStartEdge, previousLength, sortCriterion, seam.StartPosition.DistanceReference.Value, EnumDistRefDirection.Forward, seam.StartPosition.DistanceValue.ValueInMeter, false, true, true, out IntersectionPointData3D startPoint, seam.ClickPoint);

                //Handle corner points at startPosition
                if (startIR == IntersectionResult.Success && startPoint != null && curveOnStartEdge.CurvePoints.Count > 0)
                {
                    var pointToCheckCorner = curveOnStartEdge.CurvePoints[0];
                    if (pointToCheckCorner.DistanceToSquared(startPoint.Point) < Tolerance.SnapSquared)
                    {
                        startIR = IntersectionResult.Error;
                    }
                }

                // The end point search uses the end curve and the end position.
                IntersectionResult endIR = IntersectionHelper.GetPointOnCurve(panel.PlateTopology, curveOnEndEdge, previousLengthEnd, sortCriterion, seam.EndPosition.DistanceReference.Value, EnumDistRefDirection.Forward, seam.EndPosition.DistanceValue.ValueInMeter, false, true, true, out IntersectionPointData3D endPoint, seam.ClickPoint);

                //Handle corner points at endPosition
                if (endIR == IntersectionResult.Success && endPoint != null && curveOnEndEdge.CurvePoints.Count > 0)
                {
                    // The corner check on the end side uses the end curve's first point.
                    var pointToCheckCorner = curveOnEndEdge.CurvePoints[0];
                    if (pointToCheckCorner.DistanceToSquared(endPoint.Point) < Tolerance.SnapSquared)
                    {
                        endIR = IntersectionResult.Error;
                    }
                }

                // A failed end rejects this strake and stops the later ones.
                if (startIR == IntersectionResult.Error || endIR == IntersectionResult.Error)
                {
                    resultList.Add(new ResultItem() { ObjectToBeRemoved = true, Status = ResultStatus.Error, ObjectCreated = strake, Message = "Could not find start and endPoint for " + strake.Name });
                    isLast = true;
                    continue;
                }

                // Both ends beyond the last curve means the seam lies past the panel. The strake
                // is kept as the panel-end strake, with its distances pinned to the panel start
                // and end lengths. The Error status with ObjectToBeRemoved false is what
                // PostProcessNewStrakes turns into a completed end strake.
                if (startIR == IntersectionResult.ErrorButLast && endIR == IntersectionResult.ErrorButLast)
                {
                    // Position goes beyond last curve -- mark as complete
                    strake.IsAtPanelEnd = true;

                    // The end strake's points are put at the modelling end of each curve.
                    seam.StartPosition.StructureReference.PositionPoint = IntersectionHelper.GetModellingEndPointOnCurveAtPosition(panel, panel.PlateTopology, seam.StartPosition);
                    seam.EndPosition.StructureReference.PositionPoint = IntersectionHelper.GetModellingEndPointOnCurveAtPosition(panel, panel.PlateTopology, seam.EndPosition);

                    // The distances are set to the panel limits.
                    seam.StartPosition.DistanceFromPanelStartInMillimeter = panel.LengthStartMillimeter;
                    seam.EndPosition.DistanceFromPanelStartInMillimeter = panel.LengthEndMillimeter;

                    resultList.Add(new ResultItem() { ObjectToBeRemoved = false, Status = ResultStatus.Error, ObjectCreated = strake });
                    isLast = true;
                    continue;
                }

                // previousLength carries forward, so the next strake is searched from this
                // strake's point on the start curve. The strakes must therefore be ordered along
                // the panel. If only the end point was found, its length on the start curve is
                // used as the fallback.
                if (startPoint != null)
                {
                    previousLength = IntersectionHelper.GetLengthOnCurve(curveOnStartEdge, startPoint.Point);
                }
                else if (endPoint != null)
                {
                    previousLength = IntersectionHelper.GetLengthOnCurve(curveOnStartEdge, endPoint.Point);
                }

                if (endPoint != null)
                {
                    previousLengthEnd = IntersectionHelper.GetLengthOnCurve(curveOnEndEdge, endPoint.Point);
                }
                else if (startPoint != null)
                {
                    previousLengthEnd = IntersectionHelper.GetLengthOnCurve(curveOnEndEdge, startPoint.Point);
                }

                // Both lengths are converted to millimetres along the panel direction.
                double previousLengthToUse = IntersectionHelper.GetLengthOnCurveInPanelDirectionInMillimeter(curveOnStartEdge, previousLength, sortCriterion);
                double previousLengthEndToUse = IntersectionHelper.GetLengthOnCurveInPanelDirectionInMillimeter(curveOnEndEdge, previousLengthEnd, sortCriterion);

                // Points are stored only when found.
                if (startPoint != null)
                {
                    seam.StartPosition.StructureReference.PositionPoint = (OBBEBEX.One.Geometry.Point3D)startPoint.Point;
                }

                if (endPoint != null)
                {
                    seam.EndPosition.StructureReference.PositionPoint = (OBBEBEX.One.Geometry.Point3D)endPoint.Point;
                }

                // The distances are stored along the panel direction in millimetres, which the
                // overlap and end checks compare against.
                seam.StartPosition.DistanceFromPanelStartInMillimeter = previousLengthToUse;
                seam.EndPosition.DistanceFromPanelStartInMillimeter = previousLengthEndToUse;

                // Last
                if (
                    (
                        (
                        Math.Abs((seam.StartPosition.DistanceFromPanelStartInMillimeter) - panel.LengthStartMillimeter) < Tolerance.SnapPlateSeamMM &&
                        Math.Abs((seam.EndPosition.DistanceFromPanelStartInMillimeter) - panel.LengthEndMillimeter) < Tolerance.SnapPlateSeamMM
                        )
                    )
                )
                {
                    strake.IsAtPanelEnd = true;

                    // The seam already reaches both panel ends, so no split plane is made. It is
                    // returned as the kept end strake.
                    resultList.Add(new ResultItem() { ObjectToBeRemoved = false, Status = ResultStatus.Error, ObjectCreated = strake });
                    isLast = true;
                    continue;
                }

                // Do not allow the new strake to overlap the previous one
                if (StrakeIsOverlappingExistingStrakes(strake, prevStrake))
                {
                    var errorResult = new ResultItem() { ObjectToBeRemoved = true, Status = ResultStatus.Error, ObjectCreated = strake };
                    errorResult.SetGenericOverlapExistingErrorMessage();
                    resultList.Add(errorResult);
                    continue;
                }

                // The accepted strake becomes the reference for the next overlap check.
                prevStrake = strake;

                // GetSplitPlane is used only after the overlap check has passed.
                MultiSplitData multiSplitData = GetSplitPlane(panel, seam, startPoint, endPoint, strake, startCurveName, endCurveName, axis);
                // Without a split plane the strake is dropped, but later strakes are still tried.
                if (multiSplitData == null)
                {
                    resultList.Add(new ResultItem() { ObjectToBeRemoved = true, Status = ResultStatus.Error, ObjectCreated = strake, Message = "Could not split topology " + strake.Name });
                    continue;
                }

                // The split data is kept for the single split call at the end.
                multiSplitDataList.Add(multiSplitData);
                resultList.Add(new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = strake });
            }

            // The split is called even when no strake produced split data.
            IntersectionHelper.SplitPanel(panel, panel.PlateTopology, multiSplitDataList, panel.EppTopology, null, skipGeneratePatchMesh);

            return resultList;
        }

        /// <summary>
        /// Gets the plane to split with for this strake.
        /// </summary>
        /// <param name="panel">The panel being split.</param>
        /// <param name="seam">The strakes PathPositions for Start and End edges.</param>
        /// <param name="startPoint">The start point for the curve intersect.</param>
        /// <param name="endPoint">The end point form the curve intersect.</param>
        /// <param name="strake">The strake being handled here.</param>
        /// <param name="startCurveName">The start curves name.</param>
        /// <param name="endCurveName">The end curves name.</param>
        /// <param name="axis">The intersect plane (axis).</param>
        /// <returns>The data for a multi split, including the split plane, sort criterion and name.</returns>
        private static MultiSplitData GetSplitPlane(Panel panel, PathPositions seam, IntersectionPointData3D startPoint, IntersectionPointData3D endPoint, PlateStrake strake, string startCurveName, string endCurveName, EnumIntersectPlane axis)
        {
            EnumSortCriterion sortCriterion;
            // The sort criterion used here is the strake's, not the panel's.
            AxisAndSortCriterionHelper.GetStrakeIntersectionAxisAndSortCriterion(panel, out sortCriterion);
            PlaneObject splitPlane;

            if (Utilities.IsGlobalDistRef(seam.StartPosition.DistanceReference.Value) && Utilities.IsGlobalDistRef(seam.EndPosition.DistanceReference.Value))
            {
                // Always use default orientation for Global referenced plate strakes
                splitPlane = IntersectionUtilities.GetSplitPlane(startPoint, endPoint, seam.StartPosition.DistanceReference.Value, strake.Name);
            }
            else
            {
                splitPlane = IntersectionUtilities.GetSplitPlane(startPoint, endPoint, sortCriterion, axis, strake.Name);
            }

            // No plane means the caller reports a split failure.
            if (splitPlane == null)
            {
                return null;
            }

            // The split data carries both end points and the plane.
            return new MultiSplitData()
            {
                Name = strake.SeamEnd.Name,
                SeamStartName = startCurveName,
                SeamEndName = endCurveName,
                StartPlane = null,
                EndPlane = null,
                SortCurvePointsBy = sortCriterion,
                SplitPlane = splitPlane,
                PathPoints3D = new List<IntersectionPointData3D>() { startPoint, endPoint }
            };
        }

        /// <summary>Checks if the strake overlaps the previous strake.</summary>
        /// <param name="strake">The strake to be check.</param>
        /// <param name="previousStrake">The previous strake to check against.</param>
        /// <returns>True if they overlap, otherwise false.</returns>
        private static bool StrakeIsOverlappingExistingStrakes(PlateStrake strake, PlateStrake previousStrake)
        {
            // A strake without a path never overlaps.
            if (!(strake?.SeamEnd is PathPositions seam))
            {
                return false;
            }

            // Without a previous strake path there is nothing to overlap.
            if (!(previousStrake?.SeamEnd is PathPositions prevSeam))
            {
                return false;
            }

            // A strake overlaps if either end is not past the previous strake's end by at least
            // the tolerance.
            if (seam.StartPosition.DistanceFromPanelStartInMillimeter < prevSeam.StartPosition.DistanceFromPanelStartInMillimeter + Tolerance.SnapPlateSeam)
            {
                return true;
            }

            // The end side is checked as well, because seams may be slanted.
            if (seam.EndPosition.DistanceFromPanelStartInMillimeter < prevSeam.EndPosition.DistanceFromPanelStartInMillimeter + Tolerance.SnapPlateSeam)
            {
                return true;
            }

            return false;
        }

        /// <summary>Prepare all data needed for splitting topology including curve data and intersection points.</summary>
        /// <param name="panel">The panel to use.</param>
        /// <param name="strakes">The strakes to prepare for.</param>
        /// <returns>The result of the operation.</returns>
        private static List<Tuple<ResultItem, MultiSplitData>> PrepareSplitData(Panel panel, List<PlateStrake> strakes)
        {
            if (strakes == null || strakes.Count == 0)
            {
                return null;
            }

            // The first strake's path decides the curves for the whole list.
            PlateStrake first = strakes[0];
            PathPositions firstPath = first.SeamEnd as PathPositions;
            if (firstPath == null)
            {
                return null;
            }

            List<Tuple<ResultItem, MultiSplitData>> returnValues = PrepareCurveListCollection(panel, first, firstPath, out List<CurveData> curveDataList);
            // With no curve data, the per-strake results are skipped and only the collection
            // errors are returned.
            if (curveDataList.Count == 0)
            {
                return returnValues;
            }

            foreach (PlateStrake strake in strakes)
            {
                // Strakes without a PathPositions seam are reported but not split.
                PathPositions path = strake.SeamEnd as PathPositions;

                if (path == null)
                {
                    returnValues.Add(new Tuple<ResultItem, MultiSplitData>(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = strake, Message = "Seam null. Possible last strake" }, null));
                    continue;
                }

                // The definition points are rebuilt for every split, so old points are not mixed
                // with new ones.
                path.DefinitionPoints.Clear();

                EnumIntersectPlane axis;
                EnumSortCriterion sortCriterion;

                // The axis and sort criterion are read from the panel for each strake.
                AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, out axis, out sortCriterion);

                List<IntersectionPointDataUV> definitionPoints = new List<IntersectionPointDataUV>();
                bool pushPositionToPanelEnd = true;
                bool leftAreaOfInterest = false;

                foreach (Position position in path.Positions)
                {
                    CurveData curveData;

                    IntersectionResult intersectionResult;

                    // Get intersection point closest to the position curveData pointer
                    if (position.StructureReference.ReferenceType == StructureReferenceType.Position)
                    {
                        // A Position reference matches curve data only at the same position value
                        // within Snap1D. The other reference types match by type alone.
                        curveData = curveDataList.FirstOrDefault(c => c != null && c.ReferenceType == position.StructureReference.ReferenceType
                            && Math.Abs(c.ReferencePosition - position.StructureReference.GetPositionValueInMeter()) < Tolerance.Snap1D);
                    }
                    else
                    {
                        curveData = curveDataList.FirstOrDefault(c => c != null && c.ReferenceType == position.StructureReference.ReferenceType);
                    }

                    if (curveData != null)
                    {
                        // The point is searched forward from the previous point on the curve.
                        intersectionResult = IntersectionHelper.GetPointOnCurveFromCurveData(panel, curveData, position.DistanceReference.Value, EnumDistRefDirection.Forward, position.DistanceValue.ValueInMeter, false, true, out IntersectionPointDataUV pointData);
                        // Leaving the area of interest means the strake cannot be intersected. It
                        // is reported as an overlap error.
                        leftAreaOfInterest |= (intersectionResult == IntersectionResult.Error);

                        // A point may exist even when the result is not Success.
                        if (pointData != null)
                        {
                            definitionPoints.Add(pointData);
                            // curveData is shared by all strakes in the list. Storing this point
                            // as the previous point makes the next strake search onward from here.
                            curveData.SetPrevious(pointData.Point3D, pointData.ArcLength);
                            // ArcLength is in metres and the stored distance is in millimetres.
                            // For example, 2.5 m is stored as 2500 mm.
                            position.DistanceFromPanelStartInMillimeter = pointData.ArcLength * 1000;

                            // isNotLast and isLast use the same tolerance band. A point within the
                            // band of the curve end counts as last and is snapped to the section
                            // end point, not stored as an interior point.
                            bool isNotLast = position.DistanceFromPanelStartInMillimeter < curveData.CurveLength * 1000 - Tolerance.SnapPlateSeam * 1000;
                            bool isLast = Math.Abs(position.DistanceFromPanelStartInMillimeter - curveData.CurveLength * 1000) <= Tolerance.SnapPlateSeam * 1000;

                            if (intersectionResult == IntersectionResult.Success && isNotLast)
                            {
                                position.StructureReference.PositionPoint = (OBBEBEX.One.Geometry.Point3D)pointData.Point3D;
                                pushPositionToPanelEnd = false;
                            }
                            else if (intersectionResult == IntersectionResult.ErrorButLast || isLast)
                            {
                                // A point at or past the curve end is snapped to the section end.
                                position.StructureReference.PositionPoint = curveData.Section.GetPointAtLength(curveData.Section.ArcLength);
                            }
                        }
                        else
                        {
                            // ErrorButLast without a point is placed at the curve end.
                            if (intersectionResult == IntersectionResult.ErrorButLast)
                            {
                                position.StructureReference.PositionPoint = curveData.Section.GetPointAtLength(curveData.Section.ArcLength);
                                position.DistanceFromPanelStartInMillimeter = curveData.CurveLength * 1000;
                            }
                            else
                            {
                                // A failed intersection with no point resets the distance to 0.
                                position.DistanceFromPanelStartInMillimeter = 0;
                            }
                        }
                    }
                }

                // Such a strake gets an overlap error.
                if (leftAreaOfInterest)
                {
                    // Can not intersect this PlateStrake with given coordinates
                    var errorResultItem = new ResultItem() { Status = ResultStatus.Error, ObjectCreated = strake };
                    errorResultItem.SetGenericOverlapExistingErrorMessage();
                    returnValues.Add(new Tuple<ResultItem, MultiSplitData>(errorResultItem, null));
                    continue;
                }

                // pushPositionToPanelEnd stays true unless some position got a successful
                // intersection short of the curve end. Such a strake is reported with
                // ObjectToBeRemoved false, so the post-processing keeps it as the panel-end
                // strake.
                if (pushPositionToPanelEnd)
                {
                    returnValues.Add(new Tuple<ResultItem, MultiSplitData>(new ResultItem { Status = ResultStatus.Error, ObjectCreated = strake, Message = $"Could not find start and endPoint for {strake.Name}", ObjectToBeRemoved = false }, null));
                    continue;
                }

                // A strake whose both ends sit within tolerance of the panel start and end lengths
                // spans the whole remaining panel, so it is flagged as the panel-end strake.
                if (Math.Abs(path.StartPosition.DistanceFromPanelStartInMillimeter - panel.LengthStartMillimeter) < Tolerance.Snap1D
                    && Math.Abs(path.EndPosition.DistanceFromPanelStartInMillimeter - panel.LengthEndMillimeter) < Tolerance.Snap1D)
                {
                    // If position is within tolerance to panel start and end seam, the strake is at the panel end
                    strake.IsAtPanelEnd = true;
                }

                ((PathPositions)strake.SeamEnd).DefinitionPoints.AddRange(definitionPoints);

                // The UV points are copied with their arc length reset to 0 for the split data.
                // The stored definition points keep their real arc lengths.
                List<IntersectionPointDataUV> transformedPointData = path.DefinitionPoints.Select(p => new IntersectionPointDataUV(p.Point3D, p.PointUV, 0)).ToList();

                // The 2D split uses the first and last curve names as the seam ends.
                returnValues.Add(new Tuple<ResultItem, MultiSplitData>(
                    new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = strake },
                    new MultiSplitData()
                    {
                        Name = strake.SeamEnd.Name,
                        SeamStartName = curveDataList[0]?.CurveName,
                        SeamEndName = curveDataList[curveDataList.Count - 1]?.CurveName,
                        StartPlane = null,
                        EndPlane = null,
                        SortCurvePointsBy = sortCriterion,
                        PathPointsUV = transformedPointData
                    }));
            }

            return returnValues;
        }

        /// <summary>Prepare and find all needed curve data for splitting the topology.</summary>
        /// <param name="panel">The panel to use.</param>
        /// <param name="first">The first strake that will be split.</param>
        /// <param name="firstPath">The path of the first strake.</param>
        /// <param name="curveDataList">The resulting curve data list.</param>
        /// <returns>The result of the operation.</returns>
        private static List<Tuple<ResultItem, MultiSplitData>> PrepareCurveListCollection(Panel panel, PlateStrake first, PathPositions firstPath, out List<CurveData> curveDataList)
        {
            List<Tuple<ResultItem, MultiSplitData>> returnValues = new List<Tuple<ResultItem, MultiSplitData>>();

            // The previous strake comes from the first strake, which the whole list follows.
            PlateStrake previousStrake = Utilities.GetPreviousStrake(panel, first);
            curveDataList = new List<CurveData>();

            // foreach position attribute on the path; find the curve points needed for the intersections
            foreach (Position position in firstPath.Positions)
            {
                // One curve data entry is made per position of the first strake.
                CurveData currentStrakeReferenceCurve = GetCurveDataFromPreviousForCurrentStrRef(panel, position.StructureReference, previousStrake);
                if (currentStrakeReferenceCurve == null)
                {
                    // The curve data is still added when it is null, so the list keeps one entry
                    // per position index.
                    returnValues.Add(new Tuple<ResultItem, MultiSplitData>(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = first, Message = $"Could not find curve/position data for strake {first.Name} at position {firstPath.Positions.IndexOf(position)} " }, null));
                }

                curveDataList.Add(currentStrakeReferenceCurve);
            }

            return returnValues;
        }

        /// <summary>Find the curve previous length for the provided position</summary>
        /// <param name="panel">The panel.</param>
        /// <param name="previousStrake">The previous plate strake.</param>
        /// <param name="currentPosition">The current position.</param>
        /// <param name="clickPoint">The click point.</param>
        /// <param name="curve">The curve found.</param>
        /// <param name="previousLength">The curve length.</param>
        /// <param name="curveName">The curve name.</param>
        private static void GetCurveAndPreviousLength(Panel panel, PlateStrake previousStrake, Position currentPosition, ClickPoint clickPoint, out Curve curve, out double previousLength, out string curveName)
        {
            // The structure reference decides which panel edge curve is searched.
            StructureReference srtReference = currentPosition.StructureReference;
            // A Backward direction searches the panel edge from the other end.
            bool backwards = currentPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.Backward;

            curve = null;
            curveName = string.Empty;
            previousLength = 0;

            switch (srtReference.ReferenceType)
            {
                // First strake is first on panel
                case StructureReferenceType.StartPanel:
                    AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, false, out EnumIntersectPlane axisStart, out EnumSortCriterion sortCriterionStart);
                    // The previous strake's seam name is passed, so the length starts after that
                    // strake.
                    IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.PlateTopology, backwards, axisStart, sortCriterionStart, true, previousStrake?.SeamEnd != null ? previousStrake.SeamEnd.Name : string.Empty, out curve, out previousLength);
                    break;
                case StructureReferenceType.EndPanel:
                    AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, true, out EnumIntersectPlane axisEnd, out EnumSortCriterion sortCriterioEnd);
                    IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.PlateTopology, backwards, axisEnd, sortCriterioEnd, false, previousStrake?.SeamEnd != null ? previousStrake.SeamEnd.Name : string.Empty, out curve, out previousLength);
                    break;

                // Strake has previous strake
                case StructureReferenceType.StartPanelPanelIntersection:
                    AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, false, out EnumIntersectPlane axisStartPanelPanelIntersection, out EnumSortCriterion sortCriterioStartPanelPanelIntersection);
                    curve = IntersectionHelper.GetCurve(panel.PlateTopology, axisStartPanelPanelIntersection, sortCriterioStartPanelPanelIntersection, true)?.Curve;
                    // Panel-panel intersections use the start coordinate of the panel.
                    IntersectionHelper.FindLengthOnPanelIntersectPanel(panel, srtReference, panel.StartCoordinate, curve, clickPoint, out previousLength, axisStartPanelPanelIntersection, sortCriterioStartPanelPanelIntersection, EnumDistRefDirection.Forward);
                    break;
                case StructureReferenceType.EndPanelPanelIntersection:
                    AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, true, out EnumIntersectPlane axisEndPanelPanelIntersection, out EnumSortCriterion sortCriterioEndPanelPanelIntersection);
                    curve = IntersectionHelper.GetCurve(panel.PlateTopology, axisEndPanelPanelIntersection, sortCriterioEndPanelPanelIntersection, false)?.Curve;
                    // The end uses the end coordinate of the panel.
                    IntersectionHelper.FindLengthOnPanelIntersectPanel(panel, srtReference, panel.EndCoordinate, curve, clickPoint, out previousLength, axisEndPanelPanelIntersection, sortCriterioEndPanelPanelIntersection, EnumDistRefDirection.Forward);
                    break;
            }
        }

        /// <summary>Prepare and find all needed data for the current positions curve data.</summary>
        /// <param name="panel">The panel to find curve data within.</param>
        /// <param name="currentSrtReference">The current structure reference attribute.</param>
        /// <param name="previousStrake">The previous strake.</param>
        /// <returns>The result of the operation.</returns>
        /// <remarks>If the position is on the actual path, it will only succeed if the position is within the tolerance.
        /// This can both succeed and fail for some positions here.
        /// We must accept this because we want to have information about the current situation.
        /// We split no matter if all is correct or not, because now we should know the state of all positions on the path,
        /// and change them even if they will check out ok, Misses, Next, Last
        /// </remarks>
        private static CurveData GetCurveDataFromPreviousForCurrentStrRef(Panel panel, StructureReference currentSrtReference, PlateStrake previousStrake)
        {
            // The curve data starts with the reference type of the position.
            CurveData curveData = new CurveData() { CurveName = string.Empty, ReferenceType = currentSrtReference.ReferenceType };
            IntersectionPointDataUV definitionPointData;

            switch (currentSrtReference.ReferenceType)
            {
                case StructureReferenceType.StartPanel:
                    // The previous strake's first definition point is the start point for
                    // searching the start section.
                    definitionPointData = previousStrake?.SeamEnd?.DefinitionPoints.FirstOrDefault();
                    if (definitionPointData != null)
                    {
                        curveData.SetPrevious(definitionPointData.Point3D, definitionPointData.ArcLength);
                    }

                    // The start section gives the curve length and U value.
                    curveData.CurveLength = panel.SectionTable.SectionStart.ArcLength;
                    curveData.ReferencePosition = panel.SectionTable.SectionStart.UValue;
                    curveData.Section = panel.SectionTable.SectionStart;
                    break;

                case StructureReferenceType.EndPanel:
                    if (previousStrake?.SeamEnd != null)
                    {
                        // The previous strake's last definition point is the start point for
                        // searching the end section.
                        definitionPointData = previousStrake.SeamEnd.DefinitionPoints.LastOrDefault();
                        if (definitionPointData != null)
                        {
                            curveData.SetPrevious(definitionPointData.Point3D, definitionPointData.ArcLength);
                        }
                    }

                    // The end section gives the curve length and U value.
                    curveData.CurveLength = panel.SectionTable.SectionEnd.ArcLength;
                    curveData.ReferencePosition = panel.SectionTable.SectionEnd.UValue;
                    curveData.Section = panel.SectionTable.SectionEnd;
                    break;

                case StructureReferenceType.Position:
                    // A Position reference takes the total curve length at that position value.
                    curveData.CurveLength = panel.SectionTable.GetTotalCurveLength(currentSrtReference.GetPositionValueInMeter());
                    curveData.ReferencePosition = currentSrtReference.GetPositionValueInMeter();

                    if (panel.SectionTable == null)
                    {
                        return curveData;
                    }

                    if (previousStrake == null)
                    {
                        return curveData;
                    }

                    if (!(previousStrake.SeamEnd is PathPositions prevStrakePath))
                    {
                        return curveData;
                    }

                    // The previous strake's definition point at the same section gives the start.
                    definitionPointData = prevStrakePath.DefinitionPoints
                        .FirstOrDefault(p => panel.SectionTable.IsEqualTo(p.Point3D, currentSrtReference.GetPositionValueInMeter()));

                    if (definitionPointData != null)
                    {
                        curveData.SetPrevious(definitionPointData.Point3D, definitionPointData.ArcLength);
                        panel.SectionTable.GetTotalCurveLength(definitionPointData.PointUV.U, out Section section);
                        curveData.Section = section;
                        return curveData;
                    }

                    var position = prevStrakePath.Positions.FirstOrDefault(p => p.StructureReference.ReferenceType == currentSrtReference.ReferenceType
                        && Math.Abs(p.StructureReference.GetPositionValueInMeter() - currentSrtReference.GetPositionValueInMeter()) < Tolerance.Snap1D);

                    if (position != null)
                    {
                        if (position.Point != null)
                        {
                            // Otherwise the girth length at the previous position's point gives
                            // the start.
                            double lenght = panel.SectionTable.GetGirthLength(position.Point.Value, out Section section);
                            curveData.SetPrevious(position.Point.Value, lenght);
                            curveData.Section = section;
                        }

                        // A matching position without a point still returns the curve data.
                        return curveData;
                    }

                    // A Position reference with neither a matching definition point nor a matching
                    // previous position gives no curve data. The caller records this as an error
                    // for the strake.
                    return null;
            }

            return curveData;
        }

        /// <summary>Add a plate to the provided plate strake.</summary>
        /// <param name="plateStrake">The strake this plate will be added to.</param>
        /// <param name="distRef">The distance reference for both the start and end positions of the plate.</param>
        /// <param name="plateValue">The distance value for the start and end of the panels.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <returns>The result.</returns>
        public static ResultItem AddPlate(PlateStrake plateStrake, EnumDistRef distRef, double plateValue, double thickness, EnumMaterialSides materialSide)
        {
            // The same reference and value are used for both ends of the plate.
            return AddPlate(plateStrake, distRef, plateValue, distRef, plateValue, thickness, materialSide, 1)[0];
        }

        /// <summary>Add a plate to the provided plate group:strake.</summary>
        /// <param name="group">The group this plate will be added to.</param>
        /// <param name="distRef">The distance reference for both the start and end positions of the plate.</param>
        /// <param name="plateValue">The distance value for the start and end of the panels.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <returns>The result.</returns>
        public static ResultItem AddPlate(PlateGroup group, EnumDistRef distRef, double plateValue, double thickness, EnumMaterialSides materialSide)
        {
            // Only strakes can take plates.
            if (group is PlateStrake strake)
            {
                return AddPlate(strake, distRef, plateValue, distRef, plateValue, thickness, materialSide, 1)[0];
            }

            // A non-strake group is reported as an error without throwing.
            return new ResultItem() { Status = ResultStatus.Error, Message = "PlateGroup chosen to AddPlate method is not PlateStrake!" };
        }

        /// <summary>Add a plate to the provided plate strake.</summary>
        /// <param name="plateStrake">The strake this plate will be added to.</param>
        /// <param name="distRef">The distance reference for both the start and end positions of the plate.</param>
        /// <param name="plateValue">The distance value for the start and end of the panels.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <param name="materialId">The material Id.</param>
        /// <param name="numberOfPlates">The number of plates to add.</param>
        /// <returns>The result.</returns>
        public static List<ResultItem> AddPlate(PlateStrake plateStrake, EnumDistRef distRef, double plateValue, double thickness, EnumMaterialSides materialSide, int materialId, int numberOfPlates)
        {
            // materialId is not passed on.
            return AddPlate(plateStrake, distRef, plateValue, distRef, plateValue, thickness, materialSide, numberOfPlates);
        }

        /// <summary>Add a plate to the provided plate group:strake.</summary>
        /// <param name="group">The group this plate will be added to.</param>
        /// <param name="distRef">The distance reference for both the start and end positions of the plate.</param>
        /// <param name="plateValue">The distance value for the start and end of the panels.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <param name="numberOfPlates">The number of plates to add.</param>
        /// <returns>The result.</returns>
        public static List<ResultItem> AddPlate(PlateGroup group, EnumDistRef distRef, double plateValue, double thickness, EnumMaterialSides materialSide, int numberOfPlates)
        {
            // Only strakes can take plates.
            if (group is PlateStrake strake)
            {
                return AddPlate(strake, distRef, plateValue, distRef, plateValue, thickness, materialSide, numberOfPlates);
            }

            // A non-strake group gives a single error result.
            return new List<ResultItem>()
            {
                new ResultItem() { Status = ResultStatus.Error, Message = "PlateGroup chosen to AddPlate method is not PlateStrake!" }
            };
        }

        /// <summary>Add first plate to a newly created strake</summary>
        /// <param name="plateStrake">The strake this plate will be added to.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <param name="splitTopologyImmediately">Set this to true for SINGLE plate creation. Can take a while.</param>
        private static void AddFirstPlate(PlateStrake plateStrake, double thickness, EnumMaterialSides materialSide, bool splitTopologyImmediately)
        {
            // The plate name is based on the current plate count.
            string platename = string.Format("Plate{0}", plateStrake.Plates.Count);
            List<PlateStrakePlate> newplates = new List<PlateStrakePlate>() { CreatePlate(plateStrake, platename, thickness, materialSide) };

            // The split happens only when asked.
            if (splitTopologyImmediately)
            {
                // The parent panel is used for the split.
                SplitStrake(plateStrake.ParentPanel, plateStrake, newplates);
            }
        }

        /// <summary>Add a plate to the provided plate strake.</summary>
        /// <param name="plateStrake">The strake this plate will be added to.</param>
        /// <param name="startDistRef">The distance reference for the start position of the plate.</param>
        /// <param name="startPlateValue">The distance value for the start of the plate.</param>
        /// <param name="endDistRef">The distance reference for the end position of the plate.</param>
        /// <param name="endPlateValue">The distance value for the end of the plate.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <param name="numberOfPlates">The number of plates to add.</param>
        /// <returns>The result.</returns>
        private static List<ResultItem> AddPlate(PlateStrake plateStrake, EnumDistRef startDistRef, double startPlateValue, EnumDistRef endDistRef, double endPlateValue, double thickness, EnumMaterialSides materialSide, int numberOfPlates)
        {
            try
            {
                // All plates are created before any split.
                List<PlateStrakePlate> newplates = new List<PlateStrakePlate>();
                List<ResultItem> results;

                using (new InitializationScope())
                {
                    // Create all plates first
                    for (int i = 0; i < numberOfPlates; i++)
                    {
                        // The name is based on the current plate count.
                        string platename = string.Format("Plate{0}", plateStrake.Plates.Count);
                        // The seam name includes the strake name and the plate index, and seams
                        // are identified by this name in the topology.
                        string seam = string.Format("Seam{0}_{1}", plateStrake.Name, plateStrake.Plates.Count);

                        // Each plate gets the same start and end values.
                        newplates.Add(CreatePlate(plateStrake, platename, thickness, seam, startDistRef, startPlateValue, endDistRef, endPlateValue, materialSide));
                    }

                    // Then split
                    results = SplitStrake(plateStrake.ParentPanel, plateStrake, newplates);
                    // Failed plates are removed.
                    foreach (ResultItem r in results)
                    {
                        // Plates whose split did not complete are removed, so the strake keeps
                        // only the plates that were placed.
                        if (r.ObjectCreated is Plate plate && r.Status != ResultStatus.Completed)
                        {
                            plateStrake.Plates.Remove(plate);
                        }
                    }

                    //The required width is calculated at this point.
                    plateStrake.CalculatePlatesWidth();
                }

                // The undo action is recorded even if every plate failed.
                plateStrake.CreateAddPlatesUndoRedoAction(results);

                return results;
            }
            catch (Exception exception)
            {
                // An exception is turned into one error result carrying its message.
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), exception);

                return new List<ResultItem>() { new ResultItem() { Status = ResultStatus.Error, Message = "Error occured when adding plate: " + exception.Message } };
            }
        }

        /// <summary>Create a plate strake with a path added.</summary>
        /// <param name="group">The strake to add plate to.</param>
        /// <param name="plateName">The plate name.</param>
        /// <param name="thickness">The plate thickness.</param>
        /// <param name="seamName">The plate seam end name. This is used for identitification of seams within the SectionTable on Panels.</param>
        /// <param name="startDistRef">The distance reference for the start position of the plate.</param>
        /// <param name="startPlateValue">The distance value for the start of the plate.</param>
        /// <param name="endDistRef">The distance reference for the end position of the plate.</param>
        /// <param name="endPlateValue">The distance value for the end of the plate.</param>
        /// <param name="materialSide">The plate material side.</param>
        /// <returns>The result.</returns>
        private static PlateStrakePlate CreatePlate(PlateGroup group, string plateName, double thickness, string seamName, EnumDistRef startDistRef, double startPlateValue, EnumDistRef endDistRef, double endPlateValue, EnumMaterialSides materialSide)
        {
            // The seam name is passed in so that the seam can be found in the topology.
            PlateStrakePlate psNew = group.CreatePlateStrakePlate(plateName, seamName);

            psNew.T.ValueInMillimeter = thickness;
            psNew.MaterialSide = materialSide;

            if (psNew.SeamEnd is PathPositions seam)
            {
                // Strake position at start
                string name = psNew.Name + "_position" + seam.Positions.Count;

                Position posStart = seam.CreatePosition(name);
                posStart.DistanceReference.Value = startDistRef;
                // The plate values are set in metres.
                posStart.DistanceValue.ValueInMeter = startPlateValue;

                // Strake position at end
                Position posEnd = seam.CreatePosition(psNew.Name + "_position" + seam.Positions.Count);
                posEnd.DistanceReference.Value = endDistRef;
                // The end uses the end reference and value.
                posEnd.DistanceValue.ValueInMeter = endPlateValue;
            }

            return psNew;
        }

        /// <summary>Splits the given topologies with the current plates path attributes.</summary>
        /// <param name="panel">The panel to use.</param>
        /// <param name="strake">The plate strake to use for split.</param>
        /// <returns>The result of the operation.</returns>
        public static List<ResultItem> SplitStrakeForPlates(Panel panel, PlateStrake strake)
        {
            // Only PlateStrakePlate plates take part in the split.
            return SplitStrake(panel, strake, strake.Plates.OfType<PlateStrakePlate>().ToList());
        }

        /// <summary>Splits the given topologies with the current plates path attributes.</summary>
        /// <param name="panel">The panel to use.</param>
        /// <param name="strake">The plate strake to use for split.</param>
        /// <param name="plates">The plates to use for split.</param>
        /// <returns>The result of the operation.</returns>
        private static List<ResultItem> SplitStrake(Panel panel, PlateStrake strake, List<PlateStrakePlate> plates)
        {
            // Splitting with no plates returns null.
            if (!plates.Any())
            {
                return null;
            }

            List<ResultItem> resultList = new List<ResultItem>();
            // These lengths advance per plate.
            double previousLength, previousLengthEnd;

            // The first plate decides the previous plate.
            PlateStrakePlate firstPlate = plates[0];
            PlateStrake strakePrev = Utilities.GetPreviousStrake(panel, strake);
            // The previous plate gives the start length on the curves.
            PlateStrakePlate prevPlate = Utilities.GetPreviousPlateOnStrake(strake, firstPlate);
            PathPositions path = strake.SeamEnd as PathPositions;
            // The default is forward.
            bool backwards = false;

            // A path without positions keeps forward.
            if (path != null && path.Positions.Any())
            {
                // The first strake position's direction decides whether the plate curves are
                // searched backwards.
                backwards = path.Positions.First().DistanceReferenceDirection.Value == EnumDistRefDirection.Backward;
            }

            // The plate start curve is the previous strake's seam and the end curve is this
            // strake's own seam. The plate lies between these two seams.
            GetCurveAndPreviousLength(panel, strakePrev, prevPlate, backwards, true, out Curve curveOnPanelStart, out previousLength, out string startCurveName);
            GetCurveAndPreviousLength(panel, strake, prevPlate, backwards, false, out Curve curveOnPanelEnd, out previousLengthEnd, out string endCurveName);

            // Each missing curve adds its own error.
            if (curveOnPanelStart == null)
            {
                resultList.Add(new ResultItem() { Status = ResultStatus.Error, Message = "Could not find start curve for plate " + firstPlate.ScriptableName });
            }

            if (curveOnPanelEnd == null)
            {
                resultList.Add(new ResultItem() { Status = ResultStatus.Error, Message = "Could not find end curve for plate  " + firstPlate.ScriptableName });
            }

            // Missing curves stop the split.
            if (curveOnPanelStart == null || curveOnPanelEnd == null)
            {
                return resultList;
            }

            // The curve lengths are rounded to whole millimetres. For example, 12.34567 m becomes
            // 12.346 m.
            strake.LengthStart.ValueInMeter = Math.Round(curveOnPanelStart.GetArcLength(), 3);
            strake.LengthEnd.ValueInMeter = Math.Round(curveOnPanelEnd.GetArcLength(), 3);

            // Firstplate == lastplate, we already have the start and end..
            if (plates.Count == 1 && strake.Plates.Count == 1)
            {
                return null;
            }

            // The split data is collected for all plates.
            List<MultiSplitData> multiSplitDataList = new List<MultiSplitData>();

            foreach (PlateStrakePlate plate in plates)
            {
                // The axis and sort criterion come from the strake's parent panel.
                AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(strake.ParentPanel, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion);

                // Plates without a path are skipped.
                PathPositions seam = plate.SeamEnd as PathPositions;

                // A plate is handled only with a path seam.
                if (seam != null)
                {
                    IntersectionHelper.GetPointOnCurve(panel.PlateTopology, curveOnPanelStart, previousLength, sortCriterion, seam.StartPosition.DistanceReference.Value, EnumDistRefDirection.Forward, seam.StartPosition.DistanceValue.ValueInMeter, false, true, true, out IntersectionPointData3D startPoint, null);
                    IntersectionHelper.GetPointOnCurve(panel.PlateTopology, curveOnPanelEnd, previousLengthEnd, sortCriterion, seam.EndPosition.DistanceReference.Value, EnumDistRefDirection.Forward, seam.EndPosition.DistanceValue.ValueInMeter, false, true, true, out IntersectionPointData3D endPoint, null);

                    // A plate is rejected only when both end points are missing. With one point,
                    // the split plane is built from the point that exists.
                    if (startPoint == null && endPoint == null)
                    {
                        resultList.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = plate, Message = "Could not find start and endPoint for " + plate.ScriptableName });
                        continue;
                    }

                    // The split plane is built from whichever end points exist.
                    PlaneObject splitPlane = IntersectionUtilities.GetSplitPlane(startPoint, endPoint, sortCriterion, axis, plate.SeamEnd.Name);

                    // No plane rejects the plate.
                    if (splitPlane == null)
                    {
                        resultList.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = plate, Message = "Could not create limit Plane for " + plate.ScriptableName });
                        continue;
                    }

                    // If one end point was not found, the other end point's length is used, so the
                    // next plate continues from a defined place. This line is reached only when at
                    // least one point exists.
                    previousLength = startPoint == null ? IntersectionHelper.GetLengthOnCurve(curveOnPanelStart, endPoint.Point) : IntersectionHelper.GetLengthOnCurve(curveOnPanelStart, startPoint.Point);

                    previousLengthEnd = endPoint != null ? IntersectionHelper.GetLengthOnCurve(curveOnPanelEnd, endPoint.Point) : IntersectionHelper.GetLengthOnCurve(curveOnPanelEnd, startPoint.Point);

                    // The seam distances are stored in whole millimetres.
                    if (plate.SeamEnd != null)
                    {
                        ((PathPositions)plate.SeamEnd).StartPosition.DistanceFromPanelStartInMillimeter = Math.Round(previousLength * 1000);
                        ((PathPositions)plate.SeamEnd).EndPosition.DistanceFromPanelStartInMillimeter = Math.Round(previousLengthEnd * 1000);
                    }

                    // The data is added for the single split.
                    multiSplitDataList.Add(new MultiSplitData()
                    {
                        Name = plate.SeamEnd.Name,
                        SeamStartName = startCurveName,
                        SeamEndName = endCurveName,
                        StartPlane = null,
                        EndPlane = null,
                        SortCurvePointsBy = sortCriterion,
                        SplitPlane = splitPlane,
                        PathPoints3D = new List<IntersectionPointData3D>() { startPoint, endPoint }
                    });

                    // Only plates with a split plane are reported completed.
                    resultList.Add(new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = plate });
                }
            }

            // All plates are split in a single call.
            IntersectionHelper.SplitPanel(panel, panel.PlateTopology, multiSplitDataList, panel.EppTopology, null, false);

            return resultList;
        }

        /// <summary>Find the curve previous length for the provided position</summary>
        /// <param name="panel">The panel.</param>
        /// <param name="previousStrake">The previous plate strake.</param>
        /// <param name="lastPlate">The plate this plate is attached to.</param>
        /// <param name="backwards">Is the modelling backwards flaged.</param>
        /// <param name="startPanel">Is this for curve on start panel or end panel.</param>
        /// <param name="curve">The curve found on previous strake.</param>
        /// <param name="previousLength">The curve length.</param>
        /// <param name="curveName">The curve name.</param>
        private static void GetCurveAndPreviousLength(Panel panel, PlateStrake previousStrake, PlateStrakePlate lastPlate, bool backwards, bool startPanel, out Curve curve, out double previousLength, out string curveName)
        {
            // The defaults apply when nothing is found.
            curve = null;
            previousLength = 0;

            // startPanel is inverted because this overload's flag selects the panel end.
            AxisAndSortCriterionHelper.GetStrakeIntersectionAxisAndSortCriterion(panel, !startPanel, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion);
            curveName = string.Empty;

            // With no previous strake, or a previous strake at the panel end, the panel start or
            // end edge is used. If the previous strake's seam cannot be evaluated, the curve stays
            // null and the caller reports an error.
            if (previousStrake == null || previousStrake.IsAtPanelEnd)
            {
                // First curve
                IntersectionHelper.FindLengthOnPanelStartEndCurve(panel.PlateTopology, backwards, axis, sortCriterion, startPanel, lastPlate != null ? lastPlate.SeamEnd != null ? lastPlate.SeamEnd.Name : string.Empty : string.Empty, out curve, out previousLength);
            }
            else if (previousStrake.CanEvaluateSeamEnd)
            {
                // use the previous strake seam end name to get the right data
                CurveReference cr = IntersectionHelper.FindCurveWithSeamName(panel.PlateTopology, previousStrake.SeamEnd.Name);

                if (cr == null)
                {
                    // A missing seam curve is logged and leaves the curve null.
                    LogService.ErrorFormat("Error in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), "Could not find curve with matching seam name, " + previousStrake.SeamEnd.Name);

                    return;
                }

                curve = cr.Curve;
                // The length is measured to the previous plate's seam on this curve.
                previousLength = IntersectionHelper.GetArcLenghtOnCurveOnSeamEndPoint(cr, lastPlate?.SeamEnd != null ? lastPlate.SeamEnd.Name : string.Empty);
                // The first seam name of the curve is reported as the curve name.
                curveName = curve.SeamNames[0];
            }
        }

        /// <summary>Splits the selected plates plate group geometry at given distances.</summary>
        /// <param name="plateGroup">The plate strake to split.</param>
        public static ResultItem SplitPlateGroupAtMidPoint(PlateGroup plateGroup)
        {
            // The midpoint is half the curve length between the strake's start and end.
            return SplitPlateGroup(plateGroup, ScantlingsObjectSplitDefinition.CreateMidPointSplit());
        }

        /// <summary>Splits the selected plates plate group geometry at given distances.</summary>
        /// <param name="plateGroup">The plate strake to split.</param>
        /// <param name="y">The Y distance when splitting in GLOBALY direction.</param>
        public static ResultItem SplitPlateGroupAtY(PlateGroup plateGroup, LengthParameter y)
        {
            // Y split at a global Y value.
            return SplitPlateGroup(plateGroup, ScantlingsObjectSplitDefinition.CreateYSplit(y));
        }

        /// <summary>Splits the selected plates plate group geometry at given distances.</summary>
        /// <param name="plateGroup">The plate strake to split.</param>
        /// <param name="z">The Z distance when splitting in GLOBALZ direction.</param>
        public static ResultItem SplitPlateGroupAtZ(PlateGroup plateGroup, LengthParameter z)
        {
            // Z split at a global Z value.
            return SplitPlateGroup(plateGroup, ScantlingsObjectSplitDefinition.CreateZSplit(z));
        }

        /// <summary>Splits the selected plates plate group geometry at given distance.</summary>
        /// <param name="plateGroup">The plate group to split.</param>
        /// <param name="y">The distance to the reference curve to split at, in DISTCURVE direction.</param>
        public static ResultItem SplitPlateGroupAtCurveDist(PlateGroup plateGroup, LengthParameter y)
        {
            // The distance is measured along the curve from the strake start.
            return SplitPlateGroup(plateGroup, ScantlingsObjectSplitDefinition.CreateCurveDistSplit(y));
        }

        /// <summary>Split the selected plates plate group geometry at provided store position</summary>
        /// <param name="plateGroup"> The plate group to split</param>
        /// <param name="clickData">Data about the click. Used to identify how to content is split.</param>
        /// <param name="clickPoint">The XYZ values for the click in the UI</param>
        public static ResultItem SplitPlateGroupAtClickPoint(PlateGroup plateGroup, ClickData clickData, ClickPoint clickPoint)
        {
            // Split at the clicked point.
            return SplitPlateGroup(plateGroup, ScantlingsObjectSplitDefinition.CreateClickPointSplit(clickData, clickPoint));
        }

        /// <summary>
        /// Gets the Script command for a supplied split definition.
        /// </summary>
        /// <param name="splitDef">The split definition to create the Script command for.</param>
        /// <returns>Script command for the supplied split definition.</returns>
        private static string GetDividePlateScriptCommand(ScantlingsObjectSplitDefinition splitDef)
        {
            // Midpoint command.
            if (splitDef.IsMidpointType())
            {
                return ".SplitAtMidPoint();";
            }

            // Y command.
            if (splitDef.IsYType(out LengthParameter y))
            {
                return ".SplitAtY(" + y.Expression + ");";
            }

            // Z command.
            if (splitDef.IsZType(out LengthParameter z))
            {
                return ".SplitAtZ(" + z.Expression + ");";
            }

            // The undo text for a click split records only the Y and Z of the click.
            if (splitDef.IsClickPointType(out ClickData _, out ClickPoint clickPoint))
            {
                return ".SplitAtPoint(" + clickPoint.Y.Expression + ", " + clickPoint.Z.Expression + ");";
            }

            // Unhandled split types give an empty command suffix.
            return "";
        }

        /// <summary>Splits the selected plates plate group geometry at given distances.</summary>
        /// <param name="groupToSplit">The plate strake to split.</param>
        /// <param name="splitDefinition">The definition of the split to be made. Split distance and split distance reference.</param>
        private static ResultItem SplitPlateGroup(PlateGroup groupToSplit, ScantlingsObjectSplitDefinition splitDefinition)
        {
            // The parent panel is read before the type checks.
            var parentPanel = groupToSplit.ParentPanel;

            if (!(groupToSplit is PlateStrake strakeToSplit))
            {
                // Only strakes can be split.
                return new ResultItem() { Message = "Only PlateStrakes handled in Split operation.", Status = ResultStatus.Error };
            }

            if (!(strakeToSplit.SeamEnd is PathPositions strakePath))
            {
                // A strake must have a PathPositions seam to be split.
                return new ResultItem() { Message = "Current PlateStrake doesn't have Path set as PathPositions. Only PathPositions are handled in Split operation.", Status = ResultStatus.Error };
            }

            // The undo scope records the split command.
            using (var scope = parentPanel.BeginUndoScope(groupToSplit.ScriptableName + GetDividePlateScriptCommand(splitDefinition)))
            {
                // The previous strake is found before any strake is deleted.
                PlateStrake prevStrake = Utilities.GetPreviousStrake(parentPanel, strakeToSplit);

                // The split distances are computed before the strakes are deleted, while the
                // original seams still exist in the topology.
                GetDistRefAtSplit(parentPanel, prevStrake, strakePath, splitDefinition, out var newStartDistances, out var newEndDistances, out EnumDistRef startRef, out EnumDistRef endRef);

                // The strakes are captured before deletion.
                List<PlateStrake> allStrakes = parentPanel.GetAllPlateStrakes();

                // Remove all strakes, all grouping properties will remain on plates.
                DeletePlatesHelper.DeleteStrakes(parentPanel, allStrakes);

                bool resetFirst = false;
                bool resetSecond = true;
                // resetFirst false and resetSecond true are passed by reference and may be changed
                // by the call.
                parentPanel.ResetTopologies(ref resetFirst, ref resetSecond);
                // The plate strake relations are updated before the strakes are rebuilt.
                parentPanel.UpdateRelationsPlateStrakes(new List<ResultItem>(), true);

                List<ResultItem> splitResults;

                // Recreate strake geometry
                using (new InitializationScope())
                {
                    // The new strakes are made in order.
                    var newStrakes = new List<PlateStrake>();
                    var newStrakeToPlateMapping = new Dictionary<PlateStrake, Plate>();
                    // The split strake's index decides where the two replacement strakes go. The
                    // strakes before and after it keep their relative order.
                    int splitIndex = allStrakes.IndexOf(strakeToSplit);

                    for (int i = 0; i < allStrakes.Count; i++)
                    {
                        PlateStrake strake = allStrakes[i];
                        // Strakes other than the split one are recreated unchanged.
                        if (i != splitIndex)
                        {
                            // Only path strakes are recreated.
                            if (strake.SeamEnd is PathPositions path)
                            {
                                // The strakes that are not split are recreated from their original
                                // seam positions and click point.
                                string columnName = Utilities.GetColumnNameFromIndex(parentPanel.PlateGroups.Count);
                                var newStrake = CreatePlateStrake(parentPanel, columnName, path.StartPosition, path.EndPosition, path.ClickPoint);
                                newStrakes.Add(newStrake);
                                newStrakeToPlateMapping.Add(newStrake, strake.Plates[0]);
                            }
                        }
                        else
                        {
                            // Create 2 new strakes since the current one is split in 2.
                            // First strake
                            Position startPos = new Position();
                            // The first strake uses the possibly changed references.
                            startPos.DistanceReference.Value = startRef;
                            startPos.DistanceValue.Expression = newStartDistances.Item1.Expression;
                            startPos.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
                            startPos.StructureReference.PanelName = string.Empty;

                            // The end of the first strake.
                            Position endPos = new Position();
                            endPos.DistanceReference.Value = endRef;
                            endPos.DistanceValue.Expression = newEndDistances.Item1.Expression;
                            endPos.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                            endPos.StructureReference.PanelName = string.Empty;

                            // The next column name.
                            string columnName = Utilities.GetColumnNameFromIndex(parentPanel.PlateGroups.Count);
                            // Only the first replacement strake keeps the click point. The second
                            // one is rebuilt from the original seam references without it.
                            splitDefinition.IsClickPointType(out ClickData _, out ClickPoint clickPoint);
                            // The first strake keeps the click point.
                            PlateStrake strake1 = CreatePlateStrake(parentPanel, columnName, startPos, endPos, clickPoint);
                            newStrakes.Add(strake1);
                            newStrakeToPlateMapping.Add(strake1, strake.Plates[0]);

                            // Second strake
                            startPos.DistanceReference.Value = strakePath.StartPosition.DistanceReference.Value;
                            // The second strake takes Item2.
                            startPos.DistanceValue.Expression = newStartDistances.Item2.Expression;

                            endPos.DistanceReference.Value = strakePath.EndPosition.DistanceReference.Value;
                            // The end of the second strake takes Item2.
                            endPos.DistanceValue.Expression = newEndDistances.Item2.Expression;

                            columnName = Utilities.GetColumnNameFromIndex(parentPanel.PlateGroups.Count);
                            // The second strake has no click point.
                            PlateStrake strake2 = CreatePlateStrake(parentPanel, columnName, startPos, endPos, null);
                            newStrakes.Add(strake2);
                            newStrakeToPlateMapping.Add(strake2, strake.Plates[0]);
                        }
                    }

                    // All rebuilt strakes are split together in order.
                    splitResults = SplitPanel(parentPanel, newStrakes);
                    // The thickness 12 and Center side only set up the new first plates. For
                    // strakes with exactly one plate they are replaced by the copied properties
                    // further down.
                    PostProcessNewStrakes(parentPanel, 12, EnumMaterialSides.Center, splitResults);

                    // Regeneration script call
                    RegenStrakes(parentPanel);
                    // The cut-out faces are regenerated after the strakes.
                    CreateCutOutHelper.RegenCutoutFaces(parentPanel);

                    // Finally move properties from previous plates
                    foreach (KeyValuePair<PlateStrake, Plate> pair in newStrakeToPlateMapping)
                    {
                        // Properties are copied only when the new strake ended with exactly one
                        // plate. Otherwise no copy is made because there is no single plate to map
                        // to.
                        if (pair.Key.Plates.Count == 1)
                        {
                            pair.Key.Plates[0].CopyProperties(pair.Value, null);
                        }
                    }
                }

                // The undo action records the split results.
                parentPanel.CreateAddPlateStrakesUndoRedoAction(splitResults);

                // The scope is completed.
                scope.Complete();
            }

            // Completed is returned once the scope has been completed.
            return new ResultItem() { Status = ResultStatus.Completed };
        }

        /// <summary>Gets the LengthParameters for Start and End distances to use for Position in strakePath when splitting at curveLengthAtSplitPoint in baseCurve.</summary>
        /// <param name="panel">The panel the strake is on.</param>
        /// <param name="previousStrake">The strake previous to the one to split.</param>
        /// <param name="pathOnStrakeToSplit">The PathPositions of the strake to split.</param>
        /// <param name="splitDef">The split definition.</param>
        /// <param name="startDistances">The LengthParameters for Start values to use with the DistRef's on the strake position when splitting.</param>
        /// <param name="endDistances">The LengthParameters for End values to use with the DistRef's on the strake position when splitting.</param>
        /// <param name="startRef">The distance reference on strakePosition to use for DistanceStart on the first strake.</param>
        /// <param name="endRef">The distance reference on strakePosition to use for DistanceEnd on the first strake.</param>
        private static void GetDistRefAtSplit(Panel panel, PlateStrake previousStrake, PathPositions pathOnStrakeToSplit, ScantlingsObjectSplitDefinition splitDef, out Tuple<LengthParameter, LengthParameter> startDistances, out Tuple<LengthParameter, LengthParameter> endDistances, out EnumDistRef startRef, out EnumDistRef endRef)
        {
            // The start and end curves are measured from the previous strake, so the lengths are
            // relative to where this strake begins.
            GetCurveAndPreviousLength(panel, previousStrake, pathOnStrakeToSplit.StartPosition, pathOnStrakeToSplit.ClickPoint, out Curve startCurve, out double startLength, out string _);
            GetCurveAndPreviousLength(panel, previousStrake, pathOnStrakeToSplit.EndPosition, pathOnStrakeToSplit.ClickPoint, out Curve endCurve, out double endLength, out string __);
            AxisAndSortCriterionHelper.GetStrakeIntersectionAxisAndSortCriterion(panel, out var sortCriterion);
            // The lengths are converted to millimetres in the panel direction.
            startLength = IntersectionHelper.GetLengthOnCurveInPanelDirectionInMillimeter(startCurve, startLength, sortCriterion);
            endLength = IntersectionHelper.GetLengthOnCurveInPanelDirectionInMillimeter(endCurve, endLength, sortCriterion);

            // The stored seam distances mark the strake end on each curve.
            double startStrakeDistance = pathOnStrakeToSplit.StartPosition.DistanceFromPanelStartInMillimeter;
            double endStrakeDistance = pathOnStrakeToSplit.EndPosition.DistanceFromPanelStartInMillimeter;
            // The first item of each tuple is for the strake before the split point and the second
            // for the strake after it.
            startDistances = CalculateDistanceValuesWhenSplitting(pathOnStrakeToSplit.StartPosition, startCurve, startLength, startStrakeDistance, sortCriterion, splitDef, out startRef);
            // The end side uses the same method with its own curve and reference.
            endDistances = CalculateDistanceValuesWhenSplitting(pathOnStrakeToSplit.EndPosition, endCurve, endLength, endStrakeDistance, sortCriterion, splitDef, out endRef);
        }

        /// <summary>Gets the LengthParameters to use for splitting the strake at given lengthOnCurveToSplitPoint on the baseCurve.</summary>
        /// <param name="strakePosition">The position of the strake curve to split.</param>
        /// <param name="baseCurve">The curve that the plate group curve is based on.</param>
        /// <param name="startLengthOnCurveInMM">The curve length at the start of the strake.</param>
        /// <param name="endLengthOnCurveInMM">The curve length at the end of the strake.</param>
        /// <param name="sortCriterion">The sort criteria for the panel.</param>
        /// <param name="splitDef">The split definition.</param>
        /// <param name="referenceOnFirstSplitStrake">The ReferenceType of strakePosition but is kept for regeneration of ScriptCommand.</param>
        private static Tuple<LengthParameter, LengthParameter> CalculateDistanceValuesWhenSplitting(Position strakePosition, Curve baseCurve, double startLengthOnCurveInMM, double endLengthOnCurveInMM, EnumSortCriterion sortCriterion, ScantlingsObjectSplitDefinition splitDef, out EnumDistRef referenceOnFirstSplitStrake)
        {
            // The split point length is computed once and used for both strakes.
            double lengthOnCurveToSplitPoint = GetCurveLengthAtSplitPoint(baseCurve, startLengthOnCurveInMM, endLengthOnCurveInMM, sortCriterion, splitDef);

            referenceOnFirstSplitStrake = strakePosition.DistanceReference.Value;
            // referenceOnFirstSplitStrake starts as the original reference. It can be changed to
            // DISTCURVE or to a global reference by the split type.
            LengthParameter splitDistance = GetDistValAndDistRefAtSplitPoint(baseCurve, strakePosition, startLengthOnCurveInMM, lengthOnCurveToSplitPoint, endLengthOnCurveInMM, sortCriterion, splitDef, ref referenceOnFirstSplitStrake, out OBBEBEX.One.Geometry.Point3D? startPoint, out OBBEBEX.One.Geometry.Point3D? endPoint);
            // The second strake's value runs from the split point to the original seam.
            LengthParameter endDist = GetUpdatedDistValAndDistRefAtOriginalSeam(strakePosition, lengthOnCurveToSplitPoint, endLengthOnCurveInMM, startPoint, endPoint);

            // Item1 is for the first strake and Item2 is for the second.
            return new Tuple<LengthParameter, LengthParameter>(splitDistance, endDist);
        }

        /// <summary>Gets the length on baseCurve for the assigned definition at split point for the plate group curve</summary>
        /// <param name="curve">The curve that the plate group curve is based on.</param>
        /// <param name="startLengthOnCurveInMM">The curve length at the start of the strake.</param>
        /// <param name="endLengthOnCurveInMM">The curve length at the end of the strake.</param>
        /// <param name="sortCriterion">The sort criteria for the panel.</param>
        /// <param name="splitDef">The values for split type (mid point, or distance in x,y,z)</param>
        private static double GetCurveLengthAtSplitPoint(Curve curve, double startLengthOnCurveInMM, double endLengthOnCurveInMM, EnumSortCriterion sortCriterion, ScantlingsObjectSplitDefinition splitDef)
        {
            // Midpoint first.
            if (splitDef.IsMidpointType())
            {
                // For a midpoint split, the result is start plus half of the span. For example,
                // start 1000 mm and end 3000 mm give 2000 mm.
                return startLengthOnCurveInMM + (endLengthOnCurveInMM - startLengthOnCurveInMM) / 2;
            }

            // Curve distance next.
            if (splitDef.IsCurveDistType(out LengthParameter curveDistParam))
            {
                // The curve distance is measured from the strake start toward its end, so it is
                // subtracted when the curve runs in decreasing length.
                if (startLengthOnCurveInMM > endLengthOnCurveInMM)
                {
                    return startLengthOnCurveInMM - curveDistParam.ValueInMillimeter;
                }

                return startLengthOnCurveInMM + curveDistParam.ValueInMillimeter;
            }

            // Candidates come from axis intersections.
            List<CurvePoint> circleAxisIntersections = null;
            ClickPoint clickPoint = null;

            // Y plane.
            if (splitDef.IsYType(out LengthParameter yParam))
            {
                // All intersections of the curve with the Y plane are candidates.
                circleAxisIntersections = curve.IntersectAxisAllSolutions(EnumIntersectPlane.Y, yParam.ValueInMeter);
            }
            else
            if (splitDef.IsZType(out LengthParameter zParam))
            {
                // All intersections of the curve with the Z plane are candidates.
                circleAxisIntersections = curve.IntersectAxisAllSolutions(EnumIntersectPlane.Z, zParam.ValueInMeter);
            }
            else if (splitDef.IsClickPointType(out ClickData clickData, out clickPoint))
            {
                // Reference and distance from the click.
                clickPoint.GetDistValueAndDistRef(clickData, out EnumDistRef distRef, out LengthParameter distance);
                // The click reference is turned into an intersection plane at the clicked
                // distance.
                circleAxisIntersections = curve.IntersectAxisAllSolutions(distRef.ToEnumIntersectionPlane(), distance.ValueInMeter);
            }

            // No candidates leads to the error log below.
            if (circleAxisIntersections != null && circleAxisIntersections.Count > 0)
            {
                // The millimetre limits are turned into metres for comparing with the arc lengths.
                double startLengthM = startLengthOnCurveInMM / 1000;
                double endLengthM = endLengthOnCurveInMM / 1000;

                // The best candidate so far.
                CurvePoint bestCurvePoint = null;
                double bestLength = double.MaxValue;
                double bestLengthMM = -1;

                foreach (var circularIntersection in circleAxisIntersections)
                {
                    // For a click split, the candidate nearest to the clicked Y and Z is chosen.
                    // The click's X is replaced by the candidate's X, so only the in-plane
                    // distance counts.
                    if (clickPoint != null)
                    {
                        // The clicked point.
                        OBBEBEX.One.Geometry.Point3D clickedPoint = clickPoint.GetPoint();
                        clickedPoint = new OBBEBEX.One.Geometry.Point3D(circularIntersection.X, clickedPoint.Y, clickedPoint.Z);

                        // Squared distance to the click.
                        var distanceToClickPoint = circularIntersection.DistanceToSquared(clickedPoint);

                        // bestLength starts at double.MaxValue, and its square overflows to
                        // infinity, so the first candidate always wins.
                        if (distanceToClickPoint < bestLength * bestLength)
                        {
                            // Store the best candidate.
                            bestCurvePoint = circularIntersection;
                            bestLength = Math.Sqrt(distanceToClickPoint);
                            bestLengthMM = curve.GetArcLengthAtPoint(circularIntersection.Point3D) * 1000;
                        }
                    }
                    else
                    {
                        // Without a click point, candidates are compared by their arc length in
                        // metres.
                        var length = curve.GetArcLengthAtPoint(circularIntersection.Point3D);

                        // Without a click point, only intersections strictly between the strake's
                        // start and end are accepted. Among those, the one nearest the start is
                        // chosen.
                        if (
                            IntersectionHelper.IsArcLengthGreaterThan(length, startLengthM, sortCriterion, curve, EnumDistRefDirection.Forward) &&
                            IntersectionHelper.IsArcLengthGreaterThan(endLengthM, length, sortCriterion, curve, EnumDistRefDirection.Forward) &&
                            Math.Abs(length - startLengthM) < bestLength
                            )
                        {
                            // Store the best candidate.
                            bestCurvePoint = circularIntersection;
                            bestLength = Math.Abs(length - startLengthM);
                            bestLengthMM = length * 1000;
                        }
                    }
                }

                // A candidate was accepted, so its length in millimetres is returned.
                if (bestCurvePoint != null)
                {
                    return bestLengthMM;
                }
            }

            // Logs the failure.
            LogService.Error("Not able to find curve length at split point on plate group: " + System.Reflection.MethodBase.GetCurrentMethod());

            // -1 marks that no split point was found. The point lookup that follows then fails and
            // throws.
            return -1;
        }

        /// <summary>Gets the length to use in Position.DistanceValue when splitting the plate group curve at baseCurve.</summary>
        /// <param name="baseCurve">The curve that the plate group curve is based on.</param>
        /// <param name="originalStrakePosition">The position on the original strake curve, used to get the reference distances.</param>
        /// <param name="curveLengthAtStartPointInMM">The curve length at the start point on the baseCurve.</param>
        /// <param name="curveLengthAtSplitPointInMM">The curve length at the split point on the baseCurve.</param>
        /// <param name="curveLengthAtOriginalStrakePositionInMM">The curve length at the original strake position on the baseCurve.</param>
        /// <param name="sortCriterion">The sort criteria for the panel.</param>
        /// <param name="splitDef">The split definition.</param>
        /// <param name="distRef">The distance reference to be set for strake that get split.</param>
        /// <param name="splitPoint">The point on the strake curve at split point.</param>
        /// <param name="endPoint">The point on the strake curve at end point.</param>
        private static LengthParameter GetDistValAndDistRefAtSplitPoint(Curve baseCurve, Position originalStrakePosition, double curveLengthAtStartPointInMM, double curveLengthAtSplitPointInMM, double curveLengthAtOriginalStrakePositionInMM, EnumSortCriterion sortCriterion, ScantlingsObjectSplitDefinition splitDef, ref EnumDistRef distRef, out OBBEBEX.One.Geometry.Point3D? splitPoint, out OBBEBEX.One.Geometry.Point3D? endPoint)
        {
            // The three points are taken on the same base curve in the modelling direction.
            var startPoint = IntersectionHelper.GetPointAtArcLengthInModellingDirection(baseCurve, curveLengthAtStartPointInMM, sortCriterion);
            splitPoint = IntersectionHelper.GetPointAtArcLengthInModellingDirection(baseCurve, curveLengthAtSplitPointInMM, sortCriterion);
            endPoint = IntersectionHelper.GetPointAtArcLengthInModellingDirection(baseCurve, curveLengthAtOriginalStrakePositionInMM, sortCriterion);

            // All points are required.
            if (!splitPoint.HasValue || !startPoint.HasValue || !endPoint.HasValue)
            {
                // Any missing point makes the split impossible, and the exception is not caught
                // here.
                throw new Exception("Could not split strake");
            }

            // The midpoint split keeps the original reference type where possible, so the
            // regenerated script has the same form.
            if (splitDef.IsMidpointType())
            {
                switch (originalStrakePosition.DistanceReference.Value)
                {
                    case EnumDistRef.DISTCURVE:
                        // For DISTCURVE, the first strake's distance is the length from its start
                        // to the split point. For example, 2000 − 1000 gives 1000 mm.
                        return new LengthParameter() { ValueInMillimeter = curveLengthAtSplitPointInMM - curveLengthAtStartPointInMM };
                    case EnumDistRef.LOCALX:
                    case EnumDistRef.LOCALY:
                    case EnumDistRef.LOCALZ:
                        return GetDistValAndRefAtSplitPointWithLocalXYZ(startPoint, splitPoint, curveLengthAtStartPointInMM, curveLengthAtSplitPointInMM, ref distRef);
                    case EnumDistRef.GLOBALX:
                    case EnumDistRef.GLOBALY:
                    case EnumDistRef.GLOBALZ:
                        return GetDistValAndRefAtSplitPointWithGlobalXYZ(startPoint, splitPoint, curveLengthAtStartPointInMM, curveLengthAtSplitPointInMM, ref distRef);
                    default:
                        return null;
                }
            }

            // Y split.
            if (splitDef.IsYType(out LengthParameter y))
            {
                // A Y or Z split switches the first strake to the matching global reference, and
                // its value is the split coordinate itself.
                distRef = EnumDistRef.GLOBALY;
                return y;
            }

            // Z split.
            if (splitDef.IsZType(out LengthParameter z))
            {
                distRef = EnumDistRef.GLOBALZ;
                return z;
            }

            // Curve distance keeps the reference.
            if (splitDef.IsCurveDistType(out LengthParameter curveDistance))
            {
                return curveDistance;
            }

            // Click split.
            if (splitDef.IsClickPointType(out ClickData clickData, out ClickPoint clickPoint))
            {
                // The click point's Y or Z is used as chosen by the click reference. Any other
                // reference gives null.
                distRef = clickData.DistRef;

                if (distRef == EnumDistRef.GLOBALY)
                {
                    return clickPoint.Y;
                }

                if (distRef == EnumDistRef.GLOBALZ)
                {
                    return clickPoint.Z;
                }
            }

            // Other types give null.
            return null;
        }

        /// <summary>Gets DistanceValue and DistanceReference to use on the new split point, measured as the local coordinate difference between start point and split point.</summary>
        /// <param name="startPoint">The start point on the baseCurve.</param>
        /// <param name="splitPoint">The split point on the baseCurve.</param>
        /// <param name="curveLengthAtStartPointInMM">The curve length at the start point on the baseCurve.</param>
        /// <param name="curveLengthAtSplitPointInMM">The curve length at the split point on the baseCurve.</param>
        /// <param name="distRef">The distance reference to be set for strake that get split.</param>
        private static LengthParameter GetDistValAndRefAtSplitPointWithLocalXYZ(OBBEBEX.One.Geometry.Point3D? startPoint, OBBEBEX.One.Geometry.Point3D? splitPoint, double curveLengthAtStartPointInMM, double curveLengthAtSplitPointInMM, ref EnumDistRef distRef)
        {
            // The coordinate follows the original local reference.
            EnumCoordinate coordinate = distRef.ToEnumCoordinate();
            double startCoordinate = GetCoordinate(startPoint, coordinate);
            double splitCoordinate = GetCoordinate(splitPoint, coordinate);

            // Split point has same coordinate as start point => distance will be zero => use DISTCURVE with split point
            if (Math.Abs(splitCoordinate - startCoordinate) < Tolerance.Default)
            {
                distRef = EnumDistRef.DISTCURVE;
                return new LengthParameter() { ValueInMillimeter = curveLengthAtSplitPointInMM - curveLengthAtStartPointInMM };
            }

            // A local reference stores the coordinate difference from the start point, while the
            // global variant stores the absolute coordinate.
            return new LengthParameter(splitCoordinate - startCoordinate);
        }

        /// <summary>Gets DistanceValue and new DistanceReference to use on the new split point, the global x, y or z coordinate at the split point.</summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="splitPoint">The split point on the baseCurve.</param>
        /// <param name="curveLengthAtStartPointInMM">The curve length at the start point on the baseCurve.</param>
        /// <param name="curveLengthAtSplitPointInMM">The curve length at the split point on the baseCurve.</param>
        /// <param name="distRef">The distance reference to be set for strake that get split.</param>
        private static LengthParameter GetDistValAndRefAtSplitPointWithGlobalXYZ(OBBEBEX.One.Geometry.Point3D? startPoint, OBBEBEX.One.Geometry.Point3D? splitPoint, double curveLengthAtStartPointInMM, double curveLengthAtSplitPointInMM, ref EnumDistRef distRef)
        {
            // The coordinate follows the original global reference.
            EnumCoordinate coordinate = distRef.ToEnumCoordinate();
            double startCoordinate = GetCoordinate(startPoint, coordinate);
            double splitCoordinate = GetCoordinate(splitPoint, coordinate);

            // Split point has same global coordinate as start point => distance X will be zero => use DISTCURVE with split point
            if (Math.Abs(startCoordinate - splitCoordinate) < Tolerance.Default)
            {
                distRef = EnumDistRef.DISTCURVE;
                return new LengthParameter() { ValueInMillimeter = curveLengthAtSplitPointInMM - curveLengthAtStartPointInMM };
            }

            return new LengthParameter(splitCoordinate);
        }

        /// <summary>Gets DistanceValue and new DistanceReference to use on the new strake created from the strake to split, the curveLengthAtSplitPointInMM and curveLengthAtOriginalStrakePositionInMM
        /// will be sued to calulcate the new distance value and reference.</summary>
        /// <param name="originalStrakePosition">The position on the original strake curve, used to get the reference distances.</param>
        /// <param name="curveLengthAtSplitPointInMM">The curve length at the split point on the baseCurve.</param>
        /// <param name="curveLengthAtOriginalStrakePositionInMM">The curve length at the original strake position on the baseCurve.</param>
        /// <param name="splitPoint">The split point on the baseCurve.</param>
        /// <param name="endPoint">The point on the strake curve at end point.</param>
        private static LengthParameter GetUpdatedDistValAndDistRefAtOriginalSeam(Position originalStrakePosition, double curveLengthAtSplitPointInMM, double curveLengthAtOriginalStrakePositionInMM, OBBEBEX.One.Geometry.Point3D? splitPoint, OBBEBEX.One.Geometry.Point3D? endPoint)
        {
            if (!splitPoint.HasValue || !endPoint.HasValue)
            {
                // Both points are required to measure the second strake.
                throw new Exception("Could not split strake");
            }

            switch (originalStrakePosition.DistanceReference.Value)
            {
                case EnumDistRef.DISTCURVE:
                    // For DISTCURVE, the second strake measures from the split point to the
                    // original seam. For example, 3000 − 2000 gives 1000 mm.
                    return new LengthParameter() { ValueInMillimeter = curveLengthAtOriginalStrakePositionInMM - curveLengthAtSplitPointInMM };
                case EnumDistRef.LOCALX:
                case EnumDistRef.LOCALY:
                case EnumDistRef.LOCALZ:
                    // For a local reference, the second strake's value is the coordinate
                    // difference from the split point to the original end point.
                    EnumCoordinate coordinate = originalStrakePosition.DistanceReference.Value.ToEnumCoordinate();
                    double splitCoordinate = GetCoordinate(splitPoint, coordinate);

                    return new LengthParameter(GetCoordinate(endPoint, coordinate) - splitCoordinate);
                case EnumDistRef.GLOBALX:
                case EnumDistRef.GLOBALY:
                case EnumDistRef.GLOBALZ:
                    // A global reference is independent of the split, so the original value is
                    // kept.
                    return new LengthParameter(originalStrakePosition.DistanceValue.ValueInMeter);
            }

            // Any other reference type gives null.
            return null;
        }

        /// <summary>
        /// Get coordinate as requested from the valid point
        /// </summary>
        /// <param name="point">Nullable Point3D</param>
        /// <param name="coordinate">Required coordinate</param>
        /// <returns>The required coordinate</returns>
        private static double GetCoordinate(OBBEBEX.One.Geometry.Point3D? point, EnumCoordinate coordinate)
        {
            // Null point.
            if (!point.HasValue)
            {
                // A missing point and an unhandled coordinate both yield 0.
                return 0;
            }

            // Select the coordinate.
            switch (coordinate)
            {
                case EnumCoordinate.X:
                    return point.Value.X;
                case EnumCoordinate.Y:
                    return point.Value.Y;
                case EnumCoordinate.Z:
                    return point.Value.Z;
            }

            // An unknown coordinate gives 0.
            return 0;
        }

        /// <summary>Get the seam edge names of the edge that's between two plate strakes that have been split</summary>
        /// <param name="faceGroup">The face group we want to find seam names to attach to.</param>
        /// <param name="possibleSeamNames">Possible seam names contaned on the strake.</param>
        /// <param name="seam1">The start/first seam name.</param>
        /// <param name="seam2">The end/second seam name.</param>
        private static void GetSeamsFromFaceGroup(List<RefFace> faceGroup, HashSet<string> possibleSeamNames, out string seam1, out string seam2)
        {
            // No seams yet.
            seam1 = null;
            seam2 = null;

            // Every face in the group.
            foreach (RefFace refFace in faceGroup)
            {
                // All edges of every face reference are searched.
                foreach (Edge edge in refFace.RefEdges.SelectMany(re => re.Edges))
                {
                    // Edges without seam names are skipped.
                    if (edge.Curve.SeamNames != null)
                    {
                        foreach (string seamName in edge.Curve.SeamNames)
                        {
                            // Empty seam names and names outside the set are ignored.
                            if (!string.IsNullOrEmpty(seamName) && possibleSeamNames.Contains(seamName))
                            {
                                // The first two distinct matching seam names are taken and the
                                // search stops. A group touching only one seam returns seam2 as
                                // null.
                                if (seam1 == null)
                                {
                                    seam1 = seamName;
                                }
                                else if (seamName != seam1)
                                {
                                    seam2 = seamName;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Get the strake based on the seam edge names of the edge that's between two plate strakes that have been split</summary>
        /// <param name="panel">The panel that contains the strakes.</param>
        /// <param name="seam1">The start/first seam name.</param>
        /// <param name="seam2">The end/second seam name.</param>
        private static PlateStrake GetStrakeFromSeamNameBoundaries(Panel panel, string seam1, string seam2)
        {
            // Without any seam, no strake can be found.
            if (seam1 == null && seam2 == null)
            {
                return null;
            }

            // The strakes on the panel.
            var strakes = panel.PlateGroups.OfType<PlateStrake>().ToList();
            // Fewer than two strakes gives no match, including a single strake.
            if (strakes.Count < 2)
            {
                return null;
            }

            // Assume seam1 is the start seam of the first strake (since strakes are sorted)
            if (strakes[0].SeamEnd != null && strakes[0].SeamEnd.Name == seam1 && seam2 == null)
            {
                return strakes[0];
            }

            // Pairs of neighbouring strakes.
            for (int i = 1; i < strakes.Count; i++)
            {
                if (strakes[i - 1].CanEvaluateSeamEnd && strakes[i].CanEvaluateSeamEnd && strakes[i - 1].SeamEnd.Name == seam1 && strakes[i].SeamEnd.Name == seam2)
                {
                    return strakes[i];
                }

                // A group bounded only by seam1 after a strake belongs to the following valid
                // panel-end strake.
                if (strakes[i - 1].CanEvaluateSeamEnd && strakes[i].Validity == EnumValidation.Valid && strakes[i].IsAtPanelEnd && strakes[i - 1].SeamEnd.Name == seam1 && seam2 == null)
                {
                    return strakes[i];
                }

                // The seam names may come in either order, so the reversed pair is also matched.
                if (strakes[i - 1].CanEvaluateSeamEnd && strakes[i].CanEvaluateSeamEnd && strakes[i - 1].SeamEnd.Name == seam2 && strakes[i].SeamEnd.Name == seam1)
                {
                    return strakes[i];
                }
            }

            // No match.
            return null;
        }

        /// <summary>Get the plate based on the seam edge names of the edge that's between two plate strakes that have been split</summary>
        /// <param name="strake">The panel that contains the strakes.</param>
        /// <param name="seam1">The start/first seam name.</param>
        /// <param name="seam2">The end/second seam name.</param>
        private static PlateStrakePlate GetPlateFromSeamNameBoundaries(PlateStrake strake, string seam1, string seam2)
        {
            // Without any seam, no plate can be found.
            if (seam1 == null && seam2 == null)
            {
                return null;
            }

            // Only PlateStrakePlate plates are searched.
            var plates = strake.Plates.OfType<PlateStrakePlate>().ToList();
            // Fewer than two plates gives no match.
            if (plates.Count < 2)
            {
                return null;
            }

            // Assume seam1 is the start seam of the first strake (since strakes are sorted)
            if (plates[0].SeamEnd != null && plates[0].SeamEnd.Name == seam1 && seam2 == null)
            {
                return plates[0];
            }

            // Pairs of neighbouring plates.
            for (int i = 1; i < plates.Count; i++)
            {
                // Consecutive plates bounded by seam1 then seam2 give the later plate.
                if (plates[i - 1].CanEvaluateSeamEnd && plates[i].CanEvaluateSeamEnd && plates[i - 1].SeamEnd.Name == seam1 && plates[i].SeamEnd.Name == seam2)
                {
                    return plates[i];
                }

                // Unlike the strake version, this match does not require the plate to be at an
                // end.
                if (plates[i - 1].CanEvaluateSeamEnd && plates[i].Validity == EnumValidation.Valid && plates[i - 1].SeamEnd.Name == seam1 && seam2 == null)
                {
                    return plates[i];
                }

                if (plates[i - 1].CanEvaluateSeamEnd && plates[i].CanEvaluateSeamEnd && plates[i - 1].SeamEnd.Name == seam2 && plates[i].SeamEnd.Name == seam1)
                {
                    return plates[i];
                }
            }

            // No match.
            return null;
        }

        /// <summary>
        /// Reattaches the plate strakes to a single face calculated by looking at scenarios with one or two faces after the plate strake is split on topologies.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="topology">The topology.</param>
        /// <param name="plateStrakes">The plate strakes.</param>
        /// <returns>
        /// The tuple with the PlateStrake to Face.
        /// </returns>
        private static Tuple<PlateStrake, RefFace> RegenerateStrakesAttachOneFace(Panel panel, RefTopology topology, List<PlateStrake> plateStrakes)
        {
            // An empty strake list or an empty topology gives no pairing.
            if (plateStrakes.Count == 0 || topology.Faces.Count == 0)
            {
                return null;
            }

            // Check one outer point to see if we have a new face on our plate strake
            // We have a curve from a previously created split plane, lets find the intersection with the next fase that 
            // is resolved by the next curve in the context.
            AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion);

            // A panel without an intersection axis cannot be sliced into faces.
            if (axis == EnumIntersectPlane.Undefined)
            {
                return null;
            }

            // Every face.
            foreach (var refFace in topology.Faces)
            {
                // The plane for each face follows the panel axis.
                var faceCurvePlane = IntersectionUtilities.GetIntersectionPlaneForFace(axis, refFace);

                // The face name is appended to the plane name, which gives each face's plane a
                // distinct name.
                faceCurvePlane.Name += refFace.Faces[0].Name;
                ListFaceIntersectEntry entryList = new ListFaceIntersectEntry();
                // Every surface is cut by the plane, and the entries are split where they connect
                // through another face.
                IntersectHelper.IntersectPlaneSurfaces(Curve.CreateIntersectionCurve(), faceCurvePlane, topology.GeometryPart.Surfaces, sortCriterion, null, null, false, 16, out entryList);

                // The strakes.
                foreach (PlateStrake plateStrake in plateStrakes)
                {
                    // The first strake with a PathPositions seam is checked for each face. If no
                    // face is found, the next face is searched.
                    if (plateStrake.SeamEnd is PathPositions)
                    {
                        // The face next to the strake's seam is searched in the intersection
                        // entries.
                        RefFace face = GetFaceFromEntryListBetweenSeams(entryList, plateStrake.SeamEnd.Name);
                        if (face != null)
                        {
                            return new Tuple<PlateStrake, RefFace>(plateStrake, face);
                        }

                        break;
                    }
                }
            }

            // Returns null when no strake has a PathPositions seam or no face is found.
            return null;
        }

        /// <summary>
        /// Reattaches the plate strake to a single face calculated by looking at scenarios with one or two faces after the plate strake is split on topologies.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <param name="strake">The strake.</param>
        /// <param name="strakeFaces">The faces on this strakes.</param>
        /// <returns>
        /// The tupel with the PlateStrakePlate to Face.
        /// </returns>
        private static Tuple<PlateStrakePlate, RefFace> RegeneratePlatesAttachOneFace(Panel panel, PlateStrake strake, List<RefFace> strakeFaces)
        {
            // The strake's plates.
            List<PlateStrakePlate> plates = strake.Plates.OfType<PlateStrakePlate>().ToList();

            // A strake with no plates, or an empty topology, gives no pairing.
            if (plates.Count == 0 || panel.PlateTopology.Faces.Count == 0)
            {
                return null;
            }

            // The sort criterion of the strake decides which face counts as first.
            AxisAndSortCriterionHelper.GetStrakeIntersectionAxisAndSortCriterion(panel, out var sortCriterion);

            // The first face is picked by sort order.
            RefFace firstFaceOnFirstPlate = FirstFaceOnFirstPlateOnStrake(strakeFaces, sortCriterion);

            if (firstFaceOnFirstPlate != null)
            {
                // The first face found by position is paired with the strake's first plate.
                return new Tuple<PlateStrakePlate, RefFace>(plates[0], firstFaceOnFirstPlate);
            }

            // No first face.
            return null;
        }

        /// <summary>
        /// A helper method to get the first face on the first plate of the strake (First plate would be the first plate within the strake, 1 and not 0)
        /// </summary>
        /// <param name="strakeFaces">Faces on strake attributes.</param>
        /// <param name="sortCriterion">Sorting attributes to be based on.</param>
        /// <returns>The first face on the first plate, or null if no sorting on faces where the sortCriterion is asked.</returns>
        private static RefFace FirstFaceOnFirstPlateOnStrake(List<RefFace> strakeFaces, EnumSortCriterion sortCriterion)
        {
            // The bounding boxes are gathered once for sorting.
            var faceBoundingBoxes = new List<Tuple<RefFace, BoundingBox>>();

            // Every face.
            foreach (var face in strakeFaces)
            {
                // Each face is sorted by the minimum point of its bounding box.
                var boundingBox = face.GetBoundingBox();

                faceBoundingBoxes.Add(new Tuple<RefFace, BoundingBox>(face, boundingBox));
            }

            // Order by criterion.
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                    // Lo criteria pick the face with the smallest minimum coordinate. The other
                    // criteria pick the largest.
                    return faceBoundingBoxes.OrderBy(e => e.Item2.MinPoint.X).ToList()[0].Item1;

                case EnumSortCriterion.IncreasingY:
                    // LoY sorts by the smallest minimum Y.
                    return faceBoundingBoxes.OrderBy(e => e.Item2.MinPoint.Y).ToList()[0].Item1;

                case EnumSortCriterion.IncreasingZ:
                    // LoZ sorts by the smallest minimum Z.
                    return faceBoundingBoxes.OrderBy(e => e.Item2.MinPoint.Z).ToList()[0].Item1;

                case EnumSortCriterion.DecreasingX:
                    // XYZ sorts by the largest minimum X.
                    return faceBoundingBoxes.OrderByDescending(e => e.Item2.MinPoint.X).ToList()[0].Item1;

                case EnumSortCriterion.DecreasingY:
                    // YXZ sorts by the largest minimum Y.
                    return faceBoundingBoxes.OrderByDescending(e => e.Item2.MinPoint.Y).ToList()[0].Item1;

                case EnumSortCriterion.DecreasingZ:
                    // ZXY sorts by the largest minimum Z.
                    return faceBoundingBoxes.OrderByDescending(e => e.Item2.MinPoint.Z).ToList()[0].Item1;
                case EnumSortCriterion.Undefined:
                    // PL_TYPE gives no face, so the plate pairing falls back to nothing.
                    return null;
                default:
                    // An unknown criterion throws instead of guessing an order.
                    throw new ArgumentOutOfRangeException(nameof(sortCriterion), sortCriterion, null);
            }
        }

        /// <summary>
        /// Regenerates the face attachments of the plates on all valid plate strakes of the panel.
        /// </summary>
        /// <param name="panel">The supplied Panel</param>
        public static void RegenStrakes(Panel panel)
        {
            // Guard the whole regeneration.
            try
            {
                // All strakes are used so that every plate is cleared, including plates on invalid
                // strakes.
                var allPlateStrakes = panel.GetAllPlateStrakes();

                foreach (Plate plate in allPlateStrakes.SelectMany(ps => ps.Plates))
                {
                    // All plate faces are cleared first, so plates that get no face group end with
                    // no faces instead of stale ones.
                    plate.Faces.Clear();
                }

                // Only valid strakes get faces again.
                List<PlateStrake> validStrakes = allPlateStrakes.Where(p => p.Validity == EnumValidation.Valid).ToList();

                // Nothing more is done without valid strakes or faces, and the plates stay
                // cleared.
                if (!validStrakes.Any() || !panel.PlateTopology.Faces.Any())
                {
                    return;
                }

                // If the last strake is at panel end, we need to check all plates
                if (validStrakes.Count == 1 && validStrakes[0].IsAtPanelEnd)
                {
                    // All panel faces go to the plates of the single end strake.
                    RegeneratePlateFacesOnStrake(validStrakes[0].Plates.OfType<PlateStrakePlate>().ToList(), panel.PlateTopology.Faces);
                }
                else
                {
                    // Seam names of the valid strakes.
                    var possibleSeamNames = new HashSet<string>();

                    // Only seams of valid strakes are used to separate the face groups.
                    foreach (var strake in panel.GetAllValidPlateStrakes().Where(s => s.SeamEnd != null))
                    {
                        possibleSeamNames.Add(strake.SeamEnd.Name);
                    }

                    // Each strake with its group.
                    foreach (var keyValue in GetStrakeFaceGroups(panel, panel.PlateTopology, validStrakes, possibleSeamNames))
                    {
                        // Each strake's group is divided among its plates.
                        RegeneratePlateFacesOnStrake(keyValue.Key.Plates.OfType<PlateStrakePlate>().ToList(), keyValue.Value);
                    }
                }
            }
            catch (Exception exception)
            {
                LogService.Error("Failed to update plate topology on panel " + panel.Name, exception);
            }
        }

        /// <summary>A worker method to get the face groups that belong to strakes</summary>
        /// <param name="panel">The supplied panel</param>
        /// <param name="topology">The supplied topology</param>
        /// <param name="validStrakes">The supplied list of valid strakes</param>
        /// <param name="possibleSeamNames">The supplied set of seam names</param>
        /// <returns>Returns the key pair value of the valid strake and its face group</returns>
        public static Dictionary<PlateStrake, List<RefFace>> GetStrakeFaceGroups(Panel panel, RefTopology topology, List<PlateStrake> validStrakes, HashSet<string> possibleSeamNames)
        {
            // The faces are grouped by the seams in possibleSeamNames.
            List<List<RefFace>> faceGroupList = topology.GetFaceGroups(possibleSeamNames);
            // The result map.
            var strakeAndFaceGroups = new Dictionary<PlateStrake, List<RefFace>>();

            if (validStrakes.Count == 1 && faceGroupList.Count == 1)
            {
                // One strake and one group: the strake takes every face in the topology.
                strakeAndFaceGroups.Add(validStrakes[0], topology.Faces);
            }

            else if (validStrakes.Count == 1 && faceGroupList.Count == 2)
            {
                // if we split the strake once, we should have two faces. We could have used the topology.Faces.Count == 2 statement, but we
                // have no guarantee that faces exists within the list of faces actually are the same faces resulting from the intersection. (Profile or multiple)
                var strakeToFaceOne = RegenerateStrakesAttachOneFace(panel, topology, validStrakes);

                // If no face is found, nothing is assigned to the single strake.
                if (strakeToFaceOne != null)
                {
                    // Only the first group holding that face is taken.
                    foreach (var faceGroup in faceGroupList.Where(faceGroup => faceGroup.Contains(strakeToFaceOne.Item2)))
                    {
                        strakeAndFaceGroups.Add(validStrakes[0], faceGroup);
                        break;
                    }
                }
            }

            else if (validStrakes.Count == 2 && faceGroupList.Count == 2)
            {
                // Happens when we split the strake to face twice, but only get two faces back, we always expect the first face to be attached to the correct strake.
                var strakeToFaceOne = RegenerateStrakesAttachOneFace(panel, topology, validStrakes);

                // A face was found.
                if (strakeToFaceOne != null)
                {
                    // The strake's face decides which group is its own.
                    if (faceGroupList[0].Contains(strakeToFaceOne.Item2))
                    {
                        strakeAndFaceGroups.Add(strakeToFaceOne.Item1, faceGroupList[0]);
                        var afterStrakeToFaceOneStrake = validStrakes.FirstOrDefault(p => p != strakeToFaceOne.Item1);

                        if (afterStrakeToFaceOneStrake != null)
                        {
                            strakeAndFaceGroups.Add(afterStrakeToFaceOneStrake, faceGroupList[1]);
                        }
                    }
                    else if (faceGroupList[1].Contains(strakeToFaceOne.Item2))
                    {
                        // The second group belongs to the located strake.
                        strakeAndFaceGroups.Add(strakeToFaceOne.Item1, faceGroupList[1]);
                        var afterStrakeToFaceOneStrake = validStrakes.FirstOrDefault(p => p != strakeToFaceOne.Item1);
                        if (afterStrakeToFaceOneStrake != null)
                        {
                            strakeAndFaceGroups.Add(afterStrakeToFaceOneStrake, faceGroupList[0]);
                        }
                    }
                }
            }
            else
            {
                // Groups are assigned by seam names when the counts do not fit the cases above.
                foreach (List<RefFace> faceGroup in faceGroupList)
                {
                    // In the general case each group is matched to a strake through its bounding
                    // seam names. Unmatched groups are skipped.
                    GetSeamsFromFaceGroup(faceGroup, possibleSeamNames, out string seam1, out string seam2);

                    // Get corresponding strake to set this face group on.
                    PlateStrake strake = GetStrakeFromSeamNameBoundaries(panel, seam1, seam2);

                    if (strake != null)
                    {
                        // Each matched strake gets its group.
                        strakeAndFaceGroups.Add(strake, faceGroup);
                    }
                }
            }

            // The assignments.
            return strakeAndFaceGroups;
        }

        /// <summary>
        /// Gets the plate / face dictionary from for the plates with valid strakes
        /// </summary>
        /// <param name="plates"> The supplied list of plates</param>
        /// <param name="strakeFaces">The supplied list of strake faces</param>
        /// <returns>Returns the key pair value of the plate and its set of RefFaces</returns>
        public static Dictionary<PlateStrakePlate, List<RefFace>> GetPlateFaceDictionary(IEnumerable<PlateStrakePlate> plates, List<RefFace> strakeFaces)
        {
            // The result map.
            var plateFaceDictionary = new Dictionary<PlateStrakePlate, List<RefFace>>();
            // Only valid plates receive faces.
            var validPlates = plates.Where(p => p.Validity == EnumValidation.Valid).ToList();

            // No valid plates.
            if (!validPlates.Any())
            {
                return plateFaceDictionary;
            }

            // A single valid plate without a seam covers the whole strake.
            if (validPlates.Count == 1 && validPlates[0].SeamEnd == null && validPlates[0].Validity == EnumValidation.Valid)
            {
                plateFaceDictionary.Add(validPlates[0], strakeFaces);
                return plateFaceDictionary;
            }

            // The panel is read from the first valid plate's parent strake.
            Panel panel = validPlates[0].ParentGroup.ParentPanel;

            // Plates not on a strake get no faces.
            if (!(validPlates[0].ParentGroup is PlateStrake strake))
            {
                return plateFaceDictionary;
            }

            // The strake's faces are split into groups along plate seams.
            List<List<RefFace>> faceGroupList = SurfaceGeometry.RefGeometry.GetFaceGroupsHelper.GetFaceGroups(strakeFaces);

            // The groups are assigned only when their count equals the number of valid plates.
            // Otherwise no plate gets faces.
            if (faceGroupList.Count != validPlates.Count)
            {
                // On a mismatch, the empty dictionary is returned.
                return plateFaceDictionary;
            }

            if (validPlates.Count == 2)
            {
                // Two plates are paired by locating the first plate's face. The other plate takes
                // the remaining group.
                var plateToFaceOne = RegeneratePlatesAttachOneFace(panel, strake, strakeFaces);
                if (plateToFaceOne != null)
                {
                    // The first group has the face.
                    if (faceGroupList[0].Contains(plateToFaceOne.Item2))
                    {
                        plateFaceDictionary.Add(plateToFaceOne.Item1, faceGroupList[0]);
                        var afterPlateToFaceOnePlate = validPlates.FirstOrDefault(p => p != plateToFaceOne.Item1);
                        if (afterPlateToFaceOnePlate != null)
                        {
                            plateFaceDictionary.Add(afterPlateToFaceOnePlate, faceGroupList[1]);
                        }
                    }
                    else if (faceGroupList[1].Contains(plateToFaceOne.Item2))
                    {
                        // The second group has the face.
                        plateFaceDictionary.Add(plateToFaceOne.Item1, faceGroupList[1]);
                        var afterPlateToFaceOnePlate = validPlates.FirstOrDefault(p => p != plateToFaceOne.Item1);
                        if (afterPlateToFaceOnePlate != null)
                        {
                            plateFaceDictionary.Add(afterPlateToFaceOnePlate, faceGroupList[0]);
                        }
                    }
                }
            }
            else
            {
                // Three or more plates are matched through the seam names bounding each group.
                foreach (List<RefFace> faceGroup in faceGroupList)
                {
                    // The set of seam names is rebuilt for every group from all plates with seams.
                    HashSet<string> possibleSeamNames = new HashSet<string>();

                    // Only plates with seams contribute names.
                    foreach (PlateStrakePlate strakePlate in strake.Plates.OfType<PlateStrakePlate>().Where(p => p.SeamEnd != null))
                    {
                        possibleSeamNames.Add(strakePlate.SeamEnd.Name);
                    }

                    GetSeamsFromFaceGroup(faceGroup, possibleSeamNames, out string seam1, out string seam2);

                    // Get corresponding plate to set this face group on.
                    PlateStrakePlate plate = GetPlateFromSeamNameBoundaries(strake, seam1, seam2);

                    if (plate != null)
                    {
                        // Each matched plate gets its group.
                        plateFaceDictionary.Add(plate, faceGroup);
                    }
                }
            }

            // The assignments.
            return plateFaceDictionary;
        }

        /// <summary>
        /// A worker method that adds the corresponding face groups on a plate strake where we have matching valid plates.
        /// </summary>
        /// <param name="plates">The supplied list of plates</param>
        /// <param name="strakeFaces">The supplied list of strake faces</param>
        private static void RegeneratePlateFacesOnStrake(IEnumerable<PlateStrakePlate> plates, List<RefFace> strakeFaces)
        {
            // Add each group.
            foreach (var keyValue in GetPlateFaceDictionary(plates, strakeFaces))
            {
                // The faces are added to the plate's faces, which were cleared earlier in
                // RegenStrakes.
                keyValue.Key.Faces.AddRange(keyValue.Value);
            }
        }

        /// <summary>
        /// Gets the faces from intersection and its corresponding curve seam names
        /// </summary>
        /// <param name="entryList">The list of face to face intersection entries</param>
        /// <param name="topSeamName">The seam name (of the top seam)</param>
        /// <returns>The reference face (or null)</returns>
        private static RefFace GetFaceFromEntryListBetweenSeams(ListFaceIntersectEntry entryList, string topSeamName)
        {
            // The entries are scanned in intersection order.
            for (int i = 0; i < entryList.Count; i++)
            {
                // The current entry.
                var entry = entryList[i];

                // Its face edges.
                foreach (Edge edge in entry.Face.Edges)
                {
                    // Only edges lying on the requested seam are considered.
                    if (edge.Curve.SeamNames.Contains(topSeamName))
                    {
                        // The end point on the seam edge means this face lies before the seam.
                        if (IsEntryEdgePointOnEdge(entry.EndPoint, edge))
                        {
                            return entry.Face.RefFace;
                        }

                        // The start point on the seam edge means the preceding entry's face lies
                        // before it. The first entry has no preceding face, so it returns null.
                        if (IsEntryEdgePointOnEdge(entry.StartPoint, edge))
                        {
                            if (i == 0)
                            {
                                return null;
                            }

                            return entryList[i - 1].Face.RefFace;
                        }
                    }
                }
            }

            // Returns null when no entry touches the seam.
            return null;
        }

        /// <summary>
        /// Checks if the entry edge point (point on curve) is on a certain edge
        /// </summary>
        /// <param name="point">The supplied edge curve point entry</param>
        /// <param name="edge">The supplied edge</param>
        /// <returns><c>true</c> if the entry point is on the edge, otherwise <c>false</c></returns>
        private static bool IsEntryEdgePointOnEdge(EdgeCurvePointEntry point, Edge edge)
        {
            // No point.
            if (point == null)
            {
                // A missing point is never on an edge.
                return false;
            }

            // The point is tested against the edge's own start and end points, not the whole
            // curve.
            return edge.CurveReference.Curve.IsCurvePointOnCurve(point.Point, edge.GetStartPoint(), edge.GetEndPoint());
        }
    }
}
