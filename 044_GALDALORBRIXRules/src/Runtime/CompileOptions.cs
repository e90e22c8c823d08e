/*
 * Holds the flags that steer rule compilation and the settings for executing a rulebase; every
 * flag starts false, and chaining starts as Iterate.
 */
namespace GALDALOR.BRIX.Rules.Runtime
{
    public class CompileOptions
    {
        private bool _debug;
        public bool EmitTraceCode { get; set; }
        public bool EmitExceptionHandling { get; set; }
        public bool InitializeOutParameters { get; set; }

        /// <summary>
        /// Setting debug to true will automatically set the trace code.
        /// </summary>
        public bool Debug
        {
            get
            {
                return _debug;
            }
            set
            {
                _debug = value;
                // Turning Debug off leaves EmitTraceCode as it was, so trace code stays on until
                // it is cleared separately.
                if (_debug)
                    EmitTraceCode = true;
            }
        }

        public bool BindRulesForProduction { get; set; }
        
        public CompileOptions()
        {
            // Writes the debug field directly, bypassing the Debug setter.
            EmitTraceCode = _debug = false;
            EmitExceptionHandling = false;
            BindRulesForProduction = false;
            InitializeOutParameters = false;
        }
    }

    public class ExecutionOptions
    {
        public bool Paralellize;

        public enum ChainingOptions
        {
            Iterate,
            ChainOnDependencies,
            NoChaining
        }

        public ChainingOptions Chaining;

        public ExecutionOptions()
        {
            Paralellize = false;
            Chaining = ChainingOptions.Iterate;
        }
    }
}
