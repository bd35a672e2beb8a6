/*
 * Builds a CANopen device description from a parsed EDS or DCF file by driving a device
 * description builder step by step and returning it. Identity, info strings and file references
 * come first, then the child connector and its parameter sections. These cover supported
 * functions, CAN settings, PDO communication and mapping, SDO start-up parameters and, for modular
 * files, module devices. The section handles it creates are kept in instance fields, so a later
 * call on the same object overwrites them. A table of PDO COB-IDs filled while reading the
 * communication objects decides how the matching mapping objects are downloaded and whether I/O
 * channels are created.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.IniFiles;
using PELTELOR.ElreVia.EdsFiles;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
#region PLUGIN_DEVICECONVERTER
	/// <summary>
	/// Imports files of EDS format and converts them to device description object files.
	/// </summary>
	public partial class CANopenImporter : IDeviceDescriptionConverter3, IDeviceDescriptionConverterMessages
	{
        /// <summary>
        /// Builds the whole description for one file and returns the builder, which then holds it;
        /// stSlaveDescriptionName receives the product name. bSafety switches the device type, the
        /// connector interface, the extra safety datatypes and the required library. Most PDO and
        /// COB-ID values are computed against bNodeID, so the node ID step must stay before the
        /// Emergency and PDO blocks.
        /// </summary>
        private IBuilder2 CreateDevdesc(string stStreamName, CanEdsFile edsFile, Boolean bSafety, out string stSlaveDescriptionName)
        {

            // create new device description builder
            IBuilder7 builder = APEnvironment.CreateDeviceDescriptionBuilder();

            // The version is only set when the environment returned a builder, but every later
            // step calls the builder directly.
            if (builder != null)
            {
                builder.SetImportPluginVersion(CANopenImportVersion);
            }

            // local variables
            string strValue;
            IBuilderValueType2 builderValueType;
            IBuilderSlotAdapter slotAdapter;
            IBuilderStringRef builderStringRef;
            IBuilderParameter builderParameter;
            uint uiMappingIndex;
            uint uiMappingSubIndex;
            uint uiObjectLength;
            int iGlobalIndex1;

            // An EDS has no node ID of its own, so 1 is used; only a DCF can replace it below.
            // This value is later substituted into $NODEID-relative COB-IDs, so it shapes the
            // emergency and PDO identifiers.
            byte bNodeID = 1;
            Boolean bModularDevice = false;
            stSlaveDescriptionName = String.Empty;

            // A file counts as modular only if it both declares modules and actually lists at
            // least one. This flag later suppresses the per-PDO sections and channels unless the
            // file is a DCF.
            bModularDevice = edsFile.bHasModules && edsFile.Modules.Count > 0;

            stSlaveDescriptionName = edsFile.GetProductName();
            List<IniSection> listToolSection = CANopenHelper.GetToolSection(edsFile.iniFile);
            string strDeviceVersion = edsFile.DeviceVersion;

            // optionally take the version number from the file name
            if (EDSConverterCustomization.CANopenFilenameVersioning)
            {
                // With file-name versioning switched on, the version taken from the file name
                // replaces the one from the file contents. It is then used both for the device
                // identification and for the module connector type strings further down.
                strDeviceVersion = edsFile.DeviceVersionWithFileName;
            }
            // The device type passed here depends only on bSafety, while the device ID and the
            // chosen version string come from the file.
            IBuilderDeviceIdentification builderDeviceIdentification = builder.CreateDeviceIdentification(bSafety ? CANOpenConstants.REMOTE_DEVICE_SAFETY : CANOpenConstants.REMOTE_DEVICE, edsFile.DeviceID, strDeviceVersion);

            // DeviceDescription/DeviceInfo
            IBuilderStringRef builderStringRefProductName = builder.AddStringRef(null, "DeviceName", stSlaveDescriptionName);

            IBuilderStringRef builderStringRefProductDesc;
            // A DCF names the EDS it was derived from; if that name is blank, the plain EDS
            // description text is used instead of the DCF one. A DCF also supplies its own node
            // ID.
            if (edsFile.IsCANopenDCF)
            {
                string strDCFSource = edsFile.GetLastEDS();

                if (string.IsNullOrWhiteSpace(strDCFSource))
                {
                    builderStringRefProductDesc = builder.AddStringRef(null, "DeviceDescription", string.Format(GenericStrings.CANopenEDSDesc, edsFile.GetProductName(), edsFile.GetFileName()));
                }
                else
                {
                    builderStringRefProductDesc = builder.AddStringRef(null, "DeviceDescription", string.Format(GenericStrings.CANopenDCFDesc, edsFile.GetProductName(), edsFile.GetFileName(), strDCFSource));
                }
                // A node ID of 0 from the DCF is replaced by 1, the same default an EDS gets. That
                // keeps node-relative COB-ID arithmetic from using 0, e.g. an emergency COB-ID
                // later becomes 16#81 rather than 16#80.
                bNodeID = edsFile.DCFGetNodeId();
                if (bNodeID == 0)
                {
                    bNodeID = 1;
                }
            }
            else
            {
                builderStringRefProductDesc = builder.AddStringRef(null, "DeviceDescription", string.Format(GenericStrings.CANopenEDSDesc, edsFile.GetProductName(), edsFile.GetFileName()));
            }

            IBuilderStringRef builderStringRefVendor = builder.AddStringRef(null, "DeviceVendor", edsFile.GetVendorName());

            // use the order code, or the product number if no order code is specified
            string strOrdernumber = "";
            // The order code is preferred; only if it is empty is the product number used, written
            // in decimal. Any exception from either call is swallowed, so strOrdernumber keeps
            // whatever it held when the exception occurred, possibly the empty string.
            try
            {
                strOrdernumber = edsFile.GetOrderCode();
                if (string.IsNullOrEmpty(strOrdernumber))
                {
                    uint uiProductNumber = 0;
                    if (edsFile.GetProductNumber(out uiProductNumber))
                    {
                        strOrdernumber = uiProductNumber.ToString();
                    }
                }
            }
            catch
            { }

            // The file reference carries the source file name under a DCF or EDS key. The same
            // reference object is attached to the device info and to every module's info later.
            IBuilderFileRef builderFileRefEds = null;
            if (edsFile.IsCANopenDCF)
            {
                builderFileRefEds = builder.AddFileRef(null, "local", "DCFFile", edsFile.GetFileName());
            }
            else
            {
                builderFileRefEds = builder.AddFileRef(null, "local", "EDSFile", edsFile.GetFileName());
            }
            IBuilderFileRef filerefImage;
            IBuilderFileRef filerefIcon;
            // SetDeviceIcons fills both image and icon references through out parameters. They
            // must exist before CreateDeviceInfo, which takes them as arguments.
            SetDeviceIcons(builder, stStreamName, edsFile, bSafety, out filerefImage, out filerefIcon);

            IBuilderDeviceInfo builderDeviceInfo = builder.CreateDeviceInfo(builderStringRefProductName, builderStringRefProductDesc, builderStringRefVendor, strOrdernumber, filerefImage, filerefIcon);

            // add file references
            builderDeviceInfo.AddFileRef(CANOpenConstants.FILEKEY_COMMON_EDS, builderFileRefEds);

            // DCF imports get an extra sub-category only when the device info also implements
            // IBuilderDeviceInfo2; otherwise no sub-category is added.
            if (edsFile.IsCANopenDCF)
            {
                IBuilderDeviceInfo2 builderDeviceInfo2 = builderDeviceInfo as IBuilderDeviceInfo2;
                if (builderDeviceInfo2 != null)
                {
                    IBuilderStringRef builderStringRefCategory = builder.AddStringRef(null, "CANopenDCFCategory", "Device configuration files (DCF)");
                    builderDeviceInfo2.AddSubCategory(builderStringRefCategory, "CANopenDCF");
                }
            }

            // DeviceDescription/Devices/Device
            IBuilderDevice2 builderDevice2 = builder.CreateDevice2(false, builderDeviceIdentification, builderDeviceInfo);

            // create common datatypes
            CreateDatatypes(builder);

            // Safety devices need their own datatypes in addition to the common ones. Both must be
            // created before parameters that use those types are added.
            if (bSafety)
            {
                CreateSafetyDatatypes(builder);
            }


            // DeviceDescription/Devices/Device/Connector

            // create slot adapter
            slotAdapter = builderDevice2.CreateSlotAdapter(1, false);

            // The main connector is a child connector on a one-slot adapter. The interface differs
            // for safety devices, while the device role string stays the same.
            IBuilderConnector2 builderConnector = AddConnector(builderDevice2, CANOpenConstants.REMOTE_DEVICE, bSafety ? CANOpenConstants.INTERFACE_COMMON_CANOPENSIL2 : CANOpenConstants.INTERFACE_COMMON_CANOPEN, slotAdapter, 0, !CANOpenConstants.Explicit, ConnectorRole.Child);
            builderConnector.SetHostPath(-1);
            IBuilderStringRef builderStringRefRemoteClassName = builder.AddStringRef(null, CANOpenConstants.INTERFACE_CANOPEN, CANOpenConstants.INTERFACE_CANOPEN);
            builderConnector.SetInterfaceName(builderStringRefRemoteClassName);

            // Supported Functions
            _psSupportedFunctions = AddParameterSection(builder, builderConnector, null, "SupportedFunctions", "Supported Functions");
            // One bitfield value collects every supported-function flag as TRUE/FALSE strings,
            // including the baud rates below. Each test requires all bits of the flag to be set in
            // SupportedFunctions.
            builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_BITFIELD_SUPPORTED_FUNCTIONS);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.NODEGUARDING) == EdsFiles.eSupportedFunctions.NODEGUARDING)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_NODEGUARDING_SUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.HEARTBEATPRODUCING) == EdsFiles.eSupportedFunctions.HEARTBEATPRODUCING)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }

            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_HEARTBEATPRODUCING_SUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.HEARTBEATCONSUMING) == EdsFiles.eSupportedFunctions.HEARTBEATCONSUMING)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_HEARTBEATCONSUMING_SUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.TIMESTAMP) == EdsFiles.eSupportedFunctions.TIMESTAMP)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_TIMESTAMP_SUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.TIME29BITCOBID) == EdsFiles.eSupportedFunctions.TIME29BITCOBID)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_TIME29BITCOBID, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.TIMEHIGHRESOLUTION) == EdsFiles.eSupportedFunctions.TIMEHIGHRESOLUTION)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_TIMEHIGHRESOLUTION, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.SYNC) == EdsFiles.eSupportedFunctions.SYNC)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_SYNC_SUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.SYNC29BITCOBID) == EdsFiles.eSupportedFunctions.SYNC29BITCOBID)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_SYNC29BITCOBID, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.SYNCWINDOWLENGTHAVAILABLE) == EdsFiles.eSupportedFunctions.SYNCWINDOWLENGTHAVAILABLE)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_SYNCWINDOWLENGTHAVAILABLE, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.EMCY) == EdsFiles.eSupportedFunctions.EMCY)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_EMCY_SUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.EMCY29BITCOBID) == EdsFiles.eSupportedFunctions.EMCY29BITCOBID)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_EMCY29BITCOBID, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.INHIBITTIME) == EdsFiles.eSupportedFunctions.INHIBITTIME)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_INHIBITTIME_AVAILABLE, strValue);

            // Baudrates
            ArrayList alBaudrates = edsFile.GetSupportedBaudrates();

            // ArrayList.Contains compares with Equals on boxed values, so an entry matches only if
            // it is an Int32 equal to the listed rate in bit/s. For example, 125000 sets the 125
            // kbit/s element. bool.ToString() gives "True"/"False", which ToUpperInvariant turns
            // into the TRUE/FALSE literals used elsewhere.
            bool bBaudrate10 = alBaudrates.Contains(10000);
            strValue = bBaudrate10.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_10, strValue);
            bool bBaudrate20 = alBaudrates.Contains(20000);
            strValue = bBaudrate20.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_20, strValue);
            bool bBaudrate50 = alBaudrates.Contains(50000);
            strValue = bBaudrate50.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_50, strValue);
            bool bBaudrate100 = alBaudrates.Contains(100000);
            strValue = bBaudrate100.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_100, strValue);
            bool bBaudrate125 = alBaudrates.Contains(125000);
            strValue = bBaudrate125.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_125, strValue);
            bool bBaudrate250 = alBaudrates.Contains(250000);
            strValue = bBaudrate250.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_250, strValue);
            bool bBaudrate500 = alBaudrates.Contains(500000);
            strValue = bBaudrate500.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_500, strValue);
            bool bBaudrate800 = alBaudrates.Contains(800000);
            strValue = bBaudrate800.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_800, strValue);
            bool bBaudrate1000 = alBaudrates.Contains(1000000);
            strValue = bBaudrate1000.ToString().ToUpperInvariant();
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_1000, strValue);
            // These remaining flags follow the same pattern as the ones above the baud rates. They
            // are added to the same bitfield before it is attached as a parameter.
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.SIMPLEBOOTUPMASTER) == EdsFiles.eSupportedFunctions.SIMPLEBOOTUPMASTER)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_SIMPLEBOOTUPMASTER, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.SIMPLEBOOTUPSLAVE) == EdsFiles.eSupportedFunctions.SIMPLEBOOTUPSLAVE)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_SIMPLEBOOTUPSLAVE, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.RXPDOS) == EdsFiles.eSupportedFunctions.RXPDOS)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_RXPDOS, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.TXPDOS) == EdsFiles.eSupportedFunctions.TXPDOS)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_TXPDOS, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.RXPDOMAPPING) == EdsFiles.eSupportedFunctions.RXPDOMAPPING)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_RXPDOMAPPING, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.TXPDOMAPPING) == EdsFiles.eSupportedFunctions.TXPDOMAPPING)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_TXPDOMAPPING, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.DYNAMICCHANNELSSUPPORTED) == EdsFiles.eSupportedFunctions.DYNAMICCHANNELSSUPPORTED)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_DYNAMICCHANNELSSUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.GROUPMESSAGINGSUPPORTED) == EdsFiles.eSupportedFunctions.GROUPMESSAGINGSUPPORTED)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_GROUPMESSAGINGSUPPORTED, strValue);
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.MULTIPLESDOCHANNELS) == EdsFiles.eSupportedFunctions.MULTIPLESDOCHANNELS)
            {
                strValue = "TRUE";
            }
            else
            {
                strValue = "FALSE";
            }
            builderValueType.AddElementValue(CANOpenConstants.CAN_SUPPORTED_MULTIPLESDOCHANNELS, strValue);

            // The bitfield becomes parameter 0 of the supported-functions section. It is read-only
            // online and offline and is never downloaded, so it only describes the device.
            builderStringRef = builder.AddStringRef(null, "SupportedFunctions", "Supported Functions");
            builderParameter = _psSupportedFunctions.AddParameter(0, CANOpenConstants.CAN_BITFIELD_SUPPORTED_FUNCTIONS, builderStringRef, builderValueType);
            builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
            builderParameter.SetAttributeOfflineAccess(AccessRight.ReadOnly);
            builderParameter.SetAttributeDownload(false);

            // The profiles array parameter exists only if the file lists at least one profile. An
            // empty array type would have an invalid upper bound.
            IList<ushort> deviceProfiles = edsFile.GetDeviceProfiles();
            if (deviceProfiles.Count > 0)
            {
                builderStringRef = builder.AddStringRef(null, "Profiles", "Profiles");
                // The upper bound is Count - 1; for example, two profiles give "std:ARRAY[0..1] OF
                // WORD".
                string strDataType = string.Format("std:ARRAY[0..{0}] OF WORD", deviceProfiles.Count - 1);
                string strArrayInit = deviceProfiles.GetIECArrayInitialization(null);

                builderValueType = builder.CreateValueType2(strDataType);
                builderValueType.SetDefaultValue(strArrayInit);

                builderParameter = _psSupportedFunctions.AddParameter(34, strDataType, builderStringRef, builderValueType);
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeOfflineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeDownload(false);
            }

            // DummyParameter - to access the I/O Mapping of remote device
            strValue = "DummyParameter1";
            // The hidden DWORD parameter 6 on the connector carries no device data; per the
            // preceding comment, it exists so the remote device gets an I/O mapping. Its download
            // flag follows CANOpenConstants.Download.
            builderStringRef = builder.AddStringRef(null, strValue, strValue);
            builderValueType = builder.CreateValueType2("std:DWORD");
            builderValueType.SetDefaultValue("0");
            builderParameter = builderConnector.AddParameter(6, "std:DWORD", builderStringRef, builderValueType);
            builderParameter.SetAttributeDownload(CANOpenConstants.Download);
            builderParameter.SetAttributeOnlineAccess(AccessRight.Invisible);
            builderParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
            // Parameter 33 names the diagnosis instance type for modules. It is added only for
            // modular devices when diagnosis instances are enabled.
            if (bModularDevice && EDSConverterCustomization.CreateDiagInstances)
            {
	            strValue = "ModuleDiagInstanceType";
	            builderStringRef = builder.AddStringRef(null, strValue, strValue);
	            builderValueType = builder.CreateValueType2("std:STRING");
	            builderValueType.SetDefaultValue("CANRemoteModule_Diag");
	            builderParameter = builderConnector.AddParameter(33, "std:STRING", builderStringRef, builderValueType);
	            builderParameter.SetAttributeDownload(false);
	            builderParameter.SetAttributeOnlineAccess(AccessRight.Invisible);
	            builderParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
            }
            //Diag
            builderStringRef = builder.AddStringRef(null, "DiagString", "Diag String:");
            builderValueType = builder.CreateValueType2("std:STRING(255)");
            builderValueType.SetDefaultValue("");
            // The diagnosis message string and its acknowledge flag use the adjacent ids 327936
            // and 327937. Both are downloaded, marked non-functional and tagged with their
            // diagnosis role. The string is visible online only.
            IBuilderParameter2 builderDiagStringParameter = builderConnector.AddParameter(327936, "std:STRING(255)", builderStringRef, builderValueType) as IBuilderParameter2;
            builderDiagStringParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
            builderDiagStringParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
            builderDiagStringParameter.SetAttributeDownload(true);
            builderDiagStringParameter.SetAttributeFunctional(false);
            builderDiagStringParameter.SetAttributeDiag(DiagType.DiagMessage);

            // The acknowledge BOOL is invisible both online and offline and reuses its name string
            // as its description.
            builderStringRef = builder.AddStringRef(null, "DiagAck", "Diag Acknowledge");
            builderValueType = builder.CreateValueType2("std:BOOL");
            builderValueType.SetDefaultValue("FALSE");
            IBuilderParameter2 builderDiagAckParameter = builderConnector.AddParameter(327937, "std:BOOL", builderStringRef, builderValueType) as IBuilderParameter2;
            builderDiagAckParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
            builderDiagAckParameter.SetAttributeOnlineAccess(AccessRight.Invisible);
            builderDiagAckParameter.SetAttributeDownload(true);
            builderDiagAckParameter.SetAttributeFunctional(false);
            builderDiagAckParameter.SetAttributeDiag(DiagType.DiagAck);
            builderDiagAckParameter.SetDescription(builderStringRef);

            // CAN-Parameter
            _psCANparameter = AddParameterSection(builder, builderConnector, null, "CANParameter", "CAN-Parameter");

            // Device Type
            string strCurrentValue = "16#" + Convert.ToString(edsFile.GetDeviceType(), 16).ToUpperInvariant();
            // The device type is shown as an IEC hex literal; for example, a device type of 0x191
            // becomes "16#191". It is a constant that is not downloaded.
            AddParameter(builder, 0x1000000, _psCANparameter, strCurrentValue, "std:UDINT", null, "DeviceType", "Device-Type", !CANOpenConstants.Download, !CANOpenConstants.Functional, EdsFiles.AccessType.Constant);
            // Node ID
            AddParameter(builder, 1, _psCANparameter, bNodeID.ToString(), CANOpenConstants.CAN_RANGETYPE_NODEID, null, "Node-ID", "Node-ID", CANOpenConstants.Download, !CANOpenConstants.Functional, EdsFiles.AccessType.ReadWriteConfigurationManager);


            // Baudrate for dcf
            if (edsFile.IsCANopenDCF)
            {
                // Only a DCF carries a configured baud rate, and a value of 0 is treated as
                // absent, so no parameter 18 is created.
                ushort baudrate = edsFile.DCFGetBaudrate();

                if (baudrate != 0)
                {
                    AddParameter(builder, 18, _psCANparameter, baudrate.ToString(), "std:UINT", null, "ConfiguredBaudrate", "Configured Baudrate", false, false, EdsFiles.AccessType.Constant);

                }
            }

            // explicit deactivate PDOs
            // note: we always create this value, since we wrote this parameter always on the interface for missing backward compatibility
            AddParameter(builder, (int)CANOpenConstants.CAN_DEVICE_EXPLICITDEACTIVATEPDO, _psCANparameter, "FALSE", "std:BOOL", null, CANOpenConstants.CAN_PARAMETER_EXPLICITDEACTIVATEPDO, "Explicit Deactivate PDOs", false, false, EdsFiles.AccessType.Constant);

            // Nodeguarding
            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.NODEGUARDING) == EdsFiles.eSupportedFunctions.NODEGUARDING)
            {
                // structure
                builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_NODEGUARDING);

                // Guard time and life time factor are written in decimal. Each element's offline
                // access follows the access type the file gives for 0x100C and 0x100D
                // respectively.
                strValue = Convert.ToString(edsFile.GetGuardTime(), 10);
                builderValueType.AddElementValue(CANOpenConstants.CAN_NODEGUARDING_GUARDTIME, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(0x100C, -1).GetAccessRight());

                strValue = Convert.ToString(edsFile.GetLifeTimeFactor(), 10);
                builderValueType.AddElementValue(CANOpenConstants.CAN_NODEGUARDING_LIFETIMEFACTOR, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(0x100D, -1).GetAccessRight());

                builderStringRef = builder.AddStringRef(null, "NodeguardingParameters", "Nodeguarding");
                builderParameter = _psCANparameter.AddParameter(0x100C000, CANOpenConstants.CAN_STRUCT_NODEGUARDING, builderStringRef, builderValueType);
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeOfflineAccess(AccessRight.Visible);
            }

            // Heartbeating
            if ((((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.HEARTBEATCONSUMING) == EdsFiles.eSupportedFunctions.HEARTBEATCONSUMING) ||
                ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.HEARTBEATPRODUCING) == EdsFiles.eSupportedFunctions.HEARTBEATPRODUCING)))
            {
                // The heartbeat section is created when either heartbeat direction is supported.
                // Only in that case is _psHeartbeatParameter reassigned.
                _psHeartbeatParameter = AddParameterSection(builder, _psCANparameter, null, "Heartbeat_Section", "Heartbeating");

                if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.HEARTBEATCONSUMING) == EdsFiles.eSupportedFunctions.HEARTBEATCONSUMING)
                {
                    IBuilderParameterSection sectionSub = AddParameterSection(builder, _psHeartbeatParameter, null, "HeartbeatConsuming_Section", "Heartbeat-Consuming");
                    // The first consumer entry gets id 0x11016010, which is 0x10000000 + (0x1016
                    // << 12) + (1 << 4), the same index/subindex layout used for the 0x1018
                    // entries below.
                    int iStart = 0x11016010;

                    int iThis;

                    // The loop runs from subindex 1 up to one less than the count returned by
                    // GetSubNumber(0x1016, true). Any count below 2 creates no consumer entries.
                    for (int iMax = edsFile.GetSubNumber(0x1016, true), iIndex = 1; iIndex <= iMax - 1; iIndex++)
                    {
                        // split the value <node-id> << 16 + <time>

                        iThis = edsFile.ReadIntValue(0x1016, iIndex, "0");
                        // Each consumer entry packs the node ID into bits 16 to 23 and the time
                        // into the low 16 bits. For example, 0x000501F4 gives node 5 and time 500;
                        // bits above 23 are dropped.
                        int iNodeID = (iThis & 0xFF0000) >> 16;
                        int iTime = iThis & 0xFFFF;

                        // structure
                        builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_HEARTBEAT);

                        strValue = Convert.ToString(iNodeID, 10).ToUpperInvariant();
                        builderValueType.AddElementValue(CANOpenConstants.CAN_HEARTBEAT_CONSUMING_NODE_ID, strValue);

                        strValue = Convert.ToString(iTime, 10);
                        builderValueType.AddElementValue(CANOpenConstants.CAN_HEARTBEAT_CONSUMING_HEARTBEATTIME, strValue);

                        builderStringRef = builder.AddStringRef(null, "HeartbeatConsumingParameters" + iIndex.ToString(), "Heartbeat-Consuming" + iIndex.ToString());
                        builderParameter = sectionSub.AddParameter(iStart, CANOpenConstants.CAN_STRUCT_HEARTBEAT, builderStringRef, builderValueType);
                        builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                        builderParameter.SetAttributeOfflineAccess(edsFile.GetAccessType(0x1016, iIndex).GetAccessRight());
                        builderParameter.SetAttributeDownload(false);

                        // Adding 16 moves to the next subindex slot in the id layout, e.g.
                        // 0x11016010 to 0x11016020 for subindex 2.
                        iStart += 16;
                    }
                }

                if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.HEARTBEATPRODUCING) == EdsFiles.eSupportedFunctions.HEARTBEATPRODUCING)
                {
                    // The producer time becomes parameter 0x1017000. It is downloaded and takes
                    // its access right from object 0x1017.
                    strValue = Convert.ToString(edsFile.GetHeartbeatProducerTime(), 10);
                    AddParameter(builder, 0x1017000, _psHeartbeatParameter, strValue, "std:UINT", null, "HeartbeatProducerTime", "Heartbeat-Producer Time", CANOpenConstants.Download, !CANOpenConstants.Functional, edsFile.GetAccessType(0x1017, -1));
                }
            }

            // Time stamp

            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.TIMESTAMP) == EdsFiles.eSupportedFunctions.TIMESTAMP)
            {
                // Bit 30 of the time COB-ID marks producing and bit 31 marks consuming. The stored
                // COB-ID string keeps both bits.
                uint uiTimeCOBID = edsFile.GetTimeCOBID();
                bool bTimeProducing = (uiTimeCOBID & 0x40000000) != 0;
                bool bTimeConsuming = (uiTimeCOBID & 0x80000000) != 0;

                // If both bits are set, consuming wins and producing is reported as disabled. For
                // example, 0xC0000100 yields consuming TRUE and producing FALSE.
                if (bTimeConsuming)
                {
                    bTimeProducing = false;
                }

                // structure
                builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_TIMESTAMP);
                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_CONSUMING_ENABLE, bTimeConsuming ? "TRUE" : "FALSE");
                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_ENABLE, bTimeProducing ? "TRUE" : "FALSE");

                // Unlike the enable flags, the COB-ID is kept in full hex with its control bits,
                // e.g. 0x80000100 becomes "16#80000100".
                strValue = "16#" + Convert.ToString(uiTimeCOBID, 16).ToUpperInvariant();
                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_COBID, strValue);
                builderStringRef = builder.AddStringRef(null, "TimeStampParameters", "Time Stamp");
                builderParameter = _psCANparameter.AddParameter(0x1012000, CANOpenConstants.CAN_STRUCT_TIMESTAMP, builderStringRef, builderValueType);

                builderParameter.SetAttributeOfflineAccess(edsFile.GetAccessType(0x1012, -1).GetAccessRight());
                builderParameter.SetAttributeOnlineAccess(AccessRight.Invisible);
                builderParameter.SetAttributeDownload(false);
            }


            // Sync

            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.SYNC) == EdsFiles.eSupportedFunctions.SYNC)
            {
                // create a subsection

                IBuilderParameterSection sectionSub = AddParameterSection(builder, _psCANparameter, null, "Sync_Section", "Sync");

                // structure
                builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_SYNC);

                // The sync COB-ID and cycle period each take their offline access from their own
                // object, 0x1005 and 0x1006. The structure itself is read-only online and not
                // downloaded.
                strValue = "16#" + Convert.ToString(edsFile.GetSyncCOBID(), 16).ToUpperInvariant();
                builderValueType.AddElementValue(CANOpenConstants.CAN_SYNC_SYNCCOBID, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(0x1005, -1).GetAccessRight());

                strValue = Convert.ToString(edsFile.GetCommCyclePeriod(), 10);
                builderValueType.AddElementValue(CANOpenConstants.CAN_SYNC_COMMCYCLEPERIOD, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(0x1006, -1).GetAccessRight());

                builderStringRef = builder.AddStringRef(null, "SyncParameters", "Sync-General Parameters");
                builderParameter = sectionSub.AddParameter(0x1005000, CANOpenConstants.CAN_STRUCT_SYNC, builderStringRef, builderValueType);
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeDownload(false);

                // The window length parameter is added only if object 0x1007 exists in the file.
                if (edsFile.HasObject(0x1007, -1))
                {
                    uint uiSyncWindowLength = edsFile.GetSyncWindowLength();

                    strValue = uiSyncWindowLength.ToString().ToUpperInvariant();
                    AddParameter(builder, 0x1007000, sectionSub, strValue, "std:UDINT", null, "SyncWindowLength", "Synchronous Window Length", !CANOpenConstants.Download, !CANOpenConstants.Functional, edsFile.GetAccessType(0x1007, -1));
                }
            }


            // Emergency

            if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.EMCY) == EdsFiles.eSupportedFunctions.EMCY)
            {
                // The emergency subsection gets the enable/COB-ID structure, a generic COB-ID
                // string and, when supported, the inhibit time.
                IBuilderParameterSection sectionSub = AddParameterSection(builder, _psCANparameter, null, "EMCY_Section", "Emergency");

                // The raw COB-ID text is wrapped in single quotes before it is passed to CalcCobID
                // together with the node ID.
                string strEmerCOBID = "'" + edsFile.GetEmergencyCOBID() + "'";


                // structure
                builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_EMERGENCY);

                uint uiNodeIDEmCOBID = edsFile.CalcCobID(strEmerCOBID, bNodeID);

                // Emergency is reported disabled when bit 31 is set or the computed COB-ID is 0 or
                // 1. The latter two are treated as "no usable value" and replaced below.
                if ((uiNodeIDEmCOBID & 0x80000000) == 0x80000000 || uiNodeIDEmCOBID == 1 || uiNodeIDEmCOBID == 0)
                {
                    builderValueType.AddElementValue(CANOpenConstants.CAN_EMERGENCY_ENABLE, "FALSE");
                }
                else
                {
                    builderValueType.AddElementValue(CANOpenConstants.CAN_EMERGENCY_ENABLE, "TRUE");
                }

                AccessType atGenericEMCYCOB = edsFile.GetAccessType(0x1014, -1);

                // For 0 or 1 the standard node-relative value is substituted. With node ID 5,
                // "16#85" is written and the generic string becomes "'$NODEID+16#80'".
                if (uiNodeIDEmCOBID == 0 || uiNodeIDEmCOBID == 1)
                {

                    // ToString("x") gives lowercase hex, e.g. node 42 gives 0xAA and so "16#aa".
                    strValue = "16#" + (bNodeID + 0x80).ToString("x");
                    builderValueType.AddElementValue(CANOpenConstants.CAN_EMERGENCY_EMCYCOBID, strValue);

                    AddParameter(builder, 0x1014001, sectionSub, "'$NODEID+16#80'", "std:STRING", null, CANOpenConstants.CAN_EMERGENCY_GENERICEMCYCOBID, "Generic Emergency COBID", !CANOpenConstants.Download, !CANOpenConstants.Functional, atGenericEMCYCOB);

                }
                else
                {
                    // uiNodeIDEmCOBID is changed to "std:UDINT", so check the highest bit and unset it
                    uiNodeIDEmCOBID = uiNodeIDEmCOBID & 0x7FFFFFFF;

                    // Bit 31 has been cleared just above, so a disabled emergency COB-ID of
                    // 0x80000085 is stored here as "16#85". The enable flag already carries the
                    // disabled state.
                    builderValueType.AddElementValue(CANOpenConstants.CAN_EMERGENCY_EMCYCOBID, "16#" + Convert.ToString(uiNodeIDEmCOBID, 16));
                    // The generic string stores the offset from the node ID. For example, 0x85
                    // with node 5 gives "'$NODEID+16#80'", so the COB-ID follows a later node ID
                    // change.
                    strValue = "'$NODEID+16#" + Convert.ToString(uiNodeIDEmCOBID - bNodeID, 16) + "'";
                    // For a DCF whose offset is not 0x80, the absolute hex value is kept instead.
                    // For example, 0x123 with node 5 becomes "'16#123'" rather than a
                    // node-relative expression.
                    if (edsFile.IsCANopenDCF && uiNodeIDEmCOBID - bNodeID != 0x80)
                    {
                        strValue = "'16#" + uiNodeIDEmCOBID.ToString("x") + "'";
                    }

                    AddParameter(builder, 0x1014001, sectionSub, strValue, "std:STRING", null, CANOpenConstants.CAN_EMERGENCY_GENERICEMCYCOBID, "Generic Emergency COBID", !CANOpenConstants.Download, !CANOpenConstants.Functional, atGenericEMCYCOB);
                }

                builderStringRef = builder.AddStringRef(null, "EMCYParameters", "Emergency-General Parameters");
                builderParameter = sectionSub.AddParameter(0x1014000, CANOpenConstants.CAN_STRUCT_EMERGENCY, builderStringRef, builderValueType);
                builderParameter.SetAttributeOfflineAccess(atGenericEMCYCOB.GetAccessRight());
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);

                // The inhibit time is added only within an emergency-capable device and only when
                // the inhibit-time flag is set. Its access comes from object 0x1015.
                if ((edsFile.SupportedFunctions & EdsFiles.eSupportedFunctions.INHIBITTIME) == EdsFiles.eSupportedFunctions.INHIBITTIME)
                {
	                strValue = Convert.ToString(edsFile.GetInhibitTime(), 10);
	                AddParameter(builder, 0x1015000, sectionSub, strValue, "std:UINT", null, CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIME, "Inhibit Time", !CANOpenConstants.Download, !CANOpenConstants.Functional, edsFile.GetAccessType(0x1015, -1));
                }
            }

            // General options
            builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_BITFIELD_FLAGS_Options);
            // Four option flags are always FALSE; only the reset-node flag below depends on the
            // file. All five flags end up in parameter 2.
            builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_DCF_WRITE, "FALSE");
            builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_CREATEALLSDOS, "FALSE");
            builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_OPTIONAL, "FALSE");
            builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_NOTINITIALIZE, "FALSE");

            // detecting the right setter for reset node
            if (edsFile.HasObject(0x1011, -1))
            {
                strValue = string.Empty;

                // For a DCF the subindexes of 0x1011 are scanned from 1 upward. The first one
                // whose integer value equals the fixed constant becomes the reset subindex, and
                // the scan stops there.
                if (edsFile.IsCANopenDCF)
                {
                    for (int iMax = edsFile.GetSubNumber(0x1011, true), iIndex = 1; iIndex <= iMax; iIndex++)
                    {
                        if (edsFile.ReadIntValue(0x1011, iIndex, "0") == 0x64616F6C)
                        {
                            strValue = iIndex.ToString();
                            break;
                        }
                    }
                }
                else if (edsFile.HasObject(0x1011, 2))
                {
                    // For an EDS subindex 2 is preferred over 1 when both exist.
                    strValue = "2";
                }
                else if (edsFile.HasObject(0x1011, 1))
                {
                    strValue = "1";
                }

                // An empty strValue means no usable subindex was found, so the flag is FALSE and
                // no ResetSubIndex parameter is created. Otherwise the chosen subindex is
                // downloaded as parameter 0x1011000.
                if (!string.IsNullOrEmpty(strValue))
                {
                    builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_RESETNODE, "TRUE");
                    AddParameter(builder, 0x1011000, _psCANparameter, strValue, "std:USINT", null, "ResetSubIndex", "SubIndex for reset node", CANOpenConstants.Download, !CANOpenConstants.Functional, EdsFiles.AccessType.ReadWriteConfigurationManager);
                }
                else
                {
                    builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_RESETNODE, "FALSE");
                }
            }
            else
            {
                builderValueType.AddElementValue(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_RESETNODE, "FALSE");
            }

            builderStringRef = builder.AddStringRef(null, "GeneralOptions", "General Options");
            builderParameter = _psCANparameter.AddParameter(2, CANOpenConstants.CAN_BITFIELD_FLAGS_Options, builderStringRef, builderValueType);
            builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);


            // The identity entries from 0x1018 are created only if the matching subindex exists.
            // The return value of the getter is not checked, so a failed read leaves 0.
            int iIndexP = 0x1018;
            int iSubIndexP = 1;
            if (edsFile.HasObject(iIndexP, iSubIndexP))
            {
                uint iVendorID = 0;
                edsFile.GetVendorNumber(out iVendorID);
                String valueString = iVendorID.ToString();
                // The id layout gives 0x10000000 + 0x1018000 + 0x10 = 0x11018010 for vendor ID,
                // 0x11018020 for product code and 0x11018030 for revision.
                int iGlobalIndex = 0x10000000 + (iIndexP << 12) + (iSubIndexP << 4);
                builderParameter = AddParameter(builder, iGlobalIndex, _psCANparameter, valueString, "std:DWORD", null, "Vendor_id", "Vendor ID", true, false, EdsFiles.AccessType.ReadWriteConfigurationManager);
            }

            // Product code and revision are added like the vendor ID but have download switched
            // off afterwards, so only the vendor ID is downloaded.
            iIndexP = 0x1018;
            iSubIndexP = 2;
            if (edsFile.HasObject(iIndexP, iSubIndexP))
            {
                uint iProductCode = 0;
                edsFile.GetProductNumber(out iProductCode);
                String valueString = iProductCode.ToString();
                int iGlobalIndex = 0x10000000 + (iIndexP << 12) + (iSubIndexP << 4);
                builderParameter = AddParameter(builder, iGlobalIndex, _psCANparameter, valueString, "std:DWORD", null, "Product_code", "Product Code", true, false, EdsFiles.AccessType.ReadWriteConfigurationManager);
                builderParameter.SetAttributeDownload(false);
            }

            iIndexP = 0x1018;
            iSubIndexP = 3;
            if (edsFile.HasObject(iIndexP, iSubIndexP))
            {
                uint iProductRevision = 0;
                edsFile.GetProductRevision(out iProductRevision);
                String valueString = iProductRevision.ToString();
                int iGlobalIndex = 0x10000000 + (iIndexP << 12) + (iSubIndexP << 4);
                builderParameter = AddParameter(builder, iGlobalIndex, _psCANparameter, valueString, "std:DWORD", null, "Product_revision", "Product Revision", true, false, EdsFiles.AccessType.ReadWriteConfigurationManager);
                builderParameter.SetAttributeDownload(false);
            }

            // The PDO auto-configuration flag exists only for modular DCF imports. It is hidden,
            // non-functional and not downloaded.
            if (bModularDevice && edsFile.IsCANopenDCF)
            {
                builderStringRef = builder.AddStringRef(null, "PDO_Autoconfig", "PDO Autoconfig");
                builderValueType = builder.CreateValueType2("std:BOOL");
                builderValueType.SetDefaultValue("FALSE");
                builderParameter = _psCANparameter.AddParameter(0x100, "std:BOOL", builderStringRef, builderValueType);
                builderParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
                builderParameter.SetAttributeOnlineAccess(AccessRight.Invisible);
                builderParameter.SetAttributeDownload(false);
                builderParameter.SetAttributeFunctional(false);
            }


            // PDOs
            _psPDOs = AddParameterSection(builder, builderConnector, null, "PDOs", "PDOs");

            //Granularity
            strValue = Convert.ToString(edsFile.GetGranularity(), 10);
            // Granularity is a constant parameter 3 in the PDO section, written in decimal.
            AddParameter(builder, 3, _psPDOs, strValue, CANOpenConstants.CAN_RANGETYPE_GRANULARITY, null, "Granularity", "Granularity", !CANOpenConstants.Download, !CANOpenConstants.Functional, EdsFiles.AccessType.Constant);

            // RX PDOs
            _psRxPDOs = AddParameterSection(builder, _psPDOs, null, "RxPDOs", "RxPDOs");
            // The table maps each PDO communication index to its resolved COB-ID. The mapping
            // loops look up index minus 0x200 in it; for example, mapping 0x1600 finds
            // communication object 0x1400.
            Hashtable hashGenericPdoCobIds = new Hashtable();

            // Available RPDO (DNET - DOM-Index 0x1400)
            _psAvailableRXPDOs = AddParameterSection(builder, _psRxPDOs, null, "AvailableRxPDOs", "available RxPDOs");

            // The supported-RPDO array lists each index as an IEC hex literal. For example, 0x1400
            // and 0x1401 give a two-element array of 16#1400 and 16#1401.
            IList<int> listRPDO = edsFile.GetAvailableRPDOs();

            if (listRPDO.Count > 0)
            {
                builderStringRef = builder.AddStringRef(null, "SupportedRPDOs", "Supported RPDOs");
                string strDataType = string.Format("std:ARRAY[0..{0}] OF WORD", listRPDO.Count - 1);
                string strArrayInit = listRPDO.GetIECArrayInitialization(item => "16#" + item.ToString("X"));

                builderValueType = builder.CreateValueType2(strDataType);
                builderValueType.SetDefaultValue(strArrayInit);

                builderParameter = _psRxPDOs.AddParameter(CANOpenConstants.CAN_PARAMID_SUPPORTED_RPDOS, strDataType, builderStringRef, builderValueType);
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeOfflineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeDownload(false);
            }

            // Per-PDO sections are built for non-modular files and for modular DCFs; a modular EDS
            // gets only the list and the counts.
            if (!bModularDevice || (bModularDevice && edsFile.IsCANopenDCF))
            {
                foreach (int iRPDOIndex in listRPDO)
                {

                    String sSectionName = "PDO0x" + Convert.ToString(iRPDOIndex, 16).ToUpperInvariant();
                    String sSectionDescription = "PDO 16#" + Convert.ToString(iRPDOIndex, 16).ToUpperInvariant();

                    // Each RPDO gets its own subsection named after its hex index, e.g.
                    // "PDO0x1400".
                    IBuilderParameterSection subSectionPdo = AddParameterSection(builder, _psAvailableRXPDOs, null, sSectionName, sSectionDescription);

                    builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_PDO_COMMUNICATION_PARAMETER);

                    int iSubIndex1;
                    // At most three subindexes are evaluated for an RPDO, so only cases 0 to 2 of
                    // the switch can run. A smaller count skips the later cases.
                    int iSubIndexMAX = edsFile.GetSubNumber(iRPDOIndex, true);
                    if (iSubIndexMAX > 3)
                        iSubIndexMAX = 3;

                    // The communication structure is downloaded unless case 1 finds bit 31 set in
                    // the COB-ID.
                    bool bDownload = true;

                    // Fill PDO communication properties

                    for (iSubIndex1 = 0; iSubIndex1 < iSubIndexMAX; iSubIndex1++)
                    {

                        switch (iSubIndex1)
                        {
                            // The availability bitfield reflects whether subindexes 3 and 5 exist.
                            // Inhibit and event time are fixed at read-only 0 for receive PDOs.
                            case 0: // Highest subindex supported
                                IBuilderValueType builderPDOParameter = builder.CreateValueType2(CANOpenConstants.CAN_BITFIELD_PDO_PARAMETER);

                                strValue = edsFile.HasObject(iRPDOIndex, 0x03) ? "TRUE" : "FALSE";
                                builderPDOParameter.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIMEAVAILABLE, strValue);

                                strValue = edsFile.HasObject(iRPDOIndex, 0x05) ? "TRUE" : "FALSE";
                                builderPDOParameter.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIMEAVAILABLE, strValue);

                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_PARAMETERAVAILABLE, builderPDOParameter).SetAttributeOfflineAccess(AccessRight.ReadOnly);
                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIME, "0").SetAttributeOfflineAccess(AccessRight.ReadOnly);
                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIME, "0").SetAttributeOfflineAccess(AccessRight.ReadOnly);

                                break;

                            case 1: // COBID

                                bool bIsNodeIDAffected = false;
                                // The COB-ID text is checked case-insensitively for $nodeid before
                                // being resolved against the current node ID.
                                strValue = edsFile.GetValue(iRPDOIndex, 0x01);

                                bIsNodeIDAffected = strValue.ToLowerInvariant().Contains("$nodeid");
                                uint uiStandardRPDOID = edsFile.CalcCobID(strValue, bNodeID);

                                // A COB-ID of 0 falls back to the default from GetDefaultPDOCOBID,
                                // which also overwrites uiStandardRPDOID. Node-relative text is
                                // stored as $NODEID plus the value from the one-argument
                                // CalcCobID. Anything else is stored as an absolute hex string.
                                if (uiStandardRPDOID == 0)
                                {
                                    //Set default COBID
                                    strValue = GetDefaultPDOCOBID(iRPDOIndex, out uiStandardRPDOID, false);
                                }
                                else if (bIsNodeIDAffected)
                                {
                                    // save as text
                                    strValue = "'$NODEID+16#" + Convert.ToString(edsFile.CalcCobID(strValue), 16) + "'";
                                }
                                else
                                {
                                    strValue = "'16#" + Convert.ToString(uiStandardRPDOID, 16) + "'";
                                }

                                // The generic COB-ID string gets id index * 0x1000 + 1, e.g.
                                // 0x1400001 for RPDO 0x1400, next to the structure id 0x1400000.
                                AddParameter(builder, iRPDOIndex * 0x1000 + 1, subSectionPdo, strValue, "std:STRING", null, "GenericPDOCOBID", "Generic COBID", !CANOpenConstants.Download, !CANOpenConstants.Functional, edsFile.GetAccessType(iRPDOIndex, iSubIndex1));

                                // Hashtable.Add throws if the same index is added twice. Each
                                // communication index therefore must appear only once in the PDO
                                // lists.
                                hashGenericPdoCobIds.Add(iRPDOIndex, uiStandardRPDOID);

                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_COBID, "16#" + uiStandardRPDOID.ToString("x")).SetAttributeOfflineAccess(edsFile.GetAccessType(iRPDOIndex, iSubIndex1).GetAccessRight());

                                //The param section disable flag will disable all the pdo connector disable flag, disabling this section will cause some problem on some
                                //master, thus we keep the param section activate.

                                //if donwload is activate for this section, all sub parameter are downloaded too, thus we don't have to download them manually
                                if ((uiStandardRPDOID & 0x80000000) != 0)
                                {
                                    bDownload = false;
                                }

                                break;

                            case 2: // transmission type

                                // A missing transmission type reads as -1. A DCF then falls back
                                // to the default value from the file.
                                int iRPDOTransmissionType = edsFile.ReadIntValue(iRPDOIndex, 0x02, "-1");
                                if (edsFile.IsCANopenDCF && iRPDOTransmissionType == -1)
                                {
                                    iRPDOTransmissionType = edsFile.ReadIntDefaultValue(iRPDOIndex, 0x02, "-1");
                                }

                                // Values 0xF1 to 0xFD, above 0xFF or negative are replaced by
                                // 0xFF. For example, 0xF5 becomes 16#FF, while 0xFE is kept.
                                if (iRPDOTransmissionType > 0xF0 && iRPDOTransmissionType < 0xFE || iRPDOTransmissionType > 0xFF || iRPDOTransmissionType < 0)
                                {
                                    iRPDOTransmissionType = 0xFF;
                                }

                                strValue = "16#" + Convert.ToString(iRPDOTransmissionType, 16).ToUpperInvariant();
                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_TRANSMISSIONTYPE, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(iRPDOIndex, iSubIndex1).GetAccessRight());

                                break;

                            default:
                                break;
                        }
                    }

                    // Fill PDO communication parameter
                    builderStringRef = builder.AddStringRef(null, "RxPDOCommunicationParameter" + Convert.ToString(iRPDOIndex - 0x13FF, 10), "PDO 16#" + Convert.ToString(iRPDOIndex, 16));
                    // The structure id is the index times 0x1000, and its name counts from 1, e.g.
                    // 0x1400 gives "RxPDOCommunicationParameter1".
                    builderParameter = subSectionPdo.AddParameter(iRPDOIndex * 0x1000, CANOpenConstants.CAN_STRUCT_PDO_COMMUNICATION_PARAMETER, builderStringRef, builderValueType);
                    builderParameter.SetAttributeDownload(bDownload);
                    builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                } //foreach
            }

            // The RPDO count is written regardless of the modular branch above, so it is present
            // even when no per-PDO sections exist.
            strValue = Convert.ToString(edsFile.GetNrOfRXPDO(), 10);
            builderParameter = AddParameter(builder, 4, _psRxPDOs, strValue, "std:UINT", null, "NrOfRXPDO", "NrOfSupportedRXPDOs", !CANOpenConstants.Download, !CANOpenConstants.Functional, EdsFiles.AccessType.Constant);


            // RxPDO-Mapping
            IList<int> listAvailableObjects = edsFile.GetAvailableObjects(0x1600, 0x17FF);
            // Mapping objects are looked up in the range 0x1600 to 0x17FF. Their subsections are
            // created only inside the condition below.
            _psRxPDOMapping = AddParameterSection(builder, _psRxPDOs, null, "RxPDOMappings", "RxPDO-Mappings");

            if (!bModularDevice || (bModularDevice && edsFile.IsCANopenDCF))
            {

                // For each exist in list create a index entry and get subindex entrys and mapping objects
                foreach (int iIndex in listAvailableObjects)
                {

                    // read the automapping for each pdo
                    bool bIsMappingConfigurable = false;

                    // Mapping counts as configurable if any tool section has the automap entry
                    // with value "1". Later sections cannot reset it to false.
                    foreach(IniSection section in listToolSection)
                    {
                    // The key uses the communication index in lowercase hex, e.g. mapping 0x1600
                    // looks up "automappdo1400".
                    string strAutoMappPDO = @"automappdo" + (iIndex - 512).ToString("x");
                    IniSectionEntry automapEntry = section.GetSectionEntry(strAutoMappPDO);
                        if (automapEntry != null)
                    {
                            if(automapEntry.GetValue() == "1")
                    {
                        bIsMappingConfigurable = true;
                            }
                        }
                    }

                    String sSectionName = "RxPDOMapping" + Convert.ToString(iIndex - 0x200, 16);
                    String sSectionDescription = "PDO 16#" + Convert.ToString(iIndex - 0x200, 16);

                    // Create a subsection for a RxPDOComParameter
                    IBuilderParameterSection subSectionPdo = AddParameterSection(builder, _psRxPDOMapping, null, sSectionName, sSectionDescription);

                    // Without a known COB-ID the default has bit 31 set. That makes the mappings
                    // non-downloaded, allows the DCF default-mapping fallback and suppresses
                    // channel creation.
                    uint uiCOB = 0x80000000;
                    if (hashGenericPdoCobIds.ContainsKey(iIndex - 0x200))
                    {
                        uiCOB = (uint)hashGenericPdoCobIds[iIndex - 0x200];
                    }

                    // The loop covers subindex 1 up to one less than the non-strict count from
                    // GetSubNumber. The count is re-read on every pass.
                    for (int iSubIndex = 1; iSubIndex <= edsFile.GetSubNumber(iIndex, false) - 1; iSubIndex++)
                    {

                        // If the mapping cannot be read, a DCF with a disabled PDO falls back to
                        // the default mapping from the file. In every other case the out values of
                        // the failed call are used as they are.
                        if (!edsFile.GetMapping(iIndex, iSubIndex, out uiMappingIndex, out uiMappingSubIndex, out uiObjectLength))
                        {
                            if (edsFile.IsCANopenDCF && ((uiCOB & 0x80000000) != 0))
                            {
                                edsFile.GetDefaultMapping(iIndex, iSubIndex, out uiMappingIndex, out uiMappingSubIndex, out uiObjectLength);
                            }
                        }

                        // An all-zero mapping entry (index, subindex and length 0) is skipped, so
                        // no parameter or channel is created for it.
                        if ((uiMappingIndex == 0x0000) && (uiMappingSubIndex == 0x00) && (uiObjectLength == 0x00))
                        {
                            continue;
                        }

                        builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_PDO_MAPPING);

                        strValue = "16#" + Convert.ToString(uiMappingIndex, 16).ToUpperInvariant();
                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_INDEX, strValue);

                        strValue = "16#" + Convert.ToString(uiMappingSubIndex, 16).ToUpperInvariant();
                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_SUBINDEX, strValue);

                        strValue = Convert.ToString(uiObjectLength, 10);
                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_OBJECTLENGTH, strValue);

                        if (edsFile.HasObject((int)uiMappingIndex, (int)uiMappingSubIndex))
                        {
                            sSectionDescription = edsFile.GetObjectName((int)uiMappingIndex, (int)uiMappingSubIndex);
                        }
                        else
                        {
                            sSectionDescription = edsFile.GetObjectName((int)uiMappingIndex, -1);
                        }

                        sSectionName = "RxMapping" + Convert.ToString(iIndex * 0x100 + iSubIndex, 16);

                        builderStringRef = builder.AddStringRef(null, sSectionName, sSectionDescription);

                        // The mapping id follows the index/subindex layout; for example, 0x1600
                        // subindex 2 gives 0x11600020. The address parameter uses +2 and the
                        // channel uses +1.
                        iGlobalIndex1 = 0x1000 * iIndex + 0x10 * iSubIndex + 0x10000000;

                        builderParameter = subSectionPdo.AddParameter(iGlobalIndex1, CANOpenConstants.CAN_STRUCT_PDO_MAPPING, builderStringRef, builderValueType);
                        builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                        builderParameter.SetAttributeOfflineAccess(edsFile.GetAccessType(iIndex, iSubIndex).GetAccessRight());
                        // Mappings are downloaded only when the owning PDO's COB-ID has bit 31
                        // clear.
                        builderParameter.SetAttributeDownload((uiCOB & 0x80000000) != 0 ? false : true);

                        // A configurable mapping gets a hidden DWORD address parameter at id +2.
                        // Its default is the channel id +1 written in decimal, and it is tagged
                        // POINTER_TO_IOCONFIGADDRESS.
                        if (bIsMappingConfigurable)
                        {
                        string strAddressAttribute = "std:DWORD";
                        builderValueType = builder.CreateValueType2(strAddressAttribute);
                            iGlobalIndex1 = 0x1000 * iIndex + 0x10 * iSubIndex + 0x1 + 0x10000000;
                            strValue = iGlobalIndex1.ToString();
                        builderValueType.SetDefaultValue(strValue);

                            iGlobalIndex1 = 0x1000 * iIndex + 0x10 * iSubIndex + 0x2 + 0x10000000;

                            sSectionName = "RxMappingAddress" + Convert.ToString(iIndex * 0x100 + iSubIndex, 16);
                            builderStringRef = builder.AddStringRef(null, sSectionName, sSectionDescription);
                            builderParameter = subSectionPdo.AddParameter(iGlobalIndex1, strAddressAttribute, builderStringRef, builderValueType);
                        builderParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
                        builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                            builderParameter.AddCustomType("POINTER_TO_IOCONFIGADDRESS");
                        }

                        //add bit-channel if listed
                        if (!bModularDevice || !edsFile.IsCANopenDCF)
                        {
                            // Together with the outer condition, channels are created only for
                            // non-modular files. A modular DCF gets mapping entries without
                            // channels.
                            String sDatatype = GetDatatypeForChannel(edsFile, (int)uiMappingIndex, (int)uiMappingSubIndex);


                            // If no datatype is found for subindex 0, the lookup is repeated with
                            // uint.MaxValue. Under the default unchecked conversion the (int) cast
                            // turns that into -1, the whole-object form used by the HasObject and
                            // GetObjectName calls here.
                            if (sDatatype == string.Empty && uiMappingSubIndex == 0)
                            {
                                uiMappingSubIndex = uint.MaxValue;
                                sDatatype = GetDatatypeForChannel(edsFile, (int)uiMappingIndex, (int)uiMappingSubIndex);
                            }

                            if (sDatatype != string.Empty)
                            {
                                // Channels exist only for PDOs whose COB-ID has bit 31 clear,
                                // which excludes disabled PDOs and mappings without a known
                                // COB-ID.
                                if ((uiCOB & 0x80000000) == 0)
                                {
                                    builderValueType = builder.CreateValueType2(sDatatype);
                                    builderValueType.SetDefaultValue("0");

                                    sSectionName = "MappingChannel" + Convert.ToString(iIndex * 0x100 + iSubIndex, 16);
                                    sSectionDescription = edsFile.GetObjectName((int)uiMappingIndex, (int)uiMappingSubIndex);
                                    builderStringRef = builder.AddStringRef(null, sSectionName, sSectionDescription);
                                    iGlobalIndex1 = (0x1000 * iIndex) + (0x010 * iSubIndex) + 0x001 + 0x10000000;
                                    builderParameter = builderConnector.AddParameter(iGlobalIndex1, sDatatype, builderStringRef, builderValueType);
                                    // Receive-PDO mappings become output channels on the main
                                    // connector; transmit-PDO mappings below become input
                                    // channels.
                                    builderParameter.SetAttributeChannel(ChannelType.Output);
                                    builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                                }
                            }
                        }
                    }
                }
                // Clearing here keeps the receive entries out of the transmit lookups. Nothing is
                // added when this branch is skipped, so no clearing is needed then.
                hashGenericPdoCobIds.Clear();
            }

            // TxPDOs
            _psTxPDOs = AddParameterSection(builder, _psPDOs, null, "TxPDOs", "TxPDOs");

            _psAvailableTXPDOs = AddParameterSection(builder, _psTxPDOs, null, "AvailableTxPDOs", "available TxPDOs");

            // The transmit PDOs get the same supported-array parameter and per-PDO handling as the
            // receive ones. Up to six subindexes are evaluated here, so inhibit and event time are
            // also read.
            IList<int> listTPDO = edsFile.GetAvailableTPDOs();
            if(listTPDO.Count > 0)
            {
                builderStringRef = builder.AddStringRef(null, "SupportedTPDOs", "Supported TPDOs");
                string strDataType = string.Format("std:ARRAY[0..{0}] OF WORD", listTPDO.Count - 1);
                string strArrayInit = listTPDO.GetIECArrayInitialization(item => "16#" + item.ToString("X"));

                builderValueType = builder.CreateValueType2(strDataType);
                builderValueType.SetDefaultValue(strArrayInit);

                builderParameter = _psTxPDOs.AddParameter(CANOpenConstants.CAN_PARAMID_SUPPORTED_TPDOS, strDataType, builderStringRef, builderValueType);
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeOfflineAccess(AccessRight.ReadOnly);
                builderParameter.SetAttributeDownload(false);
            }


            if (!bModularDevice || (bModularDevice && edsFile.IsCANopenDCF))
            {

                foreach (int iTPDOIndex in listTPDO)
                {

                    String sSectionName = "PDO0x" + Convert.ToString(iTPDOIndex, 16).ToUpperInvariant();
                    String sSectionDescription = "PDO 16#" + Convert.ToString(iTPDOIndex, 16).ToUpperInvariant();

                    IBuilderParameterSection subSectionPdo = AddParameterSection(builder, _psAvailableTXPDOs, null, sSectionName, sSectionDescription);

                    builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_PDO_COMMUNICATION_PARAMETER);

                    int iSubIndex1;
                    // With the cap at 6, cases 0, 1, 2, 3 and 5 can run. Subindex 4 falls to the
                    // default branch, and a smaller count skips the later cases.
                    int iSubIndexMAX = edsFile.GetSubNumber(iTPDOIndex, true);
                    if (iSubIndexMAX > 6)
                        iSubIndexMAX = 6;

                    // Fill PDO communication properties
                    bool bDownload = true;

                    for (iSubIndex1 = 0; iSubIndex1 < iSubIndexMAX; iSubIndex1++)
                    {

                        switch (iSubIndex1)
                        {

                            case 0: // Highest subindex supported

                                IBuilderValueType builderPDOParameter = builder.CreateValueType2(CANOpenConstants.CAN_BITFIELD_PDO_PARAMETER);

                                strValue = edsFile.GetValue(iTPDOIndex, 0x00);
                                int iBase = CanEdsFile.GetBase(ref strValue);
                                int iTPDOSubNumber = 0;

                                switch (iBase)
                                {
                                    case 16:
                                    case 10:
                                        iTPDOSubNumber = Convert.ToInt32(strValue, iBase);
                                        break;
                                    default:
                                        iTPDOSubNumber = edsFile.GetSubNumber(iTPDOIndex, true);
                                        break;
                                }
                                iTPDOSubNumber = iTPDOSubNumber > 5 ? 2 : iTPDOSubNumber;

                                // As for RPDOs, the availability bitfield reflects whether
                                // subindexes 3 and 5 exist. Unlike RPDOs, inhibit and event time
                                // are filled in by cases 3 and 5 below.
                                strValue = edsFile.HasObject(iTPDOIndex, 0x03) ? "TRUE" : "FALSE";
                                builderPDOParameter.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIMEAVAILABLE, strValue);

                                strValue = edsFile.HasObject(iTPDOIndex, 0x05) ? "TRUE" : "FALSE";
                                builderPDOParameter.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIMEAVAILABLE, strValue);

                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_PARAMETERAVAILABLE, builderPDOParameter).SetAttributeOfflineAccess(AccessRight.ReadOnly);

                                break;

                            case 1: // COBID

                                bool bIsNodeIDAffected = false;
                                strValue = edsFile.GetValue(iTPDOIndex, 0x01);

                                bIsNodeIDAffected = strValue.ToLowerInvariant().Contains("$nodeid");
                                // The COB-ID is resolved exactly as for receive PDOs: 0 falls back
                                // to the default, node-relative text keeps a $NODEID expression,
                                // and anything else is stored as absolute hex.
                                uint uiStandardTPDOID = edsFile.CalcCobID(strValue, bNodeID);

                                if (uiStandardTPDOID == 0)
                                {
                                    //Set default COBID
                                    strValue = GetDefaultPDOCOBID(iTPDOIndex, out uiStandardTPDOID, false);
                                }
                                else if (bIsNodeIDAffected)
                                {
                                    // save as text
                                    strValue = "'$NODEID+16#" + Convert.ToString(edsFile.CalcCobID(strValue), 16) + "'";
                                }
                                else
                                {
                                    strValue = "'16#" + Convert.ToString(uiStandardTPDOID, 16) + "'";
                                }

                                AddParameter(builder, iTPDOIndex * 0x1000 + 1, subSectionPdo, strValue, "std:STRING", null, "GenericPDOCOBID", "Generic COBID", !CANOpenConstants.Download, !CANOpenConstants.Functional, edsFile.GetAccessType(iTPDOIndex, iSubIndex1));

                                hashGenericPdoCobIds.Add(iTPDOIndex, uiStandardTPDOID);

                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_COBID, "16#" + uiStandardTPDOID.ToString("x")).SetAttributeOfflineAccess(edsFile.GetAccessType(iTPDOIndex, iSubIndex1).GetAccessRight());

                                //The param section disable flag will disable all the pdo connector disable flag, disabling this section will cause some problem on some
                                //master, thus we keep the param section activate.

                                //if donwload is activate for this section, all sub parameter are downloaded too, thus we don't have to download them manually
                                if ((uiStandardTPDOID & 0x80000000) != 0)
                                {
                                    bDownload = false;
                                }

                                break;

                            case 2: // TransmissionType

                                // As for RPDOs, a DCF falls back to the file's default value when
                                // the transmission type is missing.
                                int iTPDOTransmissionType = edsFile.ReadIntValue(iTPDOIndex, 0x02, "-1");
                                if (edsFile.IsCANopenDCF && iTPDOTransmissionType == -1)
                                {
                                    iTPDOTransmissionType = edsFile.ReadIntDefaultValue(iTPDOIndex, 0x02, "-1");;
                                }

                                // The transmit range is wider than the receive one: 0xFC and 0xFD
                                // are kept. Values 0xF1 to 0xFB, above 0xFF or negative become
                                // 0xFF.
                                if (iTPDOTransmissionType < 0 || (iTPDOTransmissionType > 0xF0 && iTPDOTransmissionType < 0xFC || iTPDOTransmissionType > 0xFF))
                                {
                                    iTPDOTransmissionType = 0xFF;
                                }

                                strValue = "16#" + Convert.ToString(iTPDOTransmissionType, 16).ToUpperInvariant();
                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_TRANSMISSIONTYPE, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(iTPDOIndex, iSubIndex1).GetAccessRight());

                                break;

                            case 3: // InhibitTime

                                // A negative inhibit time, not only -1, triggers the DCF default
                                // lookup. Any value still negative afterwards is written as 0.
                                int iTPDOInhibitTime = edsFile.ReadIntValue(iTPDOIndex, 0x03, "-1");
                                if (edsFile.IsCANopenDCF && iTPDOInhibitTime < 0)
                                {
                                    iTPDOInhibitTime = edsFile.ReadIntDefaultValue(iTPDOIndex, 0x03, "-1");
                                }

                                if (iTPDOInhibitTime < 0)
                                {
                                    iTPDOInhibitTime = 0;
                                }

                                strValue = Convert.ToString(iTPDOInhibitTime, 10);
                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIME, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(iTPDOIndex, iSubIndex1).GetAccessRight());

                                break;

                            // The event time falls back to the DCF default only for exactly -1.
                            // Any remaining negative value becomes 0.
                            case 5: // EventTime
                                int iTPDOEventTime = edsFile.ReadIntValue(iTPDOIndex, 0x05, "-1");
                                if (edsFile.IsCANopenDCF && iTPDOEventTime == -1)
                                {
                                    iTPDOEventTime = edsFile.ReadIntDefaultValue(iTPDOIndex, 0x05, "-1");;
                                }

                                if (iTPDOEventTime < 0)
                                {
                                    iTPDOEventTime = 0;
                                }

                                strValue = Convert.ToString(iTPDOEventTime, 10);
                                builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIME, strValue).SetAttributeOfflineAccess(edsFile.GetAccessType(iTPDOIndex, iSubIndex1).GetAccessRight());

                                break;

                            default:
                                break;

                        } //switch
                    } //for

                    // Fill PDO communication parameter
                    builderStringRef = builder.AddStringRef(null, "TxPDOCommunicationParameter" + Convert.ToString(iTPDOIndex - 0x17FF, 10), "PDO 16#" + Convert.ToString(iTPDOIndex, 16));
                    // The name counts from 1, e.g. 0x1800 gives "TxPDOCommunicationParameter1".
                    // The id is 0x1800000, and the download flag again depends on bit 31 of the
                    // COB-ID.
                    builderParameter = subSectionPdo.AddParameter(iTPDOIndex * 0x1000, CANOpenConstants.CAN_STRUCT_PDO_COMMUNICATION_PARAMETER, builderStringRef, builderValueType);

                    builderParameter.SetAttributeDownload(bDownload);
                    builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);

                } //foreach
            }

            strValue = Convert.ToString(edsFile.GetNrOfTXPDO(), 10);
            builderParameter = AddParameter(builder, 5, _psTxPDOs, strValue, "std:UINT", null, "NrOfTXPDO", "NrOfSupportedTXPDOs", !CANOpenConstants.Download, !CANOpenConstants.Functional, EdsFiles.AccessType.Constant);


            // TxPDO- Mapping
            listAvailableObjects = edsFile.GetAvailableObjects(0x1A00, 0x1BFF);

            // Transmit mappings are read from 0x1A00 to 0x1BFF and are matched to communication
            // objects 0x1800 and up by subtracting 0x200.
            _psTxPDOMapping = AddParameterSection(builder, _psTxPDOs, null, "TxPDOMappings", "TxPDO-Mappings");

            if (!bModularDevice || (bModularDevice && edsFile.IsCANopenDCF))
            {
                foreach (int iIndex in listAvailableObjects)
                {
                    bool bIsMappingConfigurable = false;

                    foreach (IniSection section in listToolSection)
                    {
                        string strAutoMappPDO = @"automappdo" + (iIndex - 512).ToString("x");
                        IniSectionEntry automapEntry = section.GetSectionEntry(strAutoMappPDO);
                        if (automapEntry != null)
                        {
                            if (automapEntry.GetValue() == "1")
                            {
                                bIsMappingConfigurable = true;
                            }
                        }
                    }

                    String sSectionName = "TxPDOMapping" + Convert.ToString(iIndex - 0x200, 16);
                    String sSectionDescription = "PDO 16#" + Convert.ToString(iIndex - 0x200, 16);

                    // Create a subsection for a TxPDOComParameter
                    IBuilderParameterSection subSectionPdo = AddParameterSection(builder, _psTxPDOMapping, null, sSectionName, sSectionDescription);

                    // As for receive mappings, an unknown communication object leaves bit 31 set,
                    // which blocks download and channel creation.
                    uint uiCOB = 0x80000000;
                    if (hashGenericPdoCobIds.ContainsKey(iIndex - 0x200))
                    {
                        uiCOB = (uint)hashGenericPdoCobIds[iIndex - 0x200];
                    }

                    for (int iSubIndex = 1; iSubIndex <= edsFile.GetSubNumber(iIndex, false) - 1; iSubIndex++)
                    {

                        if (!edsFile.GetMapping(iIndex, iSubIndex, out uiMappingIndex, out uiMappingSubIndex, out uiObjectLength))
                        {
                            if (edsFile.IsCANopenDCF && ((uiCOB & 0x80000000) != 0))
                            {
                                edsFile.GetDefaultMapping(iIndex, iSubIndex, out uiMappingIndex, out uiMappingSubIndex, out uiObjectLength);
                            }
                        }

                        if ((uiMappingIndex == 0x0000) && (uiMappingSubIndex == 0x00) && (uiObjectLength == 0x00))
                        {
                            continue;
                        }

                        builderValueType = builder.CreateValueType2(CANOpenConstants.CAN_STRUCT_PDO_MAPPING);
                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_INDEX, "16#" + Convert.ToString(uiMappingIndex, 16).ToUpperInvariant());
                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_SUBINDEX, "16#" + Convert.ToString(uiMappingSubIndex, 16).ToUpperInvariant());
                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_OBJECTLENGTH, Convert.ToString(uiObjectLength, 10));

                        if (edsFile.HasObject((int)uiMappingIndex, (int)uiMappingSubIndex))
                        {
                            sSectionDescription = edsFile.GetObjectName((int)uiMappingIndex, (int)uiMappingSubIndex);
                        }
                        else
                        {
                            sSectionDescription = edsFile.GetObjectName((int)uiMappingIndex, -1);
                        }

                        // The id layout matches the receive side, e.g. 0x1A00 subindex 1 gives
                        // 0x11A00010.
                        iGlobalIndex1 = 0x1000 * iIndex + 0x10 * iSubIndex + 0x10000000;
                        sSectionName = "TxMapping" + Convert.ToString(iIndex * 0x100 + iSubIndex, 16);
                        builderStringRef = builder.AddStringRef(null, sSectionName, sSectionDescription);
                        builderParameter = subSectionPdo.AddParameter(iGlobalIndex1, CANOpenConstants.CAN_STRUCT_PDO_MAPPING, builderStringRef, builderValueType);
                        builderParameter.SetAttributeOfflineAccess(edsFile.GetAccessType(iIndex, iSubIndex).GetAccessRight());
                        builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                        builderParameter.SetAttributeDownload((uiCOB & 0x80000000) != 0 ? false : true);
                        if (bIsMappingConfigurable)
                        {
                            String strAddressAttribute = "std:DWORD";
                            builderValueType = builder.CreateValueType2(strAddressAttribute);
                            iGlobalIndex1 = 0x1000 * iIndex + 0x10 * iSubIndex + 0x1 + 0x10000000;
                            strValue = iGlobalIndex1.ToString();
                            builderValueType.SetDefaultValue(strValue);

                            iGlobalIndex1 = 0x1000 * iIndex + 0x10 * iSubIndex + 0x2 + 0x10000000;

                            sSectionName = "TxMappingAddress" + Convert.ToString(iIndex * 0x100 + iSubIndex, 16);
                            builderStringRef = builder.AddStringRef(null, sSectionName, sSectionDescription);
                            builderParameter = subSectionPdo.AddParameter(iGlobalIndex1, strAddressAttribute, builderStringRef, builderValueType);
                            builderParameter.SetAttributeOfflineAccess(AccessRight.Invisible);
                            builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                            builderParameter.AddCustomType("POINTER_TO_IOCONFIGADDRESS");
                        }


                        //add bit-channel if listed
                        if (!bModularDevice || !edsFile.IsCANopenDCF)
                        {
                            // The same subindex-0 retry with -1 is used here before the input
                            // channel is created.
                            String sDatatype = GetDatatypeForChannel(edsFile, (int)uiMappingIndex, (int)uiMappingSubIndex);

                            if (sDatatype == string.Empty && uiMappingSubIndex == 0)
                            {
                                uiMappingSubIndex = uint.MaxValue;
                                sDatatype = GetDatatypeForChannel(edsFile, (int)uiMappingIndex, (int)uiMappingSubIndex);
                            }

                            if (sDatatype != string.Empty)
                            {
                                if ((uiCOB & 0x80000000) == 0)
                                {
                                    builderValueType = builder.CreateValueType2(sDatatype);
                                    builderValueType.SetDefaultValue("0");

                                    iGlobalIndex1 = (0x1000 * iIndex) + (0x010 * iSubIndex) + 0x001 + 0x10000000;
                                    sSectionName = "MappingChannel" + Convert.ToString(iIndex * 0x100 + iSubIndex, 16);
                                    sSectionDescription = edsFile.GetObjectName((int)uiMappingIndex, (int)uiMappingSubIndex);
                                    builderStringRef = builder.AddStringRef(null, sSectionName, sSectionDescription);
                                    builderParameter = builderConnector.AddParameter(iGlobalIndex1, sDatatype, builderStringRef, builderValueType);
                                    builderParameter.SetAttributeChannel(ChannelType.Input);
                                    builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                                }
                            }
                        }
                    }
                }
                // Clearing leaves the table empty after both mapping passes.
                hashGenericPdoCobIds.Clear();
            }

            IBuilderParameterSection sdoSection = null;

            sdoSection = AddParameterSection(builder, builderConnector, null, "SDOs", "SDOs");

            // SDO entries come from three lists: user entries sent before configuration, DCF
            // entries, and user entries from the master side.
            List<String> listSDODevice = new List<string>();
            List<String> listSDOUserSlave = new List<string>();
            List<String> listSDOUserMaster = new List<string>();

            listSDOUserSlave = CANopenHelper.GetUserSDO(true, listToolSection);
            listSDOUserMaster = CANopenHelper.GetUserSDO(false, listToolSection);

            // DCF entries are used only when DCF support is enabled. Entries that also appear in a
            // user list are removed so they are not listed twice; List.Remove drops one matching
            // occurrence per call.
            if (edsFile.IsCANopenDCF && EDSConverterCustomization.IsDCFSupported)
            {
                listSDODevice = CANopenHelper.GetDCFSDOList(edsFile);

                foreach (string str in listSDOUserSlave)
                {
                    listSDODevice.Remove(str);
                }

                foreach (string str in listSDOUserMaster)
                {
                    listSDODevice.Remove(str);
                }
            }

            // The timeout parameter exists only if the tool sections give a value above 0, in
            // microseconds.
            uint uiSDOTimeout = 0;
            if (CANopenHelper.GetSDOTimeout(listToolSection, out uiSDOTimeout))
            {
                if (sdoSection != null)
                {
                    if (uiSDOTimeout > 0)
                    {
                        IBuilderStringRef builderStringRefUnit = builder.AddStringRef(null, "unit_us", "us");

                        // Parameter 17 is downloaded unless it equals 1000000 µs, the 1 s default
                        // named in the following comment.
                        IBuilderParameter builderparameterSDOTimeout = AddParameter(builder, 17, sdoSection, uiSDOTimeout.ToString(), "std:UDINT", null, "SDO_Timeout", CANOpenConstants.CAN_PARAMETER_SDOTIMEOUT, true, false, EdsFiles.AccessType.ReadWriteConfigurationManager);

                        builderparameterSDOTimeout.SetUnit(builderStringRefUnit);

                        // do not download if it has the default value 1sec.
                        builderparameterSDOTimeout.SetAttributeDownload(uiSDOTimeout == 1000000 ? false : true);
                    }
                }
            }

            // insert SDOParameters
            if (sdoSection != null)
            {
                string strSDOStructureDataType = string.Empty;
                int iSDOCounter = 0;


                // The three lists are handled in a fixed order: user slave, device, user master.
                // Parameter ids are numbered consecutively across all of them.
                for (int iSection = 0; iSection < 3; iSection++)
                {
                    List<string> listSDO;
                    if (iSection == 0)
                    {
                        listSDO = listSDOUserSlave;
                    }
                    else if (iSection == 1)
                    {
                        listSDO = listSDODevice;
                    }
                    else
                    {
                        listSDO = listSDOUserMaster;
                    }

                    foreach (string strSDOBase in listSDO)
                    {
                        int iSDOIndex = 0;
                        int iSDOSubIndex = 0;

                        // Entries of the form "XXXXsubYY" are split into a hex index and a hex
                        // subindex, e.g. "6200sub1" gives 0x6200 and 1. The "sub" match is
                        // case-sensitive, and a failed parse leaves 0.
                        if (strSDOBase.Contains("sub"))
                        {
                            char[] delimiter = new char[] {','};
                            string[] split = strSDOBase.Replace("sub", ",").Split(delimiter);
                            if (split.Length == 2)
                            {
                                int.TryParse(split[0], System.Globalization.NumberStyles.AllowHexSpecifier, null, out iSDOIndex);
                                int.TryParse(split[1], System.Globalization.NumberStyles.AllowHexSpecifier, null, out iSDOSubIndex);
                            }

                        }
                        else
                        {
                            // An entry without "sub" refers to the object itself, passed on as
                            // subindex -1.
                            int.TryParse(strSDOBase, System.Globalization.NumberStyles.AllowHexSpecifier, null, out iSDOIndex);
                            iSDOSubIndex = -1;
                        }

                        if (edsFile.HasObject(iSDOIndex, iSDOSubIndex))
                        {
                            AccessType atCurrSDOInfo = edsFile.GetAccessType(iSDOIndex, iSDOSubIndex);

                            // Objects with constant access are skipped and produce no SDO.
                            if (atCurrSDOInfo != AccessType.Constant)
                            {
                                string sSDOValue = edsFile.GetValue(iSDOIndex, iSDOSubIndex).ToLowerInvariant();
                                string sObjectName = edsFile.GetObjectName(iSDOIndex, iSDOSubIndex);

                                // The value is lower-cased first, so both "0x" and "0X" prefixes
                                // become the IEC "16#" form, e.g. "0x1F" becomes "16#1f".
                                if (sSDOValue.Contains("0x"))
                                {
                                    sSDOValue = sSDOValue.Replace("0x", "16#");
                                }

                                if (!string.IsNullOrEmpty(sSDOValue))
                                {
                                    int iObjectDataTypeIndex = edsFile.GetDataTypeIndex(iSDOIndex, iSDOSubIndex);
                                    int iBitSize = 0;
                                    // Only boolean, 8-, 16- and 32-bit integer and 32-bit real
                                    // types get a size. Every other type stays at 0 and is skipped
                                    // by the next check.
                                    switch (iObjectDataTypeIndex)
                                    {
                                        case (int)eEdsDataTypeIndex.BOOLEAN:
                                            iBitSize = 1;
                                            break;
                                        case (int)eEdsDataTypeIndex.INTEGER8:
                                        case (int)eEdsDataTypeIndex.UNSIGNED8:
                                            iBitSize = 8;
                                            break;
                                        case (int)eEdsDataTypeIndex.INTEGER16:
                                        case (int)eEdsDataTypeIndex.UNSIGNED16:
                                            iBitSize = 16;
                                            break;
                                        case (int)eEdsDataTypeIndex.INTEGER32:
                                        case (int)eEdsDataTypeIndex.UNSIGNED32:
                                        case (int)eEdsDataTypeIndex.REAL32:
                                            iBitSize = 32;
                                            break;

                                        default:
                                            break;
                                    }

                                    if (iBitSize > 0 && iBitSize <= 32)
                                    {
                                        bool bSigned = false;

                                        strSDOStructureDataType = "localTypes:Struct_SDOParameters";
                                        // Each accepted entry gets id 0x20001000 plus its running
                                        // count, e.g. the third SDO gets 0x20001002. Its name uses
                                        // the count from 1.
                                        iGlobalIndex1 = 0x20001000 + iSDOCounter;
                                        builderValueType = builder.CreateValueType2(strSDOStructureDataType);

                                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_INDEX, "16#" + iSDOIndex.ToString("x"));
                                        if (iSDOSubIndex == -1)
                                        {
                                            builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_SUBINDEX, "16#0");
                                        }
                                        else
                                        {
                                            builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_SUBINDEX, "16#" + iSDOSubIndex.ToString("x"));
                                        }
                                        builderStringRef = builder.AddStringRef(null, "AutomapSDO" + (iSDOCounter + 1), sObjectName);

                                        // A real value is not stored in the structure; the
                                        // structure holds "0" and a separate REAL parameter at id
                                        // +0x10000 holds the value with a dot as decimal
                                        // separator, e.g. "1,5" becomes "1.5".
                                        if (iObjectDataTypeIndex == (int) eEdsDataTypeIndex.REAL32)
                                        {
                                            builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_VALUE, "0");
                                            IBuilderValueType builderValueType2 = builder.CreateValueType2("std:REAL");
                                            sSDOValue = sSDOValue.Replace(',','.');
                                            builderValueType2.SetDefaultValue(sSDOValue);
                                            sdoSection.AddParameter(iGlobalIndex1 + 0x10000, "std:REAL",  builderStringRef, builderValueType2);
                                        }
                                        else
                                        {
                                            if (iObjectDataTypeIndex == (int) eEdsDataTypeIndex.INTEGER8 || iObjectDataTypeIndex == (int) eEdsDataTypeIndex.INTEGER16 ||
                                                iObjectDataTypeIndex == (int) eEdsDataTypeIndex.INTEGER32)
                                            {
                                                bSigned = true;
                                                // A signed decimal value is reinterpreted as
                                                // unsigned 32-bit text. Under the default unchecked
                                                // conversion, "-1" becomes "4294967295". An
                                                // unparseable value becomes "0", and hex values are
                                                // left unchanged.
                                                if (!sSDOValue.StartsWith("16#"))
                                                {
                                                    int iSigned = 0;
                                                    UInt32 iUnsigned = 0;
                                                    int.TryParse(sSDOValue , out iSigned);
                                                    iUnsigned = (UInt32) iSigned;
                                                    sSDOValue = iUnsigned.ToString();
                                                }

                                            }
                                            builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_VALUE, sSDOValue);
                                        }
                                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_SIZE, iBitSize.ToString());
                                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_ABORTIFERROR, "FALSE");
                                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_JUMPTOLINE, "FALSE");
                                        builderValueType.AddElementValue(CANOpenConstants.CAN_PARAMETER_SDO_LINE, "16#0");

                                        builderParameter = sdoSection.AddParameter(iGlobalIndex1, strSDOStructureDataType, builderStringRef, builderValueType);
                                        builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
                                        // Entries from the user slave list are tagged
                                        // SendBeforeConfig. Signed types are tagged Signed so the
                                        // raw value can be interpreted.
                                        if (iSection == 0)
                                        {
                                            builderParameter.AddCustomType("SendBeforeConfig");
                                        }

                                        if (bSigned)
                                        {
                                            builderParameter.AddCustomType("Signed");
                                        }
                                        // The counter grows only for entries actually added, so
                                        // ids stay contiguous even when objects are skipped.
                                        iSDOCounter++;
                                    }
                                }
                            }
                        }
                    }
                }

                // The final count is stored as parameter 0x20000000, so it always equals the
                // number of SDO structure parameters created above.
                strSDOStructureDataType = "std:UINT";
                builderValueType = builder.CreateValueType2(strSDOStructureDataType);
                builderValueType.SetDefaultValue(iSDOCounter.ToString());
                builderStringRef = builder.AddStringRef(null, "NumberOfSDOParameters", "Number of SDO");
                iGlobalIndex1 = 0x20000000;
                builderParameter = sdoSection.AddParameter(iGlobalIndex1, strSDOStructureDataType, builderStringRef, builderValueType);
                builderParameter.SetAttributeOnlineAccess(AccessRight.ReadOnly);
            }

            // create modules
            if (edsFile.bHasModules && edsFile.Modules.Count > 0)
            {
                IBuilderStringRef builderStringRefInterfaceName = builder.AddStringRef(null, "CANopen-Module", "CANopen-Module");
                IBuilderVarAdapter varAdapter = builderDevice2.CreateVarAdapter();
                // The parent connector accepts up to 255 modules. Its type string equals the one
                // given to each module's child connector, which is what lets the modules connect.
                varAdapter.SetMax(255);
                IBuilderConnector2 gateWayConnector = builderDevice2.AddConnector2(0x101, "CANopen.Module." + edsFile.DeviceID + "." + strDeviceVersion, varAdapter);
                gateWayConnector.SetConnectorRole(ConnectorRole.Parent);
                gateWayConnector.SetConnectorId(2);
                gateWayConnector.SetHostPath(0);
                gateWayConnector.SetInterfaceName(builderStringRefInterfaceName);

                if(gateWayConnector is IBuilderConnector4)
                    ( gateWayConnector as IBuilderConnector4 ).SetHideInStatusPage(true);

                // Modules are numbered from 1 in the file, but their device ids and name keys are
                // zero-based, e.g. the first module is added as "0".
                for (int iMax = edsFile.GetNrOfSupportedModules(), iIndex = 1; iIndex <= iMax; iIndex++)
                {
                    IBuilderStringRef builderStringRefModuleName = builder.AddStringRef(null, System.Convert.ToString(iIndex - 1, 10) + ".ModelName", edsFile.GetProductNameOfModule(iIndex));
                    IBuilderStringRef builderStringRefModuleDesc = builder.AddStringRef(null, "Module" + iIndex.ToString() + ".Desc", "CANopen-Module for CAN-Device " + edsFile.GetProductName() + " imported from " + edsFile.GetFileName());
                    IBuilderStringRef builderStringRefModuleVendor = builder.AddStringRef(null, "Vendor", edsFile.GetVendorName());
                    IBuilderDeviceInfo builderModuleDeviceInfo = builder.CreateDeviceInfo(builderStringRefModuleName, builderStringRefModuleDesc, builderStringRefModuleVendor, edsFile.GetOrderCodeFromModule(iIndex), null, null);

                    IBuilderModuleDevice2 builderModuleDevice = builder.AddModuleDevice2(System.Convert.ToString(iIndex - 1, 10), builderModuleDeviceInfo);
                    IBuilderSlotAdapter slotAdapterModule = builderModuleDevice.CreateSlotAdapter(1, false);

                    // Each module's connector is a child with connector id 1 and host path -1. It
                    // shares the module interface name and gets the same EDS file reference as the
                    // main device.
                    IBuilderConnector2 builderConnectorModule = (IBuilderConnector2)builderModuleDevice.AddConnector(CANOpenConstants.CAN_MODULE, "CANopen.Module." + edsFile.DeviceID + "." + strDeviceVersion, slotAdapterModule);
                    builderConnectorModule.SetConnectorId(1);
                    builderConnectorModule.SetConnectorRole(ConnectorRole.Child);
                    builderConnectorModule.SetHostPath(-1);
                    builderConnectorModule.SetInterfaceName(builderStringRefInterfaceName);

                    builderModuleDeviceInfo.AddFileRef(CANOpenConstants.FILEKEY_COMMON_EDS, builderFileRefEds);
                }
            }

            // The driver info decides which library and function block instance the runtime uses
            // for this device.
            IBuilderExtendedDriverInfo3 info = builderConnector.SetExtendedDriverInfo(false) as IBuilderExtendedDriverInfo3;
            // Safety devices are using FB instances from the CanOpenStackUnsafe library
            if (bSafety)
            {
                // Safety devices use the function block from the unsafe CANopen stack library and
                // additionally get a safety connector.
                info.AddRequiredLib(CANOpenConstants.REQUIREDLIB_CANOPENSTACKUNSAFE, CANOpenConstants.REQUIREDLIB_CANOPENSTACKUNSAFE_VENDOR, CANOpenConstants.REQUIREDLIB_CANOPENSTACKUNSAFE_VERSION, CANOpenConstants.REQUIREDLIB_CANOPENSTACKUNSAFE_IDENTIFIER, CANOpenConstants.REQUIREDLIB_CANOPENSTACKUNSAFE).AddFBInstance(CANOpenConstants.UNSAFEREMOTEDEVICE_FB_NAME, CANOpenConstants.UNSAFEREMOTEDEVICE_FB_BASENAME).SetInitialize(CANOpenConstants.UNSAFEREMOTEDEVICE_FB_INITIALIZE_METHOD);

                CreateSafetyConnector(builder, builderDevice2, edsFile);
            }
            else // ... all others need the CanConfig library to create there FB instance
            {
                IBuilderLib libCanConfig = info.AddRequiredLib(CANOpenConstants.REQUIREDLIB_CANCONFIG, CANOpenConstants.REQUIREDLIB_CANCONFIG_VENDOR, CANOpenConstants.REQUIREDLIB_CANCONFIG_VERSION, CANOpenConstants.REQUIREDLIB_CANCONFIG, CANOpenConstants.REQUIREDLIB_CANCONFIG);

                // The diagnosis variant of the function block is used only if the library builder
                // implements IBuilderLib2 and diagnosis instances are enabled. Otherwise the plain
                // instance is added, and its initialize method is set only if an instance was
                // returned.
                IBuilderFB builderFB = null;

                // check for builder version number here ...
                if(libCanConfig is IBuilderLib2 && EDSConverterCustomization.CreateDiagInstances)
                    builderFB = ( libCanConfig as IBuilderLib2 ).AddFBInstance(CANOpenConstants.REMOTEDEVICE_FB_NAME, CANOpenConstants.REMOTEDEVICE_FB_NAME_Diag, CANOpenConstants.REMOTEDEVICE_FB_BASENAME);
                else
                    builderFB = libCanConfig.AddFBInstance(CANOpenConstants.REMOTEDEVICE_FB_NAME, CANOpenConstants.REMOTEDEVICE_FB_BASENAME);

                if (builderFB != null)
                {
                    builderFB.SetInitialize(CANOpenConstants.REMOTEDEVICE_FB_INITIALIZE_METHOD);
                }
            }
            // The builder holds the complete description; the caller gets it as IBuilder2.
            return builder;
        }
	}
#endregion
}
