/*
 * Tests CIPImporter on EDS samples and on edited copies of them. Most tests go through
 * Host.Import, which sets Engine.Current, picks the converter from the stream, imports, and reads
 * every description back as XML. They then check that XML with Identification, Info and Default.
 * The tests that build a converter themselves call Host.SetEngine first, because Text and the
 * converter both rely on the current engine. Each import ends with CleanUp, which removes the
 * temporary icon file that the import wrote. Re-import needs a fixed call order: StartReImport,
 * ReImport, GetDeviceDescription, EndReImport, then CleanUp.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsDeviceDescriptionConverter;
using Xunit;

/// <summary>CIPImporter's imports, refusals and re-imports as the host drives them, then the rules they rest on.</summary>
public class CIPImporterTests
{
    /// <summary>
    /// A [Modular] section with Width 1 and one Rack1 entry, appended to sample text to make a
    /// device modular; the chassis case adds its own Width 4 section with no rack entry instead.
    /// </summary>
    private const string Modular = "\n[Modular]\n        Width = 1;\n        Rack1 = 1234, 0x6C, 7, 1, 1, 2, 3, 4;\n";

    [Fact]
    public void EtherNetIP_target_with_identity_keying_sections_and_temp_icon()
    {
        ImportResult r = Host.Import(Host.Sample("valve.eds"));
        XDocument d = Assert.Single(r.Descriptions);
        Assert.True(r.Imported);
        Assert.Empty(r.Messages);
        Assert.Equal("Valve Island VI-8", r.Names[0]);
        // The three identification values come in document order: the type, the three codes joined
        // by underscores, and the revisions as 16# literals (16#a is 10, matching the default of
        // 0x203 below).
        Assert.Equal(new[] { "101", "1234_12_42", "Major Revision=16#a, Minor Revision = 16#3" }, Identification(d));
        Assert.Equal(new[] { "Valve Island VI-8", "Acme Fluid-Systems", "VI-8-EIP", "valve.eds" },
            new[] { "Name", "Vendor", "OrderNumber", "FileRef" }.Select(n => Info(d, n)));
        XElement connector = d.Descendants("Connector").Single();
        Assert.Equal("101 Common.EthernetIPScanner", connector.Attribute("moduleType").Value + " " + connector.Attribute("interface").Value);
        // The codes 1234, 12 and 42 from the identification reappear as defaults of 0x200 to
        // 0x202, and the vendor name reappears in single quotes under 0x206.
        Assert.Equal(new[] { "1234", "12", "42", "10", "3", "'Acme Fluid-Systems'", "[192,168,0,2]", "[00,00,00,00,00,00]" },
            new long[] { 0x200, 0x201, 0x202, 0x203, 0x204, 0x206, 0x100, 0x101 }.Select(id => Default(d, id)));
        // Parameter 0x205 is a structure, so its value is read from its named Element children
        // rather than from a Default element.
        Assert.Equal("CheckDeviceType=TRUE CheckVendorCode=TRUE CheckProductCode=TRUE CheckMajorRevision=TRUE CheckMinorRevision=TRUE CompatibilityBit=FALSE",
            string.Join(" ", Host.Parameter(d, 0x205).Elements("Element").Select(e => e.Attribute("name").Value + "=" + e.Value)));
        // The sections must appear in exactly this order under the connector.
        Assert.Equal(new[] { "Generic Device Parameters", "Device connections", "Device parameters" },
            connector.Elements("ParameterSection").Select(s => (string)s.Element("Name")));
        Assert.Equal("0", Default(d, 0x10000000));
        Assert.Equal("0", Default(d, 0x20000000));
        Assert.Contains(d.Descendants("StructType"), t => (string)t.Attribute("name") == "StructEthernetIPConnection");

        // The icon comes from IconContents. It is written to a temporary file named after the Icon
        // key's file with _eds added, and that file exists only until CleanUp.
        string stIcon = Info(d, "Icon");
        Assert.Equal("vi8_eds.ico", Path.GetFileName(stIcon));
        Assert.True(File.Exists(stIcon));
        r.Converter.CleanUp();
        Assert.False(File.Exists(stIcon));
    }

    [Fact]
    public void DeviceNet_target_type_49()
    {
        ImportResult r = Host.Import(Host.Sample("sensor.eds"));
        XDocument d = Assert.Single(r.Descriptions);
        Assert.Empty(r.Messages);
        Assert.Equal(new[] { "49", "77_6_3", "Major Revision=16#2, Minor Revision = 16#1" }, Identification(d));
        Assert.Equal("Photo Sensor PS-1", Info(d, "Name"));
        XElement connector = d.Descendants("Connector").Single();
        Assert.Equal("49 Common.DeviceNet", connector.Attribute("moduleType").Value + " " + connector.Attribute("interface").Value);
        Assert.Equal("RangeAddress", (string)Host.Parameter(d, 0x100).Attribute("type"));
        Assert.Equal(new[] { "1", "77", "3", "'Beam & Co'" }, new long[] { 0x100, 0x200, 0x202, 0x206 }.Select(id => Default(d, id)));
        Assert.Contains(d.Descendants("StructType"), t => (string)t.Attribute("name") == "StructDeviceNetConnection");
        Assert.DoesNotContain(d.Descendants("StructType"), t => (string)t.Attribute("name") == "StructEthernetIPConnection");
    }

    // The last case is the control: a modular EtherNet/IP device that has a Connection Manager is imported.
    [Theory]
    [InlineData("chassis", "EtherNetIPChassisNotSupported")]
    [InlineData("module", "EtherNetIPModularWithoutConnectionManager")]
    [InlineData("devicenet module", "DeviceNetModularNotSupported")]
    [InlineData("controlnet", "UnknownCIPDeviceClass")]
    [InlineData("unreadable", "ErrorReadingCIPEDS")]
    [InlineData("module with connection manager", null)]
    public void refusals_warn_and_give_no_description(string stCase, string stMessageId)
    {
        // The module case cuts the text at "[Connection Manager]", dropping that section and
        // everything after it, before appending Modular. Both "unreadable" and the control case
        // fall through to the last branch, valve.eds plus Modular.
        string stPath = stCase == "chassis" ? Host.Variant("valve.eds", t => t + "\n[Modular]\n        Width = 4;\n")
            : stCase == "module" ? Host.Variant("valve.eds", t => t.Substring(0, t.IndexOf("[Connection Manager]")) + Modular)
            : stCase == "devicenet module" ? Host.Variant("sensor.eds", t => t + Modular)
            : stCase == "controlnet" ? Host.Variant("sensor.eds", t => t.Replace("Class1 = DeviceNet;", "Class1 = ControlNet;"))
            : Host.Variant("valve.eds", t => t + Modular);
        // Host.Import is bypassed here so the stream can be opened write-only, so the engine has
        // to be set by hand before the converter is built.
        Host.SetEngine();
        CIPImporter converter = new CIPImporter();
        bool bImported;
        // As the host does, but an unreadable file reaches the converter as a stream that cannot be read.
        using (FileStream stream = File.Open(stPath, FileMode.Open, stCase == "unreadable" ? FileAccess.Write : FileAccess.Read))
        {
            bImported = converter.Import(stream, stPath);
        }
        // CleanUp runs before the asserts so that no temporary files are left behind when an
        // assert fails.
        converter.CleanUp();
        // A refusal returns false, keeps no description and leaves exactly one warning, whose text
        // is the resource string looked up by Text; the control case gives one description and no
        // messages.
        Assert.Equal(stMessageId == null, bImported);
        Assert.Equal(stMessageId == null ? 1 : 0, converter.DeviceDescriptionCount);
        Assert.Equal(stMessageId == null ? new string[0] : new[] { "Warning: " + Text(stMessageId) },
            converter.Messages.Select(m => m.Severity + ": " + m.Message));
    }

    [Fact]
    public void reimport_as_the_host_does()
    {
        string stPath = Host.Sample("valve.eds");
        ImportResult r = Host.Import(stPath);
        // The first converter's files are cleaned up; only the XML it wrote is carried into the
        // stored description.
        r.Converter.CleanUp();
        StoredDeviceDescription stored = Host.Stored(r.Descriptions[0], "3.5.16.0", null);
        // Picks the converter the way stored descriptions are dispatched, by the stored type.
        // CANopenImporter is listed first, so the assert below also shows that it does not claim
        // type 101.
        IDeviceDescriptionConverter3 converter = new IDeviceDescriptionConverter3[] { new CANopenImporter(), new CIPImporter() }
            .First(c => c.ResponsibleDeviceTypes.Contains((uint)stored.DeviceIdentification.Type));
        Assert.IsType<CIPImporter>(converter);
        Assert.Equal(new uint[] { 49, 101 }, converter.ResponsibleDeviceTypes.OrderBy(t => t));
        Assert.Equal(new Version(3, 5, 17, 0), converter.GetImportPluginVersion(stored));
        Assert.True(converter.CheckUpdateImportFile(stored.ImportPluginVersion, stored));
        converter.StartReImport();
        using (FileStream stream = File.OpenRead(stPath))
        {
            Assert.True(converter.ReImport(stream, stPath, stored));
        }
        using (MemoryStream stream = new MemoryStream())
        {
            Assert.Equal("Valve Island VI-8", converter.GetDeviceDescription(0, stream));
            stream.Position = 0;
            XDocument d = XDocument.Load(stream);
            // The re-imported description carries the current plug-in version, yet keeps the same
            // identification as the first import.
            Assert.Equal("3.5.17.0", (string)d.Root.Attribute("importPluginVersion"));
            Assert.Equal(Identification(r.Descriptions[0]), Identification(d));
        }
        converter.EndReImport();
        converter.CleanUp();
    }

    // An update is asked for only when the stored plug-in version is older than the one of the
    // description's own network, and never when the identification version parses as a Version.
    [Theory]
    [InlineData("valve.eds", "3.5.17.0", null, null, false)]
    [InlineData("valve.eds", "3.5.17.0", "3.5.16.0", null, true)]
    [InlineData("valve.eds", "3.5.17.0", "3.5.16.0", "1.0", false)]
    [InlineData("sensor.eds", "3.4.3.0", null, null, false)]
    [InlineData("sensor.eds", "3.4.3.0", "3.4.2.0", null, true)]
    public void CheckUpdateImportFile_per_network_and_version(string stSample, string stCurrent, string stStoredVersion, string stIdVersion, bool bUpdate)
    {
        ImportResult r = Host.Import(Host.Sample(stSample));
        r.Converter.CleanUp();
        Assert.Equal(stCurrent, (string)r.Descriptions[0].Root.Attribute("importPluginVersion"));
        // Null arguments leave the written values. So the first and fourth rows compare equal
        // versions and get no update, while an older stored version gets one unless the
        // identification version is "1.0".
        StoredDeviceDescription stored = Host.Stored(r.Descriptions[0], stStoredVersion, stIdVersion);
        Assert.Equal(new Version(stCurrent), r.Converter.GetImportPluginVersion(stored));
        Assert.Equal(bUpdate, r.Converter.CheckUpdateImportFile(stored.ImportPluginVersion, stored));
    }

    [Fact]
    public void IconContents_magenta_key_comes_out_transparent()
    {
        ImportResult r = Host.Import(Host.Sample("valve.eds"));
        try
        {
            // The embedded 16x16 bitmap has magenta in columns 0-3 and orange (255, 128, 0) elsewhere.
            using (Icon icon = new Icon(Info(r.Descriptions[0], "Icon")))
            using (Bitmap bmp = icon.ToBitmap())
            {
                Assert.Equal(16, bmp.Width);
                // (1, 5) lies in the magenta columns, so its alpha is 0. (9, 5) lies in the orange
                // area, which stays opaque.
                Assert.Equal(0, bmp.GetPixel(1, 5).A);
                Assert.Equal(Color.FromArgb(255, 255, 128, 0), bmp.GetPixel(9, 5));
            }
        }
        finally
        {
            r.Converter.CleanUp();
        }
    }

    // Without IconContents the Icon key's file beside the EDS wins over a same-named sibling .ico;
    // IconContents wins over both. A sibling image other than .ico is the image, else the icon is.
    [Theory]
    [InlineData(false, "vi8.ico valve.ico valve.png", "vi8.ico", "valve.png")]
    [InlineData(false, "valve.ico", "valve.ico", "valve.ico")]
    [InlineData(true, "vi8.ico valve.ico valve.png", "vi8_eds.ico", "valve.png")]
    public void Icon_and_image_sources(bool bIconContents, string stFiles, string stIcon, string stImage)
    {
        // With IconContents removed, only the Icon key and sibling files can supply the icon.
        string stPath = Host.Variant("valve.eds", t => bIconContents ? t : WithoutEntry(t, "IconContents"));
        foreach (string stFile in stFiles.Split(' '))
        {
            // Empty files are enough, since only their names and presence are checked.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(stPath), stFile), "");
        }
        ImportResult r = Host.Import(stPath);
        r.Converter.CleanUp();
        XDocument d = Assert.Single(r.Descriptions);
        Assert.Equal(stIcon, Path.GetFileName(Info(d, "Icon")));
        Assert.Equal(stImage, Path.GetFileName(Info(d, "Image")));
    }

    // CIP EDS syntax: entries spanning lines, '$' comments (a ';' in one ends nothing, a '$' in
    // quotes is text), a ';' in quotes, strings in several quoted pieces, two entries on one line;
    // and the first known ClassN decides the network.
    [Fact]
    public void Cip_eds_syntax_and_classification()
    {
        // The name is built from the pieces "Valve ", "Isl" and "and VI-8 $2", which give "Valve
        // Island VI-8 $2". The ';' in the '$' comment does not end the entry. ProdCode spans three
        // lines and becomes 43. ControlNet alone is refused, as the controlnet refusal case shows,
        // so EtherNetIP in Class2 decides the network.
        string stPath = Host.Variant("valve.eds", t => t
            .Replace("ProdName = \"Valve Island VI-8\";", "ProdName =          $ name; in pieces\n    \"Valve \" \"Isl\"\n    \"and VI-8 $2\";")
            .Replace("VendName = \"Acme Fluid-Systems\";", "VendName = \"Acme; Fluid\";")
            .Replace("ProdCode = 42;", "ProdCode =\n        43\n;")
            .Replace("Class1 = EtherNetIP;", "Class1 = ControlNet; Class2 = EtherNetIP;"));
        ImportResult r = Host.Import(stPath);
        r.Converter.CleanUp();
        XDocument d = Assert.Single(r.Descriptions);
        Assert.Equal("Valve Island VI-8 $2", r.Names[0]);
        // Only the type and the code string are compared, because the revision entries were left
        // unchanged; the 43 comes from the multi-line ProdCode.
        Assert.Equal(new[] { "101", "1234_12_43" }, Identification(d).Take(2));
        Assert.Equal("Acme; Fluid", Info(d, "Vendor"));
        Assert.Equal("Valve Island VI-8 $2", Info(d, "Name"));
    }

    private static string Text(string stId)
    {
        // Reads the message text from the converter assembly's Strings resources through the
        // current engine's resource manager, so an engine must already be set.
        return Engine.Current.ResourceManager.GetString(typeof(CIPImporter).Assembly.GetType("PELTELOR.ElreVia.EdsDeviceDescriptionConverter.Strings"), stId);
    }

    private static string[] Identification(XDocument d)
    {
        // Returns the text of each child of the single DeviceIdentification element, in document
        // order; Single throws if there is none or more than one.
        return d.Descendants("DeviceIdentification").Single().Elements().Select(e => e.Value).ToArray();
    }

    private static string Info(XDocument d, string stName)
    {
        // Casting a missing element to string gives null, so an absent DeviceInfo entry compares
        // as null rather than throwing.
        return (string)d.Descendants("DeviceInfo").Single().Element(stName);
    }

    private static string Default(XDocument d, long lId)
    {
        // Reads the Default element of the parameter found by Host.Parameter with the given id.
        return (string)Host.Parameter(d, lId).Element("Default");
    }

    private static string WithoutEntry(string stText, string stKey)
    {
        int iStart = stText.IndexOf(stKey + " =");
        // Removes from "key =" through the first following ';' inclusive. For example,
        // "IconContents = ...;" goes away entirely, along with the key.
        return stText.Remove(iStart, stText.IndexOf(';', iStart) + 1 - iStart);
    }
}
