using System;

namespace GALDALOR.ShipRules.Common.Compiler
{
    /// <summary>
    /// Derives from MarshalByRefObject so calls from another AppDomain go to this instance by
    /// reference instead of a copy.
    /// </summary>
    public class CompilerClientCallbacks : MarshalByRefObject
    {
        /// <summary>
        /// Gets or sets app domain.
        /// </summary>
        public AppDomain AppDomain { get; set; }

        /// <summary>
        /// Gets or sets compiler.
        /// </summary>
        public RuleServiceCompiler Compiler { get; set; }
    }
}
