/*
 * Converts one EDS text stream into a single device description held by a builder. Import detects
 * whether the stream describes an EtherNet/IP or a DeviceNet device and reads the identity keys of
 * its Device section. It then decides from the Modular and Connection Manager sections whether the
 * device can be imported, and if so hands the data to CreateCIPTargetDevice. That method registers
 * shared types, the identification, the icon and image files and, unless the device is a chassis,
 * one connector with default parameters. The builder stays non-null only after a successful
 * import, so DeviceDescriptionCount and GetDeviceDescription give useful results only after Import
 * has run. Import turns exceptions into warning messages, and a decoded inline icon is written to
 * a temporary file whose path stays in a static list until CleanUp deletes it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections;

using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsFiles;
using PELTELOR.ElreVia.IniFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
	/// <summary>
	/// Keeps state between calls. Each Import overwrites _builder, the product name and the
	/// detected EDS type. The message list only grows, since nothing in this class removes entries,
	/// so one instance reports the messages of every import it has run. The temporary-file list is
	/// static, so it is shared by every instance until CleanUp empties it.
	/// </summary>
	public class CIPImporter : IDeviceDescriptionConverter3, IDeviceDescriptionConverter2, IDeviceDescriptionConverter, IDeviceDescriptionConverterMessages
	{
		#region Members
		/// <summary>
		/// Version written into EtherNet/IP descriptions through IBuilder5 and returned by
		/// GetImportPluginVersion for EtherNet/IP targets. CheckUpdateImportFile also compares the
		/// installed plugin version against it. Raising it changes which existing imports
		/// CheckUpdateImportFile reports as needing an update.
		/// </summary>
		private readonly Version EthernetIPImportVersion = new Version(3, 5, 17, 0);
		/// <summary>
		/// Plays the same role as the EtherNet/IP version above. It is used only when eType, or the
		/// description's identification type, is the DeviceNet target type.
		/// </summary>
		private readonly Version DeviceNetImportVersion = new Version(3, 4, 3, 0);

		/// <summary>
		/// Builder of the last import. Import sets it to null whenever no description was produced.
		/// DeviceDescriptionCount and GetDeviceDescription treat that null as "nothing to write".
		/// </summary>
		private IBuilder2 _builder = null;
		/// <summary>
		/// Product name from the Device section's ProdName key, which GetDeviceDescription returns
		/// after writing the stream. It is assigned before the type switch, so it also holds the
		/// name of an import that is then rejected.
		/// </summary>
		private string _stSlaveDescriptionName = null;
		/// <summary>
		/// Result of Helper.GetEDSType for the last stream. Import resets it to EDSType.UNKNOWN
		/// when the switch falls into its default case.
		/// </summary>
		private EDSType CurrentEDSType;
        /// <summary>
        /// Warning messages from every Import on this instance. The field is readonly and only ever
        /// appended to here, and Messages exposes this same list object.
        /// </summary>
        private readonly List<ConverterMessage> _lConverterMessage = new List<ConverterMessage>();
        #endregion

        // define para section to lookup
        public static readonly string FILE_SECTION = "File";
        /// <summary>
        /// Section names passed to IniFile lookups. Import reads its keys from the Device section
        /// and checks only whether the Connection Manager section exists.
        /// </summary>
        public static readonly string DEVICE_SECTION = "Device";
        public static readonly string DEVICECLASSIFICATION_SECTION = "Device Classification";
        public static readonly string PARAMCLASS_SECTION = "ParamClass";
        public static readonly string PARAMS_SECTION = "Params";
        public static readonly string GROUPS_SECTION = "Groups";
        public static readonly string ASSEMBLY_SECTION = "Assembly";
        public static readonly string CONNECTIONMANAGER_SECTION = "Connection Manager";
        public static readonly string PORT_SECTION = "Port";
        public static readonly string CAPACITY_SECTION = "Capacity";
        public static readonly string MODULAR_SECTION = "Modular";
        public static readonly string IOINFO_SECTION = "IO_Info";

        /// <summary>
        /// Prefix of the standard type names. Each constant below is this prefix, a colon and a
        /// type name. For example, PREFIX_STD_STRING255 evaluates to "std:STRING(255)", and that
        /// whole string is what the builder receives as a type name.
        /// </summary>
        private static readonly string PREFIX_STD = "std";

        public static readonly string PREFIX_STD_BIT = PREFIX_STD + ":BIT";
        public static readonly string PREFIX_STD_BOOL = PREFIX_STD + ":BOOL";
        public static readonly string PREFIX_STD_INT = PREFIX_STD + ":INT";
        public static readonly string PREFIX_STD_SINT = PREFIX_STD + ":SINT";
        public static readonly string PREFIX_STD_DINT = PREFIX_STD + ":DINT";
        public static readonly string PREFIX_STD_UDINT = PREFIX_STD + ":UDINT";
        public static readonly string PREFIX_STD_UINT = PREFIX_STD + ":UINT";
        public static readonly string PREFIX_STD_USINT = PREFIX_STD + ":USINT";
        public static readonly string PREFIX_STD_BYTE = PREFIX_STD + ":BYTE";
        public static readonly string PREFIX_STD_WORD = PREFIX_STD + ":WORD";
        public static readonly string PREFIX_STD_DWORD = PREFIX_STD + ":DWORD";
        public static readonly string PREFIX_STD_LWORD = PREFIX_STD + ":LWORD";
        public static readonly string PREFIX_STD_STRING = PREFIX_STD + ":STRING";
        public static readonly string PREFIX_STD_STRING10 = PREFIX_STD + ":STRING(10)";
        public static readonly string PREFIX_STD_STRING255 = PREFIX_STD + ":STRING(255)";
        public static readonly string PREFIX_STD_REAL = PREFIX_STD + ":REAL";
        public static readonly string PREFIX_STD_LREAL = PREFIX_STD + ":LREAL";
        /// <summary>
        /// Type of the dummy parameter that CreateCIPTargetDevice places on the connector.
        /// </summary>
        public static readonly string PREFIX_STD_XWORD = PREFIX_STD + ":__XWORD";

        public static readonly string INTERFACE_ETHERNETIP = "EthernetIP";
        public static readonly string PREFIX_COMMON = "Common";
        public static readonly string PREFIX_LOCAL = "local";
        public static readonly string PREFIX_LOCAL_TYPES = "localTypes";
        public static readonly string INTERFACE_EDS = "EDS";
        public static readonly string FILEID_NATIVEDESCRIPTION = "NativeDescription";
        /// <summary>
        /// Composes to "Common.File.EDS.NativeDescription". This is the key under which the EDS
        /// file reference is attached to the device info at the end of CreateCIPTargetDevice.
        /// </summary>
        public static readonly string FILEKEY_COMMON_EDS = PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + FILEID_NATIVEDESCRIPTION;
        /// <summary>
        /// INTERFACE_COMMON_ETHERNETIP_SCANNER evaluates to "Common.EthernetIPScanner" and
        /// INTERFACE_COMMON_DEVICENET to "Common.DeviceNet". These two are the interface names
        /// given to the connector of an EtherNet/IP target and a DeviceNet target respectively.
        /// </summary>
        public static readonly string INTERFACE_COMMON_ETHERNETIP_SCANNER = PREFIX_COMMON + ".EthernetIPScanner";
        public static readonly string INTERFACE_COMMON_ETHERNETIP_TARGET = PREFIX_COMMON + ".EthernetIPTarget";
        public static readonly string INTERFACE_COMMON_ETHERNETIP_MODULE = PREFIX_COMMON + "." + INTERFACE_ETHERNETIP + ".Module";
        public static readonly string INTERFACE_COMMON_DEVICENET = PREFIX_COMMON + ".DeviceNet";
        public static readonly string INTERFACE_COMMON_DEVICENET_TARGET = PREFIX_COMMON + ".DeviceNetTarget";
        public static readonly string FILEID_DEVICEICON = "DeviceIcon";
        public static readonly string FILEID_DEVICEIMAGE = "DeviceImage";
        /// <summary>
        /// Display texts for the StructCIPParameter components. Each one is paired with a
        /// "CIPParameter_" string ID from the constants below when its string reference is
        /// registered.
        /// </summary>
        public static readonly string ETHERNETIP_NAME_SIZE = "Size in Bytes";
        public static readonly string ETHERNETIP_NAME_PATHSIZE = "Linkpath Size";
        public static readonly string ETHERNETIP_NAME_CLASS = "EthernetIP Class";
        public static readonly string ETHERNETIP_NAME_INSTANCE = "EthernetIP Instance";
        public static readonly string ETHERNETIP_NAME_ATTRIBUTE = "EthernetIP Attribute";
        public static readonly string ETHERNETIP_NAME_ABORTIFERROR = "Abort if error";
        public static readonly string ETHERNETIP_NAME_JUMPTOLINE = "Jump to line if error";
        public static readonly string ETHERNETIP_NAME_LINE = "Line";
        public static readonly string ETHERNETIP_PARAMETER_PATH = "Parameter Path";
        
		/// <summary>
		/// String IDs are formed by appending a suffix to this prefix. For example,
		/// CIP_PREFX_PARAMETER_SIZE is "CIPParameter_Size". The builder pairs each ID with one of
		/// the display texts above.
		/// </summary>
		public static readonly string PREFIX_STRUCTCIPPARAMETER = "CIPParameter";
        public static readonly string CIP_PREFX_PARAMETER_SIZE = PREFIX_STRUCTCIPPARAMETER + "_Size";
        public static readonly string CIP_PREFX_PARAMETER_PATHSIZE = PREFIX_STRUCTCIPPARAMETER + "_PathSize";
        public static readonly string CIP_PREFX_PARAMETER_ABORTIFERROR = PREFIX_STRUCTCIPPARAMETER + "_AbortIfError";
        public static readonly string CIP_PREFX_PARAMETER_JUMPTOLINE = PREFIX_STRUCTCIPPARAMETER + "_JumpToLine";
        public static readonly string CIP_PREFX_PARAMETER_LINE = PREFIX_STRUCTCIPPARAMETER + "_Line";
        public static readonly string CIP_PREFX_PARAMETER_PATH = PREFIX_STRUCTCIPPARAMETER + "_ParameterPath";
        /// <summary>
        /// Display texts for the connection struct components. The RPI text is shared:
        /// CreateDeviceNetTypes also uses it for its own RPI component.
        /// </summary>
        public static readonly string ETHERNETIP_NAME_CONNECTIONNUMBER = "Connection Number";
        public static readonly string ETHERNETIP_NAME_RPI = "Requested packet intervall";
        public static readonly string ETHERNETIP_NAME_TIMEOUTMULTIPLIER = "Connection Timeout Multiplier";
        public static readonly string ETHERNETIP_NAME_APPLICATIONTYPE = "Connection Application Type";
        public static readonly string ETHERNETIP_NAME_OTCONNECTIONPARAMS = "OT Connection Parameters";
        public static readonly string ETHERNETIP_NAME_TOCONNECTIONPARAMS = "TO Connection Parameters";
        public static readonly string ETHERNETIP_NAME_LARGE_OTCONNECTIONPARAMS = "Large OT Connection Parameters";
        public static readonly string ETHERNETIP_NAME_LARGE_TOCONNECTIONPARAMS = "Large TO Connection Parameters";
        public static readonly string ETHERNETIP_NAME_TRANSPORTTYPE = "Transport Type";
        public static readonly string ETHERNETIP_NAME_TRANSMISSIONINHIBITSCANNER = "Transmission inhibit time Scanner";
        public static readonly string ETHERNETIP_NAME_DUMMY = "Dummy";
        public static readonly string ETHERNETIP_NAME_TRANSMISSIONINHIBITTARGET = "Transmission inhibit time Target";
        public static readonly string ETHERNETIP_NAME_CONNECTIONFLAGS = "Connection Flags";
        public static readonly string ETHERNETIP_NAME_CONNECTIONPATHSIZE = "Connection Path Size";
        public static readonly string ETHERNETIP_NAME_CONFIG1SIZE = "Config#1 Size";
        public static readonly string ETHERNETIP_NAME_CONFIG2SIZE = "Config#2 Size";
        public static readonly string DEVICENET_NAME_INHIBITTIME = "Production Inhibit Time (ms)";
        public static readonly string DEVICENET_NAME_ACKTIMER = "Acknowledge Timer (ms)";
        public static readonly string DEVICENET_NAME_CONNECTIONTYPE = "Connection Type";
        public static readonly string DEVICENET_NAME_TIMEOUTACTION = "Watchdog Timeout Action";
        public static readonly string DEVICENET_NAME_USEOUTPUTBIT = "Use Output Bit";
        public static readonly string DEVICENET_NAME_ENABLE = "Enable";
        public static readonly string DEVICENET_NAME_PATHSIZE = "Connection Path Size (bytes)";
        public static readonly string DEVICENET_NAME_SIZE = "Size (Bytes)";
        public static readonly string DEVICENET_NAME_CONFIGSIZE = "Configuration Size";
        public static readonly string DEVICENET_NAME_CONFIGPATHSIZE = "Config Path Size";
        public static readonly string ETHERNETIP_CONNECTION_PATH = "Connection Path";
        /// <summary>
        /// Prefix of the connection struct string IDs. ETHERNETIP_PREFX_PARAMETER_RPI and
        /// DEVICENET_PREFX_CONNECTION_RPI both evaluate to "StructConnections_RPI". A single
        /// builder only receives one of them, because CreateCIPTargetDevice calls at most one of
        /// CreateEthernetIpTypes and CreateDeviceNetTypes.
        /// </summary>
        public static readonly string PREFIX_STRUCTCONNECTIONS = "StructConnections";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_CONNECTIONNUMBER = PREFIX_STRUCTCONNECTIONS + "_ConnectionNumber";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_RPI = PREFIX_STRUCTCONNECTIONS + "_RPI";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_TIMEOUTMULTIPLIER = PREFIX_STRUCTCONNECTIONS + "_TimeoutMultiplier";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_APPLICATIONTYPE = PREFIX_STRUCTCONNECTIONS + "_ApplicationType";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_OTCONNECTIONPARAMS = PREFIX_STRUCTCONNECTIONS + "_OTConnectionParams";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_TOCONNECTIONPARAMS = PREFIX_STRUCTCONNECTIONS + "_TOConnectionParams";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_LARGE_OTCONNECTIONPARAMS = PREFIX_STRUCTCONNECTIONS + "_LargeOTConnectionParams";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_LARGE_TOCONNECTIONPARAMS = PREFIX_STRUCTCONNECTIONS + "_LargeTOConnectionParams";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_TRANSPORTTYPE = PREFIX_STRUCTCONNECTIONS + "_TransportType";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_TRANSMISSIONINHIBITSCANNER = PREFIX_STRUCTCONNECTIONS + "_TransmissionInhibitTimeScanner";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_TRANSMISSIONINHIBITTARGET = PREFIX_STRUCTCONNECTIONS + "_TransmissionInhibitTimeTarget";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_DUMMY = PREFIX_STRUCTCONNECTIONS + "_Dummy";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_CONNECTIONFLAGS = PREFIX_STRUCTCONNECTIONS + "_ConnectionFlags";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_CONNECTIONPATHSIZE = PREFIX_STRUCTCONNECTIONS + "_ConnectionPathSize";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_CONFIG1SIZE = PREFIX_STRUCTCONNECTIONS + "_Config1Size";
        public static readonly string ETHERNETIP_PREFX_PARAMETER_CONFIG2SIZE = PREFIX_STRUCTCONNECTIONS + "_Config2Size";
        public static readonly string DEVICENET_PREFX_CONNECTION_RPI = PREFIX_STRUCTCONNECTIONS + "_RPI";
        public static readonly string DEVICENET_PREFX_CONNECTION_INHIBITTIME = PREFIX_STRUCTCONNECTIONS + "_ProductionInhibitTime";
        public static readonly string DEVICENET_PREFX_CONNECTION_ACKTIMER = PREFIX_STRUCTCONNECTIONS + "_AcknowledgeTimer";
        public static readonly string DEVICENET_PREFX_CONNECTION_CONNECTIONTYPE = PREFIX_STRUCTCONNECTIONS + "_ConnectionType";
        public static readonly string DEVICENET_PREFX_CONNECTION_TIMEOUTACTION = PREFIX_STRUCTCONNECTIONS + "_WatchdogTimeoutAction";
        public static readonly string DEVICENET_PREFX_CONNECTION_USE_OUTPUTBIT = PREFIX_STRUCTCONNECTIONS + "_UseOutputBit";
        /// <summary>
        /// String IDs for the DeviceNet connection-entry and config-assembly structs, built the
        /// same way. For example, DEVICENET_PREFX_CONNECTIONENTRY_ENABLE is
        /// "StructConnectionEntry_Enable".
        /// </summary>
        public static readonly string DEVICENET_PREFX_STRUCTCONNECTIONENTRY = "StructConnectionEntry";
        public static readonly string DEVICENET_PREFX_CONNECTIONENTRY_ENABLE = DEVICENET_PREFX_STRUCTCONNECTIONENTRY + "_Enable";
        public static readonly string DEVICENET_PREFX_CONNECTIONENTRY_PATHSIZE = DEVICENET_PREFX_STRUCTCONNECTIONENTRY + "_PathSize";
        public static readonly string DEVICENET_PREFX_CONNECTIONENTRY_SIZE = DEVICENET_PREFX_STRUCTCONNECTIONENTRY + "_Size";
        public static readonly string DEVICENET_PREFX_STRUCTCONFIGINFO = "StructDeviceNetConfigAssemblyInfo";
        public static readonly string DEVICENET_PREFX_CONFIGINFO_CONFIGSIZE = DEVICENET_PREFX_STRUCTCONFIGINFO + "_ConfigSize";
        public static readonly string DEVICENET_PREFX_CONFIGINFO_PATHSIZE = DEVICENET_PREFX_STRUCTCONFIGINFO + "_ConfigPathSize";
        /// <summary>
        /// String IDs for the CIPParamN and CIPBaseParamN components. Both structs use the same IDs
        /// for ReadOnly, BitSize and DataSize, so those three string references are registered
        /// twice with identical text.
        /// </summary>
        public static readonly string PREFIX_STRUCTPARAMN = "ParamN";
        public static readonly string CIP_PREFX_PARAMN_NAME = PREFIX_STRUCTPARAMN + "_Name";
        public static readonly string CIP_PREFX_PARAMN_HELPSTRING = PREFIX_STRUCTPARAMN + "_HelpString";
        public static readonly string CIP_PREFX_PARAMN_READONLY = PREFIX_STRUCTPARAMN + "_ReadOnly";
        public static readonly string CIP_PREFX_PARAMN_BITSIZE = PREFIX_STRUCTPARAMN + "_BitSize";
        public static readonly string CIP_PREFX_PARAMN_DATASIZE = PREFIX_STRUCTPARAMN + "_DataSize";
        public static readonly string CIP_PREFX_PARAMN_DATATYPE = PREFIX_STRUCTPARAMN + "_DataType";
        public static readonly string CIP_PREFX_PARAMN_MINVALUE = PREFIX_STRUCTPARAMN + "_MinValue";
        public static readonly string CIP_PREFX_PARAMN_MAXVALUE = PREFIX_STRUCTPARAMN + "_MaxValue";
        public static readonly string CIP_PREFX_PARAMN_DEFAULTVALUE = PREFIX_STRUCTPARAMN + "_DefaultValue";
        public static readonly string CIP_PREFX_PARAMN_SCALING_MULTIPLIER = PREFIX_STRUCTPARAMN + "_ScalingMultiplier";
        public static readonly string CIP_PREFX_PARAMN_SCALING_DIVISOR = PREFIX_STRUCTPARAMN + "_ScalingDivisor";
        public static readonly string CIP_PREFX_PARAMN_SCALING_BASE = PREFIX_STRUCTPARAMN + "_ScalingBase";
        public static readonly string CIP_PREFX_PARAMN_SCALING_OFFSET = PREFIX_STRUCTPARAMN + "_ScalingOffset";
        public static readonly string CIP_PREFX_PARAMN_LINKING_MULTIPLIER = PREFIX_STRUCTPARAMN + "_LinkingMultiplier";
        public static readonly string CIP_PREFX_PARAMN_LINKING_DIVISOR = PREFIX_STRUCTPARAMN + "_LinkingDivisor";
        public static readonly string CIP_PREFX_PARAMN_LINKING_BASE = PREFIX_STRUCTPARAMN + "_LinkingBase";
        public static readonly string CIP_PREFX_PARAMN_LINKING_OFFSET = PREFIX_STRUCTPARAMN + "_LinkingOffset";
        public static readonly string CIP_PREFX_PARAMN_SUPPORTS_SCALING = PREFIX_STRUCTPARAMN + "_SupportsScaling";
        public static readonly string CIP_PREFX_PARAMN_SUPPORTS_SCALINGLINKS = PREFIX_STRUCTPARAMN + "_SupportsScalingLinks";
        /// <summary>
        /// Names of the 8-, 16- and 32-bit bitfield types. CreateCIPTargetDevice registers each one
        /// over BYTE, WORD or DWORD, with one BOOL component per bit.
        /// </summary>
        public static readonly string BITFIELDBYTE = "TBitFieldByte";
        public static readonly string BITFIELDWORD = "TBitFieldWord";
        public static readonly string BITFIELDDWORD = "TBitFieldDWord";

        public static readonly string REQUIREDLIB_ETHERNETIPLOWLEVEL = "EthernetIPLowLevel";
        public static readonly string REQUIREDLIB_ETHERNETIPLOWLEVEL_VERSION = "3.3.0.0";
        public static readonly string REQUIREDLIB_ETHERNETIPLOWLEVEL_VENDOR = "PELTELOR - Smart Software Solutions GmbH";
        public static readonly string REQUIREDLIB_ETHERNETIPLOWLEVEL_FBBASE = "$(DeviceName)";
        public static readonly string REQUIREDLIB_ETHERNETIPLOWLEVEL_FBNAME = "ENIP_Device";
        public static readonly string REQUIREDLIB_ETHERNETIPLOWLEVEL_INITIALIZEMETHOD = "Initialize";

        // List of Files to be deleted in the 'CleanUp()' method during import
        private static readonly List<string> _liTemporaryFiles = new List<string>();

        #region IDeviceDescriptionConverter3 Members

        /// <summary>
        /// Returns status messages collected while importing.
        /// </summary>
        public List<ConverterMessage> Messages
        {
            // Returns the live list rather than a copy. A caller holding it therefore also sees
            // messages added by later imports on the same instance.
            get { return _lConverterMessage; }
        }

        /// <summary>
        /// impoert the eds file and create the device description before throuwing it away
        /// </summary>
        /// <returns>true if the data is imported</returns>
        public bool Import(System.IO.Stream stream, string stStreamName)
        {
            // Becomes true only after CreateCIPTargetDevice returns normally. Every branch that
            // only records a warning, and any exception thrown while building, leaves it false.
            bool bRet = false;
            // True when the Modular section marks the device as modular. This decides which
            // EtherNet/IP devices need a Connection Manager section and which DeviceNet devices
            // are refused.
            bool bImportModularDevices = false;

            // Builder created before detection starts. Every path that builds replaces it inside
            // CreateCIPTargetDevice, and every failing path sets it to null after the try block.
            _builder = APEnvironment.CreateDeviceDescriptionBuilder();

            try
            {
                //detect the EDS file and create the right device description

                CurrentEDSType = Helper.GetEDSType(stream);

                // The stream is rewound because GetEDSType has been reading from it. Without this,
                // LoadCIPEDS would start parsing wherever detection stopped.
                stream.Position = 0;
                IniFile iniFile = ENIPHelper.LoadCIPEDS(new StreamReader(stream));
                // Rewound again after parsing, so the caller gets its stream back at position
                // zero.
                stream.Position = 0;

                CIPDevice dev = new CIPDevice();

                dev.stFilename=stStreamName;
                // Numeric keys default to 0 when absent. They are then cast from int to uint
                // without overflow checking, so a negative value such as -1 becomes 4294967295 in
                // the identity fields and the parameter defaults built from them.
                dev.uiVendCode= (uint)iniFile.ReadInt(DEVICE_SECTION, "VendCode", 0);
                // Text keys default to an empty string and pass through NormalizeEdsString before
                // they are stored. The icon choice in CreateCIPTargetDevice compares these values
                // with string.Empty.
                dev.stVendName = iniFile.ReadString(DEVICE_SECTION, "VendName", "").NormalizeEdsString();
                dev.uiProdType = (uint)iniFile.ReadInt(DEVICE_SECTION, "ProdType", 0);
                dev.stProdType = iniFile.ReadString(DEVICE_SECTION, "ProdTypeStr", "").NormalizeEdsString();
                dev.uiProdCode = (uint)iniFile.ReadInt(DEVICE_SECTION, "ProdCode", 0);
                dev.uiMajRev = (uint)iniFile.ReadInt(DEVICE_SECTION, "MajRev", 0);
                dev.uiMinRev = (uint)iniFile.ReadInt(DEVICE_SECTION, "MinRev", 0);
                dev.stProdName = iniFile.ReadString(DEVICE_SECTION, "ProdName", "").NormalizeEdsString();
                dev.stCatalog = iniFile.ReadString(DEVICE_SECTION, "Catalog", "").NormalizeEdsString();
                // Icon names an image file that sits beside the EDS file, while IconContents
                // carries an image inline as Base64 text. When both are present,
                // CreateCIPTargetDevice ignores the Icon file and uses the inline data.
                dev.stIconFile= iniFile.ReadString(DEVICE_SECTION, "Icon", "").NormalizeEdsString();
                dev.stIconContents= iniFile.ReadString(DEVICE_SECTION, "IconContents", "").NormalizeEdsString();
                _stSlaveDescriptionName = dev.stProdName;
                // The returned flag marks a modular device. dev.Modular.IsChassis is consulted
                // afterwards, both in the switch below and when CreateCIPTargetDevice decides
                // whether to add a connector.
                bImportModularDevices = dev.Modular.ReadModularSection(iniFile);

                // Decision table for the cases below. EtherNet/IP builds a description when the
                // device is not modular, or when it is modular, is not a chassis and has a
                // Connection Manager section. A modular chassis only gives a warning. DeviceNet
                // builds only when the device is not modular. Any other detected type gives a
                // warning and resets the type to UNKNOWN.
                switch (CurrentEDSType)
                {
                    case EDSType.ETHERNETIP:
                        // eType must be set before CreateCIPTargetDevice runs, because that method
                        // branches on it. For DeviceNet it is set only on the branch that actually
                        // builds.
                        dev.eType=EDSType.ETHERNETIP;
                        if (bImportModularDevices)
                        {
                            if (dev.Modular.IsChassis)
                            {
                                ConverterMessage cvm_chassis = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.EtherNetIPChassisNotSupported, string.Empty);
                                _lConverterMessage.Add(cvm_chassis);
                            }
                            else
                            {
                                // Find returns null when the section is missing. In that case the
                                // modular EtherNet/IP device is rejected with a warning and bRet
                                // stays false.
                                if (iniFile.Find(CONNECTIONMANAGER_SECTION) != null)
                                {
                                    CreateCIPTargetDevice(dev);
                                    bRet = true;
                                }
                                else
                                {
                                    ConverterMessage cvm_modular = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.EtherNetIPModularWithoutConnectionManager, string.Empty);
                                    _lConverterMessage.Add(cvm_modular);
                                }
                            }
                        }
                        else
                        {
                            CreateCIPTargetDevice(dev);
                            bRet = true;
                        }
                        break;

                    case EDSType.DEVICENET:
                        if (bImportModularDevices)
                        {
                            ConverterMessage cvm = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.DeviceNetModularNotSupported, string.Empty);
                            _lConverterMessage.Add(cvm);
                        }
                        else
                        {
                            dev.eType = EDSType.DEVICENET;
                            CreateCIPTargetDevice(dev);
                            bRet = true;
                        }
                        break;

                    default:
                        ConverterMessage cvm1 = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.UnknownCIPDeviceClass, string.Empty);
                        _lConverterMessage.Add(cvm1);
                        // Resetting to UNKNOWN lets later reads of CurrentEDSType see that the
                        // last stream was not recognised.
                        CurrentEDSType = EDSType.UNKNOWN;
                        break;
                
                } 
            }
            catch
            {
                // Any exception from detection, parsing, icon handling or building ends up here as
                // a single generic warning. Because bRet is assigned only after
                // CreateCIPTargetDevice returns, the partly built builder is then discarded below.
                ConverterMessage cvm = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.ErrorReadingCIPEDS, string.Empty);
                _lConverterMessage.Add(cvm);
            }

            if (!bRet)
            {
                // Dropping the builder makes DeviceDescriptionCount report 0 and
                // GetDeviceDescription return an empty name. As a result, nothing from a rejected
                // or failed import can be written out.
                _builder = null;
            }

            return bRet;
        }

        /// <summary>
        /// return the number of the imported device descrition (here always 1)
        /// </summary>
        public int DeviceDescriptionCount
        {
            get
            {
                // Import nulls the builder whenever it fails, so a non-null builder stands for
                // exactly one finished description.
                if (_builder != null)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// write the imported device description to a stream
        /// 
        /// (can only be called if the Import() methode was called before)
        /// </summary>
        public string GetDeviceDescription(int nIndex, Stream stream)
        {
            // Indexes below 0 or above 1 throw. Index 1 passes this check but, like a missing
            // builder, returns an empty string and writes nothing to the stream.
            if (nIndex < 0 || nIndex > 1)
            {
                throw new ArgumentOutOfRangeException("nIndex", nIndex, "Index out of range");
            }

            if (_builder == null || nIndex != 0)
            {
                return "";
            }

            // The builder serialises the complete description into the caller's stream. This
            // method neither rewinds nor closes that stream.
            _builder.BuildDeviceDescription(stream);
            return _stSlaveDescriptionName;
        }

        /// <summary>
        /// Die notwendigen Dateien auf der Device-Description setzen und die Bitmaps erzeugen
        /// </summary>
        public void CreateCIPTargetDevice(CIPDevice dev)
        {
            // A fresh builder is created here, so each description starts empty whatever the
            // builder created in Import already holds. Import's _builder field now points to this
            // new instance.
            _builder = APEnvironment.CreateDeviceDescriptionBuilder();

            // Strings and files are registered in the "local" namespace and types in "localTypes".
            // Names such as "local" for file references further down rely on these settings.
            _builder.SetStringsNamespace(PREFIX_LOCAL);
            _builder.SetTypesNamespace(PREFIX_LOCAL_TYPES);
            _builder.SetFilesNamespace(PREFIX_LOCAL);

            // edsFile keeps only the file name, used for the EDS file reference at the end.
            // basePath keeps the directory, used to locate an Icon file. If the stream name has no
            // directory part, GetDirectoryName gives an empty string, and Directory.EnumerateFiles
            // further down then throws; Import turns that into a warning.
            String edsFile = System.IO.Path.GetFileName(dev.stFilename);
            String basePath = System.IO.Path.GetDirectoryName(dev.stFilename);

            // Each bitfield gets one BOOL component per bit, defaulting to FALSE and named with
            // String.Format("Bit{0:d}", i), so i = 5 gives "Bit5". The three loops register string
            // references with the same IDs, starting at Bit0, each time.
            IBuilderBitfieldType bitField8Type = _builder.AddBitfieldType(BITFIELDBYTE, PREFIX_STD_BYTE);
            for (int i = 0; i < 8; i++)
            {
                String name = String.Format("Bit{0:d}", i);
                IBuilderStringRef refBitName = _builder.AddStringRef("en-en", name, name);
                IBuilderValueType valBit = _builder.CreateValueType(PREFIX_STD_BOOL);
                valBit.SetDefaultValue("FALSE");
                bitField8Type.AddComponent(name, PREFIX_STD_BOOL, valBit, refBitName);
            }
            IBuilderBitfieldType bitField16Type = _builder.AddBitfieldType(BITFIELDWORD, PREFIX_STD_WORD);
            for (int i = 0; i < 16; i++)
            {
                String name = String.Format("Bit{0:d}", i);
                IBuilderStringRef refBitName = _builder.AddStringRef("en-en", name, name);
                IBuilderValueType valBit = _builder.CreateValueType(PREFIX_STD_BOOL);
                valBit.SetDefaultValue("FALSE");
                bitField16Type.AddComponent(name, PREFIX_STD_BOOL, valBit, refBitName);
            }
            IBuilderBitfieldType bitField32Type = _builder.AddBitfieldType(BITFIELDDWORD, PREFIX_STD_DWORD);
            for (int i = 0; i < 32; i++)
            {
                String name = String.Format("Bit{0:d}", i);
                IBuilderStringRef refBitName = _builder.AddStringRef("en-en", name, name);
                IBuilderValueType valBit = _builder.CreateValueType(PREFIX_STD_BOOL);
                valBit.SetDefaultValue("FALSE");
                bitField32Type.AddComponent(name, PREFIX_STD_BOOL, valBit, refBitName);
            }
            // Keying bitfield with six BOOL flags, registered with a null language and no
            // per-component default. The Keying parameter added later supplies the values: TRUE
            // for the five checks and FALSE for the compatibility bit.
            IBuilderBitfieldType bitfieldKeying = _builder.AddBitfieldType("Keying", PREFIX_STD_BYTE);
            IBuilderStringRef refCheckDeviceType = _builder.AddStringRef(null, "CheckDeviceType", "Check Device Type");
            bitfieldKeying.AddComponent("CheckDeviceType", PREFIX_STD_BOOL, null, refCheckDeviceType);
            IBuilderStringRef refCheckVendorCode = _builder.AddStringRef(null, "CheckVendorCode", "Check Vendor Code");
            bitfieldKeying.AddComponent("CheckVendorCode", PREFIX_STD_BOOL, null, refCheckVendorCode);
            IBuilderStringRef refCheckProductCode = _builder.AddStringRef(null, "CheckProductCode", "Check Product Code");
            bitfieldKeying.AddComponent("CheckProductCode", PREFIX_STD_BOOL, null, refCheckProductCode);
            IBuilderStringRef refCheckMajorRevision = _builder.AddStringRef(null, "CheckMajorRevision", "Check Major Revision");
            bitfieldKeying.AddComponent("CheckMajorRevision", PREFIX_STD_BOOL, null, refCheckMajorRevision);
            IBuilderStringRef refCheckMinorRevision = _builder.AddStringRef(null, "CheckMinorRevision", "Check Minor Revision");
            bitfieldKeying.AddComponent("CheckMinorRevision", PREFIX_STD_BOOL, null, refCheckMinorRevision);
            IBuilderStringRef refCompatibilityBit = _builder.AddStringRef(null, "CompatibilityBit", "Compatibility Bit");
            bitfieldKeying.AddComponent("CompatibilityBit", PREFIX_STD_BOOL, null, refCompatibilityBit);

            // The connection struct types depend on the network. EtherNet/IP gets
            // StructEthernetIPConnection, and DeviceNet gets its connection, connection-entry and
            // config-assembly structs. Any other eType gets none of them and returns further down,
            // before a device is created.
            if (dev.eType == EDSType.ETHERNETIP)
            {
                CreateEthernetIpTypes();
            }
            else if (dev.eType == EDSType.DEVICENET)
            {
                CreateDeviceNetTypes();
            }

            // Only a builder that also implements IBuilder5 can store the importer version. For
            // any other builder the version is not set at all.
            if ((_builder as IBuilder5) != null)
            {
                if (dev.eType == EDSType.ETHERNETIP)
                {
                    (_builder as IBuilder5).SetImportPluginVersion(EthernetIPImportVersion);
                }
                else if (dev.eType == EDSType.DEVICENET)
                {
                    (_builder as IBuilder5).SetImportPluginVersion(DeviceNetImportVersion);
                }
            }
            // StructCIPParameter is registered for both network types. Its sizes are WORDs, its
            // error flags are BOOLs and Line is a UINT, each defaulting to zero or FALSE.
            IBuilderStructType structParam = _builder.AddStructType("StructCIPParameter");
            IBuilderStringRef refSize = _builder.AddStringRef("en-en", CIP_PREFX_PARAMETER_SIZE, ETHERNETIP_NAME_SIZE);
            IBuilderValueType varSize = _builder.CreateValueType(PREFIX_STD_WORD);
            varSize.SetDefaultValue("0");
            structParam.AddComponent("Size", PREFIX_STD_WORD, varSize, refSize);
            IBuilderStringRef refPathSize = _builder.AddStringRef("en-en", CIP_PREFX_PARAMETER_PATHSIZE, ETHERNETIP_NAME_PATHSIZE);
            IBuilderValueType varPathSize = _builder.CreateValueType(PREFIX_STD_WORD);
            varPathSize.SetDefaultValue("0");
            structParam.AddComponent("PathSize", PREFIX_STD_WORD, varPathSize, refPathSize);
            IBuilderStringRef refAbortIfError = _builder.AddStringRef("en-en", CIP_PREFX_PARAMETER_ABORTIFERROR, ETHERNETIP_NAME_ABORTIFERROR);
            IBuilderValueType varAbortIfError = _builder.CreateValueType(PREFIX_STD_BOOL);
            varAbortIfError.SetDefaultValue("FALSE");
            structParam.AddComponent("AbortIfError", PREFIX_STD_BOOL, varAbortIfError, refAbortIfError);
            IBuilderStringRef refJumpToLine = _builder.AddStringRef("en-en", CIP_PREFX_PARAMETER_JUMPTOLINE, ETHERNETIP_NAME_JUMPTOLINE);
            IBuilderValueType varJumpToLine = _builder.CreateValueType(PREFIX_STD_BOOL);
            varJumpToLine.SetDefaultValue("FALSE");
            structParam.AddComponent("JumpToLine", PREFIX_STD_BOOL, varJumpToLine, refJumpToLine);
            IBuilderStringRef refLine = _builder.AddStringRef("en-en", CIP_PREFX_PARAMETER_LINE, ETHERNETIP_NAME_LINE);
            IBuilderValueType varLine = _builder.CreateValueType(PREFIX_STD_UINT);
            varLine.SetDefaultValue("0");
            structParam.AddComponent("Line", PREFIX_STD_UINT, varLine, refLine);

            // CIPBaseParamN holds only the ReadOnly, BitSize and DataSize fields that CIPParamN
            // also has, and it reuses the same string IDs for them.
            IBuilderStructType structCip = _builder.AddStructType("CIPBaseParamN");
            IBuilderStringRef refReadOnly = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_READONLY, "ReadOnly");
            IBuilderValueType varReadOnly = _builder.CreateValueType(PREFIX_STD_BOOL);
            varReadOnly.SetDefaultValue("FALSE");
            structCip.AddComponent("ReadOnly", PREFIX_STD_BOOL, varReadOnly, refReadOnly);
            IBuilderStringRef refBitsize = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_BITSIZE, "BitSize");
            IBuilderValueType varBitsize = _builder.CreateValueType(PREFIX_STD_UINT);
            varBitsize.SetDefaultValue("0");
            structCip.AddComponent("BitSize", PREFIX_STD_UINT, varBitsize, refBitsize);
            IBuilderStringRef refDatasize = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_DATASIZE, "DataSize");
            IBuilderValueType varDatasize = _builder.CreateValueType(PREFIX_STD_UINT);
            varDatasize.SetDefaultValue("0");
            structCip.AddComponent("DataSize", PREFIX_STD_UINT, varDatasize, refDatasize);

            // String defaults are passed as quoted literals, so the Name default is the text
            // 'ParamN' including its single quotes. ScalingOffset is the only signed (DINT)
            // numeric component. The other limits, defaults, factors and offsets are UDINT.
            IBuilderStructType structParamN = _builder.AddStructType("CIPParamN");
            IBuilderStringRef refName = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_NAME, "Name");
            IBuilderValueType varName = _builder.CreateValueType(PREFIX_STD_STRING);
            varName.SetDefaultValue("'ParamN'");
            structParamN.AddComponent("Name", PREFIX_STD_STRING, varName, refName);
            IBuilderStringRef refHelpstring = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_HELPSTRING, "HelpString");
            IBuilderValueType varHelpstring = _builder.CreateValueType(PREFIX_STD_STRING);
            varHelpstring.SetDefaultValue("'Help String'");
            structParamN.AddComponent("HelpString", PREFIX_STD_STRING, varHelpstring, refHelpstring);
            IBuilderStringRef refReadOnlyN = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_READONLY, "ReadOnly");
            IBuilderValueType varReadOnlyN = _builder.CreateValueType(PREFIX_STD_BOOL);
            varReadOnlyN.SetDefaultValue("FALSE");
            structParamN.AddComponent("ReadOnly", PREFIX_STD_BOOL, varReadOnlyN, refReadOnlyN);
            IBuilderStringRef refBitsizeN = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_BITSIZE, "BitSize");
            IBuilderValueType varBitsizeN = _builder.CreateValueType(PREFIX_STD_UINT);
            varBitsizeN.SetDefaultValue("0");
            structParamN.AddComponent("BitSize", PREFIX_STD_UINT, varBitsizeN, refBitsizeN);
            IBuilderStringRef refDatasizeN = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_DATASIZE, "DataSize");
            IBuilderValueType varDatasizeN = _builder.CreateValueType(PREFIX_STD_UINT);
            varDatasizeN.SetDefaultValue("0");
            structParamN.AddComponent("DataSize", PREFIX_STD_UINT, varDatasizeN, refDatasizeN);
            IBuilderStringRef refDatatype = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_DATATYPE, "DataType");
            IBuilderValueType varDatatype = _builder.CreateValueType(PREFIX_STD_STRING);
            varDatatype.SetDefaultValue("'BOOL'");
            structParamN.AddComponent("DataType", PREFIX_STD_STRING, varDatatype, refDatatype);
            IBuilderStringRef refMinValue = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_MINVALUE, "MinValue");
            IBuilderValueType varMinvalue = _builder.CreateValueType(PREFIX_STD_UDINT);
            varMinvalue.SetDefaultValue("0");
            structParamN.AddComponent("MinValue", PREFIX_STD_UDINT, varMinvalue, refMinValue);
            IBuilderStringRef refMaxValue = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_MAXVALUE, "MaxValue");
            IBuilderValueType varMaxvalue = _builder.CreateValueType(PREFIX_STD_UDINT);
            varMaxvalue.SetDefaultValue("0");
            structParamN.AddComponent("MaxValue", PREFIX_STD_UDINT, varMaxvalue, refMaxValue);
            IBuilderStringRef refDefValue = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_DEFAULTVALUE, "DefaultValue");
            IBuilderValueType varDefvalue = _builder.CreateValueType(PREFIX_STD_UDINT);
            varDefvalue.SetDefaultValue("0");
            structParamN.AddComponent("DefaultValue", PREFIX_STD_UDINT, varDefvalue, refDefValue);
            IBuilderStringRef refScalefactor = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_SCALING_MULTIPLIER, "ScalingMultiplier");
            IBuilderValueType varScalefactor = _builder.CreateValueType(PREFIX_STD_UDINT);
            varScalefactor.SetDefaultValue("0");
            structParamN.AddComponent("ScalingMultiplier", PREFIX_STD_UDINT, varScalefactor, refScalefactor);
            IBuilderStringRef refScaleDivisor = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_SCALING_DIVISOR, "ScalingDivisor");
            IBuilderValueType varScaleDivisor = _builder.CreateValueType(PREFIX_STD_UDINT);
            varScaleDivisor.SetDefaultValue("0");
            structParamN.AddComponent("ScalingDivisor", PREFIX_STD_UDINT, varScaleDivisor, refScaleDivisor);
            IBuilderStringRef refScalebase = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_SCALING_BASE, "ScalingBase");
            IBuilderValueType varScalebase = _builder.CreateValueType(PREFIX_STD_UDINT);
            varScalebase.SetDefaultValue("0");
            structParamN.AddComponent("ScalingBase", PREFIX_STD_UDINT, varScalebase, refScalebase);
            IBuilderStringRef refScaleOffset = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_SCALING_OFFSET, "ScalingOffset");
            IBuilderValueType varScaleOffset = _builder.CreateValueType(PREFIX_STD_DINT);
            varScaleOffset.SetDefaultValue("0");
            structParamN.AddComponent("ScalingOffset", PREFIX_STD_DINT, varScaleOffset, refScaleOffset);
            IBuilderStringRef refLinkMultiplier = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_LINKING_MULTIPLIER, "LinkingMultiplier");
            IBuilderValueType varLinkfactor = _builder.CreateValueType(PREFIX_STD_UDINT);
            varLinkfactor.SetDefaultValue("0");
            structParamN.AddComponent("LinkingMultiplier", PREFIX_STD_UDINT, varLinkfactor, refLinkMultiplier);
            IBuilderStringRef refLinkDivisor = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_LINKING_DIVISOR, "LinkingDivisor");
            IBuilderValueType varLinkDivisor = _builder.CreateValueType(PREFIX_STD_UDINT);
            varLinkDivisor.SetDefaultValue("0");
            structParamN.AddComponent("LinkingDivisor", PREFIX_STD_UDINT, varLinkDivisor, refLinkDivisor);
            IBuilderStringRef refLinkBase = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_LINKING_BASE, "LinkingBase");
            IBuilderValueType varLinkBase = _builder.CreateValueType(PREFIX_STD_UDINT);
            varLinkBase.SetDefaultValue("0");
            structParamN.AddComponent("LinkingBase", PREFIX_STD_UDINT, varLinkBase, refLinkBase);
            IBuilderStringRef refLinkOffset = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_LINKING_OFFSET, "LinkingOffset");
            IBuilderValueType varLinkOffset = _builder.CreateValueType(PREFIX_STD_UDINT);
            varLinkOffset.SetDefaultValue("0");
            structParamN.AddComponent("LinkingOffset", PREFIX_STD_UDINT, varLinkOffset, refLinkOffset);
            IBuilderStringRef refSupportsScaling = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_SUPPORTS_SCALING, "SupportsScaling");
            IBuilderValueType varSupportsScaling = _builder.CreateValueType(PREFIX_STD_BOOL);
            varSupportsScaling.SetDefaultValue("FALSE");
            structParamN.AddComponent("SupportsScaling", PREFIX_STD_BOOL, varSupportsScaling, refSupportsScaling);
            IBuilderStringRef refSupportsScalingLinks = _builder.AddStringRef("en-en", CIP_PREFX_PARAMN_SUPPORTS_SCALINGLINKS, "SupportsScalingLinks");
            IBuilderValueType varSupportsScalingLinks = _builder.CreateValueType(PREFIX_STD_BOOL);
            varSupportsScalingLinks.SetDefaultValue("FALSE");
            structParamN.AddComponent("SupportsScalingLinks", PREFIX_STD_BOOL, varSupportsScalingLinks, refSupportsScalingLinks);

            // The revisions are formatted as lowercase hexadecimal. For example, MajRev 2 and
            // MinRev 10 give "Major Revision=16#2, Minor Revision = 16#a".
            String description = "Major Revision=16#" + dev.uiMajRev.ToString("x") + ", Minor Revision = 16#" + dev.uiMinRev.ToString("x");
            IBuilderDeviceIdentification devIdent = null;
            string stTypeDescription = string.Empty;
            // The device type constant and the opening words of the type description depend on
            // eType. An unrecognised type returns just below this check, leaving a builder that
            // holds types but no device or file references.
            if (dev.eType == EDSType.ETHERNETIP)
            {
                devIdent = _builder.CreateDeviceIdentification(CIPConstants.ETHERNETIPTARGET_TYPE, dev.GetDeviceIdString(), description);
                stTypeDescription = "EtherNet/IP Target imported from EDS File: ";
            }
            else if(dev.eType == EDSType.DEVICENET)
            {
                devIdent = _builder.CreateDeviceIdentification(CIPConstants.DEVICENETTARGET_TYPE, dev.GetDeviceIdString(), description);
                stTypeDescription = "DeviceNet Target imported from EDS File: ";
            }
            else
            {
                return;
            }
            IBuilderStringRef refDeviceName = _builder.AddStringRef("en-en", "devicename", dev.stProdName);

            // Completes the type description. For example, an EtherNet/IP file "pump.eds" with
            // ProdName "Pump X" gives "EtherNet/IP Target imported from EDS File: pump.eds Device:
            // Pump X".
            stTypeDescription += System.IO.Path.GetFileName(dev.stFilename);
            stTypeDescription +=" Device: ";
            stTypeDescription += dev.stProdName;
            
            IBuilderStringRef refTypeDescription = _builder.AddStringRef("en-en", "typedevicedescription", stTypeDescription);
            // The vendor string ID is derived from the vendor name in two steps. First spaces are
            // removed, then every character outside A-Z, a-z and 0-9 is replaced by 'a'. For
            // example, "X-Y Tech." becomes "X-YTech." and then "XaYTecha". The display text keeps
            // the original name.
            string sVendName = dev.stVendName.Replace(" ", "");
            sVendName = Regex.Replace(sVendName, "[^a-zA-Z0-9]", "a" );
            IBuilderStringRef refVendor = _builder.AddStringRef("en-en", sVendName, dev.stVendName);

            IBuilderFileRef refDeviceImage = null;
            IBuilderFileRef refDeviceIcon = null;

            // The Icon file is used only when no inline icon data exists. Its name is resolved
            // against the EDS directory, and BuildDeviceIcon returns null when the file is absent,
            // which leaves the sibling-file search below to find an icon.
            if (dev.stIconFile != string.Empty && dev.stIconContents == string.Empty)
            {
                refDeviceIcon = BuildDeviceIcon(_builder, System.IO.Path.Combine(basePath, dev.stIconFile));
            }

            if (dev.stIconContents != string.Empty)
            {
                // Each Base64 character carries six bits, so the buffer gets Length * 6 / 8 bytes.
                // For example, 8 characters give 6 bytes. Bytes are written only for complete
                // groups of four characters, and a trailing partial group is dropped.
                byte[] localBuffer = new byte[dev.stIconContents.Length * 6 / 8];
                int localCount = 0;
                int localChars = 0;
                string localValue = string.Empty;
                byte[] singleCharArray = new byte[1];
                // Standard Base64 alphabet: a character's position in this string is its six-bit
                // value. A character missing from the alphabet makes IndexOf return -1, which the
                // byte cast turns into 255, so its low six bits all read as ones.
                string alphabet = @"ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
                foreach (char ch in dev.stIconContents)
                {
                    // BitArray numbers bits from the least significant bit, so index 0 is the
                    // lowest bit of the character's value.
                    singleCharArray[0] = (byte)alphabet.IndexOf(ch);
                    BitArray decBits = new BitArray(singleCharArray);
                    // Reads bits 5 down to 0 and appends them as "0" or "1", which puts the six
                    // binary digits most significant first. For example, 'B' (value 1) appends
                    // "000001".
                    for (int i = 6; i > 0; i--)
                    {
                        localValue += Convert.ToUInt16(decBits[i - 1]);
                    }
                    localChars++;
                    // After four characters the text holds 24 binary digits, which are parsed as
                    // three 8-digit base-2 numbers. For example, "TWFu" yields the values 19, 22,
                    // 5 and 46, and the concatenated digits 010011010110000101101110 give the
                    // bytes 77, 97 and 110.
                    if (localChars == 4)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            localBuffer[localCount] = Convert.ToByte(localValue.Substring(i * 8, 8), 2);
                            localCount++;
                        }
                        localValue = string.Empty;
                        localChars = 0;
                    }
                }
                // If the decoded bytes are not a readable image, or writing the temporary file
                // fails, the catch below clears stIconFile. refDeviceIcon then keeps whatever
                // value it already had, so sibling image files can still supply the icon.
                try
                {
                    using (MemoryStream ms = new MemoryStream(localBuffer))
                    {
                        Bitmap originalBmp = new Bitmap(ms);
                        // The copy is made in 32-bit ARGB so the transparent pixels written below
                        // can carry alpha 0, whatever format the decoded image used.
                        Bitmap bmp = new Bitmap(originalBmp.Width, originalBmp.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        for (int i = 0; i < originalBmp.Width; i++)
                        {
                            for (int j = 0; j < originalBmp.Height; j++)
                            {
                                Color c = originalBmp.GetPixel(i, j);
                                // Pixels of pure magenta (R 255, G 0, B 255, any alpha) are
                                // replaced with Color.Transparent (alpha 0), and every
                                // other pixel is copied as is. The copy is always 32bpp ARGB,
                                // whatever the source pixel format.
                                if (c.R == 255 && c.B == 255 && c.G == 0)
                                {
                                    bmp.SetPixel(i, j, System.Drawing.Color.Transparent);
                                }
                                else
                                {
                                    bmp.SetPixel(i, j, c);
                                }
                            }
                        }
                        // Complete on Image, save it
                        using (MemoryStream msi = new MemoryStream())
                        {
                            // The bitmap is converted to an icon and saved into memory. GetBuffer
                            // returns the stream's whole internal buffer, which can be longer than
                            // the saved data, so the write below uses msi.Length rather than
                            // rawBytes.Length.
                            Icon imgico = GraphicsHelper.IconFromBitmap(bmp);
                            imgico.Save(msi);
                            imgico.Dispose();
                            var rawBytes = msi.GetBuffer();
                            rawBytes[0x09] = 0;
                            AuthFileStream stream = null;
                            {
                                // The temporary name is the Icon key's base name plus "_eds.ico"
                                // in the temp directory. For example, Icon "dev.bmp" gives
                                // "dev_eds.ico", and an absent Icon key gives "_eds.ico". The path
                                // is recorded before the file is opened, so CleanUp also removes a
                                // partly written file.
                                dev.stIconFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(dev.stIconFile) + "_eds.ico");
                                _liTemporaryFiles.Add(dev.stIconFile);
                                try
                                {
                                    // FileMode.Create overwrites an existing file with the same
                                    // name, so two imports using the same Icon base name share one
                                    // temporary file. The finally block closes the stream even
                                    // when the write throws.
                                    stream = AuthFile.Open(dev.stIconFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                                    stream.Write(rawBytes, 0, (int)msi.Length);
                                }
                                finally
                                {
                                    if (stream != null) stream.Close();
                                }
                            }
                        }
                        originalBmp.Dispose();
                        bmp.Dispose();

                        // An icon file found through the Icon key keeps precedence. In practice
                        // this branch runs only when IconContents is set, and in that case the
                        // Icon-file branch above is skipped, so refDeviceIcon is still null here.
                        if (refDeviceIcon == null)
                        {
                            // This reference stores the full temporary path, whereas the
                            // sibling-file and Icon-file references store only a file name.
                            refDeviceIcon = _builder.AddFileRef(null, "local", FILEID_DEVICEICON, dev.stIconFile);
                        }
                    }
                }
                catch
                {
                    dev.stIconFile = null;
                }
            }

            // Looks for files that share the EDS file's base name in the same directory. For
            // example, "pump.eds" gives the filter "pump.*". The EDS file itself is skipped by a
            // case-insensitive extension check.
            String filenameFilter = System.IO.Path.GetFileNameWithoutExtension(dev.stFilename) + ".*";
            foreach (string fileName in System.IO.Directory.EnumerateFiles(System.IO.Path.GetDirectoryName(dev.stFilename), filenameFilter, System.IO.SearchOption.TopDirectoryOnly))
            {
                String extension = System.IO.Path.GetExtension(fileName);
                if (extension.ToUpperInvariant().Equals(".EDS"))
                {
                    continue;
                }
                // Among image files, the first ".ico" in enumeration order becomes the icon unless
                // one is already set, and the first other image becomes the device image. Which
                // file counts as first depends on the order in which the file system enumerates
                // them.
                if (Helper.IsImage(fileName))
                {
                    if (extension.ToUpperInvariant().Equals(".ICO"))
                    {
                        if (refDeviceIcon == null)
                        {
                            refDeviceIcon = _builder.AddFileRef(null, "local", FILEID_DEVICEICON, System.IO.Path.GetFileName(fileName));
                        }
                    }
                    else
                    {
                        if (refDeviceImage == null)
                        {
                            refDeviceImage = _builder.AddFileRef(null, "local", FILEID_DEVICEIMAGE, System.IO.Path.GetFileName(fileName));
                        }
                    }
                } 
                // The search stops as soon as both references are set. Files enumerated after that
                // point are never examined.
                if ((refDeviceIcon != null) && (refDeviceImage != null))
                {
                    break;
                }
            }

            // Without a separate image, the icon doubles as the device image. Both references may
            // still be null if no icon or image was found anywhere.
            if (refDeviceImage == null)
            {
                refDeviceImage = refDeviceIcon;
            }


            IBuilderDeviceInfo info = _builder.CreateDeviceInfo(refDeviceName, refTypeDescription, refVendor, dev.stCatalog, refDeviceImage, refDeviceIcon);

            // The device is created from the identification and info built above. Connectors and
            // parameters are then attached to this deviceTree.
            IBuilderDevice2 deviceTree = _builder.CreateDevice2 (false, devIdent, info);

            // create connectors
            IBuilderConnector7 connector = null;
            // A chassis gets neither connector nor parameters, only identification, info and the
            // EDS file reference. Import already refuses EtherNet/IP chassis and all modular
            // DeviceNet devices before reaching this point.
            if (!dev.Modular.IsChassis)
            {
                // Slot adapter with value 1 passed to the connector. The connector type and
                // interface name then depend on eType.
                IBuilderSlotAdapter slotAdapter = deviceTree.CreateSlotAdapter(1, false);
                if (dev.eType == EDSType.ETHERNETIP)
                {
                    // The cast requires the connector to implement IBuilderConnector7. If it does
                    // not, an InvalidCastException reaches Import's catch and the import fails
                    // with a warning.
                    connector = (IBuilderConnector7)deviceTree.AddConnector(CIPConstants.ETHERNETIPTARGET_TYPE, INTERFACE_COMMON_ETHERNETIP_SCANNER, slotAdapter);
                    IBuilderStringRef refEthernetIPConnector = _builder.AddStringRef("en-en", "EtherNetIP", "EtherNet/IP");
                    connector.SetInterfaceName(refEthernetIPConnector);
                }
                else if (dev.eType == EDSType.DEVICENET)
                {
                    connector = (IBuilderConnector7)deviceTree.AddConnector(CIPConstants.DEVICENETTARGET_TYPE, INTERFACE_COMMON_DEVICENET, slotAdapter);
                    IBuilderStringRef refDeviceNetConnector = _builder.AddStringRef("en-en", "DeviceNet", "DeviceNet");
                    connector.SetInterfaceName(refDeviceNetConnector);
                }
                // The earlier return for an unknown eType means one of the two branches above has
                // run, so connector is set here. Both network types get the same role, host path,
                // connector ID and flag settings.
                connector.SetConnectorRole(ConnectorRole.Child);
                connector.SetExplicit(false);
                connector.SetHostPath(-1);
                connector.SetConnectorId(0);
                connector.SetExtendedDriverInfo(false);
            }

            // create dummy parameter
            if (!dev.Modular.IsChassis)
            {
                // The dummy XWORD parameter and the two diagnostic parameters are added straight
                // to the connector, outside any parameter section. They have no offline access but
                // are included in downloads.
                IBuilderStringRef refDummy = _builder.AddStringRef("en-en", "Dummy1", "Dummy Parameter");
                IBuilderValueType varParam = _builder.CreateValueType(PREFIX_STD_XWORD);
                varParam.SetDefaultValue("0");
                IBuilderParameter paramDummy = connector.AddParameter(CIPConstants.ETHERNETIP_DUMMY, PREFIX_STD_XWORD, refDummy, varParam);
                paramDummy.SetAttributeOfflineAccess(AccessRight.None);
                paramDummy.SetAttributeDownload(true);
                paramDummy.SetAttributeFunctional(false);
                paramDummy.SetDescription(refDummy);

                IBuilderStringRef refDiagString = _builder.AddStringRef("en-en", "DiagString", "Diag String:");
                varParam = _builder.CreateValueType(PREFIX_STD_STRING255);
                varParam.SetDefaultValue("");
                // The diagnostic parameters need IBuilderParameter2 for their diagnosis
                // attributes. The string is readable online and marked as the diagnostic message,
                // and the boolean is marked as its acknowledgement.
                IBuilderParameter2 paramDiagString = (IBuilderParameter2)connector.AddParameter(CIPConstants.ETHERNETIP_DIAGSTRING, PREFIX_STD_STRING255, refDiagString, varParam);
                paramDiagString.SetAttributeOfflineAccess(AccessRight.None);
                paramDiagString.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                paramDiagString.SetAttributeDownload(true);
                paramDiagString.SetAttributeFunctional(false);
                paramDiagString.AddCustomType("");
                paramDiagString.SetAttributeDiag(DiagType.DiagMessage);

                IBuilderStringRef refDiagAck = _builder.AddStringRef(null, "DiagAck", "Diag Acknowledge");
                varParam = _builder.CreateValueType(PREFIX_STD_BOOL);
                varParam.SetDefaultValue("FALSE");
                IBuilderParameter2 paramDiagAck = (IBuilderParameter2)connector.AddParameter(CIPConstants.ETHERNETIP_DIAGACK, PREFIX_STD_BOOL, refDiagAck, varParam);
                paramDiagAck.SetAttributeOfflineAccess(AccessRight.None);
                paramDiagAck.SetAttributeOnlineAccess(AccessRight.None);
                paramDiagAck.SetAttributeDownload(true);
                paramDiagAck.SetAttributeFunctional(false);
                paramDiagAck.AddCustomType("");
                paramDiagAck.SetAttributeDiag(DiagType.DiagAck);
                paramDiagAck.SetDescription(refDiagAck);
            }

            if (!dev.Modular.IsChassis)
            {
                // First section, holding the generic device parameters. Its address parameters
                // depend on the network, and the keying and identity parameters after them are the
                // same for both.
                IBuilderStringRef refParamsection = _builder.AddStringRef("en-en", "DeviceParameters", "Generic Device Parameters");
                IBuilderParameterSection paramSection = connector.AddParameterSection(refParamsection);
                IBuilderStringRef refKeying;
                IBuilderStringRef refVendorName;
                IBuilderStringRef refVendorCode;
                IBuilderStringRef refProductType;
                IBuilderStringRef refProductCode;
                IBuilderStringRef refMajorRevision;
                IBuilderStringRef refMinorRevision;
                IBuilderStringRef refBootP;
                IBuilderStringRef refStoreIP;
                IBuilderStringRef refFillbytes;
                IBuilderStringRef refNumberOfConnections;
                IBuilderStringRef refParameterSection;
                IBuilderStringRef refConnections;
                IBuilderStringRef refNumberOfParameters;

                if (dev.eType == EDSType.ETHERNETIP)
                {
                    IBuilderStringRef refIPAddress = _builder.AddStringRef("en-en", "IPAddress", "IP address of Target");
                    String stAddressType = "std:ARRAY[0..3] OF BYTE";
                    IBuilderValueType valAddress = _builder.CreateValueType(stAddressType);
                    valAddress.SetDefaultValue("[192,168,0,2]");
                    IBuilderParameter paramIPAddress = paramSection.AddParameter(CIPConstants.ETHERNETIP_IPADDRESS, stAddressType, refIPAddress, valAddress);
                    paramIPAddress.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                    paramIPAddress.SetAttributeDownload(true);
                    paramIPAddress.SetAttributeFunctional(false);
                    paramIPAddress.SetDescription(refIPAddress);

                    IBuilderStringRef refMACAddress = _builder.AddStringRef("en-en", "MACAddress", "MAC address of Target");
                    stAddressType = "std:ARRAY[0..5] OF BYTE";
                    valAddress = _builder.CreateValueType(stAddressType);
                    valAddress.SetDefaultValue("[00,00,00,00,00,00]");
                    IBuilderParameter paramMACAddress = paramSection.AddParameter(CIPConstants.ETHERNETIP_MACADDRESS, stAddressType, refMACAddress, valAddress);
                    paramMACAddress.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                    paramMACAddress.SetAttributeDownload(true);
                    paramMACAddress.SetAttributeFunctional(false);
                    paramMACAddress.SetDescription(refMACAddress);
                }
                else if (dev.eType == EDSType.DEVICENET)
                {
                    // The DeviceNet node address uses a range type limited to 0 through 63. The
                    // range type's own default is 0, but the parameter below starts at 1.
                    _builder.AddRangeType("RangeAddress", PREFIX_STD_USINT, "0", "63", "0");

                    IBuilderStringRef refMACAddress = _builder.AddStringRef("en-en", "MACAddress", "MAC Address");
                    IBuilderValueType valMACAddress = _builder.CreateValueType("RangeAddress");
                    valMACAddress.SetDefaultValue("1");
                    IBuilderParameter paramMACAddress = paramSection.AddParameter(CIPConstants.DEVICENET_NODEADDRESS, "RangeAddress", refMACAddress, valMACAddress);
                    paramMACAddress.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                    paramMACAddress.SetAttributeDownload(true);
                    paramMACAddress.SetAttributeFunctional(false);
                    paramMACAddress.SetDescription(refMACAddress);

                    // Three DeviceNet-only parameters follow: UCMM support, defaulting to TRUE;
                    // the UCMM message group, defaulting to 3; and a fragmentation timeout in
                    // milliseconds, defaulting to 1600.
                    IBuilderStringRef refUCMMSupport = _builder.AddStringRef("en-en", "UCMM_Support", "UCMM Support");
                    IBuilderValueType valUCMMSupport = _builder.CreateValueType(PREFIX_STD_BOOL);  
                    valUCMMSupport.SetDefaultValue("TRUE");
                    IBuilderParameter paramUCMMSupport = paramSection.AddParameter(CIPConstants.DEVICENET_UCMM_SUPPORT, PREFIX_STD_BOOL, refUCMMSupport, valUCMMSupport);
                    paramUCMMSupport.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                    paramUCMMSupport.SetAttributeDownload(true);
                    paramUCMMSupport.SetAttributeFunctional(false);
                    paramUCMMSupport.SetDescription(refUCMMSupport);

                    IBuilderStringRef refUCMMGroup = _builder.AddStringRef("en-en", "UCMM_MessageGroup", "UCMM Message Group");
                    IBuilderValueType valUCMMGroup = _builder.CreateValueType(PREFIX_STD_BYTE);
                    valUCMMGroup.SetDefaultValue("3");
                    IBuilderParameter paramUCMMGroup = paramSection.AddParameter(CIPConstants.DEVICENET_UCMM_GROUP, PREFIX_STD_BYTE, refUCMMGroup, valUCMMGroup);
                    paramUCMMGroup.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                    paramUCMMGroup.SetAttributeDownload(true);
                    paramUCMMGroup.SetAttributeFunctional(false);
                    paramUCMMGroup.SetDescription(refUCMMGroup);

                    IBuilderStringRef refFragTimeout = _builder.AddStringRef("en-en", "Fragmentation_Timeout", "Fragmentation Timeout (ms)");
                    IBuilderValueType valFragTimeout = _builder.CreateValueType(PREFIX_STD_WORD);
                    valFragTimeout.SetDefaultValue("1600");
                    IBuilderParameter paramFragTimeout = paramSection.AddParameter(CIPConstants.DEVICENET_FRAG_TIMEOUT, PREFIX_STD_WORD, refFragTimeout, valFragTimeout);
                    paramFragTimeout.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                    paramFragTimeout.SetAttributeDownload(true);
                    paramFragTimeout.SetAttributeFunctional(false);
                    paramFragTimeout.SetDescription(refFragTimeout);
                }

                refKeying = _builder.AddStringRef("en-en", "Keying", "Keying");
                IBuilderValueType valKeying = _builder.CreateValueType("Keying");
                // Element values for the Keying bitfield registered earlier. All five identity
                // checks start enabled and the compatibility bit starts disabled. The parameter is
                // writable offline but read-only online.
                valKeying.AddElementValue("CheckDeviceType", "TRUE");
                valKeying.AddElementValue("CheckVendorCode", "TRUE");
                valKeying.AddElementValue("CheckProductCode", "TRUE");
                valKeying.AddElementValue("CheckMajorRevision", "TRUE");
                valKeying.AddElementValue("CheckMinorRevision", "TRUE");
                valKeying.AddElementValue("CompatibilityBit", "FALSE");
                IBuilderParameter paramKeying = paramSection.AddParameter(CIPConstants.ETHERNETIP_KEYING, "Keying", refKeying, valKeying);
                paramKeying.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramKeying.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                paramKeying.SetAttributeDownload(true);
                paramKeying.SetAttributeFunctional(false);
                paramKeying.SetDescription(refKeying);

                refVendorName = _builder.AddStringRef("en-en", "VendorName", "Vendor Name");
                IBuilderValueType valVendorName = _builder.CreateValueType(PREFIX_STD_STRING);
                // The vendor name becomes a quoted string literal. For example, "X-Y Tech."
                // becomes the default 'X-Y Tech.'. The name is inserted as read, without any
                // escaping.
                valVendorName.SetDefaultValue("'" + dev.stVendName + "'");
                IBuilderParameter paramVendorName = paramSection.AddParameter(CIPConstants.ETHERNETIP_VENDORNAME, PREFIX_STD_STRING, refVendorName, valVendorName);
                paramVendorName.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramVendorName.SetAttributeDownload(true);
                paramVendorName.SetAttributeFunctional(false);
                paramVendorName.SetDescription(refVendorName);

                refVendorCode = _builder.AddStringRef("en-en", "VendorCode", "Vendor Code");
                IBuilderValueType valVendorCode = _builder.CreateValueType(PREFIX_STD_DWORD);
                // The identity values from the Device section are written as decimal text. For
                // example, VendCode 1 becomes "1", and a key missing from the file becomes "0".
                valVendorCode.SetDefaultValue(dev.uiVendCode.ToString());
                IBuilderParameter paramVendorCode = paramSection.AddParameter(CIPConstants.ETHERNETIP_VENDCODE, PREFIX_STD_DWORD, refVendorCode, valVendorCode);
                paramVendorCode.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramVendorCode.SetAttributeDownload(true);
                paramVendorCode.SetAttributeFunctional(false);
                paramVendorCode.SetDescription(refVendorCode);

                refProductType = _builder.AddStringRef("en-en", "ProductType", "Product Type");
                IBuilderValueType valProductType = _builder.CreateValueType(PREFIX_STD_DWORD);
                valProductType.SetDefaultValue(dev.uiProdType.ToString());
                IBuilderParameter paramProductType = paramSection.AddParameter(CIPConstants.ETHERNETIP_PRODTYPE, PREFIX_STD_DWORD, refProductType, valProductType);
                paramProductType.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramProductType.SetAttributeDownload(true);
                paramProductType.SetAttributeFunctional(false);
                paramProductType.SetDescription(refProductType);

                refProductCode = _builder.AddStringRef("en-en", "ProductCode", "Product Code");
                IBuilderValueType valProductCode = _builder.CreateValueType(PREFIX_STD_DWORD);
                valProductCode.SetDefaultValue(dev.uiProdCode.ToString());
                IBuilderParameter paramProductCode = paramSection.AddParameter(CIPConstants.ETHERNETIP_PRODCODE, PREFIX_STD_DWORD, refProductCode, valProductCode);
                paramProductCode.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramProductCode.SetAttributeDownload(true);
                paramProductCode.SetAttributeFunctional(false);
                paramProductCode.SetDescription(refProductCode);

                refMajorRevision = _builder.AddStringRef("en-en", "MajorRevision", "Major Revision");
                IBuilderValueType valMajorRevision = _builder.CreateValueType(PREFIX_STD_DWORD);
                valMajorRevision.SetDefaultValue(dev.uiMajRev.ToString());
                IBuilderParameter paramMajorRevision = paramSection.AddParameter(CIPConstants.ETHERNETIP_MAJREV, PREFIX_STD_DWORD, refMajorRevision, valMajorRevision);
                paramMajorRevision.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramMajorRevision.SetAttributeDownload(true);
                paramMajorRevision.SetAttributeFunctional(false);
                paramMajorRevision.SetDescription(refMajorRevision);

                refMinorRevision = _builder.AddStringRef("en-en", "MinorRevision", "Minor Revision");
                IBuilderValueType valMinorRevision = _builder.CreateValueType(PREFIX_STD_DWORD);
                valMinorRevision.SetDefaultValue(dev.uiMinRev.ToString());
                IBuilderParameter paramMinorRevision = paramSection.AddParameter(CIPConstants.ETHERNETIP_MINREV, PREFIX_STD_DWORD, refMinorRevision, valMinorRevision);
                paramMinorRevision.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramMinorRevision.SetAttributeDownload(true);
                paramMinorRevision.SetAttributeFunctional(false);
                paramMinorRevision.SetDescription(refMinorRevision);

                // BootP and StoreIP default to FALSE and are downloaded. Fillbytes, added next,
                // also defaults to FALSE but is the only parameter of this section excluded from
                // download.
                refBootP = _builder.AddStringRef("en-en", "BootP", "BootP");
                IBuilderValueType valBootP = _builder.CreateValueType(PREFIX_STD_BOOL);
                valBootP.SetDefaultValue("FALSE");
                IBuilderParameter paramBootP = paramSection.AddParameter(CIPConstants.ETHERNETIP_BOOTP, PREFIX_STD_BOOL, refBootP, valBootP);
                paramBootP.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramBootP.SetAttributeDownload(true);
                paramBootP.SetAttributeFunctional(false);
                paramBootP.SetDescription(refBootP);

                refStoreIP = _builder.AddStringRef("en-en", "StoreIP", "StoreIP");
                IBuilderValueType valStoreIP = _builder.CreateValueType(PREFIX_STD_BOOL);
                valStoreIP.SetDefaultValue("FALSE");
                IBuilderParameter paramStoreIP = paramSection.AddParameter(CIPConstants.ETHERNETIP_STOREIP, PREFIX_STD_BOOL, refStoreIP, valStoreIP);
                paramStoreIP.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramStoreIP.SetAttributeDownload(true);
                paramStoreIP.SetAttributeFunctional(false);
                paramStoreIP.SetDescription(refStoreIP);

                refFillbytes = _builder.AddStringRef("en-en", "Fillbytes", "Fillbytes");
                IBuilderValueType valFillbytes = _builder.CreateValueType(PREFIX_STD_BOOL);
                valFillbytes.SetDefaultValue("FALSE");
                IBuilderParameter paramFillbytes = paramSection.AddParameter(CIPConstants.ETHERNETIP_FILLBYTES, PREFIX_STD_BOOL, refFillbytes, valFillbytes);
                paramFillbytes.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                paramFillbytes.SetAttributeDownload(false);
                paramFillbytes.SetAttributeFunctional(false);
                paramFillbytes.SetDescription(refFillbytes);

                // Second section for the device connections. Its count parameter starts at 0 and
                // is read-only offline, so it cannot be edited directly in the offline view.
                refConnections = _builder.AddStringRef("en-en", "Connections", "Device connections");
                IBuilderParameterSection paramSectionConnections = connector.AddParameterSection(refConnections);
                refNumberOfConnections = _builder.AddStringRef("en-en", "NumberOfConnections", "Number of Connections");
                IBuilderValueType valNumberOfConnections = _builder.CreateValueType(PREFIX_STD_DWORD);
                valNumberOfConnections.SetDefaultValue("0");
                IBuilderParameter paramNumberOfConnections = paramSectionConnections.AddParameter(CIPConstants.ETHERNETIP_NUMBEROFCONNECTIONS, PREFIX_STD_DWORD, refNumberOfConnections, valNumberOfConnections);
                paramNumberOfConnections.SetAttributeOfflineAccess(AccessRight.ReadOnly);
                paramNumberOfConnections.SetAttributeDownload(true);
                paramNumberOfConnections.SetAttributeFunctional(false);
                paramNumberOfConnections.SetDescription(refNumberOfConnections);

                // Third section for the device parameters. It is built the same way, with a
                // read-only count that starts at 0.
                refParameterSection = _builder.AddStringRef("en-en", "ParameterSection", "Device parameters");
                IBuilderParameterSection paramSectionParameters = connector.AddParameterSection(refParameterSection);
                refNumberOfParameters = _builder.AddStringRef("en-en", "NumberOfParameters", "Number of Parameters");
                IBuilderValueType valNumberOfParameters = _builder.CreateValueType(PREFIX_STD_DWORD);
                valNumberOfParameters.SetDefaultValue("0");
                IBuilderParameter paramNumberOfParameters = paramSectionParameters.AddParameter(CIPConstants.ETHERNETIP_NUMBEROFPARAMETERS, PREFIX_STD_DWORD, refNumberOfParameters, valNumberOfParameters);
                paramNumberOfParameters.SetAttributeOfflineAccess(AccessRight.ReadOnly);
                paramNumberOfParameters.SetAttributeDownload(true);
                paramNumberOfParameters.SetAttributeFunctional(false);
                paramNumberOfParameters.SetDescription(refNumberOfParameters);
            }

            // The EDS file is referenced by file name only and attached to the device info under
            // the common EDS key. This happens for chassis devices too.
            IBuilderFileRef refEds = _builder.AddFileRef(null, "local", "EDSFile", edsFile);
            info.AddFileRef(FILEKEY_COMMON_EDS, refEds);
 
		}

        /// <summary>
        /// Builds StructEthernetIPConnection. RPI and both transmission inhibit times carry the
        /// microsecond unit. The remaining components are plain WORD, BYTE or DWORD values with
        /// fixed defaults.
        /// </summary>
        void CreateEthernetIpTypes()
        {
            IBuilderStructType structEthernetIPConnection = _builder.AddStructType("StructEthernetIPConnection");
            IBuilderStringRef refMicroSecond = _builder.AddStringRef("en-en", "unit_us", "µs");

            IBuilderStringRef refConnectionNumber = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_CONNECTIONNUMBER, ETHERNETIP_NAME_CONNECTIONNUMBER);
            IBuilderValueType varConnectionNumber = _builder.CreateValueType(PREFIX_STD_WORD);
            varConnectionNumber.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("ConnectionNumber", PREFIX_STD_WORD, varConnectionNumber, refConnectionNumber);
            IBuilderStringRef refRPI = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_RPI, ETHERNETIP_NAME_RPI);
            IBuilderValueType varRPI = _builder.CreateValueType(PREFIX_STD_DWORD);
            varRPI.SetDefaultValue("100");
            // SetUnit is called on the component that AddComponent returns, so the unit belongs to
            // this component only and not to the DWORD type in general.
            structEthernetIPConnection.AddComponent("RPI", PREFIX_STD_DWORD, varRPI, refRPI).SetUnit(refMicroSecond);
            IBuilderStringRef refTOM = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_TIMEOUTMULTIPLIER, ETHERNETIP_NAME_TIMEOUTMULTIPLIER);
            IBuilderValueType varTOM = _builder.CreateValueType(PREFIX_STD_BYTE);
            varTOM.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("TimeoutMultiplier", PREFIX_STD_BYTE, varTOM, refTOM);
            IBuilderStringRef refAT = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_APPLICATIONTYPE, ETHERNETIP_NAME_APPLICATIONTYPE);
            IBuilderValueType varAT = _builder.CreateValueType(PREFIX_STD_BYTE);
            varAT.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("ApplicationType", PREFIX_STD_BYTE, varAT, refAT);
            IBuilderStringRef refOTConnectionParams = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_OTCONNECTIONPARAMS, ETHERNETIP_NAME_OTCONNECTIONPARAMS);
            IBuilderValueType varOTConnectionParams = _builder.CreateValueType(PREFIX_STD_WORD);
            varOTConnectionParams.SetDefaultValue("18432");
            structEthernetIPConnection.AddComponent("OTConnectionParams", PREFIX_STD_WORD, varOTConnectionParams, refOTConnectionParams);
            IBuilderStringRef refTOConnectionParams = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_TOCONNECTIONPARAMS, ETHERNETIP_NAME_TOCONNECTIONPARAMS);
            IBuilderValueType varTOConnectionParams = _builder.CreateValueType(PREFIX_STD_WORD);
            varTOConnectionParams.SetDefaultValue("18432");
            structEthernetIPConnection.AddComponent("TOConnectionParams", PREFIX_STD_WORD, varTOConnectionParams, refTOConnectionParams);
            IBuilderStringRef refTransportType = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_TRANSPORTTYPE, ETHERNETIP_NAME_TRANSPORTTYPE);
            IBuilderValueType varTransportType = _builder.CreateValueType(PREFIX_STD_BYTE);
            varTransportType.SetDefaultValue("1");
            structEthernetIPConnection.AddComponent("TransportType", PREFIX_STD_BYTE, varTransportType, refTransportType);
            IBuilderStringRef refInhibitTimeScanner = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_TRANSMISSIONINHIBITSCANNER, ETHERNETIP_NAME_TRANSMISSIONINHIBITSCANNER);
            IBuilderValueType varInhibitTimeScanner = _builder.CreateValueType(PREFIX_STD_DWORD);
            varInhibitTimeScanner.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("TransmissionInhibitTimeScanner", PREFIX_STD_DWORD, varInhibitTimeScanner, refInhibitTimeScanner).SetUnit(refMicroSecond);
            IBuilderStringRef refDummy = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_DUMMY, ETHERNETIP_NAME_DUMMY);
            IBuilderValueType varDummy = _builder.CreateValueType(PREFIX_STD_BYTE);
            varDummy.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("Dummy", PREFIX_STD_BYTE, varDummy, refDummy);
            IBuilderStringRef refConnFlags = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_CONNECTIONFLAGS, ETHERNETIP_NAME_CONNECTIONFLAGS);
            IBuilderValueType varConnFlags = _builder.CreateValueType(PREFIX_STD_WORD);
            varConnFlags.SetDefaultValue("1024");
            structEthernetIPConnection.AddComponent("ConnectionFlags", PREFIX_STD_WORD, varConnFlags, refConnFlags);
            IBuilderStringRef refConnPathSize = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_CONNECTIONPATHSIZE, ETHERNETIP_NAME_CONNECTIONPATHSIZE);
            IBuilderValueType varConnPathSize = _builder.CreateValueType(PREFIX_STD_DWORD);
            varConnPathSize.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("ConnectionPathSize", PREFIX_STD_WORD, varConnPathSize, refConnPathSize);
            IBuilderStringRef refConfig1Size = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_CONFIG1SIZE, ETHERNETIP_NAME_CONFIG1SIZE);
            IBuilderValueType varConfig1Size = _builder.CreateValueType(PREFIX_STD_DWORD);
            varConfig1Size.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("Config1Size", PREFIX_STD_WORD, varConfig1Size, refConfig1Size);
            IBuilderStringRef refConfig2Size = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_CONFIG2SIZE, ETHERNETIP_NAME_CONFIG2SIZE);
            IBuilderValueType varConfig2Size = _builder.CreateValueType(PREFIX_STD_DWORD);
            varConfig2Size.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("Config2Size", PREFIX_STD_WORD, varConfig2Size, refConfig2Size);
            IBuilderStringRef refInhibitTimeTarget = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_TRANSMISSIONINHIBITTARGET, ETHERNETIP_NAME_TRANSMISSIONINHIBITTARGET);
            IBuilderValueType varInhibitTimeTarget = _builder.CreateValueType(PREFIX_STD_DWORD);
            varInhibitTimeTarget.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("TransmissionInhibitTimeTarget", PREFIX_STD_DWORD, varInhibitTimeTarget, refInhibitTimeTarget).SetUnit(refMicroSecond);
            IBuilderStringRef refLargeOTConnectionParams = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_LARGE_OTCONNECTIONPARAMS, ETHERNETIP_NAME_LARGE_OTCONNECTIONPARAMS);
            IBuilderValueType varLargeOTConnectionParams = _builder.CreateValueType(PREFIX_STD_DWORD);
            varLargeOTConnectionParams.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("LargeOTConnectionParams", PREFIX_STD_DWORD, varLargeOTConnectionParams, refLargeOTConnectionParams);
            IBuilderStringRef refLargeTOConnectionParams = _builder.AddStringRef("en-en", ETHERNETIP_PREFX_PARAMETER_LARGE_TOCONNECTIONPARAMS, ETHERNETIP_NAME_LARGE_TOCONNECTIONPARAMS);
            IBuilderValueType varLargeTOConnectionParams = _builder.CreateValueType(PREFIX_STD_DWORD);
            varLargeTOConnectionParams.SetDefaultValue("0");
            structEthernetIPConnection.AddComponent("LargeTOConnectionParams", PREFIX_STD_DWORD, varLargeTOConnectionParams, refLargeTOConnectionParams);
        }

        /// <summary>
        /// Builds the three DeviceNet structs: connection timing and type, per-connection entries
        /// with enable, path size and size, and configuration assembly sizes. Each component
        /// defaults to a fixed literal.
        /// </summary>
        void CreateDeviceNetTypes()
        {
            IBuilderStructType structDeviceNetConnection = _builder.AddStructType("StructDeviceNetConnection");
            // The DeviceNet RPI uses the EtherNet/IP RPI display text, defaults to 75000 and,
            // unlike the EtherNet/IP RPI, has no unit attached.
            IBuilderStringRef refRPI = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTION_RPI, ETHERNETIP_NAME_RPI);
            IBuilderValueType varRPI = _builder.CreateValueType(PREFIX_STD_UDINT);
            varRPI.SetDefaultValue("75000");
            structDeviceNetConnection.AddComponent("RPI", PREFIX_STD_UDINT, varRPI, refRPI);
            IBuilderStringRef refInhibitTime = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTION_INHIBITTIME, DEVICENET_NAME_INHIBITTIME);
            IBuilderValueType varInhibitTime = _builder.CreateValueType(PREFIX_STD_UINT);
            varInhibitTime.SetDefaultValue("0");
            structDeviceNetConnection.AddComponent("ProductionInhibitTime", PREFIX_STD_UINT, varInhibitTime, refInhibitTime);
            IBuilderStringRef refAcknowledgeTimer = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTION_ACKTIMER, DEVICENET_NAME_ACKTIMER);
            IBuilderValueType varAcknowledgeTimer = _builder.CreateValueType(PREFIX_STD_UINT);
            varAcknowledgeTimer.SetDefaultValue("1");
            structDeviceNetConnection.AddComponent("AcknowledgeTimer", PREFIX_STD_UINT, varAcknowledgeTimer, refAcknowledgeTimer);
            IBuilderStringRef refConType = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTION_CONNECTIONTYPE, DEVICENET_NAME_CONNECTIONTYPE);
            IBuilderValueType varConType = _builder.CreateValueType(PREFIX_STD_BYTE);
            varConType.SetDefaultValue("32");
            structDeviceNetConnection.AddComponent("ConnectionType", PREFIX_STD_BYTE, varConType, refConType);
            IBuilderStringRef refTimeOut = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTION_TIMEOUTACTION, DEVICENET_NAME_TIMEOUTACTION);
            IBuilderValueType varTimeOut = _builder.CreateValueType(PREFIX_STD_USINT);
            varTimeOut.SetDefaultValue("0");
            structDeviceNetConnection.AddComponent("WatchdogTimeoutAction", PREFIX_STD_USINT, varTimeOut, refTimeOut);
            IBuilderStringRef refUseOutputBit = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTION_USE_OUTPUTBIT, DEVICENET_NAME_USEOUTPUTBIT);
            IBuilderValueType varUseOutputBit = _builder.CreateValueType(PREFIX_STD_BOOL);
            varUseOutputBit.SetDefaultValue("FALSE");
            structDeviceNetConnection.AddComponent("UseOutputBit", PREFIX_STD_BOOL, varUseOutputBit, refUseOutputBit);

            IBuilderStructType structDeviceNetConnectionEntry = _builder.AddStructType("StructDeviceNetConnectionEntry");
            IBuilderStringRef refEnable = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTIONENTRY_ENABLE, DEVICENET_NAME_ENABLE);
            IBuilderValueType varEnable = _builder.CreateValueType(PREFIX_STD_BOOL);
            varEnable.SetDefaultValue("FALSE");
            structDeviceNetConnectionEntry.AddComponent("Enable", PREFIX_STD_BOOL, varEnable, refEnable);
            IBuilderStringRef refPathSize = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTIONENTRY_PATHSIZE, DEVICENET_NAME_PATHSIZE);
            IBuilderValueType varPathSize = _builder.CreateValueType(PREFIX_STD_UINT);
            varPathSize.SetDefaultValue("0");
            structDeviceNetConnectionEntry.AddComponent("PathSize", PREFIX_STD_UINT, varPathSize, refPathSize);
            IBuilderStringRef refSize = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONNECTIONENTRY_SIZE, DEVICENET_NAME_SIZE);
            IBuilderValueType varSize = _builder.CreateValueType(PREFIX_STD_UINT);
            varSize.SetDefaultValue("0");
            structDeviceNetConnectionEntry.AddComponent("Size", PREFIX_STD_UINT, varSize, refSize);


            IBuilderStructType structDeviceNetConfigAssemblyInfo = _builder.AddStructType("StructDeviceNetConfigAssemblyInfo");
            IBuilderStringRef refConfigSize = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONFIGINFO_CONFIGSIZE, DEVICENET_NAME_CONFIGSIZE);
            IBuilderValueType varConfigSize = _builder.CreateValueType(PREFIX_STD_UINT);
            varConfigSize.SetDefaultValue("0");
            structDeviceNetConfigAssemblyInfo.AddComponent("ConfigSize", PREFIX_STD_UINT, varConfigSize, refConfigSize);
            IBuilderStringRef refConfigPathSize = _builder.AddStringRef("en-en", DEVICENET_PREFX_CONFIGINFO_PATHSIZE, DEVICENET_NAME_CONFIGPATHSIZE);
            IBuilderValueType varConfigPathSize = _builder.CreateValueType(PREFIX_STD_UINT);
            varConfigPathSize.SetDefaultValue("0");
            structDeviceNetConfigAssemblyInfo.AddComponent("ConfigPathSize", PREFIX_STD_UINT, varConfigPathSize, refConfigPathSize);
        }

        /// <summary>
        /// Registers an existing icon file by name only, without its directory. For example,
        /// "C:\eds\dev.ico" is referenced as "dev.ico" with the DeviceIcon file type.
        /// </summary>
        private IBuilderFileRef BuildDeviceIcon(IBuilder builder, String stFile)
        {
            IBuilderFileRef refFile = null;

            // A null or missing file gives null, so the caller can fall back to other sources.
            if (stFile != null && AuthFile.Exists(stFile))
            {
                string type = FILEID_DEVICEICON;
                string name = System.IO.Path.GetFileName(stFile);                
                refFile = builder.AddFileRef(string.Empty,"local",type, name);
            }

            return refFile;
        }
        #endregion

		#region IDeviceDescriptionConverter2 Members

        /// <summary>
        /// A new array is returned on each call, listing the DeviceNet and EtherNet/IP target types
        /// this converter handles.
        /// </summary>
        public uint[] ResponsibleDeviceTypes
        {
            get { return new uint[] { CIPConstants.DEVICENETTARGET_TYPE, CIPConstants.ETHERNETIPTARGET_TYPE }; }
        }

        /// <summary>
        /// Returns true only when the description's version string cannot be parsed as a Version
        /// and the installed plugin version is lower than this importer's version for that device
        /// type. A parsable version string, or any other device type, always gives false.
        /// </summary>
        public bool CheckUpdateImportFile(Version PluginVersionInstalled, IDeviceDescription devdesc)
        {
            Version version;
            bool bRetValue = false;
            // Example: an identification version "abc" on a DeviceNet target fails TryParse, so an
            // installed plugin version below DeviceNetImportVersion makes the method return true.
            if (!Version.TryParse(devdesc.DeviceIdentification.Version, out version))
            {
                if (devdesc.DeviceIdentification.Type == CIPConstants.DEVICENETTARGET_TYPE)
                {
                    if (PluginVersionInstalled < DeviceNetImportVersion)
                    {
                        bRetValue = true;
                    }
                }
                else if (devdesc.DeviceIdentification.Type == CIPConstants.ETHERNETIPTARGET_TYPE)
                {
                    if (PluginVersionInstalled < EthernetIPImportVersion)
                    {
                        bRetValue = true;
                    }
                }
            }
            return bRetValue;
        }
        #endregion

        #region IDeviceDescriptionConverter2 Members

        /// <summary>
        /// StartReImport and EndReImport do nothing here. ReImport below runs a full Import for
        /// each description on its own.
        /// </summary>
        public void StartReImport()
        {
        }

        public void EndReImport()
        {
        }

        /// <summary>
        /// Returns the version matching the description's identification type. Any type other than
        /// the two targets gives null.
        /// </summary>
        public Version GetImportPluginVersion(IDeviceDescription devdesc)
        {
            if (devdesc.DeviceIdentification.Type == CIPConstants.DEVICENETTARGET_TYPE)
            {
                return DeviceNetImportVersion;
            }
            else if (devdesc.DeviceIdentification.Type == CIPConstants.ETHERNETIPTARGET_TYPE)
            {
                return EthernetIPImportVersion;
            }
            return null;
        }

        /// <summary>
        /// devdesc is not consulted. A reimport is an ordinary Import of the new stream, with the
        /// same messages and builder handling.
        /// </summary>
        public bool ReImport(System.IO.Stream stream, string stStreamName, IDeviceDescription devdesc)
        {
            return Import(stream, stStreamName);
        }
        #endregion

        #region IDeviceDescriptionConverter3 Members

        /// <summary>
        /// The notification handler is not used. The call is handled exactly like the two-argument
        /// Import.
        /// </summary>
        public bool Import(Stream stream, string stStreamName, DeviceConverterNotificationHandler handler)
        {
            return Import(stream, stStreamName);
        }

        /// <summary>
        /// Deletes every temporary icon file recorded by any instance. A file that no longer exists
        /// is skipped, and a failed deletion is ignored. The list is cleared afterwards in any
        /// case, so a file whose deletion threw is no longer tracked.
        /// </summary>
        public void CleanUp()
        {
            if (_liTemporaryFiles.Count > 0)
            {
                foreach (string stf in _liTemporaryFiles)
                {
                    try
                    {
                        if (LongPathFile.Exists(stf))
                        {
                            LongPathFile.Delete(stf, false, false);
                        }
                    }
                    catch
                    {
                    }
                }
                _liTemporaryFiles.Clear();
            }
        }
        #endregion
    }
}
