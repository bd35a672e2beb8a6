using System.Drawing;
using System.IO;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// The plug-in's message texts (Strings.resx, through the engine's resource manager) and the
    /// built-in safety icon.
    /// </summary>
    internal static class GenericStrings
    {
        /// <summary>Error: the DCF describes a CANopen manager.</summary>
        public static string CANopenManagerDCFNotSupported
        {
            get { return Strings.GetString("CANopenManagerDCFNotSupported"); }
        }

        /// <summary>Warning: the vendor number is missing.</summary>
        public static string CANopenNoVendorNumber
        {
            get { return Strings.GetString("CANopenNoVendorNumber"); }
        }

        /// <summary>Warning: the vendor number is 0.</summary>
        public static string CANopenInvalidVendorNumber
        {
            get { return Strings.GetString("CANopenInvalidVendorNumber"); }
        }

        /// <summary>Warning: the product code is missing.</summary>
        public static string CANopenNoProductCode
        {
            get { return Strings.GetString("CANopenNoProductCode"); }
        }

        /// <summary>Warning: the product code is 0.</summary>
        public static string CANopenInvalidProductCode
        {
            get { return Strings.GetString("CANopenInvalidProductCode"); }
        }

        /// <summary>Error format: {0} is the device name of a modular CANopen Safety device.</summary>
        public static string CANopenSafetyModularError
        {
            get { return Strings.GetString("CANopenSafetyModularError"); }
        }

        /// <summary>Description format: {0} product name, {1} file name.</summary>
        public static string CANopenEDSDesc
        {
            get { return Strings.GetString("CANopenEDSDesc"); }
        }

        /// <summary>Description format: {0} product name, {1} file name, {2} the EDS the DCF was made from.</summary>
        public static string CANopenDCFDesc
        {
            get { return Strings.GetString("CANopenDCFDesc"); }
        }

        /// <summary>Info: the CANopen Safety description is being created.</summary>
        public static string CreatingCANopenSafety
        {
            get { return Strings.GetString("CreatingCANopenSafety"); }
        }

        /// <summary>Warning: an EtherNet/IP chassis is not imported.</summary>
        public static string EtherNetIPChassisNotSupported
        {
            get { return Strings.GetString("EtherNetIPChassisNotSupported"); }
        }

        /// <summary>Warning: a modular EtherNet/IP device without Connection Manager is not imported.</summary>
        public static string EtherNetIPModularWithoutConnectionManager
        {
            get { return Strings.GetString("EtherNetIPModularWithoutConnectionManager"); }
        }

        /// <summary>Warning: a modular DeviceNet device is not imported.</summary>
        public static string DeviceNetModularNotSupported
        {
            get { return Strings.GetString("DeviceNetModularNotSupported"); }
        }

        /// <summary>Warning: the EDS names no known device class.</summary>
        public static string UnknownCIPDeviceClass
        {
            get { return Strings.GetString("UnknownCIPDeviceClass"); }
        }

        /// <summary>Warning: the EDS could not be read.</summary>
        public static string ErrorReadingCIPEDS
        {
            get { return Strings.GetString("ErrorReadingCIPEDS"); }
        }

        /// <summary>
        /// The built-in CANopen Safety symbol, embedded from Resources/Safety.ico (a blank placeholder).
        /// </summary>
        public static Icon Safety
        {
            get
            {
                using (Stream stream = typeof(GenericStrings).Assembly.GetManifestResourceStream("PELTELOR.ElreVia.EdsDeviceDescriptionConverter.Resources.Safety.ico"))
                {
                    return new Icon(stream);
                }
            }
        }
    }
}
