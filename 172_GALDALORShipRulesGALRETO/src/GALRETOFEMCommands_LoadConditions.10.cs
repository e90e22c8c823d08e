/*
 * Copies one CSIS load condition into this command's state and into ShipHM's loads. It reads the
 * draught, roll radius of gyration, GM, displacement, water plane area, load case, sagging flag
 * and load scenario from the condition and passes each to its setter. It then decides whether the
 * condition counts as loaded or ballast, and attaches a new loading condition object to ShipHM.
 * The draught read first is reused later for the loaded/ballast choice, so it must be read before
 * that decision.
 */
namespace GALDALOR.ShipRules.GALRETO
{
    using System;
    using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.ShipRules.Common;

    /// <summary>
    /// Contains the commands that are used to read in rule verification information from a pre-existing FEM
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Updates the commands with information from a load condition from a pre-existing FEM
        /// </summary>
        /// <param name="csisLC">The CSIS load condition from which data is to be retrieved</param>
        public override void SetLoadingConditionData(CLoadCondition csisLC)
        {
            // Does nothing for a null condition or for the condition already applied, so calling
            // again with the same condition leaves every setting unchanged.
            if (csisLC == null || csisLC == this._mCurrentLoadCondition)
            {
                return;
            }

            // Recorded before any setter runs, so the guard above compares against this value on
            // the next call.
            this._mCurrentLoadCondition = csisLC;

            // Kept in a local because the loaded/ballast comparison further down uses it again.
            double dCondTs = GetCSISLoadConditionDraught(csisLC);
            this.SetDraught(dCondTs);

            double kr = GetCSISLoadConditionRollRadiusOfGyration(csisLC);
            this.Setkr(kr);

            double dCondGM = GetCSISLoadConditionMetacentricHeight(csisLC);
            this.SetGM(dCondGM);

            double dCondDisp = GetCSISLoadConditionDisplacement(csisLC);
            base.SetDisplacement(dCondDisp);

            double dCondWPA = GetCSISLoadConditionWaterPlaneArea(csisLC);
            base.SetWaterPlaneArea(dCondWPA);

            int loadCaseType = GetCSISLoadConditionLoadCase(csisLC);
            base.SetLoadCase((short)loadCaseType);

            // Only the Static load case counts as a harbour condition; every other load case sets
            // the flag to false.
            bool bHarborConditionTrue = (loadCaseType == (short)HSRLoadCaseEnum.Static);
            base.SetIsHarbourCondition(bHarborConditionTrue);

            // Prescriptive conditions get the DAMAGE probability level; all other condition types
            // get ANY.
            if (GetCSISLoadConditionType(csisLC) == (int)LoadConditionTypeEnum.DNVRV5Prescriptive)
            {
                this.SetProbLevel((short)SupplLoadCaseProbLevelEnum.DAMAGE);
            }
            else
            {
                this.SetProbLevel((short)SupplLoadCaseProbLevelEnum.ANY);
            }

            bool bHoggingCond = GetCSISLoadConditionSaggingCondition(csisLC);

            // shiphandler is asking if the cond is HoggingCond so just invert their bool
            base.SetIsHoggingCondition(!bHoggingCond);

            // Maps the scenario enum to a numeric code. Harbour_S, Flooding_S and Testing all map
            // to 1. Any scenario not listed leaves loadScenario at whatever value an earlier call
            // set.
            switch (GetCSISLoadConditionLoadScenario(csisLC))
            {
                case HSRLoadScenarioEnum.Harbour_S:
                    {
                        this._rlsdef.loadScenario = 1;
                        break;
                    }

                case HSRLoadScenarioEnum.Harbour_SD:
                    {
                        this._rlsdef.loadScenario = 5;
                        break;
                    }

                case HSRLoadScenarioEnum.Seagoing_Ex:
                    {
                        this._rlsdef.loadScenario = 2;
                        break;
                    }

                case HSRLoadScenarioEnum.Seagoing_Wb:
                    {
                        this._rlsdef.loadScenario = 3;
                        break;
                    }

                case HSRLoadScenarioEnum.Flooding_S:
                case HSRLoadScenarioEnum.Testing:
                    {
                        this._rlsdef.loadScenario = 1;
                        break;
                    }

                case HSRLoadScenarioEnum.Undefined:
                    {
                        this._rlsdef.loadScenario = 0;
                        break;
                    }

                case HSRLoadScenarioEnum.Operating_SD:
                    {
                        this._rlsdef.loadScenario = 12;
                        break;
                    }

                case HSRLoadScenarioEnum.Survival_SD:
                    {
                        this._rlsdef.loadScenario = 13;
                        break;
                    }

                case HSRLoadScenarioEnum.SpecialOperation_S:
                    {
                        this._rlsdef.loadScenario = 14;
                        break;
                    }

                case HSRLoadScenarioEnum.SpecialOperation_SD:
                    {
                        this._rlsdef.loadScenario = 15;
                        break;
                    }
            }

            // For prescriptive conditions the loaded/ballast choice comes straight from the
            // condition: Ballast stays Ballast, and any other loading type becomes Loaded.
            if (GetCSISLoadConditionType(csisLC) == (int)LoadConditionTypeEnum.DNVRV5Prescriptive)
            {
                if (GetCSISLoadConditionCondition(csisLC) == LoadingTypeEnum.Ballast)
                {
                    this.ShipHM.Loads.CurrentCondition = LoadingTypeEnum.Ballast;
                }
                else
                {
                    this.ShipHM.Loads.CurrentCondition = LoadingTypeEnum.Loaded;
                }
            }
            else
            {
                // Determine if the condition is loaded or ballast by comparing the draught of the condition with the design and ballast draughts. Take the result that is closest.
                double distToLoaded = Math.Abs(this.ShipHM.MainDimensions.T - dCondTs);
                // The ballast reference is Tnb when it is above 0.0001, otherwise Tma. For
                // example, with T = 12, Tnb = 6 and a draught of 8, the distances are 4 and 2, so
                // the condition is classed as Ballast. Because the comparison below is strict, a
                // tie also gives Ballast.
                double distToBallast = this.ShipHM.GeneralShipData.Tnb > 0.0001 ? Math.Abs(this.ShipHM.GeneralShipData.Tnb - dCondTs) : Math.Abs(this.ShipHM.GeneralShipData.Tma - dCondTs);

                if (distToLoaded < distToBallast)
                {
                    this.ShipHM.Loads.CurrentCondition = LoadingTypeEnum.Loaded;
                }
                else
                {
                    this.ShipHM.Loads.CurrentCondition = LoadingTypeEnum.Ballast;
                }
            }

            // Built last, after CurrentCondition has been set, from the same CSIS condition and
            // ShipHM. A new object replaces the previous one each time a different condition is
            // applied.
            this.ShipHM.Loads.CurrentLoadingCondition = new Nauticus.Hull.Model.DNVRV5LoadingCondition(csisLC, this.ShipHM);
        }
    }
}
