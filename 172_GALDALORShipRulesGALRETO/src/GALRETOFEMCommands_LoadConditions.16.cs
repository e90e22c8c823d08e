/*
 * Computes the vertical shear force corrections at the aft and forward transverse bulkheads of a
 * load condition's mid hold, and stores them on the load condition. The public single-argument
 * overload calls the debug overload, which classifies the hold and gathers geometry and mass for
 * the mid hold and one neighbour per bulkhead through GetShearForceCorrectionDataBulkCarrier. Each
 * hold's values go through GetShearForceCorrection into the shared deltaQ_mdf_OK rule object. Per
 * bulkhead, the smaller magnitude of the two hold results is kept.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Writes each input onto the shared rule object and reads back deltaQ_mdf. Because access
        /// is dynamic, a misnamed member or a non-double result fails only at run time and lands in
        /// the catch.
        /// </summary>
        private double GetShearForceCorrection(double b0, double l0, double BH, double lH, double M, double rho, double Tlc, double xAftBhd, double xFwdBhd, double x, bool aftmostCH, bool foremostCH)
        {
            try
            {
                dynamic rules = RuleClient.Rules;
                dynamic rule = rules.deltaQ_mdf_OK;

                rule.b_0 = b0;
                rule.l_0 = l0;
                rule.B_H = BH;
                rule.l_H = lH;
                rule.M = M;
                rule.rho = rho;
                rule.T_LC_mh = Tlc;
                rule.xAftBhd = xAftBhd;
                rule.xFwdBhd = xFwdBhd;
                rule.x = x;
                rule.aftmostCH = aftmostCH;
                rule.foremostCH = foremostCH;

                return (double)rule.deltaQ_mdf;
            }
            catch (Exception ex)
            {
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetShearForceCorrection", 1);
                LogFileText("ERROR", "Error in rule deltaQ_mdf_OK: " + ex.Message, "", 2);
                // A failed rule call yields 0, so the caller's Min(Abs) makes that bulkhead's
                // correction 0 as well.
                return 0.0;
            }
        }

        /// <summary>
        /// Both outputs start at 0 and stay 0 on a null load condition, when the correction does
        /// not apply, or when no bulkhead positions are found.
        /// </summary>
        public void CalculateShearForceCorrectionAtBulkheadPositions(bool debug, CLoadCondition lc, out double dQswa, out double dQswf)
        {
            dQswa = 0.0;
            dQswf = 0.0;

            if (lc == null)
                return;

            if (IsShearForceCorrectionApplicable() == false)
                return;

            int midHoldNo = GetCSISLoadConditionMidHoldNo(lc);
            double Tlc = GetCSISLoadConditionDraught(lc);
            double xAft, xFwd;
            if (GetTargetTransverseBulkheadPositionsForLoadCondition(lc, out xAft, out xFwd) == false)
                return;

            // Determine which cargo region the cargo hold is in
            CargoRegionEnum cargoRegionEnum = CompCmd.GetCargoRegion((xAft + xFwd)/2);
            // But first we need to know which is the first/last cargo hold.
            // So get the holds numbers.
            List<int> cargoHoldNumbers = new List<int>();
            // Hold numbers come from compartments fetched with two different codes into one list,
            // so the end checks below span both sets.
            List<CCompartment> compartments = new List<CCompartment>();
            CompCmd.GetCSISCompartments(compartments, 20);
            CompCmd.GetCSISCompartments(compartments, 2);
            foreach (var comp in compartments)
            {
                //Get the hold number and add it to the list.
                cargoHoldNumbers.Add(FEMCommands_Compartments.GetCSISCompartmentHoldNo(comp));
            }
            // Sort the list
            cargoHoldNumbers.Sort();
            // Get the index for the current cargo hold
            int cargoHoldNumberIndex = cargoHoldNumbers.IndexOf(midHoldNo);
            // If foremost hold or aftermost hold then set the CargoRegionEnum to foremost or aftermost cargo hold.
            if (cargoHoldNumberIndex == 0)
                cargoRegionEnum = CargoRegionEnum.AftmostCargoHold;
            else if (cargoHoldNumberIndex == cargoHoldNumbers.Count - 1)
                cargoRegionEnum = CargoRegionEnum.ForemostCargoHold;

            // These variables are reused as outputs for all four data lookups. Each lookup
            // overwrites them before the next rule call.
            double b0, l0, BH, lH, M, xAftBhd, xFwdBhd;
            b0 = 0.0;
            l0 = 0.0;
            BH = 0.0;
            lH = 0.0;
            M = 0.0;
            xAftBhd = 0.0;
            xFwdBhd = 0.0;
            if (cargoRegionEnum != CargoRegionEnum.ForemostCargoHold)
            {
                // Region: Frame xAft ---> xFwd piece "4"
                GetShearForceCorrectionDataBulkCarrier(lc, midHoldNo + 1, xAft, out M, out BH, out lH, out b0, out l0, out xAftBhd, out xFwdBhd);

                // The neighbour hold midHoldNo + 1 is evaluated at its own forward bulkhead, and
                // the mid hold below at its aft bulkhead.
                double dQmdfAft = GetShearForceCorrection(b0, l0, BH, lH, M, _rho_seawater, Tlc, xAftBhd, xFwdBhd, xFwdBhd, false, false);
                if (debug)
                    Console.WriteLine($"SFCorrection aft, hold={midHoldNo + 1}, b0={b0:0.000}, l0={l0:0.000}, BH={BH:0.000}, lH={lH:0.000}, M={M:0.0}, dQmdfAft={dQmdfAft:0.0}");


                // Region: Frame xCurr ---> xFwd piece "4"
                GetShearForceCorrectionDataBulkCarrier(lc, midHoldNo, xAft, out M, out BH, out lH, out b0, out l0, out xAftBhd, out xFwdBhd);

                double dQmdfMid = GetShearForceCorrection(b0, l0, BH, lH, M, _rho_seawater, Tlc, xAftBhd, xFwdBhd, xAftBhd, false, false);
                // Example: dQmdfMid = -1234.6 and dQmdfAft = 980.4 give min(1234.6, 980.4) =
                // 980.4, which rounds to 980. A value of 980.5 would round to 981. The sign is
                // dropped, so the result is never negative.
                dQswa = Math.Round(Math.Min(Math.Abs(dQmdfMid), Math.Abs(dQmdfAft)), 0, MidpointRounding.AwayFromZero);

                if (debug)
                    Console.WriteLine($"SFCorrection mid, hold={midHoldNo}, b0={b0:0.000}, l0={l0:0.000}, BH={BH:0.000}, lH={lH:0.000}, M={M:0.0}, dQmdfMid={dQmdfMid:0.0} -> dQswa={dQswa:0.0}");
            }

            if (cargoRegionEnum != CargoRegionEnum.AftmostCargoHold)
            {
                // Region: Frame xFwd <--- xAft piece "5"
                GetShearForceCorrectionDataBulkCarrier(lc, midHoldNo, xFwd, out M, out BH, out lH, out b0, out l0, out xAftBhd, out xFwdBhd);
                // The mid hold is taken at its forward bulkhead, and neighbour midHoldNo - 1 below
                // at its aft bulkhead.
                double dQmdfMid = GetShearForceCorrection(b0, l0, BH, lH, M, _rho_seawater, Tlc, xAftBhd, xFwdBhd, xFwdBhd, false, false);
                if (debug)
                    Console.WriteLine($"SFCorrection Mid, hold={midHoldNo}, b0={b0:0.000}, l0={l0:0.000}, BH={BH:0.000}, lH={lH:0.000}, M={M:0.0}, dQmdfMid={dQmdfMid:0.0}");


                // Region: Frame xFwd <--- xCurr piece "5"
                GetShearForceCorrectionDataBulkCarrier(lc, midHoldNo - 1, xFwd, out M, out BH, out lH, out b0, out l0, out xAftBhd, out xFwdBhd);

                double dQmdfFwd = GetShearForceCorrection(b0, l0, BH, lH, M, _rho_seawater, Tlc, xAftBhd, xFwdBhd, xAftBhd, false, false);
                // Same smaller-magnitude rule as dQswa, rounded to whole units with midpoints away
                // from zero.
                dQswf = Math.Round(Math.Min(Math.Abs(dQmdfMid), Math.Abs(dQmdfFwd)), 0, MidpointRounding.AwayFromZero);

                if (debug)
                    Console.WriteLine($"SFCorrection fwd, hold={midHoldNo - 1}, b0={b0:0.000}, l0={l0:0.000}, BH={BH:0.000}, lH={lH:0.000}, M={M:0.0}, dQmdfFwd={dQmdfFwd:0.0} -> dQswf={dQswf:0.0}");
            }
        }
        /// <summary>
        /// A null load condition writes nothing. Every other early exit in the debug overload still
        /// writes 0.0 to both corrections, since its outputs default to 0.
        /// </summary>
        public void CalculateShearForceCorrectionAtBulkheadPositions(CLoadCondition lc)
        {
            if (lc == null)
                return;

            // Set the correction values
            double dQswa, dQswf;
            CalculateShearForceCorrectionAtBulkheadPositions(false, lc, out dQswa, out dQswf);
            SetCSISLoadConditionVSFCorrectionAft(lc, dQswa);
            SetCSISLoadConditionVSFCorrectionFwd(lc, dQswf);
        }

    }
}
