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
        protected ConceptExtension()
        {
        }

        /// <summary>
        /// An extension that registers its concept types with the script builder (see RegisterType) and may add
        /// namespaces to the scripting service.
        /// </summary>
        protected ConceptExtension(IScriptingService scriptingService, IScriptBuilder scriptBuilder)
        {
            ScriptingService = scriptingService;
            ScriptBuilder = scriptBuilder;
        }

        protected IScriptingService ScriptingService { get; private set; }

        protected IScriptBuilder ScriptBuilder { get; private set; }

        /// <summary>
        /// Registers the type with the script builder given to the constructor.
        /// </summary>
        protected void RegisterType<T>(Expression<Func<T, T>> newInstanceExpression)
        {
            ScriptBuilder.RegisterType(newInstanceExpression);
        }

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
