/*
 * Exposes the application-scoped start key folder through one shared settings instance. The values
 * are read from the application configuration file.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Properties
{
    using System.Configuration;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance, so reads from several threads all go through one
        /// thread-safe settings object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\ProgramData\\LicDir")]
        public string StartKeyPath
        {
            // The setting is application-scoped, so there is no setter. When the configuration
            // file gives no value, the default folder from the attribute above is returned.
            get
            {
                return ((string)(this["StartKeyPath"]));
            }
        }
    }
}
