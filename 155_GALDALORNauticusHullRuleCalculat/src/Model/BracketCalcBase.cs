/*
 * Bracket calculations are based on a CSIS ship and a hull model of it that is built on first use,
 * and each rule check is handed off to a rule engine reached through _ruleClient. Each Invoke
 * method follows the same pattern: it fetches a named rule object as dynamic, assigns its inputs
 * as properties and then reads its outputs as properties. The CSR slenderness method calls the RC
 * method, and material yield is looked up through the Ship's data. _ruleClient is never assigned
 * here, so it must be set before any rule method runs.
 */
using System;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using CsisShip = GALDALOR.Nauticus.Hull.CsisModel.CsisShip;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract class BracketCalcBase : CalcBase
    {
        /// <summary>
        /// Every Invoke method uses this client without a null check.
        /// </summary>
        protected RuleInprocClient _ruleClient;

        private CsisShip _ship;
        public CsisShip Ship
        { 
            get { return _ship; }
            set
            {
                // Setting Ship clears the cached hull model so the next ShipHM read rebuilds it
                // from the new ship; otherwise ShipHM would keep describing the previous ship.
                _ship = value;
                _shipHM = null;
            }
        }

        /// <summary>
        /// Cache behind ShipHM; null means it has not yet been built for the current Ship.
        /// </summary>
        private GALDALOR.Nauticus.Hull.Model.Ship _shipHM;
        public GALDALOR.Nauticus.Hull.Model.Ship ShipHM
        {
            get 
            {
                // CsisShip is assigned before Init runs, so Init works on the current ship. Later
                // reads return the same instance until Ship is set again.
                if (_shipHM == null)
                {
                    _shipHM = new GALDALOR.Nauticus.Hull.Model.Ship() { CsisShip = _ship };
                    _shipHM.Init();
                }
                return _shipHM;
            }
        }

        /// <summary>
        /// Requires Ship to be set. It throws a plain Exception when GetMaterial returns null or
        /// the yield field is null, instead of returning a default yield.
        /// </summary>
        protected double GetMateriaYieldlById(int materialId)
        {
            var material = Ship.ShipData.GetMaterial(materialId);

            if (material == null || material.IsmYieldNull())
            {
                throw new Exception("Can't get yield of material");
            }

            return material.mYield;
        }
        protected void InvokeRule_EdgeStiffener_hw_gross_OK(bool isTrippingBracket, bool isEndBracket, bool edgeStiffenerFlatbarOrBulb,
            double l_b,
            double R_eH,
            double h_w_actual,
            double t_c_bracket_applied,
            double t_c_flange_applied,
            out string ruleReference,
            out double C, out double h_w_net, out double h_w_gross, out string statusString)
        {
            // The rule object is dynamic, so each property name is resolved only at run time; a
            // misspelt name fails only when that line executes.
            dynamic rules = _ruleClient.Rules.EdgeStiffener_hw_gross_OK;

            rules.isTrippingBracket = isTrippingBracket;
            rules.isEndBracket = isEndBracket;
            rules.edgeStiffenerFlatbarOrBulb = edgeStiffenerFlatbarOrBulb;
            rules.l_b = l_b;
            rules.h_w_actual = h_w_actual;
            rules.R_eH = R_eH;
            rules.t_c_bracket_applied = t_c_bracket_applied;
            rules.t_c_flange_applied = t_c_flange_applied;
            
            // All eight inputs are assigned before the first output is read, so each output
            // reflects the full input set. The rule reference and status string come back with the
            // numbers for reporting.
            C = rules.C;
            h_w_net = rules.h_w_net;
            h_w_gross = rules.h_w_gross;
            statusString = rules.statusString;
            ruleReference = rules.ruleReference;
        }


        protected void Invoke_StiffenerSlendernessRequirements_gross_RC_OK(
            StiffenerTypeEnum stiffenerType, bool nonContStraightFlangesWithEndBrackets, bool FBnoHullGirderBending, bool FBbottomGirderSpecialSlendernessReq, bool FBisStrengtheningHatchCoamingOrCover,
            double t_plate_gross, double h_gross,
            double t_w_gross,
            double b_f_gross,
            double t_f_gross,
            double R_eH,
            double tc_p_applied,
            double tc_w_applied,
            double tc_f_applied,

            out double C_w,
            out double t_w_min_gross,
            out double C_f,
            out double b_f_min_gross,
            out double t_f_min_gross,
            out string slendernessStatus)
        {


            // Same set-then-read pattern as the edge stiffener check, with the stiffener type and
            // four flags added to the dimensions and corrosion additions.
            dynamic rules = _ruleClient.Rules.StiffenerSlendernessRequirements_gross_RC_OK;

            rules.stiffenerType = stiffenerType;
            rules.nonContStraightFlangesWithEndBrackets = nonContStraightFlangesWithEndBrackets;
            rules.FBnoHullGirderBending = FBnoHullGirderBending;
            rules.FBbottomGirderSpecialSlendernessReq = FBbottomGirderSpecialSlendernessReq;
            rules.FBisStrengtheningHatchCoamingOrCover = FBisStrengtheningHatchCoamingOrCover;
            rules.t_plate_gross = t_plate_gross;
            rules.h_gross = h_gross;
            rules.t_w_gross = t_w_gross;
            rules.b_f_gross = b_f_gross;
            rules.t_f_gross = t_f_gross;
            rules.R_eH = R_eH;
            rules.tc_p_applied = tc_p_applied;
            rules.tc_w_applied = tc_w_applied;
            rules.tc_f_applied = tc_f_applied;

            // Only for ships where IsGALRETO() is true, isTcOverridden is forced to false on
            // the rule object before any output is read; on other ships the flag is left at
            // whatever the engine holds.
            if (Ship.ShipData.IsGALRETO())
                rules.isTcOverridden = false;

            // Each output is read only after every input and the isTcOverridden flag have been
            // set.
            C_w = rules.C_w;
            t_w_min_gross = rules.t_w_min_gross;
            C_f = rules.C_f;
            b_f_min_gross = rules.b_f_min_gross;
            t_f_min_gross = rules.t_f_min_gross;
            slendernessStatus = rules.slendernessStatus;

        }

        protected void Invoke_StiffenerSlendernessRequirements_gross_RC_CSR_OK(
            StiffenerTypeEnum stiffenerType,
            double t_plate_gross, double h_gross,
            double t_w_gross,
            double b_f_gross,
            double t_f_gross,
            double R_eH,
            double tc_p_applied,
            double tc_w_applied,
            double tc_f_applied,

            out double C_w,
            out double t_w_min_gross,
            out double C_f,
            out double b_f_min_gross,
            out double t_f_min_gross,
            out string slendernessStatus)
        {


            // This CSR variant is the RC method with the flat-bar and bracket flags cleared.
            Invoke_StiffenerSlendernessRequirements_gross_RC_OK(stiffenerType, false, false, false, false,
                t_plate_gross, h_gross, t_w_gross, b_f_gross, t_f_gross, R_eH, tc_p_applied, tc_w_applied, tc_f_applied,
                out C_w, out t_w_min_gross, out C_f, out b_f_min_gross, out t_f_min_gross, out slendernessStatus);

        }

        /// <summary>
        /// Sends t_c together with the flat-bar flag and the gross web and flange thicknesses to
        /// the rule. It reads back separate applied corrosion additions for the web and the flange,
        /// which can be passed as tc_w_applied and tc_f_applied.
        /// </summary>
        protected void Invoke_GetAppliedCorrAddForStiffener_OK(
            bool isFlatbar, 
            double t_w_gross,
            double t_f_gross,
            double t_c,

            out double t_c_w_applied,
            out double t_c_f_applied)
        {
            dynamic rules = _ruleClient.Rules.GetAppliedCorrAddForStiffener_OK;

            rules.isFlatbar = isFlatbar;
            rules.t_w_gross = t_w_gross;
            rules.t_f_gross = t_f_gross;
            rules.t_c = t_c;

            t_c_w_applied = rules.t_c_w_applied;
            t_c_f_applied = rules.t_c_f_applied;
        }

        /// <summary>
        /// Bracket counterpart with one gross thickness and t_c in and one applied addition out.
        /// That value matches the t_c_bracket_applied input of the edge stiffener check.
        /// </summary>
        protected void Invoke_GetAppliedCorrAdd_OK(
            double t_bracket_gross,
            double t_c,

            out double t_c_bracket_applied)
        {
            dynamic rules = _ruleClient.Rules.GetAppliedCorrAdd_OK;

            rules.t_bracket_gross = t_bracket_gross;
            rules.t_c = t_c;

            t_c_bracket_applied = rules.t_c_bracket_applied;
        }

    }
}
