/*
 * Declares a plugin component with name, full type and assembly names, initialised from a
 * container facade and per session.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IPluginComponent
    {
        string Name { get; }
        string FullTypeName { get; }
        string AssemblyName { get; }

        void Initialize(IContainerFacade container);
        void InitializeSession();
    }
}
