// Stand-in for the host's CANopen EDS/DCF library: a reader of CiA 306 EDS and DCF files over
// IniFile. Objects are the sections [XXXX] and [XXXXsubN] (hex); sub-index -1 means the object itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using PELTELOR.ElreVia.IniFiles;

namespace PELTELOR.ElreVia.EdsFiles
{
    public class CanEdsFile
    {
        private const string DeviceInfo = "DeviceInfo";
        private const string FileInfo = "FileInfo";
        private const string Comissioning = "DeviceComissioning";

        private static readonly Regex ObjectSection =
            new Regex(@"^([0-9A-F]{4})(?:SUB([0-9A-F]{1,2}))?$", RegexOptions.IgnoreCase);

        private readonly string _path;
        // index -> sub-index -> section; sub-index -1 is the [XXXX] section itself.
        private readonly SortedDictionary<int, SortedDictionary<int, IniSection>> _objects =
            new SortedDictionary<int, SortedDictionary<int, IniSection>>();

        public CanEdsFile(Stream stream, string streamName)
        {
            _path = streamName ?? string.Empty;
            iniFile = new IniFile(stream);
            foreach (IniSection section in iniFile.Sections)
            {
                Match m = ObjectSection.Match(section.Name);
                if (!m.Success)
                    continue;
                int index = int.Parse(m.Groups[1].Value, NumberStyles.AllowHexSpecifier);
                int sub = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, NumberStyles.AllowHexSpecifier) : -1;
                if (!_objects.TryGetValue(index, out SortedDictionary<int, IniSection> subs))
                    _objects.Add(index, subs = new SortedDictionary<int, IniSection>());
                subs[sub] = section;
            }
        }

        #region identity / file
        public IniFile iniFile { get; }

        public bool IsCANopenDCF =>
            iniFile.ReadSection(Comissioning) != null ||
            string.Equals(Path.GetExtension(_path), ".dcf", StringComparison.OrdinalIgnoreCase);

        public bool DCFIsCANopenManager() => ReadNumber(Comissioning, "CANopenManager") == 1;

        public bool IsCANopenSafety => GetAvailableSRDOs().Count > 0;

        public bool VendorNumberMissing => iniFile.ReadString(DeviceInfo, "VendorNumber", null) == null;

        public uint VendorNumber => (uint)ReadNumber(DeviceInfo, "VendorNumber");

        public bool ProductCodeMissing => iniFile.ReadString(DeviceInfo, "ProductNumber", null) == null;

        public uint ProductNumber => (uint)ReadNumber(DeviceInfo, "ProductNumber");

        /// <summary>Vendor and product number, e.g. 16#0000012F_16#00000020.</summary>
        public string DeviceID => string.Format("16#{0:X8}_16#{1:X8}", VendorNumber, ProductNumber);

        /// <summary>Revision=16#XXXXXXXX, or ProductVersion=FileVersion.FileRevision without a revision number.</summary>
        public string DeviceVersion
        {
            get
            {
                if (GetProductRevision(out uint revision))
                    return string.Format("Revision=16#{0:X8}", revision);
                return "ProductVersion=" + iniFile.ReadString(FileInfo, "FileVersion", "0") + "." +
                       iniFile.ReadString(FileInfo, "FileRevision", "0");
            }
        }

        public string DeviceVersionWithFileName => DeviceVersion + "_" + GetFileName();

        public string GetFileName() => Path.GetFileName(_path);

        public string GetFileNameWithoutSuffix() => Path.GetFileNameWithoutExtension(_path);

        public string GetProductName() => iniFile.ReadString(DeviceInfo, "ProductName", string.Empty);

        public string GetVendorName() => iniFile.ReadString(DeviceInfo, "VendorName", string.Empty);

        public string GetOrderCode() => iniFile.ReadString(DeviceInfo, "OrderCode", string.Empty);

        public string GetLastEDS() => iniFile.ReadString(FileInfo, "LastEDS", string.Empty);

        public bool GetVendorNumber(out uint value) => TryReadUInt(DeviceInfo, "VendorNumber", out value);

        public bool GetProductNumber(out uint value) => TryReadUInt(DeviceInfo, "ProductNumber", out value);

        public bool GetProductRevision(out uint value) => TryReadUInt(DeviceInfo, "RevisionNumber", out value);

        public uint GetDeviceType() => (uint)CurrentNumber(0x1000, -1);

        /// <summary>The low word of 0x1000 and of each further logical device's type object (0x67FF + n * 0x800).</summary>
        public IList<ushort> GetDeviceProfiles()
        {
            var profiles = new List<ushort>();
            foreach (int index in new[] { 0x1000, 0x67FF, 0x6FFF, 0x77FF, 0x7FFF, 0x87FF, 0x8FFF, 0x97FF, 0x9FFF })
            {
                if (HasObject(index, -1))
                    profiles.Add((ushort)CurrentNumber(index, -1));
            }
            return profiles;
        }
        #endregion

        #region communication objects
        public eSupportedFunctions SupportedFunctions
        {
            get
            {
                var f = eSupportedFunctions.NONE;
                if (HasObject(0x100C, -1) && HasObject(0x100D, -1)) f |= eSupportedFunctions.NODEGUARDING;
                if (HasObject(0x1016, -1)) f |= eSupportedFunctions.HEARTBEATCONSUMING;
                if (HasObject(0x1017, -1)) f |= eSupportedFunctions.HEARTBEATPRODUCING;
                if (HasObject(0x1012, -1)) f |= eSupportedFunctions.TIMESTAMP;
                if ((GetTimeCOBID() & 0x20000000) != 0) f |= eSupportedFunctions.TIME29BITCOBID;
                if (HasObject(0x1013, -1)) f |= eSupportedFunctions.TIMEHIGHRESOLUTION;
                if (HasObject(0x1005, -1)) f |= eSupportedFunctions.SYNC;
                if ((GetSyncCOBID() & 0x20000000) != 0) f |= eSupportedFunctions.SYNC29BITCOBID;
                if (HasObject(0x1007, -1)) f |= eSupportedFunctions.SYNCWINDOWLENGTHAVAILABLE;
                if (HasObject(0x1014, -1)) f |= eSupportedFunctions.EMCY;
                if ((CalcCobID(GetEmergencyCOBID(), DCFGetNodeId()) & 0x20000000) != 0) f |= eSupportedFunctions.EMCY29BITCOBID;
                if (HasObject(0x1015, -1)) f |= eSupportedFunctions.INHIBITTIME;
                if (ReadNumber(DeviceInfo, "SimpleBootUpMaster") != 0) f |= eSupportedFunctions.SIMPLEBOOTUPMASTER;
                if (ReadNumber(DeviceInfo, "SimpleBootUpSlave") != 0) f |= eSupportedFunctions.SIMPLEBOOTUPSLAVE;
                if (GetNrOfRXPDO() > 0) f |= eSupportedFunctions.RXPDOS;
                if (GetNrOfTXPDO() > 0) f |= eSupportedFunctions.TXPDOS;
                if (GetNumOfObjectsInRange(0x1600, 0x17FF) > 0) f |= eSupportedFunctions.RXPDOMAPPING;
                if (GetNumOfObjectsInRange(0x1A00, 0x1BFF) > 0) f |= eSupportedFunctions.TXPDOMAPPING;
                if (ReadNumber(DeviceInfo, "DynamicChannelsSupported") != 0) f |= eSupportedFunctions.DYNAMICCHANNELSSUPPORTED;
                if (ReadNumber(DeviceInfo, "GroupMessaging") != 0) f |= eSupportedFunctions.GROUPMESSAGINGSUPPORTED;
                if (GetNumOfObjectsInRange(0x1201, 0x12FF) > 0) f |= eSupportedFunctions.MULTIPLESDOCHANNELS;
                return f;
            }
        }

        /// <summary>Each [DeviceInfo] BaudRate_N=1, as the boxed int N * 1000 (bit/s).</summary>
        public ArrayList GetSupportedBaudrates()
        {
            var rates = new ArrayList();
            IniSection info = iniFile.ReadSection(DeviceInfo);
            if (info == null)
                return rates;
            foreach (IniSectionEntry entry in info.Entries)
            {
                if (entry.Key.StartsWith("BaudRate_", StringComparison.OrdinalIgnoreCase) &&
                    int.TryParse(entry.Key.Substring(9), NumberStyles.None, CultureInfo.InvariantCulture, out int kbit) &&
                    Evaluate(entry.GetValue(), 0, out long on) && on == 1)
                    rates.Add(kbit * 1000);
            }
            return rates;
        }

        public ushort GetGuardTime() => (ushort)CurrentNumber(0x100C, -1);

        public byte GetLifeTimeFactor() => (byte)CurrentNumber(0x100D, -1);

        public ushort GetHeartbeatProducerTime() => (ushort)CurrentNumber(0x1017, -1);

        public uint GetTimeCOBID() => (uint)CurrentNumber(0x1012, -1);

        public uint GetSyncCOBID() => (uint)CurrentNumber(0x1005, -1);

        /// <summary>0x1006, in µs.</summary>
        public uint GetCommCyclePeriod() => (uint)CurrentNumber(0x1006, -1);

        public uint GetSyncWindowLength() => (uint)CurrentNumber(0x1007, -1);

        public string GetEmergencyCOBID() => Current(0x1014, -1) ?? string.Empty;

        public ushort GetInhibitTime() => (ushort)CurrentNumber(0x1015, -1);

        /// <summary>Evaluates a COB-ID text (quotes dropped, $NODEID = nodeId); 0 when it cannot be computed.</summary>
        public uint CalcCobID(string value, byte nodeId) => Evaluate(value, nodeId, out long cobId) ? (uint)cobId : 0;

        /// <summary>The COB-ID text without a node id, i.e. its offset part.</summary>
        public uint CalcCobID(string value) => CalcCobID(value, 0);

        public byte GetGranularity() => (byte)ReadNumber(DeviceInfo, "Granularity");
        #endregion

        #region PDO / SRDO
        /// <summary>The RPDO communication objects present (0x1400..0x15FF).</summary>
        public IList<int> GetAvailableRPDOs() => GetAvailableObjects(0x1400, 0x15FF);

        /// <summary>The TPDO communication objects present (0x1800..0x19FF).</summary>
        public IList<int> GetAvailableTPDOs() => GetAvailableObjects(0x1800, 0x19FF);

        /// <summary>The numbers (1..64) of the SRDOs whose communication object 0x1301..0x1340 is present.</summary>
        public IList<int> GetAvailableSRDOs()
        {
            var srdos = new List<int>();
            foreach (int index in GetAvailableObjects(0x1301, 0x1340))
                srdos.Add(index - 0x1300);
            return srdos;
        }

        public uint GetNrOfRXPDO() => (uint)ReadNumber(DeviceInfo, "NrOfRXPDO");

        public uint GetNrOfTXPDO() => (uint)ReadNumber(DeviceInfo, "NrOfTXPDO");

        /// <summary>The objects present in [firstIndex, lastIndex], ascending.</summary>
        public IList<int> GetAvailableObjects(int firstIndex, int lastIndex)
        {
            var found = new List<int>();
            foreach (int index in _objects.Keys)
            {
                if (index >= firstIndex && index <= lastIndex)
                    found.Add(index);
            }
            return found;
        }

        /// <summary>The actual mapping entry 0xIIIISSLL; false when there is none (missing, unreadable or 0).</summary>
        public bool GetMapping(int index, int sub, out uint mappedIndex, out uint mappedSub, out uint bitLength) =>
            SplitMapping(GetValue(index, sub), out mappedIndex, out mappedSub, out bitLength);

        /// <summary>The default mapping entry (DefaultValue), as GetMapping.</summary>
        public bool GetDefaultMapping(int index, int sub, out uint mappedIndex, out uint mappedSub, out uint bitLength) =>
            SplitMapping(GetDefaultValue(index, sub), out mappedIndex, out mappedSub, out bitLength);
        #endregion

        #region object dictionary
        public bool HasObject(int index, int sub) => Entry(index, sub) != null;

        public AccessType GetAccessType(int index, int sub)
        {
            switch (Key(index, sub, "AccessType")?.Trim().ToLowerInvariant())
            {
                case "ro": return AccessType.ReadOnly;
                case "wo": return AccessType.WriteOnly;
                case "rw": return AccessType.ReadWrite;
                case "rwr": return AccessType.ReadWriteInput;
                case "rww": return AccessType.ReadWriteOutput;
                case "const": return AccessType.Constant;
                default: return AccessType.Undefined;
            }
        }

        /// <summary>
        /// Number of sub-indices, counting sub 0; 0 for an object without sub-indices or a missing one.
        /// spanGaps true: the highest sub-index present + 1, so a loop from 0 reaches every sub-index
        /// even where some are left out; false: the number of sub-indices present.
        /// </summary>
        public int GetSubNumber(int index, bool spanGaps)
        {
            if (!_objects.TryGetValue(index, out SortedDictionary<int, IniSection> subs))
                return 0;
            int count = 0, highest = -1;
            foreach (int sub in subs.Keys)
            {
                if (sub < 0)
                    continue;
                count++;
                highest = sub;
            }
            return spanGaps ? highest + 1 : count;
        }

        public string GetObjectName(int index, int sub) => Key(index, sub, "ParameterName") ?? string.Empty;

        /// <summary>The CiA 301 data type code (DataType); 0 when missing.</summary>
        public int GetDataTypeIndex(int index, int sub) =>
            Evaluate(Key(index, sub, "DataType"), 0, out long type) ? (int)type : 0;

        // The actual value is the ParameterValue in a DCF and the DefaultValue in an EDS. In a DCF a
        // missing ParameterValue counts as not readable: the callers fall back on the default.
        private string Actual(int index, int sub) =>
            Key(index, sub, IsCANopenDCF ? "ParameterValue" : "DefaultValue");

        /// <summary>The actual value text; "" when there is none.</summary>
        public string GetValue(int index, int sub) => Actual(index, sub) ?? string.Empty;

        /// <summary>The actual value; the value of defaultText when there is nothing to read.</summary>
        public int ReadIntValue(int index, int sub, string defaultText) => ToInt(Actual(index, sub), defaultText);

        /// <summary>The DefaultValue; the value of defaultText when there is nothing to read.</summary>
        public int ReadIntDefaultValue(int index, int sub, string defaultText) =>
            ToInt(Key(index, sub, "DefaultValue"), defaultText);

        public string GetDefaultValue(int index, int sub) => Key(index, sub, "DefaultValue") ?? string.Empty;

        // For the next five: nodeId is the node id $NODEID stands for (-1: the DCF's own node id,
        // 0 in an EDS); with fallback the other of ParameterValue/DefaultValue is read when the asked
        // one is missing. The callers pass -1 and false.
        public string GetParameterValue(int index, int sub, int nodeId, bool fallback) =>
            Pick(index, sub, "ParameterValue", "DefaultValue", fallback) ?? string.Empty;

        public int GetParameterIntValue(int index, int sub, int nodeId, bool fallback) =>
            (int)Number(Pick(index, sub, "ParameterValue", "DefaultValue", fallback), nodeId);

        public uint GetParameterUIntValue(int index, int sub, int nodeId, bool fallback) =>
            (uint)Number(Pick(index, sub, "ParameterValue", "DefaultValue", fallback), nodeId);

        public int GetDefaultIntValue(int index, int sub, int nodeId, bool fallback) =>
            (int)Number(Pick(index, sub, "DefaultValue", "ParameterValue", fallback), nodeId);

        public uint GetDefaultUIntValue(int index, int sub, int nodeId, bool fallback) =>
            (uint)Number(Pick(index, sub, "DefaultValue", "ParameterValue", fallback), nodeId);

        public uint GetNumOfObjectsInRange(int first, int last) => (uint)GetAvailableObjects(first, last).Count;

        /// <summary>The index of the ordinal-th (1-based) object present in [first, last]; 0 when there is none.</summary>
        public uint GetObjectIndexInRange(int first, int last, int ordinal)
        {
            IList<int> found = GetAvailableObjects(first, last);
            return ordinal >= 1 && ordinal <= found.Count ? (uint)found[ordinal - 1] : 0;
        }

        /// <summary>16 for a 0x hex number (the prefix is stripped from value), 10 for a decimal one, 0 otherwise.</summary>
        public static int GetBase(ref string value)
        {
            string text = (value ?? string.Empty).Trim();
            if (Regex.IsMatch(text, "^0[xX][0-9A-Fa-f]+$"))
            {
                value = text.Substring(2);
                return 16;
            }
            if (Regex.IsMatch(text, "^-?[0-9]+$"))
            {
                value = text;
                return 10;
            }
            return 0;
        }
        #endregion

        #region DCF
        public byte DCFGetNodeId() => (byte)ReadNumber(Comissioning, "NodeID");

        /// <summary>The configured baud rate in kbit/s; 0 when there is none.</summary>
        public ushort DCFGetBaudrate() => (ushort)ReadNumber(Comissioning, "Baudrate");

        public bool DCFHasModuleList() => iniFile.ReadSection("ConnectedModules") != null;

        /// <summary>[ConnectedModules]: the module number plugged in each slot, in slot order.</summary>
        public List<ushort> DCFGetModuleList()
        {
            var modules = new List<ushort>();
            for (int slot = 1, n = (int)ReadNumber("ConnectedModules", "NrOfEntries"); slot <= n; slot++)
            {
                if (TryRead("ConnectedModules", slot.ToString(CultureInfo.InvariantCulture), out long module))
                    modules.Add((ushort)module);
            }
            return modules;
        }
        #endregion

        #region modular devices
        public bool bHasModules => iniFile.ReadSection("SupportedModules") != null;

        /// <summary>The numbers (1-based) of the supported modules.</summary>
        public ICollection Modules
        {
            get
            {
                var modules = new List<int>();
                for (int module = 1; module <= GetNrOfSupportedModules(); module++)
                    modules.Add(module);
                return modules;
            }
        }

        public int GetNrOfSupportedModules() => (int)ReadNumber("SupportedModules", "NrOfEntries");

        public string GetProductNameOfModule(int module) =>
            iniFile.ReadString("M" + module + "ModuleInfo", "ProductName", string.Empty);

        public string GetOrderCodeFromModule(int module) =>
            iniFile.ReadString("M" + module + "ModuleInfo", "OrderCode", string.Empty);

        /// <summary>Number of entries of [MnFixedObjects] for module n.</summary>
        public int GetNrOfFixedObjects(int module) => (int)ReadNumber("M" + module + "FixedObjects", "NrOfEntries");

        /// <summary>The ordinal-th (1-based) fixed object index of module n; 0 when there is none.</summary>
        public int GetFixedObjectModule(int module, int ordinal) =>
            (int)ReadNumber("M" + module + "FixedObjects", ordinal.ToString(CultureInfo.InvariantCulture));
        #endregion

        #region helpers
        private IniSection Entry(int index, int sub) =>
            _objects.TryGetValue(index, out SortedDictionary<int, IniSection> subs) &&
            subs.TryGetValue(sub < 0 ? -1 : sub, out IniSection section) ? section : null;

        private string Key(int index, int sub, string key) => Entry(index, sub)?.GetSectionEntry(key)?.GetValue();

        private string Pick(int index, int sub, string key, string otherKey, bool fallback) =>
            Key(index, sub, key) ?? (fallback ? Key(index, sub, otherKey) : null);

        // The value the device runs with, for the getters that have no "not readable" answer: the
        // DCF's ParameterValue, else the DefaultValue.
        private string Current(int index, int sub) =>
            (IsCANopenDCF ? Key(index, sub, "ParameterValue") : null) ?? Key(index, sub, "DefaultValue");

        private long CurrentNumber(int index, int sub) => Number(Current(index, sub), -1);

        private long Number(string text, int nodeId) =>
            Evaluate(text, nodeId < 0 ? DCFGetNodeId() : nodeId, out long value) ? value : 0;

        private int ToInt(string text, string defaultText)
        {
            int nodeId = DCFGetNodeId();
            if (Evaluate(text, nodeId, out long value) || Evaluate(defaultText, nodeId, out value))
                return (int)value;
            return 0;
        }

        private bool TryRead(string section, string key, out long value) =>
            Evaluate(iniFile.ReadString(section, key, null), 0, out value);

        private long ReadNumber(string section, string key) => TryRead(section, key, out long value) ? value : 0;

        private bool TryReadUInt(string section, string key, out uint value)
        {
            bool found = TryRead(section, key, out long number);
            value = (uint)number;
            return found;
        }

        private static bool SplitMapping(string text, out uint mappedIndex, out uint mappedSub, out uint bitLength)
        {
            Evaluate(text, 0, out long value);
            mappedIndex = (uint)(value >> 16) & 0xFFFF;
            mappedSub = (uint)(value >> 8) & 0xFF;
            bitLength = (uint)value & 0xFF;
            return value != 0;
        }

        /// <summary>
        /// Evaluates a number text: decimal or 0x hex terms joined by '+', $NODEID standing for
        /// nodeId, surrounding quotes dropped. False when empty or unreadable.
        /// </summary>
        private static bool Evaluate(string text, int nodeId, out long value)
        {
            value = 0;
            text = text?.Trim().Trim('\'', '"').Trim();
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (string part in text.Split('+'))
            {
                string term = part.Trim();
                long number;
                if (term.Equals("$NODEID", StringComparison.OrdinalIgnoreCase))
                    number = nodeId;
                else if (term.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    if (!long.TryParse(term.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number))
                        return false;
                }
                else if (!long.TryParse(term, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
                    return false;
                value += number;
            }
            return true;
        }
        #endregion
    }
}
