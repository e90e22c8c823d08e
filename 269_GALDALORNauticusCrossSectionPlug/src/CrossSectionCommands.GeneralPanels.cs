/*
 * Implements the panel-creation commands of the cross-section plug-in: plane longitudinal
 * bulkheads, general panels (plain, curved or outer shell), a dummy panel at the centre line, and
 * the matching can-execute checks. Each create command gets the current cross-section part through
 * GetCrossSectionPart and works inside a SuspendDataFlowServiceScope. On success it calls
 * OnGeometryChanged and publishes CrossSectionChanged. Exceptions are logged as modelling warnings
 * and not rethrown. The can-execute checks share the _inAddNodeMode flag, so creation and segment
 * adding are disabled while nodes are being added. Dock dialog visibility is held in the Is…Open
 * properties, which CloseAllDockDialogs resets.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System;
using System.Linq;
using CreateGeneralPanelClass = GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateGeneralPanel;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    public partial class CrossSectionCommands : Observable
    {
        #region Command Methods

        /// <summary>
        /// Only opens the dialog; the bulkheads are built later, when the dialog hands its entries
        /// to AddPlaneLongitudinalBulkheads.
        /// </summary>
        public void CreatePlaneLongitudinalBulkheads()
        {
            IsCreatePlaneLongitudinalBulkheadsOpen = true;
        }


        /// <summary>
        /// Builds plane longitudinal bulkheads from the dialog entries and then closes the dialog.
        /// If there is no current cross-section, or an exception is caught, the method ends before
        /// the flag is reset, so the dialog stays open.
        /// </summary>
        public void AddPlaneLongitudinalBulkheads(System.Collections.ObjectModel.ObservableCollection<LongitudinalPlaneBulkheadEntry> planeList)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    CrossSectionPart csPart = GetCrossSectionPart();
                    if (csPart == null)
                        return;
                    GALDALOR.Nauticus.Commons.PresentationCore.Utils.MouseCursor.SetBusyState();
                    // The geometry refresh and the change notification run only when Create
                    // reports that something was built.
                    if (CreatePlaneLongBulkheads.Create(csPart, planeList.ToList()))
                    {
                        csPart.OnGeometryChanged(null);
                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.ValueChanged, csPart));
                    }

                    IsCreatePlaneLongitudinalBulkheadsOpen = false;

                }
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex);
            }
        }

        /// <summary>
        /// Bulkheads need an outer shell bottom/side and a deck-like panel, on top of the general
        /// CanCreate conditions.
        /// </summary>
        public bool CanCreateLongitudinalBulkheads()
        {
            return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined() && csPart.IsDeckLikePanelDefined());
        }

        #endregion Command Methods

        /// <summary>
        /// Resets the open flags of all four creation dialogs.
        /// </summary>
        private void CloseAllDockDialogs()
        {
            IsCreatePlaneLongitudinalBulkheadsOpen = false;
            IsCreateDecksOpen = false;
            IsCreateSideStringersOpen = false;
            IsCreateDoubleBottomGirdersOpen = false;
        }

        /// <summary>
        /// The current item is used only while it is still one of Workspace.Items, so a stale
        /// current item gives null just as a missing workspace does.
        /// </summary>
        private static CrossSectionPart GetCrossSectionPart()
        {
            if (Workspace == null)
            {
                return null;
            }
            var csPart = Workspace.CurrentItem as CrossSectionPart;
            return csPart != null && Workspace.Items.Contains(csPart) ? csPart : null;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the predicate is never called with a null part.
        /// Creation is refused while add-node mode is active.
        /// </summary>
        private static bool CanCreate(Predicate<CrossSectionPart> predicate)
        {
            var csPart = GetCrossSectionPart();
            return csPart != null && predicate(csPart) && !_inAddNodeMode;
        }

        #region Command Methods

        /// <summary>
        /// Only switches the node mode. The ?. skips the publish when no aggregator is set.
        /// </summary>
        public void AddSegments()
        {
            eventAggregator?.Publish(new AddNodeModeChanged { Mode = AddNodeMode.AddSegments });
        }

        public void CreateOuterShellGeneral()
        {
            CreateGeneralPanel(true, true);
        }

        public void CreateGeneralPanel()
        {
            CreateGeneralPanel(false, false);
        }

        public void CreateGeneralPanelCurved()
        {
            CreateGeneralPanel(true, false);
        }

        /// <summary>
        /// The three public wrappers pass (true,true) for outer shell, (false,false) for plain and
        /// (true,false) for curved.
        /// </summary>
        public void CreateGeneralPanel(bool isCurvedDefault, bool isOuterShellDefault)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var csPart = GetCrossSectionPart();
                    if (csPart == null)
                    {
                        return;
                    }
                    // Parameter panels are left out of the numbering. For example, with two
                    // non-parameter panels present the new label is "General Panel 2".
                    var label = (isOuterShellDefault ? "Outer Shell" : "General Panel " + csPart.GeneralPanel3Ds.Count(s => !(s is GeneralParameterPanel3D)));
                    GeneralPanel3D generalPanel;
                    using (new InitializationScope())
                    {
                        generalPanel = CreateGeneralPanelClass.InitializeCustomGeneralPanel(csPart, label, isCurvedDefault, isOuterShellDefault);
                    }
                    csPart.OnGeometryChanged(null);
                    eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.ValueChanged, csPart));
                    // Selects the new panel, so the add-segments mode published next acts on it.
                    Workspace.PublishSelectionChanged(generalPanel, new object());
                    // Add-segments mode is skipped only for a straight outer shell. With the
                    // wrappers above, all three calls enter it, because the outer-shell wrapper is
                    // also curved.
                    if (!isOuterShellDefault || isCurvedDefault)
                    {
                        eventAggregator.Publish(new AddNodeModeChanged { Mode = AddNodeMode.AddSegments });
                    }
                    NauticusHullUndoRedoService.BeginUnsafeSuspend();
                }
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds a "Dummy Panel" segment from the highest existing node to the centre line (u = 0)
        /// at the same height. The segment is typed as a transverse bulkhead, and its scantlings
        /// panel has zero bending and shear efficiency. It is refused when bottom-side references
        /// exist.
        /// </summary>
        public void CreateDummyPanel()
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var csPart = GetCrossSectionPart();
                    if (csPart == null)
                    {
                        return;
                    }
                    if (csPart.BottomSideReferences != null && csPart.BottomSideReferences.Count > 0)
                    {
                        LogService.Warning(Constants.LogServiceModellingCategory, "Dummy panel cannot be used in combination with external hull form, please use Deck wizard or General Panel !");
                        return;
                    }
                    GALDALOR.Nauticus.Commons.PresentationCore.Utils.MouseCursor.SetBusyState();

                    // scope.Complete is reached only on the success path, so each early return
                    // inside leaves the undo scope incomplete.
                    using (var scope = csPart.BeginUndoScope())
                    {
                        UVNode uvNodeStart = null;
                        double startZ = 0.0;
                        // Only the first GeneralPanel of each 3D panel is scanned. startZ starts
                        // at 0, so if no node lies higher than the tolerance, uvNodeStart stays
                        // null and nothing is created.
                        foreach (GeneralPanel3D gp in csPart.GeneralPanel3Ds.OfType<GeneralPanel3D>())
                        {
                            startZ = CheckMaxZMinY(gp.GeneralPanels[0], startZ, ref uvNodeStart);
                        }
                        if (uvNodeStart == null)
                        {
                            return;
                        }
                        // A highest node already on the centre line, within tolerance, needs no
                        // closing segment.
                        if (Math.Abs(uvNodeStart.UPos.ValueInMeter) < Tolerance.Intersect)
                        {
                            LogService.Warning(Constants.LogServiceModellingCategory, "Existing segment ends at center line. Dummy panel not needed!");
                            return;
                        }

                        GeneralPanel3D panel = CreateGeneralPanelClass.InitializeCustomGeneralPanel(csPart, "Dummy Panel", false, false);
                        var generalPanel = panel.GeneralPanels[0];
                        UVSegment uvSegment;
                        var newUVNode = generalPanel.NewNode(true, out uvSegment);
                        // The start node follows uvNodeStart as its master, so the dummy panel
                        // stays attached if that node moves.
                        newUVNode.SetMasterNode(uvNodeStart);

                        // uvSegment now refers to the segment returned by this second call, which
                        // is the one given the transverse bulkhead type below.
                        var uvNodeEnd = generalPanel.NewNode(true, out uvSegment);
                        uvNodeEnd.UGUIExpression = "0.0m";
                        // Copies the V expression rather than the value, so the end node keeps the
                        // same height as the start node.
                        uvNodeEnd.VGUIExpression = uvNodeStart.VGUIExpression;

                        uvSegment.FunctionTypeExpression = EnumSurfaceFunctionType.TRANSVBHD;
                        var dummyPanel = panel.GetScantlingsPanel();
                        dummyPanel.BendingEfficiency = 0.0;
                        dummyPanel.ShearEfficiency = 0.0;
                        panel.BuildGeometry();

                        scope.Complete();
                        csPart.OnGeometryChanged(null);
                        csPart.SetObjectAsSelected(panel);
                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.ValueChanged, csPart));
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, ex.Message, ex);
            }
        }

        /// <summary>
        /// Keeps the node with the largest V and, among V values within tolerance of each other,
        /// the smallest U. Example, starting with startZ 0 and nodes (u=3,v=5), (u=1,v=5),
        /// (u=2,v=4): the first node is taken and startZ becomes 5. The second is in the tie band
        /// with 1 &lt; 3+tol, so it replaces the first. The third is below the band and is ignored.
        /// The result is (1,5), and 5 is returned.
        /// </summary>
        private static double CheckMaxZMinY(GeneralPanel startPanel, double startZ, ref UVNode uvNodeStart)
        {
            foreach (UVNode node in startPanel.UVNodes)
            {
                if (node.VPos.ValueInMeter > startZ + Tolerance.Intersect)
                {
                    startZ = node.VPos.ValueInMeter;
                    uvNodeStart = node;
                }
                else if (node.VPos.ValueInMeter <= startZ + Tolerance.Intersect && node.VPos.ValueInMeter >= startZ - Tolerance.Intersect)
                {
                    // A U within tolerance of the current one also passes, so a later near-equal
                    // node replaces an earlier one.
                    if (uvNodeStart != null && node.UPos.ValueInMeter < uvNodeStart.UPos.ValueInMeter + Tolerance.Intersect)
                    {
                        startZ = node.VPos.ValueInMeter;
                        uvNodeStart = node;
                    }
                }
            }

            return startZ;
        }

        /// <summary>
        /// Does not look for a cross-section part; CreateDummyPanel handles a missing one itself.
        /// </summary>
        public bool CanCreateDummyPanel()
        {
            return !_inAddNodeMode;
        }

        public bool CanCreateGeneralPanel()
        {
            return CanCreate(csPart => true);
        }

        /// <summary>
        /// Segments can be added only when a segment or a general panel is selected and add-node
        /// mode is not already active.
        /// </summary>
        public bool CanAddSegments()
        {
            if (!_inAddNodeMode)
            {
                return Workspace?.SelectionContext?.Selected is UVSegment ||
                       Workspace?.SelectionContext?.Selected is GeneralPanel3DBase;
            }
            else
            {
                return false;
            }
        }
        #endregion Command Methods

        #region Private Methods
        private bool HasGirdersAndBulkheads()
        {
            if (Workspace != null)
            {
                return Workspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().Any() == true;
            }

            return false;
        }

        private static bool HasShipData()
        {
            if (Workspace != null)
            {
                return Workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Any() == true;
            }

            return false;
        }


        /// <summary>
        /// Gives true only when the first FrameTable child has at least one frame section. In that
        /// branch the Any() call is true because ftChild came from the same sequence.
        /// </summary>
        private static bool HasFrameTable()
        {
            if (Workspace != null)
            {
                FrameTable.Plugin.Model.FrameTable ftChild = Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                if (ftChild != null)
                {
                    if (ftChild.FrameSections.Count > 0)
                        return Workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().Any() == true;
                }
                else
                    return false;
            }
            else
                return false;

            return false;
        }
        #endregion
    }
}
