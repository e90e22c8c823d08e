/*
 * Computes rudder strength checks for the model: the cone connection from stock to rudder, bending
 * moments along the blade, connections with solid parts, the stern pintle bearing and rudder stock
 * values. Each Refresh method sets RulesInfo, reads the model's input properties and passes them
 * to static rule-base routines. Those routines return their results through out or ref parameters
 * and log to the shared messageLog, and the method then copies the results into model properties.
 * Every Refresh method shown returns true on every path, even after logging an error. Inputs are
 * chosen by GetRuleEdition() and RudderType, and the bending moments come from CalcArea through
 * CalcBendingMoment.
 */
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using System;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public partial class RudderData : GenericDataBaseModel
    {
        #region Stock to Rudder

        /// <summary>
        /// Runs a chain of cone checks whose outputs feed later calls, so the order matters. The
        /// first rule call yields obd, which goes into the two key calls. Those yield remQF, which
        /// sets QFPushUp0 for the surface-pressure call. pm41, pm42, pmc, alpha and ps then feed
        /// the final push-up length call.
        /// </summary>
        private bool RefreshRudderStockToRudder()
        {
            RulesInfo = "Stock To Rudder";
            double pm41 = 0;
            double pm42 = 0;
            double pm3 = 0;
            double pmc = 0;
            double d = ConeDm0.ValueInMillimeter;
            double d1 = ConeDo0.ValueInMillimeter;
            double d2 = ConeDu0.ValueInMillimeter;
            double l_KeyLength = ConeL0.ValueInMillimeter;
            double lc = ConeLc.ValueInMillimeter;
            double DT = HubD0.ValueInMillimeter;
            // Pt.3 Ch.14 Sec.1 [1.4.1.1]
            double obd;
            double dm = 0;
            double remQF = 0;
            double remKeyAs = 0;
            double remKeyAk = 0;
            int oErr = 0;
            // Keeps the lower of the two yield values, so for example ConeKeyREH0 235 and
            // StockPintleREH0 355 give 235. The two key calls take it together with both original
            // values.
            var lowestYieldPoint = Math.Min(ConeKeyREH0, StockPintleREH0);
            double remED0 = ConeDm0.ValueInMillimeter;
            // The out value obd is stored in Dt41 and is also used as an input by both following
            // key calls. Those calls must therefore come after this one.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_4_1_1(1, StockPintleREH0, 10d, Mtrd, out obd, out oErr, messageLog);
            Dt41 = obd;
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_6(1, obd, Dta, StockPintleREH0, 10d, remED0, ConeKeyREH0, lowestYieldPoint, out remQF, out remKeyAs, out remKeyAk, out dm, out oErr, messageLog);
            DtQF0 = dm;
            QF0 = remQF;
            // Both key results are zeroed first, and only a keyed cone overwrites them. The key
            // outputs of the call above are discarded.
            KeyAs = KeyAk = 0d;
            if (ConeKeyed0)
            {
                // This call passes 0d where the previous call passed Dta. It also needs remQF from
                // the previous call, so it cannot be moved before it.
                OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_6_a(1, obd, 0d, StockPintleREH0, 10d, remED0, ConeKeyREH0, lowestYieldPoint, remQF, out remKeyAs, out remKeyAk, out oErr, messageLog);
                KeyAs = remKeyAs;
                KeyAk = remKeyAk;
            }
            double Mb = 0;
            // Rule editions of 202407 or later take ConeMc0 and earlier editions take ConeMb0. The
            // chosen value is kept in Mb0 and passed into the surface-pressure call.
            if (GetRuleEdition() >= 202407)
            {
                Mb = ConeMc0;
            }
            else
            {
                Mb = ConeMb0;
            }
            Mb0 = Mb;
            // A keyed cone uses half of QF0 as the push-up value, so QF0 = 800 gives QFPushUp0 =
            // 400. An unkeyed cone uses all of QF0.
            if (ConeKeyed0)
            {
                QFPushUp0 = QF0 / 2;
            }
            else
            {
                QFPushUp0 = QF0;
            }
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_4(1, QFPushUp0, d, l_KeyLength, ConeMomCoeff0, Mb, HubREH0, DT, out pm41, out pm42, out pm3, out pmc, out oErr, messageLog);
            SurfPresAllowed0 = pmc;
            // The required pressure is the larger of pm41 and pm42, so 60 and 75 give 75. The raw
            // pm41, pm42 and pmc are also reused in the push-up length call at the end.
            SurfPresReq0 = Math.Max(pm41, pm42);

            // alpha and ps are passed by ref. The push-up length call therefore receives these
            // starting values (12 and 0.1) unless the rule routines change them.
            double alpha = 12;
            double ps = 0.1;
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha(1, d, DT, ref alpha, ref oErr, messageLog);
            // Editions of 202107 or later use lc as the length, and earlier editions use
            // l_KeyLength. The taper call below makes the same choice.
            if (GetRuleEdition() >= 202107)
            {
                OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5(1, d1, d2, lc, ref ps, ref oErr, messageLog);
            }
            else
            {
                OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5(1, d1, d2, l_KeyLength, ref ps, ref oErr, messageLog);
            }
            string remStr = "";
            string remStr2 = "";
            // In every branch the bool argument equals ConeKeyed0, and the length follows the same
            // edition split as above. remStr and remStr2 become the taper strings shown in
            // ConeTaper0 and ConeTaperReq0.
            if (GetRuleEdition() >= 202107)
            {
                if (ConeKeyed0)
                {
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5_Taper(1, true, d1, d2, lc, d, out remStr, out remStr2, out oErr, messageLog);
                }
                else
                {
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5_Taper(1, false, d1, d2, lc, d, out remStr, out remStr2, out oErr, messageLog);
                }
            }
            else
            {
                if (ConeKeyed0)
                {
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5_Taper(1, true, d1, d2, l_KeyLength, d, out remStr, out remStr2, out oErr, messageLog);
                }
                else
                {
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5_Taper(1, false, d1, d2, l_KeyLength, d, out remStr, out remStr2, out oErr, messageLog);
                }
            }
            ConeTaper0 = remStr;
            ConeTaperReq0 = remStr2;

            double pm1 = 0;
            double ph2 = 0;
            double ph = 0;
            // a_slug is fixed at 10. The three ref results map as pm1 to SlugdgReq0, ph2 to
            // SlughnReq0 and ph to SlugdnReq0.
            double a_slug = 10;
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_7(1, d1, d2, a_slug, ref pm1, ref ph2, ref ph, ref oErr, messageLog);
            SlugdgReq0 = pm1;
            SlughnReq0 = ph2;
            SlugdnReq0 = ph;

            double fsr = 0;
            double fao = 0;
            double dz = 0;
            // This call needs pm41, pm42, pmc, alpha and ps from the calls above, so it has to
            // stay last.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_5(1, true, pm41, pm42, pmc, l_KeyLength, d, alpha, ps, ConePullCoeff0, ref fsr, ref fao, ref dz, ref oErr, messageLog);
            PushUpLengthReq0 = fsr;
            PushUpLengthAllowed0 = fao;
            EstPushForce0 = dz;
            return true;
        }

        /// <summary>
        /// Only sets RulesInfo and reports success. It computes nothing.
        /// </summary>
        private bool RefreshSummaryInputDesignLoadsGDC()
        {
            RulesInfo = "Summary Input Design Loads";
            return true;
        }
        #endregion Stock to Rudder

        #region Bending Calculations

        /// <summary>
        /// Splits the height into three lengths in millimetres. By default l10 = Hc, l20 = Hn - Hc
        /// and l30 = Hu - Hn, so Hc 1000, Hn 3000 and Hu 5000 give 1000, 2000 and 2000. RudderType
        /// 3 takes l10 from Hh and derives l20 from GetSemiSpadeL20Height, with both later lengths
        /// clamped at zero. RudderType 5 measures l20 up to Heights[7].
        /// </summary>
        private void Getl10l20l30(out double ol10, out double ol20, out double ol30)
        {
            // Heights[7] is converted to metres here and multiplied back to millimetres in the
            // RudderType 5 branch, so only that branch uses it.
            double height7 = Heights[7] / 1000d;
            double l10 = Hc.ValueInMillimeter;
            double l20 = Hn.ValueInMillimeter - l10;
            double l30 = Hu.ValueInMillimeter - l10 - l20;
            if (RudderType == 3)
            {
                l10 = Hh.ValueInMillimeter;
                double l20Height;
                GetSemiSpadeL20Height(out l20Height);
                l20 = Math.Max(l20Height - l10, 0d);
                l30 = Math.Max(Hn.ValueInMillimeter - l10 - l20, 0d);
            }
            else if (RudderType == 5)
            {
                l10 = Hn.ValueInMillimeter;
                l20 = height7 * 1000d - l10;
                l30 = Hu.ValueInMillimeter - l10 - l20;
            }
            ol10 = l10;
            ol20 = l20;
            ol30 = l30;
        }

        /// <summary>
        /// Shares CrMax between two area bands by their fraction of the total area. Band 1 runs
        /// from l10 to l10 + l20, and band 2 is everything below l10. Each share is taken as a
        /// moment about height l10 through its centroid. For example, areaTotal 10 m², area1 4 m²
        /// and CrMax 1000 N give CR1 = 400 N. With cogZ1 = 2.5 m and l10 = 1500 mm, MR1 = 400 × 1.0
        /// = 400 Nm. The results are written to CR1, CR2, MCR1 and MCR2, which GetRudderStockValues
        /// reads.
        /// </summary>
        private void CalcTrunkBendingValues(double il10, double il20, double il30)
        {
            double mm2PerM2 = 1e+06;
            double mmPerM = 1000d;
            double l10 = il10;
            double l20 = il20;
            double l30 = il30;
            double area1, area2;
            double cogZ1, cogZ2;
            double cr1, cr2, mr1, mr2;
            double areaTotal = Areas[0] / mm2PerM2;
            messageLog.AddInformation("DBG", string.Format("l10: {0:0.00}mm", l10), null);
            messageLog.AddInformation("DBG", string.Format("l20: {0:0.00}mm", l20), null);
            messageLog.AddInformation("DBG", string.Format("l30: {0:0.00}mm", l30), null);
            CalcArea(true, l10, l10 + l20, true, out area1, out _, out _, out _, out _, out _, out _, out cogZ1, out _);
            // The lower bound of -1e+99 makes the band take in all area below l10.
            CalcArea(true, -1e+99, l10, true, out area2, out _, out _, out _, out _, out _, out _, out cogZ2, out _);
            // The area and centroid are converted to m² and m so they match areaTotal and the
            // lever arms, which are in metres.
            area1 /= mm2PerM2;
            area2 /= mm2PerM2;
            cogZ1 /= mmPerM;
            cogZ2 /= mmPerM;
            messageLog.AddInformation("DBG", string.Format("CoGZ1: {0:0.00}m", cogZ1), null);
            messageLog.AddInformation("DBG", string.Format("CoGZ2: {0:0.00}m", cogZ2), null);
            messageLog.AddInformation("DBG", string.Format("A: {0:0.00}m2", areaTotal), null);
            messageLog.AddInformation("DBG", string.Format("A1: {0:0.00}m2", area1), null);
            messageLog.AddInformation("DBG", string.Format("A2: {0:0.00}m2", area2), null);
            CR1 = cr1 = area1 / areaTotal * CrMax;
            CR2 = cr2 = area2 / areaTotal * CrMax;
            messageLog.AddInformation("DBG", string.Format("CR: {0:0.00}N", CrMax), null);
            messageLog.AddInformation("DBG", string.Format("CR1: {0:0.00}N", cr1), null);
            messageLog.AddInformation("DBG", string.Format("CR2: {0:0.00}N", cr2), null);
            // The lever for MR1 is positive when band 1's centroid lies above l10. The lever for
            // MR2 is positive when band 2's centroid lies below l10.
            MCR1 = mr1 = cr1 * (cogZ1 - l10 / mmPerM);
            MCR2 = mr2 = cr2 * (l10 / mmPerM - cogZ2);
            messageLog.AddInformation("DBG", string.Format("MR1: {0:0.00}Nm", mr1), null);
            messageLog.AddInformation("DBG", string.Format("MR2: {0:0.00}Nm", mr2), null);
        }

        /// <summary>
        /// Takes iZ in metres and returns the area below iZ (m²), its centroid height (m) and the
        /// moment. The moment is CrMax times that area's fraction of Areas[0] times the lever (iZ -
        /// centroid). For example, CrMax 1000 N, total 10 m² and 2 m² below iZ = 1.5 m with the
        /// centroid at 0.5 m give 1000 × 0.2 × 1.0 = 200 Nm.
        /// </summary>
        private void CalcBendingMoment(double iZ, out double oAtot, out double oZcog, out double oM)
        {
            double mm2PerM2 = 1e+06;
            double mmPerM = 1000d;
            double areaTotal = Areas[0] / mm2PerM2;
            CalcArea(true, -1e+99, iZ * 1000d, true, out oAtot, out _, out _, out _, out _, out _, out _, out oZcog, out _);
            oAtot = oAtot / mm2PerM2;
            oZcog = oZcog / mmPerM;
            oM = CrMax * oAtot / areaTotal * (iZ - oZcog);
        }

        /// <summary>
        /// Samples the bending moment at steps + 1 heights from zBottom up to a top that depends on
        /// RudderType. It keeps the largest moment together with its height, area and lever, and
        /// plots each sample in BendingGraph. Each marked BendingList entry is evaluated once, when
        /// the sweep reaches its height.
        /// </summary>
        private bool RefreshRudderBending()
        {
            RulesInfo = "Rudder Bending";
            double mm2PerM2 = 1e+06;
            double mmPerM = 1000d;
            double l10, l20, l30;
            double areaTotal = Areas[0] / mm2PerM2;
            double zBottom = Heights[6] / mmPerM;
            double z = 0d;
            double moment = 0d;
            double step, maxHeight;
            int steps = 10;
            string section = "";
            double area, zCoG;
            double maxMoment = 0d;
            double leverAtMax = 0d;
            double areaAtMax = 0d;
            double heightAtMax = 0d;
            // The results are reset before the early returns, so an error leaves zeros rather than
            // values from an earlier refresh.
            MCR1 = MCR2 = 0d;
            MbMax = 0d;
            HMbMax.ValueInMeter = 0d;
            ASub = 0d;
            LCoGASub.ValueInMillimeter = 0d;
            Getl10l20l30(out l10, out l20, out l30);
            foreach (BendingEntry entry in BendingList)
            {
                entry.Reset(false);
            }
            BendingGraph.Clear();
            // An area below 0.001 m² stops the run, because CalcBendingMoment divides by
            // areaTotal.
            if (areaTotal < 0.001)
            {
                messageLog.AddError("ERROR", "A", null);
                return true;
            }
            if (RudderType == 3)
            {
                messageLog.AddInformation("RULE", "Pt.3 Ch.14 App.A [5]", null);
                maxHeight = l10;
                // step is in metres while maxHeight stays in millimetres. For example, Hh 4.0 m
                // and zBottom 1.0 m give a step of 0.3 m, with samples at 1.0, 1.3 and so on up to
                // 4.0.
                step = (Hh.ValueInMeter - zBottom) / steps;
            }
            else if (RudderType == 4)
            {
                messageLog.AddInformation("RULE", "Pt.3 Ch.14 App.A [2]", null);
                maxHeight = l10 + l20;
                step = (Hn.ValueInMeter - zBottom) / steps;
            }
            else if (RudderType == 5)
            {
                messageLog.AddInformation("RULE", "Pt.3 Ch.14 App.A [3]", null);
                // This call also stores CR1, CR2, MCR1 and MCR2 and logs the DBG values.
                CalcTrunkBendingValues(l10, l20, l30);
                maxHeight = l10;
                step = (maxHeight / 1000d - zBottom) / steps;
            }
            else
            {
                messageLog.AddError("ERROR", "Rudder", null);
                return true;
            }
            // The graph starts with points at height 0 and at zBottom (in millimetres), both with
            // a moment of zero, before the samples are added.
            BendingGraph.Add(new BendingGraphEntry("", 0d, 0d));
            BendingGraph.Add(new BendingGraphEntry("", zBottom * 1000d, 0d));
            z = zBottom;
            // The bound is inclusive, so with steps = 10 there are 11 samples and the last one
            // sits at the top height.
            for (int i = 0; i <= steps; i++)
            {
                CalcBendingMoment(z, out area, out zCoG, out moment);
                // Because the comparison is strict, the first of several equal moments is kept. If
                // no moment is positive, the results stay at zero.
                if (moment > maxMoment)
                {
                    maxMoment = moment;
                    leverAtMax = (z - zCoG) * 1000d;
                    areaAtMax = area;
                    heightAtMax = z;
                }
                // Moments of 1e+99 or more are left out of the graph.
                if (moment < 1e+99)
                {
                    BendingGraph.Add(new BendingGraphEntry("", z * 1000d, moment));
                }
                foreach (BendingEntry entry in BendingList)
                {
                    // An entry qualifies when its Marker is set, the next sample z + step reaches
                    // its height, and the height lies between zBottom and maxHeight. Entry heights
                    // are in millimetres, so they are divided by 1000 before being compared with
                    // z. maxHeight gets a tolerance of 0.0001 mm.
                    if (entry.Marker && z + step >= entry.Height / 1000d && entry.Height / 1000d >= zBottom && entry.Height <= maxHeight + 0.0001)
                    {
                        CalcBendingMoment(entry.Height / 1000d, out area, out zCoG, out moment);
                        entry.RBGMb = moment;
                        entry.RBGASub = area;
                        entry.RBGLCoGASub = zCoG * 1000d;
                        if (entry.Section != "")
                        {
                            section = entry.Section;
                        }
                        else
                        {
                            // An entry with no section name gets a label from its height, so
                            // 1234.6 gives "Section at 1235 mm".
                            section = string.Format("Section at {0:0} mm", entry.Height);
                        }
                        if (moment < 1e+99)
                        {
                            BendingGraph.Add(new BendingGraphEntry(section, entry.Height, moment));
                        }
                        // Clearing Marker stops an entry from being evaluated again later in the
                        // sweep.
                        entry.Marker = false;
                    }
                }
                z += step;
            }
            MbMax = maxMoment;
            HMbMax.ValueInMeter = heightAtMax;
            ASub = areaAtMax;
            LCoGASub.ValueInMillimeter = leverAtMax;
            return true;
        }

        #endregion Bending Calculations

        #region Solid Parts

        /// <summary>
        /// Samples Ws and b at six heights, with step set to one fifth of StockSolid_HE, and draws
        /// them in BladeConnectionsListGraph. It uses the pintle inputs until the sweep passes
        /// PintleSolid_HE when that part applies, then the stock inputs. Marked
        /// BladeConnectionsList entries are evaluated and placed into the graph in height order.
        /// The method then computes the minimum plate, web and side-plate thicknesses for both
        /// stock and pintle.
        /// </summary>
        private bool RefreshSolidParts()
        {
            RulesInfo = "Connections with solid parts";
            double dc = StockSolid_dc.ValueInMillimeter;
            double heightHE = StockSolid_HE.ValueInMeter;
            double sv = StockSolid_SV.ValueInMeter;
            double platingF1 = PlatingSolidF1;
            double f1 = StockSolidF1;
            double z = 0d;
            double ws = 0d;
            double bValue = 0d;
            int err = 0;
            string section;
            int steps;
            double step;
            bool pintleActive, opening;
            double tPlate1 = 0d, tPlate2 = 0d, tPlateMin = 0d;
            bool hornOrSemiSpade;
            double tWeb = 0d, tSidePlate = 0d;
            foreach (BladeConnectionsEntry entry in BladeConnectionsList)
            {
                entry.Reset(false);
            }
            // For example, StockSolid_HE 2.5 m gives a 0.5 m step. step keeps this value even
            // after heightHE is reassigned inside the loop.
            steps = 5;
            step = heightHE / steps;
            // These calls pass 1 as the first argument, whereas the loop passes 0. The ws and
            // bValue they produce are overwritten on the first iteration.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws(1, StockSolid_Opening, dc, platingF1, f1, heightHE, heightHE - step, out ws, out err, messageLog);
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(1, sv, step, out bValue, out err, messageLog);
            pintleActive = false;
            // The pintle inputs apply only for RudderType 3 with a positive PintleSolid_HE below
            // StockSolid_HE and a positive PintleSolidF1.
            if (RudderType == 3 && PintleSolid_HE.ValueInMillimeter > 0d && PintleSolid_HE < StockSolid_HE && PintleSolidF1 > 0d)
            {
                pintleActive = true;
            }
            opening = false;
            z = 0d;
            BladeConnectionsListGraph.Clear();
            for (int i = 0; i < steps + 1; i++)
            {
                if (pintleActive)
                {
                    opening = PintleSolid_Opening;
                    f1 = PintleSolidF1;
                    sv = PintleSolid_SV.ValueInMeter;
                    dc = PintleSolid_dp.ValueInMillimeter;
                    heightHE = PintleSolid_HE.ValueInMeter;
                    // Ws gets the distance heightHE - z, while b gets z itself.
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws(0, opening, dc, platingF1, f1, heightHE, heightHE - z, out ws, out err, messageLog);
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(0, sv, z, out bValue, out err, messageLog);
                }
                else
                {
                    opening = StockSolid_Opening;
                    f1 = StockSolidF1;
                    sv = StockSolid_SV.ValueInMeter;
                    dc = StockSolid_dc.ValueInMillimeter;
                    heightHE = StockSolid_HE.ValueInMeter;
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws(0, opening, dc, platingF1, f1, heightHE, heightHE - z, out ws, out err, messageLog);
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(0, sv, z, out bValue, out err, messageLog);
                }
                // Points whose ws is 1e+99 or more are not plotted.
                if (ws < 1e+99)
                {
                    if (i == 0)
                    {
                        BladeConnectionsListGraph.Add(new BladeConnectionsGraphEntry("at rudder lower edge", z * 1000d, bValue, ws));
                    }
                    else
                    {
                        BladeConnectionsListGraph.Add(new BladeConnectionsGraphEntry("", z * 1000d, bValue, ws));
                    }
                }
                // Once the next step reaches the pintle top, that height is evaluated with the
                // pintle inputs and then with the stock inputs. Both points are labelled, and the
                // rest of the sweep uses the stock inputs.
                if (pintleActive && z + step >= PintleSolid_HE.ValueInMeter)
                {
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws(0, opening, dc, platingF1, f1, heightHE, heightHE - PintleSolid_HE.ValueInMeter, out ws, out err, messageLog);
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(0, sv, PintleSolid_HE.ValueInMeter, out bValue, out err, messageLog);
                    if (ws < 1e+99)
                    {
                        BladeConnectionsListGraph.Add(new BladeConnectionsGraphEntry("at top solid part (pintle)", PintleSolid_HE.ValueInMillimeter, bValue, ws));
                    }
                    opening = StockSolid_Opening;
                    f1 = StockSolidF1;
                    sv = StockSolid_SV.ValueInMeter;
                    dc = StockSolid_dc.ValueInMillimeter;
                    heightHE = StockSolid_HE.ValueInMeter;
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws(0, opening, dc, platingF1, f1, heightHE, heightHE - PintleSolid_HE.ValueInMeter, out ws, out err, messageLog);
                    OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(0, sv, PintleSolid_HE.ValueInMeter, out bValue, out err, messageLog);
                    if (ws < 1e+99)
                    {
                        BladeConnectionsListGraph.Add(new BladeConnectionsGraphEntry("at top solid part (pintle)", PintleSolid_HE.ValueInMillimeter, bValue, ws));
                    }
                    pintleActive = false;
                }
                foreach (BladeConnectionsEntry entry in BladeConnectionsList)
                {
                    // An entry is taken when its height in metres lies within [z, z + step]. Any
                    // entry at or below PintleSolid_HE uses the pintle inputs, whatever
                    // pintleActive or RudderType is.
                    if (entry.Marker && entry.Height / 1000d >= z && entry.Height / 1000d <= z + step)
                    {
                        opening = StockSolid_Opening;
                        f1 = StockSolidF1;
                        sv = StockSolid_SV.ValueInMeter;
                        dc = StockSolid_dc.ValueInMillimeter;
                        heightHE = StockSolid_HE.ValueInMeter;
                        if (entry.Height <= PintleSolid_HE.ValueInMillimeter)
                        {
                            opening = PintleSolid_Opening;
                            f1 = PintleSolidF1;
                            sv = PintleSolid_SV.ValueInMeter;
                            dc = PintleSolid_dp.ValueInMillimeter;
                            heightHE = PintleSolid_HE.ValueInMeter;
                        }
                        OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_Ws(0, opening, dc, platingF1, f1, heightHE, heightHE - entry.Height / 1000d, out ws, out err, messageLog);
                        OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(0, sv, heightHE - entry.Height / 1000d, out bValue, out err, messageLog);
                        // Ws and B are zeroed first, so an entry whose values reach 1e+99 shows
                        // zero. Hx still receives heightHE minus the entry height, in metres.
                        entry.Ws = 0d;
                        entry.B = 0d;
                        entry.Hx = heightHE - entry.Height / 1000d;
                        if (ws < 1e+99 && bValue < 1e+99)
                        {
                            entry.Ws = ws;
                            entry.B = bValue;
                            if (entry.Section != "")
                            {
                                section = entry.Section;
                            }
                            else
                            {
                                section = string.Format("Section at {0:0} mm", entry.Height);
                            }
                            // Searches the graph from the end for a point within 0.001 mm of the
                            // entry height; if one is found, it is relabelled and the -999
                            // sentinel skips the insert. Otherwise the entry goes right after the
                            // last point lower than it. For example, points 0, 500 and 1000 with
                            // an entry at 700 give insertIndex 1, so the entry lands at index 2.
                            // When no lower point exists, the entry is appended at the end.
                            int insertIndex = -1;
                            for (int j = BladeConnectionsListGraph.Count - 1; j >= 0; j--)
                            {
                                if (Math.Abs(entry.Height - BladeConnectionsListGraph[j].Hx) < 0.001)
                                {
                                    insertIndex = -999;
                                    BladeConnectionsListGraph[j].Section = section;
                                    break;
                                }
                                if (entry.Height > BladeConnectionsListGraph[j].Hx)
                                {
                                    insertIndex = j;
                                    break;
                                }
                            }
                            if (insertIndex != -999)
                            {
                                if (insertIndex < 0)
                                {
                                    BladeConnectionsListGraph.Add(new BladeConnectionsGraphEntry(section, entry.Height, bValue, ws));
                                }
                                else
                                {
                                    BladeConnectionsListGraph.Insert(insertIndex + 1, new BladeConnectionsGraphEntry(section, entry.Height, bValue, ws));
                                }
                            }
                        }
                        entry.Marker = false;
                    }
                }
                z += step;
            }
            // The stock results go to the BC_ properties, and the pintle results below go to the
            // BCS_ properties.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_4_t(1, Solid_plate_tStock.ValueInMillimeter, StockSolid_dc.ValueInMillimeter, StockSolid_SH.ValueInMillimeter, out tPlate1, out tPlate2, out tPlateMin, out err, messageLog);
            BC_MinThickplate.ValueInMillimeter = tPlateMin;
            // A NaN result leads to calls to MessageLogReplaceName, which map the rule names t, ds
            // and SH in ERROR messages to the stock input properties used.
            if (double.IsNaN(tPlateMin))
            {
                MessageLogReplaceName("ERROR", "t", "Solid_plate_tStock");
                MessageLogReplaceName("ERROR", "ds", "StockSolid_dc");
                MessageLogReplaceName("ERROR", "SH", "StockSolid_SH");
            }
            // True only for RudderType 3 or 4. The same flag is used for both the stock and the
            // pintle web checks.
            hornOrSemiSpade = RudderType == 3 || RudderType == 4;
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_5_t(1, hornOrSemiSpade, StockSolid_Opening, Solid_plate_tStock.ValueInMillimeter, out tWeb, out tSidePlate, out err, messageLog);
            BC_MinThickWeb.ValueInMillimeter = tWeb;
            BC_MinThickSidePlate.ValueInMillimeter = tSidePlate;
            if (double.IsNaN(tWeb))
            {
                MessageLogReplaceName("ERROR", "t", "Solid_plate_tStock");
            }
            // Repeats the plate check with the pintle thickness, PintleSolid_dp and
            // PintleSolid_SH, mapping the names to those properties when the result is NaN.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_4_t(1, Solid_plate_tPintle.ValueInMillimeter, PintleSolid_dp.ValueInMillimeter, PintleSolid_SH.ValueInMillimeter, out tPlate1, out tPlate2, out tPlateMin, out err, messageLog);
            BCS_MinThickplate.ValueInMillimeter = tPlateMin;
            if (double.IsNaN(tPlateMin))
            {
                MessageLogReplaceName("ERROR", "t", "Solid_plate_tPintle");
                MessageLogReplaceName("ERROR", "ds", "PintleSolid_dp");
                MessageLogReplaceName("ERROR", "SH", "PintleSolid_SH");
            }
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_5_3_5_t(1, hornOrSemiSpade, PintleSolid_Opening, Solid_plate_tPintle.ValueInMillimeter, out tWeb, out tSidePlate, out err, messageLog);
            BCS_MinThickWeb.ValueInMillimeter = tWeb;
            BCS_MinThickSidePlate.ValueInMillimeter = tSidePlate;
            if (double.IsNaN(tWeb))
            {
                MessageLogReplaceName("ERROR", "t", "Solid_plate_tPintle");
            }
            return true;
        }

        #endregion Solid Parts

        #region Stern Pintle Bearing

        /// <summary>
        /// Editions of 202107 or later pass BStern for both bearing inputs. Earlier editions pass
        /// PintSternP and B_. All five outputs are copied unchanged into the PintStern properties.
        /// </summary>
        private bool RefreshSternPintleBearing()
        {
            RulesInfo = "Stern Pintle Bearing";
            double reqAb, reqClearance, reqTv, reqTgr, dp;
            if (GetRuleEdition() >= 202107)
            {
                CalcBearing(PintSternPm, BStern, BStern, PintSternDb.ValueInMillimeter, BearingSternK, PintSternK, out reqAb, out reqClearance, out reqTv, out reqTgr, out dp);
            }
            else
            {
                CalcBearing(PintSternPm, PintSternP, B_, PintSternDb.ValueInMillimeter, BearingSternK, PintSternK, out reqAb, out reqClearance, out reqTv, out reqTgr, out dp);
            }
            PintSternReqAb = reqAb;
            PintSternReqClearance = reqClearance;
            PintSternReqTv = reqTv;
            PintSternReqTgr = reqTgr;
            PintSternDp = dp;
            return true;
        }

        #endregion Stern Pintle Bearing

        #region Rudder Stock

        /// <summary>
        /// Finds the bending moment at height ih (in millimetres) and derives dt from StockREH and
        /// Mtrd. dt and that moment then give dc. iMode is passed to both rule calls.
        /// </summary>
        private void GetRudderStockValues(int iMode, double ihu, double ihn, double ihc, double ih, out double oMb, out double odc)
        {
            double mb;
            double dt;
            double dc = 0d;
            int err;
            if (StockMbInputFlag)
            {
                // The entered moments are interpolated linearly. For RudderType 1 or 2, the line
                // runs from StockMbCoupling at ihc to StockMbUpper at ihu, so ihc 0, ihu 2000, ih
                // 500, coupling 100 and upper 300 give 150. Other types split the line at ihn,
                // using StockMbNeck.
                if (RudderType == 1 || RudderType == 2)
                {
                    mb = StockMbCoupling + (ih - ihc) / (ihu - ihc) * (StockMbUpper - StockMbCoupling);
                }
                else if (ih >= ihn)
                {
                    mb = StockMbNeck + (ih - ihn) / (ihu - ihn) * (StockMbUpper - StockMbNeck);
                }
                else
                {
                    mb = StockMbCoupling + (ih - ihc) / (ihn - ihc) * (StockMbNeck - StockMbCoupling);
                }
            }
            else
            {
                mb = 0d;
                // Below ihn the moment comes from CalcBendingMoment at ih converted to metres.
                // Above ihn, RudderType 4 falls linearly from the neck moment to zero at ihu,
                // RudderType 3 keeps the neck moment, and RudderType 5 falls from MCR2 - MCR1 to
                // zero. Any other type keeps mb at 0.
                if (ih < ihn)
                {
                    CalcBendingMoment(ih / 1000d, out _, out _, out mb);
                }
                else if (RudderType == 4)
                {
                    CalcBendingMoment(ihn / 1000d, out _, out _, out mb);
                    double mbNeck = mb;
                    double mbUpper = 0d;
                    mb = mbNeck + (ih - ihn) / (ihu - ihn) * (mbUpper - mbNeck);
                }
                else if (RudderType == 3)
                {
                    CalcBendingMoment(ihn / 1000d, out _, out _, out mb);
                }
                else if (RudderType == 5)
                {
                    double l10, l20, l30;
                    Getl10l20l30(out l10, out l20, out l30);
                    // Recomputes the band moments, so this call also rewrites CR1, CR2, MCR1 and
                    // MCR2 and logs the DBG lines.
                    CalcTrunkBendingValues(l10, l20, l30);
                    double mbNeck = MCR2 - MCR1;
                    double mbUpper = 0d;
                    mb = mbNeck + (ih - ihn) / (ihu - ihn) * (mbUpper - mbNeck);
                }
            }
            // dt from this call is the input to the dc call below, so the two calls must stay in
            // this order.
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_4_1_1(iMode, StockREH, 10d, Mtrd, out dt, out err, messageLog);
            OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_4_1_2_dc(iMode, dt, mb, Mtrd, out dc, out err, messageLog);
            oMb = mb;
            odc = dc;
        }

        #endregion Rudder Stock
    }
}
