namespace GALDALOR.BRIX.Security.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/BRIXServices/BRIXServices.asmx")]
        public string GALDALOR_BRIX_Security_BRIXSecurityWebService_BRIXServices {
            get {
                return ((string)(this["GALDALOR_BRIX_Security_BRIXSecurityWebService_BRIXServices"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/BRIXLoginService/BRIXLoginService.asmx")]
        public string GALDALOR_BRIX_Security_BRIXSecurityLoginService_BRIXLoginService {
            get {
                return ((string)(this["GALDALOR_BRIX_Security_BRIXSecurityLoginService_BRIXLoginService"]));
            }
        }
    }
}
