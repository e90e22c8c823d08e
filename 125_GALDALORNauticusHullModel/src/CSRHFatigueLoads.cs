/*
 * Collects the loading conditions of a ship that feed the fatigue loads. LoadingConditions builds
 * a new list on every read by scanning the ship's load-condition table. It keeps only rows whose
 * type is set and equals 23, and wraps each in a new CSRHLoadingCondition bound to the same ship.
 */
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class CSRHFatigueLoads
    {
        private Ship _ship;

        public CSRHFatigueLoads(Ship ship)
        {
            _ship = ship;
        }

        public List<CSRHLoadingCondition> LoadingConditions
        {
            get
            {
                List<CSRHLoadingCondition> resultList = new List<CSRHLoadingCondition>();
                foreach (CLoadCondition lc in this._ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // Deleted rows stay in the table's row collection until changes are accepted,
                    // so they are skipped here.
                    if (lc.RowState == System.Data.DataRowState.Detached || lc.RowState == System.Data.DataRowState.Deleted)
                    {
                        continue;
                    }
                    if (!lc.IsmTypeNull() && lc.mType == 23)
                    {
                        resultList.Add(new CSRHLoadingCondition(lc, this._ship));
                    }
                }
                return resultList;
            }
        }
    }
}
