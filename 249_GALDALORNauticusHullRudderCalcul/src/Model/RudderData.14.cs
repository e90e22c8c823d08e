/*
 * Rudder rule checks: each Refresh method sets RulesInfo to a section label, reads model inputs
 * converted to millimetres or metres, passes them with messageLog to OBBEBEXRudderRuleBase
 * functions, and writes the returned requirements back onto model properties. The stock and horn
 * methods sample bending moment and section modulus over a height range, fill a graph list, and
 * evaluate user-marked sections along the way. The three pintle coupling methods run one shared
 * sequence on properties suffixed 1 (stern), 2 (horn) and 3 (heel). Several branches pick inputs
 * by GetRuleEdition() or RuleVersion thresholds.
 */
namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model {
    using System.Xml.Serialization;
    using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
    using System;
    using RuleBase = GALDALOR.Nauticus.RuleInprocService.RuleBase;

    /// <summary>
    /// RudderData
    /// </summary>
    public partial class RudderData : GenericDataBaseModel {
        /// <summary>
        /// Fills RudderStockGraph with moment and modulus points from the lower height L3 up to L1,
        /// adding neck-bearing points and marked StockList sections in height order. It returns
        /// true on every path, including the early exit.
        /// </summary>
        private bool RefreshRudderStock()
        {
            RulesInfo = "Rudder Stock";
            var L1 = Hu.ValueInMillimeter;     // The stock height over the upper bearing
            var L2 = Hn.ValueInMillimeter;   // The stock height over the neck bearing
            var L3 = Hc.ValueInMillimeter;   // The stock height underneath the neck bearing
            double Mb;
            double Zx;
            double H;
            double Mb_A=0, Mb_B=0;
            int dErrorCode;
            double H1;
            int i;
            bool AddedL2=false;
            string section;

            
            // The graph is cleared because the loop below only appends to it.
            foreach (var item in StockList) item.Reset(false);
            RudderStockGraph.Clear();
            Getl10l20l30(out Mb_A, out Mb_B, out _);
            H = 0;
            H1 = Mb_A;
            // Types 4 and 5 and all other types sample the same range, L3 up to L1. Only the other
            // types also require StockMbInputFlag.
            if (RudderType == 4) {
                H = L3; H1 = L1;
            } else if (RudderType == 5) {
                H = L3; H1 = L1;
            } else {
                H = L3;
                H1 = L1;
                // Without the flag, one error entry is logged for each related input name, and the
                // method returns with the graph left empty.
                if (!StockMbInputFlag) {
                    messageLog.AddError("ERROR", "Rudder", null);
                    messageLog.AddError("ERROR", "StockMbInputFlag", null);
                    messageLog.AddError("ERROR", "StockMbUpper", null);
                    messageLog.AddError("ERROR", "StockMbNeck", null);
                    messageLog.AddError("ERROR", "StockMbCoupling", null);
                    return true;
                }
            }

            // The range is split into 20 equal steps, so there are 21 samples. For example, L3 = 0
            // and L1 = 2000 give a step of 100 mm and samples at 0, 100, …, 2000.
            i = 20;
            H1 = (H1 - H) / i;
            for (var j = 0; j < (i + 1); j++) {
                // Only the first call passes 1 as the first argument of GetRudderStockValues;
                // every later call passes 0.
                if (j == 0) dErrorCode = 1;
                else dErrorCode = 0;
                GetRudderStockValues(dErrorCode, L1, L2, L3, H, out Mb, out Zx);
                // A moment or modulus at or above 1E+99 counts as unavailable, so that point is
                // not plotted, though the loop carries on.
                if (Mb < 1E+99 && Zx < 1E+99) {
                    if (j == 0) RudderStockGraph.Add(new RudderStockGraphEntry("coupling", H, Mb, Zx));
                    else {
                        // Repeated addition of the step can leave H slightly below L1, so a 0.001
                        // mm tolerance still labels the last sample as the upper bearing.
                        if (H >= L1 - 0.001 )
                            RudderStockGraph.Add(new RudderStockGraphEntry("upper bearing", H, Mb, Zx));
                        else
                            RudderStockGraph.Add(new RudderStockGraphEntry("", H, Mb, Zx));
                    }
                }
                // The neck bearing point is inserted once, just before the sample that would pass
                // L2. AddedL2 stops it being added again on later iterations.
                if (H + H1 > L2 && !AddedL2) {
                    // For type 5, the stock is evaluated 0.1 mm below and 0.1 mm above L2, giving
                    // two graph points either side of the neck bearing.
                    if (RudderType == 5) {
                        GetRudderStockValues(0, L1, L2, L3, L2 - 0.1, out Mb, out Zx);
                        if (Mb < 1E+99 && Zx < 1E+99) RudderStockGraph.Add(new RudderStockGraphEntry("", L2 - 0.1, Mb, Zx));
                        GetRudderStockValues(0, L1, L2, L3, L2 + 0.1, out Mb, out Zx);
                        if (Mb < 1E+99 && Zx < 1E+99) RudderStockGraph.Add(new RudderStockGraphEntry("neck bearing", L2 + 0.1, Mb, Zx));
                        AddedL2 = true;
                    } else {
                        GetRudderStockValues(0, L1, L2, L3, L2, out Mb, out Zx);
                        // For types 1 and 2, the neck value is computed but not added to the
                        // graph.
                        if (RudderType != 1 && RudderType != 2 && Mb < 1E+99 && Zx < 1E+99) RudderStockGraph.Add(new RudderStockGraphEntry("neck bearing", L2, Mb, Zx));
                        AddedL2 = true;
                    }
                }
                // A marked item is handled when the next step reaches its height, and only if that
                // height lies within [L3, L1]. Its Marker is then cleared so it is evaluated once.
                // Items outside the range keep their marker and get no values. An item with an
                // empty Section and height 1250 is labelled "Section at 1250 mm".
                foreach (var item in StockList) {
                    if (item.Marker && H + H1 >= item.Height && item.Height >= L3 && item.Height <= L1) {
                        GetRudderStockValues(0, L1, L2, L3, item.Height, out Mb, out Zx);
                        item.SMb = Mb;
                        item.Ds = Zx;
                        if (item.Section != "") section = item.Section;
                        else section = string.Format("Section at {0:0} mm", item.Height);
                        if (Mb < 1E+99 && Zx < 1E+99) RudderStockGraph.Add(new RudderStockGraphEntry(section, item.Height, Mb, Zx));
                        item.Marker = false;
                    }
                }
                // H advances after the marked sections, so sections are evaluated between the
                // current sample and the next.
                H += H1;
            }

            return true;
        }

        /// <summary>
        /// Sets only the section label; no rule function is called.
        /// </summary>
        private bool RefreshRudderDesign()
        {
            RulesInfo = "Rudder Design";
            return true;
        }

        private bool RefreshHorizontalFlangeCoupling()
        {
            // The bolt results feed later calls. The combined stress from the bolt check is reused
            // for both flange thickness checks.
            RulesInfo = "Horizontal Flange Coupling";
            double rEL2, MSfReH, dX1 = 0;
            int dErrorCode;
            // rEL2 from the first call is an input to the second call.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_4_1_1(1, StockPintleREH0, 10, Mtrd, out rEL2, out dErrorCode, messageLog);
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_4_1_2_dc(1, rEL2, FlangeMb, Mtrd, out dX1, out dErrorCode, messageLog);

            MSfReH = FlangeDs.ValueInMillimeter;
            int nMin = 0;
            double dMin = 0;
            double sigmAComb = 0;
            double dOut = 0;
            double MSfBT = 0;
            // Returns the minimum bolt count and diameter and a combined stress. The diameter
            // sizes the outside width, and the stress feeds both flange thickness calls.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_2_1_db(1, MSfReH, BoltsK, StockShaftK, FlangeN, FlangeE.ValueInMillimeter, out nMin, out dMin, out sigmAComb, out dErrorCode, messageLog);
            BoltsNMin = nMin; BoltsDMin = dMin;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_2_4(1, dMin, out dOut, out dErrorCode, messageLog);
            BoltsOutsideWidthMin = dOut;
            // On error, the generic symbol names kf and kb in the log are replaced with the model
            // property names, so messages point to the user inputs.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_2_2_tf(1, sigmAComb, StockShaftK, BoltsK, out MSfBT, out dErrorCode, messageLog); if (dErrorCode >0) MessageLogReplaceName("ERROR", "kf", "StockShaftK"); if (dErrorCode >0) MessageLogReplaceName("ERROR", "kb", "BoltsK");
            StockFlangeTMin = MSfBT;
            // The same rule runs again with FlangeK in place of StockShaftK, giving the
            // rudder-side flange thickness.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_2_2_tf(1, sigmAComb, FlangeK, BoltsK, out MSfBT, out dErrorCode, messageLog); if (dErrorCode > 0) MessageLogReplaceName("ERROR", "kf", "FlangeK");
            RudderFlangeTMin = MSfBT;
            double facRho = 0, facRhoRudder = 0;
            // The root thickness rule runs once with FlangeD and StockShaftK for the stock side,
            // then with FlangeDr and FlangeK for the rudder side. Each call also returns a fillet
            // radius.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_2_3_tf(1, StockShaftK, FlangeMb, FlangeA.ValueInMillimeter, FlangeD.ValueInMillimeter, FlangeFilletStock.ValueInMillimeter, out facRho, out MSfBT, out dErrorCode, messageLog); if (dErrorCode > 0) MessageLogReplaceName("ERROR", "kf", "StockShaftK");
            StockFlangeRootTMin = MSfBT; FilletStockRfMin = facRho;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_2_3_tf(1, FlangeK, FlangeMb, FlangeA.ValueInMillimeter, FlangeDr.ValueInMillimeter, FlangeFilletStock.ValueInMillimeter, out facRhoRudder, out MSfBT, out dErrorCode, messageLog); if (dErrorCode > 0) MessageLogReplaceName("ERROR", "kf", "FlangeK");
            RudderFlangeRootTMin = MSfBT; FilletRudderRfMin = facRhoRudder;
            return true;
        }

        private bool RefreshHornPintleCoupling()
        {
            RulesInfo = "Horn Pintle Coupling";
            double sigmaBearing=0, sigmaShearGrip=0, pAll = 0, req_pR_1 = 0, mu_a = 0;
            double Dm = ConeDm2.ValueInMillimeter;
            double Do = ConeDo2.ValueInMillimeter;
            double Du = ConeDu2.ValueInMillimeter;
            double L = ConeL2.ValueInMillimeter;
            double Db = HubD2.ValueInMillimeter;
            double dg = Slugdg2.ValueInMillimeter;
            bool oiy = ConeOilInjection2;
            double la = PintleLa2.ValueInMeter;
            int dErrorCode= 0;
            // Mb2 is copied from ConeMb2 before the surface pressure call, which reads Mb2.
            Mb2 = ConeMb2;
            double dPi = 0;
            // From edition 202107 onward the horn-specific BHorn is the input; earlier editions
            // use B_.
            if (GetRuleEdition() >= 202107) RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, BHorn, StockPintleK2, out dPi, out dErrorCode, messageLog);
            else RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, B_, StockPintleK2, out dPi, out dErrorCode, messageLog);
            ConeDp2 = dPi;
            string taper = "", taperReq = "";
            // The taper check returns strings, the actual and the required taper, and takes the
            // oil injection flag as its second argument.
            if (ConeOilInjection2) {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(1, true, Do, Du, L, out taper, out taperReq, out dErrorCode, messageLog);
            } else {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(1, false, Do, Du, L, out taper, out taperReq, out dErrorCode, messageLog);
            }
            ConeTaper2 = taper;
            ConeTaperReq2 = taperReq;
            // The moment coefficient here is the constant 0.15, while the stern and heel methods
            // pass ConeMomCoeff1 and ConeMomCoeff3. The returned allowable pressure pAll is used
            // again in the push-up call.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_4(1, 0, Dm, L, 0.15, Mb2, HubREH2, Db, out sigmaBearing, out sigmaShearGrip, out mu_a, out pAll, out dErrorCode, messageLog);
            SurfPresAllowed2 = pAll;
            int dErrorCode_OilInjection = 0;
            int dErrorCode_Alternative = 0;
            int dErrorCode_None = 0;
            // There are three edition bands. From 202407 the oil injection flag and la are passed.
            // From 202107 BHorn is passed with false and 0. Earlier editions use B1_. Each band
            // writes its error code into its own variable.
            if (GetRuleEdition() >= 202407)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, BHorn, Do, Dm, L, oiy, la, out req_pR_1, out dErrorCode_OilInjection, messageLog);
            }
            else if (GetRuleEdition() >= 202107)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, BHorn, Do, Dm, L, false, 0, out req_pR_1, out dErrorCode_Alternative, messageLog);      //Alternative II
            }
            else
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, B1_, Do, Dm, L, false, 0, out req_pR_1, out dErrorCode_None, messageLog);          //Alternative I
            }

            SurfPresReq2 = req_pR_1;
            // alpha starts at 12 and p_a at 0.1. Both are passed by ref, so these are the values
            // the rule functions receive and may replace before the push-up call uses them.
            double estPushUp = 0, reqPushUp = 0, estPushForceRK = 0; double alpha = 12, p_a = 0.1;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha(1, Dm, Db, ref alpha, ref dErrorCode, messageLog);
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5(1, Do, Du, L, ref p_a, ref dErrorCode, messageLog);
            // The push-up call needs req_pR_1 and pAll from the calls above, so it must stay after
            // them. The horn coupling passes 0.02 where the other couplings pass ConePullCoeff.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_5(1, false, req_pR_1, 0, pAll, L, Dm, alpha, p_a,0.02, ref reqPushUp, ref estPushUp, ref estPushForceRK, ref dErrorCode, messageLog);
            PushUpLengthReq2 = reqPushUp; PushUpLengthAllowed2 = estPushUp; EstPushForce2 = estPushForceRK;
            double slugdgReq = 0, slughnReq = 0, slugdnReq = 0;
            // Computes the required slug dimensions from the cone diameters and the given dg.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_7(1, Do, Du, dg, ref slugdgReq, ref slughnReq, ref slugdnReq, ref dErrorCode, messageLog);
            SlugdgReq2 = slugdgReq; SlughnReq2 = slughnReq; SlugdnReq2 = slugdnReq;

            return true;
        }

        /// <summary>
        /// Follows the same sequence as the horn coupling on the suffix-1 properties with BStern.
        /// It uses ConeMomCoeff1 and ConePullCoeff1 in place of the horn's constants.
        /// </summary>
        private bool RefreshSternPintleCoupling() {
            RulesInfo = "Stern Pintle Coupling";
            double sigmaBearing = 0, sigmaShearGrip = 0, pAll = 0, req_pR_1 = 0, mu_a = 0;
            double Dm = ConeDm1.ValueInMillimeter;
            double Do = ConeDo1.ValueInMillimeter;
            double Du = ConeDu1.ValueInMillimeter;
            double L = ConeL1.ValueInMillimeter;
            double Db = HubD1.ValueInMillimeter;
            double dg = Slugdg1.ValueInMillimeter;
            bool oiy = ConeOilInjection1;
            double la = PintleLa1.ValueInMeter;
            int dErrorCode= 0;
            Mb1 = ConeMb1;
            double dPi = 0;
            // Editions from 202107 use BStern; earlier ones use the shared B_.
            if (GetRuleEdition() >= 202107) RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, BStern, StockPintleK1, out dPi, out dErrorCode, messageLog);
            else RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, B_, StockPintleK1, out dPi, out dErrorCode, messageLog);
            ConeDp1 = dPi;
            string taper = "", taperReq = "";
            if (ConeOilInjection1)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(1, true, Do, Du, L, out taper, out taperReq, out dErrorCode, messageLog);
            }
            else
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(1, false, Do, Du, L, out taper, out taperReq, out dErrorCode, messageLog);
            }
            ConeTaper1 = taper;
            ConeTaperReq1 = taperReq;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_4(1, 0, Dm, L, ConeMomCoeff1, Mb1, HubREH1, Db, out sigmaBearing, out sigmaShearGrip, out mu_a, out pAll, out dErrorCode, messageLog);
            SurfPresAllowed1 = pAll;
            int dErrorCode_OilInjection = 0;
            int dErrorCode_Alternative = 0;
            int dErrorCode_None = 0;
            // The same three edition bands as the horn coupling apply, here with BStern.
            if (GetRuleEdition() >= 202407)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, BStern, Do, Dm, L, oiy, la, out req_pR_1, out dErrorCode_OilInjection, messageLog);
            }
            else if (GetRuleEdition() >= 202107)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, BStern, Do, Dm, L, false, 0, out req_pR_1, out dErrorCode_Alternative, messageLog);      //Alternative II
            }
            else
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, B1_, Do, Dm, L, false, 0, out req_pR_1, out dErrorCode_None, messageLog);          //Alternative I
            }

            SurfPresReq1 = req_pR_1;

            double estPushUp = 0, reqPushUp = 0, estPushForceRK = 0; double alpha = 12, p_a = 0.1;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha(1, Dm, Db, ref alpha, ref dErrorCode, messageLog);
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5(1, Do, Du, L, ref p_a, ref dErrorCode, messageLog);
            // This call depends on req_pR_1 and pAll from above. alpha and p_a hold the defaults
            // 12 and 0.1 unless the preceding calls changed them.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_5(1, false, req_pR_1, 0, pAll, L, Dm, alpha, p_a, ConePullCoeff1, ref reqPushUp, ref estPushUp, ref estPushForceRK, ref dErrorCode, messageLog);
            PushUpLengthReq1 = reqPushUp; PushUpLengthAllowed1 = estPushUp; EstPushForce1 = estPushForceRK;
            double slugdgReq = 0, slughnReq = 0, slugdnReq = 0;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_7(1, Do, Du, dg, ref slugdgReq, ref slughnReq, ref slugdnReq, ref dErrorCode, messageLog);
            SlugdgReq1 = slugdgReq; SlughnReq1 = slughnReq; SlugdnReq1 = slugdnReq;

            return true;
        }

        /// <summary>
        /// Follows the same sequence on the suffix-3 properties with BHeel, ConeMomCoeff3 and
        /// ConePullCoeff3.
        /// </summary>
        private bool RefreshHeelPintleCoupling() {
            RulesInfo = "Heel Pintle Coupling";
            double sigmaBearing = 0, sigmaShearGrip = 0, pAll = 0, req_pR_1 = 0, mu_a = 0;
            double Dm = ConeDm3.ValueInMillimeter;
            double Do = ConeDo3.ValueInMillimeter;
            double Du = ConeDu3.ValueInMillimeter;
            double L = ConeL3.ValueInMillimeter;
            double Db = HubD3.ValueInMillimeter;
            double dg = Slugdg3.ValueInMillimeter;
            bool oiy = ConeOilInjection3;
            double la = PintleLa3.ValueInMeter;
            int dErrorCode=0;
            Mb3 = ConeMb3;
            double dPi = 0;
            if (GetRuleEdition() >= 202107) RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, BHeel, StockPintleK3, out dPi, out dErrorCode, messageLog);
            else RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, B_, StockPintleK3, out dPi, out dErrorCode, messageLog);
            ConeDp3 = dPi;
            string taper = "", taperReq = "";
            if (ConeOilInjection3) {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(1, true, Do, Du, L, out taper, out taperReq, out dErrorCode, messageLog);
            } else {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(1, false, Do, Du, L, out taper, out taperReq, out dErrorCode, messageLog);
            }
            ConeTaper3 = taper;
            ConeTaperReq3 = taperReq;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_4(1, 0, Dm, L, ConeMomCoeff3, Mb3, HubREH1, Db, out sigmaBearing, out sigmaShearGrip, out mu_a, out pAll, out dErrorCode, messageLog);
            SurfPresAllowed3 = pAll;
            int dErrorCode_OilInjection = 0;
            int dErrorCode_Alternative = 0;
            int dErrorCode_None = 0;
            // The same three edition bands apply, here with BHeel.
            if (GetRuleEdition() >= 202407)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, BHeel, Do, Dm, L, oiy, la, out req_pR_1, out dErrorCode_OilInjection, messageLog);
            }
            else if (GetRuleEdition() >= 202107)
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, BHeel, Do, Dm, L, false, 0, out req_pR_1, out dErrorCode_Alternative, messageLog);      //Alternative II
            }
            else
            {
                RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_2_2(1, B1_, Do, Dm, L, false, 0, out req_pR_1, out dErrorCode_None, messageLog);          //Alternative I
            }

            SurfPresReq3 = req_pR_1;
            double estPushUp = 0, reqPushUp = 0, estPushForceRK = 0; double alpha = 12, p_a = 0.1;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha(1, Dm, Db, ref alpha, ref dErrorCode, messageLog);
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_5(1, Do, Du, L, ref p_a, ref dErrorCode, messageLog);
            // The heel push-up results are taken from the same chain of ref values as in the other
            // couplings.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_5_5(1, false, req_pR_1, 0, pAll, L, Dm, alpha, p_a, ConePullCoeff3, ref reqPushUp, ref estPushUp, ref estPushForceRK, ref dErrorCode, messageLog);
            PushUpLengthReq3 = reqPushUp; PushUpLengthAllowed3 = estPushUp; EstPushForce3= estPushForceRK;
            double slugdgReq = 0, slughnReq = 0, slugdnReq = 0;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_6_4_7(1, Do, Du, dg, ref slugdgReq, ref slughnReq, ref slugdnReq, ref dErrorCode, messageLog);
            SlugdgReq3 = slugdgReq; SlughnReq3 = slughnReq; SlugdnReq3 = slugdnReq;
            return true;
        }

        private bool RefreshBladeConnections()
        {
            // Sets only the section label; no rule function is called.
            RulesInfo = "Blade Connections";
            return true;
        }

        /// <summary>
        /// Works in metres. L1 = Hc − Hh and L2 = Hn − Hc are clamped at zero, and L3 = Hn − RaVcg
        /// is not clamped. For example, Hh = 0, Hc = 2, Hn = 5 and RaVcg = 1.5 give 3.5 / 5, so the
        /// result is 0.7 × CrMax. If L1 + L2 is zero, the double division yields an infinity or NaN
        /// rather than throwing.
        /// </summary>
        private double GetRudderHornB1() {
            double L1 = Math.Max(Hc.ValueInMeter - Hh.ValueInMeter, 0);
            double L2 = Math.Max(Hn.ValueInMeter - Hc.ValueInMeter, 0);
            double L3 = Hn.ValueInMeter - RaVcg.ValueInMeter;
            return CrMax * L3 / (L1 + L2);
        }
        /// <summary>
        /// The total moment is iB1 × height, plus HornB2 × (height − i2ndBearingHeight) once the
        /// height reaches that bearing. For example, iB1 = 100, HornB2 = 50, a bearing at 2 and
        /// height 3 give 300 + 50 = 350. The modulus then comes from rule 9.2.1, called with 0 as
        /// its first argument.
        /// </summary>
        private void GetRudderHornZx(double iHeight, double i2ndBearingHeight, double iB1, double ik, out double oMbTot, out double oZx)
        {
            double dMb, dMbrh;
            if (iHeight < i2ndBearingHeight) dMb = 0;
            else dMb = HornB2 * (iHeight - i2ndBearingHeight);
            dMbrh = iB1 * iHeight;
            oMbTot = (dMbrh) + dMb;
            int dErrorCode;
            double M_r;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_9_2_1(0, oMbTot, ik, out oZx, out M_r, out dErrorCode, messageLog);
        }
        /// <summary>
        /// Computes shear and thickness for the horn, then samples moment and modulus at six
        /// heights from the horn bearing to the horn base. It also adds an upper horn bearing point
        /// and the marked HornList sections.
        /// </summary>
        public bool RefreshRudderHorn()
        {
            RulesInfo = "Rudder Horn";
            int dErrorCode;
            double y, SfReH, Mb, Zx = 0;
            double dShear, dCurrentY = 0;
            double a = 0;
            bool oneTimeIt = false;
            string section;
            double k;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k(1, HornREH, 10, out k, out dErrorCode, messageLog);
            // Renames ReH to REH in error messages so the log matches the model's property name.
            if (dErrorCode > 0) MessageLogReplaceName("ERROR", "ReH", "REH");
            if (HornF1 <= 0.001)
                messageLog.AddError("ERROR", "HornF1", null);
            // B1 is either derived from the rudder geometry or taken directly from the HornB1
            // input.
            if (B1AccordingRules)
                HornB1Calc = this.GetRudderHornB1();
            else
                HornB1Calc = HornB1;
            // With the 2-conjugate option, SfReH is the upper bearing height, HornHeight −
            // HornLambda. Otherwise it is set 1000 m above the horn top. That keeps the HornB2
            // term zero at every sampled height and means the upper-bearing point is never
            // reached.
            if (HornIs2Conjugate)
                SfReH = HornHeight.ValueInMeter - HornLambda.ValueInMeter;
            else
                SfReH = HornHeight.ValueInMeter + 1000;
            // k is HornF1. From RuleVersion 201906 onward it is forced to 1 when the welded butt
            // joint condition is set.
            k = HornF1;
            if (RuleVersion >= 201906 && HornWeldedButJointCondition)
                k = 1;
            // This is the same rule function used in GetRudderHornZx, called here with 1 as the
            // moment argument. Its second output becomes HornShear.
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_9_2_1(1, 1, k, out y, out dShear, out dErrorCode, messageLog);
            HornShear = dShear;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_9_2_3_t(1, ScantLen, k, out a, out dErrorCode, messageLog);
            HornT = a;

            foreach (var item in HornList) item.Marker = true;

            int identles;
            double cur_step;

            identles = 5;
            // HornHeight is split into 5 steps in metres. For example, 2.5 m gives samples at 0,
            // 0.5, …, 2.5, which are stored in the graph in millimetres (×1000).
            cur_step = (HornHeight.ValueInMeter / identles);
            dCurrentY = 0;
            HornListGraph.Clear();
            for (var i = 0; i < (identles + 1); i++) {
                this.GetRudderHornZx((dCurrentY), SfReH, HornB1Calc, k, out Mb, out Zx);
                if (Mb < 1E+99 && Zx < 1E+99) {
                    if (i == 0) HornListGraph.Add(new HornGraphEntry("horn bearing", (dCurrentY) * 1000, Mb, Zx));
                    else {
                        // A tolerance of 0.00001 m catches the top sample despite floating-point
                        // error in the accumulated step, so it is labelled as the horn base.
                        if (dCurrentY >= (HornHeight.ValueInMeter - 0.00001))
                            HornListGraph.Add(new HornGraphEntry("horn base", (dCurrentY) * 1000, Mb, Zx));
                        else
                            HornListGraph.Add(new HornGraphEntry("intermediate section", (dCurrentY) * 1000, Mb, Zx));
                    }
                }

                // The upper horn bearing point is added once, when the next step would reach
                // SfReH. oneTimeIt blocks any repeat.
                if ((dCurrentY) + cur_step >= SfReH && oneTimeIt == false) {
                    this.GetRudderHornZx(SfReH, SfReH, HornB1Calc, k, out Mb, out Zx);
                    oneTimeIt = true;
                    if (Mb < 1E+99 && Zx < 1E+99) {
                        HornListGraph.Add(new HornGraphEntry("upper horn bearing", SfReH * 1000, Mb, Zx));
                    }
                }

                foreach (var item in HornList) {
                    // Item heights are in millimetres and are divided by 1000 to compare with the
                    // metre-based loop. Only marked items within 0 to HornHeight that the next
                    // step reaches are evaluated, each once.
                    if (item.Marker && ((dCurrentY) + cur_step >= item.Height / 1000) && (item.Height / 1000 >= 0) && (item.Height / 1000 <= HornHeight.ValueInMeter)) {
                        this.GetRudderHornZx(item.Height / 1000, SfReH, HornB1Calc, k, out Mb, out Zx);
                        item.MbHorn = Mb;
                        item.Zx = Zx;
                        if (item.Section != "") section = item.Section;
                        else section = string.Format("Section at {0:0} mm", item.Height);
                        if (Mb < 1E+99 && Zx < 1E+99) {
                            HornListGraph.Add(new HornGraphEntry(section, item.Height, Mb, Zx));
                        }
                        item.Marker = false;
                    }
                }
                dCurrentY += cur_step;
                // Stops before sampling beyond the horn height if accumulated steps overshoot it.
                if (dCurrentY > HornHeight.ValueInMeter) break;
            }
            // Takes Zx from the last GetRudderHornZx call. That is the horn base unless a marked
            // section was evaluated later in the final iteration.
            HornModulus = Zx;
            return true;
        }

        private bool RefreshHornPintleBearing() {
            RulesInfo = "Horn Pintle Bearing";
            double sigmaBearingA, BearingClearance, tV, tlR, hornGapL;
            // From edition 202107 onward, BHorn is passed as both the force and the B argument of
            // CalcBearing. Earlier editions pass PintHornP and B_. The last output is not stored
            // here.
            if (GetRuleEdition() >= 202107)
                CalcBearing(PintHornPm, BHorn, BHorn, PintHornDb.ValueInMillimeter, BearingHornK, PintHornK, out sigmaBearingA, out BearingClearance, out tV, out tlR, out hornGapL);
            else
                CalcBearing(PintHornPm, PintHornP, B_, PintHornDb.ValueInMillimeter, BearingHornK, PintHornK, out sigmaBearingA, out BearingClearance, out tV, out tlR, out hornGapL);
            PintHornReqAb = sigmaBearingA;
            PintHornReqClearance = BearingClearance;
            PintHornReqTv = tV;
            PintHornReqTgr = tlR;
            return true;
        }

        private bool RefreshHeelPintleBearing()
        {
            RulesInfo = "Heel Pintle Bearing";
            double sigmaBearingA, BearingClearance, tV, tlR, hornGapL;
            // Same edition split as the horn bearing, using BHeel or PintHeelP with B_. Unlike the
            // horn and neck bearings, the fifth output is stored in PintHeelDp.
            if (GetRuleEdition() >= 202107) CalcBearing(PintHeelPm, BHeel, BHeel, PintHeelDb.ValueInMillimeter, BearingHeelK, PintHeelK, out sigmaBearingA, out BearingClearance, out tV, out tlR, out hornGapL);
            else CalcBearing(PintHeelPm, PintHeelP, B_, PintHeelDb.ValueInMillimeter, BearingHeelK, PintHeelK, out sigmaBearingA, out BearingClearance, out tV, out tlR, out hornGapL);
            PintHeelReqAb = sigmaBearingA;
            PintHeelReqClearance = BearingClearance;
            PintHeelReqTv = tV;
            PintHeelReqTgr = tlR;
            PintHeelDp = hornGapL;
            return false;
        }

        /// <summary>
        /// Runs the bearing rules in sequence. The minimum thickness feeds the required thickness
        /// from iB. Clearance comes from the diameter idb. The bearing area comes from iF and iPm.
        /// tgr comes from the rudder type, iF and ik. odp comes from the same pintle diameter rule
        /// the couplings use, applied to iB and ikp.
        /// </summary>
        private bool CalcBearing(double iPm, double iF, double iB, double idb, double ik, double ikp, out double oAb, out double otclear, out double otv, out double otgr, out double odp)
        {
            int dErrorCode=0;
            double t = 0, p = 0, S_Ab = 0;
            double tmin = 0, T_c = 0;
            GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_8_1_1_tmin(1, out tmin, out T_c, out dErrorCode, messageLog);
            GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_8_1_2_t(1, iB, tmin, out t, out dErrorCode, messageLog);
            otv = t;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_8_4_1_tclear(1, idb, out p, out dErrorCode, messageLog);
            otclear = p;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_8_2_1_Ab(1, iF, iPm, out S_Ab, out dErrorCode, messageLog);
            oAb = S_Ab;
            int rudderType;
            double tG = 0;
            rudderType = this.RudderType;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_8_3_2_tgr(1, rudderType, iF,ik , out tG, out dErrorCode, messageLog);
            otgr = tG;
            double ikpx = 0;
            RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_7_1_1(1, iB, ikp, out ikpx, out dErrorCode, messageLog);
            odp = ikpx;
            return true;
        }

        private bool RefreshNeckBearing() {
            RulesInfo = "Neck Bearing";
            double sigmaBearingA, BearingClearance, tV, tlR, hornGapL;
            
            // Same edition split as the other bearings, using BNeck or PintNeckP with B_. The
            // fifth output is discarded.
            if (GetRuleEdition() >= 202107)
                CalcBearing(PintNeckPm, BNeck, BNeck, PintNeckDb.ValueInMillimeter, BearingNeckK, PintNeckK, out sigmaBearingA, out BearingClearance, out tV, out tlR, out hornGapL);
            else 
                CalcBearing(PintNeckPm, PintNeckP, B_, PintNeckDb.ValueInMillimeter, BearingNeckK, PintNeckK, out sigmaBearingA, out BearingClearance, out tV, out tlR, out hornGapL);
            PintNeckReqAb = sigmaBearingA;
            PintNeckReqClearance = BearingClearance;
            PintNeckReqTv = tV;
            PintNeckReqTgr = tlR;
            return true;
        }
    }
}
