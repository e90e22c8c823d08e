/*
 * Collects the model's negative-input messages into one list per component group and drops those
 * that the current configuration flags make irrelevant. It then merges in the fatigue models' own
 * negative-value messages and writes the non-empty result as a headed report into the
 * FlowDocument. The order is fixed: classification by key first, then the post-loop clears, then
 * the push-pull rod merge, then the fatigue appends, and output last. The same lists feed both the
 * document and DataModel.ErrorCollection, so both always hold the same messages in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// This class generates calculation results as a flowdocument for the CPM calc page
    /// </summary>
    public partial class ResultGenerator
    {
        #region Warning Handling

        /// <summary>
        /// Generate an error message when some values given are negative
        /// </summary>
        private void GenerateNegativeValueError(FlowDocument doc)
        {
            #region create warning lists
            // Each list becomes its own headed section, so the list a message lands in decides
            // where it is shown. The push-pull rod gets six sublists because each sub-feature has
            // its own relevance flag.
            List<string> warningListGeneral = new List<string>();
            List<string> warningListServo = new List<string>();
            List<string> warningListServoCyl = new List<string>();
            List<string> warningListBbBolts = new List<string>();
            List<string> warningListBladeCarrier = new List<string>();
            List<string> warningListCrPin = new List<string>();
            List<string> warningListBlock = new List<string>();
            List<string> warningListPushPull = new List<string>();
            List<string> pushPullRodMainWarningList = new List<string>();
            List<string> pushPullRodNotchWarningList = new List<string>();
            List<string> pushPullRodWeldWarningList = new List<string>();
            List<string> pushPullRodBoltedFlangeWarningList = new List<string>();
            List<string> pushPullRodThreadedConnectionWarningList = new List<string>();
            List<string> pushPullRodShrinkFitWarningList = new List<string>();
            List<string> warningListIceClass = new List<string>();
            #endregion

            #region errors check


            // Only the key is used to classify and only the value is stored. A key matched by no
            // case is dropped silently, so a new input must be added to a case here before its
            // message can ever be reported.
            foreach (KeyValuePair<string, string> pair in model.GetNegativeInputError())
            {
                // Matching is an exact, case-sensitive string comparison that includes Greek
                // letters, spaces and the markup in the push-pull modulus key. A key differing by
                // one character falls through to no case.
                switch (pair.Key)
                {
                    #region general

                    // General propeller and blade inputs are reported with no configuration
                    // condition.
                    case "P":
                    case "N":
                    case "Tho":
                    case "NHCdyn":
                    case "Nss":
                    case "Npitch":
                    case "Sf_Max":
                    case "Sf_Hyd ":
                    case "Sf_servo":
                    case "Sf_ss":
                    case "Sf_Pitch":
                    case "Sf_HCdyn":
                    case "Z":
                    case "Dp":
                    case "C60":
                    case "Dflange":
                    case "Wblade":
                    case "Rgrav":
                    case "ΔRatt":
                    case "CTHmax":
                    case "CFtmax":
                    case "EAR":
                    case "rRoot":
                    case "H0.7des":
                    case "Hmcr":
                    case "Hflange":
                        warningListGeneral.Add(pair.Value);
                        break;

                    // Mt is only reported when NhcDyn is positive. For example, with NhcDyn = 0 a
                    // negative Mt message is discarded.
                    case "Mt":
                        if (model.NhcDyn > 0) warningListGeneral.Add(pair.Value);
                        break;

                    #endregion

                    #region servo

                    // Servo dimensions and pressures are reported unconditionally.
                    case "Dservo":
                    case "Drod_fwd":
                    case "Drod_aft":
                    case "Pdes":
                    case "Poper":
                    case "Pnorm":
                        warningListServo.Add(pair.Value);
                        break;

                    // These two are kept only when Hubpress is set; otherwise their messages are
                    // discarded.
                    case "PIntPress":
                    case "DCrDisk":
                        if (model.Hubpress) warningListServo.Add(pair.Value);
                        break;

                    #endregion

                    #region clamping/servo cyl


                    // Cylinder inputs share a list with the clamping bolts, and the whole list is
                    // cleared after the loop when the servo is not located in the hub.
                    case "Ts_cyl":
                    case "Ts_end":
                    case "Hcyl":
                    case "Kshape":
                    case "σy_cyl":
                    case "Ptest":
                        warningListServoCyl.Add(pair.Value);
                        break;


                    // Clamping bolt messages must pass two tests: IsClampingBoltsRelevant here,
                    // and later the servo-in-hub check that can clear the whole list.
                    case "Mcblt":
                    case "Dcblt":
                    case "Ncblt":
                    case "Kcblt":
                    case "σy_cblt":
                    case "σ0_cblt":
                        if (model.IsClampingBoltsRelevant)
                            warningListServoCyl.Add(pair.Value);
                        break;

                    #endregion

                    #region blade bolts


                    // Blade bolt and shear pin inputs share one list and are reported
                    // unconditionally.
                    case "Dbb_shank":
                    case "Nbb_fwd":
                    case "Nbb_aft":
                    case "PCDbb":
                    case "Rtilt":
                    case "βmax":
                    case "βmean":
                    case "Ubb":
                    case "μbb":
                    case "Kbb":
                    case "Ksup_max":
                    case "Ksup_mean":
                    case "σy_bb":
                    case "σ0_bb":
                    case "DShPin":
                    case "DiShPin":
                    case "NShPin":
                    case "PCDShPin":
                    case "σy_ShPin":
                        warningListBbBolts.Add(pair.Value);
                        break;

                    // The thread pitch is only checked when SpecifyBoltThreadPitch is set.
                    case "Pitchbb":
                        if (model.SpecifyBoltThreadPitch) warningListBbBolts.Add(pair.Value);
                        break;

                    case "Ksup_tilt_Ff":
                    case "Ksup_tilt_Fb":
                    case "Ksup_tilt_Fex":
                        // The tilt support factors are skipped for no ice class and IceC.
                        // Every other class keeps them.
                        if (model.IceClass != IceClassEnum.NoIceClass && model.IceClass != IceClassEnum.IceC)
                        {
                            warningListBbBolts.Add(pair.Value);
                        }
                        break;
                    #endregion

                    #region blade carrier


                    // Blade carrier geometry, friction and strengths are reported unconditionally.
                    case "Chcr":
                    case "Dblc":
                    case "Diblc":
                    case "Bblc":
                    case "Tblc":
                    case "μblc":
                    case "Rablc":
                    case "σy_blc":
                    case "σu_blc":
                        warningListBladeCarrier.Add(pair.Value);
                        break;


                    // The fillet radius message is dropped when the blade carrier notch type is
                    // Other.
                    case "Rfblc":
                        if (model.NotchTypeBladeCarrier != NotchTypeForGeometricalStressEnum.Other)
                            warningListBladeCarrier.Add(pair.Value);
                        break;

                    #endregion

                    #region cr pin

                    // Crank pin geometry, angles and strengths are reported unconditionally.
                    case "Dcrp":
                    case "Hcrp":
                    case "HcrpRel":
                    case "Rcrp":
                    case "Racrp":
                    case "Rfcrp":
                    case "βcr":
                    case "φMCR":
                    case "φss":
                    case "σy_crp":
                    case "σu_crp":
                        warningListCrPin.Add(pair.Value);
                        break;


                    // φMech is kept only when IsReliefValveForExternalLoad is set.
                    case "φMech":
                        if (model.IsReliefValveForExternalLoad)
                            warningListCrPin.Add(pair.Value);
                        break;

                    #endregion

                    #region guide block

                    // Guide block and retaining wall inputs share one list and one section.
                    case "Bgb":
                    case "Hgb":
                    case "σy_gb":
                    case "βgb":
                    case "Trw":
                    case "Hrw":
                    case "Hrw_rel":
                    case "Rfrw":
                    case "Rarw":
                    case "βrw":
                    case "σy_rw":
                    case "σu_rw":
                        warningListBlock.Add(pair.Value);
                        break;

                    #endregion

                    #region Push Pull Rod

                    // Main rod inputs are kept here unconditionally; GetPushPullRodList later
                    // clears them when the rod is not relevant.
                    case "Dpp":
                    case "Dipp":
                    case "Dpp_min":
                    case "Dipp_min":
                    case "σy_pp":
                    case "σu_pp":
                    case "E<sub>pp</sub>":
                    case "Ssf":
                    case "μpp":
                        pushPullRodMainWarningList.Add(pair.Value);
                        break;


                    // These survive only if GetPushPullRodList finds the notch relevant, the rod
                    // relevant and the notch type fillet.
                    case "Dnotch_pp":
                    case "Dpps":
                    case "Dinotch_pp":
                    case "Rfpp":
                    case "Rapp":
                        pushPullRodNotchWarningList.Add(pair.Value);
                        break;

                    // Sleeve strengths need IsNodeLocationOnSleeve here, and then pass the same
                    // notch filters as the other notch inputs.
                    case "σy_sleeve_notch":
                    case "σu_sleeve_notch":
                        if (model.IsNodeLocationOnSleeve)
                            pushPullRodNotchWarningList.Add(pair.Value);
                        break;
                    // Weld diameters are filtered later by the weld relevance flag.
                    case "Dweld_pp":
                    case "Diweld_pp":
                        pushPullRodWeldWarningList.Add(pair.Value);
                        break;

                    // Bolted flange inputs are filtered later by the bolted flange relevance flag.
                    case "Dpp_flbolt":
                    case "Kpp_flbolt":
                    case "σy_pp_flbolt":
                    case "σ0_pp_flbolt":
                        pushPullRodBoltedFlangeWarningList.Add(pair.Value);
                        break;

                    // Threaded connection inputs, including the sleeve yield strength, are
                    // filtered later by the threaded connection flag.
                    case "Dopp_thr":
                    case "Dpp_thr":
                    case "Dipp_thr":
                    case "Lpp_thr":
                    case "σy_sleeve":
                        pushPullRodThreadedConnectionWarningList.Add(pair.Value);
                        break;

                    // Npp_flBolt is grouped here, so its message follows the shrink fit relevance,
                    // not the bolted flange one.
                    case "Dcross":
                    case "Tcross":
                    case "Dppconn":
                    case "Dippconn":
                    case "Ecross":
                    case "νCross":
                    case "νpp":
                    case "Npp_flBolt":
                    case "δ":
                        pushPullRodShrinkFitWarningList.Add(pair.Value);
                        break;
                    #endregion

                    #region Ice Class

                    // Ice class inputs are collected unconditionally; the whole list is cleared
                    // after the loop when no ice class is selected. This uses IceClassSelected,
                    // whereas the tilt support factors above test the IceClass value.
                    case "I":
                    case "C70":
                    case "C80":
                    case "RSFf":
                    case "RSFb":
                    case "β_tilt_Ff":
                    case "β_tilt_Fb":
                    case "β_tilt_Fex":
                    case "Ff":
                    case "Fb":
                    case "Fexf":
                    case "Fexb":
                    case "Sf_ice_dyn":
                    case "Sf_ice_max":
                    case "Sf_ice_fex":
                    case "RSFex":
                    case "rFf":
                    case "rFb":
                    case "rFex":
                    case "Nice":
                    case "Thice":
                    case "Pice":
                    case "α_Ice_Ff":
                    case "α_Ice_Fb":
                    case "α_Ice_Fex":
                        warningListIceClass.Add(pair.Value);
                        break;

                        #endregion
                }
            }
            #endregion

            #region post - clean errors list

            // Clearing after the loop removes cylinder and clamping bolt messages together,
            // whichever case added them.
            if (!model.IsServoLocatedInHub)
                warningListServoCyl.Clear();

            // With no ice class selected, every ice input message is discarded, so the Ice Class
            // section stays empty.
            if (!model.IceClassSelected)
                warningListIceClass.Clear();

            #endregion

            #region Get push-pull rod notch specified error list

            List<string> pushPullNotchSpecifiedErrorList = new List<string>();

            // The callee clears the six sublists in place and returns a new combined list that
            // also carries the push-pull fatigue model's messages. With the rod not relevant, that
            // list comes back empty.
            pushPullNotchSpecifiedErrorList = GetPushPullRodList(pushPullRodMainWarningList, pushPullRodNotchWarningList,
                pushPullRodWeldWarningList, pushPullRodBoltedFlangeWarningList,
                pushPullRodThreadedConnectionWarningList, pushPullRodShrinkFitWarningList,
                model.FatigueModelPushPullRod.GetNegativeValueError());

            #endregion

            #region Get Fatigue Results Warning List



            // Fatigue model messages are appended after the input messages without any relevance
            // check, so they are reported whenever the fatigue model returns any.
            warningListBladeCarrier.AddRange((model.FatigueModelBlc.GetNegativeValueError()).Select(kvp => kvp.Value));


            warningListCrPin.AddRange(model.FatigueModelCrPin.GetNegativeValueError().Select(kvp => kvp.Value));


            // Retaining wall fatigue messages join the guide block list, ending up in the same
            // section.
            warningListBlock.AddRange((model.FatigueModelRw.GetNegativeValueError()).Select(kvp => kvp.Value));

            #endregion

            #region generate error list

            // The report is written only if at least one group holds a message. The extra
            // IsPushPullRodRelevant test agrees with GetPushPullRodList, which returns nothing
            // when the rod is irrelevant.
            if (warningListGeneral.Count != 0 || warningListServo.Count != 0 || warningListServoCyl.Count != 0 ||
                warningListBbBolts.Count != 0
                || warningListBladeCarrier.Count != 0 || warningListCrPin.Count != 0 || warningListBlock.Count != 0 ||
                ((pushPullNotchSpecifiedErrorList.Count != 0) && model.IsPushPullRodRelevant)
                || warningListIceClass.Count != 0)
            {
                // The heading is written once, before any section, and only inside this branch.
                FlowDocumentReport.WriteText(doc, "Negative Input Error", true, false);

                // Every group is passed, empty or not, and the order of these calls fixes the
                // order of the sections in the document.
                GenerateWarningList(doc, warningListGeneral, " - General/Propeller Blade");
                GenerateWarningList(doc, warningListServo, " - Servo");
                GenerateWarningList(doc, warningListServoCyl, " - Servo Cylinder/Clamping Bolts");
                GenerateWarningList(doc, warningListBbBolts, " - Blade Bolts/Shear Pin");
                GenerateWarningList(doc, warningListBladeCarrier, " - Propeller Hub/Blade Carrier");
                GenerateWarningList(doc, warningListCrPin, " - Crank Pin");
                GenerateWarningList(doc, warningListBlock, " - Guide Block/Retaining Wall");
                // The push-pull section title comes from PushPullRodWarningHeard rather than a
                // literal like the others.
                GenerateWarningList(doc, pushPullNotchSpecifiedErrorList, PushPullRodWarningHeard);
                GenerateWarningList(doc, warningListIceClass, " - Ice Class Input");


                // Add all the warning lists to the error collection
                DataModel.ErrorCollection.AddRange(warningListGeneral);
                // Appending happens only inside this branch, so ErrorCollection gains entries
                // exactly when the report heading is written, in the same order as the sections.
                DataModel.ErrorCollection.AddRange(warningListServo);
                DataModel.ErrorCollection.AddRange(warningListServoCyl);
                DataModel.ErrorCollection.AddRange(warningListBbBolts);
                DataModel.ErrorCollection.AddRange(warningListBladeCarrier);
                DataModel.ErrorCollection.AddRange(warningListCrPin);
                DataModel.ErrorCollection.AddRange(warningListBlock);
                DataModel.ErrorCollection.AddRange(pushPullNotchSpecifiedErrorList);
                DataModel.ErrorCollection.AddRange(warningListIceClass);
            }

            #endregion
        }




        /// <summary>
        /// Method creates a table for the FlowDocument
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="tab"></param>
        private void CreateWarningTable(FlowDocument doc, Table tab)
        {

            // The table is attached to the document before its columns are set up; because the
            // same object is changed afterwards, the added columns and widths still appear in the
            // document.
            doc.Blocks.Add(tab);
            // Exactly two columns are created, so the indexes 0 and 1 used below exist.
            tab.Columns.Add(new TableColumn());
            tab.Columns.Add(new TableColumn());
            // One empty row group is added so that rows can be put into it.
            tab.RowGroups.Add(new TableRowGroup());
            // GridLength(double) sets a fixed width in device-independent pixels: 30 for the first
            // column plus 568 for the second gives a table 598 units wide.
            tab.Columns[0].Width = new GridLength(30);
            tab.Columns[1].Width = new GridLength(568);
        }
        #endregion

        #region Push Pull Rod Warning List Handling

        /// <summary>
        /// Returns a list of strings which are the push-pull rod notch validation messages if relevant.
        /// </summary>
        /// <param name="pushPullRodMainWarningList"></param>
        /// <param name="pushPullRodNotchWarningList"></param>
        /// <param name="pushPullRodWeldWarningList"></param>
        /// <param name="pushPullRodBoltedFlangeWarningList"></param>
        /// <param name="pushPullRodThreadedConnectionWarningList"></param>
        /// <param name="pushPullRodShrinkFitWarningList"></param>
        /// <param name="fatigueModelWarningDictionary"></param>
        /// <returns></returns>
        private List<string> GetPushPullRodList(List<string> pushPullRodMainWarningList,
            List<string> pushPullRodNotchWarningList, List<string> pushPullRodWeldWarningList,
            List<string> pushPullRodBoltedFlangeWarningList, List<string> pushPullRodThreadedConnectionWarningList,
            List<string> pushPullRodShrinkFitWarningList, IDictionary<string, string> fatigueModelWarningDictionary)
        {
            // This fresh list is the only result; the input lists are merely filtered into it.
            List<string> pushPullRodInputWarningList = new List<string>();

            // When the rod is not relevant, every later check also fails on IsPushPullRodRelevant.
            // Every sublist is then cleared and the fatigue block is skipped, so an empty list is
            // returned.
            if (!model.IsPushPullRodRelevant)
            {
                // Clear empties the caller's list in place, not a copy.
                pushPullRodMainWarningList.Clear();
            }
            // Remove irrelevant errors.

            // Notch warnings are only kept when the notch is relevant, the push-pull rod is relevant and
            // the notch type is fillet, so that no modelling specific warnings are shown for an
            // unspecified notch.

            if (!model.IsRelevantPpNotch || !model.IsPushPullRodRelevant || !model.IsTypeOfNotchFillet)
            {
                pushPullRodNotchWarningList.Clear();
            }

            // Each remaining sub-feature keeps its messages only when its own flag and rod
            // relevance both hold. For example, with the weld relevant and the threaded connection
            // not, only weld messages survive.
            if (!model.IsRelevantPpWeld || !model.IsPushPullRodRelevant)
            {
                pushPullRodWeldWarningList.Clear();
            }

            if (!model.IsRelevantPpBoltedFlange || !model.IsPushPullRodRelevant)
            {
                pushPullRodBoltedFlangeWarningList.Clear();
            }

            if (!model.IsRelevantPpThreadedConnection || !model.IsPushPullRodRelevant)
            {
                pushPullRodThreadedConnectionWarningList.Clear();
            }

            if (!model.IsRelevantPpShrinkFitToCrosshead || !model.IsPushPullRodRelevant)
            {
                pushPullRodShrinkFitWarningList.Clear();
            }

            // The concatenation order sets the display order: main, notch, weld, bolted flange,
            // threaded connection, shrink fit, then fatigue messages.
            pushPullRodInputWarningList.AddRange(pushPullRodMainWarningList);
            pushPullRodInputWarningList.AddRange(pushPullRodNotchWarningList);
            pushPullRodInputWarningList.AddRange(pushPullRodWeldWarningList);
            pushPullRodInputWarningList.AddRange(pushPullRodBoltedFlangeWarningList);
            pushPullRodInputWarningList.AddRange(pushPullRodThreadedConnectionWarningList);
            pushPullRodInputWarningList.AddRange(pushPullRodShrinkFitWarningList);

            // The fatigue model warnings are only added when a notch or weld is relevant
            // and the push-pull rod is relevant.
            if (fatigueModelWarningDictionary != null)
            {
                // Either flag is enough. With the weld relevant and the notch not, fatigue
                // messages are added even though the notch list was cleared, and the fillet notch
                // type is not checked here.
                if (model.IsRelevantPpNotch || model.IsRelevantPpWeld)
                {
                    if (model.IsPushPullRodRelevant)
                    {
                        pushPullRodInputWarningList.AddRange(fatigueModelWarningDictionary.Select(kvp => kvp.Value));
                    }
                }
            }

            // The list is empty whenever every sublist was cleared and the fatigue messages were
            // skipped or absent.
            return pushPullRodInputWarningList;
        }
        #endregion
    }
}
