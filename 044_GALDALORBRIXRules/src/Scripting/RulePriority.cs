using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Expressions;


namespace GALDALOR.BRIX.Rules.Scripting
{
    /// <summary>
    /// Values recognized for rule priority in the Rule class.
    /// </summary>
    /// 
    public static class RulePriority 
    {
        /// <summary>
        /// Low priority rule
        /// </summary>
        public static readonly int Low = -1;

        /// <summary>
        /// Normal priority rule
        /// </summary>
        public static readonly int Normal = 0;
        
        /// <summary>
        /// High priority rule
        /// </summary>
        public static readonly int High = 1;
    }

}
