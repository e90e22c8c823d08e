/*
 * Fills each stiffener entry's actual section properties: net and gross elastic section moduli,
 * net and gross plastic moduli, net moment of inertia and a buckling estimate. For each value it
 * writes the entry's inputs into parameter objects from ruleClient.Rules and then reads their
 * result property. Those parameter objects are shared across all entries, so within each pass the
 * inputs must be set before the result is read. The buckling step runs a scripted task model twice
 * per stiffener and keeps the run with the larger eta_act.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    public partial class StiffenerActualPropertiesOBBEBEX
    {
        public void CalculateStiffenerActualProperties(RuleInprocClient ruleClient, Ship ship, List<IStiffenerActualPropertiesEntry> stiffenerProps)
        {
            try
            {
                // The client is chosen by rule category and the ship's rule edition, and is passed
                // on to SetUpBucklingStiffener.
                IRuleCalculationsClient ruleCalculationsClient = new RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ship.ApplicableRules.RuleEdition);
                var IBucklingStiffener = ruleCalculationsClient.PrescriptiveClient.Classes.IBucklingStiffener();
                // These parameter objects are fetched once and reused for every entry, so values
                // from the previous stiffener stay on them until they are overwritten.
                var netElasticStiffParams = ruleClient.Rules.NetElasticSectionModulusOfStiffenerParams;
                var grossElasticStiffParams = ruleClient.Rules.GrossElasticSectionModulusOfStiffenerParams;
                var netElastic = ruleClient.Rules.NetElasticMomentOfInertiaOfStiffenerParams;
                var netPlastic = ruleClient.Rules.EffectiveNetPlacticModulusOfStiffener;
                var grossPlastic = ruleClient.Rules.EffectiveGrossPlacticModulusOfStiffener;

                foreach (IStiffenerActualPropertiesEntry stiffenerProp in stiffenerProps)
                {
                    // A PrStiffener of another type casts to null, which skips the plastic moduli.
                    // The check further down tests stiffenerProp.PrStiffener rather than this
                    // cast, so the buckling runs still happen.
                    GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.PrStiffener prStiffener = stiffenerProp.PrStiffener as GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.PrStiffener;

                    netElasticStiffParams.WebSlopeAngleInDegrees = stiffenerProp.AnglePlateWebInDegrees;
                    netElasticStiffParams.NetSectionModulusOfStiffenerPerpendicularToAttachedPlate = stiffenerProp.NetSectionModulusOfStiffenerPerpendicularToAttachedPlate;
                    stiffenerProp.Z_net = netElasticStiffParams.Z;

                    grossElasticStiffParams.WebSlopeAngleInDegrees = stiffenerProp.AnglePlateWebInDegrees;
                    grossElasticStiffParams.GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate = stiffenerProp.GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate;
                    stiffenerProp.Z_gr = grossElasticStiffParams.Z;

                    if (prStiffener != null)
                    {
                        prStiffener.PlateGrossThickness = prStiffener.AttacedPlating.GrossThickness; // GrossThickness is not mapped in prstiffener

                        netPlastic.prStiffener = prStiffener;
                        stiffenerProp.Z_pl_net = netPlastic.Z_pl;

                        grossPlastic.prStiffener = prStiffener;
                        stiffenerProp.Z_pl_gr = grossPlastic.Z_pl;
                    }

                    netElastic.WebSlopeAngleInDegrees = stiffenerProp.AnglePlateWebInDegrees;
                    netElastic.NetMomentOfInertiaNAParallelToPlateEffectiveWidth = stiffenerProp.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
                    netElastic.NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate = stiffenerProp.NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate;
                    stiffenerProp.I_act_buc_net = netElastic.I;

                    // Both buckling runs below use this same flag; only calcEta_Act differs
                    // between them.
                    bool gross = false;

                    if (stiffenerProp.PrStiffener != null)
                    {
                        // Calc for eta_ext
                        bool calcEta_Act = true;

                        dynamic setUpBucklingStiffener1 = SetUpBucklingStiffener(ruleCalculationsClient, stiffenerProp, gross, calcEta_Act);

                        object[] inputs = { setUpBucklingStiffener1 };
                        // Z and eta_act are read back from the same setup object that was passed
                        // in as input.
                        ruleClient.RunTaskModel("Scripting.CGALRETO_Prescriptive_BucklingStiffenerInteractionTaskModel", inputs);
                        stiffenerProp.Z_buc_est = setUpBucklingStiffener1.Z;
                        stiffenerProp.buc_eta_act = setUpBucklingStiffener1.eta_act;


                        calcEta_Act = false;
                        // Calc for etaP
                        dynamic setUpBucklingStiffener2 = SetUpBucklingStiffener(ruleCalculationsClient, stiffenerProp, gross, calcEta_Act);

                        inputs = new object[] { setUpBucklingStiffener2 };
                        ruleClient.RunTaskModel("Scripting.CGALRETO_Prescriptive_BucklingStiffenerInteractionTaskModel", inputs);
                        // The governing run is kept: for example, a first eta_act of 0.8 and a
                        // second of 0.9 stores the second Z and 0.9. A tie keeps the first run.
                        if (setUpBucklingStiffener2.eta_act > stiffenerProp.buc_eta_act)
                        {
                            stiffenerProp.Z_buc_est = setUpBucklingStiffener2.Z;
                            stiffenerProp.buc_eta_act = setUpBucklingStiffener2.eta_act;
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                // The exception is swallowed, so the caller gets no signal. Entries processed
                // before the failure keep their new values, and the rest are left untouched.
                Console.WriteLine("Exception calculating stiffener actual properties: " + e.Message);                
            }
        }        
    }
}
