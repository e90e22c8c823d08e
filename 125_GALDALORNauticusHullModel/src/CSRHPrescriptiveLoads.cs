/*
 * Builds filtered lists of loading conditions from the ship's CSIS component-and-loads data set,
 * wrapping each matching row in a CSRHLoadingCondition. Every property walks CLoadConditionTable
 * afresh on each get and returns a new list, so results follow any edits made to the table in
 * between. Rows that are Detached or Deleted are always skipped. The rest are kept by their mType
 * code, 22 or 24, and then narrowed by mLoadingType or mApplication codes, with Sloshing also
 * depending on the ship type.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class CSRHPrescriptiveLoads
    {
        /// <summary>
        /// Source of the data set read by every property and passed on to each CSRHLoadingCondition
        /// that is created.
        /// </summary>
        private Ship _ship;

        public CSRHPrescriptiveLoads(Ship ship)
        {
            _ship = ship;
        }

        /// <summary>
        /// Keeps every live row whose mType is 22, whatever its loading type or application; the
        /// other type-22 lists below are subsets of this one.
        /// </summary>
        public ListCSRHLoadingCondition LoadingConditions
        {
            get
            {
                ListCSRHLoadingCondition list = new ListCSRHLoadingCondition();
                foreach (GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition condition in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // The row state test runs first because reading fields of a deleted DataRow
                    // throws. The IsmTypeNull test comes before mType because a typed data set
                    // accessor throws on a DBNull value.
                    if (condition.RowState != System.Data.DataRowState.Detached && condition.RowState != System.Data.DataRowState.Deleted &&
                        !condition.IsmTypeNull() && condition.mType == 22)
                    {
                        list.Add(new CSRHLoadingCondition(condition, _ship));
                    }
                }
                return list;
            }
        }

        public ListCSRHLoadingCondition LoadingConditionsBWExhange
        {
            get
            {
                // Accepted loading type codes. A type-22 row with loading type 6 is kept, while
                // one with loading type 4 or a null loading type is left out.
                List<int> loadingTypeList = new List<int>();
                loadingTypeList.Add(2);
                loadingTypeList.Add(6);
                loadingTypeList.Add(10);

                ListCSRHLoadingCondition list = new ListCSRHLoadingCondition();
                foreach (GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition condition in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // IsmLoadingTypeNull is checked before Contains reads mLoadingType, for the
                    // same DBNull reason as mType.
                    if (condition.RowState != System.Data.DataRowState.Detached && condition.RowState != System.Data.DataRowState.Deleted &&
                        !condition.IsmTypeNull() && !condition.IsmLoadingTypeNull() && condition.mType == 22 && loadingTypeList.Contains(condition.mLoadingType))
                    {
                        list.Add(new CSRHLoadingCondition(condition, _ship));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Keeps type-24 rows whose application is null or 0. Rows with application 1 go to
        /// LoadingConditionsFloodingTransverseBhd, and rows with any other application code appear
        /// in neither list.
        /// </summary>
        public ListCSRHLoadingCondition LoadingConditionsFlooding
        {
            get
            {
                ListCSRHLoadingCondition list = new ListCSRHLoadingCondition();
                foreach (GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition condition in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (condition.RowState != System.Data.DataRowState.Detached && condition.RowState != System.Data.DataRowState.Deleted &&
                        !condition.IsmTypeNull() && condition.mType == 24)
                    {
                        if (condition.IsmApplicationNull() || condition.mApplication == 0)
                        {
                            list.Add(new CSRHLoadingCondition(condition, _ship));
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Keeps type-24 rows whose application is exactly 1, so a null application is excluded
        /// here, unlike in LoadingConditionsFlooding.
        /// </summary>
        public ListCSRHLoadingCondition LoadingConditionsFloodingTransverseBhd
        {
            get
            {
                ListCSRHLoadingCondition list = new ListCSRHLoadingCondition();
                foreach (GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition condition in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (condition.RowState != System.Data.DataRowState.Detached && condition.RowState != System.Data.DataRowState.Deleted &&
                        !condition.IsmTypeNull() && !condition.IsmApplicationNull() && condition.mType == 24 && condition.mApplication == 1)
                    {
                        list.Add(new CSRHLoadingCondition(condition, _ship));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Type-22 rows whose loading type is not null, filtered by ship type. Bulk carriers
        /// flagged as CSR combination carriers and all non-bulk ships keep loading types 2 and 10,
        /// while plain bulk carriers keep only 2.
        /// </summary>
        public ListCSRHLoadingCondition LoadingConditionsSloshing
        {
            get
            {
                ListCSRHLoadingCondition list = new ListCSRHLoadingCondition();
                foreach (GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition condition in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    if (condition.RowState != System.Data.DataRowState.Detached && condition.RowState != System.Data.DataRowState.Deleted &&
                        !condition.IsmTypeNull() && !condition.IsmLoadingTypeNull() && condition.mType == 22)
                    {
                        // The ship type checks do not depend on the row, so every row of one call
                        // passes through the same branch.
                        if (_ship.CsisShip.ShipData.IsBulkCarrier())
                        {
                            if (_ship.CsisShip.ShipData.IsCSRCombinationCarrier)
                            {
                                if (condition.mLoadingType == 2 || condition.mLoadingType == 10)
                                {
                                    list.Add(new CSRHLoadingCondition(condition, _ship));
                                }
                            }
                            else // CSR Bulk Carrier
                            {
                                if (condition.mLoadingType == 2)
                                {
                                    list.Add(new CSRHLoadingCondition(condition, _ship));
                                }
                            }
                        }
                        else
                        {
                            if (condition.mLoadingType == 2 || condition.mLoadingType == 10)
                            {
                                list.Add(new CSRHLoadingCondition(condition, _ship));
                            }
                        }
                    }
                }
                return list;
            }
        }
    }
}
