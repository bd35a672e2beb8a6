using PELTELOR.ElreVia.IniFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// The identity and file data of a CIP device, as CIPImporter reads them from its EDS.
    /// </summary>
    public class CIPDevice
    {
        /// <summary>Full path of the EDS file.</summary>
        public string stFilename;
        public uint uiVendCode;
        public string stVendName;
        public uint uiProdType;
        public string stProdType;
        public uint uiProdCode;
        public uint uiMajRev;
        public uint uiMinRev;
        public string stProdName;
        /// <summary>Catalog (order) number.</summary>
        public string stCatalog;
        /// <summary>The Icon key; later the path of the icon decoded from stIconContents.</summary>
        public string stIconFile;
        /// <summary>The IconContents key, "" if absent.</summary>
        public string stIconContents;
        public EDSType eType;
        public CIPModular Modular = new CIPModular();

        /// <summary>
        /// The device id: vendor code, product type and product code, e.g. "1234_12_42".
        /// </summary>
        public string GetDeviceIdString()
        {
            return uiVendCode + "_" + uiProdType + "_" + uiProdCode;
        }
    }

    /// <summary>
    /// The [Modular] section of a CIP EDS.
    /// </summary>
    public class CIPModular
    {
        /// <summary>
        /// True if the [Modular] section names no RackN entry: a module names the racks it fits
        /// into, a chassis does not.
        /// </summary>
        public bool IsChassis { get; private set; }

        /// <summary>
        /// Reads the [Modular] section; true if the EDS has one, i.e. the device is modular.
        /// </summary>
        public bool ReadModularSection(IniFile iniFile)
        {
            IniSection section = iniFile.ReadSection(CIPImporter.MODULAR_SECTION);
            IsChassis = section != null && section.GetSectionEntry("Rack1") == null;
            return section != null;
        }
    }
}
