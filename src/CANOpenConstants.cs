/*
 * Holds the shared names and numbers the EDS converter works with: integer IDs, string keys for
 * bitfields, structs, enums and their members, SDO and PDO parameter names, interface and file
 * identifiers, required-library descriptors and function-block names. Every member is a static
 * readonly field rather than a const, so callers read the value from this class at run time
 * instead of compiling a copy into their own code. A few strings are built from others in their
 * initializers, which makes declaration order matter. The class has no methods, and no field is
 * written after type initialization.
 */
namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
	public static class CANOpenConstants
	{
		/// <summary>
		/// The four int IDs are 17, 18, 19 and 21; no field in this group has the value 20.
		/// </summary>
		public static readonly int LOCAL_DEVICE = 17;
		public static readonly int REMOTE_DEVICE = 18;
		public static readonly int CAN_MODULE = 19;

		public static readonly int REMOTE_DEVICE_SAFETY = 21;

		/// <summary>
		/// Keys for the two range kinds, node ID and granularity.
		/// </summary>
		public static readonly string CAN_RANGETYPE_NODEID = "RangeNodeID";
		public static readonly string CAN_RANGETYPE_GRANULARITY = "RangeGranularity";
		
		/// <summary>
		/// Name of the options bitfield; the FLAG_ strings below it, up to FLAG_ResetNode, are its
		/// flag names.
		/// </summary>
		public static readonly string CAN_BITFIELD_FLAGS_Options = "FLAGS_Options";
		public static readonly string CAN_GENERALOPTIONS_FLAG_DCF_WRITE = "FLAG_DCF_Write";
		public static readonly string CAN_GENERALOPTIONS_FLAG_CREATEALLSDOS = "FLAG_CreateAllSDOs";
		public static readonly string CAN_GENERALOPTIONS_FLAG_OPTIONAL = "FLAG_Optional";
		public static readonly string CAN_GENERALOPTIONS_FLAG_NOTINITIALIZE = "FLAG_NotInitialize";

		public static readonly string CAN_GENERALOPTIONS_FLAG_RESETNODE = "FLAG_ResetNode";

		/// <summary>
		/// Name of the supported-functions bitfield, followed by its flag names up to
		/// MultipleSDOChannelsSupported. The nine baud-rate keys hold the rate as text, for example
		/// "Baudrate_125". A numeric rate must therefore be formatted into exactly that string
		/// before it matches.
		/// </summary>
		public static readonly string CAN_BITFIELD_SUPPORTED_FUNCTIONS = "FLAGS_SupportedFunctions";
		public static readonly string CAN_SUPPORTED_NODEGUARDING_SUPPORTED = "Nodeguarding_Supported";
		public static readonly string CAN_SUPPORTED_HEARTBEATCONSUMING_SUPPORTED = "HeartbeatConsuming_Supported";
		public static readonly string CAN_SUPPORTED_HEARTBEATPRODUCING_SUPPORTED = "HeartbeatProducing_Supported";
		public static readonly string CAN_SUPPORTED_TIMESTAMP_SUPPORTED = "TimeStamp_Supported";
		public static readonly string CAN_SUPPORTED_TIME29BITCOBID = "Time29BitCOBID";
		public static readonly string CAN_SUPPORTED_TIMEHIGHRESOLUTION = "TimeHighResolution";
		public static readonly string CAN_SUPPORTED_SYNC_SUPPORTED = "Sync_Supported";
		public static readonly string CAN_SUPPORTED_SYNC29BITCOBID = "Sync29BitCOBID";
		public static readonly string CAN_SUPPORTED_SYNCWINDOWLENGTHAVAILABLE = "SyncWindowLengthAvailable";
		public static readonly string CAN_SUPPORTED_EMCY_SUPPORTED = "EMCY_Supported";
		public static readonly string CAN_SUPPORTED_EMCY29BITCOBID = "EMCY29BitCOBID";
		public static readonly string CAN_SUPPORTED_INHIBITTIME_AVAILABLE = "InhibitTimeAvailable";
		public static readonly string CAN_SUPPORTED_BAUDRATE_10 = "Baudrate_10";
		public static readonly string CAN_SUPPORTED_BAUDRATE_20 = "Baudrate_20";
		public static readonly string CAN_SUPPORTED_BAUDRATE_50 = "Baudrate_50";
		public static readonly string CAN_SUPPORTED_BAUDRATE_100 = "Baudrate_100";
		public static readonly string CAN_SUPPORTED_BAUDRATE_125 = "Baudrate_125";
		public static readonly string CAN_SUPPORTED_BAUDRATE_250 = "Baudrate_250";
		public static readonly string CAN_SUPPORTED_BAUDRATE_500 = "Baudrate_500";
		public static readonly string CAN_SUPPORTED_BAUDRATE_800 = "Baudrate_800";
		public static readonly string CAN_SUPPORTED_BAUDRATE_1000 = "Baudrate_1000";
		public static readonly string CAN_SUPPORTED_SIMPLEBOOTUPMASTER = "SimpleBootupMaster";

		public static readonly string CAN_SUPPORTED_SIMPLEBOOTUPSLAVE = "SimpleBootupSlave";

		public static readonly string CAN_SUPPORTED_RXPDOS = "RXPDOs";

		public static readonly string CAN_SUPPORTED_TXPDOS = "TXPDOs";
		
		public static readonly string CAN_SUPPORTED_RXPDOMAPPING = "RXPDOMapping";
		public static readonly string CAN_SUPPORTED_TXPDOMAPPING = "TXPDOMapping";
		public static readonly string CAN_SUPPORTED_DYNAMICCHANNELSSUPPORTED = "DynamicChannelsSupported";
		public static readonly string CAN_SUPPORTED_GROUPMESSAGINGSUPPORTED = "GroupMessagingSupported";
		public static readonly string CAN_SUPPORTED_MULTIPLESDOCHANNELS = "MultipleSDOChannelsSupported";
		
		/// <summary>
		/// Node-guarding struct name, followed by its two member names.
		/// </summary>
		public static readonly string CAN_STRUCT_NODEGUARDING = "Struct_NodeGuardingParameters";	
		public static readonly string CAN_NODEGUARDING_GUARDTIME = "GuardTime";
		public static readonly string CAN_NODEGUARDING_LIFETIMEFACTOR = "LifeTimeFactor";

		/// <summary>
		/// EMCY struct name, followed by its three member names: enable, generic COB-ID and COB-ID.
		/// </summary>
		public static readonly string CAN_STRUCT_EMERGENCY = "Struct_EMCYParameters";
		public static readonly string CAN_EMERGENCY_ENABLE = "EMCYEnable";
		public static readonly string CAN_EMERGENCY_GENERICEMCYCOBID = "GenericEMCYCOBID";
		public static readonly string CAN_EMERGENCY_EMCYCOBID = "EMCYCOBID";

		/// <summary>
		/// Unlike the groups above, the heartbeat member names come first and the struct name
		/// follows them.
		/// </summary>
		public static readonly string CAN_HEARTBEAT_CONSUMING_NODE_ID = "HeartbeatConsumingNodeID";
		public static readonly string CAN_HEARTBEAT_CONSUMING_HEARTBEATTIME = "HeartbeatTime";
		public static readonly string CAN_STRUCT_HEARTBEAT = "Struct_HeartbeatConsumingParameters";
		public static readonly string CAN_STRUCT_HEARTBEAT_NODEID_DESC = "HeartBeatNodeIDDescription";

		/// <summary>
		/// This field is a uint, while the device IDs above are ints. When C# compares a uint with
		/// an int, it widens both to long, so a comparison with CAN_MODULE, which is also 19, still
		/// compiles and evaluates as equal.
		/// </summary>
		public static readonly uint CAN_DEVICE_EXPLICITDEACTIVATEPDO = 19;

		public static readonly string CAN_PARAMETER_EXPLICITDEACTIVATEPDO = "ExplicitDeactivatePDOs";

		/// <summary>
		/// Timestamp struct name, followed by its consuming-enable, producing-enable and producing
		/// COB-ID member names.
		/// </summary>
		public static readonly string CAN_STRUCT_TIMESTAMP = "Struct_TimeStampParameters";
		public static readonly string CAN_PARAMETER_TIMESTAMP_TIME_CONSUMING_ENABLE = "TimeConsumingEnable";
		public static readonly string CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_ENABLE = "TimeProducingEnable";
		public static readonly string CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_COBID = "TimeProducingCOBID";
		/// <summary>
		/// SRDO direction enum name and its three value names.
		/// </summary>
		public static readonly string CAN_ENUM_SRDO_DIRECTION = "Enum_SRDO_Direction";
		public static readonly string CAN_ENUM_SRDO_DIRECTION_DISABLED = "DISABLED";
		public static readonly string CAN_ENUM_SRDO_DIRECTION_TXSRDO = "TX_SRDO";
		public static readonly string CAN_ENUM_SRDO_DIRECTION_RXSRDO = "RX_SRDO";

		/// <summary>
		/// SRDO communication struct name and its nine member names, from COBID1 through Length.
		/// </summary>
		public static readonly string CAN_STRUCT_SRDOPARAM = "Struct_SRDOCommunicationParameter";
		public static readonly string CAN_STRUCT_SRDOPARAM_COBID1 = "COBID1";
		public static readonly string CAN_STRUCT_SRDOPARAM_COBID2 = "COBID2";
		public static readonly string CAN_STRUCT_SRDOPARAM_REFRESHTIME = "RefreshTime";
		public static readonly string CAN_STRUCT_SRDOPARAM_SCT = "SCT";
		public static readonly string CAN_STRUCT_SRDOPARAM_SRVT = "SRVT";
		public static readonly string CAN_STRUCT_SRDOPARAM_DIRECTION = "Direction";
		public static readonly string CAN_STRUCT_SRDOPARAM_CRC = "CRC";
		public static readonly string CAN_STRUCT_SRDOPARAM_CRCSubIndex = "CRCSubIndex";
		public static readonly string CAN_STRUCT_SRDOPARAM_Length = "Length";

		/// <summary>
		/// SRDO info struct with two members: the ignore-CRC-mismatch flag and the COBID1 formula.
		/// </summary>
		public static readonly string CAN_STRUCT_SRDOINFOPARAM = "Struct_SRDOInfo";
		public static readonly string CAN_STRUCT_SRDOINFOPARAM_IGNOREMISMATCH = "IgnoreCRCMismatch";
		public static readonly string CAN_STRUCT_SRDOINFOPARAM_COBID1FORMULA = "COBID1Formula";

		/// <summary>
		/// The sync member names come before the Struct_SyncParameters name two lines below.
		/// </summary>
		public static readonly string CAN_SYNC_SYNCCOBID = "SyncCOBID";
		public static readonly string CAN_SYNC_COMMCYCLEPERIOD = "CommCyclePeriod";

		public static readonly string CAN_STRUCT_SYNC = "Struct_SyncParameters";
		/// <summary>
		/// Struct names for PDO communication parameters, PDO parameters, PDO mapping entries and
		/// SDO parameters.
		/// </summary>
		public static readonly string CAN_STRUCT_PDO_COMMUNICATION_PARAMETER = "Struct_PDOCommunicationParameter";
		public static readonly string CAN_STRUCT_PDO_PARAMETER = "Struct_PDOParameters";
		public static readonly string CAN_STRUCT_PDO_MAPPING = "Struct_PDOMappingEntry";
		public static readonly string CAN_STRUCT_SDO = "Struct_SDOParameters";
		/// <summary>
		/// Eight struct names, one signed and one unsigned for each of the widths 24, 40, 48 and
		/// 56.
		/// </summary>
		public static readonly string CAN_STRUCT_SIGNED24 = "Struct_Signed24";
		public static readonly string CAN_STRUCT_UNSIGNED24 = "Struct_Unsigned24";
		public static readonly string CAN_STRUCT_SIGNED40 = "Struct_Signed40";
		public static readonly string CAN_STRUCT_UNSIGNED40 = "Struct_Unsigned40";
		public static readonly string CAN_STRUCT_SIGNED48 = "Struct_Signed48";
		public static readonly string CAN_STRUCT_UNSIGNED48 = "Struct_Unsigned48";
		public static readonly string CAN_STRUCT_SIGNED56 = "Struct_Signed56";
		public static readonly string CAN_STRUCT_UNSIGNED56 = "Struct_Unsigned56";

		/// <summary>
		/// "Index" also appears as the PDO index and the PDO mapping index. A single string-keyed
		/// lookup cannot tell these three fields apart, so the surrounding struct has to separate
		/// them.
		/// </summary>
		public static readonly string CAN_PARAMETER_SDO_INDEX = "Index";
		public static readonly string CAN_PARAMETER_SDO_SUBINDEX = "Subindex";
		public static readonly string CAN_PARAMETER_SDO_VALUE = "Value";
		public static readonly string CAN_PARAMETER_SDO_SIZE = "Size";
		public static readonly string CAN_PARAMETER_SDO_ABORTIFERROR = "AbortIfError";
		public static readonly string CAN_PARAMETER_SDO_JUMPTOLINE = "JumpToLine";
		public static readonly string CAN_PARAMETER_SDO_LINE = "Line";
		/// <summary>
		/// Unlike every other key here, this one contains a space.
		/// </summary>
		public static readonly string CAN_PARAMETER_SDOTIMEOUT = "SDO Timeout";

		/// <summary>
		/// PDO parameter names. Index and Subindex repeat the SDO strings character for character.
		/// </summary>
		public static readonly string CAN_PARAMETER_PDO_INDEX = "Index";
		public static readonly string CAN_PARAMETER_PDO_SUBINDEX = "Subindex";
		public static readonly string CAN_PARAMETER_PDO_STARTBIT = "Startbit";
		public static readonly string CAN_PARAMETER_PDO_ENDBIT = "Endbit";
		public static readonly string CAN_PARAMETER_PDO_COBID = "COBID";
		public static readonly string CAN_PARAMETER_PDO_TRANSMISSIONTYPE = "TransmissionType";
		public static readonly string CAN_PARAMETER_PDO_INHIBITTIME = "InhibitTime";	
		public static readonly string CAN_PARAMETER_PDO_EVENTTIME = "EventTimer";

		/// <summary>
		/// PDO parameter bitfield name and its three availability flags.
		/// </summary>
		public static readonly string CAN_BITFIELD_PDO_PARAMETER = "FLAGS_PDOParameters";
		public static readonly string CAN_PARAMETER_PDO_PARAMETERAVAILABLE = "PDOParameterAvailable";
		public static readonly string CAN_PARAMETER_PDO_INHIBITTIMEAVAILABLE = "PDOInhibitTimeAvailable";
		public static readonly string CAN_PARAMETER_PDO_EVENTTIMEAVAILABLE = "PDOEventTimerAvailable";

		public static readonly string CAN_PARAMETER_PDO_MAPPING_INDEX = "Index";
		/// <summary>
		/// "SubIndex" has a capital I, while the SDO and PDO subindex keys use "Subindex". An
		/// ordinal or other case-sensitive comparison treats them as different keys.
		/// </summary>
		public static readonly string CAN_PARAMETER_PDO_MAPPING_SUBINDEX = "SubIndex";
		public static readonly string CAN_PARAMETER_PDO_MAPPING_OBJECTLENGTH = "ObjectLength";

		public static readonly string PREFIX_COMMON = "Common";
		public static readonly string INTERFACE_CANOPEN = "CANopen";
		public static readonly string INTERFACE_CANOPENSIL2 = "CANopenSIL2";
		public static readonly string INTERFACE_CANOPENSAFETY = "CANopenSafetyRemoteDevice";
		public static readonly string INTERFACE_CANOPENSAFETY_NAME = "CANopen Safety";
		/// <summary>
		/// These are composed during type initialization. Static field initializers run in textual
		/// order, so PREFIX_COMMON and the interface names must stay declared above this point. For
		/// example, INTERFACE_COMMON_CANOPEN becomes "Common.CANopen". If PREFIX_COMMON moved
		/// below, it would still be null here, and the concatenation would yield ".CANopen".
		/// </summary>
		public static readonly string INTERFACE_COMMON_CANOPEN = PREFIX_COMMON + "." + INTERFACE_CANOPEN;
		public static readonly string INTERFACE_COMMON_CANOPENSIL2 = PREFIX_COMMON + "." + INTERFACE_CANOPENSIL2;
		public static readonly string INTERFACE_COMMON_CANOPENSAFETY = PREFIX_COMMON + "." + INTERFACE_CANOPENSAFETY;

		public static readonly string INTERFACE_EDS = "EDS";

		public static readonly string FILEID_NATIVEDESCRIPTION = "NativeDescription";
		/// <summary>
		/// Evaluates to "Common.File.EDS.NativeDescription". It has the same ordering requirement
		/// on PREFIX_COMMON, INTERFACE_EDS and FILEID_NATIVEDESCRIPTION.
		/// </summary>
		public static readonly string FILEKEY_COMMON_EDS = PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + FILEID_NATIVEDESCRIPTION;

		/// <summary>
		/// Each required library is described by a set of name, version and vendor. The two stack
		/// sets below also carry an identifier, and both give "*" as their version.
		/// </summary>
		public static readonly string REQUIREDLIB_CANCONFIG = "CanConfig";
		public static readonly string REQUIREDLIB_CANCONFIG_VERSION = "3.0.0.1";
		public static readonly string REQUIREDLIB_CANCONFIG_VENDOR = "PELTELOR - Smart Software Solutions GmbH";

		public static readonly string REQUIREDLIB_CANOPENSTACKUNSAFE = "PELTELOR CANopenStackUnsafe";
		public static readonly string REQUIREDLIB_CANOPENSTACKUNSAFE_IDENTIFIER = "3SCANopenStackUnsafe";
		public static readonly string REQUIREDLIB_CANOPENSTACKUNSAFE_VERSION = "*";
		public static readonly string REQUIREDLIB_CANOPENSTACKUNSAFE_VENDOR = "PELTELOR - Smart Software Solutions GmbH";

		public static readonly string REQUIREDLIB_CANOPENSAFETY = "PELTELOR CANopenSafety";
		public static readonly string REQUIREDLIB_CANOPENSAFETY_IDENTIFIER = "3SCANopenSafety";
		public static readonly string REQUIREDLIB_CANOPENSAFETY_VERSION = "*";
		public static readonly string REQUIREDLIB_CANOPENSAFETY_VENDOR = "PELTELOR - Smart Software Solutions GmbH";

		/// <summary>
		/// There are three function-block families: plain, unsafe and safe. Each has a name, a base
		/// name and an initialize method name, and only the plain family has a _Diag name.
		/// </summary>
		public static readonly string REMOTEDEVICE_FB_NAME = "CANRemoteDevice";
		public static readonly string REMOTEDEVICE_FB_NAME_Diag = "CANRemoteDevice_Diag";
		/// <summary>
		/// The plain and unsafe base names are the same text. The safe base name at S_$(DeviceName)
		/// puts "S_" in front of that same text, so names built from the two templates differ only
		/// by that prefix.
		/// </summary>
		public static readonly string REMOTEDEVICE_FB_BASENAME = "$(DeviceName)";
		public static readonly string REMOTEDEVICE_FB_INITIALIZE_METHOD = "Initialize";

		public static readonly string UNSAFEREMOTEDEVICE_FB_NAME = "CANRemoteDeviceUnsafe";
		public static readonly string UNSAFEREMOTEDEVICE_FB_BASENAME = "$(DeviceName)";
		public static readonly string UNSAFEREMOTEDEVICE_FB_INITIALIZE_METHOD = "Initialize";

		public static readonly string SAFEREMOTEDEVICE_FB_NAME = "CANRemoteDeviceSafe";
		public static readonly string SAFEREMOTEDEVICE_FB_BASENAME = "S_$(DeviceName)";
		public static readonly string SAFEREMOTEDEVICE_FB_INITIALIZE_METHOD = "Initialize";

		/// <summary>
		/// All three flags are true.
		/// </summary>
		public static readonly bool Download = true;
		public static readonly bool Functional = true;
		public static readonly bool Explicit = true;

		/// <summary>
		/// File IDs for the device icon and the device image, alongside FILEID_NATIVEDESCRIPTION
		/// above.
		/// </summary>
		public static readonly string FILEID_DEVICEICON = "DeviceIcon";
		public static readonly string FILEID_DEVICEIMAGE = "DeviceImage";

		/// <summary>
		/// Seven sequential member names from Item1 to Item7; there is no Item0 or Item8.
		/// </summary>
		public static readonly string CAN_STRUCT_BYTE1 = "Item1";
		public static readonly string CAN_STRUCT_BYTE2 = "Item2";
		public static readonly string CAN_STRUCT_BYTE3 = "Item3";
		public static readonly string CAN_STRUCT_BYTE4 = "Item4";
		public static readonly string CAN_STRUCT_BYTE5 = "Item5";
		public static readonly string CAN_STRUCT_BYTE6 = "Item6";
		public static readonly string CAN_STRUCT_BYTE7 = "Item7";

		/// <summary>
		/// Supported RX PDOs and TX PDOs have the int parameter IDs 35 and 36, with no string name
		/// paired to them here.
		/// </summary>
		public static readonly int CAN_PARAMID_SUPPORTED_RPDOS = 35;

		public static readonly int CAN_PARAMID_SUPPORTED_TPDOS = 36;

		/// <summary>
		/// Safety parameter IDs use their own small values: 0, 1, 2 and 6. The SRDO count, instance
		/// pointer and write-complete entries each have a string name declared next to their ID,
		/// while the supported-SRDO ID has none.
		/// </summary>
		public static readonly int CAN_SAFETY_PARAMID_SRDOCOUNT = 1;
		public static readonly string CAN_SAFETY_SRDOCOUNT = "SRDOParamCount";

		public static readonly int CAN_SAFETY_PARAMID_SUPPORTED_SRDOS = 2;
		
		public static readonly int CAN_SAFETY_PARAMID_INSTANCEPOINTER = 6;
		public static readonly string CAN_SAFETY_INSTANCEPOINTER = "InstancePointer";

		/// <summary>
		/// This ID is zero. Code that treats 0 as "no parameter" would therefore skip this entry.
		/// </summary>
		public static readonly int CAN_SAFETY_PARAMID_WRITE_COMPLETE_SRDOCONFIG = 0;
		public static readonly string CAN_SAFETY_WRITE_COMPLETE_SRDOCONFIG = "WriteCompleteSRDOConfig";

	}
}
