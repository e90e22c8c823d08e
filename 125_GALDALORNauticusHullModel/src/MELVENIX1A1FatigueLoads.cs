/*
 * Builds fatigue loading conditions from the ship's load condition table and exposes the fatigue
 * age at conversion and the design life. LoadingConditions wraps each live type 19 row in a
 * MELVENIX1A1FatigueCondition. FatigueAgeAtConversion reads the stored age and keeps it only when
 * at least one of those conditions is flagged as past operation. Each property reads the ship data
 * again on every call; nothing is cached.
 */
using System.Collections.Generic;
using GALDALOR.ShipRules.Common;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class MELVENIX1A1FatigueLoads
    {
        private Ship _ship;

        public MELVENIX1A1FatigueLoads(Ship ship)
        {
            _ship = ship;
        }

        /// <summary>
        /// List of loading conditions
        /// </summary>
        public List<LoadingCondition> LoadingConditions
        {
            get
            {
                // A new list of new wrapper objects is built on every get, so changes to the table
                // show up on the next read.
                List<LoadingCondition> lcs = new List<LoadingCondition>();
                foreach (CLoadCondition lc in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // Rows that are deleted or detached, or whose type is null, are skipped, and
                    // only rows of type 19 are kept.
                    if ((lc.RowState != System.Data.DataRowState.Detached) &&
                       (lc.RowState != System.Data.DataRowState.Deleted) &&
                       (!lc.IsmTypeNull() &&
                        (lc.mType == 19)))
                    {
                        lcs.Add(new MELVENIX1A1FatigueCondition(lc, _ship));
                    }
                }
                return lcs;
            }
        }

        /// <summary>
        /// Get the fatigue age at conversion.
        /// </summary>
        [RuleInterfaceVisible("FatigueAgeAtConversion", "object", false, "Fatigue age at conversion")]
        public double FatigueAgeAtConversion
        {
            get
            {
                double fatigueAge = 0.0;
                // If the stored age is null, the value stays at 0.0.
                if (!_ship.CsisShip.ShipData.CVesselShipDataAttr.IsmAgeAtConversionNull())
                {
                    fatigueAge = _ship.CsisShip.ShipData.CVesselShipDataAttr.mAgeAtConversion;
                }
                //Check if there is any past loading condition
                bool anyPastLC = false;
                // The cast holds because LoadingConditions only adds MELVENIX1A1FatigueCondition
                // objects.
                foreach (MELVENIX1A1FatigueCondition condition in this.LoadingConditions)
                {
                    if ((condition != null) && condition.PastOperation)
                    {
                        anyPastLC = true;
                    }
                }
                //The age at conversion shall be ignored if no past condition
                if (!anyPastLC)
                {
                    // For example, a stored age of 5 returns 0.0 when no condition is past
                    // operation, and 5 when at least one is.
                    fatigueAge = 0.0;
                }
                return fatigueAge;
            }
        }

        /// <summary>
        /// Get the fatigue design age
        /// </summary>
        [RuleInterfaceVisible("FatigueDesignLife", "object", false, "Fatigue design life")]
        public double FatigueDesignLife
        {
            get
            {
                return _ship.CsisShip.ShipData.CVesselShipDataAttr.mFatDesignlife;
            }
        }
    }
}
