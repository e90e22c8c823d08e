using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Wrapper for fatigue loads information. Used when extracting fatigue information for rule from the user interface.
    /// </summary>
    public class DNVRV5FatigueLoads
    {
        private Ship _ship;

        public DNVRV5FatigueLoads(Ship ship)
        {
            _ship = ship;
        }

        public double FatigueDesignLife
        {
            get
            {
                return _ship.CsisShip.ShipData.CVesselShipDataAttr.mFatDesignlife;
            }
        }

        /// <summary>
        /// Returns a list that contains all loading conditions that are relevant for fatigue calculations.
        /// </summary>
        public List<DNVRV5LoadingCondition> LoadingConditions
        {
            get
            {
                // A new list with new wrappers is built on every access, so callers should hold
                // the result instead of reading the property repeatedly.
                List<DNVRV5LoadingCondition> loadingConditions = new List<DNVRV5LoadingCondition>();
                foreach (var loadingCondition in _ship.CsisShip.CompAndLoads.DataSet.CLoadConditionTable)
                {
                    // Detached and deleted rows are skipped because reading fields of a deleted
                    // row throws in ADO.NET.
                    if (loadingCondition.RowState != System.Data.DataRowState.Detached &&
                        loadingCondition.RowState != System.Data.DataRowState.Deleted)
                    {
                        // Only rows typed as fatigue conditions are included; rows with a null
                        // type are skipped.
                        if (!loadingCondition.IsmTypeNull() && loadingCondition.mType == 28) // LOAD_COND_TYPE_FATIGUE_DCP = 28
                        {
                            loadingConditions.Add(new DNVRV5LoadingCondition(loadingCondition, _ship));
                        }
                    }
                }

                return loadingConditions;
            }
        }

        /// <summary>
        /// Gets the fraction of time the ship is at sea. 
        /// </summary>
        public double FractionTimeAtSea
        {
            get
            {
                double fractionAtSea = 0.0;
                // A null value gives 0.0, meaning no time at sea is assumed.
                if (!_ship.CsisShip.ShipData.CVesselShipDataAttr.IsmFractionTimeAtSeaNull())
                {
                    fractionAtSea = _ship.CsisShip.ShipData.CVesselShipDataAttr.mFractionTimeAtSea;
                }
                return fractionAtSea;
            }
        }

        /// <summary>
        /// Gets the ship's age at conversion date. Years.
        /// </summary>
        public double FatigueAgeAtConversion
        {
            get
            {
                double ageAtConversion = 0.0;
                if (!_ship.CsisShip.ShipData.CVesselShipDataAttr.IsmAgeAtConversionNull())
                {
                    ageAtConversion = _ship.CsisShip.ShipData.CVesselShipDataAttr.mAgeAtConversion;
                }

                // Age at conversion only applies when a fatigue loading condition describes past operation.
                bool hasConversation = false;
                // Rebuilds the fatigue condition list; any single condition flagged as past
                // operation keeps the stored age.
                foreach (var loadingCondition in LoadingConditions)
                {
                    if (loadingCondition != null && loadingCondition.PastOperation)
                    {
                        hasConversation = true;
                    }
                }
                // Without a past operation condition the age is forced to 0 even when a value is
                // stored.
                if (hasConversation == false)
                {
                    ageAtConversion = 0.0;
                }

                return ageAtConversion;
            }
        }
    }
}
