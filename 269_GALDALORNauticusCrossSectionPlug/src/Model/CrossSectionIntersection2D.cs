/*
 * Builds 2D reference curves for a cross-section part and registers each one on this intersection
 * through the base class's AddCurveReference. Every curve comes from a static
 * CrossSectionCommandBase factory and is projected with this intersection's ProjectionValue. Two
 * internal entry points feed it: one for the outer shell reference groups and one for vertically
 * corrugated longitudinal bulkheads. Curves are appended in the order the calls make them, and no
 * state is kept here beyond the base class.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    [Serializable]
    public class CrossSectionIntersection2D : GeometryConceptIntersection2D
    {
        public CrossSectionIntersection2D() { }
        /// <summary>
        /// Serialization constructor; all state is restored by the base class.
        /// </summary>
        public CrossSectionIntersection2D(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region Outer shell CreateReferenceHullCurves
        /// <summary>
        /// Builds up to four outer shell curves: bottom/side and deck, each plain and mirrored. A
        /// group with no references produces no curve.
        /// </summary>
        internal void CreateOuterShellReferenceCurves(CrossSectionPart part)
        {
            // This guard matters because sRefList[0] below would throw on an empty list.
            if (part.BottomSideReferences.Count > 0)
            {
                // The Value of each reference is collected in the group's order and passed to the
                // factory.
                var sRefList = part.BottomSideReferences.Select(sRef => sRef.Value).ToList();
                // The scantlings panel always comes from the first reference in the group.
                var crvBottomSide = Commands.CrossSectionCommandBase.CreateReferenceHullCurve(
                    sRefList,
                    part.GetScantlingsPanel(sRefList[0]),
                    part.Name + "_OuterShellBottomSideAft",
                    ProjectionValue,
                    EnumSortCriterion.ID);
                // Across the method, curves are registered in a fixed order: bottom/side, deck,
                // mirrored bottom/side, mirrored deck, skipping any empty group.
                AddCurveReference(crvBottomSide);
            }

            // The deck curve sorts by JD, while the bottom/side curve sorts by ID.
            if (part.DeckReferences.Count > 0)
            {
                var sRefList = part.DeckReferences.Select(sRef => sRef.Value).ToList();
                var crvDeck = Commands.CrossSectionCommandBase.CreateReferenceHullCurve(
                    sRefList,
                    part.GetScantlingsPanel(sRefList[0]),
                    part.Name + "_OuterShellDeckAft",
                    ProjectionValue,
                    EnumSortCriterion.JD);
                AddCurveReference(crvDeck);
            }

            // Mirrored groups are checked on their own, so a mirrored curve can exist without its
            // plain counterpart, and the reverse.
            if (part.BottomSideReferencesMirrored.Count > 0)
            {
                var sRefList = part.BottomSideReferencesMirrored.Select(sRef => sRef.Value).ToList();
                var crvBottomSideMirrored = Commands.CrossSectionCommandBase.CreateReferenceHullCurve(
                    sRefList,
                    part.GetScantlingsPanel(sRefList[0]),
                    part.Name + "_OuterShellBottomSideMirroredAft",
                    ProjectionValue,
                    EnumSortCriterion.ID);
                AddCurveReference(crvBottomSideMirrored);
            }

            if (part.DeckReferencesMirrored.Count > 0)
            {
                var sRefList = part.DeckReferencesMirrored.Select(sRef => sRef.Value).ToList();
                // The mirrored deck sorts by JS, where the plain deck uses JD.
                var crvDeckMirrored = Commands.CrossSectionCommandBase.CreateReferenceHullCurve(
                    sRefList,
                    part.GetScantlingsPanel(sRefList[0]),
                    part.Name + "_OuterShellDeckMirroredAft",
                    ProjectionValue,
                    EnumSortCriterion.JS);

                // Each curve name is the part name plus a fixed suffix, so calling this twice for
                // the same part registers curves with repeated names.
                AddCurveReference(crvDeckMirrored);
            }
        }
        #endregion

        #region Vertically Corrugated Bulkheads CreateReferenceCurve

        /// <summary>
        /// Each vertically corrugated longitudinal bulkhead gives three curves. They are added in
        /// the order Left, Right, Middle.
        /// </summary>
        internal void CreateVerticallyCorrugatedReferenceCurves(CrossSectionPart part)
        {
            // Each bulkhead adds three curves, so two bulkheads add six, and an empty collection
            // adds none.
            foreach (var bhd in part.VerticallyCorrugatedLongitudinalBulkheads)
            {
                // The three curves differ only in the EnumCorrugationCurvePosition passed in.
                var crvExt = CrossSectionCommandBase.CreateReferenceVertCorrLBHDCurve(bhd, ProjectionValue, EnumCorrugationCurvePosition.Left);
                var crvInt = CrossSectionCommandBase.CreateReferenceVertCorrLBHDCurve(bhd, ProjectionValue, EnumCorrugationCurvePosition.Right);
                var crvSide = CrossSectionCommandBase.CreateReferenceVertCorrLBHDCurve(bhd, ProjectionValue, EnumCorrugationCurvePosition.Middle);
                // The curves are added only after all three have been created, so if any factory
                // call throws, none of that bulkhead's curves is registered.
                AddCurveReference(crvExt);
                AddCurveReference(crvInt);
                AddCurveReference(crvSide);
            }
        }
        #endregion
    }
}
