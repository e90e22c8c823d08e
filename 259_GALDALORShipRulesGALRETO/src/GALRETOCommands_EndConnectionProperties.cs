/*
 * Shares one calculator of end-connection Ka/Kb factors that is tied to a rule edition.
 * GetInstance builds it once with the edition it is given. GetEndConnectionProperties swaps in a
 * new rule client when the requested edition differs from the client's revision. It then runs the
 * calculation and copies out the four factors, all under one static lock.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.GALRETO.EndConnectionProp;
 
namespace GALDALOR.ShipRules.GALRETO
{
    public sealed class GALRETOCommands_EndConnectionProperties : IEndConnectionPropertiesRV5Commands
    {
        private KaKbRuleClient _KaKbProvider;
        private static readonly object InstanceLock = new object();

        private static volatile GALRETOCommands_EndConnectionProperties _instance;

        private GALRETOCommands_EndConnectionProperties(int ruleedition)
        {
            _KaKbProvider = new KaKbRuleClient(ruleedition);
        }

        /// <summary>
        /// The edition passed here counts only on the first call. For example, GetInstance(1)
        /// followed by GetInstance(2) returns the object built for edition 1 both times.
        /// </summary>
        public static IEndConnectionPropertiesRV5Commands GetInstance(int ruleedition)
        {
            if (_instance != null)
            {
                return _instance;
            }

            lock (InstanceLock)
            {
                return _instance ?? (_instance = new GALRETOCommands_EndConnectionProperties(ruleedition));
            }
        }

        public EndConnectionProperties GetEndConnectionProperties(MEndConnection endConnection,int ruleEdition)
        {
            // This is the static lock, so every call shares it. It keeps the edition check, the
            // calculation and the later property reads together.
            lock (InstanceLock)
            {
            if (ruleEdition != _KaKbProvider.GetRuleRevision())
            {
                _KaKbProvider = null;
                _KaKbProvider = new KaKbRuleClient(ruleEdition);
            }
            _KaKbProvider.CalculateEndConnectionProperties(endConnection);
            

            // The factors for points A and B are read from the client's properties after
            // CalculateEndConnectionProperties has run.
            return new EndConnectionProperties
            {
                Ka_PointA = _KaKbProvider.Ka_PointA,
                Kb_PointA = _KaKbProvider.Kb_PointA,
                Ka_PointB = _KaKbProvider.Ka_PointB,
                Kb_PointB = _KaKbProvider.Kb_PointB
            };
            }
        }
    }
}
