/*
 * Wraps a single Angle result that only the constructor sets, and hides it from property grids and
 * XML serialization.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class MomentInterceptionResult
    {
        private Angle _momentInterception;

        public MomentInterceptionResult(Angle momentInterception)
        {
            MomentInterception = momentInterception;
        }

        [Browsable(false)]
        [XmlIgnore]
        public Angle MomentInterception
        {
            get => _momentInterception;
            private set => _momentInterception = value;
        }
    }
}
