/*
 * Models a transverse bulkhead as a specialised cross-section part. It keeps a position plus an
 * aft (XStart) and forward (XEnd) extent taken from the frame table, decides for each 3D panel
 * whether it is centred on the bulkhead or abuts it from one side, and moves that panel's general
 * panels between those three planes. Copy and paste go through the clipboard as serialized XML: a
 * temporary part is deserialized, its content is copied onto the target, and the temporary part is
 * then removed from services. For rule calculations it builds capacity-model lists and weight
 * summaries, and answers geometric queries mostly from the UV segments of each 3D panel's first
 * general panel. Several answers are cached in private fields until ClearCalculationCache, reached
 * through SetupRulesAnalysis, resets them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Commands;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Helpers;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model.UndoRedo;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model
{
    /// <summary>
    /// Try to simplify TB analysis. Keep it simple, with low ambitions.
    /// Reduce parameters. Add sensible connections by default.
    /// </summary>
    [XmlInclude(typeof(TransverseBulkheadAnalyses))]
    public class TransverseBulkheadPart : GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart, ICopyPasteable, ITransverseBulkheadPart, IPcStructurePart
    {
        /// <summary>
        /// Created in MigratePropertiesToCurrentVersion and reused by MigrateModelToCurrentVersion.
        /// Property migration therefore has to run first; otherwise the model step reads a null
        /// field.
        /// </summary>
        private GALDALOR.Nauticus.CrossSection.Plugin.Model.MigrateCrossSectionPart _migrationObject;

        #region Fields

        /// <summary>
        /// Backing field of BulkheadType. The private CopyPropertiesFrom copies it together with
        /// TbOrigin, while the public CrossSectionPart overload of CopyFrom copies neither.
        /// </summary>
        private TransverseBulkheadTypes _bulkheadType;
        /// <summary>
        /// Cache used by GetDeckCorner. Once the flag is true, _deckCornerY and _deckCornerZ,
        /// already converted to millimetres, are returned without recomputation.
        /// ClearCalculationCache resets all three.
        /// </summary>
        private bool _deckCornerCalculated;
        private double _deckCornerY;
        private double _deckCornerZ;

        /// <summary>
        /// Backing field of HullModelShip. GetDeckCorner reads it directly, so the ship must be
        /// assigned before any deck-corner, tier or freeboard query runs.
        /// </summary>
        [XmlIgnore]
        private Ship _hullModelShip;
        /// <summary>
        /// Nullable caches where null means "not computed yet", so a computed 0 or false is still
        /// reused on the next read. ClearCalculationCache sets all three back to null.
        /// </summary>
        private int? _numberOfContinuousDecks;
        private bool? _hasSuperstructureMembers;
        private bool? _isHullExtendedAboveFreeboardDeck;

        /// <summary>
        /// Set by CalculateSuperstructure so later calls return at once; _hasSuperstruture and
        /// _superstructureTierLevel hold its results. Tier levels are sorted ascending in whole
        /// millimetres and stay null until the first calculation. ClearCalculationCache only resets
        /// the flag, which is enough to force a recomputation.
        /// </summary>
        private bool _isSuperstructureCalculated;
        private bool _hasSuperstruture;
        private List<double> _superstructureTierLevel;

        #endregion Fields

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs when it creates instances during
        /// load or paste. It sets the same defaults as the named constructor: transverse type and
        /// an undefined origin until UpdateTbOrigin runs.
        /// </summary>
        public TransverseBulkheadPart()
        {
            SetCrossSectionType(CrossSectionType.CrossSectionType_Transverse);
            TbOrigin = TBOrigin.Undef;
        }

        public TransverseBulkheadPart(CompositeConcept parent, string name) : base(parent, name)
        {
            SetCrossSectionType(CrossSectionType.CrossSectionType_Transverse);
            TbOrigin = TBOrigin.Undef;
        }


        #region methods

        public void GetGeneralData(out string name, out string frameNumber, out double x)
        {
            // name
            name = Name;

            // frameNumber
            frameNumber = "";
            // The frame number is the text after "(" in the first ')'-separated piece of NodeName
            // that starts with "(". For example, "(FR12)B" splits into "(FR12" and "B", which
            // gives "FR12". If no piece starts with "(", the number stays empty and the position
            // lookup below gets an empty string.
            foreach (string line in NodeName.Split(')'))
            {
                if (line.StartsWith("("))
                {
                    frameNumber = line.Replace("(", "");
                    break;
                }
            }

            // The frame table is fetched from the current workspace only when none is cached in
            // _frameTable. GetBrowserView re-fetches it on every call, so this branch matters only
            // before the first browser refresh.
            if (_frameTable == null)
            {
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (workspaceService != null)
                {
                    _frameTable = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                }
            }

            // position
            x = 0;
            // Without a frame table the position is reported as 0 instead of failing.
            if (_frameTable != null)
            {
                x = _frameTable.GetPosition(frameNumber);
            }
        }

        /// <summary>
        /// Overridden method from CrossSection.
        /// type not mandatory
        /// </summary>
        /// <param name="parentNode"></param>
        public override void GetBrowserView(IBrowserNode parentNode)
        {
            try
            {
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

                // Any workspace other than a PluginWorkspace leaves the node untouched. A null
                // workspace also fails this test and returns.
                if (!(workspaceService.CurrentWorkspace is PluginWorkspace)) return;
                _frameTable =
                    ((PluginWorkspace) workspaceService.CurrentWorkspace).Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                // BrowserNode is assigned even when the node is not a BrowserNode; in that case it
                // becomes null.
                var node = parentNode as BrowserNode;
                BrowserNode = node;

                SetBrowserNodeImage();
                parentNode.HelpContext = "4_1";

                // Name, NodeName and tooltip are refreshed only when the node carries a
                // TransverseBulkheadPart. NodeName set here is the string GetGeneralData later
                // parses for the frame number.
                var transverseBulkdheadPart = parentNode.Object as TransverseBulkheadPart;
                if (transverseBulkdheadPart != null)
                {
                    parentNode.Name = GetBrowserNodeName();
                    NodeName = parentNode.Name;
                    parentNode.ToolTip = parentNode.Name + ", " + transverseBulkdheadPart.FileName;
                    parentNode.Object = transverseBulkdheadPart;
                }

            }
            catch (Exception ex)
            {
                // Any failure while building the view is logged and not rethrown to the caller.
                LogService.Error(MethodBase.GetCurrentMethod() + " => " + ex.Message, true, false);
            }

        }

        /// <summary>
        ///     Migrate CrossSectionPart model from previous version to current version.
        ///     All variables, parameters, operations that are money in model version specific must be migrated.
        /// </summary>
        protected override void MigratePropertiesToCurrentVersion()
        {
            // A new migration object is created for each run, and the same instance then serves
            // MigrateModelToCurrentVersion.
            _migrationObject = new MigrateTransverseBulkheadPart();
            _migrationObject.MigratePropertiesToCurrentVersion(this);
        }

        protected override void MigrateModelToCurrentVersion()
        {
            _migrationObject.MigrateModelToCurrentVersion(this);
        }

        #endregion methods


        #region Copy/Paste

        public bool CanCopy()
        {
            return base.CanCopy();
        }
        public bool CanPasteUsingHotkey()
        {
            try
            {
                // Only text content is considered. Any exception from clipboard access is logged
                // and the method reports false.
                if (Clipboard.ContainsText())
                {
                    var cliptext = Clipboard.GetText();
                    return CanPaste(cliptext);
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex, false, true);
            }

            return false;
        }

        internal static bool CanPaste(string cliptext)
        {
            // This is a plain text test, not a parse. A serialized part contains its XML element
            // name, so any text containing "<TransverseBulkheadPart" passes. Null text fails.
            return cliptext != null &&
                   cliptext.Contains("<TransverseBulkheadPart");
        }

        public void Copy()
        {
            //Set model saving options to prevent skip of any properties
            using (new InitializationScope())
            {
                // The part is serialized inside an initialization scope, so the clipboard text is
                // produced under the same saving options that PasteBody deserializes with.
                Clipboard.SetText(ClipboardHelper.PrepareCsPartForClipboard(this));
            }
        }

        public override bool OnPasteCompleted()
        {
            using (new InitializationScope())
            {
                // Paste finishes by running the edit command with its second argument set to true.
                // Open runs the same command without that argument.
                return TransverseBulkheadCommands.EditTransverseBulkhead(this, true);
            }
        }

        protected override void PasteBody(object concept, string serializedParam)
        {
            var part = concept as TransverseBulkheadPart;
            // Only a TransverseBulkheadPart target is handled. Any other concept returns without
            // touching its paste status.
            if (part == null)
            {
                return;
            }

            TransverseBulkheadPart tbPart = null;
            var serializedPart = serializedParam;

            try
            {
                // Text containing "<IDDATA>" is used as given; otherwise the helper first strips a
                // workspace prefix. The suffix flag it returns is not used here.
                if (!serializedParam.Contains("<IDDATA>"))
                {
                    bool useSuffixInName;

                    serializedPart = ClipboardHelper.CheckAndRemoveWorkspacePrefix(serializedParam, out useSuffixInName);
                }

                //Set model saving options to prevent skip of any properties
                using (new InitializationScope())
                {
                    // Deserialization and the relation update both run inside the initialization
                    // scope. The temporary part is marked as having its relations updated before
                    // its content is copied.
                    tbPart = ClipboardHelper.PrepareCsPartFromClipboard<TransverseBulkheadPart>(serializedPart);

                    tbPart.UpdateConceptRelationsOnDeserialized();
                    tbPart.EnumCacheState = EnumCacheState.ConceptRelationsHasBeenUpdated;
                }

                // Identity values come from the clipboard part. FileName is cleared rather than
                // copied, so the target has no file of its own until saved.
                part.ScriptableName = tbPart.ScriptableName;
                part.Name = tbPart.Name;
                part.FileName = "";
                part.ImageUri = tbPart.ImageUri;
                // tbPart has the static type TransverseBulkheadPart, so this call binds to the
                // private hard-copy overload, which also copies TbOrigin and BulkheadType.
                part.CopyFrom(tbPart);

                part.EnumCacheState = EnumCacheState.FullyInitialized;
                part.LastModified = DateTime.Now;
                part.PasteStatus = EnumPasteStatus.Completed;

                //After first CopyFrom modifications to scantilingObject are sometimes lost
                var updateGUI = new UpdateLibrariesGUIDelegate(UpdateLibrariesGUI);
                // The library refresh is queued on the WPF dispatcher instead of running inline.
                // With no application or dispatcher, the null-conditional calls skip it.
                Application.Current?.Dispatcher?.BeginInvoke(updateGUI, new object[] { part });
            }
            catch (Exception ex)
            {
                LogService.Error("Error during pasting of cross section. " + ex.Message, ex, true, false);
                // On failure the target is flagged as an errored paste and its cache state drops
                // back to New, so it does not appear initialized.
                part.PasteStatus = EnumPasteStatus.Error;
                part.EnumCacheState = EnumCacheState.New;
            }
            finally
            {
                // Runs on both success and failure. The temporary deserialized part, if one was
                // created, is removed from services, and a "Geometry" data-flow update is started.
                tbPart?.RemoveItselfAndChildrenFromServices();
                DataFlowService.Service.BeginUpdate("Geometry");
            }
        }

        private delegate void UpdateLibrariesGUIDelegate(TransverseBulkheadPart tbPart);

        /// <summary>
        /// Rebuilds the material, connection and shear-connection libraries from what the pasted
        /// part uses. It is invoked through the dispatcher with the target part as argument.
        /// </summary>
        private static void UpdateLibrariesGUI(TransverseBulkheadPart tbPart)
        {
            tbPart.UpdateLibraryFromUsedMaterials();
            tbPart.UpdateLibraryFromUsedConnections();
            tbPart.UpdateLibraryFromUsedShearConnections();
        }

        #endregion Copy/Paste

        #region TransverseBulkheadInterface
        /// <summary>
        /// Bulkhead surfaces are every surface that is not a GeneralPanel3DBase, can take
        /// scantlings and is not a WTDBkt. A new read-only snapshot is built on each access, so
        /// callers in loops re-filter Surfaces every time.
        /// </summary>
        [XmlIgnore]
        public ReadOnlyCollection<SurfaceConceptBase> TransverseBulkheads => new ReadOnlyCollection<SurfaceConceptBase>(Surfaces.Where(s => !(s is GeneralPanel3DBase) && s.CanAddScantlings() && s.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.WTDBkt).ToArray());

        /// <summary>
        /// Maps those surfaces to their scantling panels and drops any surface whose scantling
        /// panel is not a Panel. The result is lazy and is re-evaluated on each enumeration.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Panel> TransverseBulkheadPanels => from s in TransverseBulkheads select s.ScantlingsPanel as Panel into p where p != null select p;

        /// <summary>
        /// Origin of the bulkhead geometry. UpdateTbOrigin sets it, paste copies it, and
        /// IsLimitedOperations reads it.
        /// </summary>
        public TBOrigin TbOrigin { get; set; }
        public enum TBOrigin
        {
            Undef,
            CrossSection,
            GlobalModel,
            GlobalModelObjects
        }

        public TransverseBulkheadTypes BulkheadType
        {
            get => _bulkheadType;
            set
            {
                // Equal values return early, so no change notification is raised.
                if (_bulkheadType == value)
                    return;
                SetValue(ref _bulkheadType, value, () => BulkheadType, PropertyChangedFlags.None);
            }
        }

        internal void UpdateTbOrigin(bool intersectCrossSection)
        {
            // The flag chooses CrossSection or GlobalModel. Any bulkhead panel with scantling
            // objects overrides either choice to GlobalModelObjects. For example,
            // intersectCrossSection true plus one panel holding objects gives GlobalModelObjects.
            TbOrigin = intersectCrossSection ? TBOrigin.CrossSection : TBOrigin.GlobalModel;

            var hasex = TransverseBulkheadPanels.Any(p=> p.HasScantlingsObjects);
            if (hasex)
            {
                TbOrigin = TBOrigin.GlobalModelObjects;
            }
        }

        public bool IsLimitedOperations()
        {
            // True for both global-model origins; Undef and CrossSection return false.
            return TbOrigin == TBOrigin.GlobalModel || TbOrigin == TBOrigin.GlobalModelObjects;
        }
        #endregion

        [XmlIgnore]
        public List<IPcWeightSummary> PcWeightSummaries { get; set; } = new List<IPcWeightSummary>();

        public double CorrosionZoneBelowDeck { get; set; } = 1e+99;

        internal void SetPositionAndXExtent(LengthParameter xPos)
        {
            // A frame table is required; without one, Position, XStart and XEnd all keep their old
            // expressions.
            var frameTable = GetWorkspace()?.Children.OfType<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            if (frameTable == null)
            {
                return;
            }

            // Position keeps the given expression after ConvertFrToHash. XStart and XEnd become
            // the frames found 1 m aft and 1 m forward, and are looked up in millimetres. For
            // example, xPos at 50 m queries the frame table at 49000 and 51000.
            Position.Expression = FrameExpression.ConvertFrToHash(xPos.Expression);
            string frameAft = frameTable.GetFrameNoAtPos((xPos.ValueInMeter - 1) * 1000);
            string frameFwd = frameTable.GetFrameNoAtPos((xPos.ValueInMeter + 1) * 1000);
            XStart.Expression = FrameUtils.FrameToFrameExpression(frameAft);
            XEnd.Expression = FrameUtils.FrameToFrameExpression(frameFwd);
        }

        public override bool CanOpen()
        {
            return true;
        }

        public override bool Open()
        {
            using (new InitializationScope())
            {
                // Opening runs the edit command inside an initialization scope and passes its
                // result through.
                return TransverseBulkheadCommands.EditTransverseBulkhead(this);
            }
        }

        public void Edit(string csName, string pos, bool isPasting=false)
        {
            try
            {
                // The old name and position expression are captured first, because the undo action
                // built below needs both the old and the new values.
                string nameOld = Name;
                string posOld = Position.Expression;

                // The third EditBase argument is true only when the name changes, the position
                // expression stays the same and no paste is running. The first callback applies
                // the new values. The second records an undo action with the position EditBase
                // hands over.
                EditBase(csName, pos, Name != csName && posOld == pos && !isPasting,
                    modifiedPos =>
                    {
                        EditProperties(csName, modifiedPos);
                    },
                    modifiedPos =>
                    {
                        var us = ServiceContainer.Current.Resolve<IUndoRedoService>();
                        us.AddUndoRedoAction(new EditTransverseBulkheadUndoRedoAction(this, nameOld, posOld, csName, modifiedPos));
                    });
            }
            catch (Exception ex)
            {
                // Errors are logged without rethrowing, and the finally block starts a "Geometry"
                // update in every case.
                LogService.Error(ex, false, false);
            }
            finally
            {
                DataFlowService.Service.BeginUpdate("Geometry");
            }
        }

        protected override void EditAnalyses(string newPosition)
        {
            // Only the first analysis of the longitudinal structure is updated, and only when it
            // is a TransverseBulkheadAnalyses whose position differs. Its name becomes "TB_" plus
            // the new position, which is the same naming CopyAnalysisPositionsFrom uses.
            if (LongitudinalStructure != null && LongitudinalStructure.Analyses.Count > 0)
            {
                var ana = LongitudinalStructure.Analyses[0] as TransverseBulkheadAnalyses;
                if (ana != null && ana.PositionString != newPosition)
                {
                    ana.PositionString = newPosition;
                    ana.Name = "TB_" + newPosition;
                }
            }
        }

        private void EditProperties(string csName, string pos)
        {
            //editing properties
            if (Name != csName)
            {
                Name = csName;
            }

            // A position change goes through SetPositionAndXExtent, so XStart and XEnd move with
            // it. A name-only edit leaves the extent as it was.
            if (Position.Expression != pos)
            {
                SetPositionAndXExtent(new LengthParameter(pos));
            }
        }

        /// <summary>
        ///     Initialize stiffener panel xStart and xEnd since position and extents of cross section has changed. Then perform.
        /// </summary>
        protected override void InitializePanelTopologyAfterEdit()
        {
            // Without a longitudinal structure there are no panels to update.
            if (LongitudinalStructure == null) return;

            // Set the limit curve for all panels
            foreach (var panel in LongitudinalStructure.Panels)
            {
                // Continuity is read from the first surface concept on the panel. If that is not a
                // GeneralPanel3DBase, GetContinuity receives null and reports TBCentered.
                var gp3d = panel.GetSurfaceConceptsOnPanel().FirstOrDefault() as GeneralPanel3DBase;

                var c = GetContinuity(gp3d);

                // Numeric values are zeroed before the expressions are assigned. All three
                // continuity values then set both ends: a left wing spans XStart to Position, a
                // right wing spans Position to XEnd, and a centred panel spans XStart to XEnd.
                panel.StartXPosition.ValueInMeter = 0;
                panel.EndXPosition.ValueInMeter = 0;
                switch (c)
                {
                    case ContinuityProperties.RIGHT_WinglBkhd:
                        panel.StartXPosition.Expression = Position.Expression;
                        panel.EndXPosition.Expression = XEnd.Expression;
                        break;
                    case ContinuityProperties.LEFT_WingBkhd:
                        panel.StartXPosition.Expression = XStart.Expression;
                        panel.EndXPosition.Expression = Position.Expression;
                        break;
                    case ContinuityProperties.TBCentered:
                        panel.StartXPosition.Expression = XStart.Expression;
                        panel.EndXPosition.Expression = XEnd.Expression;
                        break;
                }


                // Update position expressions in paths
                var pathObjects = panel.GetAllGeneralPlateGroups().SelectMany(g => g.Seams).OfType<IScantlingsObjectWithPathDefinition>()
                        .Concat(panel.GetAllStiffeners().OfType<IScantlingsObjectWithPathDefinition>())
                        .Concat(panel.CutOuts.OfType<IScantlingsObjectWithPathDefinition>());

                foreach (GeneralUVPath path in from o in pathObjects
                                               select o?.Path as GeneralUVPath into p
                                               where p != null && p.GeneralPanel.LocationPlane == EnumProjection.X
                                               select p)
                {
                    // Only paths whose general panel lies on an X plane are re-pinned to the
                    // bulkhead Position expression. Paths on other planes keep their location.
                    path.GeneralPanel.LocationPlaneValue.Expression = Position.Expression;
                }

                // Topology is rebuilt after both the extents and the paths have been updated, so
                // it sees the new values.
                panel.InitializeTopology();
            }
        }

        protected override void UpdateGeometryXPositionsToFitCrossSectionExtent(double oldXStart, double oldXEnd)
        {
            // Limit curves are adjusted to the old extent first, then the corrugations.
            UpdateLimitCurvesToFitCrossSectionExtent(oldXStart, oldXEnd);
            UpdateCorrugationsToFitCrossSectionExtent();
        }

        protected override IEnumerable<GeneralPanel> GetGeneralPanelsOn2DIntersection(GeometryConceptIntersection2D intersection)
        {

            // The intersection argument is not consulted. Selection depends only on each panel's
            // plane and on the continuity of its 3D panel.
            return GetDescendantsOfTypeGeneralPanelConnectedToSurface().Where(IncludeGeneralPanelIn2DIntersection);
        }

        protected override GeometryConceptIntersection2D Create2DIntersectionMethod(GeneralPanel panel)
        {
            if (panel?.NodeSurface == null)
            {
                return null;
            }

            // A panel without a NodeSurface, or one that fails the inclusion test, gets no
            // intersection. Included panels get an X-projection intersection placed at XStart.
            return IncludeGeneralPanelIn2DIntersection(panel) ? Create2DIntersectionMethod(EnumProjection.X, XStart.ValueInMeter) : null;
        }

        private bool IncludeGeneralPanelIn2DIntersection(GeneralPanel panel)
        {
            var c = GetContinuity(panel.NodeSurface);
            // A right-wing (forward-abutting) 3D panel has general panels only at Position and
            // XEnd, so its Position panel is used. All other panels are used through their XStart
            // panel. For example, a right wing's XEnd panel is excluded and a centred panel's
            // XStart panel is included.
            return (IsAtAft(panel) && c != ContinuityProperties.RIGHT_WinglBkhd) || (IsAtPos(panel) && c == ContinuityProperties.RIGHT_WinglBkhd);
        }

        // 2D collision functionality
        public override bool IncludePanelIntersectionInProjection(Panel panel, Projection2D projection, out PlaneObject intersectionPlane)
        {
            intersectionPlane = null;
            // The bulkhead's own panels never take part in its projection, and null arguments are
            // excluded as well.
            if (panel == null || projection == null || TransverseBulkheadPanels.Contains(panel))
            {
                return false;
            }

            if (base.IncludePanelIntersectionInProjection(panel, projection, out intersectionPlane))
            {
                return true;
            }

            // Fallback:
            intersectionPlane = new PlaneObject(EnumCoordinate.X, XPositionInMeter);
            return true;
        }

        public override bool IncludeSurfaceConceptIntersectionInProjection(SurfaceConceptBase surfaceConcept, Projection2D projection, out PlaneObject intersectionPlane)
        {
            intersectionPlane = null;
            // Excludes null arguments, the bulkhead's own surfaces, and any surface that
            // IsCombined reports as a part of one of them.
            if (surfaceConcept == null || projection == null ||
                TransverseBulkheads.Contains(surfaceConcept) ||
                TransverseBulkheads.Any(tb =>
                    {
                        List<SurfaceConceptBase> cparts;
                        return tb.IsCombined(out cparts) && cparts.Contains(surfaceConcept);
                    }))
            {
                return false;
            }

            if (base.IncludeSurfaceConceptIntersectionInProjection(surfaceConcept, projection, out intersectionPlane))
            {
                return true;
            }

            // Fallback:
            intersectionPlane = new PlaneObject(EnumCoordinate.X, XPositionInMeter);
            return true;
        }

        private bool IsPanelContinuous(GeneralPanel3DBase panel, out GeneralPanel generalPanelAft, out GeneralPanel generalPanelFwd)
        {
            // A 3D panel needs at least two general panels to be continuous; otherwise both
            // outputs are null. Continuous means one general panel at XStart and one at XEnd.
            if (panel == null || panel.GeneralPanels.Count < 2)
            {
                generalPanelAft = null;
                generalPanelFwd = null;
                return false;
            }

            generalPanelFwd = panel.GeneralPanels.FirstOrDefault(IsAtFwd);
            generalPanelAft = panel.GeneralPanels.FirstOrDefault(IsAtAft);

            return generalPanelFwd != null && generalPanelAft != null;
        }

        private bool IsAtAft(GeneralPanel panel)
        {
            // Matches only general panels located on an X plane whose value in metres lies within
            // Tolerance.Snap1D of XStart. IsAtPos and IsAtFwd apply the same test to Position and
            // XEnd.
            return panel != null && panel.LocationPlane == EnumProjection.X && Math.Abs(panel.LocationPlaneValue.ValueInMeter - XStart.ValueInMeter) < Tolerance.Snap1D;
        }

        private bool IsAtPos(GeneralPanel panel)
        {
            return panel != null && panel.LocationPlane == EnumProjection.X && Math.Abs(panel.LocationPlaneValue.ValueInMeter - Position.ValueInMeter) < Tolerance.Snap1D;
        }

        private bool IsAtFwd(GeneralPanel panel)
        {
            return panel != null && panel.LocationPlane == EnumProjection.X && Math.Abs(panel.LocationPlaneValue.ValueInMeter - XEnd.ValueInMeter) < Tolerance.Snap1D;
        }

        private bool IsPanelAbuttingAft(GeneralPanel3DBase panel, out GeneralPanel generalPanelAft, out GeneralPanel generalPanelFwd)
        {
            // Abutting aft means general panels at XStart and Position. The "fwd" output is the
            // one at Position.
            if (panel == null || panel.GeneralPanels.Count < 2)
            {
                generalPanelAft = null;
                generalPanelFwd = null;
                return false;
            }

            generalPanelFwd = panel.GeneralPanels.FirstOrDefault(IsAtPos);
            generalPanelAft = panel.GeneralPanels.FirstOrDefault(IsAtAft);

            return generalPanelFwd != null && generalPanelAft != null;
        }

        private bool IsPanelAbuttingFwd(GeneralPanel3DBase panel, out GeneralPanel generalPanelAft, out GeneralPanel generalPanelFwd)
        {
            // Abutting forward means general panels at Position and XEnd. The "aft" output is the
            // one at Position.
            if (panel == null || panel.GeneralPanels.Count < 2)
            {
                generalPanelAft = null;
                generalPanelFwd = null;
                return false;
            }

            generalPanelFwd = panel.GeneralPanels.FirstOrDefault(IsAtFwd);
            generalPanelAft = panel.GeneralPanels.FirstOrDefault(IsAtPos);

            return generalPanelFwd != null && generalPanelAft != null;
        }

        public ContinuityProperties GetContinuity(GeneralPanel3DBase panel)
        {
            // The aft-abutting case is tested first, then forward-abutting. Everything else
            // reports TBCentered, including null, panels with fewer than two general panels and
            // continuous panels. For example, general panels at XStart and Position give
            // LEFT_WingBkhd.
            if (IsPanelAbuttingAft(panel, out GeneralPanel generalPanelAft, out GeneralPanel generalPanelFwd))
            {
                Debug.Assert(generalPanelAft != null);
                return ContinuityProperties.LEFT_WingBkhd;
            }

            if (IsPanelAbuttingFwd(panel, out generalPanelAft, out generalPanelFwd))
            {
                Debug.Assert(generalPanelAft != null);
                return ContinuityProperties.RIGHT_WinglBkhd;
            }
            return ContinuityProperties.TBCentered;
        }

        public string GetContinuity(object panel)
        {
            // String form of the result. Null gives "", and any object that is not a
            // GeneralPanel3DBase reaches the typed overload as null and reads "TBCentered".
            if (panel == null)
            {
                return "";
            }
            return GetContinuity(panel as GeneralPanel3DBase).ToString();
        }

        public void SetContinuity(IEnumerable<GeneralPanel3DBase> panels, ContinuityProperties continuity, bool buildGeometry = true)
        {
            if (panels == null)
            {
                return;
            }

            // The sequence is materialized once, because it is enumerated both for the undo name
            // and for the loop. An empty input returns before any undo scope opens.
            GeneralPanel3DBase[] arrayPanels = panels.ToArray();
            if (arrayPanels.Length == 0)
            {
                return;
            }

            string panelNamesForUndo = string.Join(", ", arrayPanels.Select(p => p.ScriptableName));

            // One undo transaction covers all panels, and its name lists every ScriptableName.
            // Each change runs with data flow suspended. When buildGeometry is true, each panel is
            // rebuilt right after its change. Unlike the single-panel overload, this one never
            // calls OnGeometryChanged.
            using (var undoTransaction = BeginGeometryUndoScope(ScriptableName + ".SetContinuity([" + panelNamesForUndo + "], " + continuity.ToString() + ")", "Set continuity"))
            {
                foreach (var panel in arrayPanels)
                {
                    using (new SuspendDataFlowServiceScope())
                    {
                        SetContinuityInternal(panel, continuity);
                    }

                    if (buildGeometry)
                    {
                        panel.BuildGeometry(GeometryAsyncService.Service);
                        panel.ScantlingsPanel.UpdateRelations(true);
                    }
                }

                undoTransaction.Complete();
            }
        }

        public void SetContinuity(GeneralPanel3DBase panel, ContinuityProperties continuity, bool buildGeometry = true)
        {
            if (panel == null)
                return;

            // Unchanged continuity returns before an undo scope is opened, so no empty undo step
            // is recorded.
            if (GetContinuity(panel) == continuity)
            {
                return;
            }

            using (var undoTransaction = BeginGeometryUndoScope(ScriptableName + ".SetContinuity(" + panel.ScriptableName + ", " + continuity.ToString() + ")", "Set continuity"))
            {
                using (new SuspendDataFlowServiceScope())
                {
                    SetContinuityInternal(panel, continuity);

                    // The transaction is completed inside the suspended data-flow scope.
                    // Rebuilding, relation updates and OnGeometryChanged happen afterwards, and
                    // only when buildGeometry is true.
                    undoTransaction.Complete();
                }
            }

            //refresh whole bhd. Except when stringer frequency
            if (!buildGeometry)
                return;
            panel.BuildGeometry(GeometryAsyncService.Service);
            panel.ScantlingsPanel.UpdateRelations(true);
            OnGeometryChanged();
        }

        private void SetContinuityInternal(GeneralPanel3DBase panel, ContinuityProperties continuity)
        {
            if (panel == null)
                return;

            // The equality test is repeated here, so the multi-panel overload skips panels that
            // already have the requested continuity.
            if (GetContinuity(panel) == continuity)
            {
                return;
            }

            using (new SuspendDataFlowServiceScope())
            {
                switch (continuity)
                {
                    case ContinuityProperties.TBCentered:
                        MakePanelContinuous(panel);
                        break;
                    case ContinuityProperties.RIGHT_WinglBkhd:
                        MakePanelAbuttingFwd(panel);
                        break;
                    case ContinuityProperties.LEFT_WingBkhd:
                        MakePanelAbuttingAft(panel);
                        break;
                    default:
                        // A value outside the three known continuities throws instead of being
                        // ignored.
                        throw new ArgumentOutOfRangeException(nameof(continuity), continuity, null);
                }

                // After the general panels move, the scantling panel's start and end expressions
                // are re-evaluated so its numeric extent follows the new planes.
                UpdateScantlingsPanelStartAndEnd(panel);
            }
        }

        private void MakePanelAbuttingAft(GeneralPanel3DBase panel)
        {
            if (panel == null || panel.GeneralPanels.Count < 2)
            {
                return;
            }

            GeneralPanel generalPanelAft, generalPanelFwd;
            // From forward-abutting (Position, XEnd) both general panels move: the aft one to
            // XStart and the forward one to Position. Planes are stored as expressions naming this
            // part's members; with ScriptableName "TB1" the text is "TB1.XStart".
            if (IsPanelAbuttingFwd(panel, out generalPanelAft, out generalPanelFwd))
            {
                SetGeneralPanelToPosition(generalPanelAft, ScriptableName + ".XStart");
                SetGeneralPanelToPosition(generalPanelFwd, ScriptableName + ".Position");
                return;
            }

            // From continuous (XStart, XEnd) only the forward panel moves, to Position. A panel
            // matching none of these states is left unchanged.
            if (IsPanelContinuous(panel, out generalPanelAft, out generalPanelFwd))
            {
                SetGeneralPanelToPosition(generalPanelFwd, ScriptableName + ".Position");
            }
        }

        private void MakePanelAbuttingFwd(GeneralPanel3DBase panel)
        {
            if (panel == null || panel.GeneralPanels.Count < 2)
            {
                return;
            }

            GeneralPanel generalPanelAft, generalPanelFwd;

            // Mirror of MakePanelAbuttingAft. From aft-abutting (XStart, Position), the aft panel
            // moves to Position and the forward one to XEnd.
            if (IsPanelAbuttingAft(panel, out generalPanelAft, out generalPanelFwd))
            {
                SetGeneralPanelToPosition(generalPanelAft, ScriptableName + ".Position");
                SetGeneralPanelToPosition(generalPanelFwd, ScriptableName + ".XEnd");
                return;
            }

            // From continuous, only the aft panel moves, to Position, which leaves the pair at
            // Position and XEnd.
            if (IsPanelContinuous(panel, out generalPanelAft, out generalPanelFwd))
            {
                SetGeneralPanelToPosition(generalPanelAft, ScriptableName + ".Position");
            }
        }

        private void MakePanelContinuous(GeneralPanel3DBase panel)
        {
            if (panel == null || panel.GeneralPanels.Count < 2)
            {
                return;
            }

            GeneralPanel generalPanelAft, generalPanelFwd;
            // From aft-abutting, the panel at Position moves to XEnd. From forward-abutting, the
            // panel at Position moves to XStart. Both paths end with general panels at XStart and
            // XEnd.
            if (IsPanelAbuttingAft(panel, out generalPanelAft, out generalPanelFwd))
            {
                SetGeneralPanelToPosition(generalPanelFwd, ScriptableName + ".XEnd");
                return;
            }

            if (IsPanelAbuttingFwd(panel, out generalPanelAft, out generalPanelFwd))
            {
                SetGeneralPanelToPosition(generalPanelAft, ScriptableName + ".XStart");
            }
        }

        public bool IsTransversBulkheadPanel(object panel)
        {
            var p = panel as Panel;
            // Objects that are not a Panel return false. Membership is checked against a freshly
            // filtered TransverseBulkheadPanels.
            return p != null && TransverseBulkheadPanels.Contains(p);
        }

        private static void UpdateScantlingsPanelStartAndEnd(SurfaceConceptBase panel)
        {
            // Surfaces whose scantling panel is not a Panel are skipped.
            var s = panel.ScantlingsPanel as Panel;
            if (s == null)
                return;
            s.StartXPosition.ReEvaluateExpression();
            s.EndXPosition.ReEvaluateExpression();
        }

        private static void SetGeneralPanelToPosition(GeneralPanel generalPanel, string pos)
        {
            // Overwrites the plane expression; the numeric value follows when the expression is
            // evaluated.
            generalPanel.LocationPlaneValue.Expression = pos;
        }

        #region Copy

        /// <summary>
        /// A hard copy where we make sure to get a copy of TransverseBulkheadPart or CrossSection
        /// </summary>
        /// <param name="part"></param>
        private void CopyFrom(TransverseBulkheadPart part)
        {
            if (part == null) return;
            // A null source is ignored. Transverse-bulkhead properties are copied first. The
            // content is then copied through a fresh CopyMapping, and the same mapping is used to
            // rebuild the analyses on the copied structural objects.
            CopyPropertiesFrom(part);

            CopyMapping mappings = new CopyMapping();

            CopyFrom(part, mappings);

            CopyAnalysisPositionsFrom(part, mappings);
        }

        /// <summary>
        /// A simple soft copy, which only works in a few cases
        /// In case where CrossSection has been swapped out with TransverseBulkheadPart this will not work
        /// </summary>
        /// <param name="part"></param>
        public override void CopyFrom(CrossSectionPart part)

        {
            // Copies only the base cross-section properties, so the source's TbOrigin and
            // BulkheadType are not taken over. The mapping built here feeds
            // CopyAnalysisPositionsFrom.
            base.CopyPropertiesFrom(part);

            CopyMapping mappings = new CopyMapping();

            CopyFrom(part, mappings);

            CopyAnalysisPositionsFrom(part, mappings);
        }

		private void CopyPropertiesFrom(TransverseBulkheadPart part)
		{
			base.CopyPropertiesFrom(part);
			// Adds the two bulkhead-specific values on top of the base property copy.
			TbOrigin = part.TbOrigin;
			BulkheadType = part.BulkheadType;
		}


		/// <summary>
		/// MUST MIRROR DesignerCrossSection method
		/// </summary>
		private void CopyAnalysisPositionsFrom(StructuralPartModel originalPart, ICopyMappings mapping)
        {
            //doesnt copy analysis from LongitudinalStructure, need to have complete copy of TransverseBulkheadPart

            foreach (var so in originalPart.StructuralObjects)
            {
                // Every structural object that has a copy gets its analyses replaced by a single
                // new TransverseBulkheadAnalyses. Objects without a copy, or whose copy has no
                // analyses collection, are skipped.
                StructuralObject soCopy = mapping.GetCopy<StructuralObject>(so);
                if (soCopy?.Analyses != null)
                {
                    soCopy.Analyses.Clear();
                    soCopy.Analyses.Add(new TransverseBulkheadAnalyses());
                    if (soCopy.Analyses.Count > 0)
                    {
                        var tbo = soCopy.Analyses[0] as TransverseBulkheadAnalyses;
                        if (tbo != null)
                        {
                            // The name and position come from this part's PositionExpression,
                            // meaning the target's position and not the source's. For example, a
                            // target at expression "X" produces "TB_X".
                            tbo.PositionString = PositionExpression;
                            tbo.Name = "TB_" + PositionExpression;
                        }
                    }
                }
            }
        }

        #endregion Copy


        /// <summary>
        /// Diktat für wingbkdh fra SurfaceUdynEditor.
        /// </summary>
        /// <returns></returns>
        public override bool DoCreateStiffenerTopology(Panel panel)
        {

            // True when the panel carries any GeneralPanel3DBase surface concept.
            var gp3D = panel.GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>().ToList();
            return gp3D.Any();
        }

        public override bool CanCreateStiffenerSpansAutomatically(IPanel panel)
        {
            // Automatic span creation is allowed only on this bulkhead's own panels.
            return TransverseBulkheadPanels.Contains(panel);
        }

        public override List<Stiffener> GetStiffenersForSpanCreation(IPanel panel)
        {
            // A panel that is not a Panel yields an empty list rather than null.
            return (panel as Panel)?.GetAllValidStiffeners() ?? new List<Stiffener>();
        }

        public override List<Stiffener> GetStiffenersForSpanCreation(IEnumerable<Stiffener> stiffeners)
        {
            // Every supplied stiffener is passed through without filtering.
            return stiffeners.ToList();
        }

        public override IEnumerable<Panel> GetFeasiblePanelsForPath(GeneralUVPath path)
        {
            // The path is not inspected; every bulkhead panel is offered.
            return TransverseBulkheadPanels;
        }

        public override IEnumerable<Panel> GetFeasiblePanelsForUVSpace(TransformFunctionUv3D transformation,
                                                                       IEnumerable<Panel> availablePanels = null)
        {
            // YZ transforms and 2D projections onto an X plane map onto the bulkhead panels. All
            // other transforms are handed to the base implementation.
            if (!(transformation is TransformFunctionYZ) &&
                !(transformation is TransferFunctionProjection2D tf && tf.Projection.Projection.ToEnumCoordinate() == EnumCoordinate.X))
            {
                return base.GetFeasiblePanelsForUVSpace(transformation);
            }
            return TransverseBulkheadPanels;
        }

        #region ITransverseBulkheadPart implementation
        public void SetDefault()
        {
            //Don't show stiffener spans by default
            TrvPlateStiffener2DIntersect.ShowSpans = false;
        }
        #endregion

        #region Prats Specific methods



        public bool IsSingleSidedBulkCarrier
        {
            get
            {
                LogService.ErrorMessage("Not Implemented", "TransverseBulkheadPart.IsBilgePlatingWithoutLongStiffening()", false);
                return false;
            }
        }

        public void GetLowerTurnOfBilgeCoords(bool isPortSide, out double y, out double z)
        {
            y = 0;
            z = 0;

            LogService.ErrorMessage("Not Implemented", "TransverseBulkheadPart.GetLowerTurnOfBilgeCoords(bool isPortSide, out double y, out double z)", false);
        }
        #endregion

        /// <summary>
        /// Delete all calc results, but keep intmediate analysis results
        /// </summary>
        public override void ClearCalcResults()
        {
            // Just to make sure we have no weird dependenceis to old analysis, somewhat brutal

            if (CrossSectionStructuralObject != null)
            {
                // Analysis jobs are cleared before any analysis result is touched. Nothing at all
                // is cleared when there is no cross-section structural object.
                CrossSectionStructuralObject.AnalysesJob.Clear(true);

                foreach (TransverseBulkheadAnalyses trvbhdAnalyses in CrossSectionStructuralObject.Analyses.OfType<TransverseBulkheadAnalyses>())
                {
                    // ClearResults runs once for each bulkhead analysis found. Each analysis then
                    // drops its calculation and its capacity model.
                    ClearResults();
                    trvbhdAnalyses.ClearCalculation(true);
                    trvbhdAnalyses.CapacityModel = null;
                }

                //Clear any results stored with filePath
                if (ResultStoragePath != null)
                {
                    // Results registered under the stored path are unregistered, and the path is
                    // reset to an empty string.
                    ResultsStorageService.Instance.Unregister(ResultStoragePath);
                    ResultStoragePath = "";
                }
            }
        }



        public override bool IsSectionScantlingsCrossSection(out ICrossSectionPart cs)
        {
            // This part never reports itself as a section-scantlings cross section, and the output
            // is always null.
            cs = null;
            return false;
        }

        public override void SetDefaultLongitudinalStiffenerConnectionsAndSpans(IPanel iPanel)
        {
        }


        #region ITransverseBulkheadLogic
        /// <summary>
        /// TransverseBulkheadPart.IsFullyImplemented is specific for TransverseBulkheadPart class and only will be true when main code of this class is known to be finished.
        /// </summary>
        [XmlIgnore]
        public static bool IsFullyImplemented
        {
            get
            {
                // Cannot be check in as true without major discussions as this flag causes several hundrers of calc-unit tests to be switched on.

                return false;
            }
        }

        #region IPcStructurePart

        [XmlIgnore]
        public bool IsIteration { get; set; }

        public IterateSingleMember IterateSingleMember { get; set; }

        public string ResultStoragePath { get; set; }

        [XmlIgnore]
        public double WeightTotal { get; set; }

        [XmlIgnore]
        public GALDALOR.Nauticus.Hull.Model.Ship HullModelShip
        {
            get => _hullModelShip;
            set => _hullModelShip = value;
        }
        [XmlIgnore]
        public GALDALOR.Nauticus.Hull.CsisModel.CsisShip CSISShip => HullModelShip?.CsisShip;
        [XmlIgnore]
        public bool IsTranverseBulkHead => true;

        [XmlIgnore]
        public ProfileLibrary ProfileLibrary { get; private set; }
        public void SetupRulesAnalysis()
        {
            // Caches are cleared before the capacity models are built. The profile library is
            // loaded from files last.
            ClearCalculationCache();
            CapacityModelHelper.CreateEppsAndCapacityModels(this);
            ProfileLibrary = GALDALOR.Nauticus.Hull.ProfileLibrary.Library.CreateLibraryFromFiles(null, true);
        }

        private void ClearCalculationCache()
        {
            // Resets every cached geometric answer. The tier list itself is left alone, but
            // clearing _isSuperstructureCalculated makes the next CalculateSuperstructure rebuild
            // it.
            _numberOfContinuousDecks = null;
            _hasSuperstructureMembers = null;
            _isHullExtendedAboveFreeboardDeck = null;

            _isSuperstructureCalculated = false;
            _deckCornerCalculated = false;
            _deckCornerY = 0;
            _deckCornerZ = 0;
        }

        [XmlIgnore]
        public int NumberOfContinuousDecks
        {
            get
            {
                if (_numberOfContinuousDecks != null)
                {
                    return (int)_numberOfContinuousDecks;
                }

                // Candidate deck segments have level-2 code 0, a scantling panel with
                // BendingEfficiency of at least 1, and one of the five deck-like function types
                // listed.
                var segs = AllSegments.Where(s => s.FunctionTypeLevel2.Value == 0 && s.ParentPanel3D.ScantlingsPanel.BendingEfficiency >= 1
                                                                            && (s.FunctionType.Value == EnumSurfaceFunctionType.UpperDeck
                                                                                || s.FunctionType.Value == EnumSurfaceFunctionType.SecondDeckUpperDeck
                                                                                || s.FunctionType.Value == EnumSurfaceFunctionType.WeatherDeckBoundary
                                                                                || s.FunctionType.Value == EnumSurfaceFunctionType.WEATHERDECK
                                                                                || s.FunctionType.Value == EnumSurfaceFunctionType.Strength)).ToList();
                var chainedSegments = new List<List<UVSegment>>();
                // The longest connected chain is pulled out of the pool repeatedly until the pool
                // is empty. Each chain counts as one candidate deck.
                while (segs.Count > 0)
                {
                    var chainedSegs = new List<UVSegment>();
                    GetLongestChainOfSegments(segs, chainedSegs);
                    foreach (var seg in chainedSegs)
                    {
                        segs.Remove(seg);
                    }
                    chainedSegments.Add(chainedSegs);
                }

                for (int i = 0; i < chainedSegments.Count; i++)
                {
                    var chain = chainedSegments[i];
                    // Only the first and last segments of a chain are used for its extent. Length
                    // is the span of their UV X ends, and the breadth is taken at their lowest UV
                    // Y.
                    UVSegment s1 = chain[0];
                    UVSegment s2 = chain[chain.Count - 1];

                    double xs1 = s1.StartNode.Value.X;
                    double ys1 = s1.StartNode.Value.Y;
                    double xe1 = s1.EndNode.Value.X;
                    double ye1 = s1.EndNode.Value.Y;

                    double xs2 = s2.StartNode.Value.X;
                    double ys2 = s2.StartNode.Value.Y;
                    double xe2 = s2.EndNode.Value.X;
                    double ye2 = s2.EndNode.Value.Y;

                    var xmin = Math.Min(Math.Min(xs1, xe1), Math.Min(xs2, xe2));
                    var xmax = Math.Max(Math.Max(xs1, xe1), Math.Max(xs2, xe2));
                    var ymin = Math.Min(Math.Min(ys1, ye1), Math.Min(ys2, ye2));

                    var length = xmax - xmin;
                    // A symmetric model holds one side only, so the measured length is doubled
                    // before it is compared with the full breadth.
                    if (IsSymmetric)
                    {
                        length *= 2.0;
                    }

                    var breadth = GetBreadthAt(ymin);

                    // Chains covering less than 95% of the breadth are dropped. For example, a
                    // symmetric chain over X 0 to 15 gives length 30, and 30 / 32 = 0.94 against
                    // breadth 32, so it is dropped; X 0 to 16 gives 32 / 32 = 1 and is kept.
                    // Near-zero values are dropped before the division.
                    if (length < 0.0000000001 || breadth < 0.0000000001 || length / breadth < 0.95)
                    {
                        // Removing by index and stepping i back keeps the loop on the element that
                        // slid into this slot.
                        chainedSegments.RemoveAt(i);
                        i--;
                    }
                }

                // The count of surviving chains is cached until ClearCalculationCache.
                _numberOfContinuousDecks = chainedSegments.Count;
                return (int)_numberOfContinuousDecks;
            }
        }

        private void GetLongestChainOfSegments(List<UVSegment> segments, List<UVSegment> chain)
        {
            // A null or empty input, or a null output list, leaves chain unchanged.
            if (segments == null || segments.Count <= 0 || chain == null)
            {
                return;
            }

            // Works on a copy, so the caller's list is not modified. The caller removes the
            // returned chain's segments itself.
            var tempIndSegments = new List<UVSegment>();
            tempIndSegments.AddRange(segments);

            var chainLength = 0.0;
            var longestChain = new List<UVSegment>();
            int j = 0;
            // Each pass seeds a new chain with the first unconsumed segment. j counts outer passes
            // and inner steps together, and caps the work at 10000.
            while (tempIndSegments.Count > 0 && j < 10000)
            {
                j += 1;
                var currentChain = new List<UVSegment>();
                currentChain.Add(tempIndSegments[0]);
                tempIndSegments.RemoveAt(0);
                double currLength = currentChain[0].Length();
                UVSegment currSegment = currentChain[0];
                // Pass i = 0 walks from the seed's start node and prepends segments. Pass i = 1
                // walks from its end node and appends them.
                for (int i = 0; i < 2; i++)
                {
                    UVNode currNode = null;
                    if (i == 0)
                    {
                        currNode = (UVNode)currSegment.StartNode;
                    }
                    else
                    {
                        currNode = (UVNode)currSegment.EndNode;
                    }

                    var nextSegment = currentChain[0];
                    while (nextSegment != null)
                    {
                        j += 1;
                        nextSegment = GetNextSegment(nextSegment, ref currNode, tempIndSegments);
                        if (nextSegment != null)
                        {
                            // Meeting a segment already in the chain ends the walk, which stops
                            // closed loops from cycling.
                            if (currentChain.Contains(nextSegment))
                            {
                                nextSegment = null;
                            }
                            else
                            {
                                if (i == 0)
                                {
                                    currentChain.Insert(0, nextSegment);
                                }
                                else
                                {
                                    currentChain.Add(nextSegment);
                                }
                                currLength += nextSegment.Length();
                                // Used segments leave the working copy, so they cannot seed or
                                // join a later chain.
                                tempIndSegments.Remove(nextSegment);
                            }
                        }
                    }
                }

                // The strict comparison keeps the first chain found among chains of equal summed
                // length.
                if (currLength > chainLength)
                {
                    longestChain.Clear();
                    longestChain.AddRange(currentChain);
                    chainLength = currLength;
                }
            }

            chain.AddRange(longestChain);
        }

        private static UVSegment GetNextSegment(UVSegment segment, ref UVNode node, List<UVSegment> segments)
        {
            // Returns the first other segment in the list that has an end at node, and moves node
            // to that segment's far end so the next call continues from there. Returns null when
            // nothing connects.
            UVSegment nextSegment = null;
            for (int i = 0; i < segments.Count && nextSegment == null; i++)
            {
                var seg = segments[i];
                if (seg == segment)
                {
                    continue;
                }

                if (seg.StartNode.Value == node)
                {
                    nextSegment = seg;
                    node = (UVNode)seg.EndNode;
                }
                else if (seg.EndNode.Value == node)
                {
                    nextSegment = seg;
                    node = (UVNode)seg.StartNode;
                }
            }

            return nextSegment;
        }

        [XmlIgnore]
        public bool HasSuperstructureMembers
        {
            get
            {
                if (_hasSuperstructureMembers != null)
                {
                    return (bool)_hasSuperstructureMembers;
                }

                // The deck corner is computed first because the side-segment test compares against
                // it. The result is cached at the first qualifying segment or after a full scan.
                GetDeckCorner(out var dcY, out var dcZ);
                foreach (var segment in AllSegments)
                {
                    if (isSegmentSuperstructureMember(segment, dcY, dcZ))
                    {
                        _hasSuperstructureMembers = true;
                        return (bool)_hasSuperstructureMembers;
                    }
                }

                _hasSuperstructureMembers = false;
                return (bool)_hasSuperstructureMembers;
            }
        }

        // -------------------------------------------------------------------
        private bool isSegmentSuperstructureMember(UVSegment seg, double y_dc, double z_dc)
        {
            var eps = 0.0001;
            UVNode ena;
            // Segments coded as superstructure or deckhouse qualify without any geometric test.
            if (PcUtils.IsSuperstructureOrDeckhouse((MEnumLevel1)seg.FunctionType.Value.ToMEnum(), (MEnumLevel2)seg.FunctionTypeLevel2.Value.ToMEnum()))
            {
                return true;
            }
            if (PcUtils.IsSide((MEnumLevel1)seg.FunctionType.Value.ToMEnum(), (MEnumLevel2)seg.FunctionTypeLevel2.Value.ToMEnum()))
            {
                // Side segments count only when at least one continuous deck exists. dz is the
                // segment's top minus the higher of the deck corner (converted back to metres) and
                // Dll.
                if (NumberOfContinuousDecks > 0)
                {
                    var dz = Math.Max(seg.StartNode.Value.Y, seg.EndNode.Value.Y) - Math.Max(
                        z_dc / 1000.0,
                        HullModelShip.MainDimensions.Dll);
                    if (dz > eps)
                    {
                        // A side segment rising less than 0.5 above that level is excluded when
                        // its lower node sits on the deck corner and its upper node belongs to no
                        // other segment. For example, with a reference of 20.0, a free stub from
                        // 20.0 to 20.3 is rejected, while a segment reaching 22.0 qualifies.
                        if (dz < 0.5)
                        {
                            // Checking if this is a SuperstructureMember
                            UVNode ne = (UVNode)seg.StartNode;
                            ena = (UVNode)seg.EndNode;
                            // Swaps so that ne is the upper node and ena the lower one. The deck
                            // corner's y is compared with UV X and its z with UV Y.
                            if (ne.Y + eps < ena.Y)
                            {
                                // Setting ne to be the highest node for this segment
                                ne = (UVNode)seg.EndNode;
                                ena = (UVNode)seg.StartNode;
                            }

                            if (Math.Abs(y_dc / 1000.0 - ena.X) < eps &&
                                Math.Abs(z_dc / 1000.0 - ena.Y) < eps &&
                                ne.GetSegmentsAtNode().Count == 1)
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        // -------------------------------------------------------------------

        [XmlIgnore]
        public bool IsHullExtendedAboveFreeboardDeck
        {
            get
            {
                if (_isHullExtendedAboveFreeboardDeck != null)
                {
                    return (bool)_isHullExtendedAboveFreeboardDeck;
                }

                // A positive tier override settles the answer as true. Otherwise the answer needs
                // a ship with a positive Dll and comes from the superstructure calculation;
                // without such a ship it is false. Each outcome is cached.
                if (IsTierNumberOverridden && TierNumberOverridden > 0)
                {
                    _isHullExtendedAboveFreeboardDeck = true;
                }
                else
                {
                    if (RuleCalculatorSettings != null)
                    {
                        LogService.ErrorMessage("Not Implemented", "TransverseBulkheadPart.IsHullExtendedAboveFreeboardDeck with RuleCalculatorSettings", false);
                    }

                    var ship = HullModelShip;
                    if (ship != null && ship.MainDimensions.Dll > 0.0)
                    {
                        CalculateSuperstructure();
                        _isHullExtendedAboveFreeboardDeck = _hasSuperstruture;
                    }
                    else
                    {
                        _isHullExtendedAboveFreeboardDeck = false;
                    }
                }

                return (bool)_isHullExtendedAboveFreeboardDeck;
            }
        }

        /// <summary>
        /// Defines if the FrameSpacingConstraint should be relaxed and all frames calculated as secondary structures.
        /// </summary>
        [XmlIgnore]
        public bool IsS11A
        {
            get => false;
            set { }
        }
        [XmlIgnore]
        public IPcResultsContainer ResultsContainer => new TrvBhdPcResultsContainer();

        /// <summary>
        /// Identify if we are calculating from the NeoKore client or not
        /// </summary>
        [XmlIgnore]
        public bool IsFromNEO => true;

        /// <summary>
        /// Did we get here from Console or NEOKore client
        /// </summary>
        [XmlIgnore]
        public bool IsRunningFromRuleCalculator { get; private set; }

        public IPcRuleCalculatorSettings InitializeRuleCalculatorSettings()
        {
            LogService.ErrorMessage("Not Implemented", "TransverseBulkheadPart.InitializeRuleCalculatorSettings()", false);
            return RuleCalculatorSettings;
        }
        [XmlIgnore]
        public IPcRuleCalculatorSettings RuleCalculatorSettings { get; private set; }

        [XmlIgnore]
        public bool IsSymmetric => !IsMirrored;

        public void ClearResults()
        {
            foreach (var plate in PcPlates)
            {
                // Null entries in the plate and stiffener lists are skipped.
                plate?.ClearResults();
            }
            foreach (var stiffener in PcStiffeners)
            {
                stiffener?.ClearResults();
            }
        }

        [XmlIgnore]
        public List<IPcPanel> PcPanels { get; set; } = new List<IPcPanel>();
        [XmlIgnore]
        public List<IPcPlate> PcPlates { get; set; } = new List<IPcPlate>();
        [XmlIgnore]
        public List<IPcStiffener> PcStiffeners { get; set; } = new List<IPcStiffener>();

        public double GetCargoHoldBreadthAtz(double iz)
        {
            // Intersects every level-2-zero segment with the horizontal line at iz and collects
            // the distinct Y values of the hits.
            var segments = AllSegments.Where(s => s.FunctionTypeLevel2.Value == 0);
            var innerStartEnd = new List<double>();

            foreach (var segment in segments)
            {
                var pos = segment.IntersectAxis(iz, EnumCoordinate.Z);
                if (pos != null)
                {
                    if (!innerStartEnd.Contains(pos.Value.Y))
                    {
                        innerStartEnd.Add(pos.Value.Y);
                    }
                }
            }

            var innerBreadth = 0.0;
            if (innerStartEnd.Count > 1)
            {
                // The two hits nearest the centreline are used. For a symmetric model whose
                // nearest hit is off the centreline, that hit is doubled; otherwise the two hits
                // are subtracted. For example, Y {0, 12.5, 20} gives |0 - 12.5| = 12.5 and
                // therefore 12500, while symmetric {12.5, 20} gives 25000.
                var startEnd = innerStartEnd.OrderBy(d => Math.Abs(d)).Take(2);
                var first = startEnd.First();
                // if first is not zero and IsSymetric,  breadth should be multiplied by two
                if (Math.Abs(first) > 0.01 && IsSymmetric)
                {
                    innerBreadth = first * 2.0;
                }
                else
                {
                    innerBreadth = Math.Abs(first - startEnd.Last());
                }
            }
            else if (innerStartEnd.Count == 1 && IsSymmetric)
            {
                innerBreadth = innerStartEnd[0] * 2.0;
            }

            return innerBreadth * 1000.0;
        }

        public void GetDeckCorner(out double y, out double z)
        {
            // Computed once and cached. A corner found in the section is scaled to millimetres.
            // Otherwise MainDimensions.B / 2 and D are used, scaled the same way, and a warning is
            // logged.
            if (!_deckCornerCalculated)
            {
                _deckCornerY = 0;
                _deckCornerZ = 0;
                if (GetCrossSectionDeckCorner(_hullModelShip.MainDimensions.D, _hullModelShip.MainDimensions.B,
                    ref _deckCornerY, ref _deckCornerZ, out var warningStr))
                {
                    _deckCornerY *= 1000;
                    _deckCornerZ *= 1000;
                }
                else
                {
                    // did not find the deck corner, setting the intersection between deck and shell;
                    _deckCornerY = _hullModelShip.MainDimensions.B / 2 * 1000;
                    _deckCornerZ = _hullModelShip.MainDimensions.D * 1000;
                    LogService.WarningMessage("Calculations", warningStr, true, false, null, null);
                }
                _deckCornerCalculated = true;
            }
            y = _deckCornerY;
            z = _deckCornerZ;
        }

        public bool GetCrossSectionDeckCorner(double D, double B, ref double y, ref double z, out string warningString)
        {
            //this method should do the same as PZArrangementConstructorModifier.GetCrossSectionDeckCorner
            y = 0;
            z = 0;

            // Side candidates are sheer segments that are straight or whose minimum radius exceeds
            // 4000. Sharper sheer segments are skipped and only recorded for the warning text.
            var sideSegs = new List<UVSegment>();
            var allSideSegs = new List<UVSegment>();
            GetCrossSectionSegments(EnumSurfaceFunctionType.SHEER, EnumSurfaceFunctionTypeLevel2.WayNot,
                allSideSegs);
            var largeCurvedRadiusExists = false;
            foreach (var seg in allSideSegs)
            {
                var isStraight = seg.IsStraight.Value;
                if (isStraight || seg.GetMinRadiusInMeter() > 4000.0)
                {
                    sideSegs.Add(seg);
                }
                else
                {
                    largeCurvedRadiusExists = true;
                }
            }

            // With no usable sheer segments, all SIDE and SUPER_SIDE segments are taken instead.
            if (sideSegs.Count == 0)
            {
                //No segments on Side. For Dry bulk and Tankers there should always be some segments on Side. For MELVENIX_Offshore, there may not be Side segments.

                //This will give the area from Baseline to Strength deck. Use those
                var shellSegs = new List<UVSegment>();
                GetCrossSectionSegments(EnumSurfaceFunctionType.SIDE, EnumSurfaceFunctionTypeLevel2.WayNot,
                    shellSegs);
                GetCrossSectionSegments(EnumSurfaceFunctionType.SUPER_SIDE,
                    EnumSurfaceFunctionTypeLevel2.WayNot, shellSegs);

                foreach (var seg in shellSegs)
                {
                    sideSegs.Add(seg);
                }
            }

            // With no side segments at all, B / 2 and D are returned directly and the method
            // reports false. The warning mentions the curvature limit when a sharper sheer segment
            // was seen.
            if (sideSegs.Count <= 0)
            {
                y = B / 2;
                z = D;
                warningString = "Did not find deck corner in cross section. No side segments (position: sheer, side or superstructure side) were found. Using B/2 and D in main dimensions as deck corner instead.";
                if (largeCurvedRadiusExists)
                {
                    warningString = "Did not find deck corner in cross section. The sheer segment(s) found have radius below 4000. The calculation routine for deck corner does not cover this case. Using B/2 and D in main dimensions as deck corner instead.";
                }
                return false;
            }

            // Deck types are tried in this order, and the first one that yields an intersection
            // wins because of the break below.
            var deckTypes = new List<EnumSurfaceFunctionType>();
            deckTypes.Add(EnumSurfaceFunctionType.Strength);
            deckTypes.Add(EnumSurfaceFunctionType.WEATHERDECK);
            deckTypes.Add(EnumSurfaceFunctionType.FCLE_DECK);

            var foundDeckSegs = 0;

            foreach (var deckType in deckTypes)
            {
                var deckSegs = new List<UVSegment>();
                GetCrossSectionSegments(deckType, EnumSurfaceFunctionTypeLevel2.WayNot, deckSegs);

                if (deckSegs.Count > 0)
                {
                    foundDeckSegs += deckSegs.Count;
                    UVSegment deckSeg = null;
                    var highestDeckNode = new UVNode();
                    highestDeckNode.X = 0.0;
                    highestDeckNode.Y = 0.0;

                    // get the highest node on a deck, ignoring deck corner radius
                    // could also start with half the required breadth...
                    foreach (var seg in deckSegs)
                    {
                        var x = seg.StartNode.Value.X;
                        var temp = (UVNode)(x > seg.EndNode.Value.X ? seg.StartNode : seg.EndNode);
                        if (temp.X > highestDeckNode.X)
                        {
                            highestDeckNode = temp;
                            deckSeg = seg;
                        }
                    }

                    if (deckSeg != null)
                    {
                        UVSegment sideSeg = null;
                        var minDistance = double.PositiveInfinity;

                        // find the closest side segment to the top of the deck
                        foreach (var seg in sideSegs)
                        {
                            // check the distance from all panels to the centerline

                            var segTrimmed = seg.ParentPanel.Curve.CreateCopy();
                            segTrimmed.Trim(seg.StartNode.Value.CurvePoint, seg.EndNode.Value.CurvePoint,
                                false);

                            var distance = segTrimmed.GetDistanceToPoint(highestDeckNode.CurvePoint.Point3D);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                sideSeg = seg;
                            }
                        }


                        var deckPreviousPoint = deckSeg.StartNode.Value.CurvePoint.Point3D;
                        var deckNextPoint = deckSeg.EndNode.Value.CurvePoint.Point3D;

                        var sidePreviousPoint = sideSeg.StartNode.Value.CurvePoint.Point3D;
                        var sideNextPoint = sideSeg.EndNode.Value.CurvePoint.Point3D;

                        // All four end points are moved onto the plane x = Position, so the two
                        // lines are intersected within the bulkhead plane.
                        deckPreviousPoint = new Point3D(Position.ValueInMeter, deckPreviousPoint.Y, deckPreviousPoint.Z);
                        deckNextPoint = new Point3D(Position.ValueInMeter, deckNextPoint.Y, deckNextPoint.Z);

                        sidePreviousPoint = new Point3D(Position.ValueInMeter, sidePreviousPoint.Y, sidePreviousPoint.Z);
                        sideNextPoint = new Point3D(Position.ValueInMeter, sideNextPoint.Y, sideNextPoint.Z);

                        Point3D intersection = new Point3D();
                        // Deck and side are extended as infinite lines through their end points
                        // and intersected with tolerance 0.01. This gives the sharp corner even
                        // when the section has a rounded gunwale between them.
                        if (GALDALOR.Commons.SurfaceGeometry.Poly3D.IntersectTwoInfiniteLines(deckPreviousPoint,
                            deckNextPoint,
                            sidePreviousPoint, sideNextPoint, 0.01, out intersection))
                        {
                            y = intersection.Y;
                            z = intersection.Z;
                            break;
                        }
                    }
                }
            }

            // A corner counts as found only when z ended up positive. Otherwise B / 2 and D are
            // used, and the warning says whether any deck segments were seen.
            var deckCornerExist = z > 0;
            warningString = "";
            if (!deckCornerExist)
            {
                //did not find the deck corner, setting the intersection between deck and shell;
                y = B / 2;
                z = D;
                if (foundDeckSegs == 0)
                {
                    warningString =
                        "Did not find deck corner in cross section. No deck segments (position: strength deck, weather deck or forcastle deck) were found.";
                }
                else
                {
                    warningString = "Did not find deck corner in cross section.";
                }
                warningString += " Using B/2 and D in main dimensions as deck corner instead.";
            }

            Console.WriteLine("Calculated intersection between deck and side: y = " + y.ToString() + ", z = " + z.ToString());

            return deckCornerExist;
        }


        /// <summary>
        /// Only the first general panel of each 3D panel is scanned. Matches are appended to the
        /// caller's list, and the method always returns true.
        /// </summary>
        private bool GetCrossSectionSegments(EnumSurfaceFunctionType level1,
                                             EnumSurfaceFunctionTypeLevel2 level2,
                                             List<UVSegment> segments)
        {
            foreach (GeneralPanel3DBase panel in GeneralPanel3Ds)
            {
                foreach (UVSegment segment in panel.GeneralPanels[0].UVSegments)
                {
                    if (segment.FunctionType.Value == level1 &&
                        segment.FunctionTypeLevel2.Value == level2)
                    {
                        segments.Add(segment);
                    }
                }
            }

            return true;
        }

        public double GetInnerBottomHeight(double y)  //takes y in mm, returns z in mm
        {
            // Input y is in millimetres. A symmetric model folds negative y onto the modelled
            // side.
            if (IsSymmetric)
            {
                y = Math.Abs(y);
            }

            var segments = InnerSegments.Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.Inner && s.FunctionTypeLevel2.Value == EnumSurfaceFunctionTypeLevel2.WayNot);
            var tempList = new List<Point3D>();

            foreach (var segment in segments)
            {
                // Intersects Inner/WayNot segments with the vertical line at y and returns the
                // highest hit in millimetres. With no hit it returns 0.
                var pos = segment.IntersectAxis(y / 1000, EnumCoordinate.Y);
                if (pos != null && !tempList.Contains(pos.Value))
                {
                    tempList.Add(pos.Value);
                }
            }

            return tempList.Count > 0 ? tempList.Max(p => p.Z) * 1000.0 : 0.0;
        }

        public double GetInnerBottomHeightCL()
        {
            return GetInnerBottomHeight(0);
        }

        public double GetSuperstructureTierHeight(int tierLevelNo)
        {
            // Tier numbers are 1-based. The method returns -1 for numbers out of range and before
            // CalculateSuperstructure has filled the list. For example, with levels [15000,
            // 18000], tier 2 gives 18000 and tier 3 gives -1.
            if (_superstructureTierLevel != null && _superstructureTierLevel.Count >= tierLevelNo && tierLevelNo > 0)
            {
                return _superstructureTierLevel[tierLevelNo - 1];
            }

            return -1;
        }

        public double GetZwHeight(int tierLevelNo)
        {
            double zdown;
            double zup;
            // The lower bound is the previous tier level, or the deck-corner z for tier 1 and
            // below. The upper bound is this tier's level, or the deck-corner z for tier 0. For
            // example, tier 1 averages the deck-corner z and the first tier level, while tier 0
            // returns the deck-corner z.
            if (tierLevelNo > 1)
            {
                zdown = GetSuperstructureTierHeight(tierLevelNo - 1);
            }
            else
            {
                GetDeckCorner(out _, out zdown);
            }

            if (tierLevelNo > 0)
            {
                zup = GetSuperstructureTierHeight(tierLevelNo);
            }
            else
            {
                GetDeckCorner(out _, out zup);
            }
            return (zdown + zup) / 2;
        }

        public int SuperstructureTier(double z)
        {
            // An override wins outright. Otherwise z is compared in millimetres against Dll * 1000
            // and the tier levels.
            if (IsTierNumberOverridden)
            {
                return TierNumberOverridden;
            }
            else
            {
                CalculateSuperstructure();
                var ship = HullModelShip;

                if (_hasSuperstruture && z > ship.MainDimensions.Dll * 1000.0 + MConst.TOLERANCE)
                {
                    // Counts the tier levels below z, starting from 1. For example, levels [15000,
                    // 18000] and z = 16500 give tier 2. Points at or below Dll, or any point when
                    // no superstructure exists, give 0.
                    int tierNr = 1;
                    foreach (var height in _superstructureTierLevel)
                    {
                        if (z > height)
                        {
                            tierNr++;
                        }
                    }

                    return tierNr;
                }

                return 0;
            }
        }
        #endregion


        public double Zn
        {
            get { LogService.ErrorMessage("Not Implemented", "Zn", false); return 0; }
        }

        public double Iy
        {
            get { LogService.ErrorMessage("Not Implemented", "Iy", false); return 0; }
        }
        public double Iz
        {
            get { LogService.ErrorMessage("Not Implemented", "Iz", false); return 0; }
        }

        public void ClearCapacityModels()
        {
            // Empties the three capacity lists and resets the rect-panel and stiffener-span
            // counters kept on TrvBhdPcObject.
            PcPanels.Clear();
            PcPlates.Clear();
            PcStiffeners.Clear();
            TrvBhdPcObject.RectPanelCount = 0;
            TrvBhdPcObject.StiffenerSpanCount = 0;
        }

        public void CreateCapacityHelperLists()
        {
            // Flattens the lists after all panels have been added. Only TrvBhdPcPanel panels
            // contribute stiffeners, while plates come from every panel.
            PcPlates = PcPanels.SelectMany(p => p.PcPlates).ToList();
            PcStiffeners = PcPanels.OfType<TrvBhdPcPanel>().SelectMany(p => p.PcStiffeners).ToList();
        }

        public TrvBhdPcPanel AddPanelToCapacityModels(Panel panel)
        {
            var newPcPanel = new TrvBhdPcPanel() { Name = panel.Name };
            newPcPanel.PcStructurePart = this;
            newPcPanel.Panel = panel;
            // The script id is derived from the panel name plus "_panel_", and is given the
            // TrvBhdPcObject panels already in the list.
            newPcPanel.ScriptId = TrvBhdPcObject.CreateScriptId(panel.Name + "_panel_",
                                      PcPanels.Where(p => p is TrvBhdPcObject).Select(p => p as TrvBhdPcObject).ToList());
            PcPanels.Add(newPcPanel);
            return newPcPanel;
        }

        public bool IsInCargoRegion(double xPos)
        {

            var model = CompAndLoads.CurrentInstance();

            if (model != null)
            {
                // The range starts inverted, so when no compartment qualifies, no xPos can satisfy
                // both bounds and the result is false.
                double minXpos = 9.999e+100;
                double maxXpos = -9.999e+100;
                foreach (DataRow row in model.CsisShip.CompAndLoads.DataSet.CCompartmentTable.Select())
                {
                    CompAndLoadsDS.CCompartment comp = (CompAndLoadsDS.CCompartment)row;
                    var area = CompartmentsDSF.GetCSISCompartmentVesselArea(comp);
                    // Only compartments with vessel-area code 1 and CSR type 3, 2 or 12 widen the
                    // x range through their bounding boxes.
                    if (area == 1)
                    {
                        var csrType = CompartmentsDSF.GetCSISCompartmentCSRType(comp);
                        if (csrType == 3 ||
                            csrType == 2 ||
                            csrType == 12)
                        {
                            double minBBoxVesselXPos = 0, minBBoxVesselYPos = 0, minBBoxVesselZPos = 0;
                            double maxBBoxVesselXpos = 0, maxBBoxVesselYPos = 0, maxBBoxVesselZPos = 0;
                            CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref minBBoxVesselXPos, ref minBBoxVesselYPos, ref minBBoxVesselZPos,
                                ref maxBBoxVesselXpos, ref maxBBoxVesselYPos, ref maxBBoxVesselZPos);
                            minXpos = Math.Min(minXpos, minBBoxVesselXPos);
                            maxXpos = Math.Max(maxXpos, maxBBoxVesselXpos);
                        }
                    }
                }

                // Both ends are inclusive. Without a CompAndLoads instance the answer is false.
                return (xPos >= minXpos) && (xPos <= maxXpos);
            }
            else
            {
                return false;
            }


        }

        public double GetYAtSideShell(double z)
        {
            var shellAtPos = 0.0;
            if (IsRunningFromRuleCalculator)
            {
                LogService.ErrorMessage("Not Implemented", "TransverseBulkheadPart.GetYAtSideShell(double z)", false);
            }
            else
            {
                // Outside the rule-calculator path the result is half of GetBreadthAt, with z
                // passed unchanged.
                shellAtPos = GetBreadthAt(z) / 2;
            }

            return shellAtPos;
        }

        public double GetDeckHeightAtCL()
        {
            return GetDeckHeight(0);
        }

        public double GetDeckHeight(double y)
        {
            if (IsSymmetric)
            {
                // Input y is in millimetres and is folded for symmetric models. The result is the
                // highest strength-deck hit at that y.
                y = Math.Abs(y);
            }

            var segments = AllSegments.Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.Strength && s.FunctionTypeLevel2.Value == EnumSurfaceFunctionTypeLevel2.WayNot);
            double h;
            var tempList = new List<double>();

            foreach (var segment in segments)
            {
                var pos = segment.IntersectAxis(y / 1000, EnumCoordinate.Y);
                if (pos != null)
                {
                    if (!tempList.Contains(pos.Value.Z))
                    {
                        tempList.Add(pos.Value.Z);
                    }
                }
            }

            if (tempList.Count > 0)
            {
                h = tempList.Max() * 1000.0;
            }
            else
            {
                // With no strength-deck hit, the fallback is MainDimensions.D scaled by 1000.
                h = HullModelShip.MainDimensions.D * 1000.0;
            }

            return h;
        }

        public double GetInnerBottomBreadth()
        {
            var segments = InnerSegments.Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.Inner && s.FunctionTypeLevel2.Value == EnumSurfaceFunctionTypeLevel2.WayNot);
            // Both bounds start at 0, so the centreline is always inside the range. For example,
            // segments spanning Y 2 to 10 give 10 m and 10000, doubled to 20000 when symmetric.
            var ymin = 0.0;
            var ymax = 0.0;
            foreach (var segment in segments)
            {
                ymin = Math.Min(ymin, segment.BoundingBox.MinPoint.Y);
                ymax = Math.Max(ymax, segment.BoundingBox.MaxPoint.Y);
            }

            var breadth = (ymax - ymin) * 1000.0;
            if (IsSymmetric)
            {
                breadth *= 2.0;
            }

            return breadth;
        }

        public void GetHopperData(out double zBotHopper, out double zTopHopper)
        {
            // Only the z values are passed out; the y values of both hopper points are discarded.
            GetHopperStartPoint(out var yBotHopper, out zBotHopper);
            GetHopperEndPoint(out var yTopHopper, out zTopHopper);
        }

        public void GetHopperStartPoint(out double y, out double z)
        {
            y = 0;
            z = 0;

            // Only port-side hopper segments are considered, via InnerSegmentsPort.
            var segments = InnerSegmentsPort.Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.Hopper && s.FunctionTypeLevel2.Value == EnumSurfaceFunctionTypeLevel2.WayNot);

            if (segments.Any())
            {
                foreach (var segment in segments)
                {
                    double sy = 0;
                    double sz = 0;
                    double ey = 0;
                    double ez = 0;

                    GetCrossSectionSegmentPointsIncreasingY(segment, ref sy, ref sz, ref ey, ref ez);

                    // For each segment the lower-y end is taken, and the smallest positive one
                    // wins. y = 0 doubles as "nothing found yet". For example, low ends at 3.0 and
                    // 5.0 give 3000. With no hopper, the result is (0, 0).
                    if (sy > 0)
                    {
                        if (y > 0)
                        {
                            if (sy < y)
                            {
                                y = sy;
                                z = sz;
                            }
                        }
                        else
                        {
                            y = sy;
                            z = sz;
                        }
                    }
                }
            }

            y = y * 1000.0;
            z = z * 1000.0;
        }

        public void GetHopperEndPoint(out double y, out double z)
        {
            y = 0;
            z = 0;

            var segments = InnerSegmentsPort.Where(s => s.FunctionType.Value == EnumSurfaceFunctionType.Hopper && s.FunctionTypeLevel2.Value == EnumSurfaceFunctionTypeLevel2.WayNot);
            if (segments.Any())
            {
                y = 0;
                z = 0;

                foreach (var segment in segments)
                {
                    double sy = 0;
                    double sz = 0;
                    double ey = 0;
                    double ez = 0;

                    GetCrossSectionSegmentPointsIncreasingY(segment, ref sy, ref sz, ref ey, ref ez);

                    // Mirror of the start point: the largest positive upper-y end wins. The result
                    // is scaled to millimetres and stays at 0 when no hopper segment exists.
                    if (ey > 0)
                    {
                        if (y > 0)
                        {
                            if (ey > y)
                            {
                                y = ey;
                                z = ez;
                            }
                        }
                        else
                        {
                            y = ey;
                            z = ez;
                        }
                    }
                }
            }

            y = y * 1000.0;
            z = z * 1000.0;
        }

        /// <summary>
        /// Get topwing start and end points.
        /// </summary>
        /// <param name="yTopsideTop">The y position of the start of the topside in mm.</param>
        /// <param name="zTopsideTop">The z position of the start of the topside in mm.</param>
        /// <param name="yTopsideBottom">The y position of the end of the topside in mm.</param>
        /// <param name="zTopsideBottom">The z position of the end of the topside in mm.</param>
        public void GetTopWingData(out double yTopsideTop, out double zTopsideTop, out double yTopsideBottom,
                                   out double zTopsideBottom)
        {
            double ytemp_0 = 0.0;
            double ztemp_0 = 0.0;
            double ytemp_1 = 0.0;
            double ztemp_1 = 0.0;
            var yRad = new List<double>();
            var zRad = new List<double>();

            GetCrossSectionTopWingGeometry(this, yRad, zRad);
            // Fewer than two nodes leave all four outputs at 0.
            if (yRad.Count > 1)
            {
                ytemp_0 = yRad[0] * 1000.0;
                ztemp_0 = zRad[0] * 1000.0;
                // The top point starts at the first node and moves to the last interior node whose
                // y lies within 0.01 m of it. For example, y [15, 15, 12] with z [20, 19, 17]
                // gives a top of (15000, 19000) and a bottom of (12000, 17000).
                for (int i = 1; i < yRad.Count - 1; i++)
                {
                    // Setting the Y - value to the corresponding point on the bottom of topside
                    if (Math.Abs(yRad[0] - yRad[i]) < 0.01)
                    {
                        ytemp_0 = yRad[i] * 1000.0;
                        ztemp_0 = zRad[i] * 1000.0;
                    }
                }
                ytemp_1 = yRad[yRad.Count - 1] * 1000.0;
                ztemp_1 = zRad[zRad.Count - 1] * 1000.0;
            }

            yTopsideTop = ytemp_0;
            zTopsideTop = ztemp_0;
            yTopsideBottom = ytemp_1;
            zTopsideBottom = ztemp_1;
        }

        public static void GetCrossSectionTopWingGeometry(CrossSectionPart crossSection, List<double> yPos,
                                                          List<double> zPos)
        {
            if (crossSection == null)
            {
                return;
            }

            if (yPos == null)
            {
                return;
            }

            if (zPos == null)
            {
                return;
            }

            var deckRadSegments = new List<UVSegment>();
            // Collects every TBTopSideCurvature/WayNot segment of the section.
            GetCrossSectionSegments(crossSection, EnumSurfaceFunctionType.TBTopSideCurvature,
                EnumSurfaceFunctionTypeLevel2.WayNot, deckRadSegments);

            // For mirrored TB, remove all segments going through centerline
            if (crossSection.IsMirrored)
            {
                // For mirrored sections, segments whose mid-y lies below 0 are dropped, so only
                // one side is traced.
                for (int i = 0; i < deckRadSegments.Count; i++)
                {
                    UVSegment seg = deckRadSegments[i];
                    double sy = 0;
                    double sz = 0;
                    double ey = 0;
                    double ez = 0;
                    GetCrossSectionSegmentPointsIncreasingY(seg, ref sy, ref sz, ref ey, ref ez);
                    if ((sy + ey) / 2 < 0.0)
                    {
                        deckRadSegments.RemoveAt(i);
                        i--;
                    }
                }
            }

            //find connected segments
            UVNode deckRad1 = null;
            UVNode deckRad2 = null;
            UVSegment firstDeckSeg = null;
            var maxCurveLength = 0.0;
            //The max Y point is only relevant for the centerline so we always assume this point is at the start
            foreach (UVSegment currSegment in deckRadSegments)
            {
                double currX1 = 0;
                double currY1 = 0;
                GetCrossSectionSegmentSP(currSegment, ref currX1, ref currY1);
                double currX2 = 0;
                double currY2 = 0;
                GetCrossSectionSegmentEP(currSegment, ref currX2, ref currY2);
                if (currY1 > currY2 && currY1 > maxCurveLength)
                {
                    //start node has the largest current Y value
                    maxCurveLength = currY1;
                    deckRad1 = (UVNode)currSegment.StartNode;
                    deckRad2 = (UVNode)currSegment.EndNode;
                    firstDeckSeg = currSegment;
                }
                else if (currY2 > currY1 && currY2 > maxCurveLength)
                {
                    maxCurveLength = currY2;
                    deckRad1 = (UVNode)currSegment.EndNode;
                    deckRad2 = (UVNode)currSegment.StartNode;
                    firstDeckSeg = currSegment;
                }
            }

            // With no starting segment, the output lists stay untouched.
            if (deckRad1 == null || deckRad2 == null || firstDeckSeg == null)
            {
                return;
            }

            var connectedNodes = new List<UVNode>();
            connectedNodes.Add(deckRad1);
            connectedNodes.Add(deckRad2);
            var segments = new List<UVSegment>();
            GetCrossSectionSegments(deckRad2, EnumSurfaceFunctionType.SIDE, EnumSurfaceFunctionTypeLevel2.WayNot,
                null, segments);
            GetCrossSectionSegments(deckRad2, EnumSurfaceFunctionType.TOPSIDE,
                EnumSurfaceFunctionTypeLevel2.WayNot, null, segments);
            // The walk continues while the current end node touches no SIDE or TOPSIDE segment. It
            // advances along further curvature segments, excluding the one just used, and stops
            // when none remains.
            var deckSegmentsFound = segments.Count == 0;
            while (deckSegmentsFound)
            {
                var tempDeckRadSegments = new List<UVSegment>();
                GetCrossSectionSegments(deckRad2, EnumSurfaceFunctionType.TBTopSideCurvature,
                    EnumSurfaceFunctionTypeLevel2.WayNot, firstDeckSeg, tempDeckRadSegments);
                if (tempDeckRadSegments.Count > 0)
                {
                    firstDeckSeg = tempDeckRadSegments[0];
                    if (firstDeckSeg.StartNode.Value == deckRad2)
                    {
                        deckRad1 = deckRad2;
                        deckRad2 = (UVNode)firstDeckSeg.EndNode;
                    }
                    else
                    {
                        deckRad1 = deckRad2;
                        deckRad2 = (UVNode)firstDeckSeg.StartNode;
                    }

                    connectedNodes.Add(deckRad2);

                    segments.Clear();
                    GetCrossSectionSegments(deckRad2, EnumSurfaceFunctionType.SIDE, EnumSurfaceFunctionTypeLevel2.WayNot,
                        null, segments);
                    GetCrossSectionSegments(deckRad2, EnumSurfaceFunctionType.TOPSIDE,
                        EnumSurfaceFunctionTypeLevel2.WayNot, null, segments);
                    deckSegmentsFound = segments.Count == 0;
                }
                else
                {
                    deckSegmentsFound = false;
                }
            }

            // The node UV X is written as y and UV Y as z, both in metres and ordered from the top
            // of the curvature downwards.
            foreach (UVNode node in connectedNodes)
            {
                yPos.Add(node.X);
                zPos.Add(node.Y);
            }
        }

        public static void GetCrossSectionSegments(UVNode node, EnumSurfaceFunctionType level1Pos,
                                                   EnumSurfaceFunctionTypeLevel2 level2Pos, UVSegment excludeSegment,
                                                   List<UVSegment> segments)
        {
            if (node == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            //Collect the segments
            foreach (var surfaceIntersection in node.GetIntersectingPanelsAndSegments())
            {
                if (surfaceIntersection.Item2 != null)
                {
                    foreach (UVSegment segment in surfaceIntersection.Item2)
                    {
                        if (segment != excludeSegment && segment.FunctionType.Value == level1Pos &&
                            segment.FunctionTypeLevel2.Value == level2Pos)
                        {
                            segments.Add(segment);
                        }
                    }
                }
            }
        }

        private static void GetCrossSectionSegments(CrossSectionPart crossSection, EnumSurfaceFunctionType level1Pos,
                                                    EnumSurfaceFunctionTypeLevel2 level2Pos, List<UVSegment> segments)
        {
            if (crossSection == null)
            {
                return;
            }

            if (segments == null)
            {
                return;
            }

            // Only the first general panel of each 3D panel is scanned.
            IEnumerable<UVSegment> s = crossSection.GeneralPanel3Ds.SelectMany(p => p.GeneralPanels[0].UVSegments);
            if (s.Any())
            {
                // With both codes 0 nothing is collected. With level 1 equal to 0, segments match
                // on the level-2 code alone.
                if (level1Pos != 0 || level2Pos != 0)
                {
                    foreach (UVSegment segment in s)
                    {
                        if (segment.FunctionType.Value == level1Pos && segment.FunctionTypeLevel2.Value == level2Pos)
                        {
                            segments.Add(segment);
                        }
                        else if (level1Pos == 0 && segment.FunctionTypeLevel2.Value == level2Pos)
                        {
                            segments.Add(segment);
                        }
                    }
                }
            }
        }

        private static void GetCrossSectionSegmentPointsIncreasingY(UVSegment segment, ref double y1, ref double z1,
                                                                    ref double y2, ref double z2)
        {
            var yyS = 0.0;
            var zzS = 0.0;
            GetCrossSectionSegmentSP(segment, ref yyS, ref zzS);

            var yyE = 0.0;
            var zzE = 0.0;
            GetCrossSectionSegmentEP(segment, ref yyE, ref zzE);

            // Orders a segment's ends by increasing UV X. When the X values are equal, the end
            // node comes first.
            if (yyS < yyE)
            {
                y1 = yyS;
                z1 = zzS;
                y2 = yyE;
                z2 = zzE;
            }
            else
            {
                y1 = yyE;
                z1 = zzE;
                y2 = yyS;
                z2 = zzS;
            }
        }

        private static void GetCrossSectionSegmentEP(UVSegment currSegment, ref double ey, ref double ez)
        {
            // UV X is reported as y and UV Y as z; every geometric helper here relies on this
            // mapping.
            ey = currSegment.EndNode.Value.X;
            ez = currSegment.EndNode.Value.Y;
        }

        private static void GetCrossSectionSegmentSP(UVSegment currSegment, ref double sy, ref double sz)
        {
            sy = currSegment.StartNode.Value.X;
            sz = currSegment.StartNode.Value.Y;
        }

        public void CalculateSuperstructure()
        {
            if (_isSuperstructureCalculated)
            {
                return;
            }

            _hasSuperstruture = false;
            var ship = HullModelShip;

            // Requires HullModelShip to be set. With Dll at or below 0, no tiers are found and
            // _hasSuperstruture stays false.
            if (ship.MainDimensions.Dll > 0.0)
            {
                // A tier separator is a deck that is neither an inner deck nor the strength deck.
                Func<UVSegment, bool> isDeck = segment => PcUtils.IsDeck((MEnumLevel1)segment.FunctionType.Value.ToMEnum(), (MEnumLevel2)segment.FunctionTypeLevel2.Value.ToMEnum())
                                                          && !PcUtils.IsInnerDeck((MEnumLevel1)segment.FunctionType.Value.ToMEnum(), (MEnumLevel2)segment.FunctionTypeLevel2.Value.ToMEnum())
                                                          && !PcUtils.IsStrengthDeck((MEnumLevel1)segment.FunctionType.Value.ToMEnum(), (MEnumLevel2)segment.FunctionTypeLevel2.Value.ToMEnum());
                Func<UVSegment, bool> isStringer = segment => PcUtils.IsSideStringer((MEnumLevel1)segment.FunctionType.Value.ToMEnum(), (MEnumLevel2)segment.FunctionTypeLevel2.Value.ToMEnum())
                                                              || PcUtils.IsStringerOnTransverseBulkhead((MEnumLevel1)segment.FunctionType.Value.ToMEnum(), (MEnumLevel2)segment.FunctionTypeLevel2.Value.ToMEnum());

                // Special turn for car carrier added here
                var isCarCarrier = (ship.ApplicableRules.IsGALRETO || ship.ApplicableRules.IsOBBEBEX_Offshore) && ship.ApplicableRules.IsRoRo;

                Func<UVSegment, bool> isTierSegregation = segment => isDeck(segment) || (isCarCarrier && isStringer(segment));

                // For each panel whose separator segments all lie above Dll plus tolerance, the
                // panel's top height in millimetres becomes one level. Levels are grouped by
                // rounding and then sorted. For example, 15000.4 and 14999.8 both round to 15000
                // and form a single tier.
                _superstructureTierLevel = GeneralPanel3Ds
                    .Select(panel => panel.GeneralPanels[0].UVSegments.Where(isTierSegregation).ToList())
                    .Where(segments => segments.Any() &&
                                       segments.Min(
                                           segment =>
                                               Math.Min(segment.StartNode.Value.Y,
                                                   segment.EndNode.Value.Y)) >
                                       ship.MainDimensions.Dll + MConst.TOLERANCE)
                    .Select(segments => segments.Max(segment => Math.Max(segment.StartNode.Value.Y, segment.EndNode.Value.Y)) * 1000.0)
                    .GroupBy(height => Math.Round(height))
                    .Select(group => group.Key)
                    .OrderBy(height => height)
                    .ToList();

                _hasSuperstruture = _superstructureTierLevel.Any();
            }

            _isSuperstructureCalculated = true;
        }

        public void InitializeRecessData()
        {
            if (IsFullyImplemented)
            {
                LogService.ErrorMessage("Not Implemented", "TransverseBulkheadPart.InitializeRecessData()", false);
            }
        }

        public double FindBreadthAtHeight(double z)
        {
            // Converts millimetres to metres for GetBreadthAt and scales the result back to
            // millimetres.
            return GetBreadthAt(z / 1000) * 1000;
        }

        public double GetFreeboardDeckHeightAtSide()
        {
            double h;
            var ship = HullModelShip;
            // Under the four rule flags checked here, a positive Dll is used directly. In every
            // other case the height comes from the cross-section side geometry. Both values are
            // scaled by 1000.
            if (ship.ApplicableRules.IsGALRETO || ship.ApplicableRules.IsOBBEBEX_Offshore ||
                ship.ApplicableRules.IsOBBEBEX_HSLC || ship.ApplicableRules.IsOBBEBEX_RUNAV)
            {
                if (ship.MainDimensions.Dll > 0.0)
                {
                    h = ship.MainDimensions.Dll;
                }
                else
                {
                    h = GetCrossSectionFreeboardDeckHeightAtSide(this);
                }
            }
            else
            {
                h = GetCrossSectionFreeboardDeckHeightAtSide(this);
            }

            h *= 1000.0;
            return h;
        }

        private static double GetCrossSectionFreeboardDeckHeightAtSide(CrossSectionPart crossSection)
        {
            //this method should do the same as PZArrangementConstructorModifier.GetCrossSectionFreeboardDeckHeightAtSide
            if (crossSection == null)
            {
                return 0;
            }

            // Returns the highest UV Y among SIDE and SHEER segment ends with positive y. It
            // starts from 0, so with no such ends, or no segments at all, the result is 0.
            var gsSegms = new List<UVSegment>();
            GetCrossSectionSegments(crossSection, EnumSurfaceFunctionType.SIDE, EnumSurfaceFunctionTypeLevel2.WayNot,
                gsSegms);
            GetCrossSectionSegments(crossSection, EnumSurfaceFunctionType.SHEER,
                EnumSurfaceFunctionTypeLevel2.WayNot, gsSegms);
            if (gsSegms.Count <= 0)
            {
                return 0;
            }

            var maxY = 0.0;
            foreach (UVSegment currInner in gsSegms)
            {
                var sy = 0.0;
                var sz = 0.0;
                GetCrossSectionSegmentSP(currInner, ref sy, ref sz);

                if (sz > maxY)
                {
                    if (sy > 0)
                    {
                        maxY = sz;
                    }
                }

                var ey = 0.0;
                var ez = 0.0;
                GetCrossSectionSegmentEP(currInner, ref ey, ref ez);
                if (ez > maxY)
                {
                    if (ey > 0)
                    {
                        maxY = ez;
                    }
                }
            }

            return maxY;
        }

        public double GetForeCastleDeckHeightAtSide()
        {
            // Deck-corner z in millimetres, including the fallback to MainDimensions.D.
            GetDeckCorner(out _, out var dcz);
            return dcz;
        }
        /// <summary>
        /// Overrides are not serialized. When a flag is set, the matching breadth method returns
        /// its value without looking at geometry; deckhouse and superstructure breadths share the
        /// deckhouse override.
        /// </summary>
        [XmlIgnore]
        public bool IsBreadthOverridden { get; set; }
        [XmlIgnore]
        public double BreadthOverridden { get; set; }
        [XmlIgnore]
        public bool IsDeckHouseBreadthOverridden { get; set; }
        [XmlIgnore]
        public double DeckHouseBreadthOverridden { get; set; }
        [XmlIgnore]
        public bool IsHatchCoamingBreadthOverridden { get; set; }
        [XmlIgnore]
        public double HatchCoamingBreadthOverridden { get; set; }
        [XmlIgnore]
        public bool IsTierNumberOverridden { get; set; }
        [XmlIgnore]
        public int TierNumberOverridden { get; set; }

        public double GetBreadthAt(double z)
        {
            // Plain breadth, without widening for curved faces.
            return GetBreadthAt(z, false);
        }

        public double GetBreadthAt(double z, bool useMaxOfCurvedFace)
        {
            if (IsBreadthOverridden)
            {
                return BreadthOverridden;
            }

            // Considers every longitudinal surface whose bounding box spans z within Snap1D. When
            // none does, the method logs a modelling error and returns 0.
            var surfaceList = GetLongitudinalSurfaces().Where(s => s.BoundingBox.MaxPoint.Z > z - Tolerance.Snap1D && s.BoundingBox.MinPoint.Z < z + Tolerance.Snap1D).ToList();
            if (!surfaceList.Any())
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, $"Could not find breadth of vessel at z={z:0.##}. Please check position codes of outer shell and side geometry.", true);
                return 0.0;
            }

            return GetBreadthFromSurfaceListAt(z, surfaceList, useMaxOfCurvedFace);
        }

        /// <summary>
        /// /
        /// Check if there is a Longitudinal Surface at a given level (checking against its boudning box)
        /// </summary>
        /// <param name="zInmm"></param>
        /// <returns></returns>
        public bool IsLongitudinalSurfaceAtZLevel(double zInmm)
        {
            // A breadth override that is not negative beyond tolerance counts as a surface being
            // present. Otherwise the bounding-box test runs on z converted from millimetres.
            if (IsBreadthOverridden && BreadthOverridden > (-MConst.TOLERANCE))
            {
                return true;
            }

            var z = zInmm / 1000.0;
            var surfaceList = GetLongitudinalSurfaces().Where(s => s.BoundingBox.MaxPoint.Z > z - Tolerance.Snap1D && s.BoundingBox.MinPoint.Z < z + Tolerance.Snap1D).ToList();

            if (surfaceList.Any())
            {
                return true;
            }

            return false;
        }

        public double GetBreadthAtWithGunwhaleModification(double z)
        {
            return GetBreadthAt(z, true);
        }


        public double GetDeckhouseBreadthAt(double z)
        {
            if (IsDeckHouseBreadthOverridden)
            {
                return DeckHouseBreadthOverridden;
            }
            var positionCodes = new List<EnumSurfaceFunctionType>() { EnumSurfaceFunctionType.HOUSE_SIDE };
            var girderCodes = new List<EnumSurfaceFunctionTypeLevel2> { EnumSurfaceFunctionTypeLevel2.WayNot };
            // Uses HOUSE_SIDE/WayNot surfaces only. Returns 0 when none spans z, and logs no error
            // in that case.
            var surfaceList = GetLongitudinalSurfacesWithPosition(positionCodes, girderCodes).Where(s => s.BoundingBox.MaxPoint.Z > z - Tolerance.Snap1D && s.BoundingBox.MinPoint.Z < z + Tolerance.Snap1D).ToList();

            return GetBreadthFromSurfaceListAt(z, surfaceList, false);
        }

        public double GetSuperstructureBreadthAt(double z)
        {
            if (IsDeckHouseBreadthOverridden)
            {
                return DeckHouseBreadthOverridden;
            }
            var positionCodes = new List<EnumSurfaceFunctionType>() { EnumSurfaceFunctionType.SUPER_SIDE };
            var girderCodes = new List<EnumSurfaceFunctionTypeLevel2> { EnumSurfaceFunctionTypeLevel2.WayNot };
            // Uses SUPER_SIDE/WayNot surfaces, but the override honoured is the deckhouse one.
            var surfaceList = GetLongitudinalSurfacesWithPosition(positionCodes, girderCodes).Where(s => s.BoundingBox.MaxPoint.Z > z - Tolerance.Snap1D && s.BoundingBox.MinPoint.Z < z + Tolerance.Snap1D).ToList();

            return GetBreadthFromSurfaceListAt(z, surfaceList, false);
        }

        public double GetHatchCoamingBreadthAt(double z)
        {
            if (IsHatchCoamingBreadthOverridden)
            {
                return HatchCoamingBreadthOverridden;
            }
            var positionCodes = new List<EnumSurfaceFunctionType>() { EnumSurfaceFunctionType.HatchCoaming };
            var girderCodes = new List<EnumSurfaceFunctionTypeLevel2> { EnumSurfaceFunctionTypeLevel2.WayNot };
            // Uses HatchCoaming/WayNot surfaces with their own override.
            var surfaceList = GetLongitudinalSurfacesWithPosition(positionCodes, girderCodes).Where(s => s.BoundingBox.MaxPoint.Z > z - Tolerance.Snap1D && s.BoundingBox.MinPoint.Z < z + Tolerance.Snap1D).ToList();

            return GetBreadthFromSurfaceListAt(z, surfaceList, false);
        }

        double GetBreadthFromSurfaceListAt(double z, List<Surface> surfaceList, bool useMaxOfCurvedFace)
        {
            if (!surfaceList.Any())
            {
                return 0.0;
            }

            // Cuts the surfaces with the bulkhead's YZ plane and the horizontal plane at z, and
            // keeps the face that each point came from.
            var intersectPoints = IntersectHelper.IntersectSurfacesWithTwoPlanes_WithFaceInfo(surfaceList, new PlaneObject(EnumIntersectPlane.YZ, Position.ValueInMeter), new PlaneObject(EnumIntersectPlane.XY, z));
            if (intersectPoints.Any())
            {
                double breadth = 0.0;

                double maxY = intersectPoints.Max(p => p.Item1.Y);
                double minY = intersectPoints.Min(p => p.Item1.Y);
                // Hits clearly on both sides give maxY minus minY. Otherwise the section is
                // treated as one side and doubled. For example, hits 0 to 12 give 24, and hits -12
                // to 12 also give 24.
                if (minY < -0.1)
                    breadth = maxY - minY;
                else
                    breadth = 2.0 * Math.Max(maxY, -minY);

                // With widening enabled, the bounding boxes of the curved faces hit are measured
                // the same way, and the larger breadth is kept. For example, a plane hit at 12
                // with a curved face reaching 12.3 gives 24.6.
                if (useMaxOfCurvedFace)
                {
                    var breaddthCurvedSurface = 0.0;

                    double maxCurvedSurface = 0.0, minCurvedSurface = 0.0;
                    bool firstCurvedSurface = false;
                    foreach (var p in intersectPoints)
                    {
                        if (!p.Item2.IsPlane)
                        {
                            if (!firstCurvedSurface)
                            {
                                maxCurvedSurface = p.Item2.BoundingBox.MaxPoint.Y;
                                minCurvedSurface = p.Item2.BoundingBox.MinPoint.Y;
                                firstCurvedSurface = true;
                            }
                            else
                            {
                                maxCurvedSurface = Math.Max(maxCurvedSurface, p.Item2.BoundingBox.MaxPoint.Y);
                                minCurvedSurface = Math.Min(minCurvedSurface, p.Item2.BoundingBox.MinPoint.Y);
                            }
                        }
                    }

                    if (firstCurvedSurface)
                    {
                        if (minCurvedSurface < -0.1)
                            breaddthCurvedSurface = maxCurvedSurface - minCurvedSurface;
                        else
                            breaddthCurvedSurface = 2.0 * Math.Max(maxCurvedSurface, -minCurvedSurface);


                        breadth = Math.Max(breadth, breaddthCurvedSurface);
                    }
                }


                return breadth;
            }

            return 0.0;
        }

        private List<Surface> GetLongitudinalSurfacesWithPosition(List<EnumSurfaceFunctionType> posCodes, List<EnumSurfaceFunctionTypeLevel2> girderCodes)
        {
            var surfaces = new List<Surface>();

            // Uses split surfaces when a 3D panel has them, and its whole surface otherwise. Each
            // candidate must match one level-2 code and one position code.
            foreach (var v in GetDescendantsOfTypeGeneralPanel3DBase())
            {
                if (v.SplitSurfaces.Count > 0)
                {
                    surfaces.AddRange(v.SplitSurfaces.Where(s => IsOuterShellSurfaceForBreadthCalc(s, posCodes, girderCodes)));
                }
                else if (IsOuterShellSurfaceForBreadthCalc(v.Surface, posCodes, girderCodes))
                {
                    surfaces.Add(v.Surface);
                }
            }

            return surfaces;
        }

        private static bool IsOuterShellSurfaceForBreadthCalc(Surface surface, List<EnumSurfaceFunctionType> posCodes, List<EnumSurfaceFunctionTypeLevel2> girderCodes)
        {
            return girderCodes.Any(c => surface.FunctionTypeLevel2 == c) && posCodes.Any(c => surface.FunctionType == c);
        }

        private List<Surface> GetLongitudinalSurfaces()
        {
            var surfaces = new List<Surface>();

            // Same collection without any code filter; GetBreadthAt uses it.
            foreach (var v in GetDescendantsOfTypeGeneralPanel3DBase())
            {
                if (v.SplitSurfaces.Count > 0)
                {
                    surfaces.AddRange(v.SplitSurfaces);
                }
                else
                {
                    surfaces.Add(v.Surface);
                }
            }

            return surfaces;
        }

        /// <summary>
        /// Calculates weight summary per material and total weight
        /// MUST BE CALLED AFTER PREPARING THE PANELS FOR CALCULATION. CANNOT BE CALLED FROM FUNCTION THAT CLEARS CACHED OBJECTS.
        /// </summary>
        public void CalculateWeightSummary()
        {
            // Rebuilt from scratch on every call, so repeated calls do not accumulate weights.
            // Only TrvBhdPcPlate plates count, while every stiffener counts.
            PcWeightSummaries = new List<IPcWeightSummary>();
            WeightTotal = 0.0;

            foreach (var plate in PcPlates.OfType<TrvBhdPcPlate>())
            {
                WSAggregateWeightPerMaterial(plate.MaterialId, plate.MaterialName,
                    MemberType.Plate, plate.Weight);
                // The total includes members with an empty material name, even though the
                // aggregator gives them no summary line.
                WeightTotal += plate.Weight;
            }

            foreach (var stiff in PcStiffeners)
            {
                WSAggregateWeightPerMaterial(stiff.MaterialId, stiff.MaterialName,
                    MemberType.Stiffener, stiff.Weight);
                WeightTotal += stiff.Weight;
            }
        }

        /// <summary>
        /// Adds weight of plate or stiffener to existing weight summary or creates new summary for that material, if it do not exist.
        /// </summary>
        private void WSAggregateWeightPerMaterial(int materialId, string materialName, MemberType memberType, double weight)
        {
            if (String.IsNullOrEmpty(materialName))
                return;

            IPcWeightSummary ws;
            // One summary per material id. For example, plates of material 3 weighing 100 and 50
            // end in a single summary with PlateWeight 150.
            if (PcWeightSummaries.Count(item => item.MaterialId == materialId) == 0)
            {
                // (1) new materialId: add a new item for wSummary[materialId]
                ws = new TrvBhdWeightSummary(materialId, materialName);
                PcWeightSummaries.Add(ws);
            }
            else
            {
                // (2) existing: get the existing one and update the values
                ws = PcWeightSummaries.Find(item => item.MaterialId == materialId);
            }
            if (memberType == MemberType.Plate)
            {
                ws.PlateWeight += weight;
            }
            else
            {
                ws.StiffenerWeight += weight;
            }
        }

        private enum MemberType
        {
            Plate,
            Stiffener
        }

        /// <summary>
        /// Uses only the first general panel of each 3D panel, like the other segment helpers.
        /// </summary>
        internal IEnumerable<UVSegment> AllSegments =>
            GeneralPanel3Ds.SelectMany(p => p.GeneralPanels[0].UVSegments);

        /// <summary>
        /// Leaves out 3D panels whose function type is Wrong.
        /// </summary>
        IEnumerable<UVSegment> InnerSegments =>
            GeneralPanel3Ds
                .Where(p => p.FunctionType != EnumSurfaceFunctionType.Wrong)
                .SelectMany(p => p.GeneralPanels[0].UVSegments);

        /// <summary>
        /// Additionally keeps only 3D panels reaching beyond y = 0.01, which is the port side used
        /// by the hopper queries.
        /// </summary>
        IEnumerable<UVSegment> InnerSegmentsPort =>
            GeneralPanel3Ds
                .Where(p => p.FunctionType != EnumSurfaceFunctionType.Wrong && p.BoundingBox.MaxPoint.Y > 0.01)
                .SelectMany(p => p.GeneralPanels[0].UVSegments);

        public List<Surface> GetAllSurfaces(EnumSurfaceFunctionType lev1, EnumSurfaceFunctionTypeLevel2 lev2, bool includedInGraphicsOnly)
        {
            return GetAllSurfaces(includedInGraphicsOnly).OfType<Surface>().Where(s => s.FunctionType == lev1 && s.FunctionTypeLevel2 == lev2).ToList();
        }
        /// <summary>
        /// Gets max z level of innerbottom by checking all innerbottom surfaces level2=0 and findign the max z value of its bounding box
        /// </summary>
        /// <returns></returns>
        public double GetMaxZInnerbottom()
        {
            // Highest top of any Inner/WayNot surface shown in graphics, or 0 when there is none.
            return GetAllSurfaces(EnumSurfaceFunctionType.Inner, EnumSurfaceFunctionTypeLevel2.WayNot, true).Select(x => x.BoundingBox.MaxPoint.Z).DefaultIfEmpty(0.0).Max();
        }
        #endregion
    }
}
