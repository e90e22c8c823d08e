namespace GALDALOR.ShipRules.RuleDiagram.Controls.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RendaFenervice")]
        public string UserTempFilePath {
            get {
                return ((string)(this["UserTempFilePath"]));
            }
            set {
                this["UserTempFilePath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PrecompiledRules {
            get {
                return ((bool)(this["PrecompiledRules"]));
            }
            set {
                this["PrecompiledRules"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Rulebase/CSRH")]
        public string RuleBasePath {
            get {
                return ((string)(this["RuleBasePath"]));
            }
            set {
                this["RuleBasePath"] = value;
            }
        }
    }
}
