/*
 * Holds the fixed user-facing text for a propeller pitch-mechanism strength calculation: a label,
 * a symbol and often a plain-text symbol and help text for each input, intermediate value and
 * result. Every member is a public const string, so there is no state, no method and no required
 * call order; callers read values through the type name. Symbols with HTML subscript tags usually
 * have a _SymbolText twin holding the same letters without tags. C# copies constants into the code
 * that uses them at compile time, so an edited value reaches only code recompiled against it.
 */
using System;
using System.Linq;
using System.Resources;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Declared at namespace level with no access modifier, so it is internal to its assembly. It
    /// is not static, but every member is const, so no instance is ever needed. Names follow a
    /// suffix scheme: _Display is the label, _Symbol the symbol (possibly with subscript markup),
    /// _SymbolText the tag-free symbol and _Description the longer help text. Members sharing a
    /// prefix describe one quantity, and callers must use each name exactly as spelled here.
    /// </summary>
    class Utility
    {
        #region InputParaDisplayNames

        /// <summary>
        /// The text "Use Default Value" is also held by separate constants for the propeller blade,
        /// blade bolts, crank pin, retaining wall, push-pull rod and a general
        /// UseDefaultValue_Display. Each is an independent constant, so rewording one label leaves
        /// the others unchanged.
        /// </summary>
        public const string UseGeneralDefaultValue_Display = "Use Default Value";

        public const string PropellerType_Display = "Propeller type";

        public const string PropellerApplication_Display = "Propeller application";

        public const string PropellerOperation_Display = "Propeller operation";

        public const string IceClass_Display = "Ice class";

        public const string IsIceBreaker_Display = "Is ice breaker";

        public const string EnginePower_Display = "Engine power";

        /// <summary>
        /// A single letter needs no subscript markup, so this symbol has no _SymbolText twin;
        /// PropellerSpeed_Symbol and Numberofblades_Symbol follow the same pattern.
        /// </summary>
        public const string EnginePower_Symbol = "P";

        public const string ShipSpeed_Display = "MCR ship speed";

        /// <summary>
        /// The tag pair is HTML subscript markup, so the lowered "s" appears only where markup is
        /// interpreted. ShipSpeed_SymbolText carries the same letters as plain "Vs" for places that
        /// show raw text.
        /// </summary>
        public const string ShipSpeed_Symbol = "V<sub>s</sub>";

        public const string ShipSpeed_SymbolText = "Vs";

        public const string PropellerSpeed_Display = "Propeller speed";

        public const string PropellerSpeed_Symbol = "N";

        /// <summary>
        /// The run of spaces at the end belongs to the constant's value. Any layout, width
        /// measurement or string comparison sees those spaces, and trimming them changes what every
        /// consumer receives. Several other labels below end the same way, for example
        /// ThoEstimate_Display, HFlange_Display, Pdes_Display, NshPin_Display and LppBuckl_Display.
        /// </summary>
        public const string Tho_Display = "Propeller thrust, MCR free running      ";

        public const string Tho_Symbol = "Tho";

        /// <summary>
        /// Descriptions start with the symbol, a colon and then the meaning. This text repeats
        /// "Tho" as a literal instead of reading Tho_Symbol, so changing the symbol does not update
        /// the help wording.
        /// </summary>
        public const string Tho_Description = "Tho:  Mean propeller thrust (not for single blade).";

        public const string ThoEstimate_Display = "Propeller thrust, MCR free running by estimation      ";

        /// <summary>
        /// Holds exactly the same text as Tho_Symbol. The entered thrust and the estimated thrust
        /// therefore show one symbol and are told apart only by their _Display labels.
        /// </summary>
        public const string ThoEst_Symbol = "Tho";

        public const string ThrustEstMethod_Display = "Method of propeller thrust estimation";

        public const string Mt_Display = "Mt-factor";

        public const string Mt_Symbol = "M<sub>t</sub>";

        public const string Mt_SymbolText = "Mt";

        /// <summary>
        /// The help text states that Mt comes from the propeller blade calculation, so it is
        /// presented to the user as an imported input rather than one derived from the other values
        /// in this class.
        /// </summary>
        public const string Mt_Description = "Mt:  Mt-factor, describing propeller load amplitude vs. mean load- taken from propeller blade calculation."; 





        public const string SystemType_Display = "System type";

        /// <summary>
        /// The symbol uses no markup, so it has no _SymbolText twin and reads the same in rendered
        /// and raw contexts.
        /// </summary>
        public const string Ssf_Display = "Additional safety factor for shrink fit";

        public const string Ssf_Symbol = "Ssf";



        /// <summary>
        /// Joining literals with + is allowed in a const because the compiler folds the pieces into
        /// one string at compile time. Every operand must stay a literal or another constant; a
        /// non-constant operand would stop this declaration from compiling.
        /// </summary>
        public const string OnlyCombinator_Description = "It should be noted that in case a combinator-curve is used, it may be relevant to reduce the number of "
           + " load cycles, in particular for dynpos ships, because the reduced RPM at low load will also lead to smaller servo pressure. "
           + "It may also be relevant to reduce the maximum operational load due to this, as the combination high RPM / low pitch may not necessarily occur at all.  ";



        public const string UsePropellerBladeDefaultValue_Display = "Use Default Value";

        public const string PropellerBladeMaterial_Display = "Propeller blade material";

        public const string Numberofblades_Display = "Number of blades";

        /// <summary>
        /// Z is the letter that Wblade_Description uses in its rough weight formula. If the symbol
        /// changes, the help text must be edited separately to stay consistent.
        /// </summary>
        public const string Numberofblades_Symbol = "Z";

        public const string PropellerDiameter_Display = "Propeller diameter";

        public const string PropellerDiameter_Symbol = "D<sub>p</sub>";

        /// <summary>
        /// Plain-text twin of PropellerDiameter_Symbol with the subscript tags removed, so
        /// "D&lt;sub&gt;p&lt;/sub&gt;" becomes "Dp".
        /// </summary>
        public const string PropellerDiameter_SymbolText = "Dp";

        public const string C60_Display = "Expanded chord length at 0.6R";

        public const string C60_Symbol = "C<sub>60</sub>";

        public const string C60_SymbolText = "C60";

        public const string W_Display = "Effective mean wake fraction";

        public const string W_Symbol = "w";

        /// <summary>
        /// The embedded \r\n pairs split the help into three lines where line breaks are honoured.
        /// The suggested wake fractions, 0.3 for single screw and 0.15 for twin screw when unknown,
        /// are shown to the user for manual entry; nothing in this class applies them.
        /// </summary>
        public const string W_Description = "May be taken as:\r\n" +
            "    - Single screw ships: 0.3\r\n"
            + "    - Twin screw ships: 0.15 if unknown";

        public const string EAR_Display = "Blade area ratio";

        public const string EAR_Symbol = "EAR";

        public const string rRoot_Display = "Relative root radius";

        public const string rRoot_Symbol = "r<sub>Root</sub>";

        public const string rRoot_SymbolText = "rRoot";

        public const string Wblade_Display = "Weight of propeller blade";

        public const string Wblade_Symbol = "W<sub>blade</sub>";

        public const string Wblade_SymbolText = "Wblade";

        /// <summary>
        /// Gives the rough estimate Wblade≈60*D^3/Z in kg. For D = 4 and Z = 4 it reads 60*64/4 =
        /// 960 kg, and with the stated factor range of 30 to 150 the same blade spans 480 to 2400
        /// kg. The text then states which end of that range is conservative for blade-side loads
        /// and which for servo-side loads.
        /// </summary>
        public const string Wblade_Description =
          "Wblade:  Weight of propeller blade, including flange (kg). If blade weight is not known, the following formulation may be used as a very rough estimate:    " +
            "\r\n" +
            "Wblade≈60*D^3/Z  " +
            "\r\n" +
            "- Z is No. of blades. " +
            "\r\n" +
            "In reality the factor of 60 in the expression above may range from 30 to 150. When calculating loads from the blade (ice loads) it is conservative to assume small frictional forces / (small centrifugal forces, low blade weight). "
            +
            "When calculating loads generated by the servo (pitch order) it is conservative to assume high frictional forces (small centrifugal forces, low blade weight). This must be kept in mind when the calculation is executed.";



        public const string HFlange_Display = "Height from propeller centre to the location of resulting bearing support force      ";

        public const string HFlange_Symbol = "H<sub>flange</sub>";

        public const string HFlange_SymbolText = "Hflange";

        /// <summary>
        /// Begins with the same sentence as HFlange_Display, without the trailing spaces, and then
        /// adds the simplification the user may apply. Unlike most descriptions, it has no leading
        /// symbol-and-colon prefix.
        /// </summary>
        public const string HFlange_Description = "Height from propeller center to the location of resulting bearing support force. "
            + "For simplicity, this distance may be taken as the distance from propeller centre to the lower surface of the blade flange";

        public const string Dfl_Display = "Blade flange diameter";

        public const string Dfl_Symbol = "D<sub>flange</sub>";

        public const string Dfl_SymbolText = "Dflange";

        public const string Hd70_Display = "Propeller design pitch at 0.7R";

        /// <summary>
        /// Symbol and SymbolText hold identical text because this symbol uses no subscript markup.
        /// Keeping both lets callers treat every quantity the same way when choosing between the
        /// rendered and the raw form.
        /// </summary>
        public const string Hd70_Symbol = "H0.7des";

        public const string Hd70_SymbolText = "H0.7des";

        public const string Hmcr70_Display = "Pitch at 0.7R in MCR condition";

        public const string Hmcr70_Symbol = "Hmcr";

        public const string DeltaRatt_Display = "Relative movement, blade force point of attack (Relative C60)";

        /// <summary>
        /// Like many symbols here, this one holds a non-ASCII character. The source must stay saved
        /// in an encoding that preserves Δ, σ, μ, ν, Ψ, β, φ and √, and every consumer must be able
        /// to render Unicode.
        /// </summary>
        public const string DeltaRatt_Symbol = "ΔRatt";

        public const string Rgrav_Display = "Relative radius for radial centre of gravity";

        public const string Rgrav_Symbol = "Rgrav";

        public const string CTHmax_Display = "Maximum blade thrust / MCR mean value";

        public const string CTHmax_Symbol = "CTHmax";

        public const string CFtmax_Display = "Maximum tangential blade force / MCR mean value";

        public const string CFtmax_Symbol = "CFtmax";



        /// <summary>
        /// Like Hubpress_Description below, this text calls the option normally not relevant and
        /// names the situation where it may apply. It is guidance shown to the user, not a
        /// condition enforced by this class.
        /// </summary>
        public const string IsReliefValveForExternalLoad_Description = "IfReliefExt:  This is normally not relevant. However, this could in principle be relevant for propellers with high ice class, where it may be desirable to limit the maximum spindle torque transmitted into the CP-mechanism.";

        public const string Hubpress_Description = "Hubpress:  This is normally not relevant. However, this may be relevant for the design where the hub internal has been pressurized in order to reduce micro-movements in the blade carrier bearing due to high spindle torque variation for each blade during the rotation.";



        public const string ServoDiamter_Display = "Servo diameter";

        public const string ServoDiamter_Symbol = "D<sub>servo</sub>";

        public const string ServoDiamter_SymbolText = "Dservo";

        public const string DrodFwd_Display = "Rod dia.,pressure side pitching fwd";

        public const string DrodFwd_Symbol = "D<sub>rod_fwd</sub>";

        public const string DrodFwd_SymbolText = "Drod_fwd";

        public const string DrodAft_Display = "Rod dia.,pressure side pitching aft";

        public const string DrodAft_Symbol = "D<sub>rod_aft</sub>";

        public const string DrodAft_SymbolText = "Drod_aft";

        public const string Pdes_Display = "Design servo pressure (relief valve setting)      ";

        public const string Pdes_Symbol = "P<sub>des</sub>";

        public const string Pdes_SymbolText = "Pdes";

        /// <summary>
        /// States the unit, bar, and the lower bound for Pdes, which is the relief valve pressure.
        /// The wording is only shown to the user.
        /// </summary>
        public const string Pdes_Description = "Pdes:  Design servo pressure (bar) and shall not be taken less than the relief valve pressure.";

        public const string Poper_Display = "Max. operating pressure";

        public const string Poper_Symbol = "P<sub>oper</sub>";

        public const string Poper_SymbolText = "Poper";

        /// <summary>
        /// With Pdes = 100 bar the two candidates are 0.8*100 = 80 and 100-15 = 85, so the
        /// suggested Poper is 85 bar. The two terms are equal at Pdes = 75 bar, where 0.2*Pdes =
        /// 15; above that, Pdes-15 is the larger.
        /// </summary>
        public const string Poper_Description = "Poper:  Maximum operational pressure (bar). poper may be given as input or calculated as the maximum of: 0.8Pdes, Pdes–15 bar";

        public const string Pnorm_Display = "Normal operating pressure";

        public const string Pnorm_Symbol = "P<sub>norm</sub>";

        public const string Pnorm_SymbolText = "Pnorm";

        /// <summary>
        /// Continuing with Pdes = 100 and Poper = 85: 0.5*100 = 50 and 0.75*85 = 63.75, so Pnorm is
        /// 63.75 bar. When Poper takes its suggested value it is at least 0.8*Pdes, so for positive
        /// Pdes, 0.75*Poper is at least 0.6*Pdes and always exceeds 0.5*Pdes.
        /// </summary>
        public const string Pnorm_Description = "Pnorm:  Normal operational pressure (bar) in the condition given above. pnorm may be given as input or calculated as the maximum of: 0.5Pdes, 0.75Poper";


        public const string PdesEstimate_Display = "Design servo pressure (relief valve setting) by estimation     ";

        /// <summary>
        /// Same text as Pdes_Symbol, as are PoperEstimate_Symbol and PnormEstimate_Symbol with
        /// their entered counterparts. Only the "by estimation" labels distinguish estimated
        /// pressures from entered ones.
        /// </summary>
        public const string PdesEstimate_Symbol = "P<sub>des</sub>";


        public const string PoperEstimate_Display = "Max. operating pressure by estimation";

        public const string PoperEstimate_Symbol = "P<sub>oper</sub>";


        public const string PnormEstimate_Display = "Normal operating pressure by estimation";

        public const string PnormEstimate_Symbol = "P<sub>norm</sub>";



        public const string Pintpress_Display = "Internal hub pressure (over-pressure)";

        public const string Pintpress_Symbol = "P<sub>IntPress</sub>";

        public const string Pintpress_SymbolText = "PIntPress";

        public const string Dcrdisk_Display = "Crank disk diameter (exposed to int. pressure)      ";

        public const string Dcrdisk_Symbol = "D<sub>CrDisk</sub>";

        public const string Dcrdisk_SymbolText = "DCrDisk";

        /// <summary>
        /// The label ends in a question mark, so it reads as a yes/no prompt. The help for this
        /// option is Hubpress_Description, whose name differs from this one only in letter case,
        /// and C# treats those as distinct identifiers.
        /// </summary>
        public const string HubPress_Display = "Additional internal hub pressure?";

        /// <summary>
        /// A material choice rather than a number, so it has only a label and no symbol constants;
        /// SevroCylinderMaterrail_Display must be referenced exactly as spelled.
        /// </summary>
        public const string SevroCylinderMaterrail_Display = "Servo cyliner material";

        public const string TsCyl_Display = "Minimum thickness of cylindrical part      ";

        public const string TsCyl_Symbol = "T<sub>s_cyl</sub>";

        public const string TsCyl_SymbolText = "Ts_cyl";

        public const string TsEnd_Display = "Minimum thickness of curved part";

        public const string TsEnd_Symbol = "T<sub>s_end</sub>";

        public const string TsEnd_SymbolText = "Ts_end";

        public const string Hcyl_Display = "Height of curved part";

        public const string Hcyl_Symbol = "H<sub>cyl</sub>";

        public const string Hcyl_SymbolText = "Hcyl";

        public const string SigmaYCyl_Display = "Servo cylinder yield stress";

        public const string SigmaYCyl_Symbol = "σ<sub>y_cyl</sub>";

        public const string SigmaYCyl_SymbolText = "σy_cyl";

        public const string Kshape_Display = "Shape factor for curved part";

        /// <summary>
        /// The plain twin drops the tags but keeps the subscript letters, giving "Kshape". The same
        /// rule produces "Ts_cyl" and "Ts_end" above, where an underscore inside the tag stays in
        /// the plain text.
        /// </summary>
        public const string Kshape_Symbol = "K<sub>shape</sub>";

        public const string Kshape_SymbolText = "Kshape";

        public const string Ptest_Display = "Test pressure";

        public const string Ptest_Symbol = "P<sub>test</sub>";

        public const string Ptest_SymbolText = "Ptest";



        public const string Mcblt_Display = "Clamping bolts M-number      ";

        public const string Mcblt_Symbol = "M<sub>cblt</sub>";

        public const string Mcblt_SymbolText = "Mcblt";

        public const string Dcblt_Display = "Minimum bolt diameter";

        public const string Dcblt_Symbol = "D<sub>cblt</sub>";

        public const string Dcblt_SymbolText = "Dcblt";

        /// <summary>
        /// The default diameter follows from Mcblt for coarse threads. A user value should be
        /// whichever of the minimum shank section and the minimum threaded section is smaller; for
        /// a 20 mm shank and a 17 mm threaded minimum, 17 mm is the value to enter.
        /// </summary>
        public const string Dcblt_Description = "Dcblt:  Minimum diameter of clamping bolts (mm). \r\n"
            + "This value is chosen according to Mcblt, valid for coarse threads, or the user may input another value corresponding to minimum shank section, or minimum threaded section, whichever is the smallest.";

        public const string Ncblt_Display = "Number of clamping bolts";

        public const string Ncblt_Symbol = "N<sub>cblt</sub>";

        public const string Ncblt_SymbolText = "Ncblt";

        public const string SigmaYCblt_Display = "Bolt yield strength";

        public const string SigmaYCblt_Symbol = "σ<sub>y_cblt</sub>";

        public const string SigmaYCblt_SymbolText = "σy_cblt";

        public const string Sigma0Cblt_Display = "Bolt pretension strength";

        public const string Sigma0Cblt_Symbol = "σ<sub>0_cblt</sub>";

        public const string Sigma0Cblt_SymbolText = "σ0_cblt";

        public const string Kcblt_Display = "Bolt load factor";

        public const string Kcblt_Symbol = "K<sub>cblt</sub>";

        public const string Kcblt_SymbolText = "Kcblt";

        /// <summary>
        /// Suggests 0.25 for a stainless steel servo cap and hub, and 0.33 for bronze. As the
        /// factor gives the share of additional load carried by the clamping bolts, an additional
        /// load of 120 kN would put 30 kN into the bolts in the first case and about 40 kN in the
        /// second.
        /// </summary>
        public const string Kcblt_Description = "Kcblt:  Bolt factor describing part of additional load carried by the clamping bolts (-). \r\n"
            + "Default value should be Kcblt = 0.25 in case servo cap and hub is made of stainless steel. In case they are made of bronze material default Kcblt = 0.33.";

        #region PropellerBlade

        public const string DefaultBoltLocation_Display = "Use Default Bolt Location";

        /// <summary>
        /// Label for the default-Ksup switch; unlike its neighbours, the name has no _Display
        /// suffix.
        /// </summary>
        public const string UseDefaultBladeSupportFactor = "Use Default Ksup";

        public const string UseDefaultValueBladeBolt_Display = "Use Default Value";

        public const string Mbb_Display = "Bolt M-number";

        public const string Mbb_Symbol = "M<sub>bb</sub>";

        public const string DbbShank_Display = "Minimum bolt shank diameter";

        public const string DbbShank_Symbol = "D<sub>bb_shank</sub>";

        public const string DbbShank_SymbolText = "Dbb_shank";

        public const string NbbFwd_Display = "Number of bolts fwd side";

        public const string NbbFwd_Symbol = "N<sub>bb_fwd</sub>";

        public const string NbbFwd_SymbolText = "Nbb_fwd";

        public const string NbbAft_Display = "Number of bolts aft side";

        public const string NbbAft_Symbol = "N<sub>bb_aft</sub>";

        public const string NbbAft_SymbolText = "Nbb_aft";

        public const string PCDbb_Display = "Bolt pitch circle diameter";

        public const string PCDbb_Symbol = "PCD<sub>bb</sub>";

        public const string PCDbb_SymbolText = "PCDbb";

        public const string Pitchbb_Display = "Bolt thread pitch";

        public const string Pitchbb_Symbol = "Pitch<sub>bb</sub>";

        public const string Pitchbb_SymbolText = "Pitchbb";

        public const string Sigmaybb_Display = "Bolt yield strength";

        public const string Sigmaybb_Symbol = "σ<sub>y_bb</sub>";

        public const string Sigmaybb_SymbolText = "σy_bb";

        public const string Sigma0bb_Display = "Bolt pretension stress";

        public const string Sigma0bb_Symbol = "σ<sub>0_bb</sub>";

        public const string Sigma0bb_SymbolText = "σ0_bb";

        public const string Asbb_Display = "The stress area of blade bolt threads";

        /// <summary>
        /// Plain symbol with no markup, so it has no _SymbolText twin; the same holds for the
        /// Ds_bb, Kbb and Ksup symbols nearby.
        /// </summary>
        public const string Asbb_Symbol = "Asbb";

        public const string Rtilt_Display = "Distance from spindle axis to tilting line";

        public const string Rtilt_Symbol = "R<sub>tilt</sub>";

        public const string Rtilt_SymbolText = "Rtilt";

        /// <summary>
        /// The suggested Rtilt is half the bolt pitch circle diameter, which is its radius. A PCDbb
        /// of 300 mm gives Rtilt = 150 mm.
        /// </summary>
        public const string Rtilt_Description = "Rtilt:  Distance from spindle axis to tilting line (mm). \r\n"
            + "Default Rtilt = 0.5*PCDbb";

        public const string Ubb_Display = "Fatigue Stength of Blade bolt";

        public const string Ubb_Symbol = "U<sub>bb</sub>";

        public const string Ubb_SymbolText = "Ubb";

        public const string Mubb_Display = "Friction coefficient,Blade Flange/Crank disk";

        public const string Mubb_Symbol = "μ<sub>bb</sub>";

        public const string Mubb_SymbolText = "μbb";

        /// <summary>
        /// The suggested friction coefficient is 0.15 between blade flange and crank disk.
        /// Mublc_Description, further down, suggests 0.10 for the bearing friction.
        /// </summary>
        public const string Mubb_Description = "μ: Friction coefficient between blade flange and crank disk. \r\n"
            + "Default value = 0.15.";

        /// <summary>
        /// The label ends with one space, which belongs to the value. The help text for this
        /// quantity is Mublc_Description, declared later in the class.
        /// </summary>
        public const string Mublc_Display = "Friction coefficient in bearings ";

        public const string Mublc_Symbol = "μ<sub>blc</sub>";

        public const string Mublc_SymbolText = "μblc";

        public const string ThreadTypeBladeBolt_Display = "Thread type of blade bolt";

        public const string Dsbb_Symbol = "Ds_bb";

        public const string Dsbb_Display = "Minimum bolt thread diameter";

        public const string Kbb_Display = "Bolt load factor";

        public const string Kbb_Symbol = "Kbb";

        /// <summary>
        /// Five constants share the label "Bolt support factor" (KsupMax, KsupMean, KsupTiltFf,
        /// KsupTiltFb, KsupTiltFex). Where several are shown together, only their symbols tell them
        /// apart.
        /// </summary>
        public const string KsupMax_Display = "Bolt support factor";

        public const string KsupMax_Symbol = "Ksup_max";

        public const string KsupMean_Display = "Bolt support factor";

        public const string KsupMean_Symbol = "Ksup_mean";

        public const string KsupTiltFf_Display = "Bolt support factor";

        public const string KsupTiltFf_Symbol = "Ksup_tilt_Ff";

        public const string KsupTiltFb_Display = "Bolt support factor";

        public const string KsupTiltFb_Symbol = "Ksup_tilt_Fb";

        public const string KsupTiltFex_Display = "Bolt support factor";

        public const string KsupTiltFex_Symbol = "Ksup_tilt_Fex";

        /// <summary>
        /// Ten labels cover bolt positions numbered 1 to 5 on the fwd side and 1 to 5 on the aft
        /// side. Each is paired with a Ψf or Ψa symbol carrying the same number; the class holds
        /// text for no sixth bolt on either side.
        /// </summary>
        public const string PsiF1_Display = "Bolt No.1 Fwd";

        public const string PsiF1_Symbol = "Ψf1";

        public const string PsiF2_Display = "Bolt No.2 Fwd";

        public const string PsiF2_Symbol = "Ψf2";

        public const string PsiF3_Display = "Bolt No.3 Fwd";

        public const string PsiF3_Symbol = "Ψf3";

        public const string PsiF4_Display = "Bolt No.4 Fwd";

        public const string PsiF4_Symbol = "Ψf4";

        public const string PsiF5_Display = "Bolt No.5 Fwd";

        public const string PsiF5_Symbol = "Ψf5";

        public const string PsiA1_Display = "Bolt No.1 Aft";

        public const string PsiA1_Symbol = "Ψa1";

        public const string PsiA2_Display = "Bolt No.2 Aft";

        public const string PsiA2_Symbol = "Ψa2";

        public const string PsiA3_Display = "Bolt No.3 Aft";

        public const string PsiA3_Symbol = "Ψa3";

        public const string PsiA4_Display = "Bolt No.4 Aft";

        public const string PsiA4_Symbol = "Ψa4";

        public const string PsiA5_Display = "Bolt No.5 Aft";

        public const string PsiA5_Symbol = "Ψa5";

        public const string DshPin_Display = "Diameter of shear pin";

        public const string DshPin_Symbol = "D<sub>ShPin</sub>";

        public const string DshPin_SymbolText = "DShPin";

        public const string NshPin_Display = "Number of shear pins per blade      ";

        public const string NshPin_Symbol = "N<sub>ShPin</sub>";

        public const string NshPin_SymbolText = "NShPin";

        public const string PCDshPin_Display = "Pitch diameter";

        public const string PCDshPin_Symbol = "PCD<sub>ShPin</sub>";

        public const string PCDshPin_SymbolText = "PCDShPin";

        /// <summary>
        /// The unit in help texts is written inside the text, here mm. Changing units elsewhere
        /// would leave this wording stale unless it is edited too.
        /// </summary>
        public const string PCDshPin_Description = "PCDShPin:  Pitch circle diameter of shear pin(s) (mm)";

        public const string SigmaYShPin_Display = "Shear pin yield strength";

        public const string SigmaYShPin_Symbol = "σ<sub>y_ShPin</sub>";

        public const string SigmaYShPin_SymbolText = "σy_ShPin";

        public const string DshPini_Display = "Inner diameter of shear pin";

        public const string DshPini_Symbol = "Di<sub>ShPin</sub>";

        public const string DshPini_SymbolText = "DiShPin";

        public const string NotchType_Display = "Notch type";


        public const string AlphaBlc_Display = "Geometrical short beam stress concentration in bending";

        /// <summary>
        /// Holds the same "α" as Alpha_Symbol. The two quantities look identical in rendered output
        /// and differ only in their labels.
        /// </summary>
        public const string AlphaBlc_Symbol = "α";


        public const string HubMaterial_Display = "Propeller hub material";

        public const string Dblc_Display = "Outer diameter of bearing";

        public const string Dblc_Symbol = "D<sub>blc</sub>";

        public const string Dblc_SymbolText = "Dblc";

        /// <summary>
        /// Spelled _Disyplay, as are Rfblc_Disyplay, Sigma0ppflbolt_Disyplay and
        /// Sigmayppflbolt_Disyplay; callers must use these exact names.
        /// </summary>
        public const string Dblci_Disyplay = "Inner diameter of bearing";

        public const string Dblci_Symbol = "Di<sub>blc</sub>";

        public const string Dblci_SymbolText = "Diblc";

        public const string Bblc_Display = "Breadth of bearing";

        public const string Bblc_Symbol = "B<sub>blc</sub>";

        public const string Bblc_SymbolText = "Bblc";

        public const string Tblc_Display = "Thickness of bearing";

        public const string Tblc_Symbol = "T<sub>blc</sub>";

        public const string Tblc_SymbolText = "Tblc";

        public const string LocBlcNotch_Display = "Notch location";

        public const string Rfblc_Disyplay = "Notch radius";

        public const string Rfblc_Symbol = "Rf<sub>blc</sub>";

        public const string Rfblc_SymbolText = "Rfblc";

        public const string Rablc_Display = "Surface roughness in notch";

        /// <summary>
        /// Five constants hold this identical roughness definition: CommonRa_Description,
        /// Rablc_Description, Racrp_Description, Rarw_Description and Rapp_Description. They are
        /// separate values, so a wording change must be repeated in each.
        /// </summary>
        public const string CommonRa_Description = "Ra = Average surface roughness (arithmetic average of absolute values) – μm";

        public const string Rablc_Description = "Ra = Average surface roughness (arithmetic average of absolute values) – μm";

        public const string Rablc_Symbol = "Ra<sub>blc</sub>";

        public const string Rablc_SymbolText = "Rablc";

        public const string SigmaYblc_Display = "Yield strength";

        public const string SigmaYblc_Symbol = "σ<sub>y_blc</sub>";

        public const string SigmaYblc_SymbolText = "σy_blc";

        public const string SigmaUblc_Display = "Tensile strength";

        public const string SigmaUblc_Symbol = "σ<sub>u_blc</sub>";

        public const string SigmaUblc_SymbolText = "σu_blc";

        public const string Chcr_Display = "Relative blade flange part of total radial bearing height";

        public const string Chcr_Symbol = "Ch<sub>cr</sub>";

        public const string Chcr_SymbolText = "Chcr";

        /// <summary>
        /// Chcr = 1.0 means only the blade flange disk carries the radial bearing, and 0.0 means
        /// only the crank disk does. An intermediate value such as 0.4 would put 40% of the total
        /// radial bearing height on the blade flange side.
        /// </summary>
        public const string Chcr_Description = "Chcr:  Coefficient describing the height ratio between blade flange part of radial bearing and total radial bearing height. \r\n"
            + "I.e. Chcr = 1.0 if only blade flange disk has a radial bearing, and Chcr = 0.0 if only the crank disk has a radial bearing. The latter is chosen by most designers.";

        public const string Mublc_Description = "μblc:  Friction coefficient between the blade flange/crank disk and blade carrier (-). \r\n" +
            "Default value for mblc should be 0.10";

        public const string Bgb_Display = "Effective breadth of guide block      ";

        public const string Bgb_Symbol = "B<sub>gb</sub>";

        public const string Bgb_SymbolText = "Bgb";

        public const string Hgb_Display = "Effective height of guide block";

        public const string Hgb_Symbol = "H<sub>gb</sub>";

        public const string Hgb_SymbolText = "Hgb";

        /// <summary>
        /// By default the guide block height equals the crank pin height, Hcrp, and the user may
        /// override it. The link exists only in this wording; the two constants are independent.
        /// </summary>
        public const string Hgb_Description = "Hgb:  Height of guide block (mm). \r\n"
            + "By default, the height of guide block may be assumed to be identical to height of crank pin, but the user may override this.";


        public const string SigmaYGb_Display = "Yield strength";

        public const string SigmaYGb_Symbol = "σ<sub>y_gb</sub>";

        public const string SigmaYGb_SymbolText = "σy_gb";

        public const string SigmaYGb_Description = "σy_gb:  Yield strength of guide block material (N/mm2)";

        public const string Betagb_Display = "Considered pressure concentration factor";

        public const string Betagb_Symbol = "β<sub>gb</sub>";

        /// <summary>
        /// Betagb_Description, near the end of the class, gives 1.0 as the default for this factor.
        /// </summary>
        public const string Betagb_SymbolText = "βgb";


        public const string UseCrankPinDefaultValue_Display = "Use Default Value";

        public const string CrankPinPositioin_Display = "Crank Pin Position";

        public const string Dcrp_Display = "Diameter";

        public const string Dcrp_Symbol = "D<sub>crp</sub>";

        public const string Dcrp_SymbolText = "Dcrp";

        public const string Hcrp_Display = "Height";

        public const string Hcrp_Symbol = "H<sub>crp</sub>";

        public const string Hcrp_SymbolText = "Hcrp";

        public const string Rcrp_Display = "Crank pin radius";

        public const string Rcrp_Symbol = "R<sub>crp</sub>";

        public const string Rcrp_SymbolText = "Rcrp";

        public const string rfcrp_Display = "Fillet radius";

        public const string rfcrp_Symbol = "Rf<sub>crp</sub>";

        public const string rfcrp_SymbolText = "Rfcrp";

        public const string BetaCr_Display = "Pressure concentration factor (static pressure)";

        /// <summary>
        /// Plain symbol with no markup and no SymbolText twin, unlike Betarw_Symbol below, which
        /// carries subscript tags for the same kind of factor.
        /// </summary>
        public const string BetaCr_Symbol = "βcr";

        public const string PhiMcr_Display = "Crank pin angle at MCR";

        public const string PhiMcr_Symbol = "φ<sub>MCR</sub>";

        public const string PhiMcr_SymbolText = "φMCR";

        /// <summary>
        /// The label ends with padding spaces, as do PhiMech_Display, Bgb_Display and several
        /// push-pull rod labels; those spaces belong to the value.
        /// </summary>
        public const string PhiSs_Display = "Crank pin angle corresponding to maximum servo pressure      ";

        public const string PhiSs_Symbol = "φ<sub>ss</sub>";

        public const string PhiSs_SymbolText = "φss";

        public const string SigmaYCrp_Display = "Yield strength";

        public const string SigmaYCrp_Symbol = "σ<sub>y_crp</sub>";

        public const string SigmaYCrp_SymbolText = "σy_crp";

        public const string SigmaUCrp_Display = "Tensile strength";

        public const string SigmaUCrp_Symbol = "σ<sub>u_crp</sub>";

        public const string SigmaUCrp_SymbolText = "σu_crp";

        public const string PhiMech_Display = "Crank pin angle at mechanical stop      ";

        public const string PhiMech_Symbol = "φ<sub>Mech</sub>";

        public const string PhiMech_SymbolText = "φMech";

        public const string HcrpRel_Display = "Relative attack height for crank pin load";

        public const string HcrpRel_Symbol = "HcrpRel";

        public const string Racrp_Display = "Surface roughness in fillet";

        public const string Racrp_Description = "Ra = Average surface roughness (arithmetic average of absolute values) – μm";

        public const string Racrp_Symbol = "Ra<sub>crp</sub>";

        public const string Racrp_SymbolText = "Racrp";



        public const string UseRetainingWallDefaultValue_Display = "Use Default Value";

        public const string MaterialOfRetainingWall_Display = "Material of retaining wall";

        public const string Trw_Display = "Effective root thickness";

        public const string Trw_Symbol = "T<sub>rw</sub>";

        public const string Trw_SymbolText = "Trw";

        /// <summary>
        /// States that Trw is an average under maximum static load, in mm, so a single thickness is
        /// expected even where the wall tapers.
        /// </summary>
        public const string Trw_Description = "Trw:  Average thickness of retaining wall under maximum static load (mm).";

        public const string Hrw_Display = "Height";

        public const string Hrw_Symbol = "H<sub>rw</sub>";

        public const string Hrw_SymbolText = "Hrw";

        public const string Hrwrel_Display = "Relative attack height for load form guide block";

        public const string Hrwrel_Symbol = "Hrw_rel";

        /// <summary>
        /// Suggests 0.35 for Hrw_rel and warns that the real point of attack depends on rigidity
        /// and load level. Taken relative to an 80 mm height, 0.35 would place the load 28 mm up.
        /// The "è" inside the text is a literal character of the value.
        /// </summary>
        public const string Hrwrel_Description = "Hrw_rel: Relative height of crank pin at which load attacks on retaining wall. \r\n"
            + "Default: \r\n" + "Hrw_rel = 0.35 \r\n" +
            "(which means that the pressure from guide block is increasing towards the root of the retaining wall). \r\n" +
            "It should be noted that the default value is a representative value, which actually is depending on rigidity of the components, and also by the load level (è actual load transfer is non-linear). Hence, using a fixed value for point of attack is a simplified approach.";


        public const string Betarw_Display = "Pressure concentration factor (static pressure)";

        public const string Betarw_Symbol = "β<sub>rw</sub>";

        public const string Betarw_SymbolText = "βrw";


        public const string Rfrw_Display = "Fillet radius";

        public const string Rfrw_Symbol = "Rf<sub>rw</sub>";

        public const string Rfrw_SymbolText = "Rfrw";

        public const string Rarw_Display = "Surface roughness of retaining wall in fillet";

        public const string Rarw_Description = "Ra = Average surface roughness (arithmetic average of absolute values) – μm";

        public const string Rarw_Symbol = "Ra<sub>rw</sub>";

        public const string Rarw_SymbolText = "Rarw";

        public const string SigmaYrw_Display = "Yield strength";

        public const string SigmaYrw_Symbol = "σ<sub>y_rw</sub>";

        public const string SigmaYrw_SymbolText = "σy_rw";

        public const string SigmaUrw_Display = "Tensile strength";

        public const string SigmaUrw_Symbol = "σ<sub>u_rw</sub>";

        public const string SigmaUrw_SymbolText = "σu_rw";

        public const string Mflbolt_Display = "Flange bolts M-number ";

        /// <summary>
        /// Has no _SymbolText twin, so a plain-text consumer receives the markup form.
        /// </summary>
        public const string Mflbolt_Symbol = "M<sub>flbolt</sub>";

        #endregion


        #region pushPullRod

        public const string UsePushPullRodDefaultValue_Display = "Use Default Value";


        public const string LppBuckl_Display = "Maximum length between push pull rod support points      ";

        public const string LppBuckl_Symbol = "L<sub>pp_buckl</sub>";

        public const string LppBuckl_SymbolText = "Lpp_buckl";

        public const string materialOfPushPullRod_Display = "Material of push pull Rod";

        /// <summary>
        /// pPloadType_Display and PPloadType_Symbol differ in letter case. C# identifiers are
        /// case-sensitive, so each must be written as declared; the same applies to
        /// PprodFatLoc_Display and PprodFatloc_Symbol.
        /// </summary>
        public const string pPloadType_Display = "Normal loading of push pull rod";

        public const string PPloadType_Symbol = "PPloadType";

        public const string Dpp_Display = "Representative diameter for buckling";

        public const string Dpp_Symbol = "D<sub>pp</sub>";

        public const string Dpp_SymbolText = "Dpp";

        public const string Dipp_Display = "Representative inner diameter for buckling";

        public const string Dipp_Symbol = "Di<sub>pp</sub>";

        public const string Dipp_SymbolText = "Dipp";

        public const string Dppmin_Display = "Minimum diameter";

        public const string Dppmin_Symbol = "D<sub>pp_min</sub>";

        public const string Dppmin_SymbolText = "Dpp_min";

        public const string Dippmin_Display = "Inner Diameter (in way of minimum diameter)";

        public const string Dippmin_Symbol = "Di<sub>pp_min</sub>";

        public const string Dippmin_SymbolText = "Dipp_min";

        public const string Sigmaypp_Display = "Yield strength";

        public const string Sigmaypp_Symbol = "σ<sub>y_pp</sub>";

        public const string Sigmaypp_SymbolText = "σy_pp";

        public const string Sigmaupp_Display = "Tensile strength";

        public const string Sigmaupp_Symbol = "σ<sub>u_pp</sub>";

        public const string Sigmaupp_SymbolText = "σu_pp";

        public const string Sigmaysleevenotch_Display = "Yield strength of sleeve at notch";

        /// <summary>
        /// The marked-up symbol is the same text as SigmaySleeve_Symbol, so the notch and plain
        /// sleeve yield strengths look alike where markup is rendered. Only their SymbolText
        /// values, σy_sleeve_notch and σy_sleeve, differ. The tensile pair Sigmausleevenotch_Symbol
        /// and Sigmausleeve_Symbol match in the same way.
        /// </summary>
        public const string Sigmaysleevenotch_Symbol = "σ<sub>y_sleeve</sub>";

        public const string Sigmaysleevenotch_SymbolText = "σy_sleeve_notch";

        public const string Sigmausleevenotch_Display = "Tensile strength of sleeve at notch";

        public const string Sigmausleevenotch_Symbol = "σ<sub>u_sleeve</sub>";

        public const string Sigmausleevenotch_SymbolText = "σu_sleeve_notch";

        public const string Rapp_Display = "Surface roughness of push pull rod in fillet";

        public const string Rapp_Description = "Ra = Average surface roughness (arithmetic average of absolute values) – μm";

        public const string Rapp_Symbol = "Ra<sub>pp</sub>";

        public const string Rapp_SymbolText = "Rapp";

        public const string Epp_Display = "Elasticity Modulus Of Rod Material";

        public const string Epp_Symbol = "E<sub>pp</sub>";

        public const string PprodFatLoc_Display = "Notch location";

        /// <summary>
        /// Plain symbol that spells "Fatloc" with a lower-case l, while its label constant spells
        /// "FatLoc"; both must be referenced exactly.
        /// </summary>
        public const string PprodFatloc_Symbol = "PprodFatLoc";

        public const string DnotchPp_Display = "Minimum diameter in way of notch      ";

        public const string DnotchPp_Symbol = "D<sub>notch_pp</sub>";

        public const string DnotchPp_SymbolText = "Dnotch_pp";

        public const string Dpps_Display = "Shoulder diamter";

        public const string Dpps_Symbol = "D<sub>pps</sub>";

        public const string Dpps_SymbolText = "Dpps";

        public const string PProdNotch_Display = "Type of notch";

        public const string PProdNotch_Symbol = "PProdNotch";

        public const string Rfpp_Display = "Notch radius";

        public const string Rfpp_Symbol = "Rf<sub>pp</sub>";

        public const string Rfpp_SymbolText = "Rfpp";

        public const string DinotchPp_Display = "Inner diameter in way of notch";

        public const string DinotchPp_Symbol = "Di<sub>notch_pp</sub>";

        public const string DinotchPp_SymbolText = "Dinotch_pp";

        public const string Sigmausleeve_Display = "Tensile strength of sleeve";

        public const string Sigmausleeve_Symbol = "σ<sub>u_sleeve</sub>";

        public const string Sigmausleeve_SymbolText = "σu_sleeve";

        public const string DweldPp_Display = "Diameter of push pull rod in way of weld";

        public const string DweldPp_Symbol = "D<sub>weld_pp</sub>";

        public const string DweldPp_SymbolText = "Dweld_pp";

        public const string DiweldPp_Display = "Inner Diameter of push pull rod in way of weld      ";

        public const string DiweldPp_Symbol = "Di<sub>weld_pp</sub>";

        public const string DiweldPp_SymbolText = "Diweld_pp";

        public const string Dppflbolt_Display = "Flange bolt diameter (minimum section)      ";

        public const string Dppflbolt_Symbol = "D<sub>pp_flbolt</sub>";

        public const string Dppflbolt_SymbolText = "Dpp_flbolt";

        public const string Sigma0ppflbolt_Disyplay = "Pretension stress";

        public const string Sigma0ppflbolt_Symbol = "σ<sub>0_pp_flbolt</sub>";

        public const string Sigma0ppflbolt_SymbolText = "σ0_pp_flbolt";

        public const string Sigmayppflbolt_Disyplay = "Yield strength";

        public const string Sigmayppflbolt_Symbol = "σ<sub>y_pp_flbolt</sub>";

        public const string Sigmayppflbolt_SymbolText = "σy_pp_flbolt";

        public const string KppFlbolt_Display = "Flange Bolt Load Sharing Factor";

        public const string KppFlbolt_Symbol = "K<sub>pp_flbolt</sub>";

        public const string KppFlbolt_SymbolText = "Kpp_flbolt";

        public const string NppFlBolt_Display = "Number of flange bolts";

        public const string NppFlBolt_Symbol = "N<sub>pp_flBolt</sub>";

        public const string NppFlBolt_SymbolText = "Npp_flBolt";

        public const string DoppThr_Display = "Diameter of outer member in way of thread";

        public const string DoppThr_Symbol = "Do<sub>pp_thr</sub>";

        public const string DoppThr_SymbolText = "Dopp_thr";

        public const string DippThr_Display = "Inner diameter in way of thread";

        public const string DippThr_Symbol = "Di<sub>pp_thr</sub>";

        public const string DippThr_SymbolText = "Dipp_thr";

        public const string SigmaySleeve_Display = "Yield strength of sleeve";

        public const string SigmaySleeve_Symbol = "σ<sub>y_sleeve</sub>";

        public const string SigmaySleeve_SymbolText = "σy_sleeve";

        public const string DppThr_Display = "Thread diameter";

        public const string DppThr_Symbol = "D<sub>pp_thr</sub>";

        public const string DppThr_SymbolText = "Dpp_thr";

        public const string LppThr_Display = "Thread Length";

        public const string LppThr_Symbol = "L<sub>pp_thr</sub>";

        public const string LppThr_SymbolText = "Lpp_thr";

        public const string DppConn_Display = "Diameter of push pull rod in way of shrink fit      ";

        public const string DppConn_Symbol = "D<sub>ppconn</sub>";

        public const string DppConn_SymbolText = "Dppconn";

        public const string DippConn_Display = "Boring of push pull rod in way of shrink fit";

        public const string DippConn_Symbol = "Di<sub>ppconn</sub>";

        public const string DippConn_SymbolText = "Dippconn";

        public const string Ecross_Display = "Modulus of elasticity for the outer member (crosshead)";

        public const string Ecross_Symbol = "E<sub>cross</sub>";

        public const string Ecross_SymbolText = "Ecross";

        /// <summary>
        /// The suggested moduli are in N/mm^2: 205 000 for steel, 167 000 for nodular cast iron and
        /// 125 000 for bronze alloy. 205 000 N/mm^2 equals 205 GPa. The text also says other values
        /// should be accepted from the user.
        /// </summary>
        public const string Ecross_Description = "Ecross:  Elastisity module \r\n"
            + "E may as default be taken as 205 000N/mm^2 for steel, 167 000N/mm^2 for nodular cast iron and 125 000N/mm^2 for bronze alloy. Other values should be possible by entering user input.";

        public const string Dcross_Display = "Effective shrinkage diameter of the outer member (crosshead)";

        /// <summary>
        /// The rendered symbol shows the subscript "hub" while the plain twin reads "Dcross". The
        /// two forms of this quantity do not spell the same letters.
        /// </summary>
        public const string Dcross_Symbol = "D<sub>hub</sub>";

        public const string Dcross_SymbolText = "Dcross";

        public const string Tcross_Display = "Effective shrinkage thickness of the outer member (crosshead)";

        public const string Tcross_Symbol = "T<sub>cross</sub>";

        public const string Tcross_SymbolText = "Tcross";

        public const string NuCross_Display = "Poisson Ratio for the outer member (crosshead)";

        public const string NuCross_Symbol = "ν<sub>Cross</sub>";

        public const string NuCross_SymbolText = "νCross";

        /// <summary>
        /// NuCross_Description and NuPp_Description hold the same sentence after different
        /// prefixes: 0.30 for steel, 0.285 for nodular cast iron and 0.34 for bronze alloy.
        /// </summary>
        public const string NuCross_Description = "μcross:  Poissons’s ratio may by default be taken as 0.30 for steel 0.285 for nodular cast iron and 0.34 for bronze alloy.";

        public const string NuPp_Display = "Poisson Ratio for Push-pull Rod";

        public const string NuPp_Symbol = "ν<sub>pp</sub>";

        public const string NuPp_SymbolText = "νpp";

        public const string NuPp_Description = "μpp:  Poissons’s ratio may by default be taken as 0.30 for steel 0.285 for nodular cast iron and 0.34 for bronze alloy.";

        public const string Delta_Display = "Specified minimum interference (shrinkage)";

        /// <summary>
        /// Single Greek letter with no markup, so it needs no _SymbolText twin.
        /// </summary>
        public const string Delta_Symbol = "δ";

        public const string Mupp_Display = "Friction coefficient for shrink fit connection";

        public const string Mupp_Symbol = "μ<sub>pp</sub>";

        public const string Mupp_SymbolText = "μpp";


        #endregion


        public const string PropellerDiamterRatio_Display = "Propeller term. radius ratio";

        /// <summary>
        /// The tags lower only "p", so the symbol renders as r over R with subscript p; there is no
        /// plain twin.
        /// </summary>
        public const string PropellerDiamterRatio_Symbol = "r/R<sub>p</sub>";

        public const string RcylrootSection_Display = "Radius of the cylindrical root section of the blade";

        public const string RcylrootSection_Symbol = "Rp";

        public const string Ccrit_Display = "Chord length of blade section";

        public const string Ccrit_Symbol = "C<sub>crit</sub>";

        public const string Tcrit_Display = "Maximum blade section thickness";

        public const string Tcrit_Symbol = "T<sub>crit</sub>";

        public const string SigmaMaxBladeYield_Display = "Max.blade yield strength";

        public const string SigmaMaxBladeYield_Symbol = "σ<sub>y</sub>";

        public const string SigmaMaxBladeYield_SymbolText = "σy";

        public const string SigmaMaxBladeTensile_Display = "Max.blade tensile strength";

        public const string SigmaMaxBladeTensile_Symbol = "σ<sub>B</sub>";

        public const string SigmaMaxBladeTensile_SymbolText = "σB";

        public const string DPropHub_Display = "External diameter of propeller hub";

        public const string DPropHub_Symbol = "D<sub>prop_hub</sub>";

        public const string IceLength_Display = "Relative length of ice load distribution";

        /// <summary>
        /// Suggests 0.2 for open LC1/LC3 and ducted LC1, 0.5 for ducted LC3, and -0.2 for LC5 of
        /// either type. For LC5 the force is 60% of the larger of Ff and Fb, so Ff = 500 and Fb =
        /// 400 give 300. The italic F and f are Unicode characters outside the basic plane, stored
        /// as surrogate pairs, so each counts as two in string length.
        /// </summary>
        public const string IceLength_Description = "Relative length of ice load distribution should be according to the loaded areas and load case definition in ice class: " +
            "\r\n" +
            "\r\n" +
            "  - Open propellers, LC1 or LC3 => 0.2 " +
            "\r\n" +
            "  - Open propellers, LC5 => -0.2 "
            + "\r\n" +
            "  - Ducted propellers, LC1 => 0.2 "
            + "\r\n" +
            "  - Ducted propellers, LC3 => 0.5 "
            + "\r\n" +
            "  - Ducted propellers, LC5 => -0.2 "
            + "\r\n" +
            "\r\nNoted: for load case 5 (LC5),  force is 60% of 𝐹𝑓 or 60% of 𝐹𝑏, whichever is greater.";

        public const string I_Display = "Stress block number";

        public const string I_Symbol = "I";

        public const string C70_Display = "Expanded chord length at 0.7R";

        public const string C70_Symbol = "C<sub>70</sub>";

        public const string C70_SymbolText = "C70";

        public const string C80_Display = "Expanded chord length at 0.8R";

        public const string C80_Symbol = "C<sub>80</sub>";

        public const string C80_SymbolText = "C80";

        public const string E80_Display = "Skew at 0.8R";

        public const string E80_Symbol = "e<sub>80</sub>";

        public const string E80_SymbolText = "e80";

        public const string RSFf_Display = "Spindle arm for forward bending ice load";

        public const string RSFf_Symbol = "RS<sub>Ff</sub>";

        public const string RSFf_SymbolText = "RSFf";

        /// <summary>
        /// The arm may not be smaller than 0.7 times the expanded chord length at 0.7R. With C70 =
        /// 1.2 m the minimum is 0.84 m. This text has a Temp suffix in its name, and
        /// RSFbTemp_Description follows the same naming.
        /// </summary>
        public const string RSFfTemp_Description = "RsFf:  Spindle torque am for forward bending ice load (m).\r\n"
            + "Note this cannot be smaller than 0.7 x expanded chord length at 0.7R, according to the rules.";

        public const string RSFb_Display = "Spindle arm for backward bending ice load";

        public const string RSFb_Symbol = "RS<sub>Fb</sub>";

        public const string RSFb_SymbolText = "RSFb";

        public const string RSFbTemp_Description = "RsFb:  Radial moment am for forward bending ice load (m). \r\n"
            + "Note this cannot be smaller than 0.7 x expanded chord length at 0.7R, according to the rules. ";

        public const string RSFex_Display = "Spindle arm for blade failure load";

        public const string RSFex_Symbol = "RS<sub>Fex</sub>";

        public const string RSFex_SymbolText = "RSFex";

        public const string BetaTiltFf_Display = "Blade bolt tilting line angle for acting max load at fwd. ice load";

        public const string BetaTiltFf_Symbol = "β<sub>_tilt_Ff</sub>";

        public const string BetaTiltFf_SymbolText = "β_tilt_Ff";

        /// <summary>
        /// Same guidance as AlphaIceFf_Description, after a different prefix. The Fb and Fex tilt
        /// descriptions mirror AlphaIceFb_Description and AlphaIceFex_Description the same way.
        /// </summary>
        public const string BetaTiltFf_Description = "β_tilt_Ff:  Choose pitch angle at 0.8R in relevant pitch setting as default value";

        public const string BetaTiltFb_Display = "Blade bolt tilting line angle for acting max load at backw. ice load      ";

        public const string BetaTiltFb_Symbol = "β<sub>_tilt_Fb</sub>";

        public const string BetaTiltFb_SymbolText = "β_tilt_Fb";

        public const string BetaTiltFb_Description = "β_tilt_Fb:  Choose pitch angle at 0.8R in relevant pitch setting as default value";

        public const string BetaTiltFex_Display = "Blade bolt tilting line angle for blade failure load";

        public const string BetaTiltFex_Symbol = "β<sub>_tilt_Fex</sub>";

        public const string BetaTiltFex_SymbolText = "β_tilt_Fex";

        public const string BetaTiltFex_Description = "β_tilt_Fex:  Choose Pitch angle at selected root section in relevant pitch setting as default value";



        public const string Ff_Display = "Maximum forward bending ice load";

        public const string Ff_Symbol = "F<sub>f</sub>";

        public const string Ff_SymbolText = "Ff";

        public const string Fb_Display = "Maximum backward bending ice load";

        public const string Fb_Symbol = "F<sub>b</sub>";

        public const string Fb_SymbolText = "Fb";

        public const string FfEstimate_Display = "Maximum forward bending ice load by estimation      ";

        /// <summary>
        /// Same text as Ff_Symbol, and FbEstimate, FexfEstimate and FexbEstimate likewise repeat
        /// their entered counterparts. Only the "by estimation" labels, each padded with trailing
        /// spaces, tell the two apart.
        /// </summary>
        public const string FfEstimate_Symbol = "F<sub>f</sub>";


        public const string FbEstimate_Display = "Maximum backward bending ice load by estimation      ";

        public const string FbEstimate_Symbol = "F<sub>b</sub>";


        public const string Fexf_Display = "Blade failure load in forward direction";

        public const string Fexf_Symbol = "F<sub>exf</sub>";

        public const string Fexf_SymbolText = "Fexf";

        public const string Fexb_Display = "Blade failure load in backward direction";

        public const string Fexb_Symbol = "F<sub>exb</sub>";

        public const string Fexb_SymbolText = "Fexb";

        public const string FexfEstimate_Display = "Blade failure load in forward direction by estimation      ";

        public const string FexfEstimate_Symbol = "F<sub>exf</sub>";


        public const string FexbEstimate_Display = "Blade failure load in backward direction by estimation      ";

        public const string FexbEstimate_Symbol = "F<sub>exb</sub>";

        public const string SfIceDyn_Display = "Safety factor vs. fatigue for dynamic ice loads";

        public const string SfIceDyn_Symbol = "S<sub>f_ice_dyn</sub>";

        public const string SfIceDyn_SymbolText = "Sf_ice_dyn";

        public const string SfIceMax_Display = "Safety factor vs. yield for maximum ice loads";

        public const string SfIceMax_Symbol = "S<sub>f_ice_max</sub>";

        public const string SfIceMax_SymbolText = "Sf_ice_max";

        /// <summary>
        /// Each ice safety factor has a rendered symbol with the subscript in tags and a plain twin
        /// with underscores, such as "Sf_ice_fex".
        /// </summary>
        public const string SfIceFex_Display = "Safety factor vs. yield for blade bending loads";

        public const string SfIceFex_Symbol = "S<sub>f_ice_fex</sub>";

        public const string SfIceFex_SymbolText = "Sf_ice_fex";



        public const string RFf_Display = "Relative moment arm for forward ice load";

        public const string RFf_Symbol = "r<sub>Ff</sub>";

        public const string RFf_SymbolText = "rFf";

        public const string RFf_Description = "rFf:  Relative radial moment am for forward bending ice load (-)";

        public const string RFb_Display = "Relative moment arm for backward ice load";

        public const string RFb_Symbol = "r<sub>Fb</sub>";

        public const string RFb_SymbolText = "rFb";

        public const string RFb_Description = "rFb:  Relative radial moment am for backward bending ice load (-)";

        public const string RFex_Display = "Relative moment arm for blade failure load";

        public const string RFex_Symbol = "r<sub>Fex</sub>";

        public const string RFex_SymbolText = "rFex";

        /// <summary>
        /// The rules value is 0.8 times the propeller radius: for Dp = 4 m that is 0.8*4/2 = 1.6 m.
        /// The text notes that a user-entered value should also be possible.
        /// </summary>
        public const string RFex_Description = "rFex:  Relative radial moment am for blade failure load (m) = 0.8*Dp/2 in the rules (entering other value by user should be possible)";


        public const string Nice_Display = "No. of ice load cycles on blade";

        public const string Nice_Symbol = "N<sub>ice</sub>";

        public const string Nice_SymbolText = "Nice";

        public const string ThIce_Display = "Propeller thrust in ice operation";

        public const string ThIce_Symbol = "Th<sub>ice</sub>";

        public const string ThIce_SymbolText = "Thice";

        /// <summary>
        /// With a free-running thrust of 500 kN, the suggested ice thrust is 1.25*500 = 625 kN for
        /// an open propeller and 1.1*500 = 550 kN for a ducted one.
        /// </summary>
        public const string ThIce_Description = "ThIce:  Propeller thrust in ice (near bollard) condition.\r\n"
            + "May be taken as 1.25x(Free running thrust) in the case of open propeller and 1.1x(Free running thrust) in case of ducted propeller";

        public const string Pice_Display = "Servo pressure in normal ice operation";

        public const string Pice_Symbol = "P<sub>ice</sub>";

        public const string Pice_SymbolText = "Pice";

        /// <summary>
        /// The default is 0.7 times Pnorm. Continuing the earlier pressure example, Pnorm = 63.75
        /// bar gives Pice ≈ 44.6 bar.
        /// </summary>
        public const string Pice_Description = "Default = 0.7*Pnorm. May be predicted in servo pressure routine";


        public const string PiceEstimate_Display = "Servo pressure in normal ice operation by estimation";

        /// <summary>
        /// Plain "Pice" with no tags, unlike Pice_Symbol. The estimated value therefore renders
        /// differently from the entered one even though both name the same quantity.
        /// </summary>
        public const string PiceEstimate_Symbol = "Pice";


        public const string PhiIceMax_Display = "Crank pin angle at maximum ice load";

        public const string PhiIceMax_Symbol = "φ<sub>icemax</sub>";

        public const string PhiIceMax_SymbolText = "φicemax";

        public const string PhiIceDyn_Display = "Crank pin angle used for dynamic ice load";

        public const string PhiIceDyn_Symbol = "φ<sub>icedyn</sub>";

        public const string PhiIceDyn_SymbolText = "φicedyn";


        /// <summary>
        /// These four symbols have no label constants. Vs_Symbol holds the same "Vs" as
        /// ShipSpeed_SymbolText.
        /// </summary>
        public const string PD70_Symbol = "P_D0.7";

        public const string PDMCR_Symbol = "P_DMCR";

        public const string FC70_Symbol = "f_C0.7";

        public const string Vs_Symbol = "Vs";

        /// <summary>
        /// This label and PropulsionTypeDisplay have no underscore before Display, unlike most
        /// labels here.
        /// </summary>
        public const string PropellerLocationDisplay = "Propeller location";

        public const string PropulsionTypeDisplay = "Propulsion type";

        public const string h0_Display = "Shaft centre submersion";

        public const string h0_Symbol = "h0";




        #endregion

        #region IceAdditionalDisplayAndRangeRuleValue

        /// <summary>
        /// These three angles carry the same help texts as the BetaTilt descriptions above. Each
        /// has a marked-up symbol, a plain twin and a description, the full set of constants for
        /// one quantity.
        /// </summary>
        public const string AlphaIceFf_Display = "Angle for acting max load at fwd. ice load";

        public const string AlphaIceFf_Symbol = "α<sub>_Ice_Ff</sub>";

        public const string AlphaIceFf_SymbolText = "α_Ice_Ff";

        public const string AlphaIceFf_Description = "α_Ice_Ff:  Choose pitch angle at 0.8R in relevant pitch setting as default value";

        public const string AlphaIceFb_Display = "Angle for acting max load at backw. ice load";

        public const string AlphaIceFb_Symbol = "α<sub>_Ice_Fb</sub>";

        public const string AlphaIceFb_SymbolText = "α_Ice_Fb";

        public const string AlphaIceFb_Description = "α_Ice_Fb:  Choose pitch angle at 0.8R in relevant pitch setting as default value";

        public const string AlphaIceFex_Display = "Angle for acting blade failure load";

        public const string AlphaIceFex_Symbol = "α<sub>_Ice_Fex</sub>";

        public const string AlphaIceFex_SymbolText = "α_Ice_Fex";

        public const string AlphaIceFex_Description = "α_Ice_Fex:  Choose pitch angle at selected root section in relevant pitch setting as default value";

        #endregion

        #region MaterialInformationDisplayNames


        /// <summary>
        /// Only a symbol is defined for Frough here; there is no label or description.
        /// </summary>
        public const string Frough_Symbol = "Frough";


        public const string Alpha_Display = "Stress concentration factor, bending";

        public const string Alpha_Symbol = "α";

        public const string Beta_Display = "Pressure concentration factor";

        public const string Beta_Symbol = "β";

        public const string SquareRootA_Display = "Material notch parameter";

        public const string SquareRootA_Symbol = "√A";

        public const string Nq_Display = "Notch sensitivity cycle limit";

        public const string Nq_Symbol = "Nq";

        public const string Asize_Display = "Material size dependency factor";

        public const string Asize_Symbol = "a_size";

        public const string Aload_Display = "Load type dependency factor";

        public const string Aload_Symbol = "a_load";


        /// <summary>
        /// Kmean, Ksize and Kload have only symbols, while Kvar, declared between them, also has a
        /// label. Kmean and Kload are explained in Kmean_Description and Aload_Description at the
        /// end of the class.
        /// </summary>
        public const string Kmean_Symbol = "Kmean";

        public const string Ksize_Symbol = "Ksize";

        public const string Kvar_Display = "Influence factor for variable loading";

        public const string Kvar_Symbol = "Kvar";

        public const string Kload_Symbol = "Kload";


        public const string NHC_Display = "Knuckle point for high cycle fatigue(Main class)";

        /// <summary>
        /// NHC_Symbol and NhcIce_Symbol are identical. The main-class and ice-class knuckle points
        /// render with the same symbol and differ only in the bracketed text of their labels.
        /// </summary>
        public const string NHC_Symbol = "N<sub>HC</sub>";

        public const string NhcIce_Display = "Knuckle point for high cycle fatigue(Ice class)";

        public const string NhcIce_Symbol = "N<sub>HC</sub>";

        public const string mLC_Display = "Slope of SN curve in low cycle region";

        public const string mLC_Symbol = "m<sub>LC</sub>";

        public const string mHC_Display = "Slope of SN curve in high cycle region";

        public const string mHC_Symbol = "m<sub>HC</sub>";


        #endregion

        #region FatigueStressAmeAndMeanDisplayNames

        /// <summary>
        /// Three generic labels serve the stress symbols that follow. Each symbol pairs local
        /// amplitude (σaL), nominal amplitude (σa) or nominal mean (σm) with a component code (crp,
        /// bblc, rw, pp) and a case suffix. Four components times three kinds makes twelve symbols
        /// per case.
        /// </summary>
        public const string NominalMeanStress_Display = "Nominal mean stress";

        public const string LocalStressAmplitude_Display = "Local stress amplitude";

        public const string NominalStressAmplitude_Display = "Nominal stress amplitude";


        /// <summary>
        /// Case suffix HCdyn. These symbols use underscores instead of subscript markup and have no
        /// plain twins, so the same text serves rendered and raw output.
        /// </summary>
        public const string LocalStressAmplitudeCrpDyn_Symbol = "σaL_crp_HCdyn";

        public const string NominalStressAmplitudeCrpDyn_Symbol = "σa_crp_HCdyn";

        public const string NominalMeanStressCrpDyn_Symbol = "σm_crp_HCdyn";


        public const string LocalStressAmplitudeBblcDyn_Symbol = "σaL_bblc_HCdyn";

        public const string NominalStressAmplitudeBblcDyn_Symbol = "σa_bblc_HCdyn";

        public const string NominalMeanStressBblcDyn_Symbol = "σm_bblc_HCdyn";


        public const string LocalStressAmplitudeRwDyn_Symbol = "σaL_rw_HCdyn";

        public const string NominalStressAmplitudeRwDyn_Symbol = "σa_rw_HCdyn";

        public const string NominalMeanStressRwDyn_Symbol = "σm_rw_HCdyn";

        public const string LocalStressAmplitudePpDyn_Symbol = "σaL_pp_HCdyn";


        public const string NominalStressAmplitudePpDyn_Symbol = "σa_pp_HCdyn";

        public const string NominalMeanStressPpDyn_Symbol = "σm_pp_HCdyn";





        /// <summary>
        /// Case suffix "pitch": same twelve-symbol layout as the HCdyn group, in the same component
        /// order.
        /// </summary>
        public const string LocalStressAmplitudeCrpPitch_Symbol = "σaL_crp_pitch";

        public const string NominalStressAmplitudeCrpPitch_Symbol = "σa_crp_pitch";

        public const string NominalMeanStressCrpPitch_Symbol = "σm_crp_pitch";


        public const string LocalStressAmplitudeBblcPitch_Symbol = "σaL_bblc_pitch";

        public const string NominalStressAmplitudeBblcPitch_Symbol = "σa_bblc_pitch";

        public const string NominalMeanStressBblcPitch_Symbol = "σm_bblc_pitch";


        public const string LocalStressAmplitudeRwPitch_Symbol = "σaL_rw_pitch";

        public const string NominalStressAmplitudeRwPitch_Symbol = "σa_rw_pitch";

        public const string NominalMeanStressRwPitch_Symbol = "σm_rw_pitch";

        public const string LocalStressAmplitudePpPitch_Symbol = "σaL_pp_pitch";


        public const string NominalStressAmplitudePpPitch_Symbol = "σa_pp_pitch";

        public const string NominalMeanStressPpPitch_Symbol = "σm_pp_pitch";





        /// <summary>
        /// Case suffix "SS", written in capitals, while the pitch and ice groups use lower case;
        /// the suffixes must be matched exactly as written.
        /// </summary>
        public const string LocalStressAmplitudeCrpSs_Symbol = "σaL_crp_SS";

        public const string NominalStressAmplitudeCrpSs_Symbol = "σa_crp_SS";

        public const string NominalMeanStressCrpSs_Symbol = "σm_crp_SS";


        public const string LocalStressAmplitudeBblcSs_Symbol = "σaL_bblc_SS";

        public const string NominalStressAmplitudeBblcSs_Symbol = "σa_bblc_SS";

        public const string NominalMeanStressBblcSs_Symbol = "σm_bblc_SS";


        public const string LocalStressAmplitudeRwSs_Symbol = "σaL_rw_SS";

        public const string NominalStressAmplitudeRwSs_Symbol = "σa_rw_SS";

        public const string NominalMeanStressRwSs_Symbol = "σm_rw_SS";

        public const string LocalStressAmplitudePpSs_Symbol = "σaL_pp_SS";


        public const string NominalStressAmplitudePpSs_Symbol = "σa_pp_SS";

        public const string NominalMeanStressPpSs_Symbol = "σm_pp_SS";





        /// <summary>
        /// Case suffix "ice" completes the four groups, for 48 stress symbols in total.
        /// </summary>
        public const string LocalStressAmplitudeCrpIce_Symbol = "σaL_crp_ice";

        public const string NominalStressAmplitudeCrpIce_Symbol = "σa_crp_ice";

        public const string NominalMeanStressCrpIce_Symbol = "σm_crp_ice";


        public const string LocalStressAmplitudeBblcIce_Symbol = "σaL_bblc_ice";

        public const string NominalStressAmplitudeBblcIce_Symbol = "σa_bblc_ice";

        public const string NominalMeanStressBblcIce_Symbol = "σm_bblc_ice";


        public const string LocalStressAmplitudeRwIce_Symbol = "σaL_rw_ice";

        public const string NominalStressAmplitudeRwIce_Symbol = "σa_rw_ice";

        public const string NominalMeanStressRwIce_Symbol = "σm_rw_ice";

        public const string LocalStressAmplitudePpIce_Symbol = "σaL_pp_ice";


        public const string NominalStressAmplitudePpIce_Symbol = "σa_pp_ice";

        public const string NominalMeanStressPpIce_Symbol = "σm_pp_ice";

        #endregion

        #region MaximumPressureandLoadDisplayNames


        /// <summary>
        /// Four pressure labels are shared across components. Each of bblc, crp and rw has three
        /// plain symbols below: maximum, ice load and blade failure load (Fex).
        /// </summary>
        public const string MaxPressureMaxHydLoad_Display = "Maximum pressure at maximum hydrodynamic load";

        public const string MaxPressureIceLoad_Display = "Maximum pressure due to ice load";

        public const string MaxPressureBladeFailureLoad_Display = "Maximum pressure due to blade failure load";

        public const string MaxSurfacePressure_Display = "Maximum surface pressure";



        public const string MaxPressureMaxHydBblc_Symbol = "Pbblcmax_max";

        public const string MaxPressureIceLoadBblc_Symbol = "Pbblcmax_iceLoad";

        public const string MaxPressureBladeFailureLoadBblc_Symbol = "Pbblcmax_Fex";


        /// <summary>
        /// The crank pin and retaining wall maxima are named Pcrp_max and Prw_max, while the bblc
        /// maximum is Pbblcmax_max. Each component spells its symbols in its own pattern.
        /// </summary>
        public const string MaxSurfacePressureCrp_Symbol = "Pcrp_max";

        public const string MaxPressureIceLoadCrp_Symbol = "Pcrp_max_iceLoad";

        public const string MaxPressureBladeFailureLoadCrp_Symbol = "Pcrp_max_Fex";


        public const string MaxSurfacePressureRw_Symbol = "Prw_max";

        public const string MaxPressureIceLoadRw_Symbol = "Prw_max_iceLoad";

        public const string MaxPressureBladeFailureLoadRw_Symbol = "Prw_max_Fex";



        #endregion

        #region ResultNumberCalculatedDisplay


        /// <summary>
        /// The result labels in this region end with one trailing space. That space belongs to each
        /// value and shows up in any string comparison or width measurement.
        /// </summary>
        public const string NhcDyn_Display = "No. of load cycles from dyn. blade loads ";

        public const string NhcDyn_Symbol = "NHCdyn";

        public const string Npitch_Display = "No. of load cycles from pitch adjustments ";

        public const string Npitch_Symbol = "Npitch";

        public const string Nss_Display = "No. of load cycles from “start / stop” ";

        public const string Nss_Symbol = "Nss";

        public const string SfMax_Display = "Safety factor vs. yield when two blades are prevented from pitching ";

        public const string SfMax_Symbol = "Sf_Max";

        public const string SfHyd_Display = "Safety factor vs. yield at max. hydrodynamic load on blade ";

        /// <summary>
        /// This symbol ends with a space, unlike the other safety-factor symbols, and the space
        /// belongs to the value.
        /// </summary>
        public const string SfHyd_Symbol = "Sf_Hyd ";

        public const string SfServo_Display = "Safety factor vs. yield at max. servo pressure";

        public const string SfServo_Symbol = "Sf_servo";

        public const string SfSs_Display = "Safety factor vs. fatigue at 'Start/Stop' cycle";

        /// <summary>
        /// The symbol constant is spelled Sfss_Symbol, while its label is SfSs_Display; C# treats
        /// the two spellings as distinct names.
        /// </summary>
        public const string Sfss_Symbol = "Sf_ss";

        public const string SfPitch_Display = "Safety factor vs. fatigue at 'Pitching' cycle";

        public const string SfPitch_Symbol = "Sf_Pitch";

        public const string SfHCdyn_Display = "Safety factor vs. fatigue due to dynamic Blade loads (during pitching)";

        public const string SfHCdyn_Symbol = "Sf_HCdyn";

        public const string BetaMax_Display = "Tilting line angle for maximum hydr. load ";

        public const string BetaMax_Symbol = "βmax";

        public const string BetaMean_Display = "Tilting line angle for dynamic hydr. load      ";

        public const string BetaMean_Symbol = "βmean";

        /// <summary>
        /// Five labels for switches that take stresses from FEM instead of the formulas, one per
        /// load group: dynamic blade loads, pitch adjustments, start/stop, ice class load and
        /// static strength.
        /// </summary>
        public const string UseStressFromFemForDynamicBladeLoads_Display = "Use Stress from FEM for Dynamic Blade Loads";

        public const string UseStressFromFemForPitchAdj_Display = "Use Stress from FEM for pitch adjustments";

        public const string UseStressFromFemStartStop_Display = "Use Stress from FEM for start/stop";

        public const string UseStressFromFemIceClassLoad_Display = "Use Stress from FEM for ice class load";

        public const string UseStressFromFemStaticStrength_Display = "Use Stress from FEM for static strength calculation";

        #endregion


        #region Definations-Propeller

        /// <summary>
        /// The suggested Rgrav is 0.55 of the propeller radius. For a 4 m propeller, a 2 m radius,
        /// the centre of gravity lies 0.55*2 = 1.1 m from the axis.
        /// </summary>
        public const string Rgrav_Description = "Rgrav:  Radial centre of gravity for propeller blade including flange, relative propeller radius (-). Default value = 0.55.";


        /// <summary>
        /// The suggested shift is 0.2 of the chord at 0.6R. With C60 = 1.0 m the point of action
        /// moves 0.2 m.
        /// </summary>
        public const string DeltaRatt_Description = "ΔRatt:  Change in point of action as a fraction of the chord length at 0.6R (-). Default value = 0.2, according to CN 41.5, but other values may be user specified.";

        public const string Kbb_Description = "Kbb:  Blade bolt load factor, expressing the part of external load to be taken up as additional tension in the blade bolts.";

        /// <summary>
        /// Worked through the formula: max(Afwdi) = 400 and Dblc = 500 give Ksup = 0.5*400/(2*500)
        /// = 0.2. The help also states the condition that the blade rests on the blade carrier.
        /// </summary>
        public const string Ksup_Description = "Ksup:  Support factor, correcting the bending moment due to reaction forces in the blade carrier bearing and bolts. \r\n" +
            "Provided that the blade is resting on the blade carrier, Ksup is taken as:\r\n" +
            "Ksup=0.5*max(Afwdi)/(2*Dblc)";



        public const string SigmaFatE7_Display = "Initial fatigue strength at 10^7 cycles";

        public const string SigmaFatE7_Symbol = "σ<sub>FatE7</sub>";

        /// <summary>
        /// The label gives the cycle count as 10^7; this description writes the same count in plain
        /// digits.
        /// </summary>
        public const string SigmaFatE7_Description = "σFatE7:  Material fatigue strength in rotating bending at 107 cycles for un-notched test piece";

        public const string UseDefaultValue_Display = "Use Default Value";

        /// <summary>
        /// Gives 1.0 as the default for βgb, on the basis that some local deformation is allowed.
        /// </summary>
        public const string Betagb_Description = "βgb:  Pressure concentration factor to be included for guide block (-). Since some local deformation is allowed, bgb is taken as 1.0 by default.";

        public const string mLC_Description = "mLC:  Slope of the SN curve for Ni<NHC (low cycle)";

        public const string mHC_Description = "mHC:  Slope of the SN curve for Ni>NHC (high cycle)";


        /// <summary>
        /// Explains that variable loading is handled by extending the low-cycle slope mLC from 1E7
        /// to 1E8 cycles, not by a separate factor value. The text leads with "Kar:" rather than
        /// the symbol Kvar.
        /// </summary>
        public const string Kvar_Description = "Kar:  Kvar represents in principle the effect of variable loading on fatigue strength.\r\n"
            + "Variable loading is relevant for ice class considerations. However, in our calculation methodology, this is included by extending fatigue curve with low cycle slope (mLC) from 1E7 cycles to 1E8 cycles for materials influenced by variable loading. ";

        /// <summary>
        /// States that Kmean follows the Goodman formulation for all materials, including those
        /// exposed to sea water.
        /// </summary>
        public const string Kmean_Description = "Kmean:  Kmean includes the reduction in fatigue strength when dynamic amplitude is not about zero stress and shall be found according to the Goodman formulation for all materials (for simplicity, this is also applied for materials exposed to sea water)";

        public const string SquareRootA_Description = "√A:  Material notch parameter.\r\n"
            + "In the program, the same formulation is used for all materials as for steel, due to lack of data for other materials.";

        public const string Nq_Description = "Nq:  Notch sensitivity cycle limit, i.e. number of cycles below which material is assumed to have zero notch sensitivity.";

        /// <summary>
        /// Lists three size factors: 0.03 for cast materials in a non-corrosive environment, 0.0125
        /// for cast stainless steel in a corrosive one, and 0.025 for cast bronze in a corrosive
        /// one.
        /// </summary>
        public const string Asize_Description = "a_size:  Material size dependency factor to be taken as follows:\r\n"
            + "a = 0.03 for cast materials in non-corrosive environment;\r\n" +
            "a = 0.0125 for cast stainless steel materials in corrosive environment;\r\n" +
            "a = 0.025 for cast bronze materials in corrosive environment";

        /// <summary>
        /// At Ni = 1000 the log term is zero in any base, so Kload = 1. Reading log as base 10 with
        /// the default a_load = 0.04, Ni = 10^7 gives 1 - 0.04*4 = 0.84.
        /// </summary>
        public const string Aload_Description = "a_load:  Used in Kload=1-a_load*log(Ni/1000)\r\n" +
            "Kload, represents a reduction in fatigue strength when dominating load deviates from bending (as tabulated fatigue values refer to rotating bending).\r\n" +
            "Default: a_load's value is 0.04";


        #endregion
    }
}
