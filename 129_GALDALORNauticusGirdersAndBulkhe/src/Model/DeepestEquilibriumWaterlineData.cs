/*
 * Holds five damage-waterline values, ordered across the section from port side through CL to Stb
 * side, as a plugin model that fulfils IDeepestEquilibriumWaterlineData. Each setter skips
 * unchanged values and otherwise hands the backing field to the base class's SetValue. The five
 * properties share no state and can be set in any order.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    public class DeepestEquilibriumWaterlineData : PluginModelBase, IDeepestEquilibriumWaterlineData
    {

        /// <summary>
        /// The backing fields start at 0.0 until a setter stores a different value.
        /// </summary>
        private double _damageWaterlinePortSide;
        private double _damageWaterlinePortMid;
        private double _damageWaterlineCL;
        private double _damageWaterlineStbMid;
        private double _damageWaterlineStbSide;

        /// <summary>
        /// Passes the parent and name to the base class so this data can sit under an owning model.
        /// </summary>
        public DeepestEquilibriumWaterlineData(PluginModelBase parent, string name) : base(parent, name)
        {
        }

        public DeepestEquilibriumWaterlineData()
        {
        }

        public double DamageWaterlinePortSide
        {
            get => _damageWaterlinePortSide;
            set
            {
                // Exact double comparison, so 0.0 to -0.0 counts as unchanged and is skipped,
                // while NaN never equals itself and always reaches SetValue.
                if (_damageWaterlinePortSide == value)
                {
                    return;
                }
                // The lambda gives SetValue the property it is updating, along with the field
                // reference and the new value.
                SetValue(ref _damageWaterlinePortSide, value, () => DamageWaterlinePortSide);
            }
        }

        public double DamageWaterlinePortMid
        {
            get => _damageWaterlinePortMid;
            set
            {
                if (_damageWaterlinePortMid == value)
                {
                    return;
                }
                SetValue(ref _damageWaterlinePortMid, value, () => DamageWaterlinePortMid);
            }
        }

        public double DamageWaterlineCL
        {
            get => _damageWaterlineCL;
            set
            {
                if (_damageWaterlineCL == value)
                {
                    return;
                }
                SetValue(ref _damageWaterlineCL, value, () => DamageWaterlineCL);
            }
        }

        public double DamageWaterlineStbMid
        {
            get => _damageWaterlineStbMid;
            set
            {
                if (_damageWaterlineStbMid == value)
                {
                    return;
                }
                SetValue(ref _damageWaterlineStbMid, value, () => DamageWaterlineStbMid);
            }
        }

        public double DamageWaterlineStbSide
        {
            get => _damageWaterlineStbSide;
            set
            {
                // Same early return as the other four setters, so repeating the current value
                // never calls SetValue.
                if (_damageWaterlineStbSide == value)
                {
                    return;
                }
                SetValue(ref _damageWaterlineStbSide, value, () => DamageWaterlineStbSide);
            }
        }
    }
}
