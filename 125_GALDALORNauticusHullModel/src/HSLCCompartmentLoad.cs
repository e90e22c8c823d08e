/*
 * Wraps one CSIS compartment-load record (CCompLoad) for HSLC rules. It reads the pressure valve
 * setting through CompartmentLoadsDSF, builds its loading condition lazily from the record and the
 * base-class Ship, and compares loads by the identity of the wrapped record.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class HSLCCompartmentLoad : CompartmentLoad
    {
        /// <summary>
        /// Created on the first access to LoadingCondition and reused afterwards.
        /// </summary>
        private HSLCLoadingCondition _loadingCondition;
        public HSLCCompartmentLoad() : base()
        {
            _compartmentLoad = null;
        }

        public HSLCCompartmentLoad(CCompLoad compartmentLoad) : this()
        {
            _compartmentLoad = compartmentLoad;
        }

        /// <summary>
        /// Returns 0 when no CCompLoad record is wrapped.
        /// </summary>
        public double PressureValveSettingS
        {
            get
            {
                if (_compartmentLoad != null)
                {
                    return CompartmentLoadsDSF.GetCSISCompartmentLoadPressureValveSettingS(_compartmentLoad);
                }
                return 0;
            }
        }

        public HSLCLoadingCondition LoadingCondition 
        { 
            get
            {
                if (_loadingCondition == null)
                {
                    _loadingCondition = new HSLCLoadingCondition(_compartmentLoad.CLoadCondition, Ship);
                }
                return _loadingCondition;
            }
        }

        /// <summary>
        /// Compares the wrapped CCompLoad records with ==, so two wrappers built around the same
        /// record match; a null argument gives false.
        /// </summary>
        public bool IsSameCompartmentLoad(HSLCCompartmentLoad compartmentLoad)
        {
            if (compartmentLoad == null)
            {
                return false;
            }
            if (compartmentLoad.CSISCompartmentLoad == _compartmentLoad)
            {
                return true;
            }
            return false;
        }
    }
}
