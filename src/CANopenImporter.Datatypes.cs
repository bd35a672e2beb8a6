/*
 * Registers with an IBuilder2 the CANopen data types that other parts of the importer refer to by
 * name: two range types over std:USINT, struct types for SDO, PDO, heartbeat, nodeguarding,
 * timestamp, sync and emergency parameters, byte-wise structs for 24-, 40-, 48- and 56-bit
 * integers, and three bitfield types. The work is done by a single static method that only calls
 * builder methods and keeps no state of its own. Each component is added in two steps:
 * AddStringRef creates a string reference from an id and a text, then AddComponent attaches it
 * under a member name and a type name. Types point at each other only through name strings. The
 * heartbeat node id uses the node-id range, and the PDO communication struct uses the PDO
 * parameter bitfield, which is added further down.
 */
using System;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using PELTELOR.ElreVia.EdsFiles;

namespace PELTELOR.ElreVia.EdsDeviceDescriptionConverter
{
  public partial class CANopenImporter : IDeviceDescriptionConverter3, IDeviceDescriptionConverter2, IDeviceDescriptionConverter, IDeviceDescriptionConverterMessages
  {
    #region Datatypes

    /// <summary>
    /// Create all needed CANopen Datatypes
    /// </summary>
    private static void CreateDatatypes(IBuilder2 builder)
    {
      // Defines the node-id range on std:USINT with the text bounds "1" and "127", the span of
      // CANopen node ids. The heartbeat struct below uses CAN_RANGETYPE_NODEID as a component
      // type, so renaming this constant's value means that reference changes with it. All range
      // arguments are passed as strings, not numbers.
      builder.AddRangeType(CANOpenConstants.CAN_RANGETYPE_NODEID, "std:USINT", "1", "127", "1");
      // A second range on std:USINT, with bounds "0" and "64". Unlike the node-id range, nothing
      // else in this method names it as a component type.
      builder.AddRangeType(CANOpenConstants.CAN_RANGETYPE_GRANULARITY, "std:USINT", "0", "64", "1");

      // The SDO struct gets seven components, in the order of the AddComponent calls below: index,
      // subindex, value, size, abort-if-error, jump-to-line and line. Every block reuses the same
      // two local variables, so a new block must assign both before it calls AddComponent.
      IBuilderStructType sdoParameterStruct = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SDO);
      // stringRef holds the type name of the component about to be added and is reassigned before
      // every AddComponent. If a block left out that assignment, the new component would take the
      // previous component's type without any error, since any string compiles.
      String stringRef = "std:UINT";
      // AddStringRef takes null first, then an id, then a text. In the SDO and PDO parameter
      // blocks the same constant is passed as both id and text, while later structs pass readable
      // English text such as "Node-ID".
      IBuilderStringRef builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_INDEX, CANOpenConstants.CAN_PARAMETER_SDO_INDEX);
      // AddComponent takes the component name, the type name, null in the third slot and the
      // string reference just created. Every component of every struct in this method uses this
      // same argument shape.
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_INDEX, stringRef, null, builderSTRINGREF);

      // Subindex is 8 bits wide (std:USINT, 0 to 255), while the index above is 16 bits (std:UINT,
      // 0 to 65535). Together they match a CANopen object dictionary address, for example index
      // 0x2000 with subindex 3.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_SUBINDEX, CANOpenConstants.CAN_PARAMETER_SDO_SUBINDEX);
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_SUBINDEX, stringRef, null, builderSTRINGREF);

      // The value field is std:UDINT, 32 bits and the widest type in this struct, so a four-byte
      // value such as 0x12345678 fits in it.
      stringRef = "std:UDINT";      
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_VALUE, CANOpenConstants.CAN_PARAMETER_SDO_VALUE);
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_VALUE, stringRef, null, builderSTRINGREF);
      
      // Size is stored as its own std:UINT beside the value; nothing in this method ties it to the
      // value's width.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_SIZE, CANOpenConstants.CAN_PARAMETER_SDO_SIZE);
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_SIZE, stringRef, null, builderSTRINGREF);

      // The next two components are both std:BOOL. Each block still assigns stringRef again even
      // when the value does not change, so any block can be moved or removed without changing the
      // type of the block after it.
      stringRef = "std:BOOL";      
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_ABORTIFERROR, CANOpenConstants.CAN_PARAMETER_SDO_ABORTIFERROR);
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_ABORTIFERROR, stringRef, null, builderSTRINGREF);
      
      stringRef = "std:BOOL";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_JUMPTOLINE, CANOpenConstants.CAN_PARAMETER_SDO_JUMPTOLINE);
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_JUMPTOLINE, stringRef, null, builderSTRINGREF);

      // Line is std:UINT, the same width as the index, so it holds 0 to 65535.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_SDO_LINE, CANOpenConstants.CAN_PARAMETER_SDO_LINE);
      sdoParameterStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_SDO_LINE, stringRef, null, builderSTRINGREF);
      
      /************************************************************************************************/
      IBuilderStructType pdoMappingObjectTypeParameter = builder.AddStructType(CANOpenConstants.CAN_STRUCT_PDO_PARAMETER);
      
      // The PDO parameter struct repeats the index and subindex widths of the SDO struct: std:UINT
      // for the index, std:USINT for the subindex.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_INDEX, CANOpenConstants.CAN_PARAMETER_PDO_INDEX);
      pdoMappingObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_INDEX, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_SUBINDEX, CANOpenConstants.CAN_PARAMETER_PDO_SUBINDEX);
      pdoMappingObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_SUBINDEX, stringRef, null, builderSTRINGREF);

      // Start bit and end bit are each std:USINT, so each holds 0 to 255; the type alone sets that
      // bound here.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_STARTBIT, CANOpenConstants.CAN_PARAMETER_PDO_STARTBIT);
      pdoMappingObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_STARTBIT, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_ENDBIT, CANOpenConstants.CAN_PARAMETER_PDO_ENDBIT);
      pdoMappingObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_ENDBIT, stringRef, null, builderSTRINGREF);
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType heartbeatStruct = builder.AddStructType(CANOpenConstants.CAN_STRUCT_HEARTBEAT);

      // Here the type is the node-id range name instead of a std type, so the consuming node id
      // takes the 1 to 127 bounds given at the top of the method. "Node-ID" is the text of its
      // string reference.
      stringRef = CANOpenConstants.CAN_RANGETYPE_NODEID;
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_HEARTBEAT_CONSUMING_NODE_ID, "Node-ID");
      heartbeatStruct.AddComponent(CANOpenConstants.CAN_HEARTBEAT_CONSUMING_NODE_ID, stringRef, null, builderSTRINGREF);

      // Heartbeat time is a std:UINT, so it spans 0 to 65535. With the unit set just below, a
      // value of 1000 means 1000 ms, which is one second.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_HEARTBEAT_CONSUMING_HEARTBEATTIME, "Heartbeat-Time");
      // SetUnit is called on the component that AddComponent returns, and the unit is a new string
      // reference with id "unit_ms" and text "ms". The nodeguarding guard time builds the same
      // reference again with its own AddStringRef call, so a change to the unit text has to be
      // made in both places.
      heartbeatStruct.AddComponent(CANOpenConstants.CAN_HEARTBEAT_CONSUMING_HEARTBEATTIME, stringRef, null, builderSTRINGREF).SetUnit(builder.AddStringRef(null, "unit_ms", "ms"));
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType nodeguardingStruct = builder.AddStructType(CANOpenConstants.CAN_STRUCT_NODEGUARDING);

      // Guard time is std:UINT in ms, like the heartbeat time, and gets its own "unit_ms"
      // reference.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_NODEGUARDING_GUARDTIME, "Guard Time");
      nodeguardingStruct.AddComponent(CANOpenConstants.CAN_NODEGUARDING_GUARDTIME, stringRef, null, builderSTRINGREF).SetUnit(builder.AddStringRef(null, "unit_ms", "ms"));
     
      // The life time factor is std:USINT and carries no unit. In CANopen nodeguarding the life
      // time is guard time times factor, so a guard time of 100 ms and a factor of 3 give 300 ms.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_NODEGUARDING_LIFETIMEFACTOR, "Life Time Factor");
      nodeguardingStruct.AddComponent(CANOpenConstants.CAN_NODEGUARDING_LIFETIMEFACTOR, stringRef, null, builderSTRINGREF);
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType timestampStruct = builder.AddStructType(CANOpenConstants.CAN_STRUCT_TIMESTAMP);

      // The timestamp struct holds two enable flags followed by the producer COBID. Every
      // component uses a plain std type, and none gets a unit.
      stringRef = "std:BOOL";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_CONSUMING_ENABLE, "Time Consuming enabled");
      timestampStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_CONSUMING_ENABLE, stringRef, null, builderSTRINGREF);

      stringRef = "std:BOOL";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_ENABLE, "Time Producing enabled");
      timestampStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_ENABLE, stringRef, null, builderSTRINGREF);

      // The COBID is std:UDINT, 32 bits. That is wide enough for the 29-bit identifiers that the
      // supported-functions bitfield lists separately for time stamp, sync and emergency.
      stringRef = "std:UDINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_COBID, "Time Producing COBID");
      timestampStruct.AddComponent(CANOpenConstants.CAN_PARAMETER_TIMESTAMP_TIME_PRODUCING_COBID, stringRef, null, builderSTRINGREF);
      /************************************************************************************************/


      /************************************************************************************************/
      IBuilderStructType syncStruct = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SYNC);

      // The sync struct has two std:UDINT components: the sync COBID and the communication cycle
      // period.
      stringRef = "std:UDINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SYNC_SYNCCOBID, "Sync-COBID");
      syncStruct.AddComponent(CANOpenConstants.CAN_SYNC_SYNCCOBID, stringRef, null, builderSTRINGREF);

      stringRef = "std:UDINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SYNC_COMMCYCLEPERIOD, "Communication Cycle Period");
      // Only this component uses the microsecond unit, with id "unit_usec" and text "usec". A
      // period of 10000 is 10 ms, and the 32-bit type reaches 4294967295 µs, about 71.6 minutes.
      syncStruct.AddComponent(CANOpenConstants.CAN_SYNC_COMMCYCLEPERIOD, stringRef, null, builderSTRINGREF).SetUnit(builder.AddStringRef(null, "unit_usec", "usec"));
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType emergencyStruct = builder.AddStructType(CANOpenConstants.CAN_STRUCT_EMERGENCY);

      // The emergency struct follows the timestamp pattern: a std:BOOL enable flag and a std:UDINT
      // COBID.
      stringRef = "std:BOOL";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_EMERGENCY_ENABLE, "Emergency enabled");
      emergencyStruct.AddComponent(CANOpenConstants.CAN_EMERGENCY_ENABLE, stringRef, null, builderSTRINGREF);

      stringRef = "std:UDINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_EMERGENCY_EMCYCOBID, "Emergency COBID");
      emergencyStruct.AddComponent(CANOpenConstants.CAN_EMERGENCY_EMCYCOBID, stringRef, null, builderSTRINGREF);
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType pdoCommunicationObjectTypeParameter = builder.AddStructType(CANOpenConstants.CAN_STRUCT_PDO_COMMUNICATION_PARAMETER);
      // The PDO communication struct has five components. They are COBID (std:UDINT), transmission
      // type (std:USINT, 0 to 255), the available-parameters bitfield, inhibit time and event
      // timer (both std:UINT). Unlike heartbeat and sync, neither time here gets a unit.
      stringRef = "std:UDINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_COBID, "COBID");
      pdoCommunicationObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_COBID, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_TRANSMISSIONTYPE, "Transmission Type");
      pdoCommunicationObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_TRANSMISSIONTYPE, stringRef, null, builderSTRINGREF);

      // The type name here is the PDO parameter bitfield. This method adds that bitfield, with its
      // inhibit-time and event-timer flags, only further down, so at this point the reference is
      // just a string naming a type that has not yet been created.
      stringRef = CANOpenConstants.CAN_BITFIELD_PDO_PARAMETER;
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_PARAMETERAVAILABLE, "available PDO-Parameter");
      pdoCommunicationObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_PARAMETERAVAILABLE, stringRef, null, builderSTRINGREF);

      // Inhibit time and the event timer below share std:UINT. Each has a matching flag in the
      // bitfield component above: inhibit time available and event timer available.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIME, "Inhibit Time");
      pdoCommunicationObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIME, stringRef, null, builderSTRINGREF);

      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIME, "Event Timer");
      pdoCommunicationObjectTypeParameter.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIME, stringRef, null, builderSTRINGREF);
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType pdoMappingObjectType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_PDO_MAPPING);
      // The mapping struct describes one mapped object by index (std:UINT), subindex (std:USINT)
      // and object length (std:USINT). In CANopen these three fields are packed into one 32-bit
      // mapping entry; for example, index 0x6000, subindex 1 and length 8 give 0x60000108.
      stringRef = "std:UINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_INDEX, "Index");
      pdoMappingObjectType.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_INDEX, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_SUBINDEX, "Subindex");
      pdoMappingObjectType.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_SUBINDEX, stringRef, null, builderSTRINGREF);

      // Object length is only 8 bits, so 0 to 255. CANopen gives mapping lengths in bits, so a
      // value of 64 describes an eight-byte object.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_OBJECTLENGTH, "ObjectLength");
      pdoMappingObjectType.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_MAPPING_OBJECTLENGTH, stringRef, null, builderSTRINGREF);
      /************************************************************************************************/

      /************************************************************************************************/
      IBuilderStructType bits24SignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SIGNED24);

      // The signed 24-bit struct is three std:SINT components named BYTE1 to BYTE3. The byte-wise
      // structs that follow keep one component per 8 bits, so 24 bits give 3 components, 40 give
      // 5, 48 give 6 and 56 give 7. This method does not say which byte is least significant.
      stringRef = "std:SINT";
      // Each byte-wise struct builds its own string reference for BYTE1 with the same id and text.
      // The same AddStringRef call therefore appears once per struct, eight times for BYTE1 in
      // all.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits24SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits24SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits24SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits24UnsignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_UNSIGNED24);

      // The unsigned 24-bit struct uses the same component names as the signed one, but each is
      // std:USINT. In every signed/unsigned pair below, SINT versus USINT is the only difference.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits24UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits24UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits24UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits40SignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SIGNED40);


      // Five std:SINT bytes, BYTE1 to BYTE5, make the signed 40-bit struct: 5 × 8 = 40 bits.
      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits40SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits40SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits40SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE4, CANOpenConstants.CAN_STRUCT_BYTE4);
      bits40SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE4, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE5, CANOpenConstants.CAN_STRUCT_BYTE5);
      bits40SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE5, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits40UnsignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_UNSIGNED40);

      // Five std:USINT bytes hold an unsigned 40-bit value up to 2^40 − 1 = 1099511627775. That is
      // beyond the 4294967295 limit of std:UDINT, the widest std type used elsewhere in this
      // method.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits40UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits40UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits40UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE4, CANOpenConstants.CAN_STRUCT_BYTE4);
      bits40UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE4, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE5, CANOpenConstants.CAN_STRUCT_BYTE5);
      bits40UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE5, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits48SignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SIGNED48);

      // The signed 48-bit struct has six std:SINT bytes; BYTE6 first appears here.
      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits48SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits48SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits48SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE4, CANOpenConstants.CAN_STRUCT_BYTE4);
      bits48SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE4, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE5, CANOpenConstants.CAN_STRUCT_BYTE5);
      bits48SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE5, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE6, CANOpenConstants.CAN_STRUCT_BYTE6);
      bits48SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE6, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits48UnsignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_UNSIGNED48);

      // Six std:USINT bytes give the unsigned 48-bit struct, whose largest value is 2^48 − 1 =
      // 281474976710655.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits48UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits48UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits48UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE4, CANOpenConstants.CAN_STRUCT_BYTE4);
      bits48UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE4, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE5, CANOpenConstants.CAN_STRUCT_BYTE5);
      bits48UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE5, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE6, CANOpenConstants.CAN_STRUCT_BYTE6);
      bits48UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE6, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits56SignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_SIGNED56);

      // The signed 56-bit struct has seven std:SINT bytes; BYTE7 first appears here and only in
      // the two 56-bit structs.
      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE4, CANOpenConstants.CAN_STRUCT_BYTE4);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE4, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE5, CANOpenConstants.CAN_STRUCT_BYTE5);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE5, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE6, CANOpenConstants.CAN_STRUCT_BYTE6);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE6, stringRef, null, builderSTRINGREF);

      stringRef = "std:SINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE7, CANOpenConstants.CAN_STRUCT_BYTE7);
      bits56SignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE7, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      IBuilderStructType bits56UnsignedType = builder.AddStructType(CANOpenConstants.CAN_STRUCT_UNSIGNED56);

      // Seven std:USINT bytes give the unsigned 56-bit struct, whose largest value is 2^56 − 1 =
      // 72057594037927935.
      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE1, CANOpenConstants.CAN_STRUCT_BYTE1);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE1, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE2, CANOpenConstants.CAN_STRUCT_BYTE2);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE2, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE3, CANOpenConstants.CAN_STRUCT_BYTE3);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE3, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE4, CANOpenConstants.CAN_STRUCT_BYTE4);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE4, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE5, CANOpenConstants.CAN_STRUCT_BYTE5);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE5, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE6, CANOpenConstants.CAN_STRUCT_BYTE6);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE6, stringRef, null, builderSTRINGREF);

      stringRef = "std:USINT";
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_STRUCT_BYTE7, CANOpenConstants.CAN_STRUCT_BYTE7);
      bits56UnsignedType.AddComponent(CANOpenConstants.CAN_STRUCT_BYTE7, stringRef, null, builderSTRINGREF);

      /************************************************************************************************/
      //SupportedFunctions
      IBuilderBitfieldType supportedBitfield = builder.AddBitfieldType(CANOpenConstants.CAN_BITFIELD_SUPPORTED_FUNCTIONS, "std:DWORD");

      // The supported-functions bitfield is based on std:DWORD and receives 30 std:BOOL
      // components. They come in groups: nodeguarding and heartbeat, time stamp, sync, emergency,
      // inhibit time, nine bit rates, simple boot-up master and slave, PDOs and PDO mapping, and
      // three channel and messaging flags. If each takes one bit, 30 of the 32 DWORD bits are
      // used. Bitfield components pass "std:BOOL" inline, so only builderSTRINGREF is reassigned
      // per component.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_NODEGUARDING_SUPPORTED, "Nodeguarding");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_NODEGUARDING_SUPPORTED, "std:BOOL", null, builderSTRINGREF);

      // Heartbeat consuming and producing are two separate flags. The heartbeat struct above holds
      // only the consuming side: node id and time.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_HEARTBEATCONSUMING_SUPPORTED, "Heartbeat-Consuming");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_HEARTBEATCONSUMING_SUPPORTED, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_HEARTBEATPRODUCING_SUPPORTED, "Heartbeat-Producing");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_HEARTBEATPRODUCING_SUPPORTED, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_TIMESTAMP_SUPPORTED, "TimeStamp");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_TIMESTAMP_SUPPORTED, "std:BOOL", null, builderSTRINGREF);

      // Time stamp, sync and emergency each get their own 29-bit COBID flag, placed right after
      // the flag for that service.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_TIME29BITCOBID, "Time Stamp 29 Bit COBID");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_TIME29BITCOBID, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_TIMEHIGHRESOLUTION, "High Resolution Time Stamp");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_TIMEHIGHRESOLUTION, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_SYNC_SUPPORTED, "Sync");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_SYNC_SUPPORTED, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_SYNC29BITCOBID, "Sync 29 Bit COBID");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_SYNC29BITCOBID, "std:BOOL", null, builderSTRINGREF);

      // The sync window length flag belongs to the sync group. No struct in this method has a
      // matching window length component.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_SYNCWINDOWLENGTHAVAILABLE, "Sync Window Length");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_SYNCWINDOWLENGTHAVAILABLE, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_EMCY_SUPPORTED, "Emergency");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_EMCY_SUPPORTED, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_EMCY29BITCOBID, "29 Bit Emergency-COBID");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_EMCY29BITCOBID, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_INHIBITTIME_AVAILABLE, "Inhibit Time");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_INHIBITTIME_AVAILABLE, "std:BOOL", null, builderSTRINGREF);

      // Nine bit-rate flags follow, one per CAN rate in kbit/s: 10, 20, 50, 100, 125, 250, 500,
      // 800 and 1000. Each rate is a separate BOOL, so a device can mark any combination.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_10, "Baudrate_10");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_10, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_20, "Baudrate_20");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_20, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_50, "Baudrate_50");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_50, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_100, "Baudrate_100");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_100, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_125, "Baudrate_125");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_125, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_250, "Baudrate_250");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_250, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_500, "Baudrate_500");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_500, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_800, "Baudrate_800");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_800, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_BAUDRATE_1000, "Baudrate_1000");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_BAUDRATE_1000, "std:BOOL", null, builderSTRINGREF);

      // Simple boot-up master and slave are two independent flags, so both, either or neither may
      // be set.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_SIMPLEBOOTUPMASTER, "SimpleBootupMaster");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_SIMPLEBOOTUPMASTER, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_SIMPLEBOOTUPSLAVE, "SimpleBootupSlave");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_SIMPLEBOOTUPSLAVE, "std:BOOL", null, builderSTRINGREF);

      // RX and TX PDO availability and RX and TX mapping availability are four separate flags. A
      // device can therefore have PDOs marked without their mapping.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_RXPDOS, "RXPDOS available");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_RXPDOS, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_TXPDOS, "TXPDOs available");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_TXPDOS, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_RXPDOMAPPING, "RXPDOMapping available");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_RXPDOMAPPING, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_TXPDOMAPPING, "TXPDOMapping available");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_TXPDOMAPPING, "std:BOOL", null, builderSTRINGREF);

      // The last three supported-function flags cover dynamic channels, group messaging and
      // multiple SDO channels.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_DYNAMICCHANNELSSUPPORTED, "DynamicChannelsSupported");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_DYNAMICCHANNELSSUPPORTED, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_GROUPMESSAGINGSUPPORTED, "GroupMessaging");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_GROUPMESSAGINGSUPPORTED, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_SUPPORTED_MULTIPLESDOCHANNELS, "MultipleSDOChannelsSupported");
      supportedBitfield.AddComponent(CANOpenConstants.CAN_SUPPORTED_MULTIPLESDOCHANNELS, "std:BOOL", null, builderSTRINGREF);
      /************************************************************************************************/


      /************************************************************************************************/
      //PDOParameter
      IBuilderBitfieldType pdoParameterBitfield = builder.AddBitfieldType(CANOpenConstants.CAN_BITFIELD_PDO_PARAMETER, "std:BYTE");

      // The PDO parameter bitfield is based on std:BYTE and has two std:BOOL components, so six of
      // its eight bits are left free if each flag takes one bit. This is the type named earlier
      // for the available-parameters component of the PDO communication struct.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIMEAVAILABLE, "Inhibit Time available");
      pdoParameterBitfield.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_INHIBITTIMEAVAILABLE, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIMEAVAILABLE, "Event Timer available");
      pdoParameterBitfield.AddComponent(CANOpenConstants.CAN_PARAMETER_PDO_EVENTTIMEAVAILABLE, "std:BOOL", null, builderSTRINGREF);
      /************************************************************************************************/

      /************************************************************************************************/
      //FlagOptions
      IBuilderBitfieldType flagOptionsBitfield = builder.AddBitfieldType(CANOpenConstants.CAN_BITFIELD_FLAGS_Options, "std:BYTE");

      // The flag options bitfield is also based on std:BYTE and gets five std:BOOL components:
      // write DCF, create all SDOs, optional device, not initialize and reset node. That leaves
      // three bits if each flag takes one.
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_GENERALOPTIONS_FLAG_DCF_WRITE, "Write DCF");
      flagOptionsBitfield.AddComponent(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_DCF_WRITE, "std:BOOL", null, builderSTRINGREF);

      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_GENERALOPTIONS_FLAG_CREATEALLSDOS, "Create all SDOs");
      flagOptionsBitfield.AddComponent(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_CREATEALLSDOS, "std:BOOL", null, builderSTRINGREF);
      
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_GENERALOPTIONS_FLAG_OPTIONAL, "Optional Device");
      flagOptionsBitfield.AddComponent(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_OPTIONAL, "std:BOOL", null, builderSTRINGREF);
      
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_GENERALOPTIONS_FLAG_NOTINITIALIZE, "Not initialize");
      flagOptionsBitfield.AddComponent(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_NOTINITIALIZE, "std:BOOL", null, builderSTRINGREF);
      
      builderSTRINGREF = builder.AddStringRef(null, CANOpenConstants.CAN_GENERALOPTIONS_FLAG_RESETNODE, "Reset Node");
      // Reset node is the last component of the last type. The method returns nothing, so its
      // results exist only in the builder that was passed in.
      flagOptionsBitfield.AddComponent(CANOpenConstants.CAN_GENERALOPTIONS_FLAG_RESETNODE, "std:BOOL", null, builderSTRINGREF);
    }
    #endregion
  }
}
