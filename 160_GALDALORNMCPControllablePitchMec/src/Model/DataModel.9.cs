using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using System;


namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        // Based on values and selections perform logical check for negative values; break out cue
        private void CollectNegativeValueWarnings()
        {
            VerifyIfNegativeInput("P", EnginePower.Amount);
            VerifyIfNegativeInput("N", PropellerSpeed.Amount);
            VerifyIfNegativeInput("Tho", Tho.Amount);
            // Mt is checked only when dynamic hub-cylinder cycles are present. When NhcDyn is zero
            // or negative, an earlier entry for Mt is not cleared and stays in the dictionary.
            if (NhcDyn > 0)
            {
                VerifyIfNegativeInput("Mt", Mt);
            }

            VerifyIfNegativeInput("NHCdyn", NhcDyn);
            VerifyIfNegativeInput("Nss", Nss);
            VerifyIfNegativeInput("Npitch", Npitch);

            VerifyIfNegativeInput("Sf_Max", SfMax);
            // The symbol has a trailing space, so its dictionary key and message differ from
            // "Sf_Hyd". Any code that looks up this key must use the same spelling.
            VerifyIfNegativeInput("Sf_Hyd ", SfHyd);
            VerifyIfNegativeInput("Sf_servo", SfServo);
            VerifyIfNegativeInput("Sf_ss", SfSs);
            // Sf_Pitch matters only when pitch-change cycles are counted, which is the same
            // condition that enables its input field.
            if (Npitch > 0)
            {
                VerifyIfNegativeInput("Sf_Pitch", SfPitch);
            }

            // Sf_HCdyn and w depend on NhcDyn the same way Mt does. They are checked only when
            // NhcDyn is positive, and old entries remain when it is not.
            if (NhcDyn > 0)
            {
                VerifyIfNegativeInput("Sf_HCdyn", SfHCdyn);
            }

            VerifyIfNegativeInput("Ssf", Ssf);
            VerifyIfNegativeInput("μpp", Mupp);

            VerifyIfNegativeInput("Hflange", HFlange.Amount);
            VerifyIfNegativeInput("Z", NumberOfBlades);
            VerifyIfNegativeInput("Dp", PropellerDiameter.Amount);
            VerifyIfNegativeInput("C60", C60.Amount);
            VerifyIfNegativeInput("Dflange", Dfl.Amount);
            VerifyIfNegativeInput("Wblade", Wblade.Amount);
            VerifyIfNegativeInput("Rgrav", Rgrav);
            VerifyIfNegativeInput("ΔRatt", DeltaRatt);
            VerifyIfNegativeInput("CTHmax", CTHmax);
            VerifyIfNegativeInput("CFtmax", CFtmax);

            VerifyIfNegativeInput("H0.7des", Hd70.Amount);
            VerifyIfNegativeInput("Hmcr", Hmcr70.Amount);
            VerifyIfNegativeInput("EAR", EAR);
            VerifyIfNegativeInput("Vs", Vs);

            if (NhcDyn > 0)
            {
                VerifyIfNegativeInput("w", W);
            }

            VerifyIfNegativeInput("rRoot", RelativeRootRadius);

            VerifyIfNegativeInput("Dservo", ServoDiameter.Amount);
            VerifyIfNegativeInput("Drod_fwd", DrodFwd.Amount);
            VerifyIfNegativeInput("Drod_aft", DrodAft.Amount);
            VerifyIfNegativeInput("Pdes", Pdes.Amount);
            VerifyIfNegativeInput("Poper", Poper.Amount);
            VerifyIfNegativeInput("Pnorm", Pnorm.Amount);
            VerifyIfNegativeInput("PIntPress", Pintpress.Amount);
            VerifyIfNegativeInput("DCrDisk", Dcrdisk.Amount);
            VerifyIfNegativeInput("Ts_cyl", TsCyl.Amount);
            VerifyIfNegativeInput("Ts_end", TsEnd.Amount);
            VerifyIfNegativeInput("Hcyl", Hcyl.Amount);
            VerifyIfNegativeInput("Kshape", Kshape);
            VerifyIfNegativeInput("σy_cyl", SigmaYCyl.Amount);
            VerifyIfNegativeInput("Ptest", Ptest.Amount);

            VerifyIfNegativeInput("Dcblt", Dcblt.Amount);
            VerifyIfNegativeInput("Ncblt", Ncblt);
            VerifyIfNegativeInput("Kcblt", Kcblt);
            VerifyIfNegativeInput("σy_cblt", SigmaYCblt.Amount);
            VerifyIfNegativeInput("σ0_cblt", Sigma0Cblt.Amount);

            VerifyIfNegativeInput("Dbb_shank", DbbShank.Amount);
            VerifyIfNegativeInput("Nbb_fwd", NbbFwd);
            VerifyIfNegativeInput("Nbb_aft", NbbAft);
            VerifyIfNegativeInput("PCDbb", PCDbb.Amount);

            VerifyIfNegativeInput("Rtilt", Rtilt.Amount);
            VerifyIfNegativeInput("βmax", BetaMax.Amount);
            VerifyIfNegativeInput("βmean", BetaMean.Amount);
            VerifyIfNegativeInput("Ubb", Ubb.Amount);
            VerifyIfNegativeInput("μbb", Mubb);
            VerifyIfNegativeInput("Kbb", Kbb);

            VerifyIfNegativeInput("Ksup_max", KsupMax);
            VerifyIfNegativeInput("Ksup_mean", KsupMean);
            VerifyIfNegativeInput("Ksup_tilt_Ff", KsupTiltFf);
            VerifyIfNegativeInput("Ksup_tilt_Fb", KsupTiltFb);
            VerifyIfNegativeInput("Ksup_tilt_Fex", KsupTiltFex);
            VerifyIfNegativeInput("σy_bb", SigmaYBb.Amount);
            VerifyIfNegativeInput("σ0_bb", Sigma0Bb.Amount);

            VerifyIfNegativeInput("DShPin", DshPin.Amount);
            VerifyIfNegativeInput("DiShPin", DshPin_i.Amount);
            VerifyIfNegativeInput("NShPin", NshPin);
            VerifyIfNegativeInput("PCDShPin", PCDshPin.Amount);
            VerifyIfNegativeInput("σy_ShPin", SigmaY_ShPin.Amount);

            VerifyIfNegativeInput("Pitchbb", Pitchbb.Amount);

            VerifyIfNegativeInput("Dblc", Dblc.Amount);
            VerifyIfNegativeInput("Diblc", Dblc_i.Amount);
            VerifyIfNegativeInput("Bblc", Bblc.Amount);
            VerifyIfNegativeInput("Chcr", Chcr);
            VerifyIfNegativeInput("Tblc", Tblc.Amount);
            VerifyIfNegativeInput("μblc", Mublc);
            VerifyIfNegativeInput("Rfblc", Rfblc.Amount);
            VerifyIfNegativeInput("Rablc", Rablc);
            VerifyIfNegativeInput("σy_blc", SigmaY_blc.Amount);
            VerifyIfNegativeInput("σu_blc", SigmaU_blc.Amount);

            VerifyIfNegativeInput("Dcrp", Dcrp.Amount);
            VerifyIfNegativeInput("Hcrp", Hcrp.Amount);
            VerifyIfNegativeInput("HcrpRel", HcrpRel);
            VerifyIfNegativeInput("Rcrp", Rcrp.Amount);
            VerifyIfNegativeInput("Racrp", Racrp);
            VerifyIfNegativeInput("Rfcrp", Rfcrp.Amount);
            VerifyIfNegativeInput("βcr", BetaCr);
            VerifyIfNegativeInput("φMCR", PhiMcr.Amount);
            VerifyIfNegativeInput("φss", PhiSs.Amount);
            VerifyIfNegativeInput("φMech", PhiMech.Amount);
            VerifyIfNegativeInput("σy_crp", SigmaYCrp.Amount);
            VerifyIfNegativeInput("σu_crp", SigmaUCrp.Amount);

            VerifyIfNegativeInput("Bgb", Bgb.Amount);
            VerifyIfNegativeInput("Hgb", Hgb.Amount);
            VerifyIfNegativeInput("σy_gb", SigmaYGb.Amount);
            VerifyIfNegativeInput("βgb", Betagb);

            VerifyIfNegativeInput("Trw", Trw.Amount);
            VerifyIfNegativeInput("Hrw", Hrw.Amount);
            VerifyIfNegativeInput("Hrw_rel", Hrwrel);
            VerifyIfNegativeInput("Rfrw", Rfrw.Amount);
            VerifyIfNegativeInput("Rarw", Rarw);
            VerifyIfNegativeInput("βrw", Betarw);
            VerifyIfNegativeInput("σy_rw", SigmaY_rw.Amount);
            VerifyIfNegativeInput("σu_rw", SigmaU_rw.Amount);

            VerifyIfNegativeInput("Lpp_buckl", LppBuckl.Amount);
            VerifyIfNegativeInput("Dpp", Dpp.Amount);
            VerifyIfNegativeInput("Npp_flBolt", NppFlBolt);
            VerifyIfNegativeInput("Dipp", Dipp.Amount);
            VerifyIfNegativeInput("Dpp_min", DppMin.Amount);
            VerifyIfNegativeInput("Dipp_min", DippMin.Amount);
            VerifyIfNegativeInput("Rapp", Rapp);
            VerifyIfNegativeInput("σy_pp", SigmaYPp.Amount);
            VerifyIfNegativeInput("σu_pp", SigmaU_pp.Amount);
            // The symbol contains HTML subscript markup, which becomes part of both the dictionary
            // key and the message text.
            VerifyIfNegativeInput("E<sub>pp</sub>", Epp.Amount);
            VerifyIfNegativeInput("Dnotch_pp", DnotchPp.Amount);
            VerifyIfNegativeInput("Dpps", Dpps.Amount);
            VerifyIfNegativeInput("Dinotch_pp", DinotchPp.Amount);
            VerifyIfNegativeInput("σu_sleeve_notch", SigmaUSleeveNotch.Amount);
            VerifyIfNegativeInput("σy_sleeve_notch", SigmaYSleeveNotch.Amount);

            VerifyIfNegativeInput("Rfpp", Rfpp.Amount);
            VerifyIfNegativeInput("Dweld_pp", DweldPp.Amount);
            VerifyIfNegativeInput("Diweld_pp", DiweldPp.Amount);

            VerifyIfNegativeInput("Dpp_flbolt", Dpp_flbolt.Amount);
            VerifyIfNegativeInput("Kpp_flbolt", KppFlbolt);
            VerifyIfNegativeInput("σy_pp_flbolt", SigmaY_pp_flbolt.Amount);
            VerifyIfNegativeInput("σ0_pp_flbolt", Sigma0PpFlbolt.Amount);

            VerifyIfNegativeInput("Dopp_thr", DoppThr.Amount);
            VerifyIfNegativeInput("Dpp_thr", DppThr.Amount);
            VerifyIfNegativeInput("Dipp_thr", DippThr.Amount);
            VerifyIfNegativeInput("Lpp_thr", LppThr.Amount);
            VerifyIfNegativeInput("σy_sleeve", SigmaYSleeve.Amount);

            VerifyIfNegativeInput("Dcross", Dcross.Amount);
            VerifyIfNegativeInput("Tcross", Tcross.Amount);
            VerifyIfNegativeInput("Dppconn", DppConn.Amount);
            VerifyIfNegativeInput("Dippconn", DiPpconn.Amount);
            VerifyIfNegativeInput("Ecross", Ecross.Amount);
            VerifyIfNegativeInput("νCross", NuCross);
            VerifyIfNegativeInput("νpp", NuPp);
            VerifyIfNegativeInput("δ", Delta.Amount);
            VerifyIfNegativeInput("I", I);
            VerifyIfNegativeInput("C70", C70.Amount);
            VerifyIfNegativeInput("C80", C80.Amount);

            VerifyIfNegativeInput("RSFf", RSFf.Amount);
            VerifyIfNegativeInput("RSFb", RSFb.Amount);

            VerifyIfNegativeInput("β_tilt_Ff", BetaTiltFf.Amount);
            VerifyIfNegativeInput("β_tilt_Fb", BetaTiltFb.Amount);
            VerifyIfNegativeInput("β_tilt_Fex", BetaTiltFex.Amount);

            VerifyIfNegativeInput("Ff", Ff.Amount);
            VerifyIfNegativeInput("Fb", Fb.Amount);
            VerifyIfNegativeInput("Fexf", Fexf.Amount);
            VerifyIfNegativeInput("Fexb", Fexb.Amount);

            VerifyIfNegativeInput("Sf_ice_dyn", SfIceDyn);
            VerifyIfNegativeInput("Sf_ice_max", SfIceMax);
            VerifyIfNegativeInput("Sf_ice_fex", SfIceFex);
            VerifyIfNegativeInput("RSFex", RSFex.Amount);
            VerifyIfNegativeInput("rFf", RFf);
            VerifyIfNegativeInput("rFb", RFb);
            VerifyIfNegativeInput("rFex", RFex);
            VerifyIfNegativeInput("Nice", Nice);
            VerifyIfNegativeInput("Thice", ThIce.Amount);
            VerifyIfNegativeInput("Pice", Pice.Amount);
            VerifyIfNegativeInput("α_Ice_Ff", AlphaIceFf.Amount);
            VerifyIfNegativeInput("α_Ice_Fb", AlphaIceFb.Amount);
            VerifyIfNegativeInput("α_Ice_Fex", AlphaIceFex.Amount);
            VerifyIfNegativeInput("h0", h0.Amount);
        }

        // Based on values and selections perform logical check for minimal bearing geometry values
        private void CollectZeroGeometryErrors()
        {
            // Only dimensions that the strength formulas need as real sizes are listed here. Inner
            // diameters and ratios that may legally be zero are left out.
            VerifyIfZeroGeometryInput("Dp", PropellerDiameter.Amount);
            VerifyIfZeroGeometryInput("Z", NumberOfBlades);
            VerifyIfZeroGeometryInput("C60", C60.Amount);
            VerifyIfZeroGeometryInput("Dflange", Dfl.Amount);
            VerifyIfZeroGeometryInput("Dservo", ServoDiameter.Amount);

            if (Hubpress)
            {
                // The crush disk diameter must be non-zero only when Hubpress is set. When it is
                // off, any stale entry for this field is left in the dictionary as it is and is
                // not removed.
                VerifyIfZeroGeometryInput("DCrDisk", Dcrdisk.Amount);
            }

            VerifyIfZeroGeometryInput("Ts_cyl", TsCyl.Amount);
            VerifyIfZeroGeometryInput("Ts_end", TsEnd.Amount);
            VerifyIfZeroGeometryInput("Hcyl", Hcyl.Amount);
            VerifyIfZeroGeometryInput("Dcblt", Dcblt.Amount);
            VerifyIfZeroGeometryInput("Dbb_shank", DbbShank.Amount);
            VerifyIfZeroGeometryInput("PCDbb", PCDbb.Amount);
            VerifyIfZeroGeometryInput("DShPin", DshPin.Amount);
            VerifyIfZeroGeometryInput("Dblc", Dblc.Amount);
            VerifyIfZeroGeometryInput("Diblc", Dblc_i.Amount);
            VerifyIfZeroGeometryInput("Bblc", Bblc.Amount);
            VerifyIfZeroGeometryInput("Tblc", Tblc.Amount);
            VerifyIfZeroGeometryInput("Rfblc", Rfblc.Amount);
            VerifyIfZeroGeometryInput("Dcrp", Dcrp.Amount);
            VerifyIfZeroGeometryInput("Hcrp", Hcrp.Amount);
            VerifyIfZeroGeometryInput("Rcrp", Rcrp.Amount);
            VerifyIfZeroGeometryInput("Rfcrp", Rfcrp.Amount);
            VerifyIfZeroGeometryInput("Bgb", Bgb.Amount);
            VerifyIfZeroGeometryInput("Hgb", Hgb.Amount);
            VerifyIfZeroGeometryInput("Trw", Trw.Amount);
            VerifyIfZeroGeometryInput("Hrw", Hrw.Amount);
            VerifyIfZeroGeometryInput("Rfrw", Rfrw.Amount);
            VerifyIfZeroGeometryInput("Lpp_buckl", LppBuckl.Amount);
            VerifyIfZeroGeometryInput("Dpp", Dpp.Amount);
            VerifyIfZeroGeometryInput("Dpp_min", DppMin.Amount);
            VerifyIfZeroGeometryInput("Dnotch_pp", DnotchPp.Amount);
            VerifyIfZeroGeometryInput("Dpps", Dpps.Amount);
            VerifyIfZeroGeometryInput("Rfpp", Rfpp.Amount);
            VerifyIfZeroGeometryInput("Dweld_pp", DweldPp.Amount);
            VerifyIfZeroGeometryInput("Dpp_flbolt", Dpp_flbolt.Amount);
            VerifyIfZeroGeometryInput("Dopp_thr", DoppThr.Amount);
            // This reads the backing field _threadDiameter, while the negative check reads DppThr.
            // Both are reported under the same "Dpp_thr" symbol.
            VerifyIfZeroGeometryInput("Dpp_thr", _threadDiameter.Amount);
            VerifyIfZeroGeometryInput("Lpp_thr", LppThr.Amount);
            VerifyIfZeroGeometryInput("Dcross", Dcross.Amount);
            VerifyIfZeroGeometryInput("Tcross", Tcross.Amount);
            VerifyIfZeroGeometryInput("Dppconn", DppConn.Amount);
            VerifyIfZeroGeometryInput("C70", C70.Amount);
            VerifyIfZeroGeometryInput("C80", C80.Amount);
        }

        // Based on input values verify for overridden default values wrt. definition in report
        private void VerifyIfDefaultValue(
            string propertySymbol,
            string propertyUnit,
            double defaultValue,
            double currentValue)
        {
            // Both values are rounded to three decimals before comparing, the same precision the
            // warning text prints with "F3". A user value that differs from the default only past
            // the third decimal is treated as unchanged. For example, 1.2344 against a default of
            // 1.2341 both round to 1.234 and give no warning, while 1.2346 rounds to 1.235 and is
            // reported.
            if (Math.Abs(Math.Round(defaultValue, 3) - Math.Round(currentValue, 3)) < 10E-8)
            {
                if (_overrideDefaultValueCollection.ContainsKey(propertySymbol))
                {
                    _overrideDefaultValueCollection.Remove(propertySymbol);
                }
            }
            else
            {
                if (_overrideDefaultValueCollection.ContainsKey(propertySymbol))
                {
                    // An existing entry is rewritten on every call, so the message always shows
                    // the latest value and not the one from when the override was first found.
                    _overrideDefaultValueCollection[propertySymbol] = propertySymbol +
                                                                      " = " + currentValue.ToString("F3") +
                                                                      propertyUnit +
                                                                      ", Default value = " +
                                                                      defaultValue.ToString("F3") + propertyUnit;
                }
                else
                {
                    _overrideDefaultValueCollection.Add(propertySymbol,
                        propertySymbol + " = " + currentValue.ToString("F3") + propertyUnit +
                        ", Default value = " + defaultValue.ToString("F3") + propertyUnit);
                }
            }
        }

        /// <summary>
        /// Text variant for selections rather than numbers. It keeps the same dictionary rule: an
        /// entry exists only while the current value differs from the default.
        /// </summary>
        private void VerifyIfDefaultValue(
            string propertySymbol,
            string defaultValue,
            string currentValue)
        {
            // Plain string equality is case sensitive and ordinal, so a selection that differs
            // only in letter case counts as an override.
            if (defaultValue != currentValue)
            {
                if (_overrideDefaultValueCollection.ContainsKey(propertySymbol))
                {
                    _overrideDefaultValueCollection[propertySymbol] = propertySymbol +
                                                                      " = " + currentValue + ", Default value = " +
                                                                      defaultValue;
                }
                else
                {
                    _overrideDefaultValueCollection.Add(propertySymbol,
                        propertySymbol + " = " + currentValue + ", Default value = " + defaultValue);
                }
            }
            else
            {
                if (_overrideDefaultValueCollection.ContainsKey(propertySymbol))
                {
                    _overrideDefaultValueCollection.Remove(propertySymbol);
                }
            }
        }

        // Provide dictionary to break cue UI through UserInterface - Utility Function
        public IDictionary<string, string> GetOverrideDefaultValueWarning()
        {
            // Returns the live dictionary rather than a copy, so callers see later updates and
            // could change its contents.
            return _overrideDefaultValueCollection;
        }

        // Based on input values verify for negative values and perform adjustments to dictionary
        private void VerifyIfNegativeInput(
            string propertySymbol,
            double value)
        {
            // Zero counts as valid here. Zero values are caught separately by the zero-geometry
            // check for the fields that must not be zero.
            if (value >= 0d)
            {
                if (_negativeInputErrorCollection.ContainsKey(propertySymbol))
                {
                    _negativeInputErrorCollection.Remove(propertySymbol);
                }
            }
            else
            {
                // The entry is added once and never rewritten. Its message depends only on the
                // symbol, so a second negative value for the same field changes nothing.
                if (!_negativeInputErrorCollection.ContainsKey(propertySymbol))
                {
                    _negativeInputErrorCollection.Add(propertySymbol,
                        propertySymbol + " < 0");
                }
            }
        }

        // Provide dictionary to break cue UI through UserInterface - Utility Function
        public IDictionary<string, string> GetNegativeInputError()
        {
            // Returns the live dictionary, not a snapshot.
            return _negativeInputErrorCollection;
        }

        // Based on input values verify for zero geometry minimum values and perform adjustments to dictionary
        private void VerifyIfZeroGeometryInput(
            string propertySymbol,
            double value)
        {
            // Anything within 1e-5 of zero counts as zero (10E-6 is 1e-5, not 1e-6). A geometry
            // input of 0.000005 is reported as zero, and 0.00002 passes. Negative values farther
            // from zero than that pass this check and are left to the negative-input check.
            if (Math.Abs(value - 0d) > 10E-6)
            {
                if (_zeroGeometryInputErrorCollection.ContainsKey(propertySymbol))
                {
                    _zeroGeometryInputErrorCollection.Remove(propertySymbol);
                }
            }
            else
            {
                if (!_zeroGeometryInputErrorCollection.ContainsKey(propertySymbol))
                {
                    _zeroGeometryInputErrorCollection.Add(propertySymbol,
                        propertySymbol + " = 0");
                }
            }
        }

        // Provide dictionary to break cue UI through UserInterface - Utility Function
        public IDictionary<string, string> GetZeroGeometryInputError()
        {
            // Returns the live dictionary, not a snapshot.
            return _zeroGeometryInputErrorCollection;

        }

        #region Enable cue properties

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected
        /// </summary>
        public bool EnableOptInputGeneral => !UseDefaultValueGeneral;

        /// <summary>
        /// Gets a value indicating whether to enable input if nhcdyn is not 0
        /// </summary>
        public bool EnableNhcDynRelevantStan => !(Math.Abs(NhcDyn) < EPSILON);

        /// <summary>
        /// Gets a value indicating whether to enable input if nhcdyn is not 0 for optional general
        /// </summary>
        public bool EnableNhcDynRelevantOpt => EnableOptInputGeneral && EnableNhcDynRelevantStan;

        /// <summary>
        /// Gets a value indicating whether to enable input if npitch is not 0
        /// </summary>
        public bool EnableNpitchRelevantOpt => EnableOptInputGeneral && !(Math.Abs(Npitch) < EPSILON);

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected for propeller and blade
        /// </summary>
        public bool EnableOptInputPropBlade => !UseDefaultValuePropBlade;

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected for blade bolt
        /// </summary>
        public bool EnableOptInputBladeBolt => !UseDefaultValueBladeBolt;

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected for bolt support factor in case of "Product analysis with dynamic blade loads"
        /// </summary>
        public bool EnableBoltSupportFactor => !UseDefaultBoltSupportFactor;

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected for crankpin static
        /// </summary>
        public bool EnableOptInputCrankPinStatic => !UseDefaultValueCrankPin;

        /// <summary>
        /// Gets a value indicating whether to enable input if use stress from FEM for dynamic loads selected for crankpin
        /// </summary>
        public bool EnalbeStressFemDynCrp => UseStressFromFemForDynamicBladeLoadsCrp;

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected for retaining wall static
        /// </summary>
        public bool EnableOptInputRetainingWallStatic => !UseDefaultValueRetainingWall;

        /// <summary>
        /// Gets a value indicating whether to enable input if use default values is not selected for push pull rod static
        /// </summary>
        public bool EnableOptInputPushPullRodStatic => !UseDefaultValuePushPullRod;

        /// <summary>
        /// Gets a value indicating whether to enable tab page in case of optional input if selected mechanisms include push-pull rod features
        /// </summary>
        public bool EnableOptInputTabPagePushPullRod => IsPushPullRodRelevant;

        /// <summary>
        /// Gets a value indicating whether to enable tab page in case of standard input if selected mechanisms include push-pull rod features
        /// </summary>
        public bool EnableStanInputTabPagePushPullRod => IsPushPullRodRelevant;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiF1 if use default values is not selected
        /// </summary>
        public bool EnablePsiF1 => !UseDefaultValueBoltLocation;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiF2 if use default values is not selected
        /// </summary>
        public bool EnablePsiF2 => !UseDefaultValueBoltLocation;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiF3 if Nbb_fwd is greater than 2 and use default values is not selected
        /// </summary>
        public bool EnablePsiF3 => !UseDefaultValueBoltLocation && NbbFwd > 2;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiF4 if Nbb_fwd is greater than 3 and use default values is not selected
        /// </summary>
        public bool EnablePsiF4 => !UseDefaultValueBoltLocation && NbbFwd > 3;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiF5 if Nbb_fwd is greater than 4 and use default values is not selected
        /// </summary>
        public bool EnablePsiF5 => !UseDefaultValueBoltLocation && NbbFwd > 4;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiA1 if use default values is not selected
        /// </summary>
        public bool EnablePsiA1 => !UseDefaultValueBoltLocation;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiA2 if use default values is not selected
        /// </summary>
        public bool EnablePsiA2 => !UseDefaultValueBoltLocation;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiA3 if Nbb_aft is greater than 2 and use default values is not selected
        /// </summary>
        public bool EnablePsiA3 => !UseDefaultValueBoltLocation && NbbAft > 2;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiA4 if Nbb_aft is greater than 3 and use default values is not selected
        /// </summary>
        public bool EnablePsiA4 => !UseDefaultValueBoltLocation && NbbAft > 3;

        /// <summary>
        /// Gets a value indicating whether to enable input for PsiA5 if Nbb_aft is greater than 4 and use default values is not selected
        /// </summary>
        public bool EnablePsiA5 => !UseDefaultValueBoltLocation && NbbAft > 4;
        /// <summary>
        /// Gets a value indicating whether to enable input if use stress from FEM for pitch adjustments selected for crankpin
        /// </summary>
        public bool EnalbeStressFemPitchCrp => UseStressFromFemForPitchAdjustmentsCrp;

        /// <summary>
        /// Gets a value indicating whether to enable input if use stress from FEM for start-stop selected for crankpin
        /// </summary>
        public bool EnalbeStressFemSsCrp => UseStressFromFemForStartStopCrp;

        /// <summary>
        /// Gets a value indicating whether to enable input if use stress from FEM for ice class load selected for crankpin
        /// </summary>
        public bool EnalbeStressFemIceCrp => UseStressFromFemForIceClassLoadCrp;

        /// <summary>
        /// Gets a value indicating whether to enable input if use stress from FEM for static strength check selected for crankpin
        /// </summary>
        public bool EnalbeStressForStaticStrengthCrp => UseStressFromFemForStaticStrengthCrp;

        #endregion

        #region Show cue properties

        /// <summary>
        /// Gets a value indicating whether an ice class is selected
        /// </summary>
        public bool IceClassSelected => _iceClass != IceClassEnum.NoIceClass && _iceClass != IceClassEnum.IceC;

        /// <summary>
        /// Toggle to show StrengthClass cue if selections are appropriate
        /// </summary>
        public bool ShowScCbCircleColor => !(SystemType == SystemTypeEnum.ExternalServoType);

        /// <summary>
        /// Toggle to show ice class cue if selections are appropriate
        /// </summary>
        public bool ShowIceClassCircleColor => IceClass != IceClassEnum.NoIceClass && IceClass != IceClassEnum.IceC;

        /// <summary>
        /// Toggle to show ship push pull rod type / location cue if selections are appropriate
        /// </summary>
        public bool ShowPushPullRodCircleColor => IsPushPullRodRelevant;

        /// <summary>
        /// Toggle Kshape Formula cue on UI Display
        /// </summary>
        public bool ShowKshapeFormula => _currentTag == "Kshape";

        /// <summary>
        /// Toggle PhiMcr Modifier Cue on UI Display
        /// </summary>
        public bool ShowPhiMcrFormula => _currentTag == "PhiMcr";

        /// <summary>
        /// Toggle Modifier cue on UI Display for max. ice load
        /// </summary>
        public bool ShowPhiIceMaxFormula => _currentTag == "PhiIceMax";

        /// <summary>
        /// Toggle Modifier cue on UI Display for dynamic ice load
        /// </summary>
        public bool ShowPhiIceDynFormula => _currentTag == "PhiIceDyn";

        /// <summary>
        /// Toggle RSFex cue on UI Display
        /// </summary>
        public bool ShowRsFexFormula => _currentTag == "RSFexFacade";

        /// <summary>
        /// Toggle Descriptive Cue for DrodFwd
        /// </summary>
        public bool ShowDrodFwdDescription => _currentTag == "DrodFwd";

        /// <summary>
        /// Toggle Descriptive Cue for DrodAft
        /// </summary>
        public bool ShowDrodAftDescription => _currentTag == "DrodAft";

        /// <summary>
        /// Toggle Descriptive Cue for LocBlc
        /// </summary>
        public bool ShowLocBlcNotchDescription => _currentTag == "LocBlcNotch";

        /// <summary>
        /// Toggle Descriptive Cue for crankpin radius
        /// </summary>
        public bool ShowCrankPinRadiusDescription => _currentTag == "Rcrp";

        #endregion
    }
}
