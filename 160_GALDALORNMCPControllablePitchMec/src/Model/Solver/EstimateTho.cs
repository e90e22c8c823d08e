/*
 * Estimates propeller thrust for the data model by one of two methods chosen by
 * ThrustEstimationMethod. One is a closed-form formula from power, speed, diameter and pitch
 * values; the other passes B-series inputs to PropellerBladeCPMCommonCal. Estimate returns the raw
 * number, and CommitThoEstimated checks it, stores it in kilonewtons and raises a change
 * notification.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using System;
using RotationalSpeed = GALDALOR.NMCP.Common.Unit.RotationalSpeed;
using RateOfEnergy = GALDALOR.NMCP.Common.Unit.RateOfEnergy;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver
{
    public class EstimateTho
    {
        private readonly DataModel _dataModel;

        public EstimateTho(DataModel dataModel)
        {
            _dataModel = dataModel;
        }

        /// <summary>
        /// Any method value other than the two handled here returns 0, which CommitThoEstimated
        /// then stores as a finite estimate.
        /// </summary>
        public double Estimate()
        {
            double estimatedTho = 0;
            if (_dataModel.ThrustEstimationMethod == ThrustEstMethodEnum.ThrustAccToCN415)
            {
                estimatedTho = this.EstimateThoAccToCNmethod();
            }

            if (_dataModel.ThrustEstimationMethod == ThrustEstMethodEnum.ThrustAccToBseriesData)
            {
                estimatedTho = this.EstimateThoAccToBseriesDataMethod();
            }
            return estimatedTho;
        }

        private double EstimateThoAccToCNmethod()
        {
            double PD = _dataModel.EnginePower.ConvertTo(RateOfEnergy.kW);
            double Dp = _dataModel.PropellerDiameter.ConvertTo(Length.Meter);
            double N = _dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);

            double root = _dataModel.HdRoot.ConvertTo(Length.Meter);
            double hd70 = _dataModel.Hd70.ConvertTo(Length.Meter);
            double hmcr70 = _dataModel.Hmcr70.ConvertTo(Length.Meter);
            double hd100 = _dataModel.Hd100.ConvertTo(Length.Meter);

            double dalfa = DeltaAlpha(hd70, hmcr70, Dp);
            double R = _dataModel.RelativeRootRadius;

            // Computes the tip pitch angle in degrees, shifted by the same delta as the angle at
            // 0.7 radius. This angle and the shifted root angle are turned back into pitch lengths
            // below.
            double beta100 = (RadToDeg(Math.Atan(hd100 / (Dp * Math.PI * 1)))) + dalfa;
            double upperFromTwist = (Math.Tan(((RadToDeg(Math.Atan(root / (Dp * Math.PI * R)))) + dalfa) * Math.PI / 180) * Math.PI * R * Dp);
            double upperFromPitch = hmcr70;
            double upperFromPoint7R = Math.Tan(beta100 * Math.PI / 180) * Math.PI * 1 * Dp;
            // Blends the three pitch estimates with weights summing to 1 (0.096 + 0.666 + 0.238)
            // and divides by Dp to give a pitch ratio.
            double upperMean = (0.096 * upperFromTwist + 0.666 * upperFromPitch + 0.238 * upperFromPoint7R) / Dp;
            double R2F = (PD * 1000) / (6440.264939859076 * Math.Pow((N / 60), 3) * Math.Pow(Dp, 5));

            // Scales thrust from R2F and the mean pitch ratio using the same 1.025·(N/60)² factor
            // as torque, but with Dp⁴.
            double estimatedTho = (7.7 * R2F / upperMean - 0.06) * 1.025 * Math.Pow((N / 60), 2) * Math.Pow(Dp, 4);
            return estimatedTho;
        }

        /// <summary>
        /// Returns the difference in degrees between the pitch angles at 0.7 radius for hmcr70 and
        /// hd70. When the two are equal it is zero, and the root and tip angles stay unshifted.
        /// </summary>
        private double DeltaAlpha(double hd70, double hmcr70, double d)
        {
            double upper_alpha_70 = RadToDeg(Math.Atan(((hmcr70) / (d * Math.PI * 0.7))));
            double lower_alpha_70 = RadToDeg(Math.Atan((hd70 / (d * Math.PI * 0.7))));
            double d_alpha = upper_alpha_70 - lower_alpha_70;
            return d_alpha;
        }

        private static double RadToDeg(double radians) => 180 * radians / Math.PI;

        private double EstimateThoAccToBseriesDataMethod()
        {
            double Vs = _dataModel.Vs;
            double W = _dataModel.W;
            double EAR = _dataModel.EAR;
            int Z = _dataModel.NumberOfBlades;
            // Units are taken here by dividing by the unit rather than by ConvertTo. pitchFactor
            // is the ratio of two lengths and so has no unit.
            double PD = _dataModel.EnginePower / RateOfEnergy.kW;
            double Dp = _dataModel.PropellerDiameter / Length.Meter;
            double N = _dataModel.PropellerSpeed / RotationalSpeed.rpm;
            string PropellerShaftArrangement = _dataModel.PropellerType == PropellerTypeEnum.Open ? "open" : "ducted";
            double pitchFactor = (_dataModel.Hmcr70 / _dataModel.PropellerDiameter);
            double Fplot, KTo;
            // Only KTo is used as the thrust; Fplot is discarded.
            PropellerBladeCPMCommonCal.CalculateThrustAccordingToBseriesData(Vs, W, EAR, PD, Dp, N, Z, PropellerShaftArrangement, pitchFactor, out Fplot, out KTo);
            double estimatedTho = KTo;
            return estimatedTho;
        }

        public void CommitThoEstimated()
        {
            try
            {
                double rthrust = this.Estimate();
                if (!double.IsNaN(rthrust) && !double.IsInfinity(rthrust))
                {
                    // The stored value comes from a second call to Estimate, rounded to three
                    // decimals.
                    _dataModel.ThoEstimate = Math.Round(this.Estimate(), 3) * (Force.Kilonewton);
                    _dataModel.HasCalculatedEstTho = true;
                }
                else
                {
                    // A non-finite result stores zero and leaves HasCalculatedEstTho as it was.
                    _dataModel.ThoEstimate = 0 * (Force.Kilonewton);
                }
                _dataModel.NotifyPropertyChanged(() => _dataModel.ThoEstimate);
            }
            catch { }
        }
    }
}
