/*
 * Declares the contract for recording data activity and playing it back. It covers the activity
 * interface saved with protobuf, the three recorder states, and the recorder's events, playback
 * settings and control methods.
 */
using System;

namespace RenveVo.DataEngine
{
    public enum DataRecordingEventType
    {
        DataItemReceived,
        DataItemRequestStop
    }

    /// <summary>
    /// The ProtoInclude tags 1 and 2 store which concrete activity type was written, so reading
    /// through this interface gets the subtype back. Renumbering them would misread data already
    /// written.
    /// </summary>
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(1, typeof(DataItemReceivedActivity))]
    [ProtoBuf.ProtoInclude(2, typeof(DataItemRequestStopActivity))]
    public interface IDataRecordingActivity
    {
        int Time { get; }
        int Id { get; }
        DataRecordingEventType EventType { get; }
    }

    public enum RecorderState
    {
        Idle,
        Recording,
        Playing
    }

    public interface IDataRecorder : IDisposable
    {
        event DataRecorderEventDelegate DataRecorderEvent;
        event DataRecorderEventDelegate RecordingStarted;
        event DataRecorderEventDelegate RecordingStopped;
        event DataRecorderTickDelegate Tick;

        RecorderState State { get; }
        DataRecording LoadedRecording { get; }
        int PlayBackTickStep { get; set; }
        double PlayBackSpeed { get; set; }

        double ElapsedTime { get; }

        void StartRecording(RecordingProperties options, IDataRequester requester);
        void LoadRecording(DataRecording recording);
        void PlayRecording();
        void Stop();
        void SeekRecording(int time);
    }

    public delegate void DataRecorderTickDelegate(DataRecorderTickArgs e);
    public delegate void DataRecorderEventDelegate(DataRecorderEventArgs e);

}
