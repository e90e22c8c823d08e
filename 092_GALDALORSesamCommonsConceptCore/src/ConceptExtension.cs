using System;
using System.Diagnostics;
using System.Linq.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Base for extensions that register concept types with a script builder.
    /// </summary>
    public abstract class ConceptExtension : IExtension
    {
        /// <summary>
        /// Calls to this method are compiled in only when DEBUG is defined; the body is empty
        /// either way.
        /// </summary>
        [Conditional("DEBUG")]
        protected void VerifyScriptBuilder()
        {
        }

        /// <summary>
        /// Registers the types with a newInstance function.
        /// </summary>
        /// <typeparam name="T">Type of the concept.</typeparam>
        /// <param name="scriptBuilder">The script builder.</param>
        /// <param name="newInstanceExpression">The new instance expression.</param>
        protected void RegisterType<T>(IScriptBuilder scriptBuilder, Expression<Func<T, T>> newInstanceExpression)
        {
            scriptBuilder.RegisterType(newInstanceExpression);
        }
    }
}
