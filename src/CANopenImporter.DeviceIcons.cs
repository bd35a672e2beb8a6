/*
 * Chooses the device image and device icon file references for an imported EDS device by scanning
 * the EDS file's directory for files that share its base name. For safety devices, a generated
 * safety icon is used and local .ico files are ignored. The first non-icon image becomes the
 * device image, and the icon stands in for the image when no other image exists.
 */
using System;
using System.IO;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.EdsFiles;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    public partial class CANopenImporter : IDeviceDescriptionConverter3
    {
        #region private member methods
        private static void SetDeviceIcons(IBuilder2 builder, String stStreamName, CanEdsFile edsFile, bool bSafety, out IBuilderFileRef filerefImage, out IBuilderFileRef filerefIcon)
        {
            filerefImage = null;
            filerefIcon  = null;

            var SearchPattern     = edsFile.GetFileNameWithoutSuffix() + ".*";
            // This enumerates only top-level files that share the EDS base name with any
            // extension, so "Drive.eds" gives the pattern "Drive.*".
            var AssociatedFiles = Directory.EnumerateFiles(Path.GetDirectoryName(stStreamName), SearchPattern, SearchOption.TopDirectoryOnly);

            if(bSafety == true)
            {
                // Any error while building the safety icon is swallowed and leaves the icon null,
                // while images are still searched.
                try
                {
                    var stSafetyFile = CANopenHelper.CreateDeviceIconFile(GenericStrings.Safety, "Safety.ico");
                    filerefIcon      = CANopenHelper.BuildDeviceIcon(builder, stSafetyFile, false, true);
                }
                catch 
                { }
            }

            foreach(var AssociatedFile in AssociatedFiles)
            {
                var FileExtension = Path.GetExtension(AssociatedFile);

                // The description files match the pattern themselves, so they are skipped.
                if(FileExtension.ToUpperInvariant().Equals(".EDS") || FileExtension.ToUpperInvariant().Equals(".DCF"))
                {
                    continue;
                }
                else if(Helper.IsImage(AssociatedFile))
                {
                    if(FileExtension.ToUpperInvariant().Equals(".ICO"))
                    {
                        if(bSafety == false)
                        {
                           filerefIcon = builder.AddFileRef(null, "local", CANOpenConstants.FILEID_DEVICEICON, Path.GetFileName(AssociatedFile));
                        }
                    }
                    else if(filerefImage == null)
                    {
                        filerefImage = builder.AddFileRef(null, "local", CANOpenConstants.FILEID_DEVICEIMAGE, Path.GetFileName(AssociatedFile));
                    }
                }

                // The scan stops once both references exist.
                if((filerefIcon != null) && (filerefImage != null))
                {
                    break;
                }
            }

            // When no separate image exists, the icon doubles as the image, and both may remain
            // null.
            if(filerefImage == null)
            {
                filerefImage = filerefIcon;
            }
        }
        #endregion
    }
}
