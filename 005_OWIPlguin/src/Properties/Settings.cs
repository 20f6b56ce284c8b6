/*
 * Settings class with one shared, synchronized instance returned by Default. Its only setting is
 * an application-scoped web service URL, read from configuration under the key
 * OWIPlguin_WSSTeam_Lists, with the built-in default value used when none is configured.
 */
namespace OWIPlguin.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that property access from several threads is
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://team.example/_vti_bin/Lists.asmx")]
        public string OWIPlguin_WSSTeam_Lists {
            get {
                // Application-scoped, so there is no setter and the value is read-only at run
                // time.
                return ((string)(this["OWIPlguin_WSSTeam_Lists"]));
            }
        }
    }
}
