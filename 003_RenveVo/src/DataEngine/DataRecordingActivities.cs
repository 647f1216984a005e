using GarriTec.Data.DataEngine;
using ProtoBuf;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// A value of a recorded item at a time (in ms from the start of the recording).
    /// </summary>
    [ProtoContract]
    public class DataItemReceivedActivity : IDataRecordingActivity
    {
        [ProtoMember(1)]
        public int Time { get; set; }
        [ProtoMember(2)]
        public int Id { get; set; }
        [ProtoMember(3)]
        public int DataItemId { get; set; }
        [ProtoMember(4)]
        public double Value { get; set; }

        public DataRecordingEventType EventType
        {
            get { return DataRecordingEventType.DataItemReceived; }
        }
    }

    /// <summary>
    /// The request for an item stopped at a time (in ms from the start of the recording).
    /// </summary>
    [ProtoContract]
    public class DataItemRequestStopActivity : IDataRecordingActivity
    {
        [ProtoMember(1)]
        public int Time { get; set; }
        [ProtoMember(2)]
        public int Id { get; set; }
        [ProtoMember(3)]
        public DataItemDescriptor ItemDescriptor { get; set; }

        public DataRecordingEventType EventType
        {
            get { return DataRecordingEventType.DataItemRequestStop; }
        }
    }
}
