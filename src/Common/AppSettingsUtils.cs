using System.Configuration;

namespace Common
{
    /// <summary>
    /// Reads and writes the program's appSettings (zenvetix.exe.config).
    /// </summary>
    public static class AppSettingsUtils
    {
        /// <summary>
        /// The value of the key, or null when the key is missing.
        /// </summary>
        public static string Get(string key)
        {
            KeyValueConfigurationElement setting = Open().AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }

        /// <summary>
        /// Adds or changes the key and saves the file, so that the value lasts across starts.
        /// </summary>
        public static void Set(string key, string value)
        {
            Configuration config = Open();
            KeyValueConfigurationCollection settings = config.AppSettings.Settings;
            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
        }

        // Opened anew for each call, so that a Get sees what the last Set saved.
        private static Configuration Open()
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }
    }
}
