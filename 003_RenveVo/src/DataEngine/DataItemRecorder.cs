using System;
using System.Collections.Generic;
using System.Threading;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// Records the values a requester raises into a DataRecording, and plays a loaded recording
    /// back in time. A timer ticks every PlayBackTickStep ms while recording or playing.
    /// </summary>
    public class DataItemRecorder : IDataRecorder
    {
        /// <summary>
        /// _sync guards state, positions and recordings; _tickSync only keeps ticks from
        /// overlapping.
        /// </summary>
        private object _sync = new object();
        private object _tickSync = new object();
        private Timer _timer;
        private RecorderState _state = RecorderState.Idle;
        private DataRecording _recording;
        private DataRecording _loadedRecording;
        private IDataRequester _requester;
        // While running, the position (ms) is _startTime plus the time since _startTick; while
        // idle it is _position.
        private int _startTick;
        private int _startTime;
        private int _position;
        private int _nextActivity;

        public event DataRecorderEventDelegate DataRecorderEvent;
        public event DataRecorderEventDelegate RecordingStarted;
        public event DataRecorderEventDelegate RecordingStopped;
        public event DataRecorderTickDelegate Tick;

        public RecorderState State
        {
            get { return _state; }
        }

        public DataRecording LoadedRecording
        {
            get { return _loadedRecording; }
        }

        /// <summary>
        /// The time (in ms) between two ticks.
        /// </summary>
        public int PlayBackTickStep { get; set; }

        /// <summary>
        /// The playback rate; 1 replays in real time.
        /// </summary>
        public double PlayBackSpeed { get; set; }

        /// <summary>
        /// The recording or playback position in seconds.
        /// </summary>
        public double ElapsedTime
        {
            get
            {
                lock (_sync)
                {
                    // Position reads _state, so it is only called under _sync.
                    return Position() / 1000.0;
                }
            }
        }

        public DataItemRecorder()
        {
            PlayBackTickStep = 100;
            PlayBackSpeed = 1.0;
            // This constructor leaves the timer stopped; Change starts and stops it.
            _timer = new Timer(TimerTick);
        }

        public void StartRecording(RecordingProperties options, IDataRequester requester)
        {
            lock (_sync)
            {
                // A start while recording or playing is ignored.
                if (_state != RecorderState.Idle)
                {
                    return;
                }

                _recording = new DataRecording(options);
                _requester = requester;
                // TickCount wraps after about 24.9 days, but the difference stays right for any
                // run shorter than that.
                _startTick = Environment.TickCount;
                _startTime = 0;
                _state = RecorderState.Recording;
                // State is already Recording when the handlers attach, so the first item is not
                // dropped.
                requester.DataItemReceived += Requester_DataItemReceived;
                requester.DataItemEvent += Requester_DataItemEvent;
                _timer.Change(PlayBackTickStep, PlayBackTickStep);
            }

            // Raised outside _sync so handlers can call back into the recorder.
            if (RecordingStarted != null)
            {
                RecordingStarted(new DataRecorderEventArgs(null, _recording));
            }
        }

        public void LoadRecording(DataRecording recording)
        {
            // Stop first, so a recording in progress ends and playback does not continue on the
            // old recording.
            Stop();
            lock (_sync)
            {
                _loadedRecording = recording;
                _position = 0;
                _nextActivity = 0;
            }
        }

        /// <summary>
        /// Plays the loaded recording from the current position, or from the start when the
        /// position is at its end.
        /// </summary>
        public void PlayRecording()
        {
            lock (_sync)
            {
                if (_state != RecorderState.Idle || _loadedRecording == null)
                {
                    return;
                }

                // Playback that reached the end leaves _position at Length, so Play restarts
                // instead of ending at once.
                if (_position >= _loadedRecording.Length)
                {
                    _position = 0;
                    _nextActivity = 0;
                }

                // Position adds the elapsed wall time, scaled by PlayBackSpeed, to _startTime.
                _startTime = _position;
                _startTick = Environment.TickCount;
                _state = RecorderState.Playing;
                _timer.Change(PlayBackTickStep, PlayBackTickStep);
            }

            if (RecordingStarted != null)
            {
                RecordingStarted(new DataRecorderEventArgs(null, _loadedRecording));
            }
        }

        /// <summary>
        /// Ends a recording, which then becomes the loaded recording, or pauses playback.
        /// </summary>
        public void Stop()
        {
            DataRecording stopped;

            lock (_sync)
            {
                if (_state == RecorderState.Idle)
                {
                    return;
                }

                // A tick already past its lock may still raise events; a Stop it then calls finds
                // Idle and returns.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                // Taken before the state changes, since Position depends on it.
                _position = Position();

                if (_state == RecorderState.Recording)
                {
                    _requester.DataItemReceived -= Requester_DataItemReceived;
                    _requester.DataItemEvent -= Requester_DataItemEvent;
                    // The recording's length is the time it ran, in ms.
                    _recording.Length = _position;
                    _loadedRecording = _recording;
                    // Matches _position at the end of the recording; PlayRecording then restarts
                    // from 0.
                    _nextActivity = _recording.Activities.Count;
                }

                _state = RecorderState.Idle;
                stopped = _loadedRecording;
            }

            if (RecordingStopped != null)
            {
                RecordingStopped(new DataRecorderEventArgs(null, stopped));
            }
        }

        /// <summary>
        /// Moves the playback position to a time (in ms) and raises the value each item had then.
        /// </summary>
        public void SeekRecording(int time)
        {
            Dictionary<string, IDataRecordingActivity> last = new Dictionary<string, IDataRecordingActivity>();
            DataRecording recording;

            lock (_sync)
            {
                recording = _loadedRecording;
                if (_state == RecorderState.Recording || recording == null)
                {
                    return;
                }

                // Clamped to 0 through Length: seeking to 90000 in a 60000 ms recording lands at
                // 60000.
                _position = Math.Max(0, Math.Min(time, recording.Length));
                // Set so a seek during playback continues from the new time.
                _startTime = _position;
                _startTick = Environment.TickCount;

                // The scan assumes activities in time order, as recording appends them, and leaves
                // _nextActivity where playback resumes.
                for (_nextActivity = 0; _nextActivity < recording.Activities.Count; _nextActivity++)
                {
                    IDataRecordingActivity activity = recording.Activities[_nextActivity];
                    if (activity.Time > _position)
                    {
                        break;
                    }

                    DataItemReceivedActivity received = activity as DataItemReceivedActivity;
                    // Keyed by tag, so only each item's latest activity remains. An item whose
                    // latest activity is a stop is not raised.
                    last[received != null ? recording.RequestedDataItems[received.DataItemId].Tag
                        : ((DataItemRequestStopActivity)activity).ItemDescriptor.Tag] = activity;
                }
            }

            // Raised outside _sync.
            foreach (IDataRecordingActivity activity in last.Values)
            {
                if (activity is DataItemReceivedActivity && DataRecorderEvent != null)
                {
                    DataRecorderEvent(new DataRecorderEventArgs(activity, recording));
                }
            }
        }

        public void Dispose()
        {
            // Stop first, so the requester handlers are detached before the timer goes.
            Stop();
            _timer.Dispose();
        }

        /// <summary>
        /// Callers hold _sync.
        /// </summary>
        private int Position()
        {
            if (_state == RecorderState.Recording)
            {
                // Recording time is real time, not scaled by PlayBackSpeed.
                return Environment.TickCount - _startTick;
            }

            if (_state == RecorderState.Playing)
            {
                // Capped at Length. At speed 2, 3000 ms after starting from 10000 the position is
                // 16000.
                return Math.Min(_loadedRecording.Length,
                    _startTime + (int)((Environment.TickCount - _startTick) * PlayBackSpeed));
            }

            return _position;
        }

        private void Requester_DataItemReceived(RequesterDataItem item)
        {
            lock (_sync)
            {
                if (_state != RecorderState.Recording)
                {
                    return;
                }

                // Each item is stored once under its Id; every value is added as an activity.
                int id = _requester.ItemsRequested[item.Tag].Id;
                if (!_recording.RequestedDataItems.ContainsKey(id))
                {
                    _recording.RequestedDataItems.Add(id, item);
                }

                // Id is the activity's index in the list.
                _recording.Activities.Add(new DataItemReceivedActivity
                {
                    Time = Position(),
                    Id = _recording.Activities.Count,
                    DataItemId = id,
                    Value = item.Value
                });
            }
        }

        private void Requester_DataItemEvent(RequesterDataItemEventArgs e)
        {
            lock (_sync)
            {
                // Only request stops are recorded; other item events are ignored.
                if (_state != RecorderState.Recording ||
                    e.Event != RequesterDataItemEventArgs.EventType.ItemRequestStopped)
                {
                    return;
                }

                _recording.Activities.Add(new DataItemRequestStopActivity
                {
                    Time = Position(),
                    Id = _recording.Activities.Count,
                    ItemDescriptor = e.Descriptor
                });
            }
        }

        private void TimerTick(object state)
        {
            // A tick that is still running makes the next one skip.
            if (!Monitor.TryEnter(_tickSync))
            {
                return;
            }

            try
            {
                List<IDataRecordingActivity> due = new List<IDataRecordingActivity>();
                DataRecording recording;
                bool end;

                lock (_sync)
                {
                    // Read once so the due activities and the end check agree.
                    int position = Position();

                    if (_state == RecorderState.Recording)
                    {
                        recording = _recording;
                        // RecordOptions.Length is in seconds and 0 means no limit: 30 ends
                        // recording at 30000 ms.
                        end = recording.RecordOptions.Length > 0 && position >= recording.RecordOptions.Length * 1000;
                    }
                    else if (_state == RecorderState.Playing)
                    {
                        recording = _loadedRecording;
                        // Each due activity is taken once; _nextActivity only moves forward here.
                        while (_nextActivity < recording.Activities.Count &&
                            recording.Activities[_nextActivity].Time <= position)
                        {
                            due.Add(recording.Activities[_nextActivity++]);
                        }
                        // Checked after collecting the due activities, so the last ones are raised
                        // before Stop.
                        end = position >= recording.Length;
                    }
                    else
                    {
                        return;
                    }
                }

                // Raised outside _sync so handlers can call Stop or SeekRecording.
                foreach (IDataRecordingActivity activity in due)
                {
                    if (DataRecorderEvent != null)
                    {
                        DataRecorderEvent(new DataRecorderEventArgs(activity, recording));
                    }
                }

                if (Tick != null)
                {
                    Tick(new DataRecorderTickArgs());
                }

                if (end)
                {
                    // Called after the events so they come before RecordingStopped; Stop takes
                    // _sync itself.
                    Stop();
                }
            }
            finally
            {
                Monitor.Exit(_tickSync);
            }
        }
    }
}
