using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Service.Utils
{
    /// <summary>
    /// An expression the scripting service can evaluate. An empty expression is left to
    /// [Required]; without a scripting service every expression passes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExpressionRequiredAttribute : ValidationAttribute
    {
        public ExpressionRequiredAttribute()
            : base("The expression can't be evaluated.")
        {
        }

        public override bool IsValid(object value)
        {
            var expression = value as string;
            if (string.IsNullOrWhiteSpace(expression))
            {
                return true;
            }
            IScriptingService scripting = null;
            try
            {
                scripting = ServiceContainer.Current?.TryResolve<IScriptingService>();
            }
            catch
            {
                // A container without the service: nothing to evaluate with.
            }
            return scripting == null || scripting.TryExecute(expression, out _);
        }
    }
}
