using System;
using System.Linq;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {

        #region Fields and properties

        #endregion Fields and properties

        #region Public
        /// <summary>
        /// Calculation of correction of Shear Force in bulkhead positions .
        /// Corrections are based on Elements neutral line displacement.
        /// </summary>
        /// 
        /// <param name="debug">Writes intermediate values to the console.</param>
        /// <param name="lc">Subject load condition.</param>
        /// <param name="dQswa">Out value Shear force correction in aft hold
        /// bulkhead, based on Elements line displacement.</param>
        /// <param name="dQswf">Out value Shear force correction in forward hold
        /// bulkhead, based on Elements line displacement.</param>

        public void CalculateShearForceCorrectionAtBulkheadPositions(
            bool debug,
            CLoadCondition lc,
            out double dQswa, out double dQswf)
        {
            // Both outputs start at zero so every early return, including for tankers or a null
            // condition, reports no correction.
            dQswa = 0;
            dQswf = 0;

            if (lc == null)
            {
                return;
            }
            if (IsTanker == true)
            {
                return;
            }

            // Get hold no.
            int midholdNo = GetCSISLoadConditionMidHoldNo(lc);
            // Get still water draught in meters.
            double T = GetCSISLoadConditionDraught(lc);

            // Calculate the positions CLOSEST to the LC mid hold
            double xaft = 0d;
            double xfwd = 0d;
            // Without both bulkhead positions, both corrections stay zero.
            if (!GetTargetTransverseBulkheadPositionsForLoadCondition(lc, out xaft, out xfwd))
            {
                return;
            }
            // The cargo region is looked up at the midpoint between the two target bulkheads.
            double position = (xaft + xfwd) / 2;

            CargoRegionEnum loadingCondition = CompCmd.GetCargoRegion(position);

            double Mgt = 0d, Tgt = 0d, ax = 0d, ay = 0d, az = 0d, bh = 0d, lh = 0d;

            // Bulkhead aft

            if (loadingCondition != CargoRegionEnum.Uniform90)
            {
                // The hold aft of the mid hold is numbered midholdNo + 1 and the one forward is
                // midholdNo - 1, so hold numbers rise going aft.
                GetShearForceCorrectionDataBulkCarrier(lc, midholdNo + 1, xaft, out Mgt, out Tgt, out ax, out ay, out az, out bh, out lh);
                // The value 1.025 is passed as seawater density. This call passes lh twice, while
                // the mid-hold call below passes bh in that slot, so each side of the bulkhead
                // uses a different length.
                double dQswaHo = GetShearForceCorrection(ay, az, Tgt, ax, Mgt, 1.025, T, bh, lh, lh, false, false);
                if (debug)
                {
                    Console.WriteLine("SFCorrection aft, hold={0}, b0={1:0.000}, l0={2:0.000}, BH={3:0.000}, lH={4:0.000}, M={5:0.0}, dQmdfAft={6:0.0}", midholdNo + 1, ay, az, Tgt, ax, Mgt, dQswaHo);
                }

                GetShearForceCorrectionDataBulkCarrier(lc, midholdNo, xaft, out Mgt, out Tgt, out ax, out ay, out az, out bh, out lh);
                double dQswaMid = GetShearForceCorrection(ay, az, Tgt, ax, Mgt, 1.025, T, bh, lh, bh, false, false);
                // The aft bulkhead takes the smaller magnitude of the two corrections, from the
                // hold aft of it and the mid hold, rounded to a whole number with halves away from
                // zero; the sign is dropped, so the stored value is never negative.
                dQswa = Math.Round(Math.Min(Math.Abs(dQswaMid), Math.Abs(dQswaHo)), 0, MidpointRounding.AwayFromZero);
                if (debug)
                {
                    Console.WriteLine("SFCorrection mid, hold={0}, b0={1:0.000}, l0={2:0.000}, BH={3:0.000}, lH={4:0.000}, M={5:0.0}, dQmdfMid={6:0.0} -> dQswa={7:0.0}", midholdNo, ay, az, Tgt, ax, Mgt, dQswaMid, dQswa);
                }

            }

            // Bulkhead Fwd


            if (loadingCondition != CargoRegionEnum.Uniform70)
            {
                GetShearForceCorrectionDataBulkCarrier(lc, midholdNo, xfwd, out Mgt, out Tgt, out ax, out ay, out az, out bh, out lh);
                double dQswfHo = GetShearForceCorrection(ay, az, Tgt, ax, Mgt, 1.025, T, bh, lh, lh, false, false);
                if (debug)
                {
                    Console.WriteLine("SFCorrection Mid, hold={0}, b0={1:0.000}, l0={2:0.000}, BH={3:0.000}, lH={4:0.000}, M={5:0.0}, dQmdfMid={6:0.0}", midholdNo, ay, az, Tgt, ax, Mgt, dQswfHo);
                }

                GetShearForceCorrectionDataBulkCarrier(lc, midholdNo - 1, xfwd, out Mgt, out Tgt, out ax, out ay, out az, out bh, out lh);
                double dQswfFw = GetShearForceCorrection(ay, az, Tgt, ax, Mgt, 1.025, T, bh, lh, bh, false, false);
                // Same rule at the forward bulkhead: smaller magnitude of the mid hold and the
                // hold forward of it, e.g. |-312.6| against 298.4 gives 298.
                dQswf = Math.Round(Math.Min(Math.Abs(dQswfHo), Math.Abs(dQswfFw)), 0, MidpointRounding.AwayFromZero);
                if (debug)
                {
                    Console.WriteLine("SFCorrection fwd, hold={0}, b0={1:0.000}, l0={2:0.000}, BH={3:0.000}, lH={4:0.000}, M={5:0.0}, dQmdfFwd={6:0.0} -> dQswf={7:0.0}", midholdNo - 1, ay, az, Tgt, ax, Mgt, dQswfFw, dQswf);
                }
            }


        }

        /// <summary>
        /// Calculation of correction of Shear Force in bulkhead positions .
        /// Corrections are based on Elements neutral line displacement.
        /// </summary>
        /// 
        /// <param name="lc">Subject load condition.</param>

        public void CalculateShearForceCorrectionAtBulkheadPositions(
            CLoadCondition lc)
        {
            if (lc == null)
            {
                return;
            }

            double dQswa = 0d, dQswf = 0d;
            // The corrections are computed without tracing and then written to the load condition;
            // zeros are written too when the calculation returns early.
            CalculateShearForceCorrectionAtBulkheadPositions(false, lc, out dQswa, out dQswf);

            SetCSISLoadConditionVSFCorrectionAft(lc, dQswa);
            SetCSISLoadConditionVSFCorrectionFwd(lc, dQswf);
        }


        #endregion.
    }
}
