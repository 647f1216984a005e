using System;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// A recorder event: the activity replayed (null when a recording or playback starts or
    /// stops) and the recording it belongs to.
    /// </summary>
    public class DataRecorderEventArgs : EventArgs
    {
        public IDataRecordingActivity Event { get; private set; }
        public DataRecording Recording { get; private set; }

        public DataRecorderEventArgs(IDataRecordingActivity activity, DataRecording recording)
        {
            Event = activity;
            Recording = recording;
        }
    }

    /// <summary>
    /// Raised at each recorder tick while recording or playing; the elapsed time is the
    /// requester's ElapsedRecordingPlayBackTime.
    /// </summary>
    public class DataRecorderTickArgs : EventArgs
    {
    }
}
