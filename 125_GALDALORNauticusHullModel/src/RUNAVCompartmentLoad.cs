/*
 * Wraps one CSIS compartment load record and exposes its pressure valve setting and its loading
 * condition. Equality with another wrapper is decided by the underlying record. The loading
 * condition wrapper is built lazily from that record and the ship.
 */
using System;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    // --------------------
    #region Class: RUNAVCompartmentLoad

    /// <summary>
    /// Implementation of all CSR compartment load
    /// - GALDALOR:CSR-Hull:3.2: CSR-H, 2015
    /// </summary>
    public class RUNAVCompartmentLoad : CompartmentLoad
    {

        #region Constructor and Destructor methods
        /// <summary>
        /// Constructor
        /// </summary>
        public RUNAVCompartmentLoad()
        {
            _compartmentLoad = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="compartmentLoad"></param>
        public RUNAVCompartmentLoad(CCompLoad compartmentLoad)
        {
            _compartmentLoad = compartmentLoad;
        }
        #endregion Constructor and Destructor methods

        #region Class attribute Methods
       
        /// <summary>
        /// Attribute: Pressure valve setting, S
        /// </summary>
        public double PressureValveSettingS
        {
            get
            {
                // Without a wrapped load record the setting reads as 0.
                if (_compartmentLoad != null)
                {
                    return (CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS(_compartmentLoad));
                }
                return 0;
            }
        }
        #endregion Class attribute Methods

        #region Attributes
        private RUNAVLoadingCondition _loadingCondition;
        /// <summary>
        /// The loadingCondtion 
        /// </summary>
        public RUNAVLoadingCondition LoadingCondition
        {
            get
            {
                // Built on first access and cached; this dereferences the wrapped load, so it
                // needs a non-null record.
                if (_loadingCondition == null)
                {
                    _loadingCondition = new RUNAVLoadingCondition(this._compartmentLoad.CLoadCondition, this.Ship);
                }
                return _loadingCondition;
            }
        }
        #endregion

        public bool IsSameCompartmentLoad(RUNAVCompartmentLoad compartmentLoad)
        {
            if(compartmentLoad == null)
            {
                return false;
            }
            // Two wrappers count as the same when their wrapped CSIS load records compare equal
            // with ==, regardless of the wrapper objects themselves; a null argument is never the
            // same.
            return (compartmentLoad.CSISCompartmentLoad == this._compartmentLoad);
        }
    }
    #endregion Class: RUNAVCompartmentLoad
}
