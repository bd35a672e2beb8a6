/*
 * Drives CANopenImporter the way the host does and checks the description XML it yields. Each test
 * picks a sample EDS or DCF, may rewrite keys in it through Edit, imports it with Host.Import,
 * then reads identification, parameters by numeric id, SDO lists and messages out of the result.
 * The first group covers whole imports, refusals, safety and modular devices, customization
 * switches and the StartReImport, ReImport, GetDeviceDescription, EndReImport cycle. The second
 * group pins single rules: COB-ID resolution, transmission-type fallback, DCF change detection,
 * tool-section SDOs, 29-bit flags and the re-import check. Default and Sdos flatten descriptions
 * into strings so each row can compare them directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsDeviceDescriptionConverter;
using PELTELOR.ElreVia.EdsFiles;
using Xunit;

/// <summary>CANopenImporter's imports and re-imports as the host drives them, then the rules they rest on.</summary>
public class CANopenImporterTests
{
    // ---- imports and re-imports ----

    [Fact]
    public void EdsBuildsOneDescription()
    {
        // The identity transform keeps the EDS text as it is. The returned path gives the base
        // name for the empty .ico and .png written beside it.
        string stPath = Host.Variant("pump.eds", t => t);
        // Empty files are enough here, since the assertions below only check that their file names
        // land in the Icon and Image elements of DeviceInfo.
        File.WriteAllText(Path.ChangeExtension(stPath, ".ico"), "");
        File.WriteAllText(Path.ChangeExtension(stPath, ".png"), "");
        ImportResult result = Host.Import(stPath);

        Assert.True(result.Imported);
        Assert.Empty(result.Messages);
        XDocument d = result.Descriptions.Single();
        // The elements are the type, then vendor and product number as 8-digit 16# hex joined by
        // an underscore, then the revision text.
        Assert.Equal(new[] { "18", "16#0000012F_16#00000020", "Revision=16#00010003" }, d.Descendants("DeviceIdentification").Single().Elements().Select(e => e.Value));
        XElement info = d.Descendants("DeviceInfo").Single();
        Assert.Equal("pump.ico", info.Element("Icon").Value);
        Assert.Equal("pump.png", info.Element("Image").Value);
        // Parameter 0 carries the supported-function flags, here the baud rates, as TRUE/FALSE
        // elements.
        Assert.Equal("TRUE", Host.Element(Host.Parameter(d, 0), "Baudrate_125"));
        Assert.Equal("FALSE", Host.Element(Host.Parameter(d, 0), "Baudrate_800"));
        // Struct ids in these tests are the object index times 0x1000, so 0x100C gives 0x100C000.
        // Per-subindex structs add 0x10000000 and the subindex times 0x10, so 0x1016 sub 1 is
        // 0x11016010 and 0x1600 sub 1 is 0x11600010. The id one above a struct holds its generic
        // default or, for a mapping entry, its channel.
        Assert.Equal("100", Host.Element(Host.Parameter(d, 0x100C000), "GuardTime"));
        Assert.Equal("3", Host.Element(Host.Parameter(d, 0x100C000), "LifeTimeFactor"));
        Assert.Equal("5", Host.Element(Host.Parameter(d, 0x11016010), "HeartbeatConsumingNodeID"));
        Assert.Equal("100", Host.Element(Host.Parameter(d, 0x11016010), "HeartbeatTime"));
        Assert.Equal("250", Default(d, 0x1017000));
        // COB-ID defaults stay relative to the node id as a $NODEID expression, with the offset
        // written in 16# form.
        Assert.Equal("'$NODEID+16#80'", Default(d, 0x1014001));
        Assert.Equal("'$NODEID+16#200'", Default(d, 0x1400001));
        Assert.Equal("16#6040", Host.Element(Host.Parameter(d, 0x11600010), "Index"));
        Assert.Equal("16", Host.Element(Host.Parameter(d, 0x11600010), "ObjectLength"));
        XElement channel = Host.Parameter(d, 0x11600011);
        Assert.Equal("Output", (string)channel.Attribute("channel"));
        Assert.Equal("std:UINT", (string)channel.Attribute("type"));
        Assert.Null(Host.Parameter(d, 0x11601011));   // RPDO2 is disabled: no channel
        Assert.Equal("1000", Host.Element(Host.Parameter(d, 0x1800000), "EventTimer"));
        // One SDO for 0x2002 sub 0, taken from the sample's tool section and sent before the
        // configuration.
        Assert.Equal("16#2002/16#0=500*", Sdos(d));
        // Parameter 17 is the SDO timeout in microseconds, which the tool sections set through
        // SDOTimeoutUS.
        Assert.Equal("500000", Default(d, 17));
        XElement lib = d.Descendants("RequiredLib").Single();
        Assert.Equal("CanConfig", (string)lib.Attribute("libname"));
        Assert.Equal("CANRemoteDevice", (string)lib.Element("FBInstance").Attribute("fbname"));
    }

    [Fact]
    public void DcfGivesNodeIdBaudRateAndChangedValuesAsSdos()
    {
        // Without the tool section's SDO for 0x2002 the DCF's own list gives it.
        XDocument d = Host.Import(Edit("pump_node5.dcf", "Tool1", "SendBefore", "0")).Descriptions.Single();

        // Parameter 1 takes the DCF's node id and parameter 18 its baud rate, 5 and 250 here.
        Assert.Equal("5", Default(d, 1));
        Assert.Equal("250", Default(d, 18));
        Assert.EndsWith("(configured from pump.eds)", d.Descendants("DeviceInfo").Single().Element("Description").Value);
        // A DCF import gets its own subcategory id and names the EDS it was configured from.
        Assert.Equal("CANopenDCF", (string)d.Descendants("SubCategory").Single().Attribute("id"));
        Assert.Equal("16#2002/16#0=800", Sdos(d));   // 0x2000 sub 1 keeps its default: no SDO
    }

    [Fact]
    public void ManagerDcfIsRefused()
    {
        // Setting the manager flag in the commissioning section makes the importer refuse the
        // file, with exactly one error and no description.
        ImportResult result = Host.Import(Edit("pump_node5.dcf", "DeviceComissioning", "CANopenManager", "1"));

        Assert.False(result.Imported);
        Assert.Empty(result.Descriptions);
        Assert.Contains("CANopen manager", result.MessagesOf(DeviceDescriptionMessageSeverity.Error).Single());
        Assert.Single(result.Messages);
    }

    [Fact]
    public void SafetyEdsGivesASecondSafetyDescription()
    {
        // A safety EDS yields the plain CANopen description (type 18) followed by a safety one
        // (type 21) with its own connector, library and icon, plus one info message.
        ImportResult result = Host.Import(Host.Sample("curtain.eds"));

        Assert.Equal(new[] { "18", "21" }, result.Descriptions.Select(x => x.Descendants("Type").First().Value));
        XElement safety = result.Descriptions[1].Descendants("Connector").Single(c => (string)c.Attribute("interface") == "Common.CANopenSafetyRemoteDevice");
        Assert.Equal("[16#1]", safety.Elements("Parameter").Single(p => (int)p.Attribute("ParameterId") == CANOpenConstants.CAN_SAFETY_PARAMID_SUPPORTED_SRDOS).Element("Default").Value);
        Assert.Equal(CANOpenConstants.REQUIREDLIB_CANOPENSAFETY, (string)safety.Descendants("RequiredLib").Single().Attribute("libname"));
        Assert.EndsWith("Safety.ico", result.Descriptions[1].Descendants("Icon").Single().Value);
        Assert.Contains("CANopen Safety", result.MessagesOf(DeviceDescriptionMessageSeverity.Info).Single());
    }

    [Fact]
    public void ModularSafetyDeviceGetsTheErrorInstead()
    {
        // Declaring one module makes the curtain modular. The safety description is then dropped,
        // and an error naming the product replaces the info message.
        ImportResult result = Host.Import(Edit("curtain.eds", "SupportedModules", "NrOfEntries", "1", "M1ModuleInfo", "ProductName", "M"));

        Assert.Single(result.Descriptions);
        Assert.Contains("'Light Curtain LC-4'", result.MessagesOf(DeviceDescriptionMessageSeverity.Error).Single());
        Assert.Empty(result.MessagesOf(DeviceDescriptionMessageSeverity.Info));
    }

    [Fact]
    public void ModularEdsGivesModuleConnectorAndModuleDevices()
    {
        // A modular EDS gets a parent connector whose interface joins vendor, product and
        // revision, and one Module per module entry, with ids counted from 0 in file order.
        XDocument d = Host.Import(Host.Sample("coupler.eds")).Descriptions.Single();
        const string stInterface = "CANopen.Module.16#0000012F_16#00000052.Revision=16#00010003";

        XElement parent = d.Descendants("Connector").Single(c => (string)c.Attribute("role") == "Parent");
        Assert.Equal(stInterface, (string)parent.Attribute("interface"));
        List<XElement> modules = d.Descendants("Module").ToList();
        Assert.Equal(new[] { "0", "1" }, modules.Select(m => (string)m.Attribute("id")));
        Assert.Equal(new[] { "DI8 digital input", "DO4 digital output" }, modules.Select(m => m.Element("DeviceInfo").Element("Name").Value));
        Assert.Equal(new[] { "DI8-01", "DO4-01" }, modules.Select(m => m.Element("DeviceInfo").Element("OrderNumber").Value));
        Assert.All(modules, m => Assert.Equal(stInterface, (string)m.Element("Connector").Attribute("interface")));
        Assert.All(modules, m => Assert.Equal("19", (string)m.Element("Connector").Attribute("moduleType")));
        Assert.Null(Host.Parameter(d, 0x1400000));   // a modular EDS gets no PDO sections of its own
    }

    [Theory]
    [InlineData(null, 4)]   // missing: "no number" and "number is 0" each
    [InlineData("0", 2)]
    public void MissingOrZeroVendorAndProductWarnButImport(string stValue, int iWarnings)
    {
        // Both numbers are edited together, so the warning count is twice the per-number count.
        // The Id falls to zero either way.
        ImportResult result = Host.Import(Edit("pump.eds", "DeviceInfo", "VendorNumber", stValue, "DeviceInfo", "ProductNumber", stValue));

        Assert.True(result.Imported);
        Assert.Equal(iWarnings, result.MessagesOf(DeviceDescriptionMessageSeverity.Warning).Count());
        Assert.Equal(iWarnings, result.Messages.Count);
        Assert.Equal("16#00000000_16#00000000", result.Descriptions.Single().Descendants("Id").Single().Value);
    }

    [Fact]
    public void ReImportsADescriptionOfAnOlderPlugin()
    {
        string stPath = Host.Sample("pump.eds");
        StoredDeviceDescription stored = Host.Stored(Host.Import(stPath).Descriptions[0], "4.0.0.0", null);
        CANopenImporter converter = new CANopenImporter();

        // Types 18, 19 and 21 match the plain, module and safety descriptions seen in the tests
        // above.
        Assert.Equal(new uint[] { 18, 19, 21 }, converter.ResponsibleDeviceTypes);
        Assert.Equal(new Version(4, 1, 0, 0), converter.GetImportPluginVersion(stored));
        Assert.True(converter.CheckUpdateImportFile(stored.ImportPluginVersion, stored));
        // The calls follow the host's order: StartReImport, ReImport, reading the results by index
        // and count, then EndReImport.
        converter.StartReImport();
        // The EDS stream is closed as soon as ReImport returns, so the later calls work only from
        // what ReImport kept.
        using (FileStream stream = File.OpenRead(stPath))
        {
            Assert.True(converter.ReImport(stream, stPath, stored));
        }
        using (MemoryStream stream = new MemoryStream())
        {
            // GetDeviceDescription writes description 0 into the stream and returns the device
            // name.
            Assert.Equal("Pump Drive PD-20", converter.GetDeviceDescription(0, stream));
            // Writing leaves the position at the end of the stream, so without rewinding
            // XDocument.Load would read nothing.
            stream.Position = 0;
            Assert.Equal("4.1.0.0", (string)XDocument.Load(stream).Root.Attribute("importPluginVersion"));
        }
        Assert.Equal(1, converter.DeviceDescriptionCount);
        converter.EndReImport();
    }

    /// <summary>
    /// Each row holds the customization setting, a probe that reduces a description to one string,
    /// the probe's value without the setting and its value with it.
    /// </summary>
    public static IEnumerable<object[]> Switches()
    {
        Func<XDocument, string> sdoCount = d => Default(d, 0x20000000);
        Func<XDocument, string> diagName = d => (string)d.Descendants("FBInstance").Single().Attribute("fbnamediag");
        Func<XDocument, string> version = d => d.Descendants("Version").Single().Value;
        yield return new object[] { "IsDCFSupported=false", sdoCount, "1", "0" };
        yield return new object[] { "CreateDiagInstances=false", diagName, "CANRemoteDevice_Diag", null };
        yield return new object[] { "CANopen_FilenameVersioning=true", version, "Revision=16#00010003", "Revision=16#00010003_pump_node5.dcf" };
    }

    [Theory]
    [MemberData(nameof(Switches))]
    public void EachCustomizationSwitchChangesItsOutput(string stSetting, Func<XDocument, string> probe, string stByDefault, string stSwitched)
    {
        // Every row imports the same DCF, with Tool1's SendBefore count set to 0, so only the
        // setting differs between the two imports.
        string stPath = Edit("pump_node5.dcf", "Tool1", "SendBefore", "0");

        Assert.Equal(stByDefault, probe(Host.Import(stPath).Descriptions.Single()));
        Assert.Equal(stSwitched, probe(Host.Import(stPath, stSetting).Descriptions.Single()));
    }

    // ---- the rules they rest on ----

    [Theory]
    [InlineData("pump.eds", 0x1401000, "1401sub1", null, "'16#80000300'", "16#80000300", true)]   // absolute, disabled
    [InlineData("pump.eds", 0x1400000, "1400sub1", "", "'$NODEID+16#200'", "16#200", false)]     // none: the RPDO1 default
    [InlineData("pump.eds", 0x1404000, "1404sub1", "", "'16#80000000'", "16#80000000", true)]    // none past RPDO4: disabled
    [InlineData("pump_node5.dcf", 0x1400000, "1400sub1", "$NODEID+0x200", "'$NODEID+16#200'", "16#205", false)]
    [InlineData("pump_node5.dcf", 0x1401000, "1401sub1", null, "'16#305'", "16#305", false)]    // DCF absolute, enabled
    [InlineData("pump_node5.dcf", 0x1014000, "1014", null, "'$NODEID+16#80'", "16#85", false)]
    [InlineData("pump_node5.dcf", 0x1014000, "1014", "0x90", "'16#90'", "16#90", false)]        // DCF, not the default offset
    [InlineData("pump.eds", 0x1014000, "1014", "0x80000081", "'$NODEID+16#80'", "16#81", true)]
    [InlineData("pump.eds", 0x1014000, "1014", "", "'$NODEID+16#80'", "16#81", true)]            // none: node id + 0x80
    public void CobIdsFollowNodeIdDefaultsAndDisabledBit(string stSample, int iStruct, string stSection, string stValue, string stGeneric, string stCobId, bool bDisabled)
    {
        // A DCF is edited in ParameterValue and an EDS in DefaultValue, matching where each kind
        // of sample holds its value.
        string stKey = stSample.EndsWith(".dcf") ? "ParameterValue" : "DefaultValue";
        // Here a null value means the sample is used as it is, unlike Edit, where null removes the
        // key.
        XDocument d = Host.Import(stValue == null ? Host.Sample(stSample) : Edit(stSample, stSection, stKey, stValue)).Descriptions.Single();

        XElement cob = Host.Parameter(d, iStruct);
        // The generic default at iStruct + 1 stays relative to $NODEID, while the COBID element
        // holds the resolved id. DCF rows resolve with node 5 ($NODEID+0x200 gives 16#205) and EDS
        // rows with node 1 (0x80 + 1 gives 16#81). For EMCY, 0x80000081 resolves to 16#81 and
        // clears EMCYEnable, while a disabled PDO keeps bit 31 in its id.
        Assert.Equal(stGeneric, Default(d, iStruct + 1));
        Assert.Equal(stCobId, cob.Elements("Element").Single(e => ((string)e.Attribute("name")).EndsWith("COBID")).Value);
        // A disabled PDO is not downloaded; a disabled EMCY is marked so.
        Assert.Equal(bDisabled, cob.Attribute("download") != null ? (string)cob.Attribute("download") == "false" : Host.Element(cob, "EMCYEnable") == "FALSE");
    }

    /// <summary>
    /// 0xFC is kept on a transmit PDO (0x1800). 0xF1 and 0xFD on 0x1400 and 0xFB on 0x1800 all
    /// become 16#FF.
    /// </summary>
    [Theory]
    [InlineData("pump.eds", "1400sub2", "DefaultValue", "0xF1", "16#FF")]
    [InlineData("pump.eds", "1400sub2", "DefaultValue", "0xFD", "16#FF")]
    [InlineData("pump.eds", "1800sub2", "DefaultValue", "0xFC", "16#FC")]
    [InlineData("pump.eds", "1800sub2", "DefaultValue", "0xFB", "16#FF")]
    [InlineData("pump_node5.dcf", "1800sub2", "ParameterValue", null, "16#FE")]   // no DCF value: the default
    public void TransmissionTypesOutOfRangeFallBackToFF(string stSample, string stSection, string stKey, string stValue, string stExpected)
    {
        XDocument d = Host.Import(Edit(stSample, stSection, stKey, stValue)).Descriptions.Single();

        // For example, "1800sub2" gives 0x1800 × 0x1000 = 0x1800000, the struct that holds
        // TransmissionType.
        int iStruct = int.Parse(stSection.Substring(0, 4), System.Globalization.NumberStyles.HexNumber) * 0x1000;
        Assert.Equal(stExpected, Host.Element(Host.Parameter(d, iStruct), "TransmissionType"));
    }

    [Theory]
    [InlineData("0x0003", "16", "0x10", false)]     // INTEGER16: by value
    [InlineData("0x0003", "16", "17", true)]
    [InlineData("0x0006", "500", "0x1F4", false)]   // UNSIGNED16: by value
    [InlineData("0x0008", "1.5", "1,5", false)]    // REAL32: as text, comma as point
    [InlineData("0x0008", "1.5", "1.50", true)]
    [InlineData("0x0009", "a", "b", false)]         // VISIBLE_STRING: never
    [InlineData("0x0006", null, "7", true)]         // no default: always
    public void DcfValueCountsAsChangedPerTypeGroup(string stType, string stDefault, string stValue, bool bChanged)
    {
        // Rewrites the type, default and DCF value of entry 0x2002. A null default removes
        // DefaultValue.
        string stPath = Edit("pump_node5.dcf", "2002", "DataType", stType, "2002", "DefaultValue", stDefault, "2002", "ParameterValue", stValue);
        using (FileStream stream = File.OpenRead(stPath))
        {
            // Calls the helper directly on a parsed CanEdsFile, outside the importer. The list
            // holds the section names of entries whose DCF value counts as changed. For example,
            // 0x10 equals 16 but 17 does not, and 1,5 matches 1.5 while 1.50 does not.
            List<string> list = CANopenHelper.GetDCFSDOList(new CanEdsFile(stream, stPath));
            Assert.Equal(bChanged ? new[] { "2002" } : new string[0], list);
        }
    }

    /// <summary>
    /// Each row gives the expected SDO string, then the expected timeout as "default/download"
    /// (null when parameter 17 is absent), then section/key/value triples applied to pump.eds.
    /// </summary>
    [Theory]
    [InlineData("", null, "Tools", "Items", "0")]
    [InlineData("16#2002/16#0=500*", "500000/true", "Tools", "Items", "2")]              // [Tool2] missing
    [InlineData("16#2002/16#0=500*", "500000/true", "Tool1", "SendBefore", "2")]         // SendBeforeConfig2 missing
    [InlineData("16#2002/16#0=500*,16#2000/16#1=0", "500000/true", "Tool1", "SendAfter", "1", "Tool1", "SendAfterConfig1", "2000sub1")]
    [InlineData("16#2002/16#0=500*", "300000/true", "Tools", "Items", "2", "Tool1", "SDOTimeoutUS", "x", "Tool2", "SDOTimeoutUS", "300000")]
    [InlineData("16#2002/16#0=500*", null, "Tool1", "SDOTimeoutUS", "0")]
    [InlineData("16#2002/16#0=500*", "1000000/false", "Tool1", "SDOTimeoutUS", "1000000")]   // the default 1 s
    public void ToolSectionsGiveUserSdosAndTheSdoTimeout(string stSdos, string stTimeout, params string[] astEdits)
    {
        // SendAfter=1 with SendAfterConfig1 appends 0x2000 sub 1 without '*'. A non-numeric
        // SDOTimeoutUS in Tool1 gives way to Tool2's value, and "0" leaves parameter 17 out.
        XDocument d = Host.Import(Edit("pump.eds", astEdits)).Descriptions.Single();

        Assert.Equal(stSdos, Sdos(d));
        XElement timeout = Host.Parameter(d, 17);
        // The 1 s default still appears as the parameter but with download false.
        Assert.Equal(stTimeout, timeout == null ? null : timeout.Element("Default").Value + "/" + (string)timeout.Attribute("download"));
    }

    [Theory]
    [InlineData("TRUE", "FALSE", "1005", "DefaultValue", "0x20000080")]
    [InlineData("FALSE", "TRUE", "1012", "DefaultValue", "0x20000100")]
    public void Sync29BitCobIdFollowsBit29Of1005(string stSync29, string stTime29, params string[] astEdits)
    {
        // Bit 29 (0x20000000) of 0x1005's default sets Sync29BitCOBID, and the same bit on 0x1012
        // sets Time29BitCOBID. Each flag is left alone by the other object.
        XElement functions = Host.Parameter(Host.Import(Edit("pump.eds", astEdits)).Descriptions.Single(), 0);

        Assert.Equal(stSync29, Host.Element(functions, "Sync29BitCOBID"));
        Assert.Equal(stTime29, Host.Element(functions, "Time29BitCOBID"));
    }

    [Theory]
    [InlineData("4.0.0.0", "ProductVersion=1.2", false, true)]   // the other CANopen version text
    [InlineData("4.1.0.0", null, false, false)]                  // imported by this plug-in version
    [InlineData("4.0.0.0", "1.2", false, false)]                 // not a CANopen version text
    [InlineData("4.0.0.0", null, true, false)]                   // a DTM device
    public void CheckUpdateImportFileAsksForOlderCANopenImportsOnly(string stPlugin, string stVersion, bool bDtm, bool bExpected)
    {
        // The stored description is marked with a plug-in version, an optional version text and
        // whether it is a DTM device.
        StoredDeviceDescription stored = Host.Stored(Host.Import(Host.Sample("pump.eds")).Descriptions[0], stPlugin, stVersion, bDtm);

        // Only the first row asks for an update: an older plug-in version, a "ProductVersion="
        // version text and no DTM.
        Assert.Equal(bExpected, new CANopenImporter().CheckUpdateImportFile(stored.ImportPluginVersion, stored));
    }

    // ---- helpers ----

    /// <summary>A variant of the sample with keys set (section, key, value triples; value null removes the key).</summary>
    private static string Edit(string stSample, params string[] astEdits)
    {
        // Triples apply in order, each one working on the text the previous one produced.
        return Host.Variant(stSample, stText =>
        {
            for (int i = 0; i < astEdits.Length; i += 3)
            {
                string stKey = astEdits[i + 1], stValue = astEdits[i + 2];
                // Matches a section from its header up to the next line starting with '[' or the
                // end of the text, ignoring case. The header must be followed by "\n", and the
                // name goes into the pattern as written.
                Regex section = new Regex(@"^\[" + astEdits[i] + @"\]\n.*?(?=^\[|\z)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                if (!section.IsMatch(stText))
                {
                    // A missing section is appended empty so that the replace below has something
                    // to edit.
                    stText += "\n[" + astEdits[i] + "]\n";
                }
                // With a count of 1, only the first section of that name is changed.
                stText = section.Replace(stText, m =>
                {
                    // Drops every line of the section for this key, written as "key=" with no
                    // space before '='.
                    string stBody = Regex.Replace(m.Value, "(?mi)^" + stKey + "=[^\n]*\n?", "");
                    // The new line goes right after the header, so "[2002]\nDataType=0x0007\n"
                    // with DefaultValue 5 becomes "[2002]\nDefaultValue=5\nDataType=0x0007\n".
                    return stValue == null ? stBody : stBody.Insert(stBody.IndexOf('\n') + 1, stKey + "=" + stValue + "\n");
                }, 1);
            }
            return stText;
        });
    }

    private static string Default(XDocument d, long lParameterId)
    {
        // Returns null when the parameter or its Default element is absent, which the tests use to
        // assert a missing parameter.
        return Host.Parameter(d, lParameterId)?.Element("Default")?.Value;
    }

    /// <summary>The SDOs in order as "index/subindex=value", "*" marking those sent before the configuration.</summary>
    private static string Sdos(XDocument d)
    {
        // Only SDO structs count, in document order. For example,
        // "16#2002/16#0=500*,16#2000/16#1=0" is one SDO sent before the configuration and one
        // after.
        return string.Join(",", d.Descendants("Parameter").Where(p => (string)p.Attribute("type") == "localTypes:Struct_SDOParameters").Select(p =>
            Host.Element(p, "Index") + "/" + Host.Element(p, "Subindex") + "=" + Host.Element(p, "Value") + (p.Elements("CustomType").Any(c => c.Value == "SendBeforeConfig") ? "*" : "")));
    }
}
