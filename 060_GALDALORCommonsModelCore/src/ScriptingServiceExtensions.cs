namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;

    public static class ScriptingServiceExtensions
    {
        /// <summary>
        /// Binds each variable to its value (a null value unbinds it) and returns the values they
        /// had before, so that binding the result again restores them. Null bindings or service
        /// bind nothing and give null.
        /// </summary>
        public static Dictionary<string, object> BindVariables(this IScriptingService scriptingService, Dictionary<string, object> bindings)
        {
            if (scriptingService == null || bindings == null)
            {
                return null;
            }

            var old = new Dictionary<string, object>();
            foreach (var binding in bindings)
            {
                old[binding.Key] = scriptingService.HasVariable(binding.Key) ? scriptingService.GetValue(binding.Key) : null;
                if (binding.Value == null)
                {
                    scriptingService.UnbindVariable(binding.Key);
                }
                else
                {
                    scriptingService.BindVariable(binding.Key, binding.Value);
                }
            }

            return old;
        }
    }
}
