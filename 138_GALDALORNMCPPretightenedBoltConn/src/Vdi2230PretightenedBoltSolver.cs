/*
 * Computes a pretightened bolt connection from a DataModel in four steps, each writing into one
 * new CalculationOutput. The steps are: bolt stiffness of shank and thread; size and stiffness of
 * the two compression areas; chord, angle and resulting elongation; and finally the pretightening
 * force and stresses by up to three methods. Each formula is wrapped in Calc, and a null result
 * leaves the matching output property null. Later steps read values back from output, so the call
 * order in Solve matters.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class Vdi2230PretightenedBoltSolver : SolverBase<DataModel, CalculationOutput>
    {
        public override CalculationOutput Solve(DataModel dataModel)
        {
            var output = new CalculationOutput();

            // The order matters because the pretightening step reads bolt stiffness and elongation
            // from output rather than from the data model.
            CalculateBoltProportionality(dataModel, output);
            CalculateCompressionAreaProportionality(dataModel, output);
            CalculateDeformation(dataModel, output);
            CalculatePretightning(dataModel, output);

            return output;
        }

        /// <summary>
        /// Each bolt section's stiffness is modulus times cross-section over length. The thread
        /// uses the tabulated core area, and the shank uses a circle of the minimum shank diameter.
        /// Example: E = 210000, Dmin = 8 and Lshank = 40 give π/4 × 210000 × 64 / 40 ≈ 263894.
        /// </summary>
        private static void CalculateBoltProportionality(DataModel dataModel, CalculationOutput output)
        {
            var Dmin = dataModel.GeometryData.MinBoltShankDiameter;

            var Ubold = dataModel.MaterialData[ComponentTypes.Bolt].ModulusOfElasticity;

            var Lshank = dataModel.GeometryData.EffectiveLengthOfShank;
            var Lthread = dataModel.GeometryData.EffectiveLengthOfThread;

            var Acore = dataModel.ThreadData.AreaOfThreadCore;

            var Cthread = Calc(() =>
                Ubold.Amount * Acore.Amount / Lthread.Amount
            );

            var Cshank = Calc(() =>
                Math.PI / 4 * Ubold.Amount * Dmin.Amount * Dmin.Amount / Lshank.Amount
            );

            output.ProportionalityCoefficientOfShank = Cshank == null ? null : new ForcePerUnitLength(Cshank.Value);
            output.ProportionalityCoefficientOfThread = Cthread == null ? null : new ForcePerUnitLength(Cthread.Value);
        }

        /// <summary>
        /// Each compression area is a ring. Its outer diameter is the landing diameter widened by
        /// the area's length divided by its factor phi, and its inner diameter is the bolt hole.
        /// Its stiffness is modulus times that area over length. Example: Dland 16, Lcomp 20, phi
        /// 10 and Dhole 9 give π/4 × (18² − 9²) = π/4 × 243 ≈ 190.9.
        /// </summary>
        private static void CalculateCompressionAreaProportionality(DataModel dataModel, CalculationOutput output)
        {
            var phi1 = dataModel.MaterialData[ComponentTypes.CompressionArea1].Factor;
            var phi2 = dataModel.MaterialData[ComponentTypes.CompressionArea2].Factor;

            var Dland = dataModel.GeometryData.LandingSurfaceDiameter;

            var Ucomp1 = dataModel.MaterialData[ComponentTypes.CompressionArea1].ModulusOfElasticity;
            var Ucomp2 = dataModel.MaterialData[ComponentTypes.CompressionArea2].ModulusOfElasticity;

            var Lcomp1 = dataModel.GeometryData.EffectiveLengthOfCompressionArea1;
            var Lcomp2 = dataModel.GeometryData.EffectiveLengthOfCompressionArea2;

            var Dhole = dataModel.GeometryData.BoltHoleDiameter;

            var Aers1 = Calc(() =>
                Math.PI / 4 *
                (Math.Pow(Dland.Amount + Lcomp1.Amount / phi1.Value, 2) - Math.Pow(Dhole.Amount, 2))
            );

            var Aers2 = Calc(() =>
                Math.PI / 4 *
                (Math.Pow(Dland.Amount + Lcomp2.Amount / phi2.Value, 2) - Math.Pow(Dhole.Amount, 2))
            );

            var Ccomp1 = Calc(() =>
                Ucomp1.Amount * Aers1.Value / Lcomp1.Amount
            );

            var Ccomp2 = Calc(() =>
                Ucomp2.Amount * Aers2.Value / Lcomp2.Amount
            );

            output.EffectiveCompressionArea1 = Aers1 == null ? null : new Area(Aers1.Value);
            output.EffectiveCompressionArea2 = Aers2 == null ? null : new Area(Aers2.Value);

            output.ProportionalityCoefficientOfCompressionArea1 = Ccomp1 == null ? null : new ForcePerUnitLength(Ccomp1.Value);
            output.ProportionalityCoefficientOfCompressionArea2 = Ccomp2 == null ? null : new ForcePerUnitLength(Ccomp2.Value);
        }

        private static void CalculateDeformation(DataModel dataModel, CalculationOutput output)
        {
            var Dhead = dataModel.GeometryData.OuterDiameterOfHead;

            var alpha = dataModel.PretighteningData.AngleOfDisplacement;
            var s = dataModel.PretighteningData.ChordDisplacement;

            var p = dataModel.ThreadData.Pitch;

            var deltaBolt = output.PartOfExternalLoadCarriedByBolt;
            var Cbolt = output.TotalProportionalityCoefficientOfBolt;
            var Ccomp = output.TotalProportionalityCoefficientOfCompressionArea;

            // rq = 2r², with r = Dhead/2. The chord for an angle α on that circle is then s = √(rq
            // − rq·cos α), and inverting this gives α = acos((rq − s²)/rq).
            var rq = Calc(() =>
                2.0 * Math.Pow(Dhead.Amount / 2.0, 2)
            );

            // Without a usable chord or angle, the defaults are chord 1 and angle 0, which gives
            // zero elongation. A given chord takes precedence over a given angle, and a zero value
            // counts as not given.
            double? s_calc = 1;
            double? alpha_calc = 0;
            if (s != null && s.Amount != 0)
            {
                s_calc = s.Amount;
                alpha_calc = Calc(() =>
                    Math.Acos((rq.Value - Math.Pow(s.Amount, 2)) / rq.Value)
                );
            }
            else if(alpha != null && alpha.Amount != 0)
            {
                alpha_calc = alpha.Amount;
                // Example: Dhead 16 gives rq = 128, so an angle of π/2 yields s = √128 ≈ 11.31.
                s_calc = Calc(() =>
                    Math.Sqrt(rq.Value - rq.Value * Math.Cos(alpha.Amount))
                );
            }

            // Axial advance for the angle at one pitch per full turn, so α = π/2 gives a quarter
            // of the pitch.
            var ak = Calc(() =>
                alpha_calc.Value * p.Amount / (2 * Math.PI)
            );

            output.CalculatedChordDisplacement = s_calc == null ? null : new Length(s_calc.Value);
            output.CalculatedAngleOfDisplacement = alpha_calc == null ? null : new Angle(alpha_calc.Value);
            output.TotalElongation = ak == null ? null : new Length(ak.Value);
        }

        /// <summary>
        /// The chord-or-angle result is always computed, as output's bolt stiffness times
        /// ElongationOfBolt. The two torque methods run only when a non-zero torque is given, and
        /// the advanced one also requires non-zero friction coefficients. Items for methods that
        /// are skipped keep whatever they held.
        /// </summary>
        public static void CalculatePretightning(DataModel dataModel, CalculationOutput output)
        {
            var tightTorque = dataModel.PretighteningData.TighteningTorque;
            var thetaThread = dataModel.PretighteningData.FrictionCoefficientOfThread;
            var thetaBase = dataModel.PretighteningData.FrictionCoefficientOfBase;

            var pitch = dataModel.ThreadData.Pitch;
            var d2 = dataModel.ThreadData.PitchDiameterOfThread;
            var dh = dataModel.GeometryData.BoltHoleDiameter;
            var da = dataModel.GeometryData.LandingSurfaceDiameter;
            var dSmin = dataModel.GeometryData.MinBoltShankDiameter;
            var AS = dataModel.ThreadData.NominalStressAreaOfThread;
            var dS = dataModel.ThreadData.NominalStressDiameterOfThread;

            var Cbolt = output.TotalProportionalityCoefficientOfBolt;
            var deltaBolt = output.ElongationOfBolt;

            var alpha = dataModel.PretighteningData.AngleOfDisplacement;
            var s = dataModel.PretighteningData.ChordDisplacement;

            var item = output.CalculatedPretighteningData[CalculationMethods.FromChordOrAngle];
            var force = Calc(() =>
                Cbolt.Amount * deltaBolt.Amount
            );
            SetPretighteningData(item, force, dSmin, AS);

            if(tightTorque != null && tightTorque.Amount != 0)
            {
                var item1 = output.CalculatedPretighteningData[CalculationMethods.SimplifiedMethod];
                // Simplified method, F = Mt / (0.2 × dS). Example: Mt 50 and dS 8.5927 give 50 /
                // 1.71854 ≈ 29.09.
                var force1 = Calc(() =>
                    tightTorque.Amount / (0.2 * dS.Amount)
                );
                SetPretighteningData(item1, force1, dSmin, AS);
            }

            if (tightTorque != null && tightTorque.Amount != 0 && thetaThread != 0 && thetaBase != 0)
            {
                var item2 = output.CalculatedPretighteningData[CalculationMethods.FromTorque];
                // The divisor splits the torque into three terms: the pitch term p/(2π), the
                // thread friction term μg·d2/√3, and the base friction term μk·(da + dh)/4. Here
                // da is the landing surface diameter and dh the bolt hole diameter.
                var force2 = Calc(() =>
                    tightTorque.Amount / (pitch.Amount / (2 * Math.PI) + thetaThread.Value * d2.Amount / Math.Sqrt(3) + thetaBase.Value * (da.Amount + dh.Amount) / 4)
                );
                SetPretighteningData(item2, force2, dSmin, AS);
            }
        }

        /// <summary>
        /// Turns one force into two stresses: shank stress over a circle of the minimum shank
        /// diameter, and thread stress over the nominal stress area. It writes the force and both
        /// stresses into the given item, and a null force sets Force to null.
        /// </summary>
        private static void SetPretighteningData(CalculatedPretighteningDataItem item, double? force, Length Dmin, Area Astress)
        {
            var stressOnShank = Calc(() =>
                force.Value / (Math.PI / 4 * Math.Pow(Dmin.Amount, 2))
            );

            var stressOnThread = Calc(() =>
                force.Value/ Astress.Amount
            );

            item.Force = force == null ? null : new Force(force.Value);
            item.StressOnShank = stressOnShank == null ? null : new ForcePerUnitArea(stressOnShank.Value);
            item.StressOnThread = stressOnThread == null ? null : new ForcePerUnitArea(stressOnThread.Value);
        }
    }
}
