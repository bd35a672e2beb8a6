using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.EdsFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    /// <summary>
    /// Maps object access types from device description files to the read/write rights used in
    /// generated device descriptions.
    /// </summary>
    public static class CANopenAccessTypeExtension
    {
        public static AccessRight GetAccessRight(this AccessType access)
        {
            switch (access)
            {
                case AccessType.ACCESS_TYPE_R:
                    {
                        return AccessRight.Read;
                    }
                case AccessType.ACCESS_TYPE_W:
                    {
                        return AccessRight.Write;
                    }
                case AccessType.ACCESS_TYPE_CONST:
                    {
                        return AccessRight.Read;
                    }

                // Any access type not listed, including read-write variants, grants both read and
                // write.
                default:
                    {
                        return AccessRight.Read | AccessRight.Write;
                    }
            }
        }
    }
}
