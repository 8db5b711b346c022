using System;
using System.Configuration;
using System.IO;
using System.Xml;

namespace Common
{
    /// <summary>
    /// Reads and writes the settings of a plug-in assembly's own configuration file
    /// (path/dllFile + ".config"), not the host program's.
    /// </summary>
    public static class Util
    {
        private static Configuration OpenDllConfiguration(string path, string dllFile)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = Path.Combine(path, dllFile + ".config");
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Returns the appSettings value of key, or null when the file has none.
        /// </summary>
        public static string GetConfigSetting(string key, string path, string dllFile)
        {
            KeyValueConfigurationElement element = OpenDllConfiguration(path, dllFile).AppSettings.Settings[key];
            return element == null ? null : element.Value;
        }

        /// <summary>
        /// Writes the appSettings value of key, adding the key when the file lacks it.
        /// </summary>
        public static void SetConfigSetting(string key, string value, string path, string dllFile)
        {
            Configuration configuration = OpenDllConfiguration(path, dllFile);
            KeyValueConfigurationCollection settings = configuration.AppSettings.Settings;
            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;
            configuration.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// Points the issuer (security token service) address of every binding in the file at
        /// server:port, keeping its scheme and path.
        /// </summary>
        public static void SetConfigSTS(string server, string port, string path, string dllFile)
        {
            string file = Path.Combine(path, dllFile + ".config");
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.Load(file);
            foreach (XmlElement issuer in document.SelectNodes("/configuration/system.serviceModel/bindings//issuer[@address]"))
            {
                UriBuilder address = new UriBuilder(issuer.GetAttribute("address"));
                address.Host = server;
                address.Port = int.Parse(port);
                issuer.SetAttribute("address", address.Uri.ToString());
            }
            document.Save(file);
        }
    }
}
