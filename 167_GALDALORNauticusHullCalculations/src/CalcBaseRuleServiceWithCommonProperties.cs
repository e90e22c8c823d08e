/*
 * Adds typed accessors for the VesselId, XPos and ResultFile parameters on top of the rule service
 * runner. Each accessor reads or writes the matching ExecutionParameters entry, so a derived class
 * must register these keys in its constructor before they are used.
 */
using GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public abstract class CalcBaseRuleServiceWithCommonProperties : CalcBaseRuleService, ICommonCalcProperties
    {
        public virtual string VesselId
        {
            get { return (string)ExecutionParameters["VesselId"].Value; }
            set { ExecutionParameters["VesselId"].Value = value; }
        }

        public virtual string XPos
        {
            get { return (string)ExecutionParameters["XPos"].Value; }
            set { ExecutionParameters["XPos"].Value = value; }
        }

        public virtual string ResultFile
        {
            get { return (string)ExecutionParameters["ResultFile"].Value; }
            set { ExecutionParameters["ResultFile"].Value = value; }
        }
    }
}
