using System;
using System.IO;
using System.Text;
using PELTELOR.ElreVia.IniFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// File helpers shared by the converters and their host.
    /// </summary>
    public static class Helper
    {
        private static readonly string[] _astImageExtensions = { ".ico", ".bmp", ".png", ".jpg", ".jpeg", ".gif" };

        /// <summary>
        /// True if the file is an image, judged by its extension.
        /// </summary>
        public static bool IsImage(string stPath)
        {
            return Array.IndexOf(_astImageExtensions, Path.GetExtension(stPath).ToLowerInvariant()) >= 0;
        }

        /// <summary>
        /// Tells the kind of a device file: CANOPEN for a CANopen EDS/DCF ([FileInfo] or [DeviceInfo]
        /// section), ETHERNETIP or DEVICENET from the first known ClassN of a CIP EDS's
        /// [Device Classification], UNKNOWN otherwise. The stream is read and left open; the caller
        /// rewinds it.
        /// </summary>
        public static EDSType GetEDSType(Stream stream)
        {
            string stText;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
            {
                stText = reader.ReadToEnd();
            }
            IniFile iniFile = new IniFile(new StringReader(stText));
            if (iniFile.ReadSection("FileInfo") != null || iniFile.ReadSection("DeviceInfo") != null)
            {
                return EDSType.CANOPEN;
            }
            IniSection section = ENIPHelper.LoadCIPEDS(new StringReader(stText)).ReadSection(CIPImporter.DEVICECLASSIFICATION_SECTION);
            for (int i = 1; section != null && section.GetSectionEntry("Class" + i) != null; i++)
            {
                string stClass = section.GetSectionEntry("Class" + i).GetValue().Split(',')[0].NormalizeEdsString();
                if (stClass.Equals("EtherNetIP", StringComparison.OrdinalIgnoreCase))
                {
                    return EDSType.ETHERNETIP;
                }
                if (stClass.Equals("DeviceNet", StringComparison.OrdinalIgnoreCase))
                {
                    return EDSType.DEVICENET;
                }
            }
            return EDSType.UNKNOWN;
        }
    }
}
