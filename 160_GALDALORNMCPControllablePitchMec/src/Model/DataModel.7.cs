/*
 * Defines private range checks on the analysis inputs, plus a public method that runs three
 * warning and error collection passes. Each check is true when its value falls outside an allowed
 * band. Values with units are converted before comparing: lengths to millimetres, force to
 * kilonewtons, power to kilowatts and angles to degrees. Every band is inclusive, so a value
 * exactly on a bound counts as in range.
 */
using System;
using System.Xml.Serialization;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// The data model for the analysis. This model holds user-entered inputs and intermediate calculations.
    /// </summary>
    public partial class DataModel : DataModelBase
    {
        /// <summary>
        /// True when CTE60 plus CLE60 differs from C60 in millimetres by more than EPSILON; for
        /// example, C60 = 100 mm, CTE60 = 40 and CLE60 = 59 give a gap of 1, which is flagged when
        /// EPSILON is below 1.
        /// </summary>
        private bool OutOfRangeCTE60AndCLE60
        {
            get
            {
                return Math.Abs(CTE60 + CLE60 - C60.ConvertTo(Length.Millimeter)) > EPSILON;
            }
        }

        private bool OutOfRangeCTE70AndCLE70
        {
            get
            {
                return Math.Abs(CTE70 + CLE70 - C70.ConvertTo(Length.Millimeter)) > EPSILON;
            }
        }

        private bool OutOfRangeThIce
        {
            get
            {
                // Compares the kilonewton figure with 5% to 25% of the kilowatt figure; for
                // example, 2000 kW allows ThIce from 100 to 500 kN.
                return ThIce.ConvertTo(Force.Kilonewton) < 0.05 * EnginePower.ConvertTo(RateOfEnergy.kW) || ThIce.ConvertTo(Force.Kilonewton) > 0.25 * EnginePower.ConvertTo(RateOfEnergy.kW);
            }
        }

        private bool OutOfRangePice
        {
            get
            {
                // Pice must lie between a quarter of Pnorm and Pdes; if Pdes is below 0.25·Pnorm,
                // every Pice is flagged.
                return Pice < 0.25 * Pnorm || Pice > Pdes;
            }
        }

        private bool OutOfRangeI
        {
            get
            {
                return I <= 0;
            }
        }

        private bool OutOfRangeNice
        {
            get
            {
                // Nice is accepted from 100,000 to 1,000,000,000.
                return Nice < 100000 || Nice > 1000000000;
            }
        }

        private bool OutOfRangeSfIceDyn
        {
            get
            {
                // The three safety factors share an upper bound of 2, with lower bounds of 1.5,
                // 1.3 and 1.0 in turn.
                return SfIceDyn < 1.5 || SfIceDyn > 2;
            }
        }

        private bool OutOfRangeSfIceMax
        {
            get
            {
                return SfIceMax < 1.3 || SfIceMax > 2;
            }
        }

        private bool OutOfRangeSfIceFex
        {
            get
            {
                return SfIceFex < 1.0 || SfIceFex > 2;
            }
        }

        private bool OutOfRangeRFf
        {
            get
            {
                // The three reduction factors RFf, RFb and RFex are each accepted from 0.5 to 1.
                return RFf < 0.5 || RFf > 1;
            }
        }
        private bool OutOfRangeRFb
        {
            get
            {
                return RFb < 0.5 || RFb > 1;
            }
        }
        private bool OutOfRangeRFex
        {
            get
            {
                return RFex < 0.5 || RFex > 1;
            }
        }

        private bool OutOfRangeBetaTiltFf
        {
            get
            {
                // The three tilt angles accept 0–60°, −30–60° and 0–80° in turn; the AlphaIce
                // angles below use the same bands.
                return BetaTiltFf.ConvertTo(Angle.Degree) < 0 || BetaTiltFf.ConvertTo(Angle.Degree) > 60;
            }
        }

        private bool OutOfRangeBetaTiltFb
        {
            get
            {
                return BetaTiltFb.ConvertTo(Angle.Degree) < -30 || BetaTiltFb.ConvertTo(Angle.Degree) > 60;
            }
        }

        private bool OutOfRangeBetaTiltFex
        {
            get
            {
                return BetaTiltFex.ConvertTo(Angle.Degree) < 0 || BetaTiltFex.ConvertTo(Angle.Degree) > 80;
            }
        }

        private bool OutOfRangeAlphaIceFf
        {
            get
            {
                return AlphaIceFf.ConvertTo(Angle.Degree) < 0 || AlphaIceFf.ConvertTo(Angle.Degree) > 60;
            }
        }

        private bool OutOfRangeAlphaIceFb
        {
            get
            {
                return AlphaIceFb.ConvertTo(Angle.Degree) < -30 || AlphaIceFb.ConvertTo(Angle.Degree) > 60;
            }
        }

        private bool OutOfRangeAlphaIceFex
        {
            get
            {
                return AlphaIceFex.ConvertTo(Angle.Degree) < 0 || AlphaIceFex.ConvertTo(Angle.Degree) > 80;
            }
        }

        private bool OutOfRangePhiIceMax
        {
            get
            {
                // Both PhiIce angles accept −30° to 60°.
                return PhiIceMax.ConvertTo(Angle.Degree) < -30 || PhiIceMax.ConvertTo(Angle.Degree) > 60;
            }
        }

        private bool OutOfRangePhiIceDyn
        {
            get
            {
                return PhiIceDyn.ConvertTo(Angle.Degree) < -30 || PhiIceDyn.ConvertTo(Angle.Degree) > 60;
            }
        }

        /// <summary>
        /// Collect warnings and errors.
        /// </summary>
        public void CollectWarningsAndErrors()
        {
            // Runs the non-default, negative-value and zero-geometry passes in that sequence.
            CollectNonDefaultValueWarnings();
            CollectNegativeValueWarnings();
            CollectZeroGeometryErrors();
        }
    }
}
