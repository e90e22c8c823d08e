/*
 * Supports a cross-section structural part: it finds the aft snap node where the strength deck
 * meets the outer shell, adds bottom-side and deck references to the panels a panel may reference,
 * and copies one cross-section part into another. CopyFrom first copies parameters, materials and
 * template lists through CopyPropertiesFrom, then runs the base copy with a fresh mapping, then
 * copies analysis positions with that same mapping. CopySurfacesFrom overrides the surface copy.
 * It walks the source panels in sorted order, sends each to a copy routine chosen by its type, and
 * records each source-to-copy pair in the mapping. Panels that belong to a combined multi-panel
 * parent are copied once, through that parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.ExportImportHMX;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel
    {
        /// <summary>
        /// Gets snap node for sniped end of deck panel on Outer shell
        /// </summary>
        /// <param name="onStarboardSide"></param>
        /// <returns></returns>
        public UVNode GetStrengthDeckSnapNodeAft(bool onStarboardSide)
        {
            // On the starboard side, the first transformed panel built on the outer shell decides
            // the result. If no surface is such a panel, the method returns null.
            if (onStarboardSide)
            {
                foreach (var surface in Surfaces)
                {
                    var genPanTransformed = surface as GeneralPanel3DTransformed;
                    if (genPanTransformed != null)
                    {
                        if (genPanTransformed.ReferencePanel.Panel.Value == this.OuterShell && !genPanTransformed.UseReferenceSurface.Value) // on starboard side not opposite 
                        {
                            return OuterShell3D.GetTopDeckSnapNodeAftOnStarboardSide(genPanTransformed);
                        }
                    }
                    

                    // A mirrored copy of the outer shell ends the search with null, so later
                    // surfaces are never examined.
                    if (genPanTransformed != null && (genPanTransformed.ReferencePanel.Panel.Value ==this.OuterShell && genPanTransformed.UseReferenceSurface.Value ))
                    {

                        return null; // no bevel for opposite platform
                    }
                    
                }
                return null;
            }
            // On the port side the outer shell answers directly; the null-conditional gives null
            // when the part has no outer shell.
            return this.OuterShell?.GetStrengthDeckSnapNodeAft();
        }

        public override List<SurfaceConceptBase> GetReferenceablePanels(GeneralPanel3DBase panel)
        {
            // Bottom-side and deck references are appended after the base entries without removing
            // duplicates.
            var panels = base.GetReferenceablePanels(panel);
            panels.AddRange(BottomSideReferences.Select(s => s.Value));
            panels.AddRange(DeckReferences.Select(s => s.Value));

            return panels;
        }

        /// <summary>
        /// The override is empty, so calling it registers no data flow relations for this part.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {

        }

        protected void CopyPropertiesFrom(CrossSectionPart part)
        {
            // A null source leaves this part unchanged.
            if (part == null) return;
            // This mapping pairs the source part with this one for the parameter copies below
            // only; CopyFrom builds a separate mapping for the surface copy.
            var copyMappings = new CopyMapping();
            copyMappings.AddNewMapping(part, this);

            this.StandardSpan.CopyFrom(part.StandardSpan, copyMappings);
            this.StandardSpacing.CopyFrom(part.StandardSpacing, copyMappings);
            this.Position.CopyFrom(part.Position, copyMappings);
            this.XStart.CopyFrom(part.XStart, copyMappings);
            this.XEnd.CopyFrom(part.XEnd, copyMappings);
            this.SecondXStart.CopyFrom(part.SecondXStart, copyMappings);
            this.SecondXEnd.CopyFrom(part.SecondXEnd, copyMappings);
            // The flag is copied by value rather than through CopyFrom, so no mapping is involved.
            this.IsStandardSpanAppliedParameter.Value = part.IsStandardSpanAppliedParameter.Value;
            this.CorrAddUserSpecified = part.CorrAddUserSpecified;
            UseDefaultMaterialForHGStrengthCalc.CopyFrom(part.UseDefaultMaterialForHGStrengthCalc, copyMappings);

            // The materials are assigned directly instead of going through CopyFrom with the
            // mapping.
            Material_AbDeck = part.Material_AbDeck;
            Material_Deck = part.Material_Deck;
            Material_Between = part.Material_Between;
            Material_Bottom = part.Material_Bottom;


            //copy the strength material thickness used by calulation programs
            HTSteelZoneLetProgramDetect.CopyFrom(part.HTSteelZoneLetProgramDetect, copyMappings);
            HSSteel_Bottom.CopyFrom(part.HSSteel_Bottom, copyMappings);
            HSSteel_Deck.CopyFrom(part.HSSteel_Deck, copyMappings);

            //copy the continous strength material above deck on sides

            ContStrengthMembAboveDeckLetProgramDetect.CopyFrom(part.ContStrengthMembAboveDeckLetProgramDetect, copyMappings);
            ContStrengthMembAboveDeck.CopyFrom(part.ContStrengthMembAboveDeck, copyMappings);
            ContStrenghtMemb_DistFromCL.CopyFrom(part.ContStrenghtMemb_DistFromCL, copyMappings);
            ContStrengthMemb_HeightAboveBL.CopyFrom(part.ContStrengthMemb_HeightAboveBL, copyMappings);



            // The end connection, shear connection and material collections are assigned whole,
            // while the slot and bracket templates below are appended. Any templates this part
            // already holds are therefore kept, and the same entries can occur twice.
            UsedEndConnections = part.UsedEndConnections;
            UsedShearConnections = part.UsedShearConnections;
            UsedMaterials = part.UsedMaterials;
            UsedSlotTemplates.AddRange(part.UsedSlotTemplates);
            UsedBracketTemplates.AddRange(part.UsedBracketTemplates);
            EnumCacheState = part.EnumCacheState;
            CurrentXmlVersion = part.CurrentXmlVersion;
            // A source that uses the old global connection format is reset to Undefined; any other
            // origin is copied unchanged.
            CsOrigin = (part.CsOrigin == CSOrigin.GlobalModelUseOldConnectionFormat) ? CSOrigin.Undefined : part.CsOrigin; //means that it is not from global
            IsWithinCylindricalExtentOfShip = part.IsWithinCylindricalExtentOfShip;
            IcreasedPermHGStressOutsideMidshipRegion = part.IcreasedPermHGStressOutsideMidshipRegion;
        }

        public virtual void CopyFrom(CrossSectionPart part)
        {
            // Parameters are copied before the surfaces, and analysis positions are copied last,
            // receiving the mapping filled by the base copy.
            CopyPropertiesFrom(part);
            var copyMappings = new CopyMapping();
            base.CopyFrom(part, copyMappings);
            CopyAnalysisPositionsFrom(part, copyMappings);
        }

        /// <summary>
        /// Decides whether this member panel is the one that triggers copying its combined parent.
        /// For a vertically corrugated longitudinal bulkhead, only its corrugation panel does; for
        /// any other multi-panel parent, any member does.
        /// </summary>
        protected bool DoCopyCombinedParent(MultiGeneralPanel3D multiParent, GeneralPanel3DBase genPanel)
        {
            if (multiParent is VerticallyCorrugatedLongitudinalBulkhead3D vclb)
            {
                return genPanel == vclb.CorrugationPanel.Value;
            }

            return true;
        }

        protected override void CopySurfacesFrom(GeometryPartConceptModel part, ICopyMappings mapping, TransformationInfo transInfo = null)
        {
            // The first pass collects each distinct multi-panel ancestor among the sorted panels,
            // so the second pass can copy each one only once.
            var sortedList = part.PanelsToSortedList();
            var multiParents = new HashSet<MultiGeneralPanel3D>();
            foreach (var surf in sortedList)
            {
                if (surf is GeneralPanel3DBase genPanel)
                {
                    var multiParent = genPanel.GetAncestor<MultiGeneralPanel3D>();
                    if (multiParent != null)
                    {
                        multiParents.Add(multiParent);
                    }
                }
            }

            foreach (var surf in sortedList)
            {
                if (surf is GeneralPanel3DBase genPanel)
                {
                    var multiParent = genPanel.GetAncestor<MultiGeneralPanel3D>();
                    if (multiParent != null)
                    {
                        // Each parent is copied when its triggering member is reached and is then
                        // removed from the set. Example: a corrugated bulkhead has three members
                        // and its corrugation panel is second. The first member is skipped, the
                        // second copies the parent, and the third finds the parent already gone.
                        if (multiParents.Contains(multiParent) && DoCopyCombinedParent(multiParent, genPanel))
                        {
                            CopyCombinedPanel(multiParent, mapping);
                            multiParents.Remove(multiParent);
                        }
                        // Member panels are never copied on their own, and no mapping is added
                        // here for the member.
                        continue;
                    }

                    // Transformed panels are tested before the specific types and copied
                    // generically. Their pair is recorded only when the copy is not null.
                    if (genPanel is IGeneralPanel3DTransformed)
                    {
                        var newPanel = CopyPanel(genPanel, genPanel.ScriptableName, genPanel.Name, mapping);
                        if (newPanel != null)
                        {
                            mapping.AddNewMapping(surf, newPanel);
                        }

                        continue;
                    }

                    // The first type that matches wins, so a panel matching several of these types
                    // goes to the earliest branch.
                    if (genPanel is OuterShell3D outerShell)
                    {
                        var newPanel = CopyOuterShell(outerShell, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is TopDeck3D deck)
                    {
                        var newPanel = CopyStrengthDeck(deck, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is Deck3D platform)
                    {
                        var newPanel = CopyDeck(platform, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is LongGirder3D longGirder)
                    {
                        var newPanel = CopyLongGirder(longGirder, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is InnerBottomHopper3D innerBottomHopper)
                    {
                        var newPanel = CopyInnerBottomHopper(innerBottomHopper, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is InnerBottomSide3D innerBottomSide)
                    {
                        var newPanel = CopyInnerBottomSide(innerBottomSide, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is PlaneLongitudinalBulkhead3D titanicParameter)
                    {
                        var newPanel = CopyPlaneLongitudinalBulkhead(titanicParameter, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is Stringer3D stringer)
                    {
                        var newPanel = CopyStringer(stringer, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is TopWingTank3D topWingTank3D)
                    {
                        var newPanel = CopyTopWingTank(topWingTank3D, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else if (genPanel is PlaneTransverseBulkhead3D transBulk)
                    {
                        var newPanel = CopyPlaneTransverseBulkhead(transBulk, mapping);
                        mapping.AddNewMapping(surf, newPanel);

                    }
                    else if (genPanel is HorizontallyCorrugatedLongitudinalBulkhead3D hclb)
                    {
                        var newPanel = CopyHorizontallyCorrugatedLongitidinalBulkhead(hclb, mapping);
                        mapping.AddNewMapping(surf, newPanel);
                    }
                    else
                    {
                        // Any other panel is copied by its scriptable name and name. A null result
                        // is not mapped.
                        var newPanel = CopyPanel(genPanel, genPanel.ScriptableName, genPanel.Name, mapping);
                        if (newPanel != null)
                        {
                            mapping.AddNewMapping(surf, newPanel);
                        }

                    }
                    continue;
                }
                // Surfaces that are not general panels copy themselves. This is the only copy in
                // the method that receives transInfo.
                var copiedSurf = surf.CreateCopy(part, surf.Name, mapping, transInfo);
                if (copiedSurf != null)
                {
                    mapping.AddNewMapping(surf, copiedSurf);
                }
            }

            // Location planes are updated only after every surface has been copied and mapped, so
            // they see the complete mapping.
            UpdateLocationPlanesAfterCoping(mapping);

        }
    }
}
