/*
 * Lazily builds one shared object that answers effective-span queries for a stiffener by joining a
 * bending-span provider and a shear-span provider into a single EffectiveSpans result. Instance
 * creates it on first use with double-checked locking. GetEffectiveSpans holds a per-object lock
 * so the bending provider's span call and its Xe_HS1/Xe_HS2 reads run as one unit.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.GALRETO.EffectiveSpan;


namespace GALDALOR.ShipRules.GALRETO
{
    public sealed class GALRETOCommands_EffectiveSpans : IEffectiveSpansCommands
    {
        private static readonly object InstanceLock = new object();
        private readonly object _bendingSpanLock = new object();

        private readonly IEffectiveSpanProvider _bendingSpanProvider;
        private readonly IEffectiveSpanProvider _shearSpanProvider;

        /// <summary>
        /// Volatile so a thread that returns early in Instance without taking the lock sees a fully
        /// built object.
        /// </summary>
        private static volatile GALRETOCommands_EffectiveSpans _instance;

        private GALRETOCommands_EffectiveSpans()
        {
            _bendingSpanProvider = new EffectiveBendingSpanRuleClient();
            _shearSpanProvider = new EffectiveShearSpanCalculator();
        }

        public static IEffectiveSpansCommands Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // The second null check inside the lock lets only the first thread to get here
                // construct the instance.
                lock (InstanceLock)
                {
                    return _instance ?? (_instance = new GALRETOCommands_EffectiveSpans());
                }
            }
        }

        public EffectiveSpans GetEffectiveSpans(MStiffener stiffener, double spacingInMilimeters)
        {
            // Holding the lock across all four calls stops another request from running between
            // the bending span call and the Xe_HS1/Xe_HS2 reads on the same provider.
            lock (_bendingSpanLock)
            {
                return new EffectiveSpans
                {
                    BendingSpan = _bendingSpanProvider.GetEffectiveSpan(stiffener, spacingInMilimeters),
                    Xe_HS1 = _bendingSpanProvider.GetXe_HS1(),
                    Xe_HS2 = _bendingSpanProvider.GetXe_HS2(),
                    ShearSpan = _shearSpanProvider.GetEffectiveSpan(stiffener, spacingInMilimeters)
                };
            }
        }
    }
}
