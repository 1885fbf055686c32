namespace Gui.Properties {
    
    
    /// <summary>
    /// The console's settings (SCSConsole.exe.config); each has its default here.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Seconds that a query for the systems' list may take.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int QueryTimeoutSec {
            get {
                return ((int)(this["QueryTimeoutSec"]));
            }
        }
    }
}
