// Stand-in for the host's device description builder: records every builder call and writes the
// whole description as XML, in a plain vocabulary taken from the builder calls.
// Parts that can still change after they are handed on (value types and what holds them) are kept
// as objects and rendered when BuildDeviceDescription runs; the others are kept as XML right away.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public class DeviceDescriptionBuilder : IBuilder7
    {
        private readonly XElement _types = new XElement("Types");
        private readonly List<Func<XElement>> _typeList = new List<Func<XElement>>();
        private readonly XElement _strings = new XElement("Strings");
        private readonly XElement _files = new XElement("Files");
        private readonly List<Device> _devices = new List<Device>();
        private readonly List<Device> _modules = new List<Device>();
        private Version _importPluginVersion;

        public void SetStringsNamespace(string ns) => _strings.SetAttributeValue("namespace", ns);
        public void SetTypesNamespace(string ns) => _types.SetAttributeValue("namespace", ns);
        public void SetFilesNamespace(string ns) => _files.SetAttributeValue("namespace", ns);
        public void SetImportPluginVersion(Version version) => _importPluginVersion = version;

        public IBuilderStringRef AddStringRef(string language, string identifier, string text)
        {
            _strings.Add(new XElement("String", Attr("identifier", identifier), Attr("language", language), text));
            return new StringRef { Identifier = identifier, Text = text };
        }

        public IBuilderFileRef AddFileRef(string language, string fileRefNamespace, string identifier, string localFile)
        {
            var file = new FileRef { Namespace = fileRefNamespace, Identifier = identifier, LocalFile = localFile };
            _files.Add(With(file.Xml("File"), Attr("language", language)));
            return file;
        }

        public void AddRangeType(string name, string baseType, string min, string max, string defaultValue)
        {
            var range = new XElement("RangeType", Attr("name", name), Attr("baseType", baseType),
                new XElement("Min", min), new XElement("Max", max), new XElement("Default", defaultValue));
            _typeList.Add(() => range);
        }

        public IBuilderStructType AddStructType(string name) => AddType(new ComplexType("StructType", name, null));
        public IBuilderBitfieldType AddBitfieldType(string name, string baseType) => AddType(new ComplexType("BitfieldType", name, baseType));
        public IBuilderEnumType AddEnumType(string name, string baseType) => AddType(new ComplexType("EnumType", name, baseType));

        private ComplexType AddType(ComplexType type)
        {
            _typeList.Add(type.Render);
            return type;
        }

        public IBuilderValueType CreateValueType(string type) => new ValueType { Type = type };
        public IBuilderValueType2 CreateValueType2(string type) => new ValueType { Type = type };

        public IBuilderDeviceIdentification CreateDeviceIdentification(int type, string id, string version)
        {
            return new DeviceIdentification
            {
                Xml = new XElement("DeviceIdentification", new XElement("Type", type), new XElement("Id", id), new XElement("Version", version))
            };
        }

        public IBuilderDeviceInfo CreateDeviceInfo(IBuilderStringRef name, IBuilderStringRef description,
            IBuilderStringRef vendor, string orderNumber, IBuilderFileRef image, IBuilderFileRef icon)
        {
            return new DeviceInfo(new XElement("DeviceInfo", Ref("Name", name), Ref("Description", description), Ref("Vendor", vendor),
                new XElement("OrderNumber", orderNumber), (image as FileRef)?.Xml("Image"), (icon as FileRef)?.Xml("Icon")));
        }

        public IBuilderDevice2 CreateDevice2(bool hideInCatalogue, IBuilderDeviceIdentification ident, IBuilderDeviceInfo info)
        {
            var device = new Device(new XElement("Device", Attr("hideInCatalogue", hideInCatalogue)), ident, info);
            _devices.Add(device);
            return device;
        }

        public IBuilderModuleDevice2 AddModuleDevice2(string moduleId, IBuilderDeviceInfo info)
        {
            var module = new Device(new XElement("Module", Attr("id", moduleId)), null, info);
            _modules.Add(module);
            return module;
        }

        public void BuildDeviceDescription(Stream stream)
        {
            var root = new XElement("DeviceDescription", Attr("importPluginVersion", _importPluginVersion),
                new XElement(_types.Name, _types.Attributes(), _typeList.Select(t => t())),
                new XElement(_strings), new XElement(_files), _devices.Select(d => d.Render()),
                _modules.Count == 0 ? null : new XElement("Modules", _modules.Select(m => m.Render())));
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                new XDocument(root).Save(writer);
        }

        // ---- helpers ----

        /// <summary>A copy of xml with content added.</summary>
        internal static XElement With(XElement xml, params object[] content)
        {
            var copy = new XElement(xml);
            copy.Add(content);
            return copy;
        }

        internal static XAttribute Attr(string name, object value) => value == null ? null : new XAttribute(name, value);

        /// <summary>A string ref as element: identifier attribute and the string's text.</summary>
        internal static XElement Ref(string name, IBuilderStringRef stringRef)
        {
            var s = stringRef as StringRef;
            return s == null ? null : new XElement(name, Attr("identifier", s.Identifier), s.Text);
        }

        private static readonly string[] AccessNames = { "Read", "Write", "Visible", "Invisible" };

        /// <summary>Access rights as the names of their set flags, e.g. "Read, Write"; "None" when none is set.</summary>
        internal static string Access(AccessRight access)
        {
            var names = Enumerable.Range(0, AccessNames.Length).Where(i => ((int)access & (1 << i)) != 0).Select(i => AccessNames[i]);
            return access == AccessRight.None ? "None" : string.Join(", ", names);
        }

        /// <summary>Adds child, replacing an earlier child of the same name (a setter called again).</summary>
        internal static void Set(XElement parent, XElement child)
        {
            if (child == null)
                return;
            parent.Element(child.Name)?.Remove();
            parent.Add(child);
        }

        private class StringRef : IBuilderStringRef
        {
            public string Identifier, Text;
        }

        private class FileRef : IBuilderFileRef
        {
            public string Namespace, Identifier, LocalFile;

            public XElement Xml(string name) => new XElement(name, Attr("identifier", Identifier), Attr("namespace", Namespace), LocalFile);
        }

        private class DeviceIdentification : IBuilderDeviceIdentification
        {
            public XElement Xml;
        }

        private class DeviceInfo : IBuilderDeviceInfo2
        {
            public readonly XElement Xml;

            public DeviceInfo(XElement xml) => Xml = xml;

            public void AddFileRef(string key, IBuilderFileRef fileRef) => Xml.Add(With(((FileRef)fileRef).Xml("FileRef"), Attr("key", key)));

            public void AddSubCategory(IBuilderStringRef name, string id) => Xml.Add(With(Ref("SubCategory", name), Attr("id", id)));
        }

        private class ValueType : IBuilderValueType2
        {
            public string Type;
            private string _default;
            private readonly List<ElementValue> _elements = new List<ElementValue>();

            public void SetDefaultValue(string value) => _default = value;

            public IBuilderElementValue AddElementValue(string element, string value) => Add(new ElementValue { Name = element, Text = value });

            public IBuilderElementValue AddElementValue(string element, IBuilderValueType value) => Add(new ElementValue { Name = element, Nested = (ValueType)value });

            private ElementValue Add(ElementValue element)
            {
                _elements.Add(element);
                return element;
            }

            /// <summary>The value as content of the element that holds it.</summary>
            public IEnumerable<object> Content()
            {
                yield return Attr("valueType", Type);
                if (_default != null)
                    yield return new XElement("Default", _default);
                foreach (ElementValue e in _elements)
                    yield return new XElement("Element", Attr("name", e.Name), Attr("offlineAccess", e.Access), e.Text, e.Nested?.Content());
            }
        }

        private class ElementValue : IBuilderElementValue
        {
            public string Name, Text, Access;
            public ValueType Nested;

            public void SetAttributeOfflineAccess(AccessRight access) => Access = DeviceDescriptionBuilder.Access(access);
        }

        private class Component : IBuilderComponent
        {
            public string Identifier, Type;
            public ValueType Value;
            public IBuilderStringRef VisibleName, Unit;

            public void SetUnit(IBuilderStringRef unit) => Unit = unit;
        }

        /// <summary>A struct, bitfield or enum type.</summary>
        private class ComplexType : IBuilderStructType, IBuilderBitfieldType, IBuilderEnumType
        {
            private readonly XElement _xml;
            private readonly List<Component> _components = new List<Component>();

            public ComplexType(string kind, string name, string baseType) => _xml = new XElement(kind, Attr("name", name), Attr("baseType", baseType));

            public IBuilderComponent AddComponent(string identifier, string type, IBuilderValueType defaultValue, IBuilderStringRef visibleName)
            {
                var component = new Component { Identifier = identifier, Type = type, Value = (ValueType)defaultValue, VisibleName = visibleName };
                _components.Add(component);
                return component;
            }

            public void AddEnum(string identifier, IBuilderValueType value, IBuilderStringRef visibleName)
            {
                _components.Add(new Component { Identifier = identifier, Value = (ValueType)value, VisibleName = visibleName });
            }

            public XElement Render() => With(_xml, _components.Select(c =>
                new XElement(_xml.Name == "EnumType" ? "Enum" : "Component", Attr("identifier", c.Identifier), Attr("type", c.Type),
                    c.Value?.Content(), Ref("VisibleName", c.VisibleName), Ref("Unit", c.Unit))));
        }

        private class Adapter : IBuilderSlotAdapter, IBuilderVarAdapter
        {
            public readonly XElement Xml;

            public Adapter(XElement xml) => Xml = xml;

            public void SetMax(int max) => Xml.SetAttributeValue("max", max);
        }

        /// <summary>The device, or a module device.</summary>
        private class Device : IBuilderDevice2, IBuilderModuleDevice2
        {
            private readonly XElement _xml;
            private readonly DeviceIdentification _ident;
            private readonly DeviceInfo _info;
            private readonly List<Adapter> _adapters = new List<Adapter>();
            private readonly List<Connector> _connectors = new List<Connector>();

            public Device(XElement xml, IBuilderDeviceIdentification ident, IBuilderDeviceInfo info)
            {
                _xml = xml;
                _ident = (DeviceIdentification)ident;
                _info = (DeviceInfo)info;
            }

            public IBuilderSlotAdapter CreateSlotAdapter(int count, bool allowEmpty) => AddAdapter(new XElement("SlotAdapter", Attr("count", count), Attr("allowEmpty", allowEmpty)));

            public IBuilderVarAdapter CreateVarAdapter() => AddAdapter(new XElement("VarAdapter"));

            private Adapter AddAdapter(XElement xml)
            {
                var adapter = new Adapter(xml);
                _adapters.Add(adapter);
                return adapter;
            }

            public IBuilderConnector AddConnector(int moduleType, string interfaceType, IBuilderAdapter adapter) => AddConnector2(moduleType, interfaceType, adapter);

            public IBuilderConnector2 AddConnector2(int moduleType, string interfaceType, IBuilderAdapter adapter)
            {
                var connector = new Connector(moduleType, interfaceType, (Adapter)adapter);
                _connectors.Add(connector);
                return connector;
            }

            // Adapters no connector took are written under the device, so that they still show.
            public XElement Render() => With(_xml, _ident?.Xml, _info?.Xml, _connectors.Select(c => c.Render()),
                _adapters.Where(a => _connectors.All(c => c.Adapter != a)).Select(a => a.Xml));
        }

        /// <summary>What parameters and parameter sections are added to: a connector or a section.</summary>
        private abstract class ParameterHolder : IBuilderAddParameter
        {
            protected readonly XElement Xml;
            protected readonly List<Func<XElement>> Children = new List<Func<XElement>>();

            protected ParameterHolder(XElement xml) => Xml = xml;

            public IBuilderParameter AddParameter(int parameterId, string type, IBuilderStringRef name, IBuilderValueType defaultValue)
            {
                var parameter = new Parameter(parameterId, type, name, (ValueType)defaultValue);
                Children.Add(parameter.Render);
                return parameter;
            }

            public IBuilderParameterSection AddParameterSection(IBuilderStringRef name)
            {
                var section = new ParameterSection(name);
                Children.Add(section.Render);
                return section;
            }

            public virtual XElement Render() => With(Xml, Children.Select(c => c()));
        }

        private class ParameterSection : ParameterHolder, IBuilderParameterSection
        {
            public ParameterSection(IBuilderStringRef name) : base(new XElement("ParameterSection", Ref("Name", name))) { }
        }

        private class Connector : ParameterHolder, IBuilderConnector7
        {
            public readonly Adapter Adapter;
            private DriverInfo _driverInfo;

            public Connector(int moduleType, string interfaceType, Adapter adapter)
                : base(new XElement("Connector", Attr("moduleType", moduleType), Attr("interface", interfaceType)))
            {
                Adapter = adapter;
            }

            public void SetInterfaceName(IBuilderStringRef name) => Set(Xml, Ref("InterfaceName", name));
            public void SetConnectorRole(ConnectorRole role) => Xml.SetAttributeValue("role", role);
            public void SetExplicit(bool isExplicit) => Xml.SetAttributeValue("explicit", isExplicit);
            public void SetHostPath(int hostPath) => Xml.SetAttributeValue("hostpath", hostPath);
            public void SetConnectorId(int id) => Xml.SetAttributeValue("connectorId", id);
            public void SetHideInStatusPage(bool hide) => Xml.SetAttributeValue("hideInStatusPage", hide);

            public IBuilderExtendedDriverInfo SetExtendedDriverInfo(bool needsBusCycle)
            {
                if (_driverInfo == null)
                    _driverInfo = new DriverInfo();
                _driverInfo.Xml.SetAttributeValue("needsBusCycle", needsBusCycle);
                return _driverInfo;
            }

            public override XElement Render() => With(Xml, Adapter?.Xml, Children.Select(c => c()), _driverInfo?.Xml);
        }

        private class Parameter : IBuilderParameter2
        {
            private readonly XElement _xml;
            private readonly IBuilderStringRef _name;
            private readonly ValueType _value;
            private readonly XElement _extra = new XElement("Extra");

            public Parameter(int parameterId, string type, IBuilderStringRef name, ValueType value)
            {
                _xml = new XElement("Parameter", Attr("ParameterId", parameterId), Attr("type", type));
                _name = name;
                _value = value;
            }

            public void SetAttributeOfflineAccess(AccessRight access) => _xml.SetAttributeValue("offlineAccess", Access(access));
            public void SetAttributeOnlineAccess(AccessRight access) => _xml.SetAttributeValue("onlineAccess", Access(access));
            public void SetAttributeDownload(bool download) => _xml.SetAttributeValue("download", download);
            public void SetAttributeFunctional(bool functional) => _xml.SetAttributeValue("functional", functional);
            public void SetAttributeChannel(ChannelType channel) => _xml.SetAttributeValue("channel", channel);
            public void SetAttributeDiag(DiagType diag) => _xml.SetAttributeValue("diag", diag);
            public void SetDescription(IBuilderStringRef description) => Set(_extra, Ref("Description", description));
            public void SetUnit(IBuilderStringRef unit) => Set(_extra, Ref("Unit", unit));
            public void AddCustomType(string customType) => _extra.Add(new XElement("CustomType", customType));

            public XElement Render() => With(_xml, Ref("Name", _name), _value?.Content(), _extra.Elements());
        }

        private class DriverInfo : IBuilderExtendedDriverInfo3
        {
            public readonly XElement Xml = new XElement("DriverInfo");

            public IBuilderLib AddRequiredLib(string libName, string vendor, string version, string identifier, string placeholderLib)
            {
                var lib = new XElement("RequiredLib", Attr("libname", libName), Attr("vendor", vendor), Attr("version", version),
                    Attr("identifier", identifier), Attr("placeholderlib", placeholderLib));
                Xml.Add(lib);
                return new Lib { Xml = lib };
            }
        }

        private class Lib : IBuilderLib2
        {
            public XElement Xml;

            public IBuilderFB AddFBInstance(string fbName, string baseName) => AddFBInstance(fbName, null, baseName);

            public IBuilderFB AddFBInstance(string fbName, string fbNameDiag, string baseName)
            {
                var fb = new XElement("FBInstance", Attr("fbname", fbName), Attr("fbnamediag", fbNameDiag), Attr("basename", baseName));
                Xml.Add(fb);
                return new FB { Xml = fb };
            }
        }

        private class FB : IBuilderFB
        {
            public XElement Xml;

            public void SetInitialize(string methodName) => Xml.Add(new XElement("Initialize", Attr("methodName", methodName)));
        }
    }
}
