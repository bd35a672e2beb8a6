using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsDeviceDescriptionConverter;
using Xunit;

// Engine.Current is the host's one engine: tests that set it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What one import through a converter gave: the descriptions as XML, their names, the messages.</summary>
internal sealed class ImportResult
{
    public IDeviceDescriptionConverter3 Converter;
    public bool Imported;
    public List<XDocument> Descriptions = new List<XDocument>();
    public List<string> Names = new List<string>();
    public List<ConverterMessage> Messages;

    public IEnumerable<string> MessagesOf(DeviceDescriptionMessageSeverity severity)
    {
        return Messages.Where(m => m.Severity == severity).Select(m => m.Message);
    }
}

/// <summary>
/// Drives the converters as the host (example/Program.cs) does: hands over the engine, picks the
/// converter with Helper.GetEDSType, imports and writes every description.
/// </summary>
internal static class Host
{
    public static string Sample(string stName)
    {
        return Path.Combine(AppContext.BaseDirectory, "samples", stName);
    }

    /// <summary>Writes a variant of a sample (its text changed by edit) into a new folder and returns its path.</summary>
    public static string Variant(string stSample, Func<string, string> edit, string stFileName = null)
    {
        string stDir = Path.Combine(Path.GetTempPath(), "edstests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(stDir);
        string stPath = Path.Combine(stDir, stFileName ?? stSample);
        File.WriteAllText(stPath, edit(File.ReadAllText(Sample(stSample))));
        return stPath;
    }

    /// <summary>Sets the engine with the given customization.ini lines ([EDSConverter] section), or none.</summary>
    public static void SetEngine(string stCustomization = null)
    {
        string stIni = null;
        if (stCustomization != null)
        {
            stIni = Path.Combine(Path.GetTempPath(), "edstests", Guid.NewGuid().ToString("N") + ".ini");
            Directory.CreateDirectory(Path.GetDirectoryName(stIni));
            File.WriteAllText(stIni, "[EDSConverter]\n" + stCustomization + "\n");
        }
        Engine.Current = new Engine(stIni);
    }

    public static ImportResult Import(string stPath, string stCustomization = null)
    {
        SetEngine(stCustomization);
        ImportResult result = new ImportResult();
        using (FileStream stream = File.OpenRead(stPath))
        {
            result.Converter = Helper.GetEDSType(stream) == EDSType.CANOPEN ? (IDeviceDescriptionConverter3)new CANopenImporter() : new CIPImporter();
            stream.Position = 0;
            result.Imported = result.Converter.Import(stream, stPath);
        }
        for (int i = 0; i < result.Converter.DeviceDescriptionCount; i++)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                result.Names.Add(result.Converter.GetDeviceDescription(i, stream));
                stream.Position = 0;
                result.Descriptions.Add(XDocument.Load(stream));
            }
        }
        result.Messages = ((IDeviceDescriptionConverterMessages)result.Converter).Messages;
        return result;
    }

    /// <summary>The Parameter element with the given ParameterId (decimal or 0x hex) anywhere in the description.</summary>
    public static XElement Parameter(XDocument description, long lParameterId)
    {
        return description.Descendants("Parameter").FirstOrDefault(p => (long)p.Attribute("ParameterId") == lParameterId);
    }

    /// <summary>The text of a named Element under the element, searched at any depth.</summary>
    public static string Element(XElement parent, string stName)
    {
        return parent.Descendants("Element").FirstOrDefault(e => (string)e.Attribute("name") == stName)?.Value;
    }

    /// <summary>
    /// A written description read back as the host stores it, with the plug-in version, the
    /// identification version and a DTM mark changed where given (null leaves it as written).
    /// </summary>
    public static StoredDeviceDescription Stored(XDocument written, string stPluginVersion, string stIdVersion, bool bDtm = false)
    {
        XDocument copy = new XDocument(written);
        if (stPluginVersion != null)
        {
            copy.Root.SetAttributeValue("importPluginVersion", stPluginVersion);
        }
        if (stIdVersion != null)
        {
            copy.Descendants("DeviceIdentification").Single().SetElementValue("Version", stIdVersion);
        }
        if (bDtm)
        {
            copy.Root.Add(new XElement("FunctionalAttribute", new XAttribute("name", "dtmProgID"), new XAttribute("value", "x")));
        }
        using (MemoryStream stream = new MemoryStream())
        {
            copy.Save(stream);
            stream.Position = 0;
            return new StoredDeviceDescription(stream);
        }
    }
}
