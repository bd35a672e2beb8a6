using System.IO;
using PELTELOR.ElreVia.EdsFiles;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// This converter is able to create a hierarchical device description file from an EDS file for a CANopen slave device.
    /// </summary>
    public partial class CANopenImporter : IDeviceDescriptionConverter3
    {
        #region Private Members
        private IBuilderParameterSection _psCANparameter;
        private IBuilderParameterSection _psTxPDOMapping;
        private IBuilderParameterSection _psRxPDOMapping;
        private IBuilderParameterSection _psAvailableRXPDOs;
        private IBuilderParameterSection _psAvailableTXPDOs;
        private IBuilderParameterSection _psHeartbeatParameter;
        private IBuilderParameterSection _psSupportedFunctions;
        private IBuilderParameterSection _psPDOs;
        private IBuilderParameterSection _psRxPDOs;
        private IBuilderParameterSection _psTxPDOs;
        #endregion
        #region Methods
        /// <summary>Imports the file</summary>
        /// <param name="stream"><see cref="Stream"/> to import from</param>
        /// <param name="stStreamName">File name of the stream</param>
        /// <returns><see langword="true"/> if import was successful, <see langword="false"/> otherwise</returns>
        public bool Import(Stream stream, string stStreamName)
        {
            // Builders and slave names are kept as parallel lists, one name per builder in the
            // same order, and are reset on every import.
            _lBuilder.Clear();
            _lSlaveName.Clear();
            // The stream is rewound so a stream read earlier is parsed from the start.
            stream.Position = 0;

            // A manager DCF is rejected right after parsing, before any warning is queued, so it
            // returns false with only the error message added.
            CanEdsFile edsFile = new CanEdsFile(stream, stStreamName);
            // create device description objects
            if (edsFile.IsCANopenDCF && edsFile.DCFIsCANopenManager())
            {
                // is CANopen Manager DCF => not supported
                ConverterMessage message = new ConverterMessage(DeviceDescriptionMessageSeverity.Error, GenericStrings.CANopenManagerDCFNotSupported, string.Empty);
                _lConverterMessage.Add(message);
                return false;
            }

            if (edsFile.VendorNumberMissing)
            {
                // Vendor number is missing
                ConverterMessage message = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.CANopenNoVendorNumber, string.Empty);
                _lConverterMessage.Add(message);
            }
            
            // Checked separately from VendorNumberMissing, so a missing number may raise both
            // warnings; warnings never stop the import.
            if (edsFile.VendorNumber==0)
            {
                // Vendor number is not defined correctly
                ConverterMessage message = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.CANopenInvalidVendorNumber, string.Empty);
                _lConverterMessage.Add(message);
            }

            if (edsFile.ProductCodeMissing)
            {
                // ProductCode is missing
                ConverterMessage message = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.CANopenNoProductCode, string.Empty);
                _lConverterMessage.Add(message);
            }

            // As with the vendor number, a missing code may also read as zero and add a second
            // warning, and the import continues.
            if (edsFile.ProductNumber == 0)
            {
                //ProductCode is not defined correctly
                ConverterMessage message = new ConverterMessage(DeviceDescriptionMessageSeverity.Warning, GenericStrings.CANopenInvalidProductCode, string.Empty);
                _lConverterMessage.Add(message);
            }

            // The false flag builds the standard, non-safety description; name is returned
            // alongside and used in the modular safety error below.
            IBuilder2 devdesc = CreateDevdesc(stStreamName, edsFile, false, out string name);
            if (devdesc != null)
            {
                _lBuilder.Add(devdesc);
                _lSlaveName.Add(name);
            }

            // The safety variant is only attempted once the standard description was built, so a
            // failed first build yields no safety entry either.
            if (devdesc != null && edsFile.IsCANopenSafety)
            {
                // CANopen Safety: Create a second device type for the Safety-PDOs
                if (!edsFile.bHasModules)
                {
                    // create the safety device description
                    devdesc = CreateDevdesc(stStreamName, edsFile, true, out name);
                    if (devdesc != null)
                    {
                        _lBuilder.Add(devdesc);
                        _lSlaveName.Add(name);
                    }
                }
                else
                {
                    // print error message, that CANopen Safety is not supported for modular CANopen Safety Slaves
                    ConverterMessage message = new ConverterMessage(DeviceDescriptionMessageSeverity.Error,
                                                                        string.Format(GenericStrings.CANopenSafetyModularError, name),
                                                                        string.Empty);
                    _lConverterMessage.Add(message);
                }
            }
            // Returns true even when no description was built or the safety variant was refused;
            // callers must check the builders and messages.
            return true;
        }
        #endregion
    }
}
