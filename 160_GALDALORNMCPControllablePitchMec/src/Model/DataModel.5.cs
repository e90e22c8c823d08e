/*
 * Each private property here reports whether one design input of the controllable pitch mechanism
 * lies outside its accepted band, returning true when it does. The getters store nothing and
 * recompute from the current property and field values on every read, so the answer always
 * reflects the latest inputs. Many bands are not fixed: they scale with the propeller diameter in
 * meters, the engine power, the servo diameter, the design pressure or another input, so a change
 * to one of those can move other checks into or out of range. Values are first converted to a
 * fixed unit, such as millimeters, bar or N/mm², before being compared with plain numbers.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;


namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class DataModel : DataModelBase
    {
        #region CheckOutOfRange
         /// <summary>
         /// Engine power must lie between 50·D² and 1500·D² kW, with D the propeller diameter in
         /// meters. For D = 4 m the band is 800 to 24000 kW. The comparisons are strict, so a value
         /// exactly on a bound counts as in range.
         /// </summary>
         private bool OutOfRangeEnginePower
        {
            get
            {
                bool result = false;

                // Multiplying the bare number by RateOfEnergy.kW turns it into a power quantity,
                // so EnginePower is compared unit-aware in whatever unit it is held.
                if (EnginePower < 50 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 2) * RateOfEnergy.kW ||
                    EnginePower > 1500 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 2) * RateOfEnergy.kW)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The speed in rpm must lie between 200/D and 1200/D, with D in meters. For D = 4 m that
         /// is 50 to 300 rpm. A larger propeller therefore narrows the band and lowers it. With D =
         /// 0 the double division gives +Infinity for the lower bound, so every finite speed is
         /// reported out of range.
         /// </summary>
         private bool OutOfRangePropellerSpeed
        {
            get
            {
                bool result = false;

                // The lower bound reads the PropellerDiameter property and the upper bound reads
                // the _propellerDiameter field, so this check depends on both holding the same
                // diameter.
                if (PropellerSpeed.ConvertTo(RotationalSpeed.rpm) < 200 / PropellerDiameter.ConvertTo(Length.Meter) ||
                    PropellerSpeed.ConvertTo(RotationalSpeed.rpm) > 1200 / _propellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The force in kilonewtons must lie between 1% and 35% of the engine power in kW, taken
         /// as plain numbers. For 10000 kW the band is 100 to 3500 kN.
         /// </summary>
         private bool OutOfRangeTho
        {
            get
            {
                bool result = false;

                if (Tho.ConvertTo(Force.Kilonewton) < 0.01 * EnginePower.ConvertTo(RateOfEnergy.kW) ||
                    Tho.ConvertTo(Force.Kilonewton) > 0.35 * _enginePower.ConvertTo(RateOfEnergy.kW))

                    result = true;

                return result;
            }
        }


         /// <summary>
         /// C60 in meters must lie between 0.6·D/Z and 2.2·D/Z, with Z the number of blades. For D
         /// = 4 m and Z = 4 the band is 0.6 to 2.2 m. More blades shrink the band.
         /// </summary>
         private bool OutOfRangeC60
        {
            get
            {
                bool result = false;

                if (C60.ConvertTo(Length.Meter) < 0.6 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades ||
                    C60.ConvertTo(Length.Meter) > 2.2 * PropellerDiameter.ConvertTo(Length.Meter) / NumberOfBlades)
                    result = true;

                return result;
            }
        }

        /// <summary>
        /// Units are mixed on purpose: Dfl in millimeters is compared with 100·D and 350·D, where D
        /// is in meters. For D = 4 m that gives 400 to 1400 mm.
        /// </summary>
        private bool OutOfRangeDfl
        {
            get
            {
                bool result = false;

                if (Dfl.ConvertTo(Length.Millimeter) < 100 * PropellerDiameter.ConvertTo(Length.Meter) ||
                    (Dfl.ConvertTo(Length.Millimeter) > 350 * PropellerDiameter.ConvertTo(Length.Meter)))
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The blade mass in kilograms must lie between 30·D³/Z and 150·D³/Z. For D = 4 m and Z =
         /// 4 that is 480 to 2400 kg. The cube makes this band grow fast with diameter.
         /// </summary>
         private bool OutOfRangeWblade
        {
            get
            {
                bool result = false;

                if (Wblade.ConvertTo(Mass.Kilogram) < 30 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 3) / NumberOfBlades ||
                    (Wblade.ConvertTo(Mass.Kilogram) > 150 * Math.Pow(PropellerDiameter.ConvertTo(Length.Meter), 3) / NumberOfBlades))
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The accepted band is 0.5 to 1 inclusive.
         /// </summary>
         private bool OutOfRangeMt
        {
            get
            {
                bool result = false;

                // When EnableNhcDynRelevantStan is false, the check reports out of range whatever
                // Mt holds. The band test below runs only when the flag is set.
                if (!EnableNhcDynRelevantStan)
                    return true;

                if (Mt < 0.5 || Mt > 1)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The blade count must be 2 to 6 inclusive. Several other checks divide by this count.
         /// </summary>
         private bool OutOfRangeNumberOfBlades
        {
            get
            {
                bool result = false;

                if (NumberOfBlades < 2 || NumberOfBlades > 6)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// Only a negative diameter is rejected, so zero passes here. The check reads the raw
         /// Amount in whatever unit the quantity holds.
         /// </summary>
         private bool OutOfRangePropellerDiameter
        {
            get
            {
                bool result = false;

                if (PropellerDiameter.Amount < 0)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The check needs 0 &lt; HFlange &lt; PropellerDiameter. It compares raw Amount values
         /// without converting them, so it is only meaningful while both quantities hold their
         /// amounts in the same unit.
         /// </summary>
         private bool OutOfRangeHFlange
        {
            get
            {
                bool result = false;

                if (HFlange.Amount <= 0 || HFlange.Amount >= PropellerDiameter.Amount)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// Only a negative Hd70 amount is rejected. There is no upper bound.
         /// </summary>
         private bool OutOfRangeHzeroPointSevenDes
        {
            get
            {
                bool result = false;

                if (Hd70.Amount < 0)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// Only a negative Hmcr70 amount is rejected. There is no upper bound.
         /// </summary>
         private bool OutOfRangeHmcr
        {
            get
            {
                bool result = false;

                if (Hmcr70.Amount < 0)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The expanded area ratio must be 0.35 to 0.8 inclusive.
         /// </summary>
         private bool OutOfRangeEAR
        {
            get
            {
                bool result = false;

                if (EAR < 0.35 || EAR > 0.8)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// Vs is a plain number and must be 0 to 50 inclusive.
         /// </summary>
         private bool OutOfRangeVs
        {
            get
            {
                bool result = false;

                if (Vs < 0.00 || Vs > 50)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// As for Mt, a cleared EnableNhcDynRelevantStan flag forces an out-of-range result.
         /// Otherwise W must be 0 to 0.6.
         /// </summary>
         private bool OutOfRangeW
        {
            get
            {
                bool result = false;

                if (!EnableNhcDynRelevantStan)
                    return true;

                if (W < 0 || W > 0.6)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The relative root radius is a fraction and must lie from 0 to 1.
         /// </summary>
         private bool OutOfRangerRoot
        {
            get
            {
                bool result = false;

                if (RelativeRootRadius < 0 || RelativeRootRadius > 1)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The servo diameter in millimeters must lie between 100·D and 400·D, with D in meters.
         /// For D = 4 m that is 400 to 1600 mm. Several later checks scale with this servo
         /// diameter.
         /// </summary>
         private bool OutOfRangeServoDiameter
        {
            get
            {
                bool result = false;

                if (ServoDiameter.ConvertTo(Length.Millimeter) < 100 * PropellerDiameter.ConvertTo(Length.Meter) || ServoDiameter.ConvertTo(Length.Millimeter) > 400 * _propellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// Dcrdisk in millimeters must lie between 50·D and 500·D. For D = 4 m that is 200 to 2000
         /// mm.
         /// </summary>
         private bool OutOfRangeDcrdisk
        {
            get
            {
                bool result = false;

                if (Dcrdisk.ConvertTo(Length.Millimeter) < 50 * PropellerDiameter.ConvertTo(Length.Meter) || Dcrdisk.ConvertTo(Length.Millimeter) > 500 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;
                return result;
            }
        }


         /// <summary>
         /// The upper limit compares quantities through the type's own operators, so 0.7 ×
         /// ServoDiameter is used as a quantity. For a 500 mm servo the limit is 350 mm.
         /// </summary>
         private bool OutOfRangeDrodFwd
        {
            get
            {
                bool result = false;

                if (DrodFwd.Amount < 0 || DrodFwd > 0.7 * ServoDiameter)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// Unlike the forward rod, this check compares raw Amount values, so DrodAft and
         /// ServoDiameter must hold their amounts in the same unit.
         /// </summary>
         private bool OutOfRangeDrodAft
        {
            get
            {
                bool result = false;

                if (DrodAft.Amount < 0 || DrodAft.Amount > 0.7 * ServoDiameter.Amount)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The design pressure must be 10 to 200 bar. The test pressure check scales from this
         /// value.
         /// </summary>
         private bool OutOfRangePdes
        {
            get
            {
                bool result = false;

                if (Pdes.ConvertTo(Pressure.Bar) < 10 || Pdes.ConvertTo(Pressure.Bar) > 200)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// The operating pressure must be 8 to 200 bar.
         /// </summary>
         private bool OutOfRangePoper
        {
            get
            {
                bool result = false;

                if (Poper.ConvertTo(Pressure.Bar) < 8 || Poper.ConvertTo(Pressure.Bar) > 200)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Pnorm must be 5 to 200 bar.
         /// </summary>
         private bool OutOfRangePnorm
        {
            get
            {
                bool result = false;

                if (Pnorm.ConvertTo(Pressure.Bar) < 5 || Pnorm.ConvertTo(Pressure.Bar) > 200)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Pintpress must be 0 to 50 bar.
         /// </summary>
         private bool OutOfRangePintpress
        {
            get
            {
                bool result = false;

                if (Pintpress.ConvertTo(Pressure.Bar) < 0 || Pintpress.ConvertTo(Pressure.Bar) > 50)
                    result = true;

                return result;
            }
        }


         /// <summary>
         /// The wall thickness must lie between 2% and 25% of the servo diameter, both in
         /// millimeters. For a 500 mm servo that is 10 to 125 mm.
         /// </summary>
         private bool OutOfRangeTsCyl
        {
            get
            {
                bool result = false;

                if (TsCyl.ConvertTo(Length.Millimeter) < 0.02 * ServoDiameter.ConvertTo(Length.Millimeter) || TsCyl.ConvertTo(Length.Millimeter) > 0.25 * ServoDiameter.ConvertTo(Length.Millimeter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// The same 2% to 25% band of the servo diameter applies to the end thickness.
         /// </summary>
         private bool OutOfRangeTsEnd
        {
            get
            {
                bool result = false;

                if (TsEnd.ConvertTo(Length.Millimeter) < 0.02 * ServoDiameter.ConvertTo(Length.Millimeter) || TsEnd.ConvertTo(Length.Millimeter) > 0.25 * ServoDiameter.ConvertTo(Length.Millimeter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Hcyl must lie between 5% and 50% of the servo diameter. For a 500 mm servo that is 25
         /// to 250 mm.
         /// </summary>
         private bool OutOfRangeHcyl
        {
            get
            {
                bool result = false;

                if (Hcyl.ConvertTo(Length.Millimeter) < 0.05 * ServoDiameter.ConvertTo(Length.Millimeter) || Hcyl.ConvertTo(Length.Millimeter) > 0.5 * ServoDiameter.ConvertTo(Length.Millimeter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// The test pressure must be 1.5 to 3 times the design pressure. With Pdes at 100 bar the
         /// band is 150 to 300 bar, so changing Pdes can flip this check.
         /// </summary>
         private bool OutOfRangePtest
        {
            get
            {
                bool result = false;

                if (Ptest.ConvertTo(Pressure.Bar) < 1.5 * Pdes.ConvertTo(Pressure.Bar) || Ptest.ConvertTo(Pressure.Bar) > 3 * Pdes.ConvertTo(Pressure.Bar))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Sigma0Cblt must lie between 30% and 70% of SigmaYCblt. With a yield of 600 N/mm² the
         /// band is 180 to 420 N/mm².
         /// </summary>
         private bool OutOfRangeSigma0Cblt
        {
            get
            {
                bool result = false;

                if (Sigma0Cblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 0.3 * SigmaYCblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) || Sigma0Cblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 0.7 * SigmaYCblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// SigmaYCyl must be 200 to 1000 N/mm².
         /// </summary>
         private bool OutOfRangeSigmaYCyl
        {
            get
            {
                bool result = false;

                if (SigmaYCyl.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaYCyl.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1000)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// SigmaYCblt must be 250 to 1100 N/mm². The Sigma0Cblt band is derived from this value.
         /// </summary>
         private bool OutOfRangeSigmaYCblt
        {
            get
            {
                bool result = false;

                if (SigmaYCblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 250 || SigmaYCblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1100)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Kshape must be 1 to 10 inclusive.
         /// </summary>
         private bool OutOfRangeKshape
        {
            get
            {
                bool result = false;

                if (Kshape < 1 || Kshape > 10)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Unlike most diameters here, Dcblt uses a fixed band of 6 to 125 mm that does not scale
         /// with the propeller.
         /// </summary>
         private bool OutOfRangeDcblt
        {
            get
            {
                bool result = false;

                if (Dcblt.ConvertTo(Length.Millimeter) < 6 || Dcblt.ConvertTo(Length.Millimeter) > 125)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Ncblt must be 6 to 50 inclusive.
         /// </summary>
         private bool OutOfRangeNcblt
        {
            get
            {
                bool result = false;

                if (Ncblt < 6 || Ncblt > 50)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Kcblt must be 0.1 to 0.5 inclusive.
         /// </summary>
         private bool OutOfRangeKcblt
        {
            get
            {
                bool result = false;

                if (Kcblt < 0.1 || Kcblt > 0.5)
                    result = true;

                return result;
            }
        }

         /// <summary>
         /// PCDbb in millimeters must lie between 50·D and 300·D. For D = 4 m that is 200 to 1200
         /// mm. The Rtilt check uses this value as its ceiling.
         /// </summary>
         private bool OutOfRangePCDbb
        {
            get
            {
                bool result = false;

                if (PCDbb.ConvertTo(Length.Millimeter) < 50 * PropellerDiameter.ConvertTo(Length.Meter) || PCDbb.ConvertTo(Length.Millimeter) > 300 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Rtilt must be non-negative and no larger than PCDbb, both in millimeters.
         /// </summary>
         private bool OutOfRangeRtilt
        {
            get
            {
                bool result = false;

                if (Rtilt.ConvertTo(Length.Millimeter) < 0 || Rtilt.ConvertTo(Length.Millimeter) > PCDbb.ConvertTo(Length.Millimeter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// DshPin in millimeters must lie between 5·D and 50·D. For D = 4 m that is 20 to 200 mm.
         /// The DshPin_i check uses this value as its ceiling.
         /// </summary>
         private bool OutOfRangeDshPin
        {
            get
            {
                bool result = false;

                if (DshPin.ConvertTo(Length.Millimeter) < 5 * PropellerDiameter.ConvertTo(Length.Meter) || DshPin.ConvertTo(Length.Millimeter) > 50 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// PCDshPin in millimeters uses the same 50·D to 300·D band as PCDbb.
         /// </summary>
         private bool OutOfRangePCDShPin
        {
            get
            {
                bool result = false;

                if (PCDshPin.ConvertTo(Length.Millimeter) < 50 * PropellerDiameter.ConvertTo(Length.Meter) || PCDshPin.ConvertTo(Length.Millimeter) > 300 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Ubb must be 20 to 100 N/mm².
         /// </summary>
         private bool OutOfRangeUbb
        {
            get
            {
                bool result = false;

                if (Ubb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 20 || Ubb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 100)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// SigmaYBb must be 250 to 1100 N/mm².
         /// </summary>
         private bool OutOfRangeSigmaYBb
        {
            get
            {
                bool result = false;

                if (SigmaYBb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 250 || SigmaYBb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1100)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// SigmaY_ShPin must be 200 to 1200 N/mm².
         /// </summary>
         private bool OutOfRangeSigmaYShPin
        {
            get
            {
                bool result = false;

                if (SigmaY_ShPin.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaY_ShPin.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// The 30% to 70% band is taken from the _yieldStrBladeBolt field as plain numbers. With
         /// 800 the band is 240 to 560.
         /// </summary>
         private bool OutOfRangeSigma0Bb
        {
            get
            {
                bool result = false;

                if (Sigma0Bb < 0.3 * _yieldStrBladeBolt || Sigma0Bb > 0.7 * _yieldStrBladeBolt)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// DshPin_i must be non-negative and not exceed DshPin. The upper comparison is made
         /// through the quantity type's own operator.
         /// </summary>
         private bool OutOfRangeDshPinI
        {
            get
            {
                bool result = false;

                if (DshPin_i.Amount < 0 || DshPin_i > DshPin)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// NshPin may range from 0 up to NbbAft + NbbFwd. With each of those limited to 2 to 5,
         /// the ceiling lies between 4 and 10.
         /// </summary>
         private bool OutOfRangeNshPin
        {
            get
            {
                bool result = false;

                if (NshPin < 0 || NshPin > NbbAft + NbbFwd)
                    result = true;

                return result;
            }
        }

         /// <summary>
         /// DbbShank uses a fixed band of 6 to 125 mm, the same as Dcblt.
         /// </summary>
         private bool OutOfRangeDbbShank
        {
            get
            {
                bool result = false;

                if (DbbShank.ConvertTo(Length.Millimeter) < 6 || DbbShank.ConvertTo(Length.Millimeter) > 125)
                    result = true;

                return result;
            }
        }

         /// <summary>
         /// NbbFwd must be 2 to 5 inclusive. It also feeds the NshPin ceiling.
         /// </summary>
         private bool OutOfRangeNbbFwd
        {
            get
            {
                bool result = false;

                if (NbbFwd < 2 || NbbFwd > 5)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// NbbAft must be 2 to 5 inclusive. It also feeds the NshPin ceiling.
         /// </summary>
         private bool OutOfRangeNbbAft
        {
            get
            {
                bool result = false;

                if (NbbAft < 2 || NbbAft > 5)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Mubb must be 0.05 to 2 inclusive.
         /// </summary>
         private bool OutOfRangeMubb
        {
            get
            {
                bool result = false;

                if (Mubb < 0.05 || Mubb > 2)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Pitchbb must be 0 to 10 mm.
         /// </summary>
         private bool OutOfRangePitchbb
        {
            get
            {
                bool result = false;

                if (Pitchbb.ConvertTo(Length.Millimeter) < 0 || Pitchbb.ConvertTo(Length.Millimeter) > 10)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Dblc in millimeters must lie between 50·D and 500·D. For D = 4 m that is 200 to 2000
         /// mm.
         /// </summary>
         private bool OutOfRangeDblc
        {
            get
            {
                bool result = false;

                if (Dblc.ConvertTo(Length.Millimeter) < 50 * PropellerDiameter.ConvertTo(Length.Meter) || Dblc.ConvertTo(Length.Millimeter) > 500 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// The lower bound scales with the propeller diameter in millimeters, but the upper bound
         /// compares raw Amount values against Dblc. So Dblc_i must not exceed Dblc as long as both
         /// quantities hold amounts in the same unit.
         /// </summary>
         private bool OutOfRangeDblcI
        {
            get
            {
                bool result = false;

                if (Dblc_i.ConvertTo(Length.Millimeter) < 50 * PropellerDiameter.ConvertTo(Length.Meter) || Dblc_i.Amount > Dblc.Amount)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Bblc in millimeters must lie between 5·D and 75·D. For D = 4 m that is 20 to 300 mm.
         /// </summary>
         private bool OutOfRangeBblc
        {
            get
            {
                bool result = false;

                if (Bblc.ConvertTo(Length.Millimeter) < 5 * PropellerDiameter.ConvertTo(Length.Meter) || Bblc.ConvertTo(Length.Millimeter) > 75 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Tblc in millimeters must lie between 2.5·D and 50·D. For D = 4 m that is 10 to 200 mm.
         /// The Rfblc check scales from this value.
         /// </summary>
         private bool OutOfRangeTblc
        {
            get
            {
                bool result = false;

                if (Tblc.ConvertTo(Length.Millimeter) < 2.5 * PropellerDiameter.ConvertTo(Length.Meter) || Tblc.ConvertTo(Length.Millimeter) > 50 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }

         /// <summary>
         /// Rfblc must lie between 0.5% and 25% of Tblc. With Tblc at 40 mm the band is 0.2 to 10
         /// mm.
         /// </summary>
         private bool OutOfRangeRfblc
        {
            get
            {
                bool result = false;

                if (Rfblc.ConvertTo(Length.Millimeter) < 0.005 * Tblc.ConvertTo(Length.Millimeter) || Rfblc.ConvertTo(Length.Millimeter) > 0.25 * Tblc.ConvertTo(Length.Millimeter))
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// SigmaY_blc must be 200 to 1200 N/mm².
         /// </summary>
         private bool OutOfRangeSigmaYblc
        {
            get
            {
                bool result = false;

                if (SigmaY_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 200 || SigmaY_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1200)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// SigmaU_blc must be 300 to 1400 N/mm². It is checked on its own, not against SigmaY_blc.
         /// </summary>
         private bool OutOfRangeSigmaUblc
        {
            get
            {
                bool result = false;

                if (SigmaU_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) < 300 || SigmaU_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > 1400)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Rablc must be 1.6 to 20 inclusive.
         /// </summary>
         private bool OutOfRangeRablc
        {
            get
            {
                bool result = false;

                if (Rablc < 1.6 || Rablc > 20)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// AlphaBlc must be 1 to 7 inclusive.
         /// </summary>
         private bool OutOfRangeAlphaBlc
        {
            get
            {
                bool result = false;

                if (AlphaBlc < 1 || AlphaBlc > 7)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Chcr is a fraction from 0 to 1.
         /// </summary>
         private bool OutOfRangeChcr
        {
            get
            {
                bool result = false;

                if (Chcr < 0 || Chcr > 1)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Mublc must be 0.02 to 0.2 inclusive.
         /// </summary>
         private bool OutOfRangeMuBlc
        {
            get
            {
                bool result = false;

                if (Mublc < 0.02 || Mublc > 0.2)
                    result = true;

                return result;
            }
        }
         /// <summary>
         /// Dcrp in millimeters must lie between 5·D and 75·D. The Hcrp check scales from this
         /// value.
         /// </summary>
         private bool OutOfRangeDcrp
        {
            get
            {
                bool result = false;

                if (Dcrp.ConvertTo(Length.Millimeter) < 5 * PropellerDiameter.ConvertTo(Length.Meter) || Dcrp.ConvertTo(Length.Millimeter) > 75 * PropellerDiameter.ConvertTo(Length.Meter))
                    result = true;

                return result;
            }
        }

         /// <summary>
         /// Hcrp must lie between 0.3 and 2 times Dcrp. With Dcrp at 60 mm that is 18 to 120 mm.
         /// </summary>
         private bool OutOfRangeHcrp
        {
            get
            {
                bool result = false;

                if (Hcrp.ConvertTo(Length.Millimeter) < 0.3 * Dcrp.ConvertTo(Length.Millimeter) || Hcrp.ConvertTo(Length.Millimeter) > 2 * Dcrp.ConvertTo(Length.Millimeter))
                    result = true;

                return result;
            }
        }
         #endregion
    }
}
