/*
 * Collects the fixed values the converter shares: dialog language tags, integer device type codes,
 * integer item identifiers for DeviceNet and EtherNet/IP data, and string keys for struct fields,
 * sections, data ids, editor pages and parameter attributes. Every member is a compile-time
 * constant, so there is no shared state or call order, and the C# compiler copies each value into
 * the code that reads it. Integer identifiers are only unique within their own group, because
 * several groups reuse values such as 0x100.
 */
namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
	/// Summary description for CIPConstants.
	/// </summary>
	public static class CIPConstants
	{
        #region Dialog Languages
        /// <summary>
        /// Both tags follow a lowercase language-region pattern joined by a hyphen.
        /// </summary>
        public const string LANG_DE			= "de-de";
		public const string LANG_EN			= "en-en";
		#endregion

        #region DeviceNet Types
        /// <summary>
        /// The three DeviceNet type codes run consecutively from 47 to 49, well apart from the
        /// EtherNet/IP codes that start at 100.
        /// </summary>
        public const int DEVICENETCANBUS_TYPE = 47;
		public const int DEVICENETSCANNER_TYPE = 48;
		public const int DEVICENETTARGET_TYPE = 49;
        /// <summary>
        /// DeviceNet item ids start at 0x100, which is also the value of
        /// ETHERNETIPSCANNER_IPADDRESS and ETHERNETIP_IPADDRESS, so an id only has a meaning
        /// together with the group it belongs to.
        /// </summary>
        public const int DEVICENET_NODEADDRESS = 0x100;
        public const int DEVICENET_UCMM_SUPPORT = 0x105;
        public const int DEVICENET_UCMM_GROUP = 0x106;
        public const int DEVICENET_FRAG_TIMEOUT = 0x107;
        public const int DEVICENET_CONFIGDATA = 0x2000;
        #endregion

        #region EthernetIP Types
        /// <summary>
        /// Scanner, target and module codes are consecutive, from 100 to 102.
        /// </summary>
        public const int ETHERNETIPSCANNER_TYPE = 100;
		public const int ETHERNETIPTARGET_TYPE = 101;
		public const int ETHERNETIPMODUL_TYPE = 102;
        #endregion

        #region File Identification
        public const string PREFIX_COMMON = "Common";
        public const string INTERFACE_EDS = "EDS";
		public const string FILEID_NATIVEDESCRIPTION = "NativeDescription";
		/// <summary>
		/// Spells out PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + FILEID_NATIVEDESCRIPTION as
		/// a literal, so changing one of those parts does not update this key unless it is edited
		/// as well.
		/// </summary>
		public const string FILEKEY_COMMON_EDS = "Common.File.EDS.NativeDescription";
        #endregion

        #region EthernetIPScanner Interface

        /// <summary>
        /// The scanner's network settings take the consecutive ids 0x100 to 0x102, and its
        /// configuration sits apart at 0x110.
        /// </summary>
        public const int ETHERNETIPSCANNER_IPADDRESS = 0x100;
		public const int ETHERNETIPSCANNER_SUBNETMASK = 0x101;
		public const int ETHERNETIPSCANNER_GATEWAYADDRESS = 0x102;
        public const int ETHERNETIPSCANNER_CONFIGURATION = 0x110;

		#endregion
		#region EthernetIP Interface
		public const int ETHERNETIP_DUMMY = 0x1;

		/// <summary>
		/// The diagnostic string and its acknowledgement are adjacent ids, 0x50 and 0x51.
		/// </summary>
		public const int ETHERNETIP_DIAGSTRING = 0x50;
		public const int ETHERNETIP_DIAGACK = 0x51;

		public const int ETHERNETIP_IPADDRESS = 0x100;
		public const int ETHERNETIP_MACADDRESS = 0x101;

		/// <summary>
		/// The identity values take the consecutive ids 0x200 to 0x206, with keying and vendor name
		/// at the end.
		/// </summary>
		public const int ETHERNETIP_VENDCODE = 0x200;
		public const int ETHERNETIP_PRODTYPE = 0x201;
		public const int ETHERNETIP_PRODCODE = 0x202;
		public const int ETHERNETIP_MAJREV = 0x203;
		public const int ETHERNETIP_MINREV = 0x204;
		public const int ETHERNETIP_KEYING = 0x205;
		public const int ETHERNETIP_VENDORNAME = 0x206;

		public const int ETHERNETIP_BOOTP = 0x220;
		public const int ETHERNETIP_STOREIP = 0x221;
		public const int ETHERNETIP_FILLBYTES = 0x222;

		/// <summary>
		/// Connection ids use the 0x1xxxxxxx range: this base value holds the count, and the first
		/// connection takes the next value, 0x10000001.
		/// </summary>
		public const int ETHERNETIP_NUMBEROFCONNECTIONS = 0x10000000;

		/// <summary>
		/// Each connection block starts 0x1000 above the one before it: 0x10000001 + 0x1000 =
		/// 0x10001001 for config data and + 0x2000 = 0x10002001 for the path. Ids numbered upward
		/// from these starts therefore have room for 4096 entries before one block reaches the
		/// next.
		/// </summary>
		public const int ETHERNETIP_FIRSTCONNECTION =					0x10000001;
		public const int ETHERNETIP_FIRSTCONNECTIONCONFIGDATA =			0x10001001;
		public const int ETHERNETIP_FIRSTCONNECTIONPATH =				0x10002001;
		/// <summary>
		/// The input and output channel starts are 0x10000 apart and lie above all three
		/// 0x1000-spaced connection blocks.
		/// </summary>
		public const int ETHERNETIP_FIRSTINPUTCHANNEL =					0x10010000;
		public const int ETHERNETIP_FIRSTOUTPUTCHANNEL =				0x10020000;

		/// <summary>
		/// Parameters repeat the connection layout in the 0x2xxxxxxx range, with the count at the
		/// base and the path and value blocks 0x1000 and 0x2000 above the first parameter.
		/// </summary>
		public const int ETHERNETIP_NUMBEROFPARAMETERS = 0x20000000;

		public const int ETHERNETIP_FIRSTPARAMETER =					0x20000001;
		public const int ETHERNETIP_FIRSTPARAMETERPATH =				0x20001001;
		public const int ETHERNETIP_FIRSTPARAMETERVALUE =				0x20002001;

        #endregion

        #region Config Parameter

         //ConfigData Types
		public const string DEVICENET_RANGETYPE_ADDRESS = "RangeAddress";
		/// <summary>
		/// Names the keying bitfield, and the keys below name its individual check flags and the
		/// compatibility bit.
		/// </summary>
		public const string KEYINGBITFIELD = "Keying";

		//Device/Vendor Code
		public const string KEYING_DEVICETYPE = "CheckDeviceType";
		public const string KEYING_VENDORCODE = "CheckVendorCode";
		public const string KEYING_PRODUCTCODE = "CheckProductCode";
		public const string KEYING_MAJORREV = "CheckMajorRevision";
		public const string KEYING_MINORREV = "CheckMinorRevision";
		public const string KEYING_COMPBIT = "CompatibilityBit";

        //CIP Parameter Data
        public const string STRUCTCIPPARAMETER = "StructCIPParameter";
        /// <summary>
        /// "Size" and "PathSize" are also the values of DEVICENET_CONNECTIONENTRY_SIZE and
        /// DEVICENET_CONNECTIONENTRY_PATHSIZE, so the field name alone does not tell these apart.
        /// Only the accompanying struct name does.
        /// </summary>
        public const string CIP_PARAMETER_SIZE = "Size";
        public const string CIP_PARAMETER_PATHSIZE = "PathSize";
        public const string CIP_PARAMETER_ABORTIFERROR = "AbortIfError";
        public const string CIP_PARAMETER_JUMPTOLINE = "JumpToLine";
        public const string CIP_PARAMETER_LINE = "Line";

        //EthernetIP Connection Data
        public const string STRUCTETHERNETIPCONNECTION = "StructEthernetIPConnection";
		public const string ETHERNETIP_CONNECTION_CONNECTIONNUMBER = "ConnectionNumber";
		/// <summary>
		/// Has the same value as DEVICENET_CONNECTION_RPI, so the connection struct name is what
		/// separates the two.
		/// </summary>
		public const string ETHERNETIP_CONNECTION_RPI = "RPI";
		public const string ETHERNETIP_CONNECTION_TIMEOUTMULTIPLIER = "TimeoutMultiplier";
		public const string ETHERNETIP_CONNECTION_APPLICATIONTYPE = "ApplicationType";
        public const string ETHERNETIP_CONNECTION_OTCONNECTIONPARAMS = "OTConnectionParams";
		public const string ETHERNETIP_CONNECTION_TOCONNECTIONPARAMS = "TOConnectionParams";
        /// <summary>
        /// The large O-&gt;T and T-&gt;O parameter keys are separate entries next to the normal
        /// ones, not replacements for them.
        /// </summary>
        public const string ETHERNETIP_CONNECTION_LARGE_OTCONNECTIONPARAMS = "LargeOTConnectionParams";
        public const string ETHERNETIP_CONNECTION_LARGE_TOCONNECTIONPARAMS = "LargeTOConnectionParams";
        public const string ETHERNETIP_CONNECTION_TRANSPORTTYPE = "TransportType";
        public const string ETHERNETIP_CONNECTION_TRANSMISSIONINHIBITSCANNER = "TransmissionInhibitTimeScanner";
		public const string ETHERNETIP_CONNECTION_DUMMY = "Dummy";
		public const string ETHERNETIP_CONNECTION_TRANSMISSIONINHIBITTARGET = "TransmissionInhibitTimeTarget";
		public const string ETHERNETIP_CONNECTION_FLAGS = "ConnectionFlags";
		public const string ETHERNETIP_CONNECTION_CONNECTIONPATHSIZE = "ConnectionPathSize";
		public const string ETHERNETIP_CONNECTION_CONFIG1SIZE = "Config1Size";
		public const string ETHERNETIP_CONNECTION_CONFIG2SIZE = "Config2Size";
		public const string STRUCTDEVICENETCONNECTION = "StructDeviceNetConnection";
		public const string DEVICENET_CONNECTION_RPI = "RPI";
		public const string DEVICENET_CONNECTION_PROD_INHIBITTIME = "ProductionInhibitTime";
        public const string DEVICENET_CONNECTION_ACK_TIMER = "AcknowledgeTimer";
		public const string DEVICENET_CONNECTION_CONNECTIONTYPE = "ConnectionType";
		public const string DEVICENET_CONNECTION_WATCHDOG_TIMEOUTACTION = "WatchdogTimeoutAction";
		public const string DEVICENET_CONNECTION_USE_OUTPUTBIT = "UseOutputBit";
		public const string STRUCTDEVICENETCONNECTIONENTRY = "StructDeviceNetConnectionEntry";
		public const string DEVICENET_CONNECTIONENTRY_ENABLE = "Enable";
		public const string DEVICENET_CONNECTIONENTRY_PATHSIZE = "PathSize";
		public const string DEVICENET_CONNECTIONENTRY_SIZE = "Size";
		public const string STRUCTDEVICENETCONFIGINFO = "StructDeviceNetConfigAssemblyInfo";
		public const string DEVICENET_CONFIGINFO_PATHSIZE = "ConfigPathSize";
		public const string DEVICENET_CONFIGINFO_SIZE = "ConfigSize";

        #endregion

        #region DeviceDescription Sections
        /// <summary>
        /// Each section id is paired with the display description that follows it.
        /// </summary>
        public const string ETHERNETIP_PARAMETER_SECTION = "ParameterSection";
		public const string ETHERNETIP_PARAMETER_SECTION_DESCRIPTION = "Device parameters";
		public const string ETHERNETIP_CONNECTION_SECTION = "Connections";
		public const string ETHERNETIP_CONNECTION_SECTION_DESCRIPTION = "Device connections";
        #endregion

        #region DataIDs
        /// <summary>
        /// These data ids name the path entries for parameters and connections.
        /// </summary>
        public const string CIP_PARAMETER_PATH = "ParameterPath";
        public const string ETHERNETIP_CONNECTION_PATH = "ConnectionPath";
        #endregion

        #region EditorPage IDs
        public const string CIP_TARGET_EDITOR_PAGE    = "TargetEditorPage";
        public const string CIP_SCANNER_EDITOR_PAGE = "ScannerEditorPage";
        /// <summary>
        /// "ParameterEditorPage" is a different string from CIP_GENERIC_EDITOR_PAGE,
        /// "ParameterEditor", so the two page ids do not match.
        /// </summary>
        public const string CIP_PARAMETER_EDITOR_PAGE = "ParameterEditorPage";
        public const string CIP_CONNECTION_EDITOR_PAGE = "ConnectionEditorPage";
        public const string CIP_ASSEMBLY_EDITOR_PAGE = "AssemblyEditorPage";
        public const string CIP_STATUS_PAGE = "StatusPage";
        public const string CIP_DEVICEINFORMATION_PAGE = "DeviceInformation";
        public const string CIP_IOMAPPINGEDITOR_PAGE = "IOMappingEditor";
        #endregion

        //GenericEditor definition elements
        public const string CIP_GENERIC_EDITOR_PAGE = "ParameterEditor";

        /// <summary>
        /// The two entry names differ only by the "Base" infix.
        /// </summary>
        public const string CIP_PARAMN_ENTRY = "CIPParamN";
        public const string CIP_BASEPARAMN_ENTRY = "CIPBaseParamN";

        public const string CIP_PARAMN_NAME = "Name";
        public const string CIP_PARAMN_HELPSTRING = "HelpString";
        public const string CIP_PARAMN_READONLY = "ReadOnly";
        public const string CIP_PARAMN_BITSIZE = "BitSize";
        public const string CIP_PARAMN_DATASIZE = "DataSize";
        public const string CIP_PARAMN_DATATYPE = "DataType";
        public const string CIP_PARAMN_MINVALUE = "MinValue";
        public const string CIP_PARAMN_MAXVALUE = "MaxValue";
        public const string CIP_PARAMN_DEFAULTVALUE = "DefaultValue";
        /// <summary>
        /// Scaling and linking each take the same four attributes (multiplier, divisor, base and
        /// offset), and both sets use the same suffixes.
        /// </summary>
        public const string CIP_PARAMN_SCALING_MULTIPLIER = "ScalingMultiplier";
        public const string CIP_PARAMN_SCALING_DIVISOR = "ScalingDivisor";
        public const string CIP_PARAMN_SCALING_BASE = "ScalingBase";
        public const string CIP_PARAMN_SCALING_OFFSET = "ScalingOffset";
        public const string CIP_PARAMN_LINKING_MULTIPLIER = "LinkingMultiplier";
        public const string CIP_PARAMN_LINKING_DIVISOR = "LinkingDivisor";
        public const string CIP_PARAMN_LINKING_BASE = "LinkingBase";
        public const string CIP_PARAMN_LINKING_OFFSET = "LinkingOffset";
        /// <summary>
        /// These boolean-style keys say whether the scaling and linking attributes apply.
        /// </summary>
        public const string CIP_PARAMN_SUPPORTS_SCALING = "SupportsScaling";
        public const string CIP_PARAMN_SUPPORTS_SCALINGLINKS = "SupportsScalingLinks";

    }
}
