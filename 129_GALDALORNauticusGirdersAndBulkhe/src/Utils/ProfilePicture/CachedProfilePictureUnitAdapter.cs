/*
 * Memoizes RescaleDistance for axis elements, keyed by AxisValue, so elements sharing a value
 * reuse one computed position. A parameter change reported by the base class, or a call to
 * Refresh, empties the cache before the base change handling runs.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class CachedProfilePictureUnitAdapter : ProfilePictureUnitAdapter
    {
        private readonly Dictionary<double, double> _cachedDistances;

        public CachedProfilePictureUnitAdapter(IAxisGeneratorSource axisGeneratorSource) : base(axisGeneratorSource)
        {
            _cachedDistances = new Dictionary<double, double>();
        }

        public override double RescaleDistance(IAxisElement axisElement)
        {
            double rescaledDistance;
            if (_cachedDistances.TryGetValue(axisElement.AxisValue, out rescaledDistance))
            {
                return rescaledDistance;
            }

            rescaledDistance = base.RescaleDistance(axisElement);
            _cachedDistances[axisElement.AxisValue] = rescaledDistance;
            return rescaledDistance;
        }

        protected override void OnParametersChanged()
        {
            this.Refresh();
        }

        public void Refresh()
        {
            // Cleared first so that any rescaling set off by the base handler recomputes positions
            // instead of returning ones computed with the old parameters.
            _cachedDistances.Clear();
            base.OnParametersChanged();
        }
    }
}
