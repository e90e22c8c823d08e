using System;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Defines the basic behavior of a runtime marshaller that initiates
    /// calls to dynamic objects. It delegates method invocation to its owner
    /// (dynamic dispatcher).
    /// </summary>
    /// 
    public interface IDynamicDispatch
    {
        /// <summary>
        /// Invokes an external method...
        /// </summary>
        /// <param name="method">External method to invoke</param>
        /// <param name="args">Arguments to method</param>
        /// 
        /// <returns>External method's return value</returns>
        /// 
        object EvaluateStatic(string method, object[] args);

        /// <summary>
        /// Invokes an external method on a particular target object.
        /// </summary>
        /// <param name="target">Object on which to invoke the method</param>
        /// <param name="method">The method to invoke</param>
        /// <param name="args">Arguments to method</param>
        /// 
        /// <returns>External method's returned value</returns>
        /// 
        object EvaluateDynamic(object target, string method, object[] args);
    }
}
