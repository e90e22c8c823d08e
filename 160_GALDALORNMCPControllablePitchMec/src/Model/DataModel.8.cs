/*
 * Runs through the controllable pitch mechanism inputs in three groups: main input, additional
 * input and output-side input. For each input it passes VerifyIfDefaultValue a display label, a
 * unit suffix (or, for enum and yes/no inputs, a default text), a reference value and the current
 * value converted to the same unit. Reference values are constants, results of
 * ControllablePitchMechanismUtilities methods, Estimate or Default properties, or formulas over
 * other current inputs. Several checks run only under a flag, a positive count or particular enum
 * cases. The method returns nothing and only reads the model's properties; any state change
 * happens inside VerifyIfDefaultValue.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    ///     The DataModel class.
    /// </summary>
    public partial class DataModel : GALDALOR.NMCP.Common.MVVM.DataModelBase
    {

        /// <summary>
        /// Pre check CollectNonDefaultValueWarnings.
        /// </summary>
        private void CollectNonDefaultValueWarnings()
        {
            //-------------------------------------------------------MAIN INPUT

            //NHCdyn [-],
            VerifyIfDefaultValue("NHCdyn", " [-]", ControllablePitchMechanismUtilities.NhcDyn(this), this.NhcDyn);

            //Npitch
            VerifyIfDefaultValue("Npitch", " [-]", ControllablePitchMechanismUtilities.Npitch(this), this.Npitch);

            //Nss
            VerifyIfDefaultValue("Nss", " [-]", ControllablePitchMechanismUtilities.Nss(this), this.Nss);

            //Sf_Max
            VerifyIfDefaultValue("Sf_Max", " [-]", 1.0d, this.SfMax);
            //Sf_Hyd
            VerifyIfDefaultValue("Sf_Hyd ", " [-]", 2, this.SfHyd);

            //Sf_servo
            VerifyIfDefaultValue("Sf_servo", " [-]", 1.3d, this.SfServo);

            //Sf_ss
            VerifyIfDefaultValue("Sf_ss", " [-]", 1.5d, this.SfSs);

            //Sf_Pitch
            if (this.Npitch > 0)
                VerifyIfDefaultValue("Sf_Pitch", " [-]", 1.5d, this.SfPitch);

            //Sf_HCdyn
            if (this.NhcDyn > 0)
                VerifyIfDefaultValue("Sf_HCdyn", " [-]", 1.5d, this.SfHCdyn);


            //Ssf
            VerifyIfDefaultValue("Ssf", " [-]", 1.25d, this.Ssf);

            //Mupp
            VerifyIfDefaultValue("μpp", " [-]", 0.15d, this.Mupp);

            //Rgrav
            VerifyIfDefaultValue("Rgrav", " [-]", 0.55d, this.Rgrav);

            //DeltaRatt
            VerifyIfDefaultValue("ΔRatt", " [-]", 0.2, this.DeltaRatt);

            //CTHmax
            VerifyIfDefaultValue("CTHmax", " [-]", 2d, this.CTHmax);

            //CFtmax
            VerifyIfDefaultValue("CFtmax", " [-]", 2d, this.CFtmax);

            //Wblade
            if (NumberOfBlades > 0)
            {
                // The reference blade weight is D³·60 / NumberOfBlades in kilograms, with D in
                // metres. The NumberOfBlades > 0 guard prevents a division by zero. Example: D = 4
                // m and 4 blades give 64·60/4 = 960 kg.
                Mass defValue = (Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 3) * 60) / NumberOfBlades * Mass.Kilogram;
                // Both sides are converted to kilograms so the comparison uses plain numbers in
                // the same unit.
                VerifyIfDefaultValue("Wblade", " [kg]", defValue.ConvertTo(Mass.Kilogram), this.Wblade.ConvertTo(Mass.Kilogram));
            }

            //Hubpress
            VerifyIfDefaultValue("Hubpress", "No", this.Hubpress ? "Yes" : "No");

            //Pdes Poper Pnorm Pice - они зависят от HasAppliedEstServoPressure
            if (HasAppliedEstServoPressure)
            {
                // When the servo pressure estimate has been applied, all four pressures are
                // compared with their Estimate properties, in bar.
                VerifyIfDefaultValue("Pdes", " [Bar]", PdesEstimate.ConvertTo(Pressure.Bar), this.Pdes.ConvertTo(Pressure.Bar));
                VerifyIfDefaultValue("Poper", " [Bar]", PoperEstimate.ConvertTo(Pressure.Bar), this.Poper.ConvertTo(Pressure.Bar));
                VerifyIfDefaultValue("Pnorm", " [Bar]", PnormEstimate.ConvertTo(Pressure.Bar), this.Pnorm.ConvertTo(Pressure.Bar));
                VerifyIfDefaultValue("Pice", " [bar]", PiceEstimate.ConvertTo(Pressure.Bar), this.Pice.ConvertTo(Pressure.Bar));
            }
            else
            {
                // Each pressure is converted to bar once and reused below, both for the formulas
                // and for the comparisons.
                double PdesBar = Pdes.ConvertTo(Pressure.Bar);
                double PoperBar = Poper.ConvertTo(Pressure.Bar);
                double PnormBar = Pnorm.ConvertTo(Pressure.Bar);
                double PiceBar = Pice.ConvertTo(Pressure.Bar);

                // Poper's reference is the larger of 80 % of Pdes and Pdes − 15 bar, and the two
                // terms are equal at 75 bar. Example: Pdes = 100 bar gives max(80, 85) = 85 bar,
                // and Pdes = 50 bar gives max(40, 35) = 40 bar.
                double PoperDef = Math.Max(0.8 * PdesBar, PdesBar - 15);
                // The reference is built from the current Poper, not from PoperDef. Example: Pdes
                // = 100 and Poper = 85 give max(50, 63.75) = 63.75 bar.
                double PnormDef = Math.Max(0.5 * PdesBar, 0.75 * PoperBar);
                // The reference is built from the current Pnorm. Example: Pnorm = 63.75 bar gives
                // 44.625 bar.
                double PiceDef = 0.7 * PnormBar;

                // Pdes itself is not compared in this branch; it only feeds the derived
                // references.
                VerifyIfDefaultValue("Poper", " [Bar]", PoperDef, PoperBar);
                VerifyIfDefaultValue("Pnorm", " [Bar]", PnormDef, PnormBar);
                VerifyIfDefaultValue("Pice", " [bar]", PiceDef, PiceBar);
            }

            //ServoCylinderMaterial : MaterialOfBladeHubCylinderEnum
            VerifyIfDefaultValue("Servo Cylinder Material", PropellerBladeMaterial.ToString(), this.ServoCylinderMaterial.ToString());

            //Kshape
            VerifyIfDefaultValue("Kshape", " [-]", KshapeDefault, this.Kshape);



            //--------------------------------------------------------------ADDITIONAL INPUT

            //Pres test
            VerifyIfDefaultValue("Ptest", " [Bar]", (1.5 * Pdes).ConvertTo(Pressure.Bar), this.Ptest.ConvertTo(Pressure.Bar));


            //Dcblt
            Length DcbltDefVal = ControllablePitchMechanismUtilities.DefaultBoltMinDia(Mcblt) * Length.Millimeter;
            // DefaultBoltMinDia returns a plain number for the bolt size Mcblt. It is scaled to
            // millimetres and then converted back, so both values reach the check in mm.
            VerifyIfDefaultValue("Dcblt", " [mm]", DcbltDefVal.ConvertTo(Length.Millimeter), this.Dcblt.ConvertTo(Length.Millimeter));


            //Kcblt
            switch (ServoCylinderMaterial)
            {
                // The bronze servo cylinder materials share the default 0.33.
                case MaterialOfBladeHubCylinderEnum.MnBronzeCu1:
                case MaterialOfBladeHubCylinderEnum.MnNiBronzeCu2:
                case MaterialOfBladeHubCylinderEnum.NiAlBronzeCu3:
                case MaterialOfBladeHubCylinderEnum.MnAlBronzeCu4:
                    VerifyIfDefaultValue("Kcblt", " [-]", 0.33d, this.Kcblt);
                    break;

                // The stainless steel materials share the default 0.25. Any enum value
                // not listed in this switch produces no Kcblt warning.
                case MaterialOfBladeHubCylinderEnum.StainlessSteel12Cr1Ni:
                case MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr4Ni:
                case MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr6Ni:
                case MaterialOfBladeHubCylinderEnum.StainlessSteel16Cr5Ni:
                case MaterialOfBladeHubCylinderEnum.StainlessSteel19Cr10Ni:
                    VerifyIfDefaultValue("Kcblt", " [-]", 0.25d, this.Kcblt);

                    // Servo cylinder materials that match neither case list leave the switch
                    // without any Kcblt check.
                    break;

            }

            //Rtilt
            VerifyIfDefaultValue("Rtilt", " [mm]", (0.5 * PCDbb).ConvertTo(Length.Millimeter), this.Rtilt.ConvertTo(Length.Millimeter));

            //βmax mean
            VerifyIfDefaultValue("βmax", " [deg]", BetaMaxDefault.ConvertTo(Angle.Degree), this.BetaMax.ConvertTo(Angle.Degree));
            // Both angles are compared in degrees against their Default properties, whatever unit
            // the Angle values hold internally.
            VerifyIfDefaultValue("βmean", " [deg]", BetaMeanDefault.ConvertTo(Angle.Degree), this.BetaMean.ConvertTo(Angle.Degree));


            //BladeBoltThreadType : ThreadTypeEnum
            VerifyIfDefaultValue("Thread Type of Blade Bolt", ThreadTypeEnum.Machined.ToString(), this.BladeBoltThreadType.ToString());

            //Mubb
            VerifyIfDefaultValue("μbb", " [-]", 0.15d, this.Mubb);

            //Kbb
            VerifyIfDefaultValue("Kbb", " [-]", KbbDefault, this.Kbb);

            //Ksup_max
            VerifyIfDefaultValue("Ksup_max", " [-]", KsupMaxDefault, this.KsupMax);

            //Ksup_mean
            VerifyIfDefaultValue("Ksup_mean", " [-]", KsupMeanDefault, this.KsupMean);

            //Ksup_tilt_Ff
            VerifyIfDefaultValue("Ksup_tilt_Ff", " [-]", KsupTiltFfDefault, this.KsupTiltFf);

            //Ksup_tilt_Fb
            VerifyIfDefaultValue("Ksup_tilt_Fb", " [-]", KsupTiltFbDefault, this.KsupTiltFb);

            //Ksup_tilt_Fex
            VerifyIfDefaultValue("Ksup_tilt_Fex", " [-]", KsupTiltFexDefault, this.KsupTiltFex);

            //Dbb_shank
            Length DbbShankDefVal = ControllablePitchMechanismUtilities.DefaultBoltMinDia(Mbb) * Length.Millimeter;
            // Uses the same bolt-diameter rule as Dcblt, but driven by the blade bolt size Mbb
            // instead of Mcblt.
            VerifyIfDefaultValue("Dbb_shank", " [mm]", DbbShankDefVal.ConvertTo(Length.Millimeter), this.DbbShank.ConvertTo(Length.Millimeter));


            //Ubb
            switch (BladeBoltThreadType)
            {
                // The Ubb reference depends on the thread type: rolled threads use 60 N/mm².
                case ThreadTypeEnum.Rolled:
                    VerifyIfDefaultValue("Ubb", " [N/mm^2]", 60d, Ubb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));
                    break;

                // Machined threads use 35 N/mm². Machined is also the default thread type checked
                // earlier, so an unchanged thread type leads to this case.
                case ThreadTypeEnum.Machined:
                    VerifyIfDefaultValue("Ubb", " [N/mm^2]", 35d, Ubb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));

                    break;
                // Any other thread type produces no Ubb check.
                default:
                    break;
            }



            //Pitchbb

            if (SpecifyBoltThreadPitch)
                VerifyIfDefaultValue("Pitchbb", " [mm]", 0d, this.Pitchbb.ConvertTo(Length.Millimeter));

            //HubMaterial
            VerifyIfDefaultValue("Hub Material", PropellerBladeMaterial.ToString(), HubMaterial.ToString());

            //Bblc
            VerifyIfDefaultValue("Bblc", " [mm]", 0.5 * (Dblc - Dblc_i).ConvertTo(Length.Millimeter), this.Bblc.ConvertTo(Length.Millimeter));

            //Chcr
            VerifyIfDefaultValue("Chcr", " [-]", 0, this.Chcr);

            //Mublc
            VerifyIfDefaultValue("μblc", " [-]", 0.1d, this.Mublc);

            //LocBlcNotch : NotchLocationBladeCarrierEnum
            VerifyIfDefaultValue("Notch Location", nameof(NotchLocationBladeCarrierEnum.OutsideSealing), this.LocBlcNotch.ToString());

            //HcrpRel
            VerifyIfDefaultValue("HcrpRel", " [-]", 0.5d, this.HcrpRel);

            //Betacr
            VerifyIfDefaultValue("βcr", " [-]", 2d, this.BetaCr);

            //Phiss
            VerifyIfDefaultValue("φss", " [deg]", 0d, this.PhiSs.ConvertTo(Angle.Degree));

            //Phimcr
            Angle PhiMcrDefVal = Math.Atan(this.Hmcr70.ConvertTo(Length.Meter) / (2.199114857512855 * this.PropellerDiameter.ConvertTo(Length.Meter))) * Angle.Radian;
            // The reference angle is atan(Hmcr70 / (2.199114857512855·D)), with both lengths in
            // metres, built as radians and compared in degrees. Example: Hmcr70 =
            // 2.199114857512855 m and D = 1 m give a ratio of 1, so the reference is 45°.
            VerifyIfDefaultValue("φMCR", " [deg]", PhiMcrDefVal.ConvertTo(Angle.Degree), this.PhiMcr.ConvertTo(Angle.Degree));

            //Hgb
            VerifyIfDefaultValue("Hgb", " [mm]", Hcrp.ConvertTo(Length.Millimeter), this.Hgb.ConvertTo(Length.Millimeter));

            //Betagb
            VerifyIfDefaultValue("βgb", " [-]", 1d, this.Betagb);

            //Hrw
            VerifyIfDefaultValue("Hrw", " [mm]", Hcrp.ConvertTo(Length.Millimeter), this.Hrw.ConvertTo(Length.Millimeter));

            //Hrwrel
            VerifyIfDefaultValue("Hrw_rel", " [-]", 0.35d, this.Hrwrel);

            //Betarw
            VerifyIfDefaultValue("βrw", " [-]", 2d, this.Betarw);

            //Epp
            VerifyIfDefaultValue("E<sub>pp</sub>", " [N/mm^2]", 205000d, this.Epp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));

            //DinotchPp
            VerifyIfDefaultValue("Dinotch_pp", " [mm]", Dipp.ConvertTo(Length.Millimeter), this.DinotchPp.ConvertTo(Length.Millimeter));

            //SigmaUSleeveNotch
            VerifyIfDefaultValue("σu_sleeve", " [N/mm^2]", SigmaU_pp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared), this.SigmaUSleeveNotch.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));

            //DweldPP
            VerifyIfDefaultValue("Dweld_pp", " [mm]", Dpp.ConvertTo(Length.Millimeter), this.DweldPp.ConvertTo(Length.Millimeter));

            //DiweldPP
            VerifyIfDefaultValue("Diweld_pp", " [mm]", Dipp.ConvertTo(Length.Millimeter), this.DiweldPp.ConvertTo(Length.Millimeter));

            //KppFlbolt
            VerifyIfDefaultValue("Kpp_flbolt", " [-]", 0.25d, this.KppFlbolt);

            //Sigma0PpFlbolt
            VerifyIfDefaultValue("σ0_pp_flbolt", " [N/mm^2]", 0.7 * SigmaY_pp_flbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared), this.Sigma0PpFlbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));

            //DoppThr
            VerifyIfDefaultValue("Dopp_thr", " [mm]", Dpp.ConvertTo(Length.Millimeter), this.DoppThr.ConvertTo(Length.Millimeter));

            //DippThr
            VerifyIfDefaultValue("Dipp_thr", " [mm]", Dipp.ConvertTo(Length.Millimeter), this.DippThr.ConvertTo(Length.Millimeter));

            //SigmaYSleeve
            VerifyIfDefaultValue("σy_sleeve", " [N/mm^2]", SigmaYPp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared), this.SigmaYSleeve.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));

            //DppConn
            VerifyIfDefaultValue("Dppconn", " [mm]", Dpp.ConvertTo(Length.Millimeter), this.DppConn.ConvertTo(Length.Millimeter));

            //DiPpconn
            VerifyIfDefaultValue("Dippconn", " [mm]", Dipp.ConvertTo(Length.Millimeter), this.DiPpconn.ConvertTo(Length.Millimeter));

            //NuPp
            VerifyIfDefaultValue("νpp", " [-]", 0.3d, this.NuPp);

            //DppFlbolt
            Length DppFlboltDefVal = ControllablePitchMechanismUtilities.DefaultBoltMinDia(Mflbolt) * Length.Millimeter;
            // Uses the same bolt-diameter rule as Dcblt, here driven by the flange bolt size
            // Mflbolt.
            VerifyIfDefaultValue("Dpp_flbolt", " [mm]", DppFlboltDefVal.ConvertTo(Length.Millimeter), this.Dpp_flbolt.ConvertTo(Length.Millimeter));

            //Moment of crosshead : MaterialOfPushPullRodEnum
            switch (MaterialOfPushPullRod)
            {
                // The crosshead modulus and Poisson ratio references depend on the push-pull rod
                // material, and each case checks both values together.
                case MaterialOfPushPullRodEnum.BronzeAlloy:
                    VerifyIfDefaultValue("Ecross", " [N/mm^2]", 125000d, this.Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));
                    VerifyIfDefaultValue("νCross", " [-]", 0.34d, this.NuCross);
                    break;

                // Nodular cast iron uses 167000 N/mm² and 0.285.
                case MaterialOfPushPullRodEnum.NodularCastIron:
                    VerifyIfDefaultValue("Ecross", " [N/mm^2]", 167000d, this.Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));
                    VerifyIfDefaultValue("νCross", " [-]", 0.285d, this.NuCross);

                    break;

                // Every material other than the two listed falls through here. So, unlike the
                // Kcblt switch, Ecross and νCross are always checked.
                default:
                    //Steel
                    VerifyIfDefaultValue("Ecross", " [N/mm^2]", 205000d, this.Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared));
                    VerifyIfDefaultValue("νCross", " [-]", 0.3d, this.NuCross);
                    break;
            }



            //-----------------------------------------------------OUTPUT INPUT

            //Ff Fb
            if (HasAppliedEstFfFb)
            {
                // Ff and Fb are compared against their estimates, in kN, only after the Ff/Fb
                // estimate has been applied.
                VerifyIfDefaultValue("Ff", " [kN]", FfEstimate.ConvertTo(Force.Kilonewton), this.Ff.ConvertTo(Force.Kilonewton));

                VerifyIfDefaultValue("Fb", " [kN]", FbEstimate.ConvertTo(Force.Kilonewton), this.Fb.ConvertTo(Force.Kilonewton));
            }

            //Fexf Fexb
            if (HasAppliedEstFex)
            {
                // Fexf and Fexb follow the same pattern, gated by HasAppliedEstFex.
                VerifyIfDefaultValue("Fexf", " [kN]", FexfEstimate.ConvertTo(Force.Kilonewton), this.Fexf.ConvertTo(Force.Kilonewton));

                VerifyIfDefaultValue("Fexb", " [kN]", FexbEstimate.ConvertTo(Force.Kilonewton), this.Fexb.ConvertTo(Force.Kilonewton));
            }

            //Nice
            if (HasAppliedEstNice)
                VerifyIfDefaultValue("Nice", " [-]", NiceEstimate, this.Nice);

            //RSFex
            VerifyIfDefaultValue("RSFex", " [m]", DefaultRSFex.ConvertTo(Length.Meter), this.RSFex.ConvertTo(Length.Meter));

            //Thice
            switch (PropellerType)
            {
                // The ice thrust reference is a multiple of Tho: 1.1 for ducted propellers and
                // 1.25 for open ones. Example: Tho = 100 kN gives 110 kN or 125 kN. Other
                // propeller types skip this check.
                case PropellerTypeEnum.Ducted:
                    VerifyIfDefaultValue("Thice", " [kN]", (1.1 * Tho).ConvertTo(Force.Kilonewton), this.ThIce.ConvertTo(Force.Kilonewton));
                    break;

                case PropellerTypeEnum.Open:
                    VerifyIfDefaultValue("Thice", " [kN]", (1.25 * Tho).ConvertTo(Force.Kilonewton), this.ThIce.ConvertTo(Force.Kilonewton));
                    break;
            }

            //Phiicemax
            switch (TypeOfCrankPin)
            {
                // For a crank pin fixed in the crank disk, the reference depends on whether a
                // relief valve for external load is present.
                case TypeOfCrankPinEnum.FixedInCrankDisk:
                    // With the relief valve, the reference is simply the current PhiMech.
                    if (IsReliefValveForExternalLoad)
                        VerifyIfDefaultValue("φicemax", " [deg]", PhiMech.ConvertTo(Angle.Degree), this.PhiIceMax.ConvertTo(Angle.Degree));
                    else
                    {
                        // This is the same ratio r used for the φMCR reference, recomputed here
                        // from the current Hmcr70 and propeller diameter.
                        double RcpMcrDivide2PropellerDiameter = this.Hmcr70.ConvertTo(Length.Meter) / (2.199114857512855 * this.PropellerDiameter.ConvertTo(Length.Meter));
                        // The reference is PhiMcr − (atan(r) − atan(0.7·r)), using the current
                        // PhiMcr rather than its computed default. Example: r = 1 and PhiMcr = 45°
                        // give 45° − (45° − 34.99°) ≈ 34.99°.
                        Angle PhiIceMaxDefVal = this.PhiMcr - (Math.Atan(RcpMcrDivide2PropellerDiameter) * Angle.Radian - Math.Atan(0.7 * RcpMcrDivide2PropellerDiameter) * Angle.Radian);
                        VerifyIfDefaultValue("φicemax", " [deg]", PhiIceMaxDefVal.ConvertTo(Angle.Degree), this.PhiIceMax.ConvertTo(Angle.Degree));
                    }

                    break;
                // For a crank pin fixed in the crosshead, the reference for φicemax is zero
                // degrees. Other crank pin types skip the check.
                case TypeOfCrankPinEnum.FixedInCrossHead:
                    VerifyIfDefaultValue("φicemax", " [deg]", 0.0, this.PhiIceMax.ConvertTo(Angle.Degree));
                    break;
            }

            //Phiicedyn
            switch (TypeOfCrankPin)
            {
                // The dynamic ice angle has no relief-valve branch, and only the factor inside the
                // second arctangent changes between crank pin types.
                case TypeOfCrankPinEnum.FixedInCrankDisk:
                    double RcpMcrDivide2PropellerDiameter1 = this.Hmcr70.ConvertTo(Length.Meter) / (2.199114857512855 * this.PropellerDiameter.ConvertTo(Length.Meter));
                    // For the crank disk the factor is 0.6. Example: r = 1 and PhiMcr = 45° give
                    // 45° − (45° − 30.96°) ≈ 30.96°.
                    Angle PhiIceDynDefVal1 = this.PhiMcr - (Math.Atan(RcpMcrDivide2PropellerDiameter1) * Angle.Radian - Math.Atan(0.6 * RcpMcrDivide2PropellerDiameter1) * Angle.Radian);
                    VerifyIfDefaultValue("φicedyn", " [deg]", PhiIceDynDefVal1.ConvertTo(Angle.Degree), this.PhiIceDyn.ConvertTo(Angle.Degree));
                    break;

                case TypeOfCrankPinEnum.FixedInCrossHead:
                    // The ratio is recomputed with the same expression as in the crank disk case.
                    double RcpMcrDivide2PropellerDiameter2 = this.Hmcr70.ConvertTo(Length.Meter) / (2.199114857512855 * this.PropellerDiameter.ConvertTo(Length.Meter));
                    // For the crosshead the factor is 0.4. Example: r = 1 and PhiMcr = 45° give
                    // 45° − (45° − 21.80°) ≈ 21.80°. Crank pin types other than these two skip
                    // φicedyn.
                    Angle PhiIceDynDefVal2 = this.PhiMcr - (Math.Atan(RcpMcrDivide2PropellerDiameter2) * Angle.Radian - Math.Atan(0.4 * RcpMcrDivide2PropellerDiameter2) * Angle.Radian);
                    VerifyIfDefaultValue("φicedyn", " [deg]", PhiIceDynDefVal2.ConvertTo(Angle.Degree), this.PhiIceDyn.ConvertTo(Angle.Degree));
                    break;
            }

            //SfIceDyn
            VerifyIfDefaultValue("Sf_ice_dyn", " [-]", 1.5d, this.SfIceDyn);

            //SfIceMax
            VerifyIfDefaultValue("Sf_ice_max", " [-]", (1.3), SfIceMax);

            //SfIceFex
            VerifyIfDefaultValue("Sf_ice_fex", " [-]", 1.0, this.SfIceFex);

            //RFf
            VerifyIfDefaultValue("rFf", " [-]", 0.78d, this.RFf);

            //RFb
            VerifyIfDefaultValue("rFb", " [-]", 0.78d, this.RFb);

            //RFex
            VerifyIfDefaultValue("rFex", " [-]", 0.8d, this.RFex);

        }

    }
}
