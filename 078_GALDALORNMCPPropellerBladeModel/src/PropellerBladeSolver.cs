/*
 * Sizes and checks the strength of a propeller blade from one input data model, filling a
 * calculation output object with coefficients, stresses, required and actual thicknesses and
 * safety factors. Solve picks one of two paths by input type: main propulsion, with extra
 * ice-class, FEM and cumulative fatigue checks, or tunnel thruster. Both paths read the model's
 * inputs, treat a missing quantity as 0 or NaN, and round most results before they are stored.
 * Some derived pitch values are written back into the model, with change notifications so bound
 * views refresh. After the numbers are filled in, a result generator builds the final results from
 * the model, the output and the shared context.
 */
using System;
using System.Linq;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.PropellerBlade;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// Solver for one data model per call. It keeps no state between calls apart from the Context
    /// property.
    /// </summary>
    public class PropellerBladeSolver : SolverBase<DataModel, CalculationOutput>
    {
        /// <summary>
        /// Handed to the result generator on every Solve, so it must be set before Solve is called.
        /// </summary>
        public CalculationContext Context { get; set; }

        /// <summary>
        /// Returns the output object even when an error is thrown.
        /// </summary>
        public override CalculationOutput Solve(DataModel model)
        {
            
            // Created before the try block, so whatever was filled in before an exception is still
            // returned.
            CalculationOutput output = new CalculationOutput(model);

            // Any exception from the calculation or from result generation is caught and ignored.
            // If Calculate throws, Generate is skipped and the caller gets a partly filled output.
            try
            {
                // Must run first: the generator reads the values that Calculate stores in the
                // output.
                Calculate(model, output);
                ResultGenerator generator = new ResultGenerator(model, output, Context);
                generator.Generate();
            }
            catch (Exception)
            {
            }

             return output;
        }

        private void Calculate(DataModel model, CalculationOutput output)
        {
            // A main propulsion input runs the full blade calculation. Any other input type runs
            // only the tunnel thruster calculation.
            if (model.InputType == InputTypeEnum.MainPropulsion)
            {
                CalculateMainPropulsion(model, output);

                // The cumulative fatigue step reads the output of CalculateMainPropulsion, so it
                // must run after it.
                if (model.IsCommonIceClass)
                {
                    IceClassCumulativeFatigueSolver sol = new IceClassCumulativeFatigueSolver(model, output);
                    sol.CalcualteDamageRatio(model, output);
                }
            }
            else
            {
                CalculateTunnelThruster(model, output);
            }

            try
            {
                // Runs for both input types. Any failure while warnings are collected is ignored,
                // so it cannot block the results.
                model.CollectNonDefaultValueWarnings();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Thickness correction factor, rounded to 3 decimals. thickness is in mm and the factor is
        /// capped at 1. Non-austenitic at 50 mm: 1 - 0.1·ln(2) = 0.931. Austenitic at 50 mm: 1 -
        /// 0.05·ln(2) = 0.965. At 10 mm the log term is negative, so the raw 1.092 is capped to 1.
        /// </summary>
        private double Kthick(int mat, double thickness, bool lowCycleCriteria = false)
        {
            
            // mat is the one-based material index, so indices 5 through 8 take the milder
            // logarithmic slope.
            bool AusteniticMaterial = mat >= 5 && mat <= 8;
            double x0 = AusteniticMaterial ? (1 - 0.05 * Math.Log(thickness / 25)) : (1 - 0.1 * Math.Log(thickness / 25));
            double x = Math.Min(1, x0);

            // For the low-cycle criterion, austenitic materials get no thickness reduction at all.
            if (lowCycleCriteria & AusteniticMaterial)
            {
                x = 1;
            }

            return SolverUtility.MathRound(x, 3);
            
        }

        /// <summary>
        /// Reads every input, derives the blade geometry at the root, 0.6R, 0.8R and 0.9R, and
        /// writes the coefficients, stresses, required thicknesses and safety factors. Later steps
        /// read many values back from output after they were rounded, so the order of the steps
        /// matters.
        /// </summary>
        public void CalculateMainPropulsion(DataModel model, CalculationOutput output)
        {
            // A missing quantity becomes 0 instead of throwing. Later divisions by D or n then
            // give Infinity or NaN in double arithmetic rather than an exception.
            double D = model.PropellerDiameter == null ? 0 : model.PropellerDiameter.Amount; //m
            double n = model.PropellerSpeed == null ? 0 : model.PropellerSpeed.Amount; //rpm

            double P = model.MaximumContinousPower == null ? 0 : model.MaximumContinousPower.Amount / 1000; //kW
            double T = model.MeanPropellerThrustAtMcr == null ? 0 : model.MeanPropellerThrustAtMcr / Force.Kilonewton; // kN

            int Z = model.NumberOfBlades;
            // Enum indices are turned into one-based numbers; Nh > 2 later enables the astern and
            // 0.8R checks.
            int Nh = (int)model.PropellerType + 1;
            double Ca = model.AsternTorqueCoeff;
            // A missing shaft submersion is NaN rather than 0, so it makes the critical astern rpm
            // NaN.
            double h0R = model.ShaftSubmersion == null ? Double.NaN : model.ShaftSubmersion.Amount;
            double tf0 = model.TfRoot; //mm
            double tf06 = model.Tf60; //mm
            double R = model.RalativeRootRadius;
            int nm = (int)model.MaterialProperty + 1;
            double admisb = model.FatigueStrengthAmplitude == null ? 0 : model.FatigueStrengthAmplitude / ForcePerUnitArea.Megapascal;
            double ksi = model.FatigueStrengthReductionFactor;
            double r0 = model.EquivalentFilletRadius == null ? 0 : model.EquivalentFilletRadius / Length.Millimeter; //mm

            // Chord lengths, skew values (E*) and pitch inputs (Hd*) are divided by 1000 to get
            // metres.
            double C0 = model.CRoot / 1000; //m
            double C06 = model.C60 / 1000; //m
            double C08 = model.C80 / 1000; //m
            double C09 = model.C90 / 1000; //m
            double C095 = model.C95 / 1000; //m

            double HdR = model.HdRoot / 1000; //m
            double Hd06 = model.Hd60 / 1000; //m
            double Hd1 = model.Hd100 / 1000; //m

            double b0 = model.ERoot / 1000; //m
            double b6 = model.E60 / 1000; //m
            double b8 = model.E80 / 1000; //m
            double b9 = model.E90 / 1000; //m
            double b95 = model.E95 / 1000; //m
            double b1 = model.E100 / 1000; //m

            double t0 = model.TRoot; //mm
            double t5 = model.T5Root; //mm
            double t56 = model.T560; //mm
            double t95 = model.T95Root; //mm
            double t956 = model.T9560; //mm
            double t06 = model.Tf60; //mm
            double t60 = model.T60; //mm
            double t8 = model.T8080; //mm
            double t9 = model.T90; //mm

            double CalDesPitchIce = model.DesignedPitchIce == null ? 0 : model.DesignedPitchIce.Amount; //m

            // Pitch angle in degrees at the tip (radius factor 1) from the tip pitch. deltaa from
            // SolverUtility is added to it and the angle is turned back into a pitch, so the same
            // angular shift applies to every section pitch derived here.
            double B70r = 180 * Math.Atan(Hd1 / (D * Math.PI * 1)) / Math.PI;
            double deltaa = SolverUtility.Deltaa(model);
            double beta = B70r + deltaa;
            double H1 = Math.Tan(beta * Math.PI / 180) * Math.PI * 1 * D;

            // The root pitch angle is rounded to 2 decimals before deltaa is added; the other
            // section angles are not rounded.
            double beta06 = SolverUtility.MathRound(180 * Math.Atan(HdR / (D * Math.PI * (double)model.RalativeRootRadius)) / Math.PI, 2) + deltaa;
            double H06 = Math.Tan(beta06 * Math.PI / 180) * Math.PI * (double)model.RalativeRootRadius * D;

            double H07r = SolverUtility.H70(model);

            // 1 enables the astern thrust, 0.8R stress and 0.8R thickness checks; with 0, all of
            // those outputs are NaN.
            int eR = Nh > 2 ? 1 : 0;
            
            // Skew term at the root from the tip, 0.6R and root skew offsets. Ksk grows with its
            // square, so Ar0 = 0.1 gives Ksk0 = 1.15.
            double Ar0 = (0.15 * b1 + b6 - 2 * b0) / D;
            double Ksk0 = 1 + 15 * Math.Pow(Ar0, 2);
            // Peaks at 1.35 when tf0 is half of t0 and falls to 1.0 when tf0 is 0 or equal to t0.
            double X0 = 1.35 - 0.7 * Math.Abs(0.5 - tf0 / t0);
            // Blend used for Ksk between 1.1 and 1.3. The two weights add up to 1, so the value
            // moves from X0 at Ksk 1.1 to 1 at Ksk 1.3. For Ksk 1.2 and X0 0.9: 0.5 + 0.5·0.9 =
            // 0.95.
            double KF00 = (Ksk0 - 1.1) / 0.2 + (1.3 - Ksk0) / 0.2 * X0;
            // Clamped at 0, so only a positive skew difference between the 0.9R and 0.6R
            // chord-and-skew slopes raises Ksk06 above 1.
            double Ar06 = Math.Max(0, ((C09 - C0 - 2 * (b9 - b0)) / (0.9 - R) - (C06 - C0 - 2 * (b6 - b0)) / (0.6 - R)) / D);
            double Ksk06 = 1 + 2.5 * Math.Pow(Ar06, 1.5);
            double X6 = 1.35 - 0.7 * Math.Abs(0.5 - tf06 / t60);
            double KF006 = (Ksk06 - 1.1) / 0.2 + (1.3 - Ksk06) / 0.2 * X6;

            double h06 = Math.Tan(beta06 * Math.PI / 180) * Math.PI * R * D;
            double beta6 = 180 * Math.Atan(Hd06 / (D * Math.PI * 0.6)) / Math.PI + deltaa;
            double h6 = Math.Tan(beta6 * Math.PI / 180) * Math.PI * 0.6 * D;

            double beta35 = 180 * Math.Atan(CalDesPitchIce / (D * Math.PI * 0.35)) / Math.PI + deltaa;

            double hRoot = Math.Tan(beta06 * Math.PI / 180) * Math.PI * R * D;
            // Writes the derived root pitch back into the input model and notifies listeners, so
            // calling Calculate changes the model as well as the output.
            model.HRoot = SolverUtility.MathRound(hRoot, 3);

            model.NotifyPropertyChanged(() => model.HRoot);

            double h60 = Math.Tan(beta6 * Math.PI / 180) * Math.PI * 0.6 * D;
            model.H60 = SolverUtility.MathRound(h60, 3);

            model.NotifyPropertyChanged(() => model.H60);

            double h0 = Math.Tan(beta * Math.PI / 180) * Math.PI * 1 * D;
            model.H100 = SolverUtility.MathRound(h0, 3);

            model.NotifyPropertyChanged(() => model.H100);

            if (model.IceClass != IceClassEnum.NotIceClass)
            {
                // If the angle is NaN, for example when D is 0, the raw designed ice pitch is used
                // unchanged.
                double h35 = !double.IsNaN(beta35) ? Math.Tan(beta35 * Math.PI / 180) * Math.PI * 0.35 * D : CalDesPitchIce;
                model.PitchMcr = SolverUtility.MathRound(h35, 3);
                model.NotifyPropertyChanged(() => model.PitchMcr);
                model.NotifyPropertyChanged(() => model.PitchMcrUI);
            }

            // Thrust coefficient T / (1.025·(n/60)²·D⁴). With T = 500, n = 120 and D = 5:
            // 1.025·4·625 = 2562.5, so Kt = 0.1951.
            double Kt_ = T / (1.025 * Math.Pow(n / 60, 2) * Math.Pow(D, 4));
            double Kt = output.ThrustCoefficient = SolverUtility.MathRound(Kt_, 4);

            double Kq_ = P / (2 * Math.PI * 1.025 * Math.Pow(n / 60, 3) * Math.Pow(D, 5));
            double Kq = output.MomentCoefficient = SolverUtility.MathRound(Kq_, 4);

            // The weights 0.096, 0.666 and 0.238 add up to 1, so this is a weighted mean of the
            // root, 0.7R and tip pitches, divided by D.
            double Pitch07_ = 1 / D * (0.096 * H06 + 0.666 * H07r + 0.238 * H1);
            double Pitch07 = output.MeanPitchRatio = SolverUtility.MathRound(Pitch07_, 3);

            double MTFactor;
            // Either the factor from SolverUtility or the manual value rounded to 3 decimals; both
            // are stored in output.MtFactor.
            if (!model.isMtFactorManualInput)
            {
                MTFactor = output.MtFactor = SolverUtility.Mtfactor(model);
            }
            else
            {
                MTFactor = output.MtFactor = SolverUtility.MathRound(model.ManualMtFactor, 3);
            }

            double Cq_ = eR == 1 ? (0.034 + 0.017 * Z * C08 / D) * Pitch07 : Double.NaN;
            double Cq = output.AsternTorqueCoefficient = SolverUtility.MathRound(Cq_, 3);

            double Ct_ = eR == 1 ? (0.19 + 0.084 * Z * C08 / D) * Pitch07 : Double.NaN;
            double Ct = output.AsternThrustCoefficient = SolverUtility.MathRound(Ct_, 3);

            // Astern rpm is capped at the ahead rpm n and uses the already rounded Cq.
            double Ja = eR == 1 ? Math.Min(60 * Math.Sqrt((Ca * P) / (2 * Math.PI * 1.025 * Cq * (n / 60) * Math.Pow(D, 5))), n) : Double.NaN;
            double nAstern = output.AsternRpm = SolverUtility.MathRound(Ja, 3);

            // The critical astern rpm is capped at the astern rpm, so nCritical ≤ nAstern ≤ n.
            double KriticalAstern = eR == 1 ? Math.Min(60 * (1 / D) * Math.Sqrt(26 + 2.5 * (h0R + D / 2)), nAstern) : Double.NaN;
            double nCritical = output.CriticalAsternRpm = SolverUtility.MathRound(KriticalAstern, 3);

            // Ksk below 1.1 uses X0, above 1.3 uses 1, and in between uses the blend KF00.
            double KfR_ = Ksk0 < 1.1 ? X0 : Ksk0 > 1.3 ? 1 : KF00;
            double KfR = output.KfRoot = SolverUtility.MathRound(KfR_, 3);

            double Kf6_ = Ksk06 < 1.1 ? 1.35 - 0.7 * Math.Abs(0.5 - t06 / t60) : Ksk06 > 1.3 ? 1 : KF006;
            double Kf6 = output.Kf60 = SolverUtility.MathRound(Kf6_, 3);

            output.Kf80 = Double.NaN;

            // Section modulus factor from the thickness ratios at the 5% and 95% chord points,
            // scaled by the rounded Kf.
            double KeR_ = KfR * (0.045 + 0.06 * (t5 / t0 + t95 / t0));
            output.KeRoot = SolverUtility.MathRound(KeR_, 3);
            double Ke6_ = Kf6 * (0.045 + 0.06 * (t56 / t60 + t956 / t60));
            output.Ke60 = SolverUtility.MathRound(Ke6_, 3);

            output.Ke80 = Double.NaN;

            double TetaR = Math.Atan(h06 / (Math.PI * R * D));
            output.TetaRoot = SolverUtility.MathRound(TetaR, 3);
            double Teta6 = Math.Atan(h6 / (Math.PI * 0.6 * D));
            output.Teta60 = SolverUtility.MathRound(Teta6, 3);
            output.Teta80 = Double.NaN;

            double KbmR = 0.35 * Math.Pow(R, 2) - 0.73 * R + 0.38;
            output.KbmRoot = SolverUtility.MathRound(KbmR, 3);
            // The same polynomial as KbmR evaluated at 0.6, since 0.438 = 0.73·0.6. It gives 0.126
            // - 0.438 + 0.38 = 0.068. At R = 0.3 the root value is 0.1925.
            double Kbm6 = 0.35 * Math.Pow(0.6, 2) - 0.438 + 0.38;
            output.Kbm60 = SolverUtility.MathRound(Kbm6, 3);
            output.Kbm80 = Double.NaN;

            // Uses the rounded angles and Kbm stored in output, not the unrounded locals.
            double KmR = output.KbmRoot / Z * (Kq / 0.35 * Math.Sin(output.TetaRoot) + Kt * Math.Cos(output.TetaRoot));
            output.KmRoot = SolverUtility.MathRound(KmR, 4);
            double Km6 = output.Kbm60 / Z * (Kq / 0.35 * Math.Sin(output.Teta60) + Kt * Math.Cos(output.Teta60));
            output.Km60 = SolverUtility.MathRound(Km6, 4);
            double Km08 = eR == 1 ? C095 * Math.Sqrt(1 / Math.Pow(D, 2) * Math.Pow(0.5 * C095 - 0.3 * C08 + b95 - b8, 2) + 0.0056) /
                (0.047 * Z * (D - b95 + b8)) : Double.NaN;
            double Km8 = output.Km80 = SolverUtility.MathRound(Km08, 4);

            output.ArRoot = SolverUtility.MathRound(Ar0, 3);
            output.Ar60 = SolverUtility.MathRound(Ar06, 3);
            output.Ar80 = Double.NaN;

            output.KskRoot = SolverUtility.MathRound(Ksk0, 3);
            output.Ksk60 = SolverUtility.MathRound(Ksk06, 3);
            output.Ksk80 = Double.NaN;

            // Clamped to [0.7, 1]. Ksk 1.2 gives 1.0 and Ksk 2 gives 0.8.
            double KstrR = Math.Max(0.7, Math.Min(1, 1.3 - 0.25 * output.KskRoot));
            output.KstrRoot = SolverUtility.MathRound(KstrR, 3);
            double Kstr6 = Math.Max(0.7, Math.Min(1, 1.3 - 0.25 * output.Ksk60));
            output.Kstr60 = SolverUtility.MathRound(Kstr6, 3);
            output.Kstr80 = Double.NaN;

            // Fixed factor. Sigmam60 also uses KcorrRoot, which holds the same value.
            output.KcorrRoot = 0.85;
            output.Kcorr60 = output.KcorrRoot;
            output.Kcorr80 = Double.NaN;

            // Mean bending stress at the root, inversely proportional to t0². The required
            // thickness steps rely on this when they scale the stress to a trial thickness.
            double SigmamR_ = output.KskRoot * output.KmRoot * output.KcorrRoot * 1025 * Math.Pow(n / 60, 2) * Math.Pow(D, 5) / (output.KeRoot * C0 * Math.Pow(t0, 2));
            output.SigmamRoot = SolverUtility.MathRound(SigmamR_, 1);

            double Sigmam6_ = output.Ksk60 * output.Km60 * output.KcorrRoot * 1025 * Math.Pow(n / 60, 2) * Math.Pow(D, 5) / (output.Ke60 * C06 * Math.Pow(t60, 2));
            output.Sigmam60 = SolverUtility.MathRound(Sigmam6_, 1);

            // Astern stress at 0.8R uses 2·na·nc - nc² (speeds in rev/s), built from the astern
            // rpm and the critical astern rpm.
            double Sigmam08_ = eR == 1 ? Math.Pow(D, 5) * 1025 * Ct * Km8 / (C08 * Math.Pow(t8, 2)) * (2 * (nAstern / 60) * (nCritical / 60) - Math.Pow(nCritical / 60, 2)) : Double.NaN;
            output.Sigmam80 = SolverUtility.MathRound(Sigmam08_, 1);

            output.KthickRoot = SolverUtility.MathRound(Kthick(nm, t0), 3);
            output.Kthick60 = SolverUtility.MathRound(Kthick(nm, t60), 3);

            // The 0.8R thickness factor uses the low-cycle criterion.
            double Kth08 = eR == 1 ? Kthick(nm, t8, true) : Double.NaN;
            output.Kthick80 = SolverUtility.MathRound(Kth08, 3);

            // Returns 0 if any of the root, tip or 0.7R pitch inputs is 0; otherwise it estimates
            // thrust from power with the same weighted mean pitch.
            double T_ = HdR * Hd1 * model.Hd70 == 0 ? 0 : (7.7 * (P * 1000 / (2 * Math.PI * 1025 * Math.Pow(n / 60, 3) * Math.Pow(D, 5))) / ((0.096 * h06 + 0.666 * H07r + 0.238 * H1) / D) - 0.06) * 1.025 * Math.Pow(n / 60, 2) * Math.Pow(D, 4);
            output.Tcalc = SolverUtility.MathRound(T_, 1);

            // Target safety factors for the root, 0.6R and 0.8R that the required thicknesses are
            // solved for.
            double SR = output.SRoot = 1.8;
            double S6 = output.S60 = 1.6;
            double S8 = output.S80 = 1.5;

            // Required thickness at root
            double SigR = output.SigmamRoot * Math.Pow(t0, 2) * KfR;
            // First estimate of the root thickness H at which the Scalc expression below equals
            // SR. SigR = σ·t0²·Kf does not depend on thickness, so σ at H is SigR/H² scaled by
            // 1/Kf. Kf and Kthick from the actual thickness are used for this first pass.
            double HR1 = Math.Sqrt(SigR * output.KstrRoot / KfR * (ksi / output.KstrRoot + SR * MTFactor) / (admisb * output.KthickRoot));
            double XR1 = 1.35 - 0.7 * Math.Abs(0.5 - tf0 / HR1);
            double KoffR1 = (output.KskRoot - 1.1) / 0.2 + (1.3 - output.KskRoot) / 0.2 * XR1;
            // Like the Kf choice above, but the factors are recomputed from XR1, which depends on
            // the trial thickness.
            double KfR1 = output.KskRoot < 1.1 ? XR1 : Ksk0 > 1.3 ? 1 : KoffR1;
            double KthR1 = Kthick(nm, HR1);

            // Second pass: the same formula with Kf and Kthick taken from HR1. A third pass
            // follows; there is a fixed number of passes and no convergence test.
            double HR2 = Math.Sqrt(SigR * output.KstrRoot / KfR1 * (ksi / output.KstrRoot + SR * MTFactor) / (admisb * KthR1));
            double XR2 = 1.35 - 0.7 * Math.Abs(0.5 - tf0 / HR2);
            double KoffR2 = (Ksk0 - 1.1) / 0.2 + (1.3 - Ksk0) / 0.2 * XR2;
            double KfR2 = output.KskRoot < 1.1 ? XR2 : output.KskRoot > 1.3 ? 1 : KoffR2;
            double KthR2 = Kthick(nm, HR2);

            double HR3 = Math.Sqrt(SigR * output.KstrRoot / KfR2 * (ksi / output.KstrRoot + SR * MTFactor) / (admisb * KthR2));
            output.TreqRoot = SolverUtility.MathRound(HR3, 1);

            // One-based ice class index. It is also used after the ice block, for Ticecalc and the
            // nozzle factor.
            int iceIndex = (int)model.IceClass + 1;

            // Required thickness at 0.6R
            double Sig6 = output.Sigmam60 * Math.Pow(t60, 2) * output.Kf60;
            // Same three-pass thickness solve as for the root, using the 0.6R stress, Kf60, Kstr60
            // and the target S6.
            double H61 = Math.Sqrt(Sig6 * output.Kstr60 / output.Kf60 * (ksi / output.Kstr60 + S6 * MTFactor) / (admisb * output.Kthick60));
            double X61 = 1.35 - 0.7 * Math.Abs(0.5 - t06 / H61);
            double Koff61 = (output.Ksk60 - 1.1) / 0.2 + (1.3 - output.Ksk60) / 0.2 * X61;
            double Kf61 = output.Ksk60 < 1.1 ? X61 : output.Ksk60 > 1.3 ? 1 : Koff61;
            double Kth61 = Kthick(nm, H61);

            double H62 = Math.Sqrt(Sig6 * output.Kstr60 / Kf61 * (ksi / output.Kstr60 + S6 * MTFactor) / (admisb * Kth61));
            double X62 = 1.35 - 0.7 * Math.Abs(0.5 - t06 / H62);
            double Koff62 = (output.Ksk60 - 1.1) / 0.2 + (1.3 - output.Ksk60) / 0.2 * X62;
            double Kf62 = Ksk06 < 1.1 ? X62 : Ksk06 > 1.3 ? 1 : Koff62;
            double Kth62 = Kthick(nm, H62);

            double H63 = Math.Sqrt(Sig6 * output.Kstr60 / Kf62 * (ksi / output.Kstr60 + S6 * MTFactor) / (admisb * Kth62));
            output.Treq60 = SolverUtility.MathRound(H63, 1);

            double Tce;
            // The specified yield strength if given, otherwise a value looked up from the material
            // table by the one-based index.
            if (model.MinimumSpecifiedYieldStrength != null)
            {
                Tce = model.MinimumSpecifiedYieldStrength / ForcePerUnitArea.Megapascal;
            }
            else
            {
                Tce = MaterialStructure.GetYieldStrength(nm); //"Yield Strength"
            }

            // Required thickness at 0.8R
            double Sig8 = output.Sigmam80 * Math.Pow(t8, 2);
            double mt08 = eR == 1 ? Kthick(nm, t8, true) : Double.NaN;
            double H81 = Math.Sqrt(Sig8 * S8 / (Tce * mt08));
            double Kth81 = Kthick(nm, H81, true);

            double H82 = Math.Sqrt(Sig8 * S8 / (Tce * Kth81));
            double Kth82 = Kthick(nm, H82, true);
            double H83 = Math.Sqrt(Sig8 * S8 / (Tce * Kth82));

            double Treq80_ = eR == 1 ? SolverUtility.MathRound(H83, 3) : Double.NaN;
            output.Treq80 = SolverUtility.MathRound(Treq80_, 1);

            // Guide thickness at 0.9R: 3D plus a quarter of the gap up to Treq60. With D = 5 and
            // Treq60 = 95: 15 + 0.25·80 = 35.
            output.Tguide90 = SolverUtility.MathRound(3 * D + 0.25 * (output.Treq60 - 3 * D), 1);
            output.ActualThickness30R = t0;
            output.ActualThickness60R = t60;
            output.ActualThickness80R = eR == 1 ? t8 : Double.NaN;

            output.ActualThickness90R = t9;

            // Calculated safety factor (admisb·Kthick - ksi·σ) / (σ·Kstr·MT). The required
            // thickness steps solve this expression for thickness.
            output.ScalcRoot = SolverUtility.MathRound((admisb * output.KthickRoot - ksi * output.SigmamRoot) / (output.SigmamRoot * output.KstrRoot * MTFactor), 2);
            output.Scalc60 = SolverUtility.MathRound((admisb * output.Kthick60 - ksi * output.Sigmam60) / (output.Sigmam60 * output.Kstr60 * MTFactor), 2);
            output.Scalc80 = SolverUtility.MathRound(eR == 1 ? Tce * mt08 / output.Sigmam80 : Double.NaN, 2);

            output.Rf = r0;

            // Ice strength checks, run only for ice-classed propellers; for other propellers these
            // outputs keep their prior values.
            if (model.IceClass != IceClassEnum.NotIceClass)
            {
                double pitchIce25 = model.DesignedPitchIce25 == null ? 0 : model.DesignedPitchIce25 / Length.Meter;
                double beta25 = 180 * Math.Atan(pitchIce25 / (D * Math.PI * 0.25)) / Math.PI + deltaa;
                double h25 = double.IsNaN(beta25) ? pitchIce25 : Math.Tan(beta25 * Math.PI / 180) * Math.PI * 0.25 * D;

                // Stored without rounding, unlike PitchMcr.
                model.PitchMcr25 = h25;
                model.NotifyPropertyChanged(() => model.PitchMcr25);
                model.NotifyPropertyChanged(() => model.PitchMcr25UI);

                double C25 = model.ExpandedChordlength25 == null ? Double.NaN : model.ExpandedChordlength25 / Length.Meter;
                double t25 = model.MaxProfileThickness25 == null ? Double.NaN : model.MaxProfileThickness25 / Length.Millimeter;
                // PitchMcr was set earlier in this call from the 0.35R designed ice pitch and
                // rounded to 3 decimals.
                double H35 = model.PitchMcr;
                double r25 = model.RakeAtBladeTip == null ? 0 : model.RakeAtBladeTip / Angle.Degree;

                // The 0.25R stress term applies only to fixed propellers; otherwise it is NaN.
                double _S25 = model.IsFixedPropeller ? Math.Pow(D * n / 100, 2) * (0.026 * r25 + 0.055) : Double.NaN;
                output.Srice25 = SolverUtility.MathRound(_S25, 3);

                double _S35 = Math.Pow(D * n / 100, 2) * (0.025 * r25 + 0.049);
                output.Srice35 = SolverUtility.MathRound(_S35, 3);

                // NaN when the 0.25R chord is missing or the propeller is not fixed. That NaN then
                // carries into K125Ice, K425Ice and Tice25.
                output.Dice25 = double.IsNaN(C25) ? Double.NaN : model.IsFixedPropeller ? Math.PI * D / pitchIce25 : Double.NaN;

                // For a non-fixed propeller the 0.35R pitch is scaled by 0.7 before dividing.
                double _Di35 = model.IsFixedPropeller ? Math.PI * D / H35 : Math.PI * D / (H35 * 0.7);
                output.Dice35 = SolverUtility.MathRound(_Di35, 3);

                double aTH = model.PolarThrustFactor;
                double aT = model.PolarTorqueFactor;
                // Torque in kNm from power and rpm; the results below multiply it by 1000.
                double Q = P / (2 * Math.PI * n / 60); //kNm
                double Dinn = output.Dice25;
                // Cubic polynomials in the 0.25R value give the thrust and torque multipliers used
                // by K125Ice.
                double T25H = 8.3 + 0.37 * Dinn + -0.34 * Math.Pow(Dinn, 2) + 0.03 * Math.Pow(Dinn, 3);
                double Kg25H = 63.8 + -4.5 * Dinn + -0.64 * Math.Pow(Dinn, 2) + 0.0845 * Math.Pow(Dinn, 3);

                output.K125Ice = double.IsNaN(C25) ? Double.NaN : model.IsFixedPropeller ? T25H * Dinn * T * aTH * 1000 + Kg25H * aT * Q * 1000 / (D / 2) : Double.NaN;

                double DIN35 = output.Dice35;
                double T35H = 9.55 + -0.015 * DIN35 + -0.339 * Math.Pow(DIN35, 2) + 0.0322 * Math.Pow(DIN35, 3);
                double K35H = 57.3 + -7.47 * DIN35 + -0.069 * Math.Pow(DIN35, 2) + 0.0472 * Math.Pow(DIN35, 3);
                double Qice = model.IceTorque == null ? 0 : model.IceTorque / Energy.NewtonMeter;

                double K135_Ice = T35H * DIN35 * T * aTH * 1000 + K35H * aT * Q * 1000 / (D / 2);
                output.K135Ice = SolverUtility.MathRound(K135_Ice, 0);

                output.K425Ice = double.IsNaN(C25) ? Double.NaN : model.IsFixedPropeller ? 96 * Z * Qice * (4 / Math.Sqrt(Math.Pow(Dinn, 2) + 16)) : Double.NaN;

                double K435_Ice = 92 * Z * Qice * (2.86 / Math.Sqrt(Math.Pow(DIN35, 2) + 8.18));
                output.K435Ice = SolverUtility.MathRound(K435_Ice, 0);

                // D is floored at 0.001 so a zero diameter does not divide by zero. The factor is
                // 1 plus the squared tip-to-0.6R skew difference over half the diameter.
                double _Fsk60 = 1 + Math.Pow((-b1 + b6) / (0.5 * Math.Max(D, 0.001)), 2);
                output.Fsk60 = SolverUtility.MathRound(_Fsk60, 3);

                double _fm = model.MaterialCorrection == null ? 0 : model.MaterialCorrection / ForcePerUnitArea.Megapascal;
                // NaN unless the propeller is fixed and the relative root radius is at most 0.25.
                output.Tice25 = !model.IsFixedPropeller || R > 0.25 ? Double.NaN : 0.278 * Math.Sqrt((D * output.K125Ice * (ksi * 1.38 + 0.2) + output.K425Ice) / (Z * C25 * (_fm * admisb - ksi * output.Srice25)));

                output.ActualThickness25 = !model.IsFixedPropeller || R > 0.25 ? Double.NaN : t25;

                double _C35 = model.ExpandedChordlength == null ? 0 : model.ExpandedChordlength / Length.Meter;
                double _TEF35 = 0.258 * Math.Sqrt((D * output.K135Ice * (ksi * 1.48 + 0.2) + output.K435Ice) / (Z * _C35 * (_fm * admisb - ksi * output.Srice35)));
                output.Tice35 = SolverUtility.MathRound(_TEF35, 1);

                output.T35 = model.MaxProfileThickness == null ? 0 : model.MaxProfileThickness / Length.Millimeter;
                // The 0.6R ice thickness scales the 0.35R result by sqrt(Fsk60) and by the root of
                // the chord ratio.
                double _TEF60 = Math.Sqrt(output.Fsk60) * output.Tice35 * Math.Sqrt(0.45 * _C35 / C06);
                output.Tice60 = SolverUtility.MathRound(_TEF60, 1);

                output.T60 = model.T60;
                double PMAX = SolverUtility.Tipfactor(iceIndex);
                int Nozz = model.IsDuctedPropeller ? 1 : 0;
                double Rm = model.MinimumSpecifiedTensileStrength == null ? 0 : model.MinimumSpecifiedTensileStrength / ForcePerUnitArea.Megapascal;

                // NaN when the tip factor is 0. A ducted propeller with an ice index above 13 gets
                // 0.75 times the open-propeller tip thickness.
                double _Tef95 = PMAX == 0 ? Double.NaN : Nozz == 1 && iceIndex > 13 ? 0.75 * (PMAX + 2 * D) * Math.Sqrt(490 / Rm) : (PMAX + 2 * D) * Math.Sqrt(490 / Rm);
                output.Tice95 = SolverUtility.MathRound(_Tef95, 1);

                output.T95 = model.T95;
                output.Tedge = SolverUtility.MathRound(0.5 * output.Tice95, 1);

                // Aft bearing diameter check for every ice class except IceC.
                if (model.IceClass != IceClassEnum.IceC)
                {
                    // A NaN 0.25R thickness counts as 0, so the largest of t0 and the ice
                    // thicknesses is used.
                    double Machinery = double.IsNaN(output.Tice25) ? 0 : output.Tice25;
                    double Max = output.Tice35;
                    double Sigmas = model.PropellerShaftYieldStrength == null ? 0 : model.PropellerShaftYieldStrength / ForcePerUnitArea.Megapascal;
                    double Sigmame = 0.37 * Rm + 0.6 * Tce;
                    double At0 = 1.16 * Math.Pow(0.9 * Sigmame * 1000 * C0 * Math.Pow(Math.Max(t0, Math.Max(Max, Machinery)), 2) / ((0.9 - R) * Sigmas), 1.0 / 3.0);
                    double At11 = model.MaxProfileThickness == null ? 0 : model.MaxProfileThickness / Length.Millimeter;
                    double aft = 11.5 * Math.Pow(Rm * _C35 * Math.Pow(Math.Max(At11, Max), 2) / Sigmas, 1.0 / 3.0);
                    // NaN when no shaft yield strength is given. Ice indices above 13 use At0, the
                    // others use aft.
                    output.AtAftBearing = SolverUtility.MathRound(Sigmas != 0 ? iceIndex > 13 ? At0 : aft : Double.NaN, 1);
                }
            }

            // The required fillet radius is three quarters of the rounded required root thickness,
            // for every propeller.
            output.Rfreq = SolverUtility.MathRound(0.75 * output.TreqRoot, 1);
            // 1 for ice indices below 14. max(1, 0.9 - x) is then 1 for any positive x, so the
            // nozzle reduction only applies at higher indices.
            int openFactor = iceIndex < 14 ? 1 : 0;

            // The nozzle factor calls IceMNozzle twice with the same arguments. The result is
            // scaled by the square of the radius.
            double Ticecalc_ = !model.IsDuctedPropeller ? SolverUtility.IceMOpen(iceIndex) : SolverUtility.IceMNozzle(iceIndex, model) * Math.Max(openFactor, 0.9 - 0.01 * SolverUtility.IceMNozzle(iceIndex, model) / 4000 * Math.Pow(D, -0.5));
            Ticecalc_ *= Math.Pow((D / 2), 2);
            // Math.Round with no digits argument rounds midpoints to even, unlike the
            // SolverUtility rounding used elsewhere.
            output.Ticecalc = Math.Round(Ticecalc_, 1);

            double SigmamRmax = model.FEMMaxStrRoot;
            double SigmamRmin = model.FEMMinStrRoot;
            // FEM stress amplitude is half the range between the maximum and minimum stresses. At
            // 0.8R the maximum stress is used directly.
            double sigmaAmprR = (SigmamRmax - SigmamRmin) / 2;
            output.CalculatedStressAmplitude25 = SolverUtility.MathRound(sigmaAmprR, 1);

            double Sigm6max = model.FEMMaxStr60;
            double Sigm6min = model.FEMMinStr60;
            double sigmaAmp06 = (Sigm6max - Sigm6min) / 2;
            output.CalculatedStressAmplitude60 = SolverUtility.MathRound(sigmaAmp06, 1);

            output.CalculatedStressAmplitude80 = model.FEMMaxStr80;

            double Sigm9max = model.FEMMaxStr90;
            double Sigm9min = model.FEMMinStr90;
            double sigmaAmpd90 = (Sigm9max - Sigm9min) / 2;
            output.CalculatedStressAmplitude90 = SolverUtility.MathRound(sigmaAmpd90, 1);

            // Allowable amplitude reduces the fatigue strength by ksi times the mean of the FEM
            // maximum and minimum.
            double allowedStressAmplRoot = admisb * output.KthickRoot - ksi * (SigmamRmax + SigmamRmin) / 2;
            output.AllowableStressAmplitude25 = SolverUtility.MathRound(allowedStressAmplRoot, 1);

            double allowStrengAmpl06 = admisb * output.Kthick60 - ksi * (Sigm6max + Sigm6min) / 2;
            output.AllowableStressAmplitude60 = SolverUtility.MathRound(allowStrengAmpl06, 1);

            // At 0.8R the allowable value is the static yield check, the same as in Scalc80.
            double allowStrengAmp08 = Tce * mt08;
            output.AllowableStressAmplitude80 = SolverUtility.MathRound(allowStrengAmp08, 1);

            double allowedStressAmpld09 = admisb * Kthick(nm, t9) - ksi * (Sigm9max + Sigm9min) / 2;
            output.AllowableStressAmplitude90 = SolverUtility.MathRound(allowedStressAmpld09, 1);

            // Ratios of rounded values. A zero FEM amplitude gives Infinity or NaN instead of
            // throwing.
            output.ActualSafteyFactor25 = SolverUtility.MathRound(output.AllowableStressAmplitude25 / output.CalculatedStressAmplitude25, 2);
            output.ActualSafteyFactor60 = SolverUtility.MathRound(output.AllowableStressAmplitude60 / output.CalculatedStressAmplitude60, 2);
            output.ActualSafteyFactor80 = SolverUtility.MathRound(output.AllowableStressAmplitude80 / output.CalculatedStressAmplitude80, 2);
            output.ActualSafteyFactor90 = SolverUtility.MathRound(output.AllowableStressAmplitude90 / output.CalculatedStressAmplitude90, 2);

            //Strength Check
            //FEM

            //High-cycle fatigue
            output.KthickSec1HighCycle = Kthick(nm, model.T1FemHighCycle);
            // Thickness factors for the FEM sections come from their own FEM thicknesses, while
            // the root section uses KthickRoot from t0.
            output.KthickSec2HighCycle = Kthick(nm, model.T2FemHighCycle);
            output.KthickSec3HighCycle = Kthick(nm, model.T3FemHighCycle);

            // Same allowable-amplitude rule as above, with the mean stress taken directly from the
            // model.
            double AllowStrengAmplRootSecHC = admisb * output.KthickRoot - ksi * (model.MeanStressRootSection);
            output.AllowableStressAmplitudeHighCycleRootSec = SolverUtility.MathRound(AllowStrengAmplRootSecHC, 1);

            double AllowStrengAmpSec1HC = admisb * output.KthickSec1HighCycle - ksi * (model.MeanStressSec1);
            output.AllowableStressAmplitudeHighCycleSec1 = SolverUtility.MathRound(AllowStrengAmpSec1HC, 1);

            double AllowStrengAmpSec2HC = admisb * output.KthickSec2HighCycle - ksi * (model.MeanStressSec2);
            output.AllowableStressAmplitudeHighCycleSec2 = SolverUtility.MathRound(AllowStrengAmpSec2HC, 1);

            double AllowStrengAmpSec3HC = admisb * output.KthickSec3HighCycle - ksi * (model.MeanStressSec3);
            output.AllowableStressAmplitudeHighCycleSec3 = SolverUtility.MathRound(AllowStrengAmpSec3HC, 1);

            // High-cycle safety factor is the allowable amplitude over the stress amplitude given
            // in the model for each section.
            output.ActualSafteyFactorRootHighCycleSec = SolverUtility.MathRound(output.AllowableStressAmplitudeHighCycleRootSec / model.StressAmplitudeRootSection, 2);
            output.ActualSafteyFactorHighCycleSec1 = SolverUtility.MathRound(output.AllowableStressAmplitudeHighCycleSec1 / model.StressAmplitudeSec1, 2);
            output.ActualSafteyFactorHighCycleSec2 = SolverUtility.MathRound(output.AllowableStressAmplitudeHighCycleSec2 / model.StressAmplitudeSec2, 2);
            output.ActualSafteyFactorHighCycleSec3 = SolverUtility.MathRound(output.AllowableStressAmplitudeHighCycleSec3 / model.StressAmplitudeSec3, 2);

            //Low-cycle fatigue
            output.KthickSec1LowCycle = Kthick(nm, model.T1FemLowCycle, true);
            // Low-cycle factors use the low-cycle criterion, so austenitic materials get 1.
            output.KthickSec2LowCycle = Kthick(nm, model.T2FemLowCycle, true);
            output.KthickSec3LowCycle = Kthick(nm, model.T3FemLowCycle, true);

            // Allowable peak stress is the yield strength times the low-cycle thickness factor.
            double AllowPeakStrLCSec1 = Tce * output.KthickSec1LowCycle;
            double AllowPeakStrLCSec1_ = output.AllowablePeakStressLowCycleSec1 = SolverUtility.MathRound(AllowPeakStrLCSec1, 1);

            double AllowPeakStrLCSec2 = Tce * output.KthickSec2LowCycle;
            double AllowPeakStrLCSec2_ = output.AllowablePeakStressLowCycleSec2 = SolverUtility.MathRound(AllowPeakStrLCSec2, 1);

            double AllowPeakStrLCSec3 = Tce * output.KthickSec3LowCycle;
            double AllowPeakStrLCSec3_ = output.AllowablePeakStressLowCycleSec3 = SolverUtility.MathRound(AllowPeakStrLCSec3, 1);

            // Divides the rounded allowable peak stress by the FEM peak stress of each section.
            output.ActualSafteyFactorLowCycleSec1 = SolverUtility.MathRound(AllowPeakStrLCSec1_ / model.PeakStressSec1, 2);
            output.ActualSafteyFactorLowCycleSec2 = SolverUtility.MathRound(AllowPeakStrLCSec2_ / model.PeakStressSec2, 2);
            output.ActualSafteyFactorLowCycleSec3 = SolverUtility.MathRound(AllowPeakStrLCSec3_ / model.PeakStressSec3, 2);
        }

        /// <summary>
        /// Tunnel thruster blade check: bending moments at the root from thrust and torque, root
        /// stress against an allowable, then required root and 0.6R thicknesses, fillet radius and
        /// estimated thrust and pitch. It writes only to output.
        /// </summary>
        public void CalculateTunnelThruster(DataModel model, CalculationOutput output)
        {
            
            double PhiR = model.PitchAtRoot == null ? 0 : model.PitchAtRoot.Amount;
            double D = model.PropellerDiameter == null ? 0 : model.PropellerDiameter.Amount;
            
            double RalativeRootRadius = model.RalativeRootRadius;
            // Resulting load radius factor: 0.75 for the first thruster type, 0.82 for any other.
            double ZR07m = ((int)model.ThrusterType + 1) == 1 ? 0.75 : 0.82;
            
            double TechInput = model.MeanPropellerThrustAtMcr == null? 0 : model.MeanPropellerThrustAtMcr / Force.Kilonewton;
            int ZT = model.NumberOfBlades;
            double ZSR07m = ZR07m;
            double Mcr = model.MaximumContinousPower == null? 0 : model.MaximumContinousPower / RateOfEnergy.kW;
            double NPTG = model.PropellerSpeed == null ? 0 : model.PropellerSpeed / RotationalSpeed.rpm;
            
            // Root pitch angle in degrees from the root pitch and relative root radius, with no
            // deltaa shift, unlike the main propulsion path.
            double SigmaFi = 180 * Math.Atan(PhiR / (D * Math.PI * RalativeRootRadius)) / Math.PI;
            double PHIFI = SigmaFi;
            output.PitchAngleAtRoot = SolverUtility.MathRound(SigmaFi, 1);

            double d70FZ07 = ZSR07m;
            output.RadialLocationOfResultingLoad = SolverUtility.MathRound(d70FZ07, 3);

            // Thrust per blade times its lever arm (load radius minus root radius, times D/2),
            // projected by the cosine of the root pitch angle.
            double mRR = D / 2 * (TechInput / ZT) * (ZSR07m - RalativeRootRadius) * Math.Cos(SigmaFi * Math.PI / 180);
            output.BendingMomentDueToThrustAtRoot = SolverUtility.MathRound(mRR, 2);

            // Power over 2π·Z·(n/60)·r gives the tangential force per blade at the load radius; it
            // is projected by the sine and times the same lever arm.
            double BMR = Mcr / (2 * Math.PI * ZT * (NPTG / 60) * ZSR07m * D / 2) * Math.Sin(SigmaFi * Math.PI / 180) * (ZSR07m - RalativeRootRadius) * D / 2;
            output.BendingMomentDueToTorqueAtRoot = SolverUtility.MathRound(BMR, 2);

            // Same value as the torque moment above; this copy is the one that enters the stress.
            double mb__R = Mcr / (2 * Math.PI * ZT * (NPTG / 60) * ZSR07m * D / 2) * Math.Sin(SigmaFi * Math.PI / 180) * (ZSR07m - RalativeRootRadius) * D / 2;

            double mR_ = D / 2 * (TechInput / ZT) * (ZSR07m - RalativeRootRadius) * Math.Cos(PHIFI * Math.PI / 180);
            double mr_R = mR_;

            double crm = model.ExpandedChordLengthAtRoot == null ? 0 : model.ExpandedChordLengthAtRoot.Amount;
            double trm = model.ProfileThicknessAtRoot == null ? 0 : model.ProfileThicknessAtRoot / Length.Millimeter;

            //Max stress in the root section
            double STZRm = 1000 * (mb__R + mr_R) / (0.09 * crm * Math.Pow(trm, 2));

            double STZR_ = STZRm;
            output.MaxStressInRootSection = SolverUtility.MathRound(STZR_, 2);

            double Bm1 = model.PropellerShaftYieldStrength == null? 0 : model.PropellerShaftYieldStrength / ForcePerUnitArea.Megapascal;
            double Br2m = model.UltimateTensileStrength == null ? 0 : model.UltimateTensileStrength / ForcePerUnitArea.Megapascal;

            //Max. allowable stress in the root section
            double BmzR = Math.Min(Bm1, 0.5 * Br2m);

            double BZ_R = BmzR;
            output.MaxAllowableStressInRootSection = SolverUtility.MathRound(BZ_R, 1);

            int nm = (int)model.MaterialProperty + 1;
            // Material indices above 4 get 1. Otherwise 1 - 0.1·ln(t/25) with no cap, so 10 mm
            // gives 1.092 and 50 mm gives 0.931.
            double nrm = nm > 4 ? 1 : 1 - 0.1 * Math.Log(trm / 25);

            double nMR = nrm;
            output.ThicknessCorrectionFactorAtRoot = SolverUtility.MathRound(nMR, 3);

            double trm6 = model.ProifleThicknessAt06R == null? 0 : model.ProifleThicknessAt06R / Length.Millimeter;

            double nR6 = nm > 4 ? 1 : 1 - 0.1 * Math.Log(trm6 / 25);
            output.ThicknessCorrectionFactorAt60R = SolverUtility.MathRound(nR6, 3);

            output.MinimumSafetyFactor = 2.2;

            // Calculated safety factor = allowable × thickness factor / root stress.
            double khm = BZ_R * nMR / STZRm;
            double SCH = khm;

            output.CalculatedSafetyFactor = SolverUtility.MathRound(khm, 2);

            double Khm = output.MinimumSafetyFactor;

            // Stress scales with 1/t², so the safety factor scales with t². The thickness for a
            // factor of 2.2 is sqrt(2.2/S)·t: with S = 1.1 and t = 40 mm this gives 56.6 mm. Two
            // more passes adjust it by the ratio of thickness factors.
            double t13 = Math.Sqrt(Khm / SCH) * trm;
            double trM1 = t13;

            double nmr1 = nm > 4 ? 1 : 1 - 0.1 * Math.Log(trM1 / 25);
            double _t13 = Math.Sqrt(Khm * (nrm / nmr1) / SCH) * trm;
            double trM1_1 = _t13;

            double nmr2 = nm > 4 ? 1 : 1 - 0.1 * Math.Log(trM1_1 / 25);
            double t13_1 = Math.Sqrt(Khm * (nrm / nmr2) / SCH) * trm;
            double trM1_2 = t13_1;

            output.RequiredProfileThicknessRoot = SolverUtility.MathRound(trM1_2, 1);

            double c06m = model.ExpandedChordLengthAt06R == null ? 0 : model.ExpandedChordLengthAt06R.Amount;

            double nmr36 = output.ThicknessCorrectionFactorAt60R;

            // 0.6R thickness is 0.7 of the required root thickness, scaled by the root of the
            // chord ratio times the rounded 0.6R thickness factor.
            double t13_2 = 0.7 * trM1_2 * Math.Sqrt(crm / c06m * nmr36);

            output.RequiredProfileThickness60 = SolverUtility.MathRound(t13_2, 1);

            output.ActualProfileThicknessRoot = trm;
            output.ActualProfileThickness60 = trm6;

            // Required fillet radius is three quarters of the unrounded required root thickness.
            double rfStrRM = 0.75 * trM1_2;
            double rfSR1m = rfStrRM;

            output.RequiredFilletRadiusSingleRadiusAtRoot = SolverUtility.MathRound(rfSR1m, 1);
            // A missing fillet radius is treated as 0, as on the main propulsion path.
            output.ActualFilletRadiusSingleRadiusAtRoot = model.EquivalentFilletRadius == null ? 0 : (double)model.EquivalentFilletRadius.ConvertTo(Length.Millimeter);

            double D07m = model.PitchAt70R == null ? 0 : model.PitchAt70R / Length.Meter;
            // Estimated thrust from the 0.7R pitch ratio, capped at 0.12 times the power value.
            double PBTm = Math.Min((0.6 * (D07m / D) - 0.19) * 0.63 * 1.025 * Math.Pow(NPTG / 60, 2) * Math.Pow(D, 4), 0.12 * Mcr);

            double PBT_ = PBTm;
            // Rounded to a whole number, with midpoints going to even.
            output.Threst = Math.Round(PBT_);

            // Power coefficient from power, rpm and D⁵; a linear function of it times D gives the
            // estimated 0.7R pitch.
            double FBMm = Mcr / (2 * Math.PI * 1.025 * Math.Pow(NPTG / 60, 3) * Math.Pow(D, 5));

            double CTB070m = (12.82 * FBMm + 0.423) * D;
            double C07_ = CTB070m;
            output.H07est = Math.Round(C07_, 3);
        }
    }
}
