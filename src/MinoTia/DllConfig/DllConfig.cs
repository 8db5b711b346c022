using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.Reflection;

namespace MinoTia.DllConfig
{
    /// <summary>
    /// While it is open, the process reads its configuration (appSettings, and the named client
    /// endpoints that ClientBase looks up) from path/configFile instead of the host program's own
    /// file. Scopes nest: Dispose puts back the configuration that was in force when this one
    /// opened.
    /// </summary>
    public class DllConfig : IDisposable
    {
        private static readonly FieldInfo configSystemField =
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)
            ?? typeof(ConfigurationManager).GetField("s_configSystem", BindingFlags.NonPublic | BindingFlags.Static);

        private object previous;
        private bool disposed;

        public DllConfig(string path, string configFile)
        {
            // Touching ConfigurationManager first makes it set up its own configuration system,
            // so that the one saved here is the host program's.
            ConfigurationManager.GetSection("appSettings");
            previous = configSystemField.GetValue(null);
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = System.IO.Path.Combine(path, configFile);
            configSystemField.SetValue(null, new MappedConfigSystem(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None)));
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            configSystemField.SetValue(null, previous);
        }

        private class MappedConfigSystem : IInternalConfigSystem
        {
            private readonly Configuration configuration;

            public MappedConfigSystem(Configuration configuration)
            {
                this.configuration = configuration;
            }

            public object GetSection(string configKey)
            {
                ConfigurationSection section = configuration.GetSection(configKey);
                // ConfigurationManager.AppSettings expects the name and value collection that the
                // runtime hands out for appSettings, not the section itself.
                AppSettingsSection appSettings = section as AppSettingsSection;
                if (appSettings == null)
                    return section;
                NameValueCollection settings = new NameValueCollection();
                foreach (KeyValueConfigurationElement element in appSettings.Settings)
                    settings.Add(element.Key, element.Value);
                return settings;
            }

            public void RefreshConfig(string sectionName)
            {
            }

            public bool SupportsUserConfig
            {
                get { return false; }
            }
        }
    }
}
