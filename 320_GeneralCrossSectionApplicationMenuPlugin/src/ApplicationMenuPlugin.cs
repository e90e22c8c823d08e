using System;
using System.Reflection;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GeneralCrossSectionApplicationMenuPlugin
{
    /// <summary>
    /// The General Cross Section program's application menu plugin: the common component its main docking view loads
    /// first, and the version text of its status bar.
    /// </summary>
    public class ApplicationMenuPlugin : IPluginComponent
    {
        public string Name => "ApplicationMenuPlugin";

        public string FullTypeName => GetType().FullName;

        public string AssemblyName => GetType().Assembly.Location;

        public void Initialize(IContainerFacade container)
        {
        }

        public void InitializeSession()
        {
        }

        /// <summary>
        /// The running program's name and version, for example "Section Properties version 1.2".
        /// </summary>
        public static string GetVersionText(out Version version)
        {
            version = (Assembly.GetEntryAssembly() ?? typeof(ApplicationMenuPlugin).Assembly).GetName().Version;
            return $"{PluginWorkspace.ActiveProgramName} version {version.Major}.{version.Minor}";
        }
    }
}
