/*
 * Works out the friction torques that resist turning a blade in its hub: a bearing part from the
 * blade's centrifugal force (or a fixed internal pressure) and flange bending moment, and a
 * crank-pin part from a driving-force solver. Execute runs the steps in a fixed order because each
 * step reads OutPut values written by the earlier ones, and combines the two parts into Qfr11 and
 * Qfr12 totals. Ice-class runs repeat the chain for the Ff, Fb and Fex ice load cases, in
 * worst-case and fatigue variants. All shared state lives on OutPut and the SolverBase inputs.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class FrictionTorque : SolverBase
    {
        public FrictionTorque(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData)
        {
        }

        /// <summary>
        /// Keep this order: Qfrb reads Qfrcentr and Qfrblbend, Qfrf reads Qfrb, and Qfr11/Qfr12
        /// read Qfrf, so moving a call earlier makes it read values left over from before this run.
        /// </summary>
        public override void Execute()
        {
            Qfrcentr();
            Qfrblend();
            Qfrb();
            Qfrf();
            Qfr11();
            Qfr12();

            // The ice load cases are computed only for ice classes other than NoIceClass and IceC.
            // For those two classes the ice outputs keep whatever values they had before.
            if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass != IceClassEnum.IceC)
            {
                QfrIntpress();
                QfrFf();
                QfrbFf();
                QfrfFf();
                Qfr11Ff();
                Qfr12Ff();
                QfrFb();
                QfrbFb();
                QfrfFb();
                Qfr11Fb();
                Qfr12Fb();
                QfrFex();
                QfrbFex();
                QfrfFex();
                Qfr11Fex();
                Qfr12Fex();
            }
        }

        /// <summary>
        /// Centrifugal friction torque: the blade centrifugal force times the friction coefficient
        /// Mublc times half the diameter Dblc.
        /// </summary>
        private void Qfrcentr()
        {
            double fblCentr = OutPut.FblCentr;
            OutPut.Qfrcentr = fblCentr * Mublc * Dblc / 2 * 0.001;//unit converted from kN.mm to kNm
        }

        /// <summary>
        /// Converts the mean flange bending moment into a friction torque through the factor
        /// Mublc·4/π, for example 10 kNm with Mublc 0.1 gives about 1.27 kNm.
        /// </summary>
        private void Qfrblend()
        {
            double mbBlFlangeMean = OutPut.MbBlFlangeMean;
            OutPut.Qfrblbend = mbBlFlangeMean * Mublc * 4 / Math.PI;
        }

        /// <summary>
        /// Bearing friction torque: the centrifugal and bending torques are summed and scaled by
        /// the CfrRatio weighting. This is done for the mean moment and again for the maximum
        /// moment, each with its own ratio.
        /// </summary>
        private void Qfrb()
        {
            double cfrRatio = CfrRatio(OutPut.FblCentr, OutPut.MbBlFlangeMean);
            double cfrRatioMax = CfrRatio(OutPut.FblCentr, OutPut.MbBlFlangeMax);
            double qfrcentr = OutPut.Qfrcentr;
            double qfrblbend = OutPut.Qfrblbend;
            // The maximum bending torque is computed here with the same formula as Qfrblend and is
            // not stored on OutPut.
            double qfrblbendMax = OutPut.MbBlFlangeMax * Mublc * 4 / Math.PI;

            OutPut.Cfrratio = cfrRatio;
            OutPut.CfrratioMax = cfrRatioMax;
            OutPut.Qfrb = cfrRatio * (qfrcentr + qfrblbend);
            OutPut.QfrbMax = cfrRatioMax * (qfrcentr + qfrblbendMax);
        }

        /// <summary>
        /// Crank-pin friction torque under mean loads: the solver is run for four sign and
        /// direction combinations, and the largest resulting force sets the torque.
        /// </summary>
        private void Qfrf()
        {
            // PhiMcr is in radians and is turned into degrees here. A crank pin that is not near
            // the leading edge sits 180° further round.
            double phiIn = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge
                ? PhiMcr * 180 / Math.PI
                : (180 + PhiMcr * 180 / Math.PI);

            // Effective crank radius in metres from Rcrp in mm: Rcrp=200 and phiIn=60° give 0.1
            // for a pin fixed in the crank disk (R·cos) and 0.4 otherwise (R/cos). Near phiIn=90°
            // the second branch grows without bound.
            double Rcr = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp * Math.Cos(phiIn * Math.PI / 180) / 1000.0)
                : Math.Abs(Rcrp / (1000.0 * Math.Cos(phiIn * Math.PI / 180)));

            // A fixed pin uses a constant offset of 0° or 180°. Any other pin type uses the pin
            // angle itself.
            double alphaDiff = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? (CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? 0.0 : 180.0)
                : phiIn;

            double phiIce = Dblci;
            double mubslew = Mublc;
            double Qfrb = OutPut.Qfrb;

            // The four calls differ only in sign and direction: cases 1 and 2 take the positive
            // crank torque and the negated blade force at AlphaFblMean and AlphaFblMean+180; cases
            // 3 and 4 flip both signs.
            double Qcr1 = OutPut.QcrPinMeanMcr / Rcr;
            double alphaTest1 = OutPut.AlphaFblMean;
            double Fsprbl = (-1) * OutPut.FblMean;
            double fr1;
            ControllablePitchMechanismUtilities.FrbCrankPinDriving(OutPut.QcrPinMeanMcr, Qcr1, Fsprbl, phiIn, phiIce, mubslew, Qfrb, alphaTest1, alphaDiff,
                out _, out _, out fr1, out _, out _, out _, out _, out _, 1e-10);

            double Qcr2 = OutPut.QcrPinMeanMcr / Rcr;
            double alphaTest2 = OutPut.AlphaFblMean + 180;
            Fsprbl = (-1) * OutPut.FblMean;
            double fr2;
            ControllablePitchMechanismUtilities.FrbCrankPinDriving(OutPut.QcrPinMeanMcr, Qcr2, Fsprbl, phiIn, phiIce, mubslew, Qfrb, alphaTest2, alphaDiff,
                out _, out _, out fr2, out _, out _, out _, out _, out _, 1e-10);

            double Qcr3 = (-1) * OutPut.QcrPinMeanMcr / Rcr;
            double alphaTest3 = OutPut.AlphaFblMean;
            Fsprbl = OutPut.FblMean;
            double fr3;
            ControllablePitchMechanismUtilities.FrbCrankPinDriving(OutPut.QcrPinMeanMcr * -1, Qcr3, Fsprbl, phiIn, phiIce, mubslew, Qfrb, alphaTest3, alphaDiff,
                out _, out _, out fr3, out _, out _, out _, out _, out _, 1e-08);

            double Qcr4 = (-1) * OutPut.QcrPinMeanMcr / Rcr;
            double alphaTest4 = OutPut.AlphaFblMean + 180;
            Fsprbl = OutPut.FblMean;
            double fr4;
            ControllablePitchMechanismUtilities.FrbCrankPinDriving(OutPut.QcrPinMeanMcr * -1, Qcr4, Fsprbl, phiIn, phiIce, mubslew, Qfrb, alphaTest4, alphaDiff,
                out _, out _, out fr4, out _, out _, out _, out _, out _, 1e-10);

            // Only the third output (the friction force) of each call is kept, and the largest of
            // the four sets the design value.
            double fr = Math.Max(fr1, fr2);
            fr = Math.Max(fr3, fr);
            fr = Math.Max(fr, fr4);

            // Converts the governing friction force into a torque through mubslew and Dblci.
            OutPut.Qfrf = fr * mubslew * phiIce / 1570.7963267948965;
        }

        /// <summary>
        /// Total friction torque for this layout is the bearing part plus the crank-pin part.
        /// </summary>
        private void Qfr11()
        {
            double qfrf = OutPut.Qfrf;
            double qfrb = OutPut.Qfrb;
            OutPut.Qfr11 = qfrb + qfrf;
        }

        /// <summary>
        /// This variant weights the bearing torque with CfrRatioFlange, which is 0 once pressure
        /// reaches bending stress, and subtracts Chcr times the crank-pin torque, so the result can
        /// be negative.
        /// </summary>
        private void Qfr12()
        {
            double cfrRatio = CfrRatioFlange(OutPut.FblCentr, OutPut.MbBlFlangeMean);
            double qfrcentr = OutPut.Qfrcentr;
            double qfrblend = OutPut.Qfrblbend;
            double qfrf = OutPut.Qfrf;
            OutPut.Qfr12 = cfrRatio * (qfrcentr + qfrblend) - qfrf * Chcr;
        }

        /// <summary>
        /// Same form as Qfrcentr, but the force is the fixed FintPress instead of the blade's
        /// centrifugal force.
        /// </summary>
        private void QfrIntpress()
        {
            OutPut.QfrIntpress = FintPress * Mublc * Dblc / 2 * 0.001;
        }

        /// <summary>
        /// Bending friction torque for the forward ice load, both at the maximum and at the dynamic
        /// (SfIceDyn) flange moment.
        /// </summary>
        private void QfrFf()
        {
            OutPut.QfrFf = OutPut.MbBlFlangeFf * Mublc * 4 / Math.PI;
            OutPut.QfrFf_SfIceDyn = OutPut.MbBlFlangeFf_SfIceDyn * Mublc * 4 / Math.PI;
        }

        /// <summary>
        /// One ratio, taken from the MbBlFlangeFf moment, weights both the worst-case sum and the
        /// SfIceDyn sum.
        /// </summary>
        private void QfrbFf()
        {
            OutPut.CfrratioFf = CfrRatio(FintPress, OutPut.MbBlFlangeFf);
            OutPut.QfrbFf = OutPut.CfrratioFf * (OutPut.QfrIntpress + OutPut.QfrFf);
            OutPut.QfrbFf_SfIceDyn = OutPut.CfrratioFf * (OutPut.QfrIntpress + OutPut.QfrFf_SfIceDyn);
        }

        /// <summary>
        /// Crank-pin friction under the forward ice load, solved twice: a worst-case pass at
        /// PhiIceMax with the maximum-factored force, then a fatigue pass at PhiIceDyn with the
        /// dynamic-factored values.
        /// </summary>
        private void QfrfFf()
        {
            double phiIn1;
            double Rcr;
            double alphaDiff;
            double phiIce;
            double mubslew;
            double Qfrb;
            double fr1;

            // PhiIceMax is used directly as degrees here, unlike PhiMcr in Qfrf. A pin away from
            // the leading edge again adds 180°.
            phiIn1 = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? PhiIceMax : 180 + PhiIceMax;
            Rcr = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp * Math.Cos(phiIn1 * Math.PI / 180) / 1000.0)
                : Math.Abs(Rcrp / (1000.0 * Math.Cos(phiIn1 * Math.PI / 180)));

            alphaDiff = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? (CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? 0.0 : 180.0)
                : phiIn1;

            phiIce = Dblci;
            mubslew = Mublc;
            Qfrb = OutPut.QfrbFf;

            // Unlike Qfrf, the crank torque and blade force pass to the solver without sign flips,
            // and the crank radius goes in as its own argument.
            double Qcr1 = OutPut.QspFf;
            double alphaTest1 = AlphaIceFf;
            double Fsprbl = OutPut.Ff_SfIceMax;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving(
                "Ff",
                Qcr1, 
                Fsprbl, 
                Rcr, 
                phiIn1,
                phiIce, 
                mubslew, 
                Qfrb, 
                alphaTest1, 
                alphaDiff,
                out double ccr1, 
                out double ccr2, 
                out fr1,
                out _,
                1e-08);

            OutPut.FrbFfWorst = fr1;
            // Converts the solver force to torque with 2·Mublc·Dblci/(1000π): Frb=100, Mublc=0.1,
            // Dblci=50 give about 0.32.
            OutPut.QfrfFfWorst = 2 * OutPut.FrbFfWorst * Mublc * Dblci / (1000 * Math.PI);

            // The fatigue pass recomputes the angle and radius for PhiIceDyn but reuses phiIce,
            // mubslew and alphaDiff set above.
            phiIn1 = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? PhiIceDyn : 180 + PhiIceDyn;
            Rcr = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp * Math.Cos(phiIn1 * Math.PI / 180) / 1000.0)
                : Math.Abs(Rcrp / (1000.0 * Math.Cos(phiIn1 * Math.PI / 180)));

            Qfrb = OutPut.QfrbFf_SfIceDyn;
            Qcr1 = OutPut.QspFf_SfIceDyn;
            Fsprbl = OutPut.Ff_SfIceDyn;
            alphaTest1 = AlphaIceFf;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving(
                "Ff",
                Qcr1, 
                Fsprbl, 
                Rcr, 
                phiIn1, 
                phiIce,
                mubslew, 
                Qfrb, 
                alphaTest1, 
                alphaDiff,
                out ccr1, 
                out ccr2, 
                out fr1,
                out _,
                1e-08);

            OutPut.FrbFfFat = fr1;
            OutPut.QfrfFfFat = 2 * OutPut.FrbFfFat * Mublc * Dblci / (1000 * Math.PI);
        }

        /// <summary>
        /// Worst-case and fatigue totals each pair the bearing part and the crank-pin part from the
        /// same pass.
        /// </summary>
        private void Qfr11Ff()
        {
            OutPut.Qfr11FfWorst = OutPut.QfrbFf + OutPut.QfrfFfWorst;
            OutPut.Qfr11FfFat = OutPut.QfrbFf_SfIceDyn + OutPut.QfrfFfFat;
        }

        /// <summary>
        /// The flange ratio comes from the MbBlFlangeFf moment and is shared by both variants. Each
        /// variant subtracts Chcr times its own crank-pin torque.
        /// </summary>
        private void Qfr12Ff()
        {
            double cfrRatio = CfrRatioFlange(FintPress, OutPut.MbBlFlangeFf);
            OutPut.Qfr12FfWorst = cfrRatio * (OutPut.QfrIntpress + OutPut.QfrFf) - Chcr * OutPut.QfrfFfWorst;
            OutPut.Qfr12FfFat = cfrRatio * (OutPut.QfrIntpress + OutPut.QfrFf_SfIceDyn) - Chcr * OutPut.QfrfFfFat;
        }

        /// <summary>
        /// Same conversion as QfrFf, applied to the backward ice load moments.
        /// </summary>
        private void QfrFb()
        {
            OutPut.QfrFb = OutPut.MbBlFlangeFb * Mublc * 4 / Math.PI;
            OutPut.QfrFb_SfIceDyn = OutPut.MbBlFlangeFb_SfIceDyn * Mublc * 4 / Math.PI;
        }

        /// <summary>
        /// One ratio, taken from MbBlFlangeFb, weights both the worst-case and the SfIceDyn bearing
        /// torques.
        /// </summary>
        private void QfrbFb()
        {
            OutPut.CfrratioFb = CfrRatio(FintPress, OutPut.MbBlFlangeFb);
            OutPut.QfrbFb = OutPut.CfrratioFb * (OutPut.QfrIntpress + OutPut.QfrFb);
            OutPut.QfrbFb_SfIceDyn = OutPut.CfrratioFb * (OutPut.QfrIntpress + OutPut.QfrFb_SfIceDyn);
        }

        /// <summary>
        /// Mirrors QfrfFf for the backward ice load. The crank torque and blade force are negated
        /// before the solver calls.
        /// </summary>
        private void QfrfFb()
        {
            double phiIn1;
            double Rcr;
            double alphaDiff;
            double phiIce;
            double mubslew;
            double Qfrb;
            double fr1;

            phiIn1 = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? PhiIceMax : 180 + PhiIceMax;
            Rcr = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp * Math.Cos(phiIn1 * Math.PI / 180) / 1000.0)
                : Math.Abs(Rcrp / (1000.0 * Math.Cos(phiIn1 * Math.PI / 180)));

            alphaDiff = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? (CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? 0.0 : 180.0)
                : phiIn1;

            phiIce = Dblci;
            mubslew = Mublc;
            Qfrb = OutPut.QfrbFb;

            // Negating both the crank torque and the force gives the backward load the opposite
            // sense to the forward case.
            double Qcr1 = -OutPut.QspFb;
            double alphaTest1 = AlphaIceFb;
            double Fsprbl = -OutPut.Fb_SfIceMax;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving("Fb", Qcr1, Fsprbl, Rcr, phiIn1, phiIce, mubslew,
                Qfrb, alphaTest1, alphaDiff, out _, out _, out fr1, out _, 1e-08);

            OutPut.FrbFbWorst = fr1;
            OutPut.QfrfFbWorst = 2 * OutPut.FrbFbWorst * Mublc * Dblci / (1000 * Math.PI);

            phiIn1 = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? PhiIceDyn : 180 + PhiIceDyn;
            Rcr = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp * Math.Cos(phiIn1 * Math.PI / 180) / 1000.0)
                : Math.Abs(Rcrp / (1000.0 * Math.Cos(phiIn1 * Math.PI / 180)));

            Qfrb = OutPut.QfrbFb_SfIceDyn;
            Qcr1 = -OutPut.QspFb_SfIceDyn;
            Fsprbl = -OutPut.Fb_SfIceDyn;
            alphaTest1 = AlphaIceFb;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving("Fb", Qcr1, Fsprbl, Rcr, phiIn1, phiIce, mubslew,
                Qfrb, alphaTest1, alphaDiff, out _, out _, out fr1, out _, 1e-08);

            OutPut.FrbFbFat = fr1;
            OutPut.QfrfFbFat = 2 * OutPut.FrbFbFat * Mublc * Dblci / (1000 * Math.PI);
        }

        private void Qfr11Fb()
        {
            OutPut.Qfr11FbWorst = OutPut.QfrbFb + OutPut.QfrfFbWorst;
            OutPut.Qfr11FbFat = OutPut.QfrbFb_SfIceDyn + OutPut.QfrfFbFat;
        }

        private void Qfr12Fb()
        {
            double cfrRatio = CfrRatioFlange(FintPress, OutPut.MbBlFlangeFb);
            OutPut.Qfr12FbWorst = cfrRatio * (OutPut.QfrIntpress + OutPut.QfrFb) - Chcr * OutPut.QfrfFbWorst;
            OutPut.Qfr12FbFat = cfrRatio * (OutPut.QfrIntpress + OutPut.QfrFb_SfIceDyn) - Chcr * OutPut.QfrfFbFat;
        }

        /// <summary>
        /// Bending friction torques for the Fex forward, Fex backward and combined Fex flange
        /// moments.
        /// </summary>
        private void QfrFex()
        {
            OutPut.QfrFexf = OutPut.MbBlFlangeFexf * Mublc * 4 / Math.PI;
            OutPut.QfrFexb = OutPut.MbBlFlangeFexb * Mublc * 4 / Math.PI;
            OutPut.QfrFex = OutPut.MbBlFlangeFex * Mublc * 4 / Math.PI;
        }

        /// <summary>
        /// Each of the three Fex moments gets its own CfrRatio weighting with the same FintPress.
        /// </summary>
        private void QfrbFex()
        {
            OutPut.CfrratioFexf = CfrRatio(FintPress, OutPut.MbBlFlangeFexf);
            OutPut.CfrratioFexb = CfrRatio(FintPress, OutPut.MbBlFlangeFexb);
            OutPut.CfrratioFex = CfrRatio(FintPress, OutPut.MbBlFlangeFex);

            OutPut.QfrbFexf = OutPut.CfrratioFexf * (OutPut.QfrIntpress + OutPut.QfrFexf);
            OutPut.QfrbFexb = OutPut.CfrratioFexb * (OutPut.QfrIntpress + OutPut.QfrFexb);
            OutPut.QfrbFex = OutPut.CfrratioFex * (OutPut.QfrIntpress + OutPut.QfrFex);
        }

        /// <summary>
        /// Crank-pin friction for the Fex ice load at PhiIceMax. The forward and backward loads are
        /// each solved in both senses, making four solver calls.
        /// </summary>
        private void QfrfFex()
        {
            double phiIn = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? PhiIceMax : 180 + PhiIceMax;

            double Rcr = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp * Math.Cos(phiIn * Math.PI / 180) / 1000.0)
                : Math.Abs(Rcrp / (1000.0 * Math.Cos(phiIn * Math.PI / 180)));

            double alphaDiff = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? (CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? 0.0 : 180.0)
                : phiIn;

            double phiIce = Dblci;
            double mubslew = Mublc;
            double Qfrb = OutPut.QfrbFexf;

            // Forward Fex case as given, at AlphaIceFex, using the forward bearing torque
            // QfrbFexf.
            double Qcr1 = OutPut.QspFexf;
            double alphaTest1 = AlphaIceFex;
            double Fsprbl = OutPut.Fexf_SfIceFex;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving("Fex", Qcr1, Fsprbl, Rcr, phiIn, phiIce, mubslew,
                Qfrb, alphaTest1, alphaDiff, out _, out _, out double fr1, out _, 1e-08);

            // Forward Fex case reversed: crank torque and force are negated and the direction is
            // turned by 180°.
            Qcr1 = -OutPut.QspFexf;
            alphaTest1 = AlphaIceFex + 180;
            Fsprbl = -OutPut.Fexf_SfIceFex;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving("Fex", Qcr1, Fsprbl, Rcr, phiIn, phiIce, mubslew,
                Qfrb, alphaTest1, alphaDiff, out _, out _, out double fr2, out _, 1e-08);

            // The backward cases switch to the QfrbFexb bearing torque. Their first sense uses the
            // negated values at AlphaIceFex and the second uses the positive values at +180°.
            Qfrb = OutPut.QfrbFexb;
            Qcr1 = -OutPut.QspFexb;
            alphaTest1 = AlphaIceFex;
            Fsprbl = -OutPut.Fexb_SfIceFex;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving("Fex", Qcr1, Fsprbl, Rcr, phiIn, phiIce, mubslew,
                Qfrb, alphaTest1, alphaDiff, out _, out _, out double fr3, out _, 1e-08);

            Qcr1 = OutPut.QspFexb;
            alphaTest1 = AlphaIceFex + 180;
            Fsprbl = OutPut.Fexb_SfIceFex;
            ControllablePitchMechanismUtilities.FrbBladeForceDriving("Fex", Qcr1, Fsprbl, Rcr, phiIn, phiIce, mubslew,
                Qfrb, alphaTest1, alphaDiff, out _, out _, out double fr4, out _, 1e-08);

            // Each direction keeps the larger of its two senses, and the combined Fex case takes
            // the larger of the two directions.
            OutPut.FrbFexf = Math.Max(fr1, fr2);
            OutPut.FrbFexb = Math.Max(fr3, fr4);
            OutPut.FrbFex = Math.Max(OutPut.FrbFexf, OutPut.FrbFexb);

            // All three forces use the same force-to-torque factor as the Ff and Fb cases.
            OutPut.QfrfFexf = 2 * OutPut.FrbFexf * Mublc * Dblci / (1000 * Math.PI);
            OutPut.QfrfFexb = 2 * OutPut.FrbFexb * Mublc * Dblci / (1000 * Math.PI);
            OutPut.QfrfFex = 2 * OutPut.FrbFex * Mublc * Dblci / (1000 * Math.PI);
        }

        /// <summary>
        /// Totals for each Fex case add its bearing torque and its crank-pin torque.
        /// </summary>
        private void Qfr11Fex()
        {
            OutPut.Qfr11Fexf = OutPut.QfrbFexf + OutPut.QfrfFexf;
            OutPut.Qfr11Fexb = OutPut.QfrbFexb + OutPut.QfrfFexb;
            OutPut.Qfr11Fex = OutPut.QfrbFex + OutPut.QfrfFex;
        }

        /// <summary>
        /// Each Fex case gets its own flange ratio, from its own moment, before Chcr times its
        /// crank-pin torque is subtracted.
        /// </summary>
        private void Qfr12Fex()
        {
            double cfrRatio = CfrRatioFlange(FintPress, OutPut.MbBlFlangeFexf);
            double cfrRatio1 = CfrRatioFlange(FintPress, OutPut.MbBlFlangeFexb);
            double cfrRatio2 = CfrRatioFlange(FintPress, OutPut.MbBlFlangeFex);

            OutPut.Qfr12Fexf = cfrRatio * (OutPut.QfrIntpress + OutPut.QfrFexf) - Chcr * OutPut.QfrfFexf;
            OutPut.Qfr12Fexb = cfrRatio1 * (OutPut.QfrIntpress + OutPut.QfrFexb) - Chcr * OutPut.QfrfFexb;
            OutPut.Qfr12Fex = cfrRatio2 * (OutPut.QfrIntpress + OutPut.QfrFex) - Chcr * OutPut.QfrfFex;
        }

        /// <summary>
        /// Weighting factor from the ratio of mean bearing pressure (force over π·Dblc·Bblc) to
        /// bending stress (moment over ¼π·Bblc·Dblc²). The 1000 and 1e6 factors rescale force and
        /// moment to match.
        /// </summary>
        private double CfrRatio(double force, double moment)
        {
            double p = force * 1000.0 / (Math.PI * Dblc * Bblc);
            double sigma = moment * 1.0e+06 / (0.25 * Math.PI * Bblc * Dblc * Dblc);
            double ratio = p / sigma;
            // Both branches meet near ratio 1: the quadratic gives 0.66 and this formula gives
            // 1.02−0.3/√0.7 ≈ 0.661. Ratio 0 gives 1 and ratio 0.5 gives 0.63. A zero moment makes
            // the ratio infinite for a positive force, so the result is 1.02.
            if (ratio >= 1)
                return 1.02 - 0.3 * Math.Pow(ratio - 0.3, -0.5);
            else
                return 1.0 - 1.14 * ratio + 0.8 * ratio * ratio;
        }

        /// <summary>
        /// Same pressure-to-stress ratio as CfrRatio, but the weighting falls from 0.5 at ratio 0
        /// to 0 at ratio 1, for example 0.1875 at ratio 0.5.
        /// </summary>
        private double CfrRatioFlange(double force, double moment)
        {
            double p = force * 1000.0 / (Math.PI * Dblc * Bblc);
            double sigma = moment * 1.0e+06 / (0.25 * Math.PI * Bblc * Dblc * Dblc);
            double ratio = p / sigma;

            // The cubic already reaches 0 at ratio 1, so clamping to 0 above it keeps the curve
            // continuous.
            if (ratio >= 1)
                return 0;
            return 0.5 - 1.0 * ratio + 1.0 * ratio * ratio - 0.5 * ratio * ratio * ratio;
        }
    }
}
