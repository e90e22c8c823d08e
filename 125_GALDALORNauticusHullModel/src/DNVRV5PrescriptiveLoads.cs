/*
 * Picks rows out of the ship's load-condition data table by their numeric type code (mType) and
 * loading type, and wraps each chosen row in a new DNVRV5LoadingCondition bound to the same Ship.
 * Every selector property walks the table again on each get and returns a fresh list, so results
 * reflect the table's current contents and the same row becomes a different wrapper object on each
 * call. Most selectors screen rows through IsRowValid; the Select()-based ones do not.
 * LoadingConditionsIncludingOffshore, LoadingConditionsBowImpact and GetLoadingConditions are
 * built on top of the simpler selectors, and AddOffshoreSurvivalScenarios extends a scenario list
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Named list type returned by every selector; it adds no members to List.
    /// </summary>
    public class ListDNVRV5LoadingCondition : List<DNVRV5LoadingCondition>
    {
    }

    /// <summary>
    /// Selector properties are computed on each access and cache nothing, so repeated gets in a
    /// loop re-scan the whole table every time.
    /// </summary>
    public class DNVRV5PrescriptiveLoads
    {
        /// <summary>
        /// Supplies both the load-condition data set that is scanned and the ApplicableRules flags,
        /// and is handed to every wrapper that is created.
        /// </summary>
        private Ship _ship;

        public DNVRV5PrescriptiveLoads(Ship ship)
        {
            _ship = ship;
        }

        /// <summary>
        /// Returns list of loading conditions valid for global strength justification, used for service/GALRETO
        /// Includes only Seaway LC with load case type 27 and excludes all ice loading conditions
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditions
        {
            get
            {
                // The exclusion list holds one entry, Ice. Those rows are excluded here and
                // returned instead by LoadingConditionsIGC.
                List<LoadingTypeEnum> iceLoadingTyps = new List<LoadingTypeEnum>()
                {
                    LoadingTypeEnum.Ice
                };

                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 27)
                        {
                            // Casting an int to an enum never throws, so a loading type with no
                            // enum member is simply "not Ice" and the row is kept.
                            if (!iceLoadingTyps.Contains((LoadingTypeEnum)lcrow.mLoadingType))
                                ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }
                return ll;
            }
        }

        /// <summary>
        /// Returns list of all loading conditions valid for global strength justification, used for service/GALRETO
        /// Includes only Seaway LC with load case type 27
        /// </summary>
        public ListDNVRV5LoadingCondition AllLoadingConditions
        {
            get
            {
                // Same as LoadingConditions but with no ice filter. The result therefore holds the
                // rows of LoadingConditions and LoadingConditionsIGC together, in table order.
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 27)
                        {
                            ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }
                return ll;
            }
        }
        /// <summary>
        /// Returns list of loading conditions including offshore cases, used for sloshing service/GALRETO+ for offshore
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsIncludingOffshore
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                // The order is fixed: non-ice seaway rows first, then operating rows, then
                // survival rows.
                ll.AddRange(LoadingConditions);

                // Offshore rules gate both additions, and drilling units additionally get the
                // operating rows. Example: an offshore unit that is not a drilling unit gets
                // seaway plus survival rows, and a non-offshore ship gets only the seaway rows.
                if (_ship.ApplicableRules.IsOBBEBEX_Offshore)
                {
                    if (_ship.ApplicableRules.IsDrillingUnit)
                    {
                        ll.AddRange(LoadingConditionsOperating);
                    }
                    ll.AddRange(LoadingConditionsSurvival);
                }

                return ll;
            }
        }

        /// <summary>
        /// Returns list of loading conditions for ballast water exchange
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsBWExhange
        {
            get
            {
                // The codes are held as ints so they can be compared directly with mLoadingType
                // without a cast. Any seaway row matching one of the three types is selected.
                List<int> exchangeLoadingTyps = new List<int>();
                exchangeLoadingTyps.Add((int)LoadingTypeEnum.BW_Exchange);
                exchangeLoadingTyps.Add((int)LoadingTypeEnum.BW_Exchange_2);
                exchangeLoadingTyps.Add((int)LoadingTypeEnum.Exchange_2);

                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 27 &&
                            exchangeLoadingTyps.Contains(lcrow.mLoadingType))
                        {
                            ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }

                return ll;
            }
        }

        
        

        /// <summary>
        /// Returns list of all flooding stability LC
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsFlooding
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 29)
                        {
                            // The null check must come before mApplication is read. A null
                            // application counts the same as 0. Rows with value 1 go only to
                            // LoadingConditionsFloodingTransverseBhd, and any other value (e.g. 2)
                            // appears in neither flooding list.
                            if (lcrow.IsmApplicationNull())
                            {
                                ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                            }
                            else if (lcrow.mApplication == 0)
                            {
                                ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                            }
                        }
                    }

                }
                return ll;
            }
        }

        /// <summary>
        /// Returns list of Operating loadcases  (Offshore)
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsOperating
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                // Select() with no filter returns an array of the table's current rows, so deleted
                // rows drop out here without IsRowValid; mType is then read directly.
                DataRow[] rows = _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable.Select();
                foreach (CLoadCondition lcrow in rows)
                {
                    if (lcrow.mType == 30)
                    {
                        ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                    }
                }
                return ll;
            }
        }

        /// <summary>
        /// Returns list of Survival loadcases  (Offshore)
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsSurvival
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                // Same row source and screening as LoadingConditionsOperating; only the type code
                // differs. Unlike LoadingConditionsIGCSurvival, no loading-type filter is applied
                // here.
                DataRow[] rows = _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable.Select();
                foreach (CLoadCondition lcrow in rows)
                {
                    if (lcrow.mType == 31)
                    {
                        ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                    }
                }
                return ll;
            }
        }


        public ListDNVRV5LoadingCondition LoadingConditionsSurvival_BWExchange
        {
            get
            {
                // Narrows the survival rows (mType 31) to those with loading-type code 2.
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                DataRow[] rows = _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable.Select();
                foreach (CLoadCondition lcrow in rows)
                {
                    if (lcrow.mType == 31)
                    {
                        if (lcrow.mLoadingType == 002) // BW Exchange
                        {
                            ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }
                return ll;
            }
        }

        public void AddOffshoreSurvivalScenarios(ListCSRHLoadScenarioEnum list)
        {
            // Walking backwards from the original last index means entries appended during the
            // loop are never visited, so each original entry is examined exactly once. Example:
            // [Harbour_S, Flooding_S] becomes [Harbour_S, Flooding_S, Survival_Flooding_S,
            // Survival_Harbour_S]. The survival counterparts come out in reverse order, a
            // duplicate input adds a duplicate counterpart, and values with no case are left as
            // they are.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                switch (list[i])
                {
                    case CSRHLoadScenarioEnum.Harbour_S:
                        list.Add(CSRHLoadScenarioEnum.Survival_Harbour_S);
                        break;
                    case CSRHLoadScenarioEnum.BWExchange_SD:
                        list.Add(CSRHLoadScenarioEnum.Survival_SD_BWExchange);
                        break;
                    case CSRHLoadScenarioEnum.ExtremeSea_SD:
                        list.Add(CSRHLoadScenarioEnum.Survival_SD);
                        break;
                    case CSRHLoadScenarioEnum.Flooding_S:
                        list.Add(CSRHLoadScenarioEnum.Survival_Flooding_S);
                        break;
                    case CSRHLoadScenarioEnum.Testing_S:
                        list.Add(CSRHLoadScenarioEnum.Survival_Testing_S);
                        break;

                }
            }
        }
        /// <summary>
        /// Returns list of flooding stability LC for transverse bulkheads
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsFloodingTransverseBhd
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        // Unlike LoadingConditionsFlooding, a null application excludes the row,
                        // so only rows explicitly set to 1 are returned.
                        if (!lcrow.IsmApplicationNull())
                        {
                            if (lcrow.mType == 29)
                            {
                                if (lcrow.mApplication == 1)
                                {
                                    ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                                }
                            }
                        }
                    }

                }
                return ll;
            }
        }


        /// <summary>
        /// Returns list of loading conditions valid for sloshing
        /// Includes only Seaway LC with load case type 27
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsSloshing
        {
            get
            {
                // Six loading types qualify. Exchange_2, which LoadingConditionsBWExhange accepts,
                // and Ice are not among them, so those seaway rows are left out of the sloshing
                // set.
                List<int> sloshingLoadingTyps = 
                new List<int>()
                {
                    (int)LoadingTypeEnum.BW_Exchange,
                    (int)LoadingTypeEnum.BW_Exchange_2,
                    (int)LoadingTypeEnum.Homogenious,
                    (int)LoadingTypeEnum.Ballast,
                    (int)LoadingTypeEnum.Fully_Loaded,
                    (int)LoadingTypeEnum.Deadship_Transit
                };

                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 27 &&
                            sloshingLoadingTyps.Contains(lcrow.mLoadingType))
                        {
                            ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }
                return ll;
            }
        }


        /// <summary>
        /// Returns all IGC seaway LC
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsIGC
        {
            get
            {
                // Selects exactly the seaway rows that LoadingConditions drops, namely those whose
                // loading type is Ice.
                List<LoadingTypeEnum> iceLoadingTyps = new List<LoadingTypeEnum>()
                {
                    LoadingTypeEnum.Ice
                };

                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 27 &&
                            iceLoadingTyps.Contains((LoadingTypeEnum)lcrow.mLoadingType))
                        {
                            ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }
                return ll;
            }
        }

        /// <summary>
        /// Returns list of all IGC  survival LC
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsIGCSurvival
        {
            get
            {
                // Same Ice filter as LoadingConditionsIGC, but applied to type-31 rows, and
                // screened through IsRowValid unlike LoadingConditionsSurvival.
                List<LoadingTypeEnum> iceLoadingTyps = new List<LoadingTypeEnum>()
                {
                    LoadingTypeEnum.Ice
                };

                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                foreach (CLoadCondition lcrow in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (IsRowValid(lcrow))
                    {
                        if (lcrow.mType == 31 &&
                            iceLoadingTyps.Contains((LoadingTypeEnum)lcrow.mLoadingType))
                        {
                            ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                        }
                    }
                }
                return ll;
            }
        }


        /// <summary>
        /// Returns list of Special operations S loadcases
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsSpecialOperationsS
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                // Every type-32 row is returned whatever its loading type, so the result of
                // LoadingConditionsSpecialOperationsD is always a subset of this list.
                DataRow[] rows = _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable.Select();
                foreach (CLoadCondition lcrow in rows)
                {
                    if (lcrow.mType == 32)
                    {
                        ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                    }
                }
                return ll;
            }
        }

        /// <summary>
        /// Returns list of Special operations D loadcases
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsSpecialOperationsD
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                DataRow[] rows = _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable.Select();
                foreach (CLoadCondition lcrow in rows)
                {
                    // The loading-type null check short-circuits before mLoadingType is read. Only
                    // type-32 rows with loading-type code 19 pass.
                    if (lcrow.mType == 32 &&
                        !lcrow.IsmLoadingTypeNull() &&
                        lcrow.mLoadingType == 19)
                    {
                        ll.Add(new DNVRV5LoadingCondition(lcrow, _ship));
                    }
                }
                return ll;
            }
        }

        /// <summary>
        /// Returns list of loading conditions used for bow impact
        /// </summary>
        public ListDNVRV5LoadingCondition LoadingConditionsBowImpact
        {
            get
            {
                ListDNVRV5LoadingCondition ll = new ListDNVRV5LoadingCondition();
                // Builds on LoadingConditions, so ice rows and rows failing IsRowValid are already
                // gone. The wrappers from that call are reused rather than created again.
                foreach (DNVRV5LoadingCondition lc in LoadingConditions)
                {
                    if (lc.CsisLoadingCondition.mLoadingType == (int)LoadingTypeEnum.Homogenious ||
                        lc.CsisLoadingCondition.mLoadingType == (int)LoadingTypeEnum.Ballast ||
                        lc.CsisLoadingCondition.mLoadingType == (int)LoadingTypeEnum.Fully_Loaded)
                    {
                        ll.Add(lc);
                    }
                }
                return ll;
            }
        }
        public ListDNVRV5LoadingCondition GetLoadingConditions(LoadingTypeEnum condition, CSRHLoadScenarioEnum loadScenario)
        {
            ListDNVRV5LoadingCondition ll = null;
            // The scenario chooses the base set: ballast-exchange rows, flooding rows (application
            // null or 0), or otherwise the non-ice seaway rows. Every other scenario, the survival
            // ones included, falls to the default.
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.BWExchange_SD:
                    ll = LoadingConditionsBWExhange;
                    break;
                case CSRHLoadScenarioEnum.Flooding_S:
                    ll = LoadingConditionsFlooding;
                    break;
                default:
                    ll = LoadingConditions;
                    break;
            }

            // A zero condition means no filtering, and the base list is returned as built. Because
            // each property call makes a new list, a caller changing it affects nothing else.
            // Example: Flooding_S with condition 0 returns every flooding row whose application is
            // null or 0.
            if (condition == 0)
                return ll;

            ListDNVRV5LoadingCondition ll2 = new ListDNVRV5LoadingCondition();

            // Keeps only wrappers whose Condition equals the requested value. No match gives an
            // empty list, never null.
            foreach (DNVRV5LoadingCondition cond in ll)
            {
                if (cond.Condition == condition)
                {
                    ll2.Add(cond);
                }
            }

            return ll2;
        }


        /// <summary>
        /// RowState is checked first and &amp;&amp; short-circuits, so IsmTypeNull is never called
        /// on a deleted row, whose current values cannot be read. Excluding a null mType lets
        /// callers compare mType without a null check.
        /// </summary>
        private bool IsRowValid(CLoadCondition lc)
        {
            return (lc.RowState != System.Data.DataRowState.Detached &&
               lc.RowState != System.Data.DataRowState.Deleted &&
               !lc.IsmTypeNull());
        }

        /// <summary>
        /// Never returns null. A null condition, or a null child-row array, yields an empty list,
        /// and otherwise each wheel-load child row of lc is wrapped with the ship in table order.
        /// </summary>
        public List<WheelLoad> GetWheelLoads(CLoadCondition lc)
        {
            List<WheelLoad> fl = new List<WheelLoad>();
            if (lc != null)
            {
                CWheelLoadRow[] wheels = lc.GetCWheelLoadRows();
                if (wheels != null)
                {
                    foreach (CWheelLoadRow row in wheels)
                    {
                        WheelLoad f = new WheelLoad(_ship, row);
                        fl.Add(f);
                    }
                }
            }
            return fl;
        }

    }
}
