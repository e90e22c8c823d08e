/*
 * Copies, pastes and edits a cross-section part. Copy fills the part's temporary lists of used
 * connections and materials, serializes the part through ClipboardHelper, puts the text on the
 * system clipboard and then clears those lists. Paste sends text containing "<IDDATA>" to the
 * Import2DLX command. Any other text is deserialized into a temporary part, its contents are
 * copied into the target, and library updates are queued on the GUI dispatcher. Edit keeps the old
 * parameter expressions and applies the new ones through EditBase, which refits geometry,
 * stiffeners and connections to the new X extent and then publishes a change event and an
 * undo/redo action.
 */
using ActiproSoftware.Windows;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.DataFlow;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using LogService = GALDALOR.Commons.Plugin.Service.LogService;
using PluginWorkspace = GALDALOR.Commons.Plugin.Model.PluginWorkspace;
using System;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Model.UndoRedo;
using System.Xml.Serialization;
using System.Threading.Tasks;
using SurfaceGeometryConcepts;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
	public partial class CrossSectionPart : StructuralPartModel, IParametricWorkspaceItem, ICrossSectionPart
    {
        /// <summary>
        /// Returns true only when the clipboard holds text that CanPaste accepts; an exception
        /// while reading the clipboard is logged and the method returns false.
        /// </summary>
        public bool CanPasteUsingHotkey()
        {
            try
            {
                if (Clipboard.ContainsText())
                {
                    return CanPaste(Clipboard.GetText());
                }
            }
            catch (Exception exc)
            {
                LogService.Error(exc, false, true);
            }

            return false;
        }

        internal static bool CanPaste(string clipBoardText)
        {
            // Matches by substring only, so any text with a CrossSectionPart start tag or an
            // IDDATA block qualifies; null text gives null, which does not equal true, so the
            // result is false. For example "abc" gives false and "x<IDDATA>y" gives true.
            return clipBoardText?.Contains("<CrossSectionPart") == true || clipBoardText?.Contains("<IDDATA>") == true;
        }

        public void Copy()
        {
            // The serialized string is discarded; only the clipboard side effect matters to
            // callers of this overload.
            string tmp;
            Copy(out tmp);
        }

        public void Copy(out string clipBoardString)
        {
            // The Update* calls must run before serialization so the used connections and
            // materials are written into the clipboard text; ClearTempConnectionsAndMaterials
            // afterwards drops them again, so the order of these steps matters.
            using (new InitializationScope(false))
            {
                UpdateUsedEndConnections();
                UpdateUsedShearConnections();
                UpdateUsedMaterials();
                UpdateUsedGen2Connections();

                clipBoardString = ClipboardHelper.PrepareCsPartForClipboard(this);

                try
                {
                    // If setting the clipboard fails, the error only goes to the console and
                    // clipBoardString is still returned to the caller.
                    Clipboard.SetText(clipBoardString);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

                ClearTempConnectionsAndMaterials();
            }
        }

        public void Paste(IWorkspace workSpace, object concept, PasteCompleted pasteCompleted)
        {
            // The clipboard is read here without the ContainsText check that CanPasteUsingHotkey
            // makes.
            string clipboardstr = Clipboard.GetText();
            // PasteAsync does all its work synchronously and returns a completed task, so the
            // await in PasteAndContinue resumes at once and pasteCompleted runs before this call
            // returns.
            PasteAndContinue(concept, clipboardstr, pasteCompleted);
        }

        public void PasteFromSource(IWorkspace workSpace, object concept, PasteCompleted pasteCompleted, string sourceXmlTxt)
        {
            using (new InitializationScope(false))
            {
                var task = PasteAsync(concept, sourceXmlTxt);
                // The task is already completed when it is returned, so this 60 second wait
                // returns at once; the callback below runs whatever the result.
                task.Wait(60000);
            }

            pasteCompleted?.Invoke(concept as ICopyPasteable);
        }

        /// <summary>
        /// Goes straight to PasteBody and updates the libraries on the calling thread, without the
        /// IDDATA routing that PasteAsync does.
        /// </summary>
        public void PasteForTestSystem(object concept, string serialized)
        {
            using (new InitializationScope(false))
            {
                PasteBody(concept, serialized);
                UpdateLibrariesGUI(concept as CrossSectionPart);
            }

            DataFlowService.Service.BeginUpdate("Geometry");
        }

        private async void PasteAndContinue(object concept, string serialized, PasteCompleted pasteCompleted)
        {
            // The scope is disposed before pasteCompleted is invoked, so the callback runs outside
            // the initialization scope.
            using (new InitializationScope(false))
            {
                await PasteAsync(concept, serialized);
            }

            pasteCompleted?.Invoke(concept as ICopyPasteable);
        }

        /// <summary>
        /// Text containing "&lt;IDDATA&gt;" is executed by the global Import2DLX command with its
        /// input element as target and is never passed to PasteBody; other text is deserialized by
        /// PasteBody. The task result is always 0.
        /// </summary>
        private Task<int> PasteAsync(object concept, string serialized)
        {
            bool hasBeenPastedViaIDDataCopy = false;
            if (serialized.Contains("<IDDATA>"))
            {
                GlobalCommands.Import2DLX.Execute(serialized, GlobalCommands.Import2DLXInputElement as System.Windows.IInputElement);
                hasBeenPastedViaIDDataCopy = true;
            }

            if (!hasBeenPastedViaIDDataCopy)
            {
                PasteBody(concept, serialized);
            }

            return System.Threading.Tasks.Task.FromResult(0);
        }

        protected virtual void PasteBody(object concept, string serializedParam)
        {
            // A concept that is not a CrossSectionPart is ignored without logging, and nothing is
            // requested from the data-flow service.
            if (concept is not CrossSectionPart cs)
            {
                return;
            }

            // Declared outside the try block so the finally block can still remove the temporary
            // part from services after a failure.
            CrossSectionPart pastedPart = null;
            try
            {
                var serialized = serializedParam;
                if (!serializedParam.Contains("<IDDATA>"))
                {
                    // The workspace prefix is stripped only from non-IDDATA text before
                    // deserialization.
                    serialized = ClipboardHelper.CheckAndRemoveWorkspacePrefix(serializedParam,
                                                                               out var sameWorkSpaceExportFile);
                }

                using (new InitializationScope(false))
                {
                    // The deserialized part is temporary: relations are rebuilt, point-referenced
                    // node coordinates are reset, and it is marked GeometryBuilt before its
                    // contents are copied into the target.
                    pastedPart = ClipboardHelper.PrepareCsPartFromClipboard<CrossSectionPart>(serialized);
                    pastedPart.UpdateConceptRelationsOnDeserialized();
                    pastedPart.SetNodeCoordinatesReferencingPointsToFallBackValue();
                    pastedPart.EnumCacheState = EnumCacheState.GeometryBuilt;
                }

                cs.ScriptableName = pastedPart.ScriptableName;
                cs.Name = pastedPart.Name;
                // The file name is cleared, so the next EditFileName call gives the target a new
                // name from the workspace's SuggestFileName.
                cs.FileName = "";
                cs.ImageUri = pastedPart.ImageUri;
                cs.CopyFrom(pastedPart);
                cs.EnumCacheState = EnumCacheState.Updated;
                cs.LastModified = DateTime.Now;
                cs.PasteStatus = EnumPasteStatus.Completed;

                // in case pasting anything connection related which should appear in library view tree
                UpdateLibrariesGUIDelegate updateGuiDelegate = UpdateLibrariesGUI;
                // BeginInvoke only queues the library update on the UI thread; when there is no
                // Application or Dispatcher the null-conditional calls skip it and the libraries
                // are not updated.
                Application.Current?.Dispatcher?.BeginInvoke(updateGuiDelegate, cs);

            }
            catch (Exception exc)
            {
                // On failure the target is left flagged with Error paste status and ErrorLoading
                // cache state, and the exception is not rethrown.
                LogService.Error("Error during pasting of cross section. " + exc.Message, exc, true, false);
                cs.PasteStatus = EnumPasteStatus.Error;
                cs.EnumCacheState = EnumCacheState.ErrorLoading;
            }
            finally
            {
                // This makes CS object removing itself and the stiffenerConnection from the table.
                pastedPart?.RemoveItselfAndChildrenFromServices();
                // A geometry data-flow update is requested whether the paste succeeded or failed.
                DataFlowService.Service.BeginUpdate("Geometry");
            }


        }

        /// <summary>
        /// Only general panels of vertically corrugated longitudinal bulkheads that have point
        /// references are changed: each UV node's U and V position is set to its stored fallback
        /// value, and panels without references keep their coordinates.
        /// </summary>
        private void SetNodeCoordinatesReferencingPointsToFallBackValue()
        {
            foreach (var vcBulkhead in VerticallyCorrugatedLongitudinalBulkheads)
            {
                foreach (var geneneralPanel in vcBulkhead.Panels.SelectMany(gp3D => gp3D.GeneralPanels))
                {
                    if (geneneralPanel.PointReferences.Any())
                    {
                        foreach (var node in geneneralPanel.UVNodes)
                        {
                            node.UPos.ValueInMeter = node.UPosFallbackValue;
                            node.VPos.ValueInMeter = node.VPosFallbackValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Static and called with the part as argument so it fits the UpdateLibrariesGUIDelegate
        /// signature passed to BeginInvoke; it moves the used materials and connections into the
        /// libraries and then clears the temporary lists that Copy or deserialization filled.
        /// </summary>
        private static void UpdateLibrariesGUI(CrossSectionPart csPart)
        {
            // This method needs to be executed on the GUI dispatcher thread!
            csPart.UpdateLibraryFromUsedMaterials();
            csPart.UpdateLibraryFromUsedConnections();
            csPart.UpdateLibraryFromUsedShearConnections();
            csPart.UpdateLibraryFromUsedGen2Connections();
            csPart.ClearTempConnectionsAndMaterials();
        }

        public virtual bool OnPasteCompleted()
        {
            using (new InitializationScope(false))
            {
                // The return value is whatever EditCrossSection returns, evaluated inside an
                // initialization scope.
                return CrossSectionCommands.EditCrossSection(this);
            }
        }

        /// <summary>
        /// XmlIgnore keeps the paste status out of the XML that the serializer writes.
        /// </summary>
        [XmlIgnore]
        public EnumPasteStatus PasteStatus { get; set; }

        public void Edit(string csName, string pos, string secondAft, string aft, string fwd, string secondFwd, string stdSpan, string stdSpacing, bool isWithinCylindricalExtentOfShip, bool increasedPermHGStressOutsideMidshipRegion)
        {
            try
            {
                // The old expressions are read before EditBase changes anything, so the undo
                // action can hold both the old and the new values.
                var nameOld                                     = Name;
                var posOld                                      = Position.Expression;
                var xStartOld                                   = XStart.Expression;
                var xEndOld                                     = XEnd.Expression;
                var sXStartOld                                  = SecondXStart.Expression;
                var sXEndOld                                    = SecondXEnd.Expression;
                var stdSpanOld                                  = StandardSpan.Expression;
                var stdSpacingOld                               = StandardSpacing.Expression;
                var isWithinCylindricalExtentOfShipOld          = IsWithinCylindricalExtentOfShipParameter.Value;
                var increasedPermHGStressOutsideMidshipRegionOld  = IcreasedPermHGStressOutsideMidshipRegionParameter.Value;
                
                
                // hasOnlyNameChanged is always false here, so the full geometry path in EditBase
                // always runs; both lambdas receive the position after
                // ConvertPositionToFrameNumberIfNeeded, not the raw pos argument.
                EditBase(csName, pos, false,
                    (modifiedPos) => EditProperties(csName, modifiedPos, secondAft, aft, fwd, secondFwd, stdSpan, stdSpacing, isWithinCylindricalExtentOfShip, increasedPermHGStressOutsideMidshipRegion),
                    (modifiedPos) =>
                    {
                        var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                        var undoRedoservice = ServiceContainer.Current.Resolve<IUndoRedoService>();
                        // The event and undo action are created only if EditBase reaches
                        // createUndoRedoAction, which it skips when an earlier step throws.
                        eventAggregator.Publish<CrossSectionChanged>(new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.Geometry, this));
                        undoRedoservice.AddUndoRedoAction(new EditCrossSectionUndoRedoAction(this,                         //the object itself
                            nameOld,                                                                                       //object-specific parameters
                            posOld,
                            sXStartOld,
                            xStartOld,
                            xEndOld,
                            sXEndOld,
                            stdSpanOld,
                            stdSpacingOld,
                            isWithinCylindricalExtentOfShipOld,
                            increasedPermHGStressOutsideMidshipRegionOld,
                            csName,                                                                                         //parameters new values
                            modifiedPos,
                            secondAft,
                            aft,
                            fwd,
                            secondFwd,
                            stdSpan,
                            stdSpacing,
                            isWithinCylindricalExtentOfShip,
                            increasedPermHGStressOutsideMidshipRegion));
                    }
                );
            }
            catch (Exception exc)
            {
                // Errors are logged without rethrowing, and the finally block asks for a geometry
                // update again after EditBase has already asked for one.
                LogService.Error(exc, false, false);
            }
            finally
            {
                DataFlowService.Service.BeginUpdate("Geometry");
            }
        }
        /// <summary>
        /// Shared template for edits: the callers supply the property changes and the creation of
        /// the undo action. When hasOnlyNameChanged is true only Name is set and all geometry
        /// refitting is skipped, but the undo action is still created.
        /// </summary>
        protected void EditBase(string newName, string newPosition, bool hasOnlyNameChanged, Action<string> editProperties, Action<string> createUndoRedoAction)
        {
            try
            {
                // Converted first so editProperties, EditAnalyses and the undo action all receive
                // the same position string.
                newPosition = ConvertPositionToFrameNumberIfNeeded(newPosition);

                EditFileName(newName);

                using (new InitializationScope(false))
                {
                    if (hasOnlyNameChanged)
                    {
                        Name = newName;
                    }
                    else
                    {
                        // The extent before the edit is captured before editProperties changes
                        // XStart and XEnd, so the geometry can be mapped from the old extent to
                        // the new one.
                        double xStartBeforeEdit = XStart.ValueInMeter;
                        double xEndBeforeEdit   = XEnd.ValueInMeter;

                        editProperties(newPosition);
                        EditAnalyses(newPosition);

                        // Recalculate the corrugations etc. to fit the new stiffenerConnection end points
                        UpdateGeometryXPositionsToFitCrossSectionExtent(xStartBeforeEdit, xEndBeforeEdit);

                        // Parameter dependencies and surface relations are settled before
                        // BuildGeometryOnDeserialized rebuilds the geometry from them.
                        this.CheckParameterDependencies();
                        UpdateSurfaceRelations();
                        BuildGeometryOnDeserialized();

                        // Update ProjectionPointConcept positions and projection list
                        UpdatePositionsAndProjectionList(XStart.ValueInMeter, XEnd.ValueInMeter);
                        // The panel topology is initialized after positions and projections are
                        // updated and before the transverse stiffeners are refitted.
                        InitializePanelTopologyAfterEdit();

                        // Recalculate the transverse stiffeners to fit the new stiffenerConnection end points
                        UpdateTransverseStiffenersToFitCrossSectionExtent(xStartBeforeEdit, xEndBeforeEdit);

                        // Recalculate all the relations
                        UpdateRelations(true);

                        // Only recompute connection positions if the span was edited, not if only, eg. Fr.no. or position name was implemented
                        bool reComputeConnectionPositions = 
                            Math.Abs(xStartBeforeEdit - XStart.ValueInMeter) > Tolerance.Snap1D ||
                            Math.Abs(xEndBeforeEdit - XEnd.ValueInMeter) > Tolerance.Snap1D;

                        // The flag is true only when XStart or XEnd moved by more than
                        // Tolerance.Snap1D; for example start 10.0 to 10.0 and end 20.0 to 22.0
                        // gives true, while a change of name only gives false.
                        ResetConnectionPositions(reComputeConnectionPositions);
                        UpdateSpansAndConnections();
                        
                        SetObjectAsSelected(this);
                        // TryMapCompartments is set on the geometry part before OnGeometryChanged
                        // notifies listeners.
                        GetGeometryPart().TryMapCompartments = true;
                        OnGeometryChanged();
                    }
                }

                // Runs outside the initialization scope and only when none of the steps above
                // threw.
                createUndoRedoAction(newPosition);
            }
            catch (Exception exc)
            {
                LogService.Error(exc, false, false);
            }
            finally
            {
                DataFlowService.Service.BeginUpdate("Geometry");
            }
        }
        /// <summary>
        /// Each value is assigned only when it differs from the current one, so parameters that did
        /// not change are never reassigned.
        /// </summary>
        private void EditProperties(string csName, string pos, string secondAft, string aft, string fwd, string secondFwd, string stdSpan, string stdSpacing, bool isWithinCylindricalExtentOfShip, bool increasedPermHGStressOutsideMidshipRegion)
        {
            // Changes in properties that only affect GUI behavior
            if (this.Name != csName)
            {
                Name = csName;
            }

            // Changes in property that affect 3D objects

            if (XStart.Expression != aft)
            {
                XStart.Expression = aft;
            }
            if (XEnd.Expression != fwd)
            {
                XEnd.Expression = fwd;
            }
            if (SecondXStart.Expression != secondAft)
            {
                SecondXStart.Expression = secondAft;
            }
            if (SecondXEnd.Expression != secondFwd)
            {
                SecondXEnd.Expression = secondFwd;
            }
            if (Position.Expression != pos)
            {
                Position.Expression = pos;
            }
            if (StandardSpacing.Expression != stdSpacing)
            {
                StandardSpacing.Expression = stdSpacing;
            }
            if (StandardSpan.Expression != stdSpan)
            {
                StandardSpan.Expression = stdSpan;
            }
            if (IsWithinCylindricalExtentOfShip != isWithinCylindricalExtentOfShip)
            {
                IsWithinCylindricalExtentOfShip = isWithinCylindricalExtentOfShip;
            }
            if (IcreasedPermHGStressOutsideMidshipRegion != increasedPermHGStressOutsideMidshipRegion)
            {
                IcreasedPermHGStressOutsideMidshipRegion = increasedPermHGStressOutsideMidshipRegion;
            }
        }
        /// <summary>
        /// A position containing '#' is returned unchanged. Otherwise, for example "12500", it is
        /// parsed by LengthParameter and, when the workspace holds a FrameTable, replaced by
        /// GetFrameNoAtPos for that value in millimetres; with no frame table the original string
        /// is returned.
        /// </summary>
        string ConvertPositionToFrameNumberIfNeeded(string newPosition)
        {
            var frameTable = GetWorkspace().Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

            if (!newPosition.Contains("#"))
            {
                double    pos = new LengthParameter(newPosition).ValueInMillimeter;
                if (frameTable != null)
                {
                    return frameTable.GetFrameNoAtPos(pos);
                }
            }
            return newPosition;
        }
        /// <summary>
        /// FileName is filled only when it is null or empty, as workspace suggestion plus
        /// ".cspart", so an existing file name is kept when the part is renamed.
        /// </summary>
        void EditFileName(string newName)
        {
            var ws      = GetWorkspace();
            var newFile = "";
            if (string.IsNullOrEmpty(FileName))
            {
                
                newFile  = ws.SuggestFileName(newName) + ".cspart";
                FileName = newFile;
            }
            if (WorkspaceItem == null)
            {
                // the item is its own workspace entry (the workspace writes its name, file and type when it saves)
                WorkspaceItem = this;
            }
        }

        /// <summary>
        /// Only the first analysis of the longitudinal structure is updated, and only when it is a
        /// CrossSectionAnalyses; position "#40" gives the name "CS_#40".
        /// </summary>
        protected virtual void EditAnalyses(string newPosition)
        {
            if (LongitudinalStructure != null && LongitudinalStructure.Analyses.Count > 0)
            {
                CrossSectionAnalyses csAnalysis = LongitudinalStructure.Analyses[0] as CrossSectionAnalyses;
                if (csAnalysis != null)
                {
                    csAnalysis.PositionString = newPosition;
                    csAnalysis.Name   = "CS_" + newPosition;
                }
            }
        }

        /// <summary>
        /// Planes and limit curves are mapped using the old extent; corrugations are refitted
        /// afterwards from the current state and take no old extent.
        /// </summary>
        protected virtual void UpdateGeometryXPositionsToFitCrossSectionExtent(double oldXStart, double oldXEnd)
        {
            UpdatePlanesToFitCrossSectionExtent(oldXStart, oldXEnd);
            UpdateLimitCurvesToFitCrossSectionExtent(oldXStart, oldXEnd);
            UpdateCorrugationsToFitCrossSectionExtent();
        }

        /// <summary>
        /// Transverse planes move their single plane value. Other planes move the X of each
        /// defining point that is not null, so Y and Z are unchanged.
        /// </summary>
        private void UpdatePlanesToFitCrossSectionExtent(double oldXStart, double oldXEnd)
        {
            foreach (PlaneObjectConcept plane in Surfaces.OfType<PlaneObjectConcept>())
            {
                if (plane.PlaneType == EnumPlaneType.TransversePlane)
                {
                    plane.PlaneValue.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(plane.PlaneValue.ValueInMeter, oldXStart, oldXEnd);

                }
                else
                {
                    if (plane.Point1 != null)
                    {
                        plane.Point1.X.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(plane.Point1.X.ValueInMeter, oldXStart, oldXEnd);
                    }
                    if (plane.Point2 != null)
                    {
                        plane.Point2.X.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(plane.Point2.X.ValueInMeter, oldXStart, oldXEnd);
                    }
                    if (plane.Point3 != null)
                    {
                        plane.Point3.X.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(plane.Point3.X.ValueInMeter, oldXStart, oldXEnd);
                    }
                }
            }
        }

        /// <summary>
        /// Non-relational curves store plain X values on their curve points. Other curves hold
        /// length parameters on both projection-plane and curve-plane points, and both sets are
        /// mapped.
        /// </summary>
        protected void UpdateLimitCurvesToFitCrossSectionExtent(double oldXStart, double oldXEnd)
        {
            foreach (var stiffenerConnectionLimitCurve in Curves)
            {
                CurveConceptNonRelational curveConceptNonRelational = stiffenerConnectionLimitCurve as CurveConceptNonRelational;
                if (curveConceptNonRelational != null)
                {
                    foreach (var point in curveConceptNonRelational.CurvePoints)
                    {
                        point.X = ConvertOldGlobalXToNewCrossSectionExtent(point.X, oldXStart, oldXEnd);
                    }
                }
                else
                {
                    foreach (var projectionPoint in stiffenerConnectionLimitCurve.ProjectionPlanePoints)
                    {
                        projectionPoint.X.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(projectionPoint.X.ValueInMeter, oldXStart, oldXEnd);
                    }
                    foreach (var curvePoint in stiffenerConnectionLimitCurve.CurvePlanePoints)
                    {
                        curvePoint.X.ValueInMeter = ConvertOldGlobalXToNewCrossSectionExtent(curvePoint.X.ValueInMeter, oldXStart, oldXEnd);
                    }
                }
            }
        }
    }
}
