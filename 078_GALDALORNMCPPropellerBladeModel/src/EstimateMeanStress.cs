/*
 * Estimates the mean blade stress for up to three critical sections of a propeller blade, using
 * geometry, power and speed inputs from a DataModel. CalculateMeanStress first derives the values
 * every section shares: the diameter, the blade count, the root and 0.6-radius skew factors, and
 * the KtIce and KqIce coefficients. It stores these in fields and properties, then calls
 * CalclateSigmaMean once for each active section. Each section call reads its own radius ratio,
 * design pitch, CIce and TIce inputs. It interpolates a factor with ksk, gets a pitch angle from
 * CalculatePitchAngle, and writes the rounded stress back to the model with a change notification.
 * CalclateSigmaMean reads fields that only CalculateMeanStress fills, so its results mean
 * something only after that method has set them.
 */
using System;
using System.Linq;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public class EstimateMeanStress
    {
        /// <summary>
        /// Built from the same model in the constructor. Its ThoIce and Nbollard values feed the
        /// thrust, torque and stress formulas.
        /// </summary>
        private readonly CalculationOutput output;
        private readonly DataModel model;
        /// <summary>
        /// Root factor, read by every section call through ksk.
        /// </summary>
        private double kskroot;
        private double ksk60;
        /// <summary>
        /// Diameter amount and blade count, cached by CalculateMeanStress for the per-section
        /// calls.
        /// </summary>
        private double d;
        private int z;

        public EstimateMeanStress(DataModel datamodel)
        {
            this.model = datamodel;
            this.output = new CalculationOutput(model);
        }

        public double KskSec1 { get; set; }

        public double KskSec2 { get; set; }

        public double KskSec3 { get; set; }

        public double KtIce { get; set; }

        public double KqIce { get; set; }

        public double KbmSec1 { get; set; }

        public double KbmSec2 { get; set; }

        public double KbmSec3 { get; set; }

        public double TetaSec1 { get; set; }

        public double TetaSec2 { get; set; }

        public double TetaSec3 { get; set; }

        public double KmSec1 { get; set; }

        public double KmSec2 { get; set; }

        public double KmSec3 { get; set; }

        [CommandDescription("Estimate Mean Stress")]
        public void CalculateMeanStress()
        {
            // A null diameter is taken as 0.0 rather than throwing.
            this.d = this.model.PropellerDiameter == null ? 0.0 : this.model.PropellerDiameter.Amount;
            this.z = this.model.NumberOfBlades;
            // The power amount is divided by 1000 before use. A null power is taken as 0, which
            // gives a KqIce of 0 whenever the denominator is non-zero.
            double power = this.model.MaximumContinousPower == null ? 0.0 : this.model.MaximumContinousPower.Amount / 1000.0;
            double r = this.model.RalativeRootRadius;
            // The C and E inputs are all divided by 1000 before they are combined with d in the
            // ratios below.
            double cRoot = this.model.CRoot / 1000.0;
            double c60 = this.model.C60 / 1000.0;
            double c90 = this.model.C90 / 1000.0;
            double eRoot = this.model.ERoot / 1000.0;
            double e60 = this.model.E60 / 1000.0;
            double e90 = this.model.E90 / 1000.0;
            double e100 = this.model.E100 / 1000.0;
            double kskroot1 = (0.15 * e100 + e60 - 2.0 * eRoot) / d;
            // One plus 15 times the square of the ratio, so a ratio of 0.1 gives 1 + 15·0.01 =
            // 1.15.
            this.kskroot = 1.0 + 15.0 * Math.Pow(kskroot1, 2);
            // Each bracketed term is a difference divided by the radius span from the root to 0.9
            // or 0.6. Math.Max clamps a negative result to 0, which keeps Pow with exponent 1.5
            // away from a negative base and keeps ksk60 at 1 or above. For example, 0.04 gives 1 +
            // 2.5·0.008 = 1.02.
            double ksk60_1 = Math.Max(0.0, ((c90 - cRoot - 2.0 * (e90 - eRoot)) / (0.9 - r) -
                                            (c60 - cRoot - 2.0 * (e60 - eRoot)) / (0.6 - r)) / d);
            this.ksk60 = 1.0 + 2.5 * Math.Pow(ksk60_1, 1.5);
            // KtIce and KqIce are kept in properties and reused by every section through
            // CalclateSigmaMean.
            this.KtIce = this.output.ThoIce / (1.025 * Math.Pow(this.output.Nbollard, 2) * Math.Pow(this.d, 4));
            this.KqIce = power / (6.440264939859075 * Math.Pow(this.output.Nbollard, 3) * Math.Pow(this.d, 5));

            // Calculate SigmaMean for Section 1
            this.CalclateSigmaMean(1);

            // Calculate SigmaMean for Section 2
            if (this.model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section2 ||
                this.model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
            {
                // Section 1 always runs. Section 2 runs when two or three sections are selected,
                // and section 3 only when three are selected.
                this.CalclateSigmaMean(2);
            }

            // Calculate SigmaMean for Section 3
            if (this.model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
            {
                this.CalclateSigmaMean(3);
            }
        }

        /// <summary>
        /// Reads the inputs for the given section number. Any number other than 1 to 3 leaves them
        /// at 0 and stores no result.
        /// </summary>
        private void CalclateSigmaMean(int sectionNumber)
        {
            double rationx = 0;
            double pitchDesignx = 0;
            double cIcex = 0;
            double tIcex = 0;
            switch (sectionNumber)
            {
                case 1:
                    rationx = this.model.RrationSec1;
                    pitchDesignx = this.model.PitchDesignSec1;
                    cIcex = this.model.CIceSec1;
                    tIcex = this.model.TIceSec1;
                    break;
                case 2:
                    rationx = this.model.RrationSec2;
                    pitchDesignx = this.model.PitchDesignSec2;
                    cIcex = this.model.CIceSec2;
                    tIcex = this.model.TIceSec2;
                    break;
                case 3:
                    rationx = this.model.RrationSec3;
                    pitchDesignx = this.model.PitchDesignSec3;
                    cIcex = this.model.CIceSec3;
                    tIcex = this.model.TIceSec3;
                    break;
            }

            // For example, with a root ratio of 0.25, kskroot 1.3 and ksk60 1.1, a section at
            // 0.375 gets 1.3 + 0.125·(−0.2)/0.25 = 1.2.
            double kskx = this.ksk(this.model.RalativeRootRadius, this.kskroot, this.ksk60, rationx);
            // Quadratic in the radius ratio. At 0.5 it gives 0.0875 − 0.365 + 0.38 = 0.1025.
            double kbmx = 0.35 * Math.Pow(rationx, 2) - 0.73 * rationx + 0.38;
            double tetax = this.CalculatePitchAngle(pitchDesignx, rationx, this.d, this.model.DesignedPitch,
                this.model.IsControllablePropeller);
            // Splits the combined torque and thrust coefficients among z blades, weighting
            // KqIce/0.35 by sin and KtIce by cos of the section pitch angle.
            double kmx = kbmx / this.z * ((this.KqIce / 0.35) * Math.Sin(tetax) + this.KtIce * Math.Cos(tetax));
            // cIce is divided by 1000 here as well. A zero cIce or tIce makes the double division
            // yield infinity.
            double sigmaMeanx = kskx * kmx * 0.85 * 1025 * Math.Pow(this.output.Nbollard, 2) * Math.Pow(this.d, 5) /
                                (0.09 * (cIcex / 1000.0) * Math.Pow(tIcex, 2));

            switch (sectionNumber)
            {
                case 1:
                {
                    this.KskSec1 = kskx;
                    this.KbmSec1 = kbmx;
                    this.TetaSec1 = tetax;
                    this.KmSec1 = kmx;
                    // The value is rounded to one decimal before it is stored. The notification
                    // lets the model's observers pick up the new value.
                    this.model.CalMeanStressSec1 = Math.Round(sigmaMeanx, 1);
                    this.model.NotifyPropertyChanged(() => this.model.CalMeanStressSec1);
                    break;
                }
                case 2:
                {
                    this.KskSec2 = kskx;
                    this.KbmSec2 = kbmx;
                    this.TetaSec2 = tetax;
                    this.KmSec2 = kmx;
                    this.model.CalMeanStressSec2 = Math.Round(sigmaMeanx, 1);
                    this.model.NotifyPropertyChanged(() => this.model.CalMeanStressSec2);
                    break;
                }
                case 3:
                {
                    this.KskSec3 = kskx;
                    this.KbmSec3 = kbmx;
                    this.TetaSec3 = tetax;
                    this.KmSec3 = kmx;
                    this.model.CalMeanStressSec3 = Math.Round(sigmaMeanx, 1);
                    this.model.NotifyPropertyChanged(() => this.model.CalMeanStressSec3);
                    break;
                }
            }
        }

        /// <summary>
        /// Piecewise factor along the radius. It holds kskroot up to the root, rises or falls
        /// linearly to ksk6R at 0.5, stays flat to 0.7, then moves linearly to 1 at the tip. For
        /// example, with ksk6R 1.1, a ratio of 0.85 gives 1.1 + 0.15·(−0.1)/0.3 = 1.05.
        /// </summary>
        private double ksk(double Rroot, double kskroot, double ksk6R, double rrationSec)
        {
            if (Rroot < 0.5)
            {
                if (rrationSec <= Rroot)
                {
                    return kskroot;
                }

                if (rrationSec <= 0.5 && rrationSec > Rroot)
                {
                    return kskroot + (rrationSec - Rroot) * (ksk6R - kskroot) / (0.5 - Rroot);
                }

                if (rrationSec <= 0.7 && rrationSec > 0.5)
                {
                    return ksk6R;
                }

                if (rrationSec > 0.7 && rrationSec <= 1)
                {
                    return ksk6R + (rrationSec - 0.7) * (1 - ksk6R) / (1 - 0.7);
                }
            }

            // Reached when the root ratio is 0.5 or more, or the section ratio is above 1.
            return 1;
        }

        private double CalculatePitchAngle(double pitchDesign, double radiusRation, double d,
            Length pitchDesign7R, bool isControllablePropeller)
        {
            double ret;

            if (!isControllablePropeller)
            {
                // Fixed pitch: the arctangent of the section pitch over π·r·d·1000.
                ret = Math.Atan(pitchDesign / (Math.PI * radiusRation * d * 1000));
            }
            else
            {
                // Controllable pitch: the same angle is reduced by the difference of two
                // arctangents of the 0.7R design pitch in metres. The second arctangent uses 0.7
                // times that pitch.
                double term1 = Math.Atan(pitchDesign7R.ConvertTo(Length.Meter) / (2.199114857512855 * d));
                double term2 = Math.Atan((0.7 * pitchDesign7R.ConvertTo(Length.Meter)) / (2.199114857512855 * d));
                double diffArctan = term1 - term2;
                ret = Math.Atan(pitchDesign / (Math.PI * radiusRation * d * 1000)) - diffArctan;
            }

            return ret;
        }
    }
}
