// Stand-in for the host's device description builder interfaces: the calls a converter plug-in makes
// to describe a device (types, strings, files, devices, connectors, parameters, driver info).
// The implementation is DeviceDescriptionBuilder.cs.
using System;
using System.IO;

namespace PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public interface IBuilder
    {
        IBuilderFileRef AddFileRef(string language, string fileRefNamespace, string identifier, string localFile);
    }

    public interface IBuilder2 : IBuilder
    {
        void SetStringsNamespace(string ns);
        void SetTypesNamespace(string ns);
        void SetFilesNamespace(string ns);
        IBuilderStringRef AddStringRef(string language, string identifier, string text);
        void AddRangeType(string name, string baseType, string min, string max, string defaultValue);
        IBuilderStructType AddStructType(string name);
        IBuilderBitfieldType AddBitfieldType(string name, string baseType);
        IBuilderValueType CreateValueType(string type);
        IBuilderDeviceIdentification CreateDeviceIdentification(int type, string id, string version);
        IBuilderDeviceInfo CreateDeviceInfo(IBuilderStringRef name, IBuilderStringRef description,
            IBuilderStringRef vendor, string orderNumber, IBuilderFileRef image, IBuilderFileRef icon);
        IBuilderDevice2 CreateDevice2(bool hideInCatalogue, IBuilderDeviceIdentification ident, IBuilderDeviceInfo info);
        void BuildDeviceDescription(Stream stream);
    }

    public interface IBuilder5 : IBuilder2
    {
        void SetImportPluginVersion(Version version);
    }

    public interface IBuilder7 : IBuilder5
    {
        IBuilderValueType2 CreateValueType2(string type);
        IBuilderEnumType AddEnumType(string name, string baseType);
        IBuilderModuleDevice2 AddModuleDevice2(string moduleId, IBuilderDeviceInfo info);
    }

    public interface IBuilderStringRef { }

    public interface IBuilderFileRef { }

    public interface IBuilderDeviceIdentification { }

    public interface IBuilderDeviceInfo
    {
        void AddFileRef(string key, IBuilderFileRef fileRef);
    }

    public interface IBuilderDeviceInfo2 : IBuilderDeviceInfo
    {
        void AddSubCategory(IBuilderStringRef name, string id);
    }

    public interface IBuilderValueType
    {
        void SetDefaultValue(string value);
        IBuilderElementValue AddElementValue(string element, string value);
    }

    public interface IBuilderValueType2 : IBuilderValueType
    {
        IBuilderElementValue AddElementValue(string element, IBuilderValueType value);
    }

    public interface IBuilderElementValue
    {
        void SetAttributeOfflineAccess(AccessRight access);
    }

    public interface IBuilderComponent
    {
        void SetUnit(IBuilderStringRef unit);
    }

    public interface IBuilderStructType
    {
        IBuilderComponent AddComponent(string identifier, string type, IBuilderValueType defaultValue, IBuilderStringRef visibleName);
    }

    public interface IBuilderBitfieldType
    {
        IBuilderComponent AddComponent(string identifier, string type, IBuilderValueType defaultValue, IBuilderStringRef visibleName);
    }

    public interface IBuilderEnumType
    {
        void AddEnum(string identifier, IBuilderValueType value, IBuilderStringRef visibleName);
    }

    public interface IBuilderAdapter { }

    public interface IBuilderSlotAdapter : IBuilderAdapter { }

    public interface IBuilderVarAdapter : IBuilderAdapter
    {
        void SetMax(int max);
    }

    public interface IBuilderAddConnector
    {
        IBuilderConnector AddConnector(int moduleType, string interfaceType, IBuilderAdapter adapter);
    }

    public interface IBuilderDevice2 : IBuilderAddConnector
    {
        IBuilderSlotAdapter CreateSlotAdapter(int count, bool allowEmpty);
        IBuilderVarAdapter CreateVarAdapter();
        IBuilderConnector2 AddConnector2(int moduleType, string interfaceType, IBuilderAdapter adapter);
    }

    public interface IBuilderModuleDevice2 : IBuilderAddConnector
    {
        IBuilderSlotAdapter CreateSlotAdapter(int count, bool allowEmpty);
    }

    public interface IBuilderAddParameter
    {
        IBuilderParameter AddParameter(int parameterId, string type, IBuilderStringRef name, IBuilderValueType defaultValue);
        IBuilderParameterSection AddParameterSection(IBuilderStringRef name);
    }

    public interface IBuilderParameterSection : IBuilderAddParameter { }

    public interface IBuilderSetExtendedDriverInfo
    {
        IBuilderExtendedDriverInfo SetExtendedDriverInfo(bool needsBusCycle);
    }

    public interface IBuilderConnector : IBuilderAddParameter, IBuilderSetExtendedDriverInfo
    {
        void SetInterfaceName(IBuilderStringRef name);
        void SetConnectorRole(ConnectorRole role);
        void SetExplicit(bool isExplicit);
        void SetHostPath(int hostPath);
        void SetConnectorId(int id);
    }

    public interface IBuilderConnector2 : IBuilderConnector { }

    public interface IBuilderConnector4 : IBuilderConnector2
    {
        void SetHideInStatusPage(bool hide);
    }

    public interface IBuilderConnector7 : IBuilderConnector4 { }

    public interface IBuilderSetDescription
    {
        void SetDescription(IBuilderStringRef description);
    }

    public interface IBuilderAddCustomType
    {
        void AddCustomType(string customType);
    }

    public interface IBuilderParameter : IBuilderSetDescription, IBuilderAddCustomType
    {
        void SetAttributeOfflineAccess(AccessRight access);
        void SetAttributeOnlineAccess(AccessRight access);
        void SetAttributeDownload(bool download);
        void SetAttributeFunctional(bool functional);
        void SetAttributeChannel(ChannelType channel);
        void SetUnit(IBuilderStringRef unit);
    }

    public interface IBuilderParameter2 : IBuilderParameter
    {
        void SetAttributeDiag(DiagType diag);
    }

    public interface IBuilderExtendedDriverInfo
    {
        IBuilderLib AddRequiredLib(string libName, string vendor, string version, string identifier, string placeholderLib);
    }

    public interface IBuilderExtendedDriverInfo3 : IBuilderExtendedDriverInfo { }

    public interface IBuilderLib
    {
        IBuilderFB AddFBInstance(string fbName, string baseName);
    }

    public interface IBuilderLib2 : IBuilderLib
    {
        IBuilderFB AddFBInstance(string fbName, string fbNameDiag, string baseName);
    }

    public interface IBuilderFB
    {
        void SetInitialize(string methodName);
    }
}
