

/*
 * Value object carrying one rule flag, copied from any IRuleParameters.
 */
namespace GALDALOR.Commons.SurfaceGeometry.Model
{
    public class RuleParameters : IRuleParameters
    {
        /// <summary>
        /// Null input gives null; otherwise only the flag is copied, and inside this class it is
        /// the only place the private setter is used.
        /// </summary>
        public static RuleParameters CopyFrom(IRuleParameters copyFrom)
        {
            if (copyFrom == null)
            {
                return null;
            }

            var ruleParam = new RuleParameters
            {
                IsExposedPartOfMachineryCasing = copyFrom.IsExposedPartOfMachineryCasing
            };

            return ruleParam;
        }

        public bool IsExposedPartOfMachineryCasing { get; private set; }
    }
}
