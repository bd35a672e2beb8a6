/*
 * Enumerates the description kinds, with UNKNOWN as the zero default.
 */
namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
    public enum EDSType
    {
        UNKNOWN = 0,
        CANOPEN = 1,
        CIP_CHASSIS = 2,
        CIP_MODULE = 3,
        DEVICENET = 4,
        ETHERNETIP = 5
    }
}
