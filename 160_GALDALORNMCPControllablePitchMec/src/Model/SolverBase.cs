/*
 * Turns one DataModel into a set of working values for a pitch-mechanism solver, and pushes a few
 * of them to a SolverOutput and back to the model. The constructor runs Initialize, which reads
 * each model quantity into a property in a fixed unit: kN for forces, kW, rpm, bar for pressures,
 * N/mm² for stresses, and mm or m for lengths. A few values fall back to defaults when their input
 * is missing. It then fills in load-cycle counts, copies the safety factors and ice forces into
 * the output, and may write default counts back into the model. Execute and
 * SetDefaultValuesFromInterResults are empty virtual hooks, so subclasses read these properties
 * after construction has set all of them.
 */
using System;
using System.Linq;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics;
using L = GALDALOR.NMCP.Common.Logger;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Holds the converted inputs shared by solver subclasses. Most setters are private, so the
    /// values are fixed once the constructor ends. Properties with public or protected setters can
    /// be changed afterwards by callers or subclasses.
    /// </summary>
    public class SolverBase
    {
        #region properties

        /// <summary>
        /// Source of every input. CommitLoadCycle also writes to it, so building a solver changes
        /// this model.
        /// </summary>
        public DataModel Model { get; private set; }
        /// <summary>
        /// Receives the safety factors and the four ice forces during construction. Subclasses are
        /// left to fill in the rest.
        /// </summary>
        public SolverOutput OutPut { get; private set; }
        /// <summary>
        /// Held in kilonewtons.
        /// </summary>
        public double Tho { get; private set; }

        public double Z { get; private set; }

        /// <summary>
        /// Engine power in kW.
        /// </summary>
        public double P { get; private set; }
        /// <summary>
        /// Propeller speed in rpm.
        /// </summary>
        public double N { get; private set; }
        public double SfMax { get; private set; }
        public double SfHyd { get; private set; }
        public double SfServo { get; private set; }

        public double SfSs { get; private set; }
        public double SfPitch { get; private set; }
        public double SfHCdyn { get; private set; }
        public double Ssf { get; private set; }
        public double Mupp { get; private set; }
        /// <summary>
        /// Propeller diameter in meters. Lengths here are mixed: Dp, Hd70, Hmcr, C60, C0seven,
        /// C0eight, E0eight, RSFf, RSFb, RSFex, Ccrit, Tcrit and DPropHub are in meters, and the
        /// other lengths are in millimeters.
        /// </summary>
        public double Dp { get; private set; }
        public double Hd70 { get; private set; }
        public double Hmcr { get; private set; }
        /// <summary>
        /// In millimeters, unlike the meter-based Hd70 and Hmcr above it.
        /// </summary>
        public double HFlange { get; private set; }
        public double CthMax { get; private set; }
        public double CftMax { get; private set; }
        public double C60 { get; private set; }
        public double DcrDisk { get; private set; }
        public double Wblade { get; private set; }
        /// <summary>
        /// Pressure in bar, with a public setter. FintPress is worked out from it only once, in
        /// Initialize, so setting it later leaves FintPress unchanged.
        /// </summary>
        public double PintPress { get; set; }
        /// <summary>
        /// Force in kN from PintPress over a disk of diameter DcrDisk. It is 0 when the model's
        /// Hubpress flag is false or when DcrDisk is zero or negative.
        /// </summary>
        public double FintPress { get; private set; }
        /// <summary>
        /// In radians, as are PhiSs and PhiMech. The protected setter lets subclasses replace it.
        /// </summary>
        public double PhiMcr { get; protected set; }

        public double PhiMech { get; private set; }
        public double PhiSs { get; private set; }

        public double Rcrp { get; private set; }
        public double Rfcrp { get; private set; }
        public double Rfrw { get; private set; }
        public double Dservo { get; private set; }
        public double DrodFwd { get; private set; }
        public double DrodAft { get; private set; }
        public double Pdes { get; private set; }
        /// <summary>
        /// In bar, with a public setter so it can be changed after construction.
        /// </summary>
        public double Poper { get; set; }
        /// <summary>
        /// In bar. It also sets the Pice default, so a Pice input of zero or less becomes 0.7 times
        /// this value at construction.
        /// </summary>
        public double Pnorm { get; set; }
        /// <summary>
        /// Copied from the model as is, with no conversion.
        /// </summary>
        public CrankPinPositionEnum CrankPinPosition { get; private set; }

        public double Mublc { get; private set; }

        public double Dblc { get; private set; }

        public double Bblc { get; private set; }

        public double AlphaBlc { get; private set; }
        public double Dblci { get; private set; }
        public double Dcrp { get; private set; }
        public double Mbb { get; private set; }

        public double Pitchbb { get; private set; }

        /// <summary>
        /// Plain factor copied from the model. The public setter allows later overrides.
        /// </summary>
        public double Kbb { get; set; }

        public double KsupMax { get; set; }

        public double KsupMean { get; set; }

        public double KsupTiltFf { get; set; }
        public double KsupTiltFb { get; set; }

        public double KsupTiltFex { get; set; }

        public double Dbbshank { get; private set; }

        public double Hcrp { get; private set; }
        public double HcrpRel { get; private set; }
        public double BetaCr { get; private set; }
        public double Chcr { get; private set; }
        public double Racrp { get; private set; }
        public double SigmaYCrp { get; private set; }
        public double SigmaUCrp { get; private set; }
        public double Hgb { get; private set; }
        public double SigmaYgb { get; private set; }
        public double Bgb { get; private set; }
        public double Hrwrel { get; private set; }
        public double Trw { get; private set; }
        public double BetaRw { get; private set; }
        public double Rarw { get; private set; }
        public double Rapp { get; private set; }
        public double SigmaYrw { get; private set; }
        public double SigmaUrw { get; private set; }
        public double Epp { get; private set; }
        public double Dpp { get; private set; }
        public WeldTypeEnum WeldType { get; private set; }
        public NotchLocationBladeCarrierEnum NotchLocationBladeCarrier { get; private set; }
        public double DiPp { get; private set; }
        public double DppMin { get; private set; }
        public double DippMin { get; private set; }
        public double SigmaYpp { get; private set; }
        public double SigmaUpp { get; private set; }
        public double DnotchPp { get; private set; }
        public double DiNotchPp { get; private set; }
        public double Dpps { get; private set; }
        public double Rfpp { get; private set; }
        public double DweldPp { get; private set; }
        public double DiWeldPp { get; private set; }
        /// <summary>
        /// A count, so it is an int and is copied with no unit conversion.
        /// </summary>
        public int NppFlBolt { get; private set; }
        public double DminPpFlBolt { get; private set; }
        public double Sigma0PpFlbolt { get; private set; }
        public double KppFlbolt { get; private set; }
        public double DppThr { get; private set; }
        public double LppThr { get; private set; }
        /// <summary>
        /// Yield stress in N/mm². It falls back to the SigmaYPp value when the model's sleeve value
        /// is negative.
        /// </summary>
        public double SigmaYSleeve { get; private set; }
        public double DoPpThr { get; private set; }
        public double DiPpThr { get; private set; }
        public double DppConn { get; private set; }
        public double DiPpConn { get; private set; }
        public double Dcross { get; private set; }
        public double Ecross { get; private set; }
        public double NuCross { get; private set; }
        public double NuPp { get; private set; }
        public double Tcross { get; private set; }
        public int Nbbfwd { get; private set; }
        public int Nbbaft { get; private set; }
        public double Pcdbb { get; private set; }
        public double SigmaYbb { get; private set; }
        public double Sigma0bb { get; private set; }
        public double Mubb { get; set; }
        public double TiltingLineAngle { get; set; }
        public double PsiF1 { get; private set; }
        public double PsiF2 { get; private set; }
        public double PsiF3 { get; private set; }
        public double PsiF4 { get; private set; }
        public double PsiF5 { get; private set; }
        public double PsiA1 { get; private set; }
        public double PsiA2 { get; private set; }
        public double PsiA3 { get; private set; }
        public double PsiA4 { get; private set; }
        public double PsiA5 { get; private set; }
        public double Rtilt { get; private set; }
        /// <summary>
        /// In degrees, unlike PhiMcr, PhiSs and PhiMech, which are in radians. The protected setter
        /// lets subclasses replace it.
        /// </summary>
        public double BetaMean { get; protected set; }
        public double BetaMax { get; protected set; }
        public double SigmaYCyl { get; private set; }
        /// <summary>
        /// Test pressure in bar. It defaults to 1.5 times Pdes when the model gives zero or less.
        /// </summary>
        public double Ptest { get; private set; }
        public double PD70 { get; private set; }
        public double PDMCR { get; private set; }
        public double FC70 { get; private set; }
        public double EAR { get; private set; }

        public double Vs { get; private set; }
        public double W { get; private set; }
        public double Kcblt { get; private set; }
        public double Ncblt { get; private set; }
        public double Dcblt { get; private set; }
        public double SigmaYCblt { get; private set; }
        public double Sigma0Cblt { get; private set; }
        public double TsCyl { get; private set; }
        public double TsEnd { get; private set; }
        public double Hcyl { get; private set; }
        public double SigmaUBlc { get; private set; }
        public double SigmaYBlc { get; private set; }
        public double Tblc { get; private set; }
        public double Mt { get; private set; }
        public double Rfblc { get; private set; }
        public double Rablc { get; private set; }
        public double Dffric { get; private set; }
        public double Epsilon { get; private set; }
        /// <summary>
        /// Load-cycle count set by CommitLoadCycle, either from the model or from the computed
        /// default.
        /// </summary>
        public double NhcDyn { get; set; }
        public double Npitch { get; set; }
        public double Nss { get; set; }
        public double DShPin { get; private set; }
        public double DShPini { get; private set; }
        public double NShPin { get; private set; }
        public double PCDShPin { get; private set; }
        public double SigmaYShPin { get; private set; }

        /// <summary>
        /// Read from the model's C70 and held in meters. C0eight and E0eight follow the same
        /// pattern from C80 and E80.
        /// </summary>
        public double C0seven { get; private set; }
        public double C0eight { get; private set; }
        public double E0eight { get; private set; }
        public double RSFf { get; private set; }
        public double RSFb { get; private set; }
        /// <summary>
        /// Tilt angle in degrees. The protected setter lets subclasses replace it, as it does for
        /// BetaTiltFb and BetaTiltFex.
        /// </summary>
        public double BetaTiltFf { get; protected set; }
        public double BetaTiltFb { get; protected set; }
        public double BetaTiltFex { get; protected set; }
        /// <summary>
        /// Force in kN. CommitIceForceWithSafetyFactors copies it to the output unchanged.
        /// </summary>
        public double Ff { get; private set; }
        public double Fb { get; private set; }
        public double Fexf { get; private set; }
        public double Fexb { get; private set; }
        public double SfIceDyn { get; private set; }
        public double SfIceMax { get; private set; }
        public double SfIceFex { get; private set; }
        public double RSFex { get; private set; }
        public double RFf { get; private set; }
        public double RFb { get; private set; }
        public double RFex { get; private set; }
        public double Nice { get; set; }
        public double ThIce { get; private set; }
        /// <summary>
        /// Pressure in bar. It defaults to 0.7 times Pnorm when the model gives zero or less.
        /// </summary>
        public double Pice { get; private set; }
        public double AlphaIceFf { get; private set; }
        public double AlphaIceFb { get; private set; }
        public double AlphaIceFex { get; private set; }
        /// <summary>
        /// Hub diameter in meters.
        /// </summary>
        public double DPropHub { get; private set; }
        public double PhiIceMax { get; private set; }
        public double PhiIceDyn { get; private set; }
        public double Ccrit { get; private set; }
        public double Tcrit { get; private set; }
        public double SigmaMaxBladeYield { get; private set; }
        public double SigmaMaxBladeTensile { get; private set; }

        #endregion

        #region Contructor
        /// <summary>
        /// Stores both references and converts everything at once. If datamodel is null, the first
        /// property read in Initialize throws a NullReferenceException. In C# this base constructor
        /// finishes before a derived constructor body runs, so code in a derived constructor
        /// already sees converted values.
        /// </summary>
        public SolverBase(DataModel datamodel, SolverOutput outputData)
        {
            Model = datamodel;
            OutPut = outputData;
            Initialize();           
        }

        #endregion
        #region Methods

        /// <summary>
        /// Convert the region from the original unit to the internally used unit
        /// </summary>
        private void Initialize()
        {
            // Each assignment reads a model quantity and converts it to the unit fixed for that
            // property. Plain factors, counts and enums are copied as they are.
            this.Tho = this.Model.Tho.ConvertTo(Force.Kilonewton);
            this.Z = this.Model.NumberOfBlades;
            this.P = this.Model.EnginePower.ConvertTo(RateOfEnergy.kW);
            this.N = this.Model.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            this.SfMax = this.Model.SfMax;
            this.SfHyd = this.Model.SfHyd;
            this.SfServo = this.Model.SfServo;
            this.SfSs = this.Model.SfSs;
            this.SfPitch = this.Model.SfPitch;
            this.SfHCdyn = this.Model.SfHCdyn;
            this.Ssf = this.Model.Ssf;
            this.Mupp = this.Model.Mupp;
            // Diameter and blade heights are in meters, while most mechanism lengths below are
            // converted to millimeters.
            this.Dp = this.Model.PropellerDiameter.ConvertTo(Length.Meter);
            this.Hd70 = this.Model.Hd70.ConvertTo(Length.Meter);
            this.Hmcr = this.Model.Hmcr70.ConvertTo(Length.Meter);
            // In millimeters, so formulas mixing HFlange with Dp must account for the factor of
            // 1000.
            this.HFlange = this.Model.HFlange.ConvertTo(Length.Millimeter);
            this.CthMax = this.Model.CTHmax;
            this.CftMax = this.Model.CFtmax;
            this.C60 = this.Model.C60.ConvertTo(Length.Meter);
            this.Wblade = this.Model.Wblade.ConvertTo(Mass.Kilogram);
            // PintPress and DcrDisk must be set before the FintPress line, which reads both.
            this.PintPress = this.Model.Pintpress.ConvertTo(Pressure.Bar);
            this.DcrDisk = this.Model.Dcrdisk.ConvertTo(Length.Millimeter);
            // 0.1 times bar gives N/mm², times π/4·D² in mm² gives N, and times 0.001 gives kN.
            // Example: 2 bar and 500 mm give 0.2 × 196349.5 ≈ 39270 N, or about 39.27 kN. The
            // Hubpress flag is checked first, then DcrDisk ≤ 0, and either case gives 0.
            this.FintPress = this.Model.Hubpress ? this.DcrDisk <= 0 ? 0 : 0.1*this.PintPress*Math.PI/4*Math.Pow(this.DcrDisk, 2)*0.001 : 0;
            // These three angles are converted to radians. The Beta, Alpha and PhiIce angles
            // further down are converted to degrees.
            this.PhiMcr = this.Model.PhiMcr.ConvertTo(Angle.Radian);
            this.PhiSs = this.Model.PhiSs.ConvertTo(Angle.Radian);
            this.PhiMech = this.Model.PhiMech.ConvertTo(Angle.Radian);
            this.Rcrp = this.Model.Rcrp.ConvertTo(Length.Millimeter);
            this.Dservo = this.Model.ServoDiameter.ConvertTo(Length.Millimeter);
            this.DrodFwd = this.Model.DrodFwd.ConvertTo(Length.Millimeter);
            this.DrodAft = this.Model.DrodAft.ConvertTo(Length.Millimeter);
            this.Pdes = this.Model.Pdes.ConvertTo(Pressure.Bar);
            this.Poper = this.Model.Poper.ConvertTo(Pressure.Bar);
            // Pnorm must be assigned before Pice is worked out near the end of Initialize, because
            // Pice falls back to 0.7 times Pnorm.
            this.Pnorm = this.Model.Pnorm.ConvertTo(Pressure.Bar);
            this.CrankPinPosition = this.Model.CrankPinPosition;
            this.Mublc = this.Model.Mublc;
            this.Mubb = this.Model.Mubb;
            this.Kbb = this.Model.Kbb;
            this.KsupMax = this.Model.KsupMax;
            this.KsupMean = this.Model.KsupMean;
            this.AlphaBlc = this.Model.AlphaBlc;
            this.Dblc = this.Model.Dblc.ConvertTo(Length.Millimeter);
            this.Bblc = this.Model.Bblc.ConvertTo(Length.Millimeter);
            this.Dblci = this.Model.Dblc_i.ConvertTo(Length.Millimeter);
            this.Chcr = this.Model.Chcr;
            this.Racrp = this.Model.Racrp;
            this.Dcrp = this.Model.Dcrp.ConvertTo(Length.Millimeter);
            this.HcrpRel = this.Model.HcrpRel;
            this.Hcrp = this.Model.Hcrp.ConvertTo(Length.Millimeter);
            this.BetaCr = this.Model.BetaCr;
            this.SigmaYCrp = this.Model.SigmaYCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.SigmaUCrp = this.Model.SigmaUCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Hgb = this.Model.Hgb.ConvertTo(Length.Millimeter);
            this.SigmaYgb = this.Model.SigmaYGb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Bgb = this.Model.Bgb.ConvertTo(Length.Millimeter);
            this.Trw = this.Model.Trw.ConvertTo(Length.Millimeter);
            this.Rarw = this.Model.Rarw;
            this.BetaRw = this.Model.Betarw;
            this.Hrwrel = this.Model.Hrwrel;
            this.SigmaYrw = this.Model.SigmaY_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.SigmaUrw = this.Model.SigmaU_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.NotchLocationBladeCarrier = this.Model.LocBlcNotch;
            this.WeldType = Model.WeldType;
            this.Epp = this.Model.Epp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Dpp = this.Model.Dpp.ConvertTo(Length.Millimeter);
            this.DiPp = this.Model.Dipp.ConvertTo(Length.Millimeter);
            this.DppMin = this.Model.DppMin.ConvertTo(Length.Millimeter);
            this.DippMin = this.Model.DippMin.ConvertTo(Length.Millimeter);
            this.SigmaYpp = this.Model.SigmaYPp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.SigmaUpp = this.Model.SigmaU_pp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.DnotchPp = this.Model.DnotchPp.ConvertTo(Length.Millimeter);
            this.DiNotchPp = this.Model.DinotchPp.ConvertTo(Length.Millimeter);
            this.Dpps = this.Model.Dpps.ConvertTo(Length.Millimeter);
            this.Rfpp = this.Model.Rfpp.ConvertTo(Length.Millimeter);
            this.Rapp = this.Model.Rapp;
            this.DweldPp = this.Model.DweldPp.ConvertTo(Length.Millimeter);
            this.DiWeldPp = this.Model.DiweldPp.ConvertTo(Length.Millimeter);
            this.NppFlBolt = this.Model.NppFlBolt;
            this.DminPpFlBolt = this.Model.Dpp_flbolt.ConvertTo(Length.Millimeter);
            this.Sigma0PpFlbolt = this.Model.Sigma0PpFlbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.KppFlbolt = this.Model.KppFlbolt;
            // A negative sleeve value counts as missing and is replaced by the SigmaYPp value. A
            // value of exactly zero is kept, because the test is ≥ 0. Ptest and Pice treat zero as
            // missing instead.
            this.SigmaYSleeve = this.Model.SigmaYSleeve.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) >= 0
                                   ? this.Model.SigmaYSleeve.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)
                                   : this.Model.SigmaYPp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.DppThr = this.Model.DppThr.ConvertTo(Length.Millimeter);
            this.LppThr = this.Model.LppThr.ConvertTo(Length.Millimeter);
            this.DoPpThr = this.Model.DoppThr.ConvertTo(Length.Millimeter);
            this.DiPpThr = this.Model.DippThr.ConvertTo(Length.Millimeter);
            this.DppConn = this.Model.DppConn.ConvertTo(Length.Millimeter);
            this.DiPpConn = this.Model.DiPpconn.ConvertTo(Length.Millimeter);
            this.Dcross = this.Model.Dcross.ConvertTo(Length.Millimeter);
            this.Rfrw = this.Model.Rfrw.ConvertTo(Length.Millimeter);
            this.Ecross = this.Model.Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.NuCross = this.Model.NuCross;
            this.NuPp = this.Model.NuPp;
            this.Tcross = this.Model.Tcross.ConvertTo(Length.Millimeter);
            // Passed through ControllablePitchMechanismUtilities.BoltSize rather than converted as
            // a unit.
            this.Mbb = ControllablePitchMechanismUtilities.BoltSize(this.Model.Mbb);
            this.Pitchbb = this.Model.Pitchbb.ConvertTo(Length.Millimeter);
            this.SigmaYbb = this.Model.SigmaYBb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Sigma0bb = this.Model.Sigma0Bb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Dbbshank = this.Model.DbbShank.ConvertTo(Length.Millimeter);
            this.Nbbfwd = this.Model.NbbFwd;
            this.Nbbaft = this.Model.NbbAft;
            this.Pcdbb = this.Model.PCDbb.ConvertTo(Length.Millimeter);           
            this.PsiF1 = this.Model.PsiF1;
            this.PsiF2 = this.Model.PsiF2;
            this.PsiF3 = this.Model.PsiF3;
            this.PsiF4 = this.Model.PsiF4;
            this.PsiF5 = this.Model.PsiF5;
            this.PsiA1 = this.Model.PsiA1;
            this.PsiA2 = this.Model.PsiA2;
            this.PsiA3 = this.Model.PsiA3;
            this.PsiA4 = this.Model.PsiA4;
            this.PsiA5 = this.Model.PsiA5;
            this.Rtilt = this.Model.Rtilt.ConvertTo(Length.Millimeter);

            this.SigmaYCyl = this.Model.SigmaYCyl.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            // Pdes is already set above, so the fallback can use it. Example: a test input of 0
            // with Pdes = 200 bar gives 300 bar, while a positive input is used unchanged.
            this.Ptest = this.Model.Ptest.ConvertTo(Pressure.Bar) <= 0
                             ? 1.5 * this.Pdes
                             : this.Model.Ptest.ConvertTo(Pressure.Bar);
            this.PD70 = this.Model.PD70;
            this.PDMCR = this.Model.PDMCR;
            this.FC70 = this.Model.FC70;
            this.EAR = this.Model.EAR;

            this.Vs = this.Model.Vs;
            this.W = this.Model.W;
            this.Kcblt = this.Model.Kcblt;
            this.Ncblt = this.Model.Ncblt;
            this.Dcblt = this.Model.Dcblt.ConvertTo(Length.Millimeter);
            this.SigmaYCblt = this.Model.SigmaYCblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Sigma0Cblt = this.Model.Sigma0Cblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.TsCyl = this.Model.TsCyl.ConvertTo(Length.Millimeter);
            this.TsEnd = this.Model.TsEnd.ConvertTo(Length.Millimeter);
            this.Hcyl = this.Model.Hcyl.ConvertTo(Length.Millimeter);
            this.SigmaUBlc = this.Model.SigmaU_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.SigmaYBlc = this.Model.SigmaY_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.Tblc = this.Model.Tblc.ConvertTo(Length.Millimeter);
            this.Mt = this.Model.Mt;
            this.Rablc = this.Model.Rablc;
            this.Rfblc = this.Model.Rfblc.ConvertTo(Length.Millimeter);
            this.Rfcrp = this.Model.Rfcrp.ConvertTo(Length.Millimeter);
            this.DShPin = this.Model.DshPin.ConvertTo(Length.Millimeter);
            this.DShPini = this.Model.DshPin_i.ConvertTo(Length.Millimeter);
            this.NShPin = this.Model.NshPin;
            this.PCDShPin = this.Model.PCDshPin.ConvertTo(Length.Millimeter);
            this.SigmaYShPin = this.Model.SigmaY_ShPin.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            // The blade angles and tilt angles from here on are held in degrees.
            this.BetaMean = this.Model.BetaMean.ConvertTo(Angle.Degree);
            this.BetaMax = this.Model.BetaMax.ConvertTo(Angle.Degree);


            // The model's C70, C80 and E80 values become C0seven, C0eight and E0eight, in meters.
            this.C0seven = this.Model.C70.ConvertTo(Length.Meter);
            this.C0eight = this.Model.C80.ConvertTo(Length.Meter);
            this.E0eight = this.Model.E80.ConvertTo(Length.Meter);
            this.RSFf = this.Model.RSFf.ConvertTo(Length.Meter);
            this.RSFb = this.Model.RSFb.ConvertTo(Length.Meter);
            this.BetaTiltFf = this.Model.BetaTiltFf.ConvertTo(Angle.Degree);
            this.BetaTiltFb = this.Model.BetaTiltFb.ConvertTo(Angle.Degree);
            this.BetaTiltFex = this.Model.BetaTiltFex.ConvertTo(Angle.Degree);
            this.KsupTiltFf = this.Model.KsupTiltFf;
            this.KsupTiltFb = this.Model.KsupTiltFb;
            this.KsupTiltFex = this.Model.KsupTiltFex;
            this.SfIceDyn = this.Model.SfIceDyn;
            this.SfIceMax = this.Model.SfIceMax;
            this.SfIceFex = this.Model.SfIceFex;
            this.Ff = this.Model.Ff.ConvertTo(Force.Kilonewton);
            this.Fb = this.Model.Fb.ConvertTo(Force.Kilonewton);
            this.Fexf = this.Model.Fexf.ConvertTo(Force.Kilonewton);
            this.Fexb = this.Model.Fexb.ConvertTo(Force.Kilonewton);
            this.RSFex = this.Model.RSFex.ConvertTo(Length.Meter);
            this.RFf = this.Model.RFf;
            this.RFb = this.Model.RFb;
            this.RFex = this.Model.RFex;
            this.Nice = this.Model.Nice;
            this.ThIce = this.Model.ThIce.ConvertTo(Force.Kilonewton);
            // Example: with Pnorm = 100 bar and an ice pressure input of 0, Pice is 70 bar. Any
            // positive input is used unchanged.
            this.Pice = this.Model.Pice.ConvertTo(Pressure.Bar) <= 0 ? 0.7 * this.Pnorm : this.Model.Pice.ConvertTo(Pressure.Bar);
            this.AlphaIceFf = this.Model.AlphaIceFf.ConvertTo(Angle.Degree);
            this.AlphaIceFb = this.Model.AlphaIceFb.ConvertTo(Angle.Degree);
            this.AlphaIceFex = this.Model.AlphaIceFex.ConvertTo(Angle.Degree);
            this.PhiIceDyn = this.Model.PhiIceDyn.ConvertTo(Angle.Degree);
            this.PhiIceMax = this.Model.PhiIceMax.ConvertTo(Angle.Degree);
            this.Ccrit = this.Model.Ccrit.ConvertTo(Length.Meter);
            this.Tcrit = this.Model.Tcrit.ConvertTo(Length.Meter);
            this.SigmaMaxBladeYield = this.Model.SigmaMaxBladeYield.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.SigmaMaxBladeTensile = this.Model.SigmaMaxBladeTensile.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            this.DPropHub = this.Model.DPropHub.ConvertTo(Length.Meter);
            // These three calls must come last. Each copies or depends on properties assigned
            // above, and the output values are the already converted ones.
            CommitLoadCycle();
            CommitSaftyFactors();
            CommitIceForceWithSafetyFactors();
        }

        /// <summary>
        /// Copies the nine safety factors unchanged into the output, so the output shows the same
        /// values the solver uses.
        /// </summary>
        private void CommitSaftyFactors()
        {
            OutPut.Sfmax = SfMax;
            OutPut.SfServo = SfServo;
            OutPut.SfHyd = SfHyd;
            OutPut.SfHcDyn = SfHCdyn;
            OutPut.SfPitch = SfPitch;
            OutPut.SfSs = SfSs;
            OutPut.SfIceMax = SfIceMax;
            OutPut.SfIceDyn = SfIceDyn;
            OutPut.SfIceFex = SfIceFex;
        }
        /// <summary>
        /// Copies Ff, Fb, Fexf and Fexb, already in kN, into the output with no scaling applied
        /// here.
        /// </summary>
        private void CommitIceForceWithSafetyFactors()
        {
            OutPut.Ff = Ff;
            OutPut.Fb = Fb;
            OutPut.Fexf = Fexf;
            OutPut.Fexb = Fexb;
        }
        /// <summary>
        /// First takes the counts as given in the model. It then always computes default counts
        /// from the model with ControllablePitchMechanismUtilities and stores them in the model's
        /// Default properties, so a default is available whether or not it is used.
        /// </summary>
        private void CommitLoadCycle()
        {
            NhcDyn = Model.NhcDyn;
            Npitch = Model.Npitch;
            Nss = Model.Nss;
            Model.NhcDynDefault = ControllablePitchMechanismUtilities.NhcDyn(Model);
            Model.NpitchDefault = ControllablePitchMechanismUtilities.Npitch(Model);
            Model.NssDefault = ControllablePitchMechanismUtilities.Nss(Model);
            // When defaults are switched on, each count is written to both the model and this
            // solver so the two agree. A change notification is raised for each, so anything
            // watching the model sees the replaced values. When defaults are off, the model's own
            // counts stay in place.
            if (Model.UseDefaultValueGeneral)
            {
                Model.NhcDyn = NhcDyn = Model.NhcDynDefault;
                Model.NotifyPropertyChanged(() => Model.NhcDyn);
                Model.Npitch = Npitch = Model.NpitchDefault;
                Model.NotifyPropertyChanged(() => Model.Npitch);
                Model.Nss = Nss = Model.NssDefault;
                Model.NotifyPropertyChanged(() => Model.Nss);
            }
        }

        /// <summary>
        /// Empty in the base class, so calling it on a plain SolverBase computes nothing.
        /// Subclasses override it to run their calculation on the converted properties.
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>
        /// Empty in the base class. Subclasses can override it to set defaults from intermediate
        /// results.
        /// </summary>
        public virtual void SetDefaultValuesFromInterResults()
        {
        }
        #endregion
    }
}
