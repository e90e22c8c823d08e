/*
 * Keeps one process-wide calculator of Ka and Kb end connection factors for points A and B,
 * delegating the calculation to a rule client built for a rule edition. GetInstance creates the
 * single instance with double-checked locking. GetEndConnectionProperties then checks the client's
 * edition, runs the calculation and copies the four results out while holding one lock.
 */
using GALDALOR.ShipRules.HSR.EndConnectionProp;

namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// HSR custom implementation of IEndConnectionPropertiesHSRCommands
    /// </summary>
    public sealed class HSRCommands_EndConnectionProperties : IEndConnectionPropertiesHSRCommands
    {
        private KaKbRuleClient _KaKbProvider;
        private readonly object _calcLock = new object();
        private static volatile HSRCommands_EndConnectionProperties _instance;

        /// <summary>
        /// default singleton instance
        /// </summary>
        private HSRCommands_EndConnectionProperties(int ruleedition)
        {
            _KaKbProvider = new KaKbRuleClient(ruleedition);
        }
        public static IEndConnectionPropertiesHSRCommands GetInstance(int ruleedition)
        {
            // Fast path that skips the lock once the instance exists.
            if (_instance != null)
            {
                return _instance;
            }
            lock (InstanceLock)
            {
                // This re-check inside the lock stops two racing threads from both constructing.
                // Only the first caller's edition is used: GetInstance(A) then GetInstance(B)
                // returns the A-built instance, and the edition is corrected per call instead.
                return _instance ?? (_instance = new HSRCommands_EndConnectionProperties(ruleedition));
            }
        }
        public EndConnectionProperties GetEndConnectionProperties(Nauticus.Hull.CrossSection.MEndConnection endConnection, int ruleEdition)
        {
            // A different edition replaces the shared calculator, so alternating editions rebuild
            // it each time and concurrent callers share one mutable calculator, so calls are serialized.
            lock (_calcLock)
            {
                if (ruleEdition != _KaKbProvider.GetRuleRevision())
                {
                    _KaKbProvider = null;
                    _KaKbProvider = new KaKbRuleClient(ruleEdition);
                }
                // Results are left on the client's properties, so they must be read inside this
                // same lock before another call overwrites them.
                _KaKbProvider.CalculateEndConnectionProperties(endConnection);

                // Copying into a new object keeps the returned values fixed after later
                // calculations.
                var result = new EndConnectionProperties()
                {
                    Ka_PointA = _KaKbProvider.Ka_PointA,
                    Kb_PointA = _KaKbProvider.Kb_PointA,
                    Ka_PointB = _KaKbProvider.Ka_PointB,
                    Kb_PointB = _KaKbProvider.Kb_PointB
                };

                return result;
            }
        }
        /// <summary>
        /// This static lock guards only instance creation, separately from the per-instance
        /// calculation lock.
        /// </summary>
        private static readonly object InstanceLock = new object();
    }
}
