/*
 * Defines a requester that callers subscribe to by tag and interval. It reports each item, or its
 * absence, through events. It also carries recorder state, playback settings and recording events,
 * so it can record or replay what it requests.
 */
using System;
using GarriTec.Data;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Collections;
using GarriTec.Data.DataEngine;
namespace RenveVo.DataEngine
{
    /// <summary>
    /// Handlers for received and not-received items get the RequesterDataItem itself, while
    /// DataItemEvent handlers get a RequesterDataItemEventArgs.
    /// </summary>
    public delegate void RequesterDataItemEventDelegate(RequesterDataItemEventArgs eventArgs);
    public delegate void RequesterDataItemReceivedDelegate(RequesterDataItem item);
    public delegate void RequesterDataNotReceivedDelegate(RequesterDataItem item);

    public interface IDataRequester : IDisposable
    {
        event RequesterDataItemReceivedDelegate DataItemReceived;
        event RequesterDataItemEventDelegate DataItemEvent;
        event RequesterDataNotReceivedDelegate DataNotReceived;
        event DataRecorderEventDelegate RecordingStarted;
        event DataRecorderEventDelegate RecordingStopped;
        event DataRecorderTickDelegate Tick;

        RecorderState RecorderState { get; }
        bool RaiseDataItemEvent { get; set; }
        DataRecording LoadedRecording { get; }
        int NoDataThreshold { get; set; }
        ReadOnlyDictionary<string, DataItemDescriptor> ItemsRequested { get; }
        int PlayBackTickStep { get; set; }
        double PlayBackSpeed { get; set; }
        double ElapsedRecordingPlayBackTime { get; }

        void RequestItemByTag(string tag, int interval);
        void StopDataItemRequestByTag(string tag);
        void StopAllRequests();
        void StopDataRecorder();
        /// <summary>
        /// This StartRecording takes only options, while IDataRecorder.StartRecording also takes an
        /// IDataRequester.
        /// </summary>
        void StartRecording(RecordingProperties options);
        void PlayRecording();
        void LoadRecording(DataRecording recording);
        void SeekRecording(int time);
        RequesterDataItem GetDataItemInfo(DataItemDescriptor descriptor);
        void PreloadDataItems(int numberToLoad);
    }
}
