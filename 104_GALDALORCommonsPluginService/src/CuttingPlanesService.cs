/*
 * Holds the current cutting planes and an on/off flag. When either changes, it publishes a
 * CuttingPlanesUpdatedMessage through the event aggregator so that listeners can read the new
 * state back through GetCuttingPlanes and IsEnabled.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ApplicationCore;


namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Message published when the cutting planes change.
    /// </summary>
    public class CuttingPlanesUpdatedMessage
    {
    }

    /// <summary>
    /// Class for real implementation of the <see cref="ICuttingPlanesService"/> interface.
    /// </summary>
    public class CuttingPlanesService : ICuttingPlanesService
    {
        private readonly IEventAggregator eventAggregator;
        private bool isEnabled;
        private IEnumerable<Plane> cuttingPlanes;

        public CuttingPlanesService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            Reset();
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                // Publishing happens only on a real change, so assigning the current value again
                // sends no message.
                isEnabled = value;
                eventAggregator.Publish(new CuttingPlanesUpdatedMessage());
            }
        }

        public IEnumerable<Plane> GetCuttingPlanes()
        {
            return cuttingPlanes;
        }

        public void SetCuttingPlanes(IEnumerable<Plane> planes)
        {
            // Copies the sequence into a list so that later changes to the caller's source do not
            // reach the stored planes; a null argument throws here.
            this.cuttingPlanes = planes.ToList();
            eventAggregator.Publish(new CuttingPlanesUpdatedMessage());
        }
        
        /// <summary>
        /// Unlike the setters, Reset publishes no message, so listeners are not told that the
        /// planes were cleared or cutting was disabled.
        /// </summary>
        public void Reset()
        {
            isEnabled = false;
            cuttingPlanes = Enumerable.Empty<Plane>();
        }
    }
}
