using System.Linq;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Functionality for dynamic runtimes to support dynamic dispatch between
    /// dynamically typed object references and compiled code.
    /// </summary>
    /// 
    public interface IDynamicRuntime
    {
        /// <summary>
        /// Register a dispatcher instance with this runtime.
        /// </summary>
        /// <param name="dispatcher"></param>
        /// 
        void RegisterDispatcher(IDynamicDispatch dispatcher);

        /// <summary>
        /// Unregister a dispatcher from this runtime.
        /// </summary>
        /// <param name="dispatcher"></param>
        /// 
        void UnregisterDispatcher(IDynamicDispatch dispatcher);
    }
}
