using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Finds prescriptive compartment loads in the hull scantling compartment loads condition of a
    /// ship.
    /// </summary>
    public class MELVENIX1A1PrescriptiveLoads
    {
        private Ship _ship;
        public MELVENIX1A1PrescriptiveLoads(Ship ship)
        {
            _ship = ship;
        }

        /// <summary>
        /// Get the compartment loads from this condition.
        /// As it can not be more than one "Hull Scantling Compartment Loads" condition we do not need to take a list of conditions
        /// </summary>
        public ListMELVENIX1A1CompartmentLoadPrescriptive CompartmentLoads(MELVENIX1A1CompartmentData compartment)
        {
            // An empty list, never null, is returned for every case that finds nothing.
            ListMELVENIX1A1CompartmentLoadPrescriptive retVal = new ListMELVENIX1A1CompartmentLoadPrescriptive();
            if (_ship == null)
            {
                return retVal;
            }
            //Don't try to find anything for an external comp
            if (compartment == null)
            {
                return retVal;
            }
            if (compartment.IsExternal)
            {
                return retVal;
            }

            //Get all the datasets of type "Hull Scantling Compartment Loads"
            CLoadCondition cLoad = null;
            foreach (CLoadCondition loadCond in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
            {
                if ((loadCond.RowState != System.Data.DataRowState.Detached) &&
                   (loadCond.RowState != System.Data.DataRowState.Deleted) &&
                   (!loadCond.IsmTypeNull() &&
                    (loadCond.mType == 18)))
                {
                    // If several rows have type 18, the last one in table order is used.
                    cLoad = loadCond;
                }
            }
            //No dataset no need to continue
            if (cLoad == null)
            {
                return retVal;
            }
            CCompLoad[] rows = cLoad.GetCCompLoadRows();
            if ((rows == null) || (rows.Length == 0))
            {
                return retVal;
            }
            for (int index = 0; index < rows.Length; index++)
            {
                CCompLoad dataRow = rows[index];
                // Rows without a compartment reference are skipped, and every row for the
                // compartment is returned.
                if ((dataRow != null) && !dataRow.IsrCompartmentNull() && (dataRow.rCompartment == compartment.C_OID))
                {
                    retVal.Add(new MELVENIX1A1CompartmentLoadPrescriptive(dataRow));
                }
            }
            return retVal;
        }
    }
}
