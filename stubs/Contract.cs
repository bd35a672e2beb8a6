// Stand-in for the host's plug-in contract: the enums, messages and converter interfaces a device
// description converter plug-in implements and uses, and the stored device description interfaces.
using System;
using System.Collections.Generic;
using System.IO;

namespace PELTELOR.ElreVia.DeviceObject
{
    [Flags]
    public enum AccessRight
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = Read | Write,
        ReadOnly = Read,
        Visible = 4,
        Invisible = 8
    }

    public enum ChannelType { Input, Output }

    public enum DiagType { DiagMessage, DiagAck }

    public enum ConnectorRole { Child, Parent, Manager }

    public interface IDeviceIdentification
    {
        int Type { get; }
        string Id { get; }
        string Version { get; }
    }

    public interface IDeviceDescription
    {
        IDeviceIdentification DeviceIdentification { get; }
    }

    public interface IDeviceDescription7 : IDeviceDescription
    {
        string GetFunctionalAttribute(string name);
    }
}

namespace PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public delegate void DeviceConverterNotificationHandler(string message);

    public enum DeviceDescriptionMessageSeverity { Error, Warning, Info }

    public class ConverterMessage
    {
        public ConverterMessage(DeviceDescriptionMessageSeverity severity, string message, string detail)
        {
            Severity = severity;
            Message = message;
            Detail = detail;
        }

        public DeviceDescriptionMessageSeverity Severity { get; }
        public string Message { get; }
        public string Detail { get; }
    }

    public interface IDeviceDescriptionConverter
    {
        bool Import(Stream stream, string streamName);
        int DeviceDescriptionCount { get; }
        string GetDeviceDescription(int nIndex, Stream stream);
    }

    public interface IDeviceDescriptionConverter2 : IDeviceDescriptionConverter
    {
        uint[] ResponsibleDeviceTypes { get; }
        bool CheckUpdateImportFile(Version pluginVersionInstalled, IDeviceDescription devdesc);
        void StartReImport();
        void EndReImport();
        Version GetImportPluginVersion(IDeviceDescription devdesc);
        bool ReImport(Stream stream, string streamName, IDeviceDescription devdesc);
    }

    public interface IDeviceDescriptionConverter3 : IDeviceDescriptionConverter2
    {
        bool Import(Stream stream, string streamName, DeviceConverterNotificationHandler handler);
        void CleanUp();
    }

    public interface IDeviceDescriptionConverterMessages
    {
        List<ConverterMessage> Messages { get; }
    }
}
