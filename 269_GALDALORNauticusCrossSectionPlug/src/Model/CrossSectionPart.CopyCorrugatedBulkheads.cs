/*
 * Copies corrugated bulkheads and girder stringers into new children of this cross-section part,
 * creates plane transverse bulkheads, builds scantlings panels and mirrors part-specific
 * references. Each copy method follows the same order. It creates a fresh object through a factory
 * method, copies the top-level parameters, then creates and copies each panel and records the
 * source-to-copy pair in the shared ICopyMappings. Only after every panel exists does it refresh
 * panel relations. Every panel's CopyFrom receives the same mapping object that earlier panels
 * were already added to.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel, ICrossSectionPart, IGeometryPart
    {
        #region Private members

        /// <summary>
        /// Copy a vertically corrugated longitudinal bulkhead to another parameter set with the same settings.
        /// </summary>
        /// <param name="source">The parameter set we want to copy.</param>
        /// <param name="mapping">The mapping between source and target parameter.</param>
        /// <returns></returns>
        private VerticallyCorrugatedLongitudinalBulkhead3D CopyVerticallyCorrugatedBulkhead(VerticallyCorrugatedLongitudinalBulkhead3D source, ICopyMappings mapping)
        {
            // The factory gets the source name, and the name is then assigned again explicitly so
            // the copy carries exactly the source's name.
            VerticallyCorrugatedLongitudinalBulkhead3D newBulkhead = CreateVerticallyCorrugatedLongitudinalBulkhead(source.Name);
            newBulkhead.Name = source.Name;
            // Bulkhead-level parameters are copied before any panel is created or copied.
            newBulkhead.BulkheadParameters.CopyFrom(source.BulkheadParameters);

            // Each source panel is tested against the stool slots in a fixed order, and the first
            // match decides which creation method is used. A panel matching none of these slots is
            // not copied by this loop.
            foreach (GeneralPanel3DBase panel in source.Panels)
            {
                // Optional slots are tested with HasValue, while the mirrored slots below are
                // plain references tested against null.
                if (source.StoolTopPanelLeft.HasValue && panel == source.StoolTopPanelLeft.Value)
                {
                    GeneralPanel3D panelCopy = newBulkhead.CreateStoolTopPanelInstanceLeft(false)as GeneralPanel3D;
                    // The source reference is cast to GeneralPanel3D for copying. The null second
                    // argument and the shared mapping are passed on to the panel's own copy logic.
                    panelCopy.CopyFrom((GeneralPanel3D)source.StoolTopPanelLeft, null, mapping);
                    // Registering the pair lets later panel copies and the relation update below
                    // resolve this panel through the mapping.
                    mapping.AddNewMapping(source.StoolTopPanelLeft.Value, panelCopy);
                }
                else
                if (source.StoolTopPanelBottom.HasValue && panel == source.StoolTopPanelBottom.Value)
                {
                    GeneralPanel3D panelCopy = newBulkhead.CreateStoolTopPanelInstanceBottom(false) as GeneralPanel3D;
                    panelCopy.CopyFrom((GeneralPanel3D)source.StoolTopPanelBottom, null, mapping);
                    mapping.AddNewMapping(source.StoolTopPanelBottom.Value, panelCopy);
                }
                else
                if (source.StoolTopPanelBottomMirrored != null && panel == source.StoolTopPanelBottomMirrored)
                {
                    // The mirrored bottom stool panel is a transformed panel with its own creation
                    // method. It is registered under GeneralPanel3D so it lands in the same
                    // mapping type as the other panels.
                    GeneralPanel3DTransformed panelCopy = newBulkhead.CreateStoolTopPanelInstanceBottomMirrored();
                    panelCopy.CopyFrom(source.StoolTopPanelBottomMirrored, null, mapping);
                    mapping.AddNewMapping<GeneralPanel3D>(source.StoolTopPanelBottomMirrored, panelCopy);
                }
                else
                if (source.StoolTopPanelRight.HasValue && panel == source.StoolTopPanelRight.Value)
                {
                    // The creation method follows the source's kind. If the source right panel is
                    // an IGeneralPanel3DTransformed, a mirrored instance is created; otherwise a
                    // plain instance is created with false.
                    GeneralPanel3D panelCopy = (source.StoolTopPanelRight.Value is IGeneralPanel3DTransformed ?
                        newBulkhead.CreateStoolTopPanelInstanceRightMirrored() :
                        newBulkhead.CreateStoolTopPanelInstanceRight(false)) as GeneralPanel3D;
                    panelCopy.CopyFrom((GeneralPanel3D)source.StoolTopPanelRight, null, mapping);
                    mapping.AddNewMapping(source.StoolTopPanelRight.Value, panelCopy);
                }
                else
                if (source.StoolInnerBottomPanelLeft.HasValue && panel == source.StoolInnerBottomPanelLeft.Value)
                {
                    GeneralPanel3D panelCopy = newBulkhead.CreateStoolInnerBottomPanelInstanceLeft(false) as GeneralPanel3D;
                    panelCopy.CopyFrom((GeneralPanel3D)source.StoolInnerBottomPanelLeft, null, mapping);
                    mapping.AddNewMapping(source.StoolInnerBottomPanelLeft.Value, panelCopy);
                }
                else
                if (source.StoolInnerBottomPanelTop.HasValue && panel == source.StoolInnerBottomPanelTop.Value)
                {
                    GeneralPanel3D panelCopy = newBulkhead.CreateStoolInnerBottomPanelInstanceTop(false) as GeneralPanel3D;
                    panelCopy.CopyFrom((GeneralPanel3D)source.StoolInnerBottomPanelTop, null, mapping);
                    mapping.AddNewMapping(source.StoolInnerBottomPanelTop.Value, panelCopy);
                }
                else
                if (source.StoolInnerBottomPanelTopMirrored != null && panel == source.StoolInnerBottomPanelTopMirrored)
                {
                    // Same pattern as the mirrored top-bottom panel, applied to the inner-bottom
                    // top slot.
                    GeneralPanel3DTransformed panelCopy = newBulkhead.CreateStoolInnerBottomPanelInstanceTopMirrored() as GeneralPanel3DTransformed;
                    panelCopy.CopyFrom(source.StoolInnerBottomPanelTopMirrored, null, mapping);
                    mapping.AddNewMapping<GeneralPanel3D>(source.StoolInnerBottomPanelTopMirrored, panelCopy);
                }
                else
                if (source.StoolInnerBottomPanelRight.HasValue && panel == source.StoolInnerBottomPanelRight.Value)
                {
                    // The inner-bottom right panel uses the same transformed-or-plain choice as
                    // the stool top right panel.
                    GeneralPanel3D panelCopy = (source.StoolInnerBottomPanelRight.Value is IGeneralPanel3DTransformed ?
                        newBulkhead.CreateStoolInnerBottomPanelInstanceRightMirrored() :
                        newBulkhead.CreateStoolInnerBottomPanelInstanceRight(false)) as GeneralPanel3D;
                    panelCopy.CopyFrom((GeneralPanel3D)source.StoolInnerBottomPanelRight, null, mapping);
                    mapping.AddNewMapping(source.StoolInnerBottomPanelRight.Value, panelCopy);
                }
            }

            // The corrugation panel is handled after the loop and only when the source has one.
            // Unlike the stool panels, it is also assigned explicitly to the new bulkhead's slot.
            if (source.CorrugationPanel.HasValue)
            {
                GeneralLimitPanel3D panelCopy = newBulkhead.CreateCorrugationPanelInstance();
                panelCopy.CopyFrom((GeneralLimitPanel3D)source.CorrugationPanel, null, mapping);
                newBulkhead.CorrugationPanel = panelCopy;
                mapping.AddNewMapping(source.CorrugationPanel.Value, panelCopy);
            }
            // The corrugation delegate is set whether or not a corrugation panel was copied.
            newBulkhead.SetCorrugationDelegate();

            // Relations are refreshed only after all panels are created and mapped, so every
            // reference can resolve against the complete copy. Null entries in Panels are skipped.
            foreach (GeneralPanel3DBase panel in newBulkhead.Panels)
            {
                if (panel != null)
                    panel.UpdateRelations();
            }

            return newBulkhead;
        }

        /// <summary>
        /// Copy a vertically corrugated transverse bulkhead to another parameter set with the same settings.
        /// </summary>
        /// <param name="source">The parameter set we want to copy.</param>
        /// <param name="mapping">The mapping between source and target parameter.</param>
        /// <returns></returns>
        private VerticallyCorrugatedTransverseBulkhead3D CopyVerticallyCorrugatedTransverseBulkhead(VerticallyCorrugatedTransverseBulkhead3D source, ICopyMappings mapping)
        {
            // Unlike the longitudinal copy, every slot here is read through .Value with no
            // HasValue check, so the source is expected to have all seven panels filled.
            VerticallyCorrugatedTransverseBulkhead3D newBulkhead = CreateVerticallyCorrugatedTransverseBulkhead(source.Name);
            newBulkhead.Name = source.Name;
            newBulkhead.BulkheadParameters.CopyFrom(source.BulkheadParameters);

            // Each panel is created, copied, assigned to its slot on the new bulkhead and then
            // mapped, in that order.
            GeneralLimitPanel3D stoolTopPanelLeftCopy = newBulkhead.CreateStoolTopPanelInstanceLeft();
            stoolTopPanelLeftCopy.CopyFrom(source.StoolTopPanelLeft, mapping);
            newBulkhead.StoolTopPanelLeft = stoolTopPanelLeftCopy;
            mapping.AddNewMapping(source.StoolTopPanelLeft.Value, stoolTopPanelLeftCopy);

            GeneralLimitPanel3D stoolTopPanelBottomCopy = newBulkhead.CreateStoolTopPanelInstance();
            stoolTopPanelBottomCopy.CopyFrom(source.StoolTopPanelBottom, mapping);
            newBulkhead.StoolTopPanelBottom = stoolTopPanelBottomCopy;
            mapping.AddNewMapping(source.StoolTopPanelBottom.Value, stoolTopPanelBottomCopy);

            GeneralLimitPanel3D stoolTopPanelRightCopy = newBulkhead.CreateStoolTopPanelInstanceRight();
            stoolTopPanelRightCopy.CopyFrom(source.StoolTopPanelRight, mapping);
            newBulkhead.StoolTopPanelRight = stoolTopPanelRightCopy;
            mapping.AddNewMapping(source.StoolTopPanelRight.Value, stoolTopPanelRightCopy);

            GeneralLimitPanel3D stoolInnerBottomLeftPanelCopy = newBulkhead.CreateStoolInnerBottomLeftPanelInstance();
            stoolInnerBottomLeftPanelCopy.CopyFrom(source.StoolInnerBottomPanelLeft, mapping);
            newBulkhead.StoolInnerBottomPanelLeft = stoolInnerBottomLeftPanelCopy;
            mapping.AddNewMapping(source.StoolInnerBottomPanelLeft.Value, stoolInnerBottomLeftPanelCopy);

            GeneralLimitPanel3D stoolInnerBottomPanelTopCopy = newBulkhead.CreateStoolInnerBottomPanelInstance();
            stoolInnerBottomPanelTopCopy.CopyFrom(source.StoolInnerBottomPanelTop, mapping);
            newBulkhead.StoolInnerBottomPanelTop = stoolInnerBottomPanelTopCopy;
            mapping.AddNewMapping(source.StoolInnerBottomPanelTop.Value, stoolInnerBottomPanelTopCopy);

            GeneralLimitPanel3D stoolInnerBottomRightPanelCopy = newBulkhead.CreateStoolInnerBottomRightPanelInstance();
            stoolInnerBottomRightPanelCopy.CopyFrom(source.StoolInnerBottomPanelRight, mapping);
            newBulkhead.StoolInnerBottomPanelRight = stoolInnerBottomRightPanelCopy;
            mapping.AddNewMapping(source.StoolInnerBottomPanelRight.Value, stoolInnerBottomRightPanelCopy);

            // The corrugation panel is copied last, so every stool panel is already in the mapping
            // when its CopyFrom runs.
            GeneralLimitPanel3D corrugationPanelCopy = newBulkhead.CreateCorrugationPanelInstance();
            corrugationPanelCopy.CopyFrom(source.CorrugationPanel, mapping);
            newBulkhead.CorrugationPanel = corrugationPanelCopy;
            mapping.AddNewMapping(source.CorrugationPanel.Value, corrugationPanelCopy);

            // Refresh copied variables in panels.
            corrugationPanelCopy.UpdateRelations();
            stoolTopPanelLeftCopy.UpdateRelations();
            stoolTopPanelBottomCopy.UpdateRelations();
            stoolTopPanelRightCopy.UpdateRelations();
            stoolInnerBottomLeftPanelCopy.UpdateRelations();
            stoolInnerBottomPanelTopCopy.UpdateRelations();
            stoolInnerBottomRightPanelCopy.UpdateRelations();

            // Limits are created only after all seven panels exist and their relations are
            // refreshed.
            newBulkhead.CreateLimits();
            return newBulkhead;
        }

        /// <summary>
        /// Copy a girder stringer to another parameter set with the same settings.
        /// </summary>
        /// <param name="source">The parameter set we want to copy.</param>
        /// <param name="mapping">The mapping between source and target parameter.</param>
        /// <returns></returns>
        private GirderStringer3D CopyGirderStringer3D(GirderStringer3D source, ICopyMappings mapping)
        {
            // The copy is built as a single-skin girder of this cross-section and then given the
            // source's name.
            GirderStringer3D newGirderStringer = CreateSingleSkinGirderForCrossSection(source.Name);
            newGirderStringer.Name = source.Name;
            newGirderStringer.GirderStringerParameters.CopyFrom(source.GirderStringerParameters);

            // The web and flange panels are created separately on the new girder and copied from
            // the matching source panels with the shared mapping.
            GirderStringerWebPanel newWebPanel = newGirderStringer.CreateWebPanel(false);
            newWebPanel.CopyFrom(source.WebPanel, mapping);
            mapping.AddNewMapping(source.WebPanel, newWebPanel);

            GirderStringerFlangePanel newFlangePanel = newGirderStringer.CreateFlangePanel(false);
            newFlangePanel.CopyFrom(source.FlangePanel, mapping);
            mapping.AddNewMapping(source.FlangePanel, newFlangePanel);


            // Relations are refreshed after both panels are mapped, so references between web and
            // flange can resolve to the copies.
            newWebPanel.UpdateRelations();
            newFlangePanel.UpdateRelations();

            return newGirderStringer;
        }

        #endregion

        #region Creation

        /// <summary>
        /// Builds the bulkhead instance and then adds one general panel projected on Z at "0m". Its
        /// name is built from the bulkhead count at that moment; for example, a count of 2 gives
        /// "PlaneTransBulk2_GeneralPanel".
        /// </summary>
        private PlaneTransverseBulkhead3D CreateTransverseBulkhead(double xPosParameterInMeter, double xPosParameterInMilimeter, bool splitAtInnerStructure)
        {
            PlaneTransverseBulkhead3D newPlaneTransverseBulkhead = CreateTransverseBulkheadInstance(xPosParameterInMeter, xPosParameterInMilimeter, splitAtInnerStructure);
            var genPanel = newPlaneTransverseBulkhead.CreateGeneralPanel(EnumProjection.Z, "0m");
            genPanel.Initialize("PlaneTransBulk" + this.PlaneTransverseBulkheads.Count.ToString() + "_GeneralPanel", false, false);

            return newPlaneTransverseBulkhead;
        }

        private PlaneTransverseBulkhead3D CreateTransverseBulkheadInstance(double xPosParameterInMeter, double xPosParameterInMilimeter, bool splitAtInnerStructure)
        {
            // The child's scriptable name is the part's scriptable name plus "_PlaneTransBulk" and
            // the current count of plane transverse bulkheads, and the child is created under
            // "Geometry".
            PlaneTransverseBulkhead3D newPlaneTransverseBulkhead = this.CreateChild<PlaneTransverseBulkhead3D>(this.ScriptableName + "_PlaneTransBulk" + this.PlaneTransverseBulkheads.Count.ToString(), "Geometry");
            PlaneTransverseBulkhead bulk = newPlaneTransverseBulkhead.CreateParameterSet<PlaneTransverseBulkhead>();

            // Only the meter value feeds the parameter set. The millimeter value is used only for
            // the names below, so callers must pass consistent values because nothing converts
            // between them.
            bulk.SetInput(xPosParameterInMeter, splitAtInnerStructure);

            // Both the object and its parameter set get the same name. For example, 12500 mm gives
            // "PlaneTransBulk12500"; a fractional value is formatted with the current culture's
            // double formatting.
            newPlaneTransverseBulkhead.Name = "PlaneTransBulk" + xPosParameterInMilimeter;
            bulk.Name = "PlaneTransBulk" + xPosParameterInMilimeter;

            return newPlaneTransverseBulkhead;
        }
        #endregion

        #region Scantling

        /// <summary>
        /// Creates scantlings panel.
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="xMin"></param>
        /// <param name="xMax"></param>
        /// <returns>Panel.</returns>
        public virtual Panel CreateScantlingsPanel(SurfaceConceptBase surface, LengthParameter xMin, LengthParameter xMax)
        {
            // The panel is built on the first structural object, so StructuralObjects must hold at
            // least one entry. It uses the surface concept's underlying surface and vertical
            // strakes. The X range is bound by name to this part's XStart and XEnd parameters.
            Panel scantlingsPanel = CreatePanelHelper.CreatePanel(
                this.StructuralObjects[0],
                surface.Surface,
                new LengthParameter(this.ScriptableName + ".XStart"),
                new LengthParameter(this.ScriptableName + ".XEnd"),
                EnumStrakeDirection.Vertical);

            // The surface concept is added as a reference of the new panel.
            scantlingsPanel.AddReference(surface);

            return scantlingsPanel;
        }
        #endregion

        /// <summary>
        /// Collects the original and replacement surface references while mirroring, then records
        /// them together as one undo/redo step.
        /// </summary>
        protected override void MirrorPartSpecificReferences()
        {
            var originalSurfaces = new List<Reference<SurfaceConceptBase>>();
            var newSurfaces = new List<Reference<SurfaceConceptBase>>();

            // MirrorReferenceSurfaces fills both lists inside an InitializationScope. The undo
            // action is added only after the scope is disposed.
            using (new InitializationScope())
            {
                MirrorReferenceSurfaces(originalSurfaces, newSurfaces);
            }

            AddMirrorUndoRedoAction(originalSurfaces, newSurfaces);
        }
    }
}
