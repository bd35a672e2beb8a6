// Stand-in for the host's CANopen EDS/DCF library: the enums of its EDS reader (CiA 306 / CiA 301).
using System;

namespace PELTELOR.ElreVia.EdsFiles
{
    /// <summary>Access of an object dictionary entry (EDS keywords ro, wo, rw, rwr, rww, const).</summary>
    public enum AccessType
    {
        ReadOnly,
        WriteOnly,
        ReadWrite,
        ReadWriteInput,
        ReadWriteOutput,
        Constant,
        ReadWriteConfigurationManager,
        Undefined
    }

    /// <summary>CiA 301 data type codes (the EDS DataType value) that the plug-in names.</summary>
    public enum eEdsDataTypeIndex
    {
        BOOLEAN = 0x01,
        INTEGER8 = 0x02,
        INTEGER16 = 0x03,
        INTEGER32 = 0x04,
        UNSIGNED8 = 0x05,
        UNSIGNED16 = 0x06,
        UNSIGNED32 = 0x07,
        REAL32 = 0x08,
        TIME_OF_DAY = 0x0C,
        TIME_DIFFERENCE = 0x0D,
        INTEGER24 = 0x10,
        REAL64 = 0x11,
        INTEGER40 = 0x12,
        INTEGER48 = 0x13,
        INTEGER56 = 0x14,
        INTEGER64 = 0x15,
        UNSIGNED24 = 0x16,
        UNSIGNED40 = 0x18,
        UNSIGNED48 = 0x19,
        UNSIGNED56 = 0x1A,
        UNSIGNED64 = 0x1B
    }

    /// <summary>Communication functions a device supports, one bit each.</summary>
    [Flags]
    public enum eSupportedFunctions
    {
        NONE = 0,
        NODEGUARDING = 1 << 0,
        HEARTBEATCONSUMING = 1 << 1,
        HEARTBEATPRODUCING = 1 << 2,
        TIMESTAMP = 1 << 3,
        TIME29BITCOBID = 1 << 4,
        TIMEHIGHRESOLUTION = 1 << 5,
        SYNC = 1 << 6,
        SYNC29BITCOBID = 1 << 7,
        SYNCWINDOWLENGTHAVAILABLE = 1 << 8,
        EMCY = 1 << 9,
        EMCY29BITCOBID = 1 << 10,
        INHIBITTIME = 1 << 11,
        SIMPLEBOOTUPMASTER = 1 << 12,
        SIMPLEBOOTUPSLAVE = 1 << 13,
        RXPDOS = 1 << 14,
        TXPDOS = 1 << 15,
        RXPDOMAPPING = 1 << 16,
        TXPDOMAPPING = 1 << 17,
        DYNAMICCHANNELSSUPPORTED = 1 << 18,
        GROUPMESSAGINGSUPPORTED = 1 << 19,
        MULTIPLESDOCHANNELS = 1 << 20
    }
}
