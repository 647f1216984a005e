using System.Collections.Generic;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// What a recording was started with.
    /// </summary>
    public class RecordingProperties
    {
        public string Name { get; set; }

        /// <summary>
        /// The time (in seconds) after which the recording stops by itself; 0 for no limit.
        /// </summary>
        public int Length { get; set; }
    }

    /// <summary>
    /// The recorded items and their activities in time order.
    /// </summary>
    public class DataRecording
    {
        public RecordingProperties RecordOptions { get; private set; }

        /// <summary>
        /// The recorded items by data item id; playback writes each replayed value into them.
        /// </summary>
        public Dictionary<int, RequesterDataItem> RequestedDataItems { get; private set; }
        public List<IDataRecordingActivity> Activities { get; private set; }

        /// <summary>
        /// The length of the recording in milliseconds.
        /// </summary>
        public int Length { get; set; }

        public DataRecording(RecordingProperties options)
        {
            RecordOptions = options;
            RequestedDataItems = new Dictionary<int, RequesterDataItem>();
            Activities = new List<IDataRecordingActivity>();
        }
    }
}
