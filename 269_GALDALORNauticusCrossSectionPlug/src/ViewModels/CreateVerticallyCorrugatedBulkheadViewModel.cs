using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Input of the vertically corrugated longitudinal bulkhead dialog: position, corrugation, stools and the bending moment
    /// factors, whose rule values come from the ship for the boundary condition chosen.
    /// </summary>
    public class CreateVerticallyCorrugatedBulkheadViewModel : CreateCorrugatedBulkheadViewModelBase
    {
        private string _boundaryCondition = "D";
        private bool _showMomentFactors;

        public string PanelName { get; set; } = "Vert. Corr. Long. Bulkhead";

        public LengthParameter DistFromCentreLine { get; set; } = new LengthParameter();

        public VerticalCorrugationParameters VerticalCorrugationInput { get; set; } = new VerticalCorrugationParameters();

        public BulkheadStoolParameters UpperStoolInput { get; set; } = new BulkheadStoolParameters();

        public BulkheadStoolParameters LowerStoolInput { get; set; } = new BulkheadStoolParameters();

        public bool HasUpperStool { get; set; }

        public bool HasLowerStool { get; set; }

        public bool CheckIsInCompression { get; set; }

        public CsisShip Ship { get; set; }

        public bool IsOBBEBEXRules { get; set; }

        public bool ShowMomentFactors
        {
            get { return _showMomentFactors; }
            set
            {
                _showMomentFactors = value;
                RaisePropertyChanged(nameof(ShowMomentFactors));
            }
        }

        /// <summary>
        /// The boundary condition (load model) the rule moment factors are taken for.
        /// </summary>
        public string BoundaryCondition
        {
            get { return _boundaryCondition; }
            set
            {
                _boundaryCondition = value;
                RaisePropertyChanged(nameof(BoundaryCondition));
                RaisePropertyChanged(nameof(Rule_fbdg1));
                RaisePropertyChanged(nameof(Rule_fbdg2));
                RaisePropertyChanged(nameof(Rule_fbdg3));
            }
        }

        /// <summary>
        /// Values the user entered; null leaves the rule value in force.
        /// </summary>
        public double? Input_fbdg1 { get; set; }

        public double? Input_fbdg2 { get; set; }

        public double? Input_fbdg3 { get; set; }

        public double Rule_fbdg1 => RuleMomentFactors()[0];

        public double Rule_fbdg2 => RuleMomentFactors()[1];

        public double Rule_fbdg3 => RuleMomentFactors()[2];

        /// <summary>
        /// The rule's upper, middle and lower bending moment factors; all 0 without a ship or when the rule call fails.
        /// </summary>
        private double[] RuleMomentFactors()
        {
            var factors = new double[3];
            if (Ship == null)
                return factors;
            try
            {
                new GALRETOCommands_MomentFactorsCorrBhd(Ship).GetBendingMomentFactorFbdg(BoundaryCondition, out factors[0], out factors[1], out factors[2]);
            }
            catch (Exception)
            {
                factors = new double[3];
            }
            return factors;
        }

        /// <summary>
        /// The surfaces the bulkhead plane at DistFromCentreLine crosses, other than vertically corrugated longitudinal bulkheads.
        /// </summary>
        protected override List<SurfaceConceptBase> GetPossibleIntersectionPanels(CrossSectionPart part)
        {
            var surfaces = new List<SurfaceConceptBase>();
            var centreLine = DistFromCentreLine?.ValueInMeter ?? 0;
            foreach (var surface in ((GeometryPartConceptModel)part).Surfaces)
            {
                if (surface is Parameters.VerticallyCorrugatedLongitudinalBulkhead3D)
                    continue;

                var boundingBox = surface.GetBoundingBox();
                if (boundingBox.MaxPoint.Y >= centreLine && boundingBox.MinPoint.Y <= centreLine &&
                    boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y > Tolerance.Snap1D)
                    surfaces.Add(surface);
            }

            return surfaces;
        }
    }
}
