/*
 * Maps an EDS access type to the device model's access rights, so each object entry's read and
 * write permission is decided in one place.
 */
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.EdsFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    public static class CANopenAccessTypeExtension
    {
        public static AccessRight GetAccessRight(this AccessType access)
        {
            switch (access)
            {
                case AccessType.ReadOnly:
                    {
                        return AccessRight.Read;
                    }
                case AccessType.WriteOnly:
                    {
                        return AccessRight.Write;
                    }
                case AccessType.Constant:
                    {
                        return AccessRight.Read;
                    }

                // Any other value, including read-write types and any integer cast to AccessType
                // outside the named members, gets both rights combined with a bitwise OR.
                default:
                    {
                        return AccessRight.Read | AccessRight.Write;
                    }
            }
        }
    }
}
