using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// Customization options for the device description converter plug-in.
    /// </summary>
    /// <remarks>
    /// In this class you can find all customization options for the device description converter plug-in.
    /// You can access these options via the OEM customization (customization.ini).
    /// </remarks>
    public static class EDSConverterCustomization
    {
        private const string EDSCONVERTERSECTION = "EDSConverter";
        private const string ISDCFSUPPORTED = "IsDCFSupported";
        private const string CANOPEN_FILENAME_VERSIONING = "CANopen_FilenameVersioning";
        private const string CREATE_DIAG_INSTANCES = "CreateDiagInstances";

        /// <summary>
        /// If enabled the converter also loads config parameters from DCF file and creates SDO in the DD.
        /// </summary>
        public static bool IsDCFSupported
        {
            get
            {
                object obj = GetCustomizationValue(ISDCFSUPPORTED);
                
                // A missing, unreadable or non-bool setting counts as enabled; only an explicit
                // false turns DCF support off.
                return !(obj is bool) || (bool)obj;
            }
        }

        /// <summary>
        /// If enabled the converter will create diagnostic instances for all subdevices.
        /// </summary>
        public static bool CreateDiagInstances
        {
            get
            {
                object obj = GetCustomizationValue(CREATE_DIAG_INSTANCES);
                
                // Defaults to enabled in the same way: only an explicit false turns it off.
                return !(obj is bool) || (bool)obj;
            }
        }

        /// <summary>
        /// If enabled, the old behavior of adding a version in the filename of CANopen device descriptions is used.
        /// </summary>
        public static bool CANopenFilenameVersioning
        {
            get
            {
                object obj = GetCustomizationValue(CANOPEN_FILENAME_VERSIONING);
                // Unlike the other switches, this defaults to off and needs an explicit true.
                return obj is bool && (bool)obj;
            }
        }

        /// <summary>
        /// Returns null when the key is absent or the lookup throws, so errors fall back to each
        /// property's default.
        /// </summary>
        internal static object GetCustomizationValue(string stKey)
        {
            try
            {
                if (APEnvironment.Engine.OEMCustomization.HasValue(EDSCONVERTERSECTION, stKey))
                {
                    return APEnvironment.Engine.OEMCustomization.GetValue(EDSCONVERTERSECTION, stKey);
                }
            }
            catch { }
            return null;
        }
    }
}
