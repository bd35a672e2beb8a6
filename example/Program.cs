// The start: the host program's part and no more. It hands the engine to the plug-in, picks the
// converter for a device file, imports it and writes each device description to a folder; or it
// runs the host's re-import pass over a stored description.
using System;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsDeviceDescriptionConverter;

internal static class Program
{
    /// <summary>
    /// Returns 0 when the import succeeded, 1 when the converter reported a failed import, and 2
    /// for a wrong argument count or, when re-importing, a device type no converter takes. Exactly
    /// four arguments starting with "--reimport" select the re-import pass; any other count but two
    /// prints the usage.
    /// </summary>
    private static int Main(string[] args)
    {
        // The engine has to be set before any converter is created, because APEnvironment.Engine
        // reads Engine.Current. The relative name is resolved against the current directory.
        Engine.Current = new Engine(Path.GetFullPath("customization.ini"));
        if (args.Length == 4 && args[0] == "--reimport")
        {
            return ReImport(args[1], Path.GetFullPath(args[2]), args[3]);
        }
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: FILE OUTDIR | --reimport STORED.xml FILE OUTDIR");
            return 2;
        }
        string stFile = Path.GetFullPath(args[0]);
        IDeviceDescriptionConverter3 converter;
        bool bImported;
        using (FileStream stream = File.OpenRead(stFile))
        {
            // Only a CANOPEN result picks CANopenImporter; ETHERNETIP, DEVICENET and UNKNOWN all
            // go to CIPImporter.
            converter = Helper.GetEDSType(stream) == EDSType.CANOPEN ? (IDeviceDescriptionConverter3)new CANopenImporter() : new CIPImporter();
            // GetEDSType reads the stream to its end and leaves it open, so without this rewind
            // Import would start at the end and read nothing.
            stream.Position = 0;
            bImported = converter.Import(stream, stFile);
        }
        // Descriptions are written even when Import returned false; only the exit code reflects
        // the result.
        WriteDescriptions(converter, args[1]);
        converter.CleanUp();
        return bImported ? 0 : 1;
    }

    private static int ReImport(string stStored, string stFile, string stOutDir)
    {
        StoredDeviceDescription stored = StoredDeviceDescription.Load(stStored);
        // The first converter whose ResponsibleDeviceTypes lists the stored type wins, so
        // CANopenImporter is preferred if both list it.
        IDeviceDescriptionConverter3 converter = new IDeviceDescriptionConverter3[] { new CANopenImporter(), new CIPImporter() }
            .FirstOrDefault(c => c.ResponsibleDeviceTypes.Contains((uint)stored.DeviceIdentification.Type));
        if (converter == null)
        {
            Console.Error.WriteLine("No converter for device type " + stored.DeviceIdentification.Type);
            return 2;
        }
        bool bUpdate = converter.CheckUpdateImportFile(stored.ImportPluginVersion, stored);
        Console.WriteLine("Stored plug-in version: " + stored.ImportPluginVersion);
        Console.WriteLine("GetImportPluginVersion: " + converter.GetImportPluginVersion(stored));
        Console.WriteLine("CheckUpdateImportFile: " + bUpdate);
        // When no update is needed the device file is never opened.
        if (!bUpdate)
        {
            return 0;
        }
        // The re-import runs as StartReImport, ReImport, writing the descriptions, EndReImport and
        // finally CleanUp.
        converter.StartReImport();
        bool bImported;
        using (FileStream stream = File.OpenRead(stFile))
        {
            bImported = converter.ReImport(stream, stFile, stored);
        }
        WriteDescriptions(converter, stOutDir);
        converter.EndReImport();
        converter.CleanUp();
        return bImported ? 0 : 1;
    }

    private static void WriteDescriptions(IDeviceDescriptionConverter3 converter, string stOutDir)
    {
        Directory.CreateDirectory(stOutDir);
        for (int i = 0; i < converter.DeviceDescriptionCount; i++)
        {
            // Each description goes to a temp file first, because its name is only known once
            // GetDeviceDescription returns it.
            string stTemp = Path.Combine(stOutDir, "description" + i + ".tmp");
            string stName;
            using (FileStream stream = File.Create(stTemp))
            {
                stName = converter.GetDeviceDescription(i, stream);
            }
            // Characters that are invalid in file names are removed, so index 0 with the name
            // "A/B" gives "0_AB.xml". The index prefix keeps two descriptions with the same name
            // apart.
            string stTarget = Path.Combine(stOutDir, string.Concat((i + "_" + stName).Split(Path.GetInvalidFileNameChars())) + ".xml");
            // File.Move fails when the target exists, so any earlier output is deleted first;
            // deleting a missing file does nothing.
            File.Delete(stTarget);
            File.Move(stTemp, stTarget);
            Console.WriteLine("Wrote " + stTarget);
        }
        // The cast throws InvalidCastException if the converter does not implement
        // IDeviceDescriptionConverterMessages.
        foreach (ConverterMessage message in ((IDeviceDescriptionConverterMessages)converter).Messages)
        {
            Console.WriteLine(message.Severity + ": " + message.Message);
        }
    }
}
