/*
 * Creates stiffeners from the scantlings dialogs and sends clicks in the 2D view to whichever add
 * dialog is open. NewStiffener picks the global 3D path or the 2D cross-section path from
 * IsGlobalModel. Each path copies the dialog's settings onto its CurrentStiffener inside an
 * InitializationScope and passes that stiffener to a creation helper that returns ResultItems. It
 * then gives a material to each completed stiffener, logs the merged messages, checks stiffener
 * spacing on the panel and publishes a change message when at least one result completed. Plate
 * strakes and general plates are made from clicks using AddPlate's thickness, material side and
 * material. SelectedPanel is shared state: the 3D and click paths set it, and OnStiffenersCreated
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using log4net;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class Commands : ViewModelBase
    {
        #region New membere type

        /// <summary>
        /// Passes a picked panel node and index to each open dialog that accepts one. The checks
        /// are not exclusive, so a stiffener dialog and the cut-out dialog can both receive the
        /// same click.
        /// </summary>
        public void UpdateSelectedNode(Panel panel, UVNode node, string index)
        {
            // && binds tighter than ||, so the test reads as: transverse dialog open, or
            // longitudinal dialog open outside the global model. An open transverse dialog
            // therefore receives the node in both model kinds.
            if (IsNewTrvStiffenersDialogOpen || IsNewLongStiffenersDialogOpen && !IsGlobalModel)
            {
                AddStiffeners2D.SelectNodeAndIndexFromClick(panel, node, index);
            }
            if (IsNewCutOutDialogOpen)
            {
                AddCutOut.SelectNodeAndIndexFromClick(panel, node, index);
            }
        }

        /// <summary>
        /// Sends the clicked object's scriptable name to one dialog only. The else-if chain gives
        /// priority to the global longitudinal dialog, then plate seams, then split or trim, so a
        /// later dialog is ignored while an earlier one is open.
        /// </summary>
        public void UpdateSelectedObjectFrom2DViewClick(string scriptableName)
        {
            if (IsNewLongStiffenersDialogOpen && IsGlobalModel)
            {
                AddStiffeners.SetExpressionFrom2DClick(scriptableName);
            }
            else if (IsNewPlateSeamDialogOpen)
            {
                AddPlateSeams.SetExpressionFrom2DClick(scriptableName);
            }
            else if (IsSplitOrTrimScantlingsDialogOpen)
            {
                SplitOrTrimStiffenersViewModel.SetExpressionFrom2DClick(scriptableName);
            }
        }

        /// <summary>
        /// Only the cut-out dialog takes stiffener clicks. When it is closed, the click has no
        /// effect here.
        /// </summary>
        public void UpdateSelectedStiffener(Stiffener stiffener)
        {
            if (IsNewCutOutDialogOpen)
            {
                AddCutOut.SelectStiffenerFromClick(stiffener);
            }
        }

        private void NewStiffener()
        {
            if (IsGlobalModel)
            {
                NewStiffener3D();
            }
            else
            {
                NewStiffener2D();
            }
        }

        /// <summary>
        /// Builds stiffeners on the global 3D model from the AddStiffeners dialog. Any exception is
        /// written to the console and logged but not rethrown, so the caller never sees a failure.
        /// </summary>
        private void NewStiffener3D()
        {
            try
            {
                MouseCursor.SetBusyState();

                // All model edits below run inside this scope. The using block disposes it on
                // every early return and on exceptions too.
                using (new SuspendDataFlowServiceScope(true, false))
                {
                    StructuralPartModel mainObject = Workspace.CurrentItem as StructuralPartModel;
                    if (mainObject == null)
                    {
                        return;
                    }

                    // Set to false before any stiffener is created. CreateStiffeners repeats the
                    // same assignment on the same object.
                    mainObject.ShouldCreateConnections3DGraphics = false;

                    // SelectedPanel must be set here, before CreateStiffeners. OnStiffenersCreated
                    // later reads it to check spacing and to find the next id number.
                    SelectedPanel = AddStiffeners.Panel;
                    if (SelectedPanel == null)
                    {
                        MessageBox.Show("Could not add stiffeners. No panel selected.", "Error defining stiffeners");
                        return;
                    }
                    // The view is forced and the selected objects are set before the properties
                    // are copied. SetStiffenerProperties then reads a dialog whose references are
                    // already in place.
                    ForceSetScantlingsView();
                    
                    SetSelectedObjectsToStiffenerReferences();

                    // When the dialog cannot supply the stiffener properties, nothing is created.
                    // The console message comes from SetStiffenerProperties.
                    if (SetStiffenerProperties() == false)
                    {
                        return;
                    }

                    // Stiffeners are created only when the validator reports Completed. Any other
                    // status ends the command with no message to the user.
                    if (StructureReferenceValidator.Validate(SelectedPanel, AddStiffeners.CurrentStiffener).Status == ResultStatus.Completed)
                    {
                        CreateStiffeners(mainObject);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Builds stiffeners in a 2D cross-section from the AddStiffeners2D dialog. The workspace
        /// item must be a StructuralPartModel, and the dialog's panel must belong to a
        /// CrossSectionPart. When the panel's part is not a CrossSectionPart, the method returns
        /// without any message.
        /// </summary>
        private void NewStiffener2D()
        {
            try
            {
                using (new SuspendDataFlowServiceScope(true, false))
                {
                    if (!(Workspace.CurrentItem is StructuralPartModel))
                        return;

                    Panel mainPanel = AddStiffeners2D.Panel;
                    if (mainPanel == null)
                    {
                        Console.WriteLine("Error occured while adding stiffener. Could not define base panel.");
                        return;
                    }
                    
                    if (!(mainPanel.StructuralPart is CrossSectionPart crossSection)) return;

                    ForceSetScantlingsView();
                    SetSelectedObjectsToStiffenerReferences();

                    // Every property change on the dialog stiffener is grouped inside this scope,
                    // so they are applied as one set before creation.
                    using (new InitializationScope())
                    {
                        AddStiffeners2D.CurrentStiffener.IsMainFrameStiffener = false;
                        AddStiffeners2D.CurrentStiffener.MainFrameEndBrackets = null;
                        AddStiffeners2D.CurrentStiffener.Purpose = StiffenerPurpose.Stiffener;
                        AddStiffeners2D.CurrentStiffener.BucklingStiffenerValue = AddStiffeners2D.BucklingStiffener;
                        AddStiffeners2D.CurrentStiffener.FlangeOrientation.Value = AddStiffeners2D.FlangeOrientations;
                        AddStiffeners2D.CurrentStiffener.PanelSide.Value = AddStiffeners2D.PanelSides;
                        AddStiffeners2D.CurrentStiffener.WebOrientation.Value = AddStiffeners2D.WebOrientations;
                        AddStiffeners2D.CurrentStiffener.IceFrameValue = AddStiffeners2D.IceFrame;
                        AddStiffeners2D.CurrentStiffener.BoundaryCondition = AddStiffeners2D.IceBoundaryCondition;
                    
                        // When the path is a PathPositions, both ends are rewritten from the
                        // dialog. The distance reference comes from the YZ-grid field when the YZ
                        // tab is selected, otherwise from the normal field. Both ends share the
                        // same spacing expression and direction.
                        var pathPositions = AddStiffeners2D.CurrentStiffener.Path as PathPositions;
                        if (pathPositions != null)
                        {
                            pathPositions.StartPosition.DistanceReference.Value = AddStiffeners2D.IsYZTabSelected ? AddStiffeners2D.DistanceReferenceYZGrid : AddStiffeners2D.DistanceReference;
                            pathPositions.StartPosition.DistanceValue.Expression = AddStiffeners2D.Spacing.Expression;
                            pathPositions.StartPosition.DistanceReferenceDirection.Value = AddStiffeners2D.StiffenerDirection;
                            pathPositions.StartPosition.ReferenceObject.Value = ReferenceObject2D;
                            // Any node, surface or panel-object name left from an earlier creation
                            // is cleared before the new reference type is chosen. Otherwise a
                            // stale target could still be attached to the position.
                            ClearStructureReference(pathPositions.StartPosition);

                            // The start position uses the bulkhead-direction reference types. The
                            // end position below uses the stiffener-direction types, and both take
                            // the selected node only when starting at a node.
                            if (AddStiffeners2D.StartAtOption == StartAt.Node)
                            {
                                pathPositions.StartPosition.StructureReference.ReferenceType = StructureReferenceType.DistanceFromUVNodeBulkheadDirection;
                                pathPositions.StartPosition.StructureReference.ReferenceNode = AddStiffeners2D.SelectedNode;
                            }
                            else
                            {
                                pathPositions.StartPosition.StructureReference.ReferenceType = StructureReferenceType.AtReferenceObjectBulkheadDirection;
                            }
                        
                            pathPositions.EndPosition.DistanceReference.Value = AddStiffeners2D.IsYZTabSelected
                                ? AddStiffeners2D.DistanceReferenceYZGrid
                                : AddStiffeners2D.DistanceReference;
                            pathPositions.EndPosition.DistanceValue.Expression = AddStiffeners2D.Spacing.Expression;
                            pathPositions.EndPosition.DistanceReferenceDirection.Value = AddStiffeners2D.StiffenerDirection;
                            pathPositions.EndPosition.ReferenceObject.Value = ReferenceObject2D;
                            ClearStructureReference(pathPositions.EndPosition);

                            if(AddStiffeners2D.StartAtOption == StartAt.Node)
                            {
                                pathPositions.EndPosition.StructureReference.ReferenceType = StructureReferenceType.DistanceFromUVNodeStiffenerDirection;
                                pathPositions.EndPosition.StructureReference.ReferenceNode = AddStiffeners2D.SelectedNode;
                            }
                            else
                            {
                                pathPositions.EndPosition.StructureReference.ReferenceType = StructureReferenceType.AtReferenceObjectStiffenerDirection;
                            }
                        }
                        else
                        {
                            // This branch runs when the path is not a PathPositions. A null path
                            // asks for a default path, and creation stops when none comes back. A
                            // path of some other kind limits the run to one stiffener.
                            if (AddStiffeners2D.CurrentStiffener.Path == null)
                            {
                                pathPositions = StructuralModelCommands.CreateDefaultPathPositions(AddStiffeners2D.CurrentStiffener);
                                if (pathPositions == null)
                                {
                                    Console.WriteLine("Stiffener not created - Default stiffener path not set");
                                    return;
                                }
                            }
                            else
                            {
                                AddStiffeners2D.NumberOfObjectsToCreate = 1;                            
                            }
                        }
                        // Type and material are set in every branch, after the path has been
                        // handled.
                        AddStiffeners2D.CurrentStiffener.Type = StiffenerType.Circumferential;
                        AddStiffeners2D.CurrentStiffener.MaterialId = AddStiffeners2D.Material;
                    }
                    
                    // The helper gets the panel, the configured stiffener, the numbering options
                    // (first id, direction, adjustment, girders), the count, the selected UV
                    // segments and the grid flag. It returns one ResultItem per attempt.
                    List<ResultItem> results = CreateStiffenerHelper.AddStiffeners(mainPanel, AddStiffeners2D.CurrentStiffener, AddStiffeners2D.FirstIdNumber, AddStiffeners2D.FirstIdDirectionIsIncreasing(),
                                                                                            AddStiffeners2D.CanAdjustIdNumber, AddStiffeners2D.IncludeGirdersInNumbering,
                                                                                            AddStiffeners2D.NumberOfObjectsToCreate, selectedStiffener: null, selectedUVSegments:AddStiffeners2D.SelectedUVSegments, isYZGrid: AddStiffeners2D.IsYZTabSelected);

                    // The first ShipData and FrameTable among the workspace children are used.
                    // Either can be null when the workspace has none.
                    var shipData = Workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    var frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                    var createdStiffeners = new List<Stiffener>();
                    using (new InitializationScope())
                    {
                        // Only completed results whose object is a Stiffener get a material and
                        // join the published list. Failed results are still logged below.
                        foreach (ResultItem resultItem in results)
                        {
                            if (resultItem.Status == ResultStatus.Completed && resultItem.ObjectCreated is Stiffener)
                            {
                                Stiffener stiffener = resultItem.ObjectCreated as Stiffener;
                                MaterialUtilities.SetStiffenerMaterial(stiffener, shipData, crossSection, frameTable);
                                createdStiffeners.Add(stiffener);
                            }
                        }
                    }

                    PrintResultsToConsole(results);
                    // The spacing check against MinScantlingsDistanceMm runs even when nothing was
                    // created.
                    mainPanel.ValidateLongitudinalStiffenersAgainstDistance(DisplayOptions.MinScantlingsDistanceMm);

                    // The change message is sent only if at least one result completed. The list
                    // it carries holds just the completed results that were stiffeners.
                    if (results.Any(r => r.Status == ResultStatus.Completed))
                    {
                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.Structure, crossSection, createdStiffeners));
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }
        /// <summary>
        /// Creates stiffeners at a clicked point on a given panel. Position values are not written
        /// here; the click data and the u and v strings are passed through to NewClickStiffener.
        /// Errors are caught and logged as in the other paths.
        /// </summary>
        private void NewStiffenerByClick2D(Panel panel, ClickData data, string u, string v)
        {
            try
            {
                using (new SuspendDataFlowServiceScope(true,false))
                {
                    if (!(Workspace.CurrentItem is StructuralPartModel))
                        return;

                    // The clicked panel becomes the shared SelectedPanel and is also given to the
                    // 2D dialog before any settings are read.
                    SelectedPanel = panel;
                    AddStiffeners2D.SetPanelSilent(panel);

                    // SelectedPanel was just set to panel, so this test is really a null check on
                    // the clicked panel. The else branch only writes to the console.
                    if (SelectedPanel != null)
                    {
                        if (!(SelectedPanel?.StructuralPart is CrossSectionPart crossSection)) return;

                        ForceSetScantlingsView();

                        using (new InitializationScope())
                        {
                            // End brackets are loaded only when distances are taken from the
                            // previous frame and the dialog is in main-frame mode. This branch
                            // leaves IsMainFrameStiffener as it was. In every other case
                            // main-frame data is removed.
                            if (AddStiffeners2D.DistanceReference == EnumDistRef.DistanceFromPreviousFrame && AddStiffeners2D.IsMainFrame)
                            {
                                AddStiffeners2D.CurrentStiffener.MainFrameEndBrackets =
                                    AddStiffeners2D.LoadMainFrameValues;
                            }
                            else
                            {
                                AddStiffeners2D.CurrentStiffener.IsMainFrameStiffener = false;
                                AddStiffeners2D.CurrentStiffener.MainFrameEndBrackets = null;
                            }

                            AddStiffeners2D.CurrentStiffener.BucklingStiffenerValue = AddStiffeners2D.BucklingStiffener;
                            AddStiffeners2D.CurrentStiffener.FlangeOrientation.Value = AddStiffeners2D.FlangeOrientations;
                            AddStiffeners2D.CurrentStiffener.PanelSide.Value = AddStiffeners2D.PanelSides;
                            AddStiffeners2D.CurrentStiffener.WebOrientation.Value = AddStiffeners2D.WebOrientations;

                            AddStiffeners2D.CurrentStiffener.Type = StiffenerType.Circumferential;
                            AddStiffeners2D.CurrentStiffener.Purpose = StiffenerPurpose.Stiffener;
                            AddStiffeners2D.CurrentStiffener.MaterialId = AddStiffeners2D.Material;

                            // Only stale structure references are cleared here. The start and end
                            // values are not copied from the dialog as in NewStiffener2D.
                            var pathPositions = AddStiffeners2D.CurrentStiffener.Path as PathPositions;
                            if (pathPositions != null)
                            {
                                ClearStructureReference(pathPositions.StartPosition);
                                ClearStructureReference(pathPositions.EndPosition);
                            }
                            AddStiffeners2D.CurrentStiffener.IceFrameValue = AddStiffeners2D.IceFrame;
                            AddStiffeners2D.CurrentStiffener.BoundaryCondition =
                                AddStiffeners2D.IceBoundaryCondition;
                        }
                        
                        List<ResultItem> results = StructuralModelCommands.NewClickStiffener(panel, data, u, v, AddStiffeners2D.CurrentStiffener, 
                            AddStiffeners2D.FirstIdNumber, AddStiffeners2D.IncludeGirdersInNumbering, 
                            AddStiffeners2D.FirstIdDirectionIsIncreasing(), AddStiffeners2D.CanAdjustIdNumber);

                        var shipData = Workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                        var frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                        var createdStiffeners = new List<Stiffener>();
                        using (new InitializationScope())
                        {
                            foreach (ResultItem resultItem in results)
                            {
                                if (resultItem.Status == ResultStatus.Completed && resultItem.ObjectCreated is Stiffener)
                                {
                                    Stiffener stiffener = resultItem.ObjectCreated as Stiffener;
                                    MaterialUtilities.SetStiffenerMaterial(stiffener, shipData, crossSection, frameTable);
                                    createdStiffeners.Add(stiffener);
                                }
                            }
                        }

                        PrintResultsToConsole(results);
                        // SelectedPanel equals the clicked panel at this point, so the spacing
                        // check runs on the panel that received the stiffeners.
                        SelectedPanel.ValidateLongitudinalStiffenersAgainstDistance(DisplayOptions.MinScantlingsDistanceMm);
                        if (results.Any(r => r.Status == ResultStatus.Completed))
                        {
                            eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.Structure, crossSection, createdStiffeners));
                        }
                       
                    }
                    else
                    {
                        Console.WriteLine("Error occured while adding stiffener. Could not define base panel.");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Creates stiffeners from the 3D dialog on the given part and passes the results on for
        /// material, logging, checks and notification.
        /// </summary>
        private void CreateStiffeners(StructuralPartModel structuralPart)
        {
            structuralPart.ShouldCreateConnections3DGraphics = false;

            List<ResultItem> results = AddStiffeners.CreateStiffenersOn3DModel(structuralPart);
            OnStiffenersCreated(structuralPart, results);
        }

        /// <summary>
        /// The reference object for 2D positions is Node only when the dialog starts at a node.
        /// NotApplicable and every other option give Panel.
        /// </summary>
        private DistanceReferenceObject ReferenceObject2D
        {
            get
            {
                if (AddStiffeners2D.StartAtOption == StartAt.NotApplicable)
                {
                    return DistanceReferenceObject.Panel;
                }
                else if(AddStiffeners2D.StartAtOption == StartAt.Node)
                {
                    return DistanceReferenceObject.Node;
                }
                else
                {
                    return DistanceReferenceObject.Panel;
                }
            }
        }

        /// <summary>
        /// Post-processing for the 3D path. SelectedPanel must be non-null here, since it is used
        /// for the spacing check and the numbering without a null test.
        /// </summary>
        private void OnStiffenersCreated(StructuralPartModel structuralPart, List<ResultItem> results)
        {
            List<Stiffener> createdStiffeners = SetStiffenerMaterial(structuralPart, results);
            PrintResultsToConsole(results);
            SelectedPanel.ValidateLongitudinalStiffenersAgainstDistance(DisplayOptions.MinScantlingsDistanceMm);

            // The model-changed message goes out only when at least one result completed.
            if (results.Any(r => r.Status == ResultStatus.Completed))
            {
                PluginWorkspace.PublishModelChangedMessage(structuralPart, ModelChangeMode.Structure, createdStiffeners, null);
            }
            // The dialog's next first id follows the highest id on the panel. For example, ids 3,
            // 7 and 12 give 13. When the panel has no valid stiffeners, the number is left
            // unchanged.
            var stiffeners = SelectedPanel.GetAllValidStiffeners();
            if (stiffeners.Count > 0)
            {
                AddStiffeners.FirstIdNumber = stiffeners.Max(s => s.IdNo) + 1;
            }
        }

        /// <summary>
        /// Gives a material to each completed stiffener result, using the structural part rather
        /// than a cross-section as context. It returns those stiffeners in result order; results
        /// that are not completed or not stiffeners are skipped.
        /// </summary>
        private static List<Stiffener> SetStiffenerMaterial(StructuralPartModel structuralPart, List<ResultItem> results)
        {
            var shipData = Workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            var frameTable = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            var createdStiffeners = new List<Stiffener>();
            using (new InitializationScope())
            {
                foreach (ResultItem resultItem in results)
                {
                    if (resultItem.Status == ResultStatus.Completed)
                    {
                        var stiffener = resultItem.ObjectCreated as Stiffener;
                        if (stiffener != null)
                        {
                            MaterialUtilities.SetStiffenerMaterial(stiffener, shipData, structuralPart,
                                frameTable);
                            createdStiffeners.Add(stiffener);
                        }
                    }
                }

            }
            return createdStiffeners;
        }

        /// <summary>
        /// Copies the 3D dialog's settings onto its current stiffener and returns false when the
        /// dialog cannot set the path properties. Type and material are set only on success.
        /// Returning from inside the using block still disposes the initialization scope.
        /// </summary>
        private bool SetStiffenerProperties()
        {
            using (new InitializationScope())
            {
                AddStiffeners.CurrentStiffener.IsMainFrameStiffener = false;
                AddStiffeners.CurrentStiffener.MainFrameEndBrackets = null;
                AddStiffeners.CurrentStiffener.Purpose = StiffenerPurpose.Stiffener;
                AddStiffeners.CurrentStiffener.BucklingStiffenerProperty.Value = AddStiffeners.BucklingStiffener;
                AddStiffeners.CurrentStiffener.WebOrientationValue = AddStiffeners.WebOrientations;
                AddStiffeners.CurrentStiffener.FlangeOrientationValue = AddStiffeners.FlangeOrientations;
                AddStiffeners.CurrentStiffener.PanelSideValue = AddStiffeners.PanelSides;

                if (!AddStiffeners.TrySetStiffenerProperties(AddStiffeners.CurrentStiffener))
                {
                    Console.WriteLine("Stiffener not created - Default stiffener path not set");
                    return false;
                }

                AddStiffeners.CurrentStiffener.Type = StiffenerType.Normal;
                AddStiffeners.CurrentStiffener.MaterialId = AddStiffeners.Material;
            }
            return true;
        }

        /// <summary>
        /// Removes the node, surface and panel-object targets from a position. ReferenceType is not
        /// touched, so callers set it afterwards.
        /// </summary>
        private static void ClearStructureReference(GALDALOR.Commons.StructuralModel.Position pos)
        {
            pos.StructureReference.ReferenceNode = null;
            pos.StructureReference.ReferenceSurface = null;
            pos.StructureReference.PanelObjectName = null;
        }

        /// <summary>
        /// Points a position at the object registered under a scripting name. Nothing changes when
        /// the scripting service is missing or does not know the name. A surface is stored as the
        /// reference object itself. A stiffener is stored by its name with the
        /// panel-stiffener-direction type. Any other kind of value is ignored.
        /// </summary>
        private static void SetPositionObjectReference(GALDALOR.Commons.StructuralModel.Position position, string scriptableName)
        {
            IScriptingService service = ServiceContainer.Current.Resolve<IScriptingService>();

            if (service == null || !service.HasVariable(scriptableName))
            {
                return;
            }
            object referenceObject = service.GetValue(scriptableName);
            var surface = referenceObject as SurfaceConceptBase;

            if (surface != null)
            {
                position.StructureReference.ReferenceSurface = surface;
                position.StructureReference.ReferenceType = StructureReferenceType.AtReferenceObject;
            }
            else if (referenceObject is Stiffener)
            {

                position.StructureReference.PanelObjectName = scriptableName;
                position.StructureReference.ReferenceType = StructureReferenceType.AtPanelStiffenerDirection;
            }
        }

        #endregion

        /// <summary>
        /// Adds a plate strake at a clicked point, using the 2D dialog's material side cast to the
        /// 2D enum, plus the thickness and material.
        /// </summary>
        private void NewPlateStrakeByClick(Panel panel, ClickData data, string u, string v)
        {
            var thickness = AddPlate.Thickness;
            var materialSide = (EnumMaterialSides2D)AddPlate.MaterialSide;
            var material = AddPlate.Material;
            StructuralModelCommands.NewClickStrake(panel, data, u, v, thickness, materialSide, material); 
        }

        /// <summary>
        /// Adds a general plate at a clicked UV point, projected through the click's UV space,
        /// against the panels projected in the drawing. Only an Error status is reported to the
        /// user, in a message box.
        /// </summary>
        private void NewGeneralPlateByClick(ClickData data)
        {
            GeneralPlateInputData plateInputData = new GeneralPlateInputData
            {
                Material = AddPlate.Material,
                MaterialSide = (EnumMaterialSides)AddPlate.MaterialSide,
                Thickness = AddPlate.Thickness
            };

            var result = StructuralModelCommands.AddGeneralPlateCommand(new ClickPointUV(data.U,
                        data.V, new TransferFunctionProjection2D(data.UVSpace)),
                    plateInputData, out var newPlate, DrawingViewModel.GetProjectedPanels());

            if (result.Status == ResultStatus.Error)
            {
                MessageBox.Show(result.Message, "Plate error");
                return;
            }

        }

        /// <summary>
        /// The results merged into one message, logged as a modelling warning when it says anything.
        /// </summary>
        private static void PrintResultsToConsole(List<ResultItem> results)
        {
            // The output goes to the log service under the modelling category, not to the console
            // as the method name suggests.
            var result = ResultItem.MergeResults(results);
            if (!string.IsNullOrEmpty(result.Message))
            {
                GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, result.Message);
            }
        }
    }
}
