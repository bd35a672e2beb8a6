// Stand-in for the host's stored (installed) device description: read back from a description XML
// the builder wrote, so the host can ask a converter about re-importing it.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PELTELOR.ElreVia.DeviceObject
{
    public class StoredDeviceDescription : IDeviceDescription7
    {
        private readonly XElement _root;

        public StoredDeviceDescription(Stream stream)
        {
            _root = XDocument.Load(stream).Root;
            XElement ident = _root.Descendants("DeviceIdentification").First();
            DeviceIdentification = new Identification(
                int.Parse((string)ident.Element("Type")), (string)ident.Element("Id"), (string)ident.Element("Version"));
            string version = (string)_root.Attribute("importPluginVersion");
            ImportPluginVersion = version == null ? null : new Version(version);
        }

        public static StoredDeviceDescription Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return new StoredDeviceDescription(stream);
        }

        public IDeviceIdentification DeviceIdentification { get; }

        public Version ImportPluginVersion { get; }

        /// <summary>Value of a <c>&lt;FunctionalAttribute name=".." value=".."/&gt;</c> anywhere in the description, null if absent.</summary>
        public string GetFunctionalAttribute(string name)
        {
            return _root.Descendants("FunctionalAttribute")
                .Where(e => (string)e.Attribute("name") == name)
                .Select(e => (string)e.Attribute("value")).FirstOrDefault();
        }

        private class Identification : IDeviceIdentification
        {
            public Identification(int type, string id, string version)
            {
                Type = type;
                Id = id;
                Version = version;
            }

            public int Type { get; }
            public string Id { get; }
            public string Version { get; }
        }
    }
}
