/*
 * Builds CANopen device descriptions and serves them to the host through the converter interfaces,
 * together with helpers that emit safety data types, a safety connector, default PDO COB-ID
 * strings, EDS-to-IEC type names and configured parameters. Each prepared builder sits in
 * _lBuilder, and its device name sits at the same index in _lSlaveName. GetDeviceDescription reads
 * both lists at one index, writing the builder's description to a stream and returning the name.
 * Both Import overloads shown here, and ReImport, forward to the two-argument Import. Status
 * messages gather in _lConverterMessage, which is exposed as Messages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    public partial class CANopenImporter : IDeviceDescriptionConverter3, IDeviceDescriptionConverter2, IDeviceDescriptionConverter, IDeviceDescriptionConverterMessages
    {
        readonly Version CANopenImportVersion = new Version(4, 1, 0, 0);

        /// <summary>
        /// One builder per device description. Its Count is DeviceDescriptionCount, and
        /// GetDeviceDescription indexes into it.
        /// </summary>
        readonly List<IBuilder2> _lBuilder = new List<IBuilder2>();
        /// <summary>
        /// Read at the same index as _lBuilder in GetDeviceDescription. Only _lBuilder's Count is
        /// range-checked there, so this list needs at least as many entries or the indexer throws.
        /// </summary>
        readonly List<string> _lSlaveName = new List<string>();
        /// <summary>
        /// The same list instance is returned by Messages, and GetDeviceDescription appends to it
        /// through that property.
        /// </summary>
        readonly List<ConverterMessage> _lConverterMessage = new List<ConverterMessage>();

        /// <summary>
        /// Registers an SRDO direction enum with three BYTE values (16#00, 16#01 and 16#02) and two
        /// struct types. Every enum entry and struct component gets a string ref with a null
        /// language whose identifier and text are the same constant. The enum is added first
        /// because a component of the first struct refers to it by its local type name.
        /// </summary>
        private static void CreateSafetyDatatypes(IBuilder7 builder)
        {
            IBuilderEnumType SrdoDirectionEnum = builder.AddEnumType(CANOpenConstants.CAN_ENUM_SRDO_DIRECTION, "std:BYTE");
            IBuilderValueType2 DefaultValue;
            IBuilderStringRef DefaultStringRef;

            // A new value type is created for every enum entry, so each entry carries its own
            // default value.
            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultValue.SetDefaultValue("16#00");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_DISABLED, CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_DISABLED);
            SrdoDirectionEnum.AddEnum(CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_DISABLED, DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultValue.SetDefaultValue("16#01");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_TXSRDO, CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_TXSRDO);
            SrdoDirectionEnum.AddEnum(CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_TXSRDO, DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultValue.SetDefaultValue("16#02");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_RXSRDO, CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_RXSRDO);
            SrdoDirectionEnum.AddEnum(CANOpenConstants.CAN_ENUM_SRDO_DIRECTION_RXSRDO, DefaultValue, DefaultStringRef);

            // The components are added in this order: two DWORD COB-IDs, two UINTs, a BYTE, the
            // direction enum, a WORD and two BYTEs. No defaults are set on these component value
            // types, unlike the enum entries above.
            IBuilderStructType SRDOParam = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SRDOPARAM);
            
            DefaultValue = builder.CreateValueType2("std:DWORD");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_COBID1, CANOpenConstants.CAN_STRUCT_SRDOPARAM_COBID1);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_COBID1, "std:DWORD", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:DWORD");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_COBID2, CANOpenConstants.CAN_STRUCT_SRDOPARAM_COBID2);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_COBID2, "std:DWORD", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:UINT");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_REFRESHTIME, CANOpenConstants.CAN_STRUCT_SRDOPARAM_REFRESHTIME);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_REFRESHTIME, "std:UINT", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:UINT");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_SCT, CANOpenConstants.CAN_STRUCT_SRDOPARAM_SCT);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_SCT, "std:UINT", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_SRVT, CANOpenConstants.CAN_STRUCT_SRDOPARAM_SRVT);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_SRVT, "std:BYTE", DefaultValue, DefaultStringRef);

            // The "localTypes:" prefix points at the enum registered at the start of this method
            // instead of a std type.
            DefaultValue = builder.CreateValueType2("localTypes:" + CANOpenConstants.CAN_ENUM_SRDO_DIRECTION);
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_DIRECTION, CANOpenConstants.CAN_STRUCT_SRDOPARAM_DIRECTION);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_DIRECTION, "localTypes:" + CANOpenConstants.CAN_ENUM_SRDO_DIRECTION, DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:WORD");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_CRC, CANOpenConstants.CAN_STRUCT_SRDOPARAM_CRC);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_CRC, "std:WORD", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_CRCSubIndex, CANOpenConstants.CAN_STRUCT_SRDOPARAM_CRCSubIndex);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_CRCSubIndex, "std:BYTE", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOPARAM_Length, CANOpenConstants.CAN_STRUCT_SRDOPARAM_Length);
            SRDOParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOPARAM_Length, "std:BYTE", DefaultValue, DefaultStringRef);

            // A second struct with one STRING and one BOOL component, both without defaults.
            IBuilderStructType SRDOInfoParam = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM);

            DefaultValue = builder.CreateValueType2("std:STRING");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM_COBID1FORMULA, CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM_COBID1FORMULA);
            SRDOInfoParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM_COBID1FORMULA, "std:STRING", DefaultValue, DefaultStringRef);

            DefaultValue = builder.CreateValueType2("std:BOOL");
            DefaultStringRef = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM_IGNOREMISMATCH, CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM_IGNOREMISMATCH);
            SRDOInfoParam.AddComponent(CANOpenConstants.CAN_STRUCT_SRDOINFOPARAM_IGNOREMISMATCH, "std:BOOL", DefaultValue, DefaultStringRef);
        }

        /// <summary>
        /// Adds a manager-role connector of module type REMOTE_DEVICE_SAFETY with connector id 1,
        /// non-explicit, whose variable adapter has its maximum set to 0 and whose host path is -1.
        /// It then attaches the safety parameters, an optional supported-SRDO list and the required
        /// library with its function block instance.
        /// </summary>
        private static void CreateSafetyConnector(IBuilder7 builder, IBuilderDevice2 device, CanEdsFile edsFile)
        {
            IBuilderVarAdapter Adapter = device.CreateVarAdapter();
            Adapter.SetMax(0);
            IBuilderConnector2 Connector;
            Connector = AddConnector(device, CANOpenConstants.REMOTE_DEVICE_SAFETY, CANOpenConstants.INTERFACE_COMMON_CANOPENSAFETY, Adapter, 1, false, ConnectorRole.Manager);
            Connector.SetHostPath(-1);

            // The string ref identifier is the interface name with spaces removed, so a name "A B"
            // gets the identifier "AB" while the display text keeps the spaces.
            IBuilderStringRef ConnectorName = builder.AddStringRef(null, CANOpenConstants.INTERFACE_CANOPENSAFETY_NAME.Replace(" ", ""), CANOpenConstants.INTERFACE_CANOPENSAFETY_NAME);
            Connector.SetInterfaceName(ConnectorName);
            
            IBuilderStringRef Name;
            Name = builder.AddStringRef(null, CANOpenConstants.CAN_SAFETY_WRITE_COMPLETE_SRDOCONFIG, CANOpenConstants.CAN_SAFETY_WRITE_COMPLETE_SRDOCONFIG);
            IBuilderValueType DefaultValue;
            DefaultValue = builder.CreateValueType2("std:BOOL");
            DefaultValue.SetDefaultValue("FALSE");
            // A BOOL flag that defaults to FALSE and is excluded from download.
            Connector.AddParameter(CANOpenConstants.CAN_SAFETY_PARAMID_WRITE_COMPLETE_SRDOCONFIG, "std:BOOL", Name, DefaultValue).SetAttributeDownload(false);

            Name = builder.AddStringRef(null, CANOpenConstants.CAN_SAFETY_SRDOCOUNT, CANOpenConstants.CAN_SAFETY_SRDOCOUNT);
            DefaultValue = builder.CreateValueType2("std:BYTE");
            DefaultValue.SetDefaultValue("0");
            // Defaults to 0 and is read-only both offline and online.
            IBuilderParameter srdoCountParameter = Connector.AddParameter(CANOpenConstants.CAN_SAFETY_PARAMID_SRDOCOUNT, "std:BYTE", Name, DefaultValue);
            srdoCountParameter.SetAttributeOfflineAccess(AccessRight.Read);
            srdoCountParameter.SetAttributeOnlineAccess(AccessRight.Read);

            Name = builder.AddStringRef(null, CANOpenConstants.CAN_SAFETY_INSTANCEPOINTER, CANOpenConstants.CAN_SAFETY_INSTANCEPOINTER);
            DefaultValue = builder.CreateValueType2("std:DWORD");
            // No default is set, and access is None both offline and online, which hides the
            // parameter from the user in both modes.
            IBuilderParameter instancePointerParameter = Connector.AddParameter(CANOpenConstants.CAN_SAFETY_PARAMID_INSTANCEPOINTER, "std:DWORD", Name, DefaultValue);
            instancePointerParameter.SetAttributeOfflineAccess(AccessRight.None);
            instancePointerParameter.SetAttributeOnlineAccess(AccessRight.None);

            // The supported-SRDO array parameter is added only when the EDS lists at least one
            // SRDO. This avoids an array type with upper bound -1.
            IList<int> availableSRDOs = edsFile.GetAvailableSRDOs();
            if (availableSRDOs.Count > 0)
            {
                IBuilderStringRef srdonumbersname = builder.AddStringRef(null, "SupportedSRDOs", "Supported SRDOs");
                // The upper bound is Count - 1, so three SRDOs give "std:ARRAY[0..2] OF WORD".
                String supportedsrdotype = String.Format("std:ARRAY[0..{0}] OF WORD", availableSRDOs.Count - 1);
                // Each SRDO number is written in uppercase hex with a 16# prefix, so 26 becomes
                // "16#1A".
                String InitializationText = availableSRDOs.GetIECArrayInitialization(item => "16#" + item.ToString("X"));
                IBuilderValueType2 srdonumberstype = builder.CreateValueType2(supportedsrdotype);
                srdonumberstype.SetDefaultValue(InitializationText);
                IBuilderParameter supportedSrdosParameter = Connector.AddParameter(CANOpenConstants.CAN_SAFETY_PARAMID_SUPPORTED_SRDOS, supportedsrdotype, srdonumbersname, srdonumberstype);
                supportedSrdosParameter.SetAttributeOnlineAccess(AccessRight.Read);
                supportedSrdosParameter.SetAttributeOfflineAccess(AccessRight.Read);
                supportedSrdosParameter.SetAttributeDownload(false);
            }

            // Extended driver info is switched off. The chained calls add the required library, a
            // function block instance from it, and the name of that instance's initialize method.
            Connector.SetExtendedDriverInfo(false).AddRequiredLib(CANOpenConstants.REQUIREDLIB_CANOPENSAFETY, CANOpenConstants.REQUIREDLIB_CANOPENSAFETY_VENDOR, CANOpenConstants.REQUIREDLIB_CANOPENSAFETY_VERSION, CANOpenConstants.REQUIREDLIB_CANOPENSAFETY_IDENTIFIER, CANOpenConstants.REQUIREDLIB_CANOPENSAFETY)
                .AddFBInstance(CANOpenConstants.SAFEREMOTEDEVICE_FB_NAME, CANOpenConstants.SAFEREMOTEDEVICE_FB_BASENAME).SetInitialize(CANOpenConstants.SAFEREMOTEDEVICE_FB_INITIALIZE_METHOD);
        }


        #region IDeviceDescriptionConverter
        /// <summary>
        /// Reports how many descriptions GetDeviceDescription can serve; valid indices run from 0
        /// to this value minus 1.
        /// </summary>
        public int DeviceDescriptionCount
        {
            get
            {
                if (_lBuilder != null)
                {
                    return _lBuilder.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for a negative index or one at or past the builder
        /// count. Otherwise it writes the builder's description into the caller's stream and
        /// returns the name stored at the same index.
        /// </summary>
        public string GetDeviceDescription(int nIndex, Stream stream)
        {
            if (nIndex < 0 ||
                (_lBuilder != null && nIndex >= _lBuilder.Count))
            {
                throw new ArgumentOutOfRangeException("nIndex", nIndex, "Index out of range");
            }

            if (_lBuilder != null)
            {
                // Index 1 logs an informational "creating CANopen safety" message before building.
                // The message is appended on every call with index 1, so repeated calls add
                // duplicate entries.
                if (nIndex == 1)
                {
                    ConverterMessage msg = new ConverterMessage(DeviceDescriptionMessageSeverity.Info, GenericStrings.CreatingCANopenSafety, string.Empty);
                    Messages.Add(msg);
                }
                _lBuilder[nIndex].BuildDeviceDescription(stream);
                return _lSlaveName[nIndex];
            }
            return string.Empty;
        }

        /// <summary>
        /// The notification handler is ignored; the call goes straight to the two-argument Import.
        /// </summary>
        public bool Import(Stream stream, string stStreamName, DeviceConverterNotificationHandler handler)
        {
            return Import(stream, stStreamName);
        }

        /// <summary>
        /// Does nothing, so the builder, name and message lists stay filled after clean-up.
        /// </summary>
        public void CleanUp()
        {
        }
        #endregion

        #region IDeviceDescriptionConverter2
        /// <summary>
        /// A new array is created on each read, holding the three module type ids this converter
        /// handles.
        /// </summary>
        public uint[] ResponsibleDeviceTypes
        {
            get { return new uint[] { (uint)CANOpenConstants.REMOTE_DEVICE, (uint)CANOpenConstants.CAN_MODULE, (uint)CANOpenConstants.REMOTE_DEVICE_SAFETY }; }
        }

        public bool CheckUpdateImportFile(Version PluginVersionInstalled, IDeviceDescription devdesc)
        {
            if (devdesc.DeviceIdentification.Version.StartsWith("ProductVersion=") || devdesc.DeviceIdentification.Version.StartsWith("Revision=16#"))
            {
                if (devdesc is IDeviceDescription7 && (devdesc as IDeviceDescription7).GetFunctionalAttribute("dtmProgID") == null && PluginVersionInstalled < CANopenImportVersion)
                {
                    return true;
                }
            }
            return false;
        }

        public void StartReImport()
        {
        }

        public void EndReImport()
        {
        }

        /// <summary>
        /// Always returns the same constant, whatever description is passed.
        /// </summary>
        public Version GetImportPluginVersion(IDeviceDescription devdesc)
        {
            return CANopenImportVersion;
        }

        /// <summary>
        /// The existing description is not consulted; the stream is simply imported again.
        /// </summary>
        public bool ReImport(Stream stream, string stStreamName, IDeviceDescription devdesc)
        {
            return Import(stream, stStreamName);
        }
        #endregion

        #region Converter functions
        /// <summary>
        /// Builds the default COB-ID entry for an RPDO (0x1400–0x15FF) or TPDO (0x1800–0x19FF)
        /// communication index. The first four indices of each range get the CANopen predefined
        /// base COB-IDs and a "$NODEID+" prefix; all later ones get 0x80000000 with no node offset.
        /// bDisabled sets bit 31. For example, 0x1401 disabled gives 0x80000300 and
        /// "'$NODEID+16#80000300'", while 0x1405 gives "'16#80000000'" whether disabled or not. Any
        /// other index returns an empty string and sets uiCobID to 0x80000000.
        /// </summary>
        private string GetDefaultPDOCOBID(int uiIndex, out uint uiCobID, bool bDisabled)
        {
            bool bOffset = false;
            string stDefaultValue = string.Empty;
            uiCobID = 0x80000000;
            if (uiIndex >= 0x1400 && uiIndex <= 0x15FF)
            {
                switch (uiIndex)
                {
                    case 0x1400:
                        uiCobID = 0x200;
                        break;
                    case 0x1401:
                        uiCobID = 0x300;
                        break;
                    case 0x1402:
                        uiCobID = 0x400;
                        break;
                    case 0x1403:
                        uiCobID = 0x500;
                        break;
                    default:
                        uiCobID = 0x80000000;
                        bOffset = true;
                        break;
                }

                // OR-ing in bit 31 leaves the low COB-ID bits intact, so 0x200 becomes 0x80000200.
                if (bDisabled)
                {
                    uiCobID = uiCobID | 0x80000000;
                }

                if (bOffset)
                {
                    // Indices past the fourth have no node-relative default, so the value is
                    // written as a plain hex literal without $NODEID.
                    stDefaultValue = "'16#" + uiCobID.ToString("X") + "'";
                }
                else
                {
                    stDefaultValue = "'$NODEID+16#" + uiCobID.ToString("X") + "'";
                }
            }
            else if (uiIndex >= 0x1800 && uiIndex <= 0x19FF)
            {
                switch (uiIndex)
                {
                    case 0x1800:
                        uiCobID = 0x180;
                        break;
                    case 0x1801:
                        uiCobID = 0x280;
                        break;
                    case 0x1802:
                        uiCobID = 0x380;
                        break;
                    case 0x1803:
                        uiCobID = 0x480;
                        break;
                    default:
                        uiCobID = 0x80000000;
                        bOffset = true;
                        break;
                }

                if (bDisabled)
                {
                    uiCobID = uiCobID | 0x80000000;
                }

                if (bOffset)
                {
                    stDefaultValue = "'16#" + uiCobID.ToString("X") + "'";
                }
                else
                {
                    stDefaultValue = "'$NODEID+16#" + uiCobID.ToString("X") + "'";
                }
            }
            return stDefaultValue;
        }

        /// <summary>
        /// Maps the EDS data type of the entry at index and subindex to an IEC type name. The 24-,
        /// 40-, 48- and 56-bit integers become SINT or USINT arrays of 3, 5, 6 or 7 bytes, BOOLEAN
        /// maps to BIT and UNSIGNED64 to LWORD. Any data type not listed yields an empty string,
        /// which callers can treat as "no mapping".
        /// </summary>
        private string GetDatatypeForChannel(CanEdsFile edsFile, int iIndex, int iSubIndex)
        {
            string stDatatypeResult = string.Empty;
            switch (edsFile.GetDataTypeIndex(iIndex, iSubIndex))
            {
                case (int)eEdsDataTypeIndex.BOOLEAN:
                    stDatatypeResult = "std:BIT";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER8:
                    stDatatypeResult = "std:SINT";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER16:
                    stDatatypeResult = "std:INT";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER32:
                    stDatatypeResult = "std:DINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED8:
                    stDatatypeResult = "std:USINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED16:
                    stDatatypeResult = "std:UINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED32:
                    stDatatypeResult = "std:UDINT";
                    break;
                case (int)eEdsDataTypeIndex.REAL32:
                    stDatatypeResult = "std:REAL";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER24:
                    stDatatypeResult = "std:ARRAY [1..3] OF SINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED24:
                    stDatatypeResult = "std:ARRAY [1..3] OF USINT";
                    break;
                case (int)eEdsDataTypeIndex.REAL64:
                    stDatatypeResult = "std:LREAL";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER64:
                    stDatatypeResult = "std:LINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED64:
                    stDatatypeResult = "std:LWORD";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER40:
                    stDatatypeResult = "std:ARRAY [1..5] OF SINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED40:
                    stDatatypeResult = "std:ARRAY [1..5] OF USINT";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER48:
                    stDatatypeResult = "std:ARRAY [1..6] OF SINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED48:
                    stDatatypeResult = "std:ARRAY [1..6] OF USINT";
                    break;
                case (int)eEdsDataTypeIndex.INTEGER56:
                    stDatatypeResult = "std:ARRAY [1..7] OF SINT";
                    break;
                case (int)eEdsDataTypeIndex.UNSIGNED56:
                    stDatatypeResult = "std:ARRAY [1..7] OF USINT";
                    break;
                case (int)eEdsDataTypeIndex.TIME_OF_DAY:
                    stDatatypeResult = "std:TIME_OF_DAY";
                    break;
                case (int)eEdsDataTypeIndex.TIME_DIFFERENCE:
                    stDatatypeResult = "std:TIME_DIFFERENCE";
                    break;
                default:
                    break;
            }
            return stDatatypeResult;
        }

        /// <summary>
        /// Creates the connector and sets its id, explicit flag and role in one step. It returns
        /// the connector so the caller can go on configuring it, for example with the host path or
        /// parameters.
        /// </summary>
        private static IBuilderConnector2 AddConnector(IBuilderDevice2 device, int nModuleType, string stInterface, IBuilderAdapter adapter, int nConnectorId, bool bExplicit, ConnectorRole role)
        {
            IBuilderConnector2 conRes = device.AddConnector2(nModuleType, stInterface, adapter);
            conRes.SetConnectorId(nConnectorId);
            conRes.SetExplicit(bExplicit);
            conRes.SetConnectorRole(role);
            return conRes;
        }

        /// <summary>
        /// Adds a top-level parameter section under a connector, titled by a new string ref built
        /// from the language, identifier and value.
        /// </summary>
        private IBuilderParameterSection AddParameterSection(IBuilder2 builder, IBuilderConnector2 connector, string stLanguage, string stIdentifier, string stValue)
        {
            return connector.AddParameterSection(builder.AddStringRef(stLanguage, stIdentifier, stValue));
        }

        /// <summary>
        /// Same as the connector overload, but nests the new section inside an existing section.
        /// </summary>
        private IBuilderParameterSection AddParameterSection(IBuilder2 builder, IBuilderParameterSection ParameterSection, string stLanguage, string stIdentifier, string stValue)
        {
            return ParameterSection.AddParameterSection(builder.AddStringRef(stLanguage, stIdentifier, stValue));
        }

        /// <summary>
        /// Creates a value type with the given default and adds the parameter to the section. The
        /// functional attribute is set only when requested, and download is only switched off;
        /// otherwise it stays at the builder's default. Offline access is Read for ReadOnly or
        /// Constant and ReadWrite for every other access type, while online access is always Read.
        /// So ReadWrite gives ReadWrite offline but only Read online.
        /// </summary>
        private IBuilderParameter AddParameter(IBuilder7 builder, int parameterid, IBuilderParameterSection ParameterSection, string DefaultValue, string stDataType, string stLanguage, string stIdentifier, string stValue, bool Download, bool Functional, AccessType access)
        {
            IBuilderValueType Value = builder.CreateValueType2(stDataType);
            Value.SetDefaultValue(DefaultValue);
            IBuilderParameter parRes = ParameterSection.AddParameter(parameterid, stDataType, builder.AddStringRef(stLanguage, stIdentifier, stValue), Value);
            if (Functional)
                parRes.SetAttributeFunctional(true);
            if (!Download)
                parRes.SetAttributeDownload(false);
            if (access == AccessType.ReadOnly || access == AccessType.Constant)
                parRes.SetAttributeOfflineAccess(AccessRight.Read);
            else
                parRes.SetAttributeOfflineAccess(AccessRight.ReadWrite);
            parRes.SetAttributeOnlineAccess(AccessRight.Read);
            return parRes;
        }
        #endregion

        #region IDeviceDescriptionConverterMessages
        /// <summary>
        /// Returns the live internal list, not a copy, so anything a caller adds or removes changes
        /// the converter's own message list.
        /// </summary>
        public List<ConverterMessage> Messages
        {
            get { return _lConverterMessage; }
        }
        #endregion
    }

}
