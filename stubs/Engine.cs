// Stand-in for the host's engine: the OEM customization store (read from a customization.ini) and the
// resource manager, handed to the plug-in through Engine.Current.
using System;
using System.Collections.Generic;
using System.IO;

namespace PELTELOR.ElreVia.Core
{
    public interface IEngine
    {
        IOEMCustomization OEMCustomization { get; }
        IResourceManager ResourceManager { get; }
    }

    public interface IOEMCustomization
    {
        bool HasValue(string section, string key);
        object GetValue(string section, string key);
    }

    public interface IResourceManager
    {
        string GetString(Type type, string id);
    }

    public class Engine : IEngine
    {
        public Engine(string customizationIniPath)
        {
            OEMCustomization = new Customization(customizationIniPath);
            ResourceManager = new Resources();
        }

        /// <summary>The engine the host hands to the plug-in.</summary>
        public static IEngine Current { get; set; }

        public IOEMCustomization OEMCustomization { get; }
        public IResourceManager ResourceManager { get; }

        private class Customization : IOEMCustomization
        {
            // "section\nkey" -> value text; section and key case-insensitive
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public Customization(string path)
            {
                if (!File.Exists(path))
                    return;
                string section = "";
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                        continue;
                    if (line[0] == '[' && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2).Trim();
                    else if (line.IndexOf('=') > 0)
                        _values[section + "\n" + line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }

            public bool HasValue(string section, string key) => _values.ContainsKey(section + "\n" + key);

            public object GetValue(string section, string key)
            {
                string value = _values[section + "\n" + key];
                if (bool.TryParse(value, out bool b))
                    return b;
                return value;
            }
        }

        private class Resources : IResourceManager
        {
            private readonly Dictionary<Type, System.Resources.ResourceManager> _managers = new Dictionary<Type, System.Resources.ResourceManager>();

            public string GetString(Type type, string id)
            {
                if (!_managers.TryGetValue(type, out System.Resources.ResourceManager manager))
                    _managers[type] = manager = new System.Resources.ResourceManager(type.FullName, type.Assembly);
                return manager.GetString(id);
            }
        }
    }
}
