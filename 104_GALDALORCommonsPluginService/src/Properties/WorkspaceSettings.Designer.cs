namespace GALDALOR.Commons.Plugin.Service.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    public sealed class WorkspaceSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static WorkspaceSettings defaultInstance = ((WorkspaceSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WorkspaceSettings())));

        /// <summary>
        /// The one and only instance of WorkspaceSettings.
        /// </summary>
        public static WorkspaceSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int CountCrossSectionsLoadedInMemory {
            get {
                return ((int)(this["CountCrossSectionsLoadedInMemory"]));
            }
            set {
                this["CountCrossSectionsLoadedInMemory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FirstStartupAfterInstall {
            get {
                return ((bool)(this["FirstStartupAfterInstall"]));
            }
            set {
                this["FirstStartupAfterInstall"] = value;
            }
        }
    }
}
