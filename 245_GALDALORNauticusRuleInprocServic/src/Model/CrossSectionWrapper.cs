/*
 * Wraps a structural cross-section part together with the MCrossSection and 2D intersection built
 * from it at a frame position. The constructor turns two frame expressions into frame names and
 * looks up their positions in the ship's frame table. It builds the cross section and intersection
 * at the second, intersection position. Wrap reads the ship from the workspace and supplies the
 * same expression for both positions from the part's first CrossSectionAnalyses. ClearResults
 * releases prescriptive results and their storage registration.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    public class CrossSectionWrapper : ICapacityModel
    {
        /// <summary>
        /// Filled only through the out argument in CreateCrossSection, during construction.
        /// </summary>
        private GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Intersection2D _intersection;

        public CrossSectionPart CrossSectionPart { get; }
        public GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Intersection2D Intersection => _intersection;
        public MCrossSection CrossSection { get; }

        public double XPositionInmm { get; }
        public string FramePos { get; }

        public double XPositionIntersectionInmm { get; }
        public string FramePosIntersection { get; }

        public CrossSectionWrapper(CrossSectionPart crossSectionPart, Ship ship, string positionExpression, string intersectionPositionExpression)
        {
            // The part is assigned before the null check, but a null part still throws before
            // anything else is built.
            CrossSectionPart = crossSectionPart;
            if (crossSectionPart == null)
                throw new ArgumentNullException(nameof(crossSectionPart));
            if (ship == null)
                throw new ArgumentNullException(nameof(ship));

            FramePos = FrameUtils.FrameExpressionToFrame(positionExpression);
            FramePosIntersection = FrameUtils.FrameExpressionToFrame(intersectionPositionExpression);

            XPositionInmm = ship.FrameTable.GetPosOfFrameNo(FramePos);
            XPositionIntersectionInmm = ship.FrameTable.GetPosOfFrameNo(FramePosIntersection);

            // The cross section is created at the intersection position, so FramePos and
            // XPositionInmm describe the requested position without affecting the geometry.
            var longitudinalPos = new LongitudinalPos(FramePosIntersection, XPositionIntersectionInmm);
            CrossSection = CreateCrossSection(crossSectionPart, longitudinalPos, ship.CsisShip);
        }

        public static CrossSectionWrapper Wrap(CrossSectionPart crossSectionPart)
        {
            var wsFacade = new WorkspaceFacade();
            var shipWrapper = new ShipWrapper(wsFacade);
            shipWrapper.UpdateFromWorkspace();
            var analyses =
                crossSectionPart.CrossSectionStructuralObject.Analyses.OfType<CrossSectionAnalyses>()
                    .FirstOrDefault();
            // If the part has no CrossSectionAnalyses, both expressions passed on are null.
            return new CrossSectionWrapper(crossSectionPart, shipWrapper.Ship, analyses?.PositionString, analyses?.PositionString);
        }

        /// <summary>
        /// An instance method because it writes _intersection as a side effect.
        /// </summary>
        private MCrossSection CreateCrossSection(StructuralPartModel structuralPart,
            LongitudinalPos longitudinalPos, CsisShip csisShip)
        {
            if (csisShip == null)
                throw new ArgumentNullException(nameof(csisShip));

            // The same part is passed as both arguments of HullModel3D.
            var hullModel = new HullModel3D(new[] {structuralPart}, new[] {structuralPart});
            return hullModel.GetCrossSectionAndIntersectionAtXPosition(csisShip, longitudinalPos, 
                out _intersection, true);
        }

        /// <summary>
        /// Clears the old results. Useful when/to avoid deleting large 
        /// objects (MEA project) after a calculation
        /// </summary>
        public void ClearResults()
        {
            var prCrossSection =
                CrossSection?.AnalysisObjects.OfType<PrCrossSection>().FirstOrDefault();
            // Only the first PrCrossSection among the analysis objects is cleared.
            if (prCrossSection is PrCrossSection)
            {
                prCrossSection.ClearResults();

                var resultStoragePath = prCrossSection.ResultStoragePath;
                if (resultStoragePath != null)
                {
                    // Unregistering releases the stored results, and the path is then blanked so
                    // the analysis object no longer refers to it.
                    ResultsStorageService.Instance.Unregister(resultStoragePath);
                    prCrossSection.ResultStoragePath = "";
                }
            }
        }
    }
}
