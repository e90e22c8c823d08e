/*
 * Computes cumulative fatigue damage ratios and S-N chart data for up to three critical blade
 * sections. CalcualteDamageRatio swaps in the given model and output, then runs
 * CumulativeFatigueCalcualtion for section 1 and, depending on NumOfCritcialSection, for sections
 * 2 and 3. Each section call builds a WeibullFunctions from the output's Weibull factor and Nice,
 * the section's 1e7 and 1e8 strengths and its maximum amplitude. It may override the S-N slopes,
 * then wraps the functions in an Integration. CalulateDamageRatioSolver turns the integration into
 * a ratio and an OK or NOT OK verdict, and PrepareSnCurveSec builds the allowable and actual
 * stress curves against cycle counts. All results go back onto the CalculationOutput.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Core.IceClassCommon;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public class IceClassCumulativeFatigueSolver
    {
        /// <summary>
        /// Cycle counts at which the section's two reference fatigue strengths apply.
        /// </summary>
        private const double NumE7 = 10000000.0;
        private const double NumE8 = 100000000.0;
        private CalculationOutput output;
        private DataModel model;

        public IceClassCumulativeFatigueSolver(DataModel model, CalculationOutput output)
        {
            this.output = output;
            this.model = model;
        }

        /// <summary>
        /// Replaces both fields so one instance can be reused. Only section 1's ratio and criterion
        /// are reset, to NaN and empty, before the run. Sections 2 and 3 keep earlier values unless
        /// they run again.
        /// </summary>
        public void CalcualteDamageRatio(DataModel dataModel, CalculationOutput outputResults)
        {
            this.model = dataModel;
            this.output = outputResults;
            this.output.DamageRatioSec1 = Double.NaN;
            this.output.CriterionFatigueSec1 = string.Empty;

            this.CumulativeFatigueCalcualtion(1);

            if (this.model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section2 ||
                this.model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
            {
                this.CumulativeFatigueCalcualtion(2);
            }

            if (model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
            {
                this.CumulativeFatigueCalcualtion(3);
            }
        }

        private void CumulativeFatigueCalcualtion(int sectionNumber)
        {
            // These stay 0 if the section number is outside 1 to 3.
            double sigmaE7Stry = 0, sigmaE8Stry = 0, sigmaAmaxy = 0;
            switch (sectionNumber)
            {
                case 1:
                    sigmaE7Stry = this.output.SigmaE7StrSec1;
                    sigmaE8Stry = this.output.SigmaE8StrSec1;
                    sigmaAmaxy = this.model.StressAmaxSec1;
                    break;
                case 2:
                    sigmaE7Stry = this.output.SigmaE7StrSec2;
                    sigmaE8Stry = this.output.SigmaE8StrSec2;
                    sigmaAmaxy = this.model.StressAmaxSec2;
                    break;
                case 3:
                    sigmaE7Stry = this.output.SigmaE7StrSec3;
                    sigmaE8Stry = this.output.SigmaE8StrSec3;
                    sigmaAmaxy = this.model.StressAmaxSec3;
                    break;
            }

            double mdr; 
            string criterionFatigue;
            List<double> xaxesPoints;
            List<double> yaxesAllowableIceStressAmplitude;
            List<double> yaxesActualIceStressAmplitude;

            var f = new WeibullFunctions(this.output.WeibulFactor, this.output.Nice, IceClassCumulativeFatigueSolver.NumE7, sigmaE7Stry, IceClassCumulativeFatigueSolver.NumE8, sigmaE8Stry, sigmaAmaxy, false);
            // For a manual curve the model's slopes are used, and A1 and A2 are chosen so that
            // both branches pass through the 1e8 point. From N = A·σ^−m, σ = sigmaE8 gives exactly
            // 1e8 cycles. Otherwise the WeibullFunctions values are kept.
            if (model.ManualSNcurve)
            {
                f.M1 = model.SlopeM1;
                f.M2 = model.SlopeM2;
                f.A1 = NumE8 * Math.Pow(sigmaE8Stry, model.SlopeM1);
                f.A2 = NumE8 * Math.Pow(sigmaE8Stry, model.SlopeM2);
            }

            var integration = new Integration(f);
            // Both helpers receive the same A1 and treat an infinite A1 as a special case.
            this.CalulateDamageRatioSolver(sigmaAmaxy, sigmaE8Stry, f.A1, integration, out mdr, out criterionFatigue);
            this.PrepareSnCurveSec(f.A1, f.A2, f.M1, f.M2, sigmaE8Stry, f, out xaxesPoints,
                out yaxesAllowableIceStressAmplitude, out yaxesActualIceStressAmplitude);

            switch (sectionNumber)
            {
                case 1:
                    this.output.SNcurveParameterA1Sec1 = f.A1;
                    this.output.SNcurveParameterA2Sec1 = f.A2;
                    this.output.CriterionFatigueSec1 = criterionFatigue;
                    this.output.DamageRatioSec1 = mdr;
                    this.output.XaxesPointsSec1 = xaxesPoints;
                    this.output.YaxesAllowableIceStressAmplitudeSec1 = yaxesAllowableIceStressAmplitude;
                    this.output.YaxesActualIceStressAmplitudeSec1 = yaxesActualIceStressAmplitude;
                    break;
                case 2:
                    this.output.SNcurveParameterA1Sec2 = f.A1;
                    this.output.SNcurveParameterA2Sec2 = f.A2;
                    this.output.CriterionFatigueSec2 = criterionFatigue;
                    this.output.DamageRatioSec2 = mdr;
                    this.output.XaxesPointsSec2 = xaxesPoints;
                    this.output.YaxesAllowableIceStressAmplitudeSec2 = yaxesAllowableIceStressAmplitude;
                    this.output.YaxesActualIceStressAmplitudeSec2 = yaxesActualIceStressAmplitude;
                    break;
                case 3:
                    this.output.SNcurveParameterA1Sec3 = f.A1;
                    this.output.SNcurveParameterA2Sec3 = f.A2;
                    this.output.CriterionFatigueSec3 = criterionFatigue;
                    this.output.DamageRatioSec3 = mdr;
                    this.output.XaxesPointsSec3 = xaxesPoints;
                    this.output.YaxesAllowableIceStressAmplitudeSec3 = yaxesAllowableIceStressAmplitude;
                    this.output.YaxesActualIceStressAmplitudeSec3 = yaxesActualIceStressAmplitude;
                    break;
            }
        }

        private void CalulateDamageRatioSolver(double sigmaAmax, double sigmaE8, double a1, Integration integration,
            out double mdr, out string criterionFatigue)
        {
            // No damage is integrated when the maximum amplitude does not exceed the 1e8 strength,
            // or when A1 is infinite. The value −1000 marks that case and is also what gets stored
            // as the damage ratio.
            if ((sigmaAmax <= sigmaE8) || (double.IsInfinity(a1)))
            {
                mdr = -1000;
            }
            else
            {
                mdr = integration.PostProcessOfIntegration(1E-10, 100, sigmaAmax, integration);
            }

            // The marker is compared with a tolerance and reported as OK. Otherwise a ratio below
            // 1 is OK, so 0.8 gives OK and 1.0 gives NOT OK.
            if (Math.Abs(mdr - (-1000)) < 0.000001)
            {
                criterionFatigue = "OK";
            }
            else if (mdr < 1.0)
            {
                criterionFatigue = "OK";
            }
            else
            {
                criterionFatigue = "NOT OK";
            }
        }

        /// <summary>
        /// Builds an x list of cycle counts, an allowable-stress list, and an actual-stress list
        /// that stops at Nice.
        /// </summary>
        private void PrepareSnCurveSec(double a1, double a2, double m1, double m2, double sigmaE8Str, WeibullFunctions f,
            out List<double> xaxesPoints, out List<double> yaxesAllowableIceStressAmplitude,
            out List<double> yaxesActualIceStressAmplitude)
        {
            // The first four points invert N = a1·σ^−m1 into σ = (N/a1)^(−1/m1) for 1 to 1000
            // cycles.
            xaxesPoints = new List<double>() { 1, 10, 100, 1000 };
            yaxesAllowableIceStressAmplitude = new List<double>();
            yaxesActualIceStressAmplitude = new List<double>();
            double sigmaA;

            foreach (double x in xaxesPoints)
            {
                sigmaA = Math.Pow(x / a1, -1 / m1);
                yaxesAllowableIceStressAmplitude.Add(sigmaA);
            }

            // Allowable stress at 1000 cycles, where the next segment starts.
            var sigMax = Math.Pow(1000 / a1, -1 / m1);

            // With an infinite a1, five decade points from 1e4 to 1e8 are appended with no stress
            // values added for them.
            if (double.IsInfinity(a1))
            {
                xaxesPoints.Add(10000);
                xaxesPoints.Add(100000);
                xaxesPoints.Add(1000000);
                xaxesPoints.Add(NumE7);
                xaxesPoints.Add(NumE8);
            }
            else
            {
                // 100 equal stress steps run from sigMax to sigmaE8Str. When sigMax < sigmaE8Str,
                // the cycle count is anchored at 1e8 cycles at sigmaE8Str; otherwise it uses a1
                // directly.
                double tmp = (sigmaE8Str - sigMax) / 100;
                double val;
                for (int i = 1; i <= 100; i++)
                {
                    sigmaA = sigMax + i * tmp;
                    yaxesAllowableIceStressAmplitude.Add(sigmaA);
                    if (sigMax < sigmaE8Str)
                    {
                        val = NumE8 * Math.Pow(sigmaA / sigmaE8Str, -m1);
                    }
                    else
                    {
                        val = a1 * Math.Pow(sigmaA, -m1);
                    }

                    xaxesPoints.Add(val);
                }
            }

            // 500 stress steps run from sigmaE8Str to the stress at which the second branch
            // reaches 1e10 cycles, with N = a2·σ^−m2.
            var tp = (Math.Pow(1.0E10 / a2, -1 / m2) - sigmaE8Str) / 500;
            for (int i = 1; i <= 500; i++)
            {
                sigmaA = sigmaE8Str + i * tp;
                yaxesAllowableIceStressAmplitude.Add(sigmaA);
                xaxesPoints.Add(a2 * Math.Pow(sigmaA, -m2));
            }

            // Nice is added and the x list is sorted. The allowable stress for Nice is inserted at
            // its sorted position: sigMax up to 1000 cycles, the first branch up to 1e8, and the
            // second branch beyond that.
            xaxesPoints.Add(this.output.Nice);
            xaxesPoints.Sort();
            int index = xaxesPoints.IndexOf(this.output.Nice);
            if (this.output.Nice <= 1000)
            {
                yaxesAllowableIceStressAmplitude.Insert(index, sigMax);
            }
            else if (this.output.Nice <= NumE8)
            {
                if (sigMax < sigmaE8Str)
                    yaxesAllowableIceStressAmplitude.Insert(index,
                        sigmaE8Str * Math.Pow((this.output.Nice / NumE8), (-1 / m1)));
                else
                    yaxesAllowableIceStressAmplitude.Insert(index, Math.Pow(this.output.Nice / a1, -1 / m1));
            }
            else
            {
                yaxesAllowableIceStressAmplitude.Insert(index, Math.Pow(this.output.Nice / a2, -1 / m2));
            }

            // Adds the Weibull stress for each point below Nice, then 0 at Nice, and stops there.
            // The actual list is therefore shorter than the x list and ends at Nice.
            foreach (var x in xaxesPoints)
            {
                if (x < this.output.Nice)
                {
                    yaxesActualIceStressAmplitude.Add(f.WeibullStressDistribution(x));
                }
                else if (Math.Abs(x - this.output.Nice) < 0.000001)
                {
                    yaxesActualIceStressAmplitude.Add(0);
                    break;
                }
            }
        }
    }
}
