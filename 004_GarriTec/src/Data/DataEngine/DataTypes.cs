/*
 * Plain descriptor records for data items and data packets, with no behaviour beyond get/set
 * properties. Under protobuf-net, a DataItemDescriptor serializes only Tag, as field 2, because no
 * other member carries ProtoMember.
 */
using ProtoBuf;

namespace GarriTec.Data.DataEngine {
    #region DataItem Descriptors

    [ProtoContract]
    public class DataItemDescriptor {
        public int Id { get; set; }
        [ProtoMember( 2 )]
        public string Tag { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParseExpression { get; set; }
        public string ConversionExpression { get; set; }
        public int PacketId { get; set; }
        public string DefaultUnit { get; set; }
        public string FormatString { get; set; }
        public int Interval { get; set; }
        public int EnumId { get; set; }
        public bool EngineeringOnly { get; set; }
        public bool UnitAbbreviate { get; set; }

        public DataItemDescriptor() { }
    }
    #endregion
}

namespace GarriTec.Data.DataEngine {
    #region DataPacket Descriptors

    /// <summary>
    /// DataPacketDescriptor has no ProtoContract attribute, so protobuf-net cannot serialize it as
    /// a contract type.
    /// </summary>
    public class DataPacketDescriptor {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string CANId { get; set; }
        public int DataOffset { get; set; }
        public string Filter { get; set; }
        public string Message { get; set; }

        public DataPacketDescriptor() { }
    }
    #endregion
}
