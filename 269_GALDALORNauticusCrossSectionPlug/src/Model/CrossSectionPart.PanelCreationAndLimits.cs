/*
 * Builds the structural panels of a cross-section part and finds which surfaces bound them.
 * Factory methods create a child panel in the part's "Geometry" category, give it a name, and
 * attach either start and end parameter sets or a single parameter set. The batch creators build
 * each panel inside an InitializationScope and record its undo action after that scope closes.
 * CreateMultiGeneralPanelTransformed makes a transformed copy that points at an untransformed
 * panel, or at the mapped copy of one. The limit lookups search reference surfaces by X range, use
 * the mirrored collections for negative Y, and fall back to searches by function type when no
 * range matches.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using GALDALOR.Nauticus.Hull.CsisModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : IParametricWorkspaceItem, IModel3DFacade, IGeometryPart, IWorkspaceItem, IHasUserNotes
    {
        #region Methods
        //Construction
        public T CreateParameterPanel<T>(string name) where T : GeneralParameterPanel3D
        {
            // The child's scriptable name is the part's name, an underscore and the suffix: a part
            // "CS1" with suffix "OuterShell" gives "CS1_OuterShell". The false goes to the same
            // CreateChild argument that CreateMultiGeneralPanelTransformed fills from
            // forceUseScriptableName.
            return CreateChild<T>(ScriptableName + "_" + name, "Geometry", false);
        }

        public OuterShell3D CreateOuterShell(string displayName)
        {
            // This factory and the four like it below use a fixed suffix, so a second call on the
            // same part asks CreateChild for the same scriptable name again. Unlike CreatePanel,
            // they open no InitializationScope and record no undo action.
            OuterShell3D panel = CreateParameterPanel<OuterShell3D>("OuterShell");
            panel.Name = displayName;
            panel.CreateParamtersStartEnd<OuterShell>();
            return panel;
        }

        public TopDeck3D CreateStrengthDeck(string displayName)
        {
            TopDeck3D panel = CreateParameterPanel<TopDeck3D>("StrengthDeck");
            panel.Name = displayName;
            panel.CreateParamtersStartEnd<StrengthDeck>();
            return panel;
        }

        public InnerBottomHopper3D CreateInnerBottomHopper(string displayName)
        {
            InnerBottomHopper3D panel = CreateParameterPanel<InnerBottomHopper3D>("InnerBottomHopper");
            panel.Name = displayName;
            panel.CreateParamtersStartEnd<InnerBottomHopper>();
            return panel;
        }

        public InnerBottomSide3D CreateInnerBottomSide(string displayName)
        {
            InnerBottomSide3D panel = CreateParameterPanel<InnerBottomSide3D>("InnerBottomSide");
            panel.Name = displayName;
            panel.CreateParamtersStartEnd<InnerBottomSide>();
            return panel;
        }

        public TopWingTank3D CreateTopWingTank(string displayName)
        {
            TopWingTank3D panel = CreateParameterPanel<TopWingTank3D>("TopWingTank");
            panel.Name = displayName;
            panel.CreateParamtersStartEnd<TopWingTank>();
            return panel;
        }

        public List<GeneralParameterPanel3D> CreatePanel<T1, T2, T3>(List<T1> entries)
            where T1 : PlaneTwoPointsAxis
            where T2 : PlanePanelParameters
            where T3 : GeneralParameterPanel3D
        {
            // Each panel is added to the result before its parameters are set, so an exception
            // part way through setup leaves the list with a panel that is only partly configured.
            List<GeneralParameterPanel3D> panels = new List<GeneralParameterPanel3D>();
            foreach (T1 entry in entries)
            {
                T3 panel;
                using (new InitializationScope(false, false))
                {
                    // The entry ID is both the scriptable suffix and the display name, so two
                    // entries with the same ID ask for the same child name.
                    panel = this.CreateParameterPanel<T3>((entry as PlaneTwoPointsAxis).ID);
                    panels.Add(panel);
                    panel.Name = entry.ID;
                    panel.CreateParamtersStartEnd<T2>();
                    // Both the first and the last T2 parameter set receive the same arguments,
                    // taken from PositionStartParameter. If only one T2 set exists, First and Last
                    // are the same object and it is set twice.
                    panel.Parameters.OfType<T2>().First()
                        .SetInput(entry.PositionStartParameter, entry.SplitAtInnerStructure, entry.FunctionType,
                            entry.FunctionType2, entry.WaterTight);
                    panel.Parameters.OfType<T2>().Last()
                        .SetInput(entry.PositionStartParameter, entry.SplitAtInnerStructure, entry.FunctionType,
                            entry.FunctionType2, entry.WaterTight);
                }

                // The undo action is recorded only after the InitializationScope is disposed, so
                // it covers the fully configured panel.
                panel.CreateNewInstanceUndoRedoAction();
            }

            return panels;
        }

        public void CreatePlaneTransverseBulkheads(List<TransversePlane> entries)
        {
            // One undo scope wraps the whole batch. Complete is reached only if every entry is
            // created without an exception.
            using (var undoScope = BeginUndoScope())
            {
                using (var entriesEnum = entries.GetEnumerator())
                {
                    while (entriesEnum.MoveNext())
                    {
                        PlaneTransverseBulkhead3D planeTransverseBulkhead;
                        using (new InitializationScope(false, false))
                        {
                            var posPar = entriesEnum.Current.XPositionParameter;
                            // The X position is passed both in metres and in millimetres, from the
                            // same parameter. The split flag is read through .Value, so the
                            // entry's SplitAtInnerStructure must not be null.
                            planeTransverseBulkhead = this.CreateTransverseBulkhead(posPar.ValueInMeter, posPar.ValueInMillimeter,
                                entriesEnum.Current.SplitAtInnerStructure.Value);
                        }

                        planeTransverseBulkhead.CreateNewInstanceUndoRedoAction();
                    }
                }

                undoScope.Complete();
            }
        }

        public HorizontallyCorrugatedLongitudinalBulkhead3D CreateHorizontallyCorrugatedLongitudinalBulkhead(string scriptableName, string displayName)
        {
            HorizontallyCorrugatedLongitudinalBulkhead3D panel = null;
            using (new InitializationScope(false, false))
            {
                // Here the caller's scriptableName is used as the suffix, while the display name
                // is set separately.
                panel = this.CreateParameterPanel<HorizontallyCorrugatedLongitudinalBulkhead3D>(scriptableName);
                panel.Name = displayName;

                panel.CreateParamtersStartEnd<HorizontallyCorrugatedLongitudinalBulkhead>();
            }

            panel.CreateNewInstanceUndoRedoAction();
            return panel;
        }

        public VerticallyCorrugatedTransverseBulkhead3D CreateVerticallyCorrugatedTransverseBulkhead(string name)
        {
            // Unlike the other creators, this one passes the name to CreateChild unchanged,
            // without the part-name prefix. It attaches one parameter set instead of start and end
            // sets, and records no undo action.
            VerticallyCorrugatedTransverseBulkhead3D panel = CreateChild<VerticallyCorrugatedTransverseBulkhead3D>(name, "Geometry", false);
            panel.CreateParameterSet<VerticallyCorrugatedTransverseBulkhead>();
            return panel;
        }

        public VerticallyCorrugatedLongitudinalBulkhead3D CreateVerticallyCorrugatedLongitudinalBulkhead(string panelName)
        {
            VerticallyCorrugatedLongitudinalBulkhead3D panel = null;
            using (new InitializationScope(false, false))
            {
                // The part-name prefix is added by hand because this method calls CreateChild
                // directly instead of going through CreateParameterPanel.
                panel = CreateChild<VerticallyCorrugatedLongitudinalBulkhead3D>(ScriptableName + "_" + panelName, "Geometry", false);
                panel.CreateParameterSet<VerticallyCorrugatedLongitudinalBulkhead>();
            }

            panel.CreateNewInstanceUndoRedoAction();
            return panel;
        }

        public GirderStringer3D CreateSingleSkinGirderForCrossSection(string panelName)
        {
            // Same naming as CreateParameterPanel with a single GirderStringer parameter set. It
            // opens no InitializationScope and records no undo action.
            GirderStringer3D panel = CreateChild<GirderStringer3D>(ScriptableName + "_" + panelName, "Geometry", false);
            panel.CreateParameterSet<GirderStringer>();
            return panel;
        }

        public GeneralPanel CreateGeneralPanelStart(GeneralPanel3DBase panel)
        {
            // Start and end panels are projected along X and named with a dot instead of an
            // underscore: part "CS1" gives "CS1.XStart", labelled "Aft", and "CS1.XEnd", labelled
            // "Fwd".
            return panel.CreateGeneralPanel(EnumProjection.X, ScriptableName + ".XStart", "Aft");
        }

        public GeneralPanel CreateGeneralPanelEnd(GeneralPanel3DBase panel)
        {
            return panel.CreateGeneralPanel(EnumProjection.X, ScriptableName + ".XEnd", "Fwd");
        }

        public override MultiGeneralPanel3D CreateMultiGeneralPanelTransformed(MultiGeneralPanel3D origPanel,
            string scriptableName, string name, bool forceUseScriptableName = false, TransformationInfo transInfo = null,
            ICopyMappings multiPanelMap = null)
        {
            IMultiGeneralPanel3DTransformed transPanel;
            // The transformed child type follows the source's runtime type, and the first matching
            // test wins. Any other MultiGeneralPanel3D gets the generic
            // MultiGeneralPanel3DTransformed.
            if (origPanel is GirderStringer3D)
                transPanel = CreateChild<GirderStringer3DTransformed>(scriptableName, "Geometry", forceUseScriptableName);
            else if (origPanel is VerticallyCorrugatedLongitudinalBulkhead3D)
                transPanel = CreateChild<VerticallyCorrugatedLongitudinalBulkhead3DTransformed>(scriptableName, "Geometry", forceUseScriptableName);
            else if (origPanel is VerticallyCorrugatedTransverseBulkhead3D)
                transPanel = CreateChild<VerticallyCorrugatedTransverseBulkhead3DTransformed>(scriptableName, "Geometry", forceUseScriptableName);
            else
                transPanel = CreateChild<MultiGeneralPanel3DTransformed>(scriptableName, "Geometry", forceUseScriptableName);

            transPanel.Name = name;
            // If the source is not itself transformed, the new panel points at it directly.
            // Otherwise the reference is rebuilt from the source's own reference.
            if (!(origPanel is IMultiGeneralPanel3DTransformed trPanel))
            {
                transPanel.ReferencePanel.Panel = origPanel;
                if (transInfo != null)
                {
                    transPanel.ReferencePanel.Modification = transInfo.Modification;
                    transPanel.ReferencePanel.Axis = transInfo.Axis;

                    // Only the coordinate normal to the chosen plane is set. For a YZ plane the
                    // value becomes ValueX, for XZ it becomes ValueY, and for XY it becomes
                    // ValueZ. Any other axis value sets no coordinate.
                    if (transInfo.Axis == EnumIntersectPlane.YZ)
                    {
                        transPanel.ReferencePanel.ValueX = new LengthParameter(transInfo.TransformationValue);
                    }
                    else if (transInfo.Axis == EnumIntersectPlane.XZ)
                    {
                        transPanel.ReferencePanel.ValueY = new LengthParameter(transInfo.TransformationValue);
                    }
                    else if (transInfo.Axis == EnumIntersectPlane.XY)
                    {
                        transPanel.ReferencePanel.ValueZ = new LengthParameter(transInfo.TransformationValue);
                    }
                    // A centreline reflection changes the source panel too: the source is marked
                    // ReflectionAtCenterLine and the copy is set to N.
                    if (transInfo.IsReflectionAboutCentreLine())
                    {
                        origPanel.Symmetry.Value = EnumSymmetry.ReflectionAtCenterLine;
                        transPanel.Symmetry.Value = EnumSymmetry.N;
                    }
                }
                // Parameter sets are copied from the source even when transInfo is null. In that
                // case only the Panel reference has been set.
                origPanel.CreateParametersCopiesTo((MultiGeneralPanel3D)transPanel, transInfo);
            }
            else
            {
                /**
                * Goal of below code:	In cases where the origPanel is already a transformed panel,
				*						the reference needs to point to the original panel and not the transformed panel.
				* 
				* This goal is achieved by getether with 'MultipanelMap' to get a reference to the
                * copied panel of the original transformed panel. 'MultiPanelMap' is a dictionary
                * which has keys pointing to the original panels and the values being the copies
                * of those panels.
                * 
                * The 'origPanel' is the panel for which the Transformed panel is being generated.
                * If the 'origPanel' is not already a transformed panel, the reference and its values
                * are directly copied.
                * If the 'origPanel' is a transformed panel already, the MultiPanelMap is used to get
                * a reference to the new copy of the original panel and then its values are copied.
                * The reference to the transformed panel itself and the 'modifcation' flag are then
                * copied over.
                */

                var orig = multiPanelMap?.GetCopy<MultiGeneralPanel3D>(trPanel.ReferencePanel.Panel.Value);

                // When multiPanelMap is null, orig is null and the reference panel is set to null.
                transPanel.ReferencePanel.Panel = orig;
                transPanel.ReferencePanel.Modification = trPanel.ReferencePanel.Modification;
                transPanel.ReferencePanel.Axis = trPanel.ReferencePanel.Axis;
                if (trPanel.ReferencePanel.Axis == EnumIntersectPlane.YZ)
                {
                    // Each value is rebuilt from the expression text of the source's value, so the
                    // copy gets its own LengthParameter object.
                    transPanel.ReferencePanel.ValueX =
                        new LengthParameter(trPanel.ReferencePanel.ValueX.Expression);
                }
                else if (trPanel.ReferencePanel.Axis == EnumIntersectPlane.XZ)
                {
                    transPanel.ReferencePanel.ValueY =
                        new LengthParameter(trPanel.ReferencePanel.ValueY.Expression);
                }
                else if (trPanel.ReferencePanel.Axis == EnumIntersectPlane.XY)
                {
                    transPanel.ReferencePanel.ValueZ =
                        new LengthParameter(trPanel.ReferencePanel.ValueZ.Expression);
                }

                transPanel.Symmetry.Value = origPanel.Symmetry.Value;

                // trPanel is origPanel matched by the pattern above, and origPanel is declared as
                // MultiGeneralPanel3D, so this cast always succeeds here. Parameters are copied
                // from the source panel itself.
                if ((trPanel as MultiGeneralPanel3D) != null)
                    (trPanel as MultiGeneralPanel3D).CreateParametersCopiesTo((MultiGeneralPanel3D)transPanel, transInfo);
            }

            return (MultiGeneralPanel3D)transPanel;
        }

        public SurfaceConceptBase GetOuterShellSideLimitReferenceSurface(double xPos, double? yPos = null)
        {
            // A null yPos makes the comparison false, so no Y, and also Y = 0, fall on the
            // non-mirrored side. For example, yPos = -3 gives starboard and the mirrored
            // references are searched.
            return GetOuterShellSideLimitReferenceSurface(xPos, yPos < 0 && yPos.HasValue);
        }

        /// <summary>
        /// Both loops return the first surface whose bounding box spans xPos, ends included. Where
        /// two boxes touch at the same X, the one that comes first in the collection wins. If none
        /// spans xPos, the result is null.
        /// </summary>
        public SurfaceConceptBase GetOuterShellSideLimitReferenceSurface(double xPos, bool onStarboard)
        {
            if (onStarboard)
            {
                foreach (var surfRef in BottomSideReferencesMirrored)
                {
                    var bbIbs = surfRef.Value.Surface.GetBoundingBox();
                    if (bbIbs.MinPoint.X <= xPos && xPos <= bbIbs.MaxPoint.X)
                    {
                        return surfRef.Value;
                    }
                }
            }
            else
            {
                foreach (var surfRef in BottomSideReferences)
                {
                    var bbIbs = surfRef.Value.Surface.GetBoundingBox();
                    if (bbIbs.MinPoint.X <= xPos && xPos <= bbIbs.MaxPoint.X)
                    {
                        return surfRef.Value;
                    }
                }
            }

            return null;
        }
        public SurfaceConceptBase GetDeckLimitReferenceSurface(double xPos, double? yPos = null)
        {
            // Non-negative or missing Y searches DeckReferences, and negative Y searches
            // DeckReferencesMirrored. This matches the side rule of
            // GetOuterShellSideLimitReferenceSurface.
            if (yPos == null || yPos.Value >= 0)
            {
                foreach (var surfRef in DeckReferences)
                {
                    var bbIbs = surfRef.Value.Surface.GetBoundingBox();
                    if (bbIbs.MinPoint.X <= xPos && xPos <= bbIbs.MaxPoint.X)
                    {
                        return surfRef.Value;
                    }
                }
            }
            else
            {
                foreach (var surfRef in DeckReferencesMirrored)
                {
                    var bbIbs = surfRef.Value.Surface.GetBoundingBox();
                    if (bbIbs.MinPoint.X <= xPos && xPos <= bbIbs.MaxPoint.X)
                    {
                        return surfRef.Value;
                    }
                }
            }

            return null;
        }

        public string GetOuterShellSideLimit(double xPos, bool onStarboardSide)
        {
            // A null result here means no reference surface spans xPos, so the method falls back
            // to outer-shell panels.
            var surfaceConcept = GetOuterShellSideLimitReferenceSurface(xPos, onStarboardSide);
            if (surfaceConcept == null)
            {
                foreach (var panel in FindAllGeneralPanels(EnumSurfaceFunctionType.OUTERSHELL, 0))
                {
                    if (onStarboardSide)
                    {
                        // The fallback picks panels by side only, not by xPos. On starboard it
                        // takes the first panel whose maximum Y is below Tolerance.Snap1D, meaning
                        // it lies on the negative-Y side within tolerance.
                        if (panel.GetBoundingBox().MaxPoint.Y < Tolerance.Snap1D)
                            return panel.ScriptableName;
                    }

                    if (!onStarboardSide)
                    {
                        // On the port side the fallback takes the first panel whose minimum Y is
                        // above -Tolerance.Snap1D.
                        if (panel.GetBoundingBox().MinPoint.Y > -Tolerance.Snap1D)
                            return panel.ScriptableName;
                    }
                }
            }

            // This line is reached only if the fallback found no panel, or if a reference surface
            // was found. A failed fallback returns null.
            return surfaceConcept?.ScriptableName;
        }
        public string GetOuterShellDeckLimit(double xPos)
        {
            // No Y is passed, so only the non-mirrored DeckReferences are searched before falling
            // back to the first DeckGeneral surface concept.
            var surfaceConcept = GetDeckLimitReferenceSurface(xPos) ?? FindSurfaceConcept(EnumSurfaceFunctionType.DeckGeneral, 0);
            // The as-cast returns null if the fallback's object is not a SurfaceConceptBase, and
            // the method then returns null.
            return (surfaceConcept as SurfaceConceptBase)?.ScriptableName;
        }
        #endregion
    }
}
