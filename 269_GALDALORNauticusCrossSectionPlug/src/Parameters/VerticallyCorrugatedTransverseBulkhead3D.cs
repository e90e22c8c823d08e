/*
 * Builds a vertically corrugated transverse bulkhead inside a cross-section part from seven limit
 * panels: three stool inner bottom panels, three stool top panels and one corrugation panel, each
 * held through a reference property. The Create...Panel methods make these panels and store them
 * in the references. CreateLimits then looks up the part's surrounding panels by surface function
 * and clips each stored panel against them, doing the corrugation last because it is limited by
 * the two middle stool panels. BuildGeometry meshes the stored panels in three parallel batches,
 * and UpdateRelations re-resolves the references. The undo, copy and regenerate methods record or
 * rebuild the bulkhead from its parameter set.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Parameters
{
    /// <summary>
    /// A multi-panel concept whose parts are exposed as seven GeneralLimitPanel3D references rather
    /// than as a plain list.
    /// </summary>
    public class VerticallyCorrugatedTransverseBulkhead3D : MultiGeneralParametersPanel3D
    {
        /// <summary>
        /// Backing fields for the reference properties. Setters pass them by ref to SetReference,
        /// and UpdateRelations passes them by ref to ResolveReference, so they must stay fields.
        /// </summary>
        private Reference<GeneralLimitPanel3D> _stoolTopPanelBottom;
        private Reference<GeneralLimitPanel3D> _stoolTopPanelLeft;
        private Reference<GeneralLimitPanel3D> _stoolTopPanelRight;
        private Reference<GeneralLimitPanel3D> _stoolInnerBottomPanelTop;
        private Reference<GeneralLimitPanel3D> _stoolInnerBottomPanelLeft;
        private Reference<GeneralLimitPanel3D> _stoolInnerBottomPanelRight;
        private Reference<GeneralLimitPanel3D> _corrugationPanel;

        /// <summary>
        /// Returns the parameter set only when exactly one exists. With zero or several sets it is
        /// null, and CreateNewInstanceUndoRedoAction dereferences it without a check, so that
        /// method needs exactly one set.
        /// </summary>
        public VerticallyCorrugatedTransverseBulkhead BulkheadParameters =>
            Parameters.Count == 1 ? Parameters[0] as VerticallyCorrugatedTransverseBulkhead : null;

        public VerticallyCorrugatedTransverseBulkhead3D()
        {
            // Both constructors set this, so the bulkhead's sub-panels and segments cannot be
            // deleted one by one whichever constructor is used.
            this.CanDeleteSubPanelsOrSegments = false;
        }

        public VerticallyCorrugatedTransverseBulkhead3D(CompositeConcept parent, string name) : base(parent, name)
        {
            this.CanDeleteSubPanelsOrSegments = false;
        }

        public Reference<GeneralLimitPanel3D> StoolTopPanelBottom
        {
            get { return _stoolTopPanelBottom; }
            // SetReference receives the field by ref and a lambda naming the property. All seven
            // reference properties follow this same pattern.
            set { SetReference(ref _stoolTopPanelBottom, value, (() => StoolTopPanelBottom)); }
        }

        public Reference<GeneralLimitPanel3D> StoolTopPanelLeft
        {
            get { return _stoolTopPanelLeft; }
            set { SetReference(ref _stoolTopPanelLeft, value, (() => StoolTopPanelLeft)); }
        }
        
        public Reference<GeneralLimitPanel3D> StoolTopPanelRight
        {
            get { return _stoolTopPanelRight; }
            set { SetReference(ref _stoolTopPanelRight, value, (() => StoolTopPanelRight)); }
        }

        public Reference<GeneralLimitPanel3D> StoolInnerBottomPanelTop
        {
            get { return _stoolInnerBottomPanelTop; }
            set { SetReference(ref _stoolInnerBottomPanelTop, value, (() => StoolInnerBottomPanelTop)); }
        }

        public Reference<GeneralLimitPanel3D> StoolInnerBottomPanelLeft
        {
            get { return _stoolInnerBottomPanelLeft; }
            set { SetReference(ref _stoolInnerBottomPanelLeft, value, (() => StoolInnerBottomPanelLeft)); }
        }

        public Reference<GeneralLimitPanel3D> StoolInnerBottomPanelRight
        {
            get { return _stoolInnerBottomPanelRight; }
            set { SetReference(ref _stoolInnerBottomPanelRight, value, (() => StoolInnerBottomPanelRight)); }
        }

        public Reference<GeneralLimitPanel3D> CorrugationPanel
        {
            get { return _corrugationPanel; }
            set { SetReference(ref _corrugationPanel, value, (() => CorrugationPanel)); }
        }

        /// <summary>
        /// Adds geometric limits to every stool or corrugation panel that has been created. Panels
        /// whose reference holds no value are skipped, so this can run after any subset of the
        /// Create...Panel methods.
        /// </summary>
        public void CreateLimits()
        {
            // Does nothing unless the parent is a cross-section part. All panel lookups below go
            // through ParentPart.
            if (ParentPart is CrossSectionPart crossSecPart)
            {
                var topWingPanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.TOPWING);
                var outerShellPanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.OUTERSHELL);
                var strengthDeckPanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.STRDECK);
                // If the part has no strength deck, its top panel is used in that role. Either
                // lookup may still return null.
                if (strengthDeckPanel == null)
                {
                    strengthDeckPanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.TopPanel);
                }

                var sidePanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.SidePanel);
                var bottomPanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.BottomPanel);
                var hopperPanel = ParentPart.FindGeneralPanel(EnumSurfaceFunctionType.HopperPanel);

                // Arguments are matched by position. In CreateBottomStoolLimits the strength deck
                // lands in the parameter named outerShellPanel and the outer shell in the one
                // named sidePanel. The side panel found above is not passed here.
                if (StoolInnerBottomPanelLeft.HasValue)
                {
                    CreateBottomStoolLimits(StoolInnerBottomPanelLeft.Value, strengthDeckPanel, bottomPanel, hopperPanel,
                        outerShellPanel);
                }

                if (StoolInnerBottomPanelTop.HasValue)
                {
                    CreateBottomStoolLimits(StoolInnerBottomPanelTop.Value, strengthDeckPanel, bottomPanel, hopperPanel,
                        outerShellPanel);
                }

                if (StoolInnerBottomPanelRight.HasValue)
                {
                    CreateBottomStoolLimits(StoolInnerBottomPanelRight.Value, strengthDeckPanel, bottomPanel, hopperPanel,
                        outerShellPanel);
                }

                // For the upper stool the positions put the strength deck in outerShellPanel, the
                // outer shell in sidePanel and the side panel in strengthDeckPanel. The hopper and
                // bottom panels are not passed.
                if (StoolTopPanelLeft.HasValue)
                {
                    CreateUpperStoolLimits(StoolTopPanelLeft.Value, strengthDeckPanel, topWingPanel, outerShellPanel, sidePanel);
                }

                if (StoolTopPanelBottom.HasValue)
                {
                    CreateUpperStoolLimits(StoolTopPanelBottom.Value, strengthDeckPanel, topWingPanel, outerShellPanel, sidePanel);
                }

                if (StoolTopPanelRight.HasValue)
                {
                    CreateUpperStoolLimits(StoolTopPanelRight.Value, strengthDeckPanel, topWingPanel, outerShellPanel, sidePanel);
                }

                // Runs after all stool limits. Here the outer shell is passed as sidePanel and the
                // strength deck as outerShellPanel.
                if (CorrugationPanel.HasValue)
                {
                    CreateCorrugationLimits(topWingPanel, bottomPanel, hopperPanel, outerShellPanel, strengthDeckPanel);
                }
            }
        }

        /// <summary>
        /// Limits the corrugation panel first against the middle stool panels, then against the top
        /// wing if present. It then applies one of four cases, chosen by how the bottom, hopper and
        /// side parameters coincide.
        /// </summary>
        private void CreateCorrugationLimits(GeneralPanel3DBase topWingPanel, GeneralPanel3DBase bottomPanel,
            GeneralPanel3DBase hopperPanel, GeneralPanel3DBase sidePanel, GeneralPanel3DBase outerShellPanel)
        {            
            // The middle inner-bottom stool bounds the corrugation fore/aft and the middle top
            // stool bounds it downward. Both limits use vertical X planes and are passed as
            // references, not values.
            CorrugationPanel.Value.CreateGeneralPanelLimit(StoolInnerBottomPanelTop, GeometryRestrictions.ForeAft,
                EnumIntersectPlane.VerticalPlaneX);
            CorrugationPanel.Value.CreateGeneralPanelLimit(StoolTopPanelBottom, GeometryRestrictions.Down,
                EnumIntersectPlane.VerticalPlaneX);

            // A missing top wing panel just adds no limit here; the cases below still run.
            if (topWingPanel != null)
            {
                CorrugationPanel.Value.CreateGeneralPanelLimit(topWingPanel, GeometryRestrictions.Down,
                    EnumIntersectPlane.VerticalPlaneZ);
            }
            
            // Equality is by reference. When one panel serves as bottom, hopper and side, it gets
            // a single PortStb limit and nothing else. Three null parameters also take this
            // branch.
            if (bottomPanel == hopperPanel && bottomPanel == sidePanel)
            {
                CorrugationPanel.Value.CreateGeneralPanelLimit(bottomPanel, GeometryRestrictions.PortStb,
                    EnumIntersectPlane.VerticalPlaneZ);
                return;
            }
            // The bottom also serves as hopper but the side differs. The bottom gets a fore/aft
            // X-plane limit, then the side gets a down limit, or outerShellPanel does when side is
            // null.
            if (bottomPanel == hopperPanel && bottomPanel != sidePanel)
            {
                CorrugationPanel.Value.CreateGeneralPanelLimit(bottomPanel, GeometryRestrictions.ForeAft,
                    EnumIntersectPlane.VerticalPlaneX);
                
                if (sidePanel != null)
                {
                    CorrugationPanel.Value.CreateGeneralPanelLimit(sidePanel, GeometryRestrictions.Down,
                        EnumIntersectPlane.VerticalPlaneZ);
                }
                else
                {
                    CorrugationPanel.Value.CreateGeneralPanelLimit(outerShellPanel, GeometryRestrictions.Down,
                        EnumIntersectPlane.VerticalPlaneZ);
                }

                return;
            }
            // Reached only when bottom and hopper differ. With a side panel, the limits are the
            // bottom on an X plane, the hopper if any, and then the side.
            if (sidePanel != null)
            {
                CorrugationPanel.Value.CreateGeneralPanelLimit(bottomPanel, GeometryRestrictions.ForeAft,
                    EnumIntersectPlane.VerticalPlaneX);
                
                if (hopperPanel != null)
                {
                    CorrugationPanel.Value.CreateGeneralPanelLimit(hopperPanel, GeometryRestrictions.Down,
                        EnumIntersectPlane.VerticalPlaneZ);
                }

                CorrugationPanel.Value.CreateGeneralPanelLimit(sidePanel, GeometryRestrictions.Down,
                    EnumIntersectPlane.VerticalPlaneZ);
                return;
            }

            // No side panel and bottom differs from hopper, so only outerShellPanel limits the
            // corrugation here, and the bottom and hopper are left unused.
            CorrugationPanel.Value.CreateGeneralPanelLimit(outerShellPanel, GeometryRestrictions.Down,
                EnumIntersectPlane.VerticalPlaneZ);
        }

        /// <summary>
        /// Static, so it uses only its arguments. It adds up to four limits to one top stool panel,
        /// in a fixed order.
        /// </summary>
        private static void CreateUpperStoolLimits(GeneralLimitPanel3D panel, GeneralPanel3DBase outerShellPanel,
            GeneralPanel3DBase topWingPanel, GeneralPanel3DBase sidePanel, GeneralPanel3DBase strengthDeckPanel)
        {
            // The first limit has no target panel: a fore/aft restriction on a vertical Z plane at
            // length 0.
            panel.CreateGeneralPanelLimit(GeometryRestrictions.ForeAft, EnumIntersectPlane.VerticalPlaneZ, new LengthParameter(0));
            
            
            if (topWingPanel != null)
            {
                panel.CreateGeneralPanelLimit(topWingPanel, GeometryRestrictions.Down,
                    EnumIntersectPlane.VerticalPlaneZ);
            }

            // The side panel takes precedence. The outerShellPanel parameter is used only when
            // side is null.
            if (sidePanel != null)
            {
                panel.CreateGeneralPanelLimit(sidePanel, GeometryRestrictions.Down, EnumIntersectPlane.VerticalPlaneZ);
            }
            else
            {
                panel.CreateGeneralPanelLimit(outerShellPanel, GeometryRestrictions.Down,
                    EnumIntersectPlane.VerticalPlaneZ);
            }

            // Always added last, on a vertical X plane unlike the Z-plane limits above, and
            // without a null check on the argument.
            panel.CreateGeneralPanelLimit(strengthDeckPanel, GeometryRestrictions.Down, EnumIntersectPlane.VerticalPlaneX);
        }

        /// <summary>
        /// Static, so it uses only its arguments. It adds the zero-length limit and then a case
        /// chosen by how bottom, hopper and side coincide, as in the corrugation method.
        /// </summary>
        private static void CreateBottomStoolLimits(GeneralLimitPanel3D panel, GeneralPanel3DBase outerShellPanel,
            GeneralPanel3DBase bottomPanel, GeneralPanel3DBase hopperPanel, GeneralPanel3DBase sidePanel)
        {
            panel.CreateGeneralPanelLimit(GeometryRestrictions.ForeAft, EnumIntersectPlane.VerticalPlaneZ, new LengthParameter(0));
            
            // With no bottom panel only the zero-length limit above is created, whatever the other
            // arguments hold.
            if (bottomPanel != null)
            {
                if (bottomPanel == hopperPanel && bottomPanel == sidePanel)
                {
                    panel.CreateGeneralPanelLimit(bottomPanel, GeometryRestrictions.PortStb,
                        EnumIntersectPlane.VerticalPlaneZ);
                    return;
                }

                // Bottom equals hopper but not side. Unlike the corrugation case, the bottom is
                // limited PortStb here, not ForeAft.
                if (bottomPanel == hopperPanel && bottomPanel != sidePanel)
                {
                    panel.CreateGeneralPanelLimit(bottomPanel, GeometryRestrictions.PortStb,
                        EnumIntersectPlane.VerticalPlaneZ);
                    if (sidePanel != null)
                    {
                        panel.CreateGeneralPanelLimit(sidePanel, GeometryRestrictions.Down,
                            EnumIntersectPlane.VerticalPlaneZ);
                    }
                    else
                    {
                        panel.CreateGeneralPanelLimit(outerShellPanel, GeometryRestrictions.Down,
                            EnumIntersectPlane.VerticalPlaneZ);
                    }

                    return;
                }
                
                // Remaining case with bottom different from hopper. The bottom is limited fore/aft
                // on an X plane, the hopper is added if present, and then the side, or
                // outerShellPanel as fallback.
                panel.CreateGeneralPanelLimit(bottomPanel, GeometryRestrictions.ForeAft,
                    EnumIntersectPlane.VerticalPlaneX);
                if (hopperPanel != null)
                {
                    panel.CreateGeneralPanelLimit(hopperPanel, GeometryRestrictions.Down,
                        EnumIntersectPlane.VerticalPlaneZ);
                }

                if (sidePanel != null)
                {
                    panel.CreateGeneralPanelLimit(sidePanel, GeometryRestrictions.Down,
                        EnumIntersectPlane.VerticalPlaneZ);
                }
                else
                {
                    panel.CreateGeneralPanelLimit(outerShellPanel, GeometryRestrictions.Down,
                        EnumIntersectPlane.VerticalPlaneZ);
                }
            }
        }

        /// <summary>
        /// Creates the stool inner bottom panels and adds them to the model.
        /// </summary>
        public void CreateStoolInnerBottomPanel()
        {
            // Left, middle and right are created in that order. Each limit panel carries the
            // bulkhead's name as prefix, while its general panel, made with vertical projection
            // and offset "0m", gets a short name without it.
            GeneralLimitPanel3D panelInstance = CreateStoolInnerBottomLeftPanelInstance();
            GeneralPanel panel = panelInstance.CreateGeneralPanel(EnumProjection.Vertical, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Stool inner bottom Left";
            // Storing the panel in the reference is what later makes CreateLimits and
            // BuildGeometry act on it.
            StoolInnerBottomPanelLeft = panelInstance;

            panelInstance = CreateStoolInnerBottomPanelInstance();
            panel = panelInstance.CreateGeneralPanel(EnumProjection.Vertical, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Stool inner bottom";
            // The middle inner-bottom panel goes into StoolInnerBottomPanelTop, which the
            // corrugation limits refer to.
            StoolInnerBottomPanelTop = panelInstance;

            panelInstance = CreateStoolInnerBottomRightPanelInstance();
            panel = panelInstance.CreateGeneralPanel(EnumProjection.Vertical, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Stool inner bottom Right";
            StoolInnerBottomPanelRight = panelInstance;
        }

        /// <summary>
        /// Creates stool inner bottom panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateStoolInnerBottomPanelInstance()
        {
            // Each of the seven instance creators passes a different string to
            // CreateGeneralLimitPanel, and each prefixes the display name with this bulkhead's
            // Name.
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("StoolInnerBottomPanel");
            panel.Name = Name + " Stool inner bottom";
            return panel;
        }

        /// <summary>
        /// Creates stool inner bottom panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateStoolInnerBottomLeftPanelInstance()
        {
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("StoolInnerBottomPanelLeft");
            panel.Name = Name + " Stool inner bottom Left";
            return panel;
        }
        
        /// <summary>
        /// Creates stool inner bottom panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateStoolInnerBottomRightPanelInstance()
        {
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("StoolInnerBottomPanelRight");
            panel.Name = Name + " Stool inner bottom Right";
            return panel;
        }

        /// <summary>
        /// Creates the stool top panels and adds them to the model.
        /// </summary>
        public void CreateStoolTopPanel()
        {
            // Same three-step sequence as the inner bottom. The middle panel is stored in
            // StoolTopPanelBottom, which the corrugation limits refer to.
            GeneralLimitPanel3D panelInstance = CreateStoolTopPanelInstanceLeft();
            GeneralPanel panel = panelInstance.CreateGeneralPanel(EnumProjection.Vertical, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Stool top Left";
            StoolTopPanelLeft = panelInstance;

            panelInstance = CreateStoolTopPanelInstance();
            panel = panelInstance.CreateGeneralPanel(EnumProjection.Vertical, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Stool top";
            StoolTopPanelBottom = panelInstance;

            panelInstance = CreateStoolTopPanelInstanceRight();
            panel = panelInstance.CreateGeneralPanel(EnumProjection.Vertical, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Stool top Right";
            StoolTopPanelRight = panelInstance;
        }

        /// <summary>
        /// Creates stool top panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateStoolTopPanelInstance()
        {
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("StoolTop");
            panel.Name = Name + " Stool top";
            return panel;
        }

        /// <summary>
        /// Creates stool top panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateStoolTopPanelInstanceLeft()
        {
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("StoolTopLeft");
            panel.Name = Name + " Stool top Left";
            return panel;
        }

        /// <summary>
        /// Creates stool top panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateStoolTopPanelInstanceRight()
        {
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("StoolTopRight");
            panel.Name = Name + " Stool top right";
            return panel;
        }

        /// <summary>
        /// Creates the corrugation panel and adds it to the model.
        /// </summary>
        public GeneralLimitPanel3D CreateCorrugationPanel()
        {
            GeneralLimitPanel3D panelInstance = CreateCorrugationPanelInstance();
            // Only the corrugation uses a horizontal projection. Unlike the stool creators, this
            // method also returns the new limit panel.
            GeneralPanel panel = panelInstance.CreateGeneralPanel(EnumProjection.Horizontal, "0m");
            panel.IsMasterSlavePanels = false;
            panel.Name = "Corrugation";
            CorrugationPanel = panelInstance;
            return panelInstance;
        }

        /// <summary>
        /// Creates corrugation panel instance.
        /// </summary>
        public GeneralLimitPanel3D CreateCorrugationPanelInstance()
        {
            GeneralLimitPanel3D panel = CreateGeneralLimitPanel("Corrugation");
            panel.Name = Name + " Corrugation";
            return panel;
        }

        /// <summary>
        /// Meshes the seven stored panels in three batches that run one after another. Within a
        /// batch, panels are built concurrently, so meshGenerator and options are used from several
        /// threads at once.
        /// </summary>
        public override void BuildGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
        {
            // Reference values that are null are skipped by the ?. call, so panels that were never
            // created are simply not meshed.
            Parallel.ForEach(new List<GeneralPanel3DBase>
            {
                StoolTopPanelLeft.Value,
                StoolInnerBottomPanelLeft.Value
            },
                panel => { panel?.BuildGeometry(meshGenerator, options); });

            Parallel.ForEach(new List<GeneralPanel3DBase>
                {
                    StoolTopPanelBottom.Value,
                    StoolInnerBottomPanelTop.Value
                },
                panel => { panel?.BuildGeometry(meshGenerator, options); });

            // The last batch has three entries, the right-hand stool panels plus the corrugation.
            Parallel.ForEach(new List<GeneralPanel3DBase>
                {
                    StoolTopPanelRight.Value,
                    StoolInnerBottomPanelRight.Value,
                    CorrugationPanel.Value
                },
                panel => { panel?.BuildGeometry(meshGenerator, options); });
        }

        /// <summary>
        /// Base relations are updated first. The seven references are resolved only when the parent
        /// is a cross-section part, and are left as they are otherwise.
        /// </summary>
        public override void UpdateRelations()
        {
            base.UpdateRelations();

            if (this.GetParent() is CrossSectionPart)
            {
                ResolveReference(ref _stoolTopPanelLeft);
                ResolveReference(ref _stoolTopPanelBottom);
                ResolveReference(ref _stoolTopPanelRight);
                ResolveReference(ref _stoolInnerBottomPanelLeft);
                ResolveReference(ref _stoolInnerBottomPanelTop);
                ResolveReference(ref _stoolInnerBottomPanelRight);
                ResolveReference(ref _corrugationPanel);
            }
        }

        public override void CreateNewInstanceUndoRedoAction()
        {
            // Order matters: these values become the positional arguments of the
            // CreateVerticallyCorrugatedTransverseBulkhead script call. The top stool contributes
            // one height and three widths; the inner bottom contributes two heights and three
            // widths.
            var parameters = new List<object>()
            {
                this.CrossSectionPart, BulkheadParameters.XPosition,
                // Corrugation
                BulkheadParameters.VerticalCorrugation.Height, BulkheadParameters.VerticalCorrugation.FlangeWidth,
                BulkheadParameters.VerticalCorrugation.WidthProj,
                // StoolTop
                BulkheadParameters.StoolTop.HeightLeft,
                BulkheadParameters.StoolTop.WidthLeft, BulkheadParameters.StoolTop.WidthMid,
                BulkheadParameters.StoolTop.WidthRight,
                // StoolInnerBottom
                BulkheadParameters.StoolInnerBottom.HeightLeft,
                BulkheadParameters.StoolInnerBottom.HeightRight, BulkheadParameters.StoolInnerBottom.WidthLeft,
                BulkheadParameters.StoolInnerBottom.WidthMid, BulkheadParameters.StoolInnerBottom.WidthRight,
            };
            
            // The script text assigns the created bulkhead to ScriptableName, so replaying it
            // recreates the object under the same name.
            var scriptCommand = $"{ScriptableName} = " + GeometryScriptCommandsBase.GetScriptCommand(
                                    "CreateVerticallyCorrugatedTransverseBulkhead", null, parameters.ToArray());
                        
            // Passes the last position in the part's combined panels, Count - 1, along with the
            // script text, to the new-panel undo action.
            this.GetUndoRedoService().AddUndoRedoAction(new NewMultiGeneralScantlingsPanel3DUndoRedoAction(
                this.CrossSectionPart, this.CrossSectionPart.LongitudinalStructure, this,
                this.CrossSectionPart.CombinedPanels.Count - 1, ScriptableName, scriptCommand, null));
        }

        public override void CreateParametersCopiesTo(MultiGeneralPanel3D panelToCopyTo, TransformationInfo transInfo = null)
        {
            // Adds one new parameter set to the target for each set here, and each is copied with
            // the optional transformation.
            foreach (var crossSectionParameterBase in Parameters)
            {
                panelToCopyTo.CreateParameterSet<VerticallyCorrugatedTransverseBulkhead>()
                    .CopyFrom(crossSectionParameterBase, transInfo);
            }
        }

        /// <summary>
        /// Rebuilds the bulkhead from its parameters in one undo step, recorded as a script call; invalid parameters
        /// are logged as a warning and leave the bulkhead as it was.
        /// </summary>
        public void RegenerateFromParameters()
        {
            try
            {
                using (var undoTransaction = new GeometryUndoTransactionScope(ParentPart, Panels,
                           GeometryScriptCommandsBase.GetScriptCommand(ScriptableName + ".RegenerateFromParameters", null)))
                {
                    CreateVerticallyCorrugatedTransverseBulkheadCommand.RegenerateFromParameters(this);
                    // Complete is reached only if regeneration did not throw, so a failed rebuild
                    // leaves the transaction uncompleted.
                    undoTransaction.Complete();
                }
            }
            catch (System.Exception e)
            {
                // The exception is logged and not rethrown, so callers receive no failure signal
                // beyond the log entry.
                GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e, true, false, false);
            }
        }

        /// <summary>
        /// Text for deleting one bulkhead; the next method gives the text for several.
        /// </summary>
        public override string GetDeleteSegmentText() => "Delete bulkhead";

        public override string GetDeleteSegmentsText() => "Delete bulkheads";
    }
}
