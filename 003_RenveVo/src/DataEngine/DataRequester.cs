/*
 * Polls an ECU over CAN for selected data items and turns the newest matching responses into
 * values for subscribers, or replays them from a recorder. Requesting an item creates a per-item
 * request and, when needed, a packet request keyed by packet id; each packet is polled at the
 * fastest interval of the items that read it, and a CAN filter slot is assigned to it on a pool
 * thread. The request timer sends the message of each due packet and waits briefly for its answer.
 * The engine's receive handlers store the newest packet matching each request, and the update
 * timer parses that packet for each due item or reports the item as not received. One
 * reader-writer lock guards the request maps and the stored packets, a monitor keeps request ticks
 * from overlapping, and locking on the instance serializes filter slot changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIVIVAN.DNL2.Core;
using GarriTec.Data.DataEngine;
using PRIVIVAN.DNL2.Core.Protocols;
using System.Threading;
using PRIVIVAN.DNL2.Core.Collections;
using PRIVIVAN.DNL2.Core.Protocols.Iso15765;
using System.Reflection;
using GarriTec.Data.UnitEngine;
using System.IO;
using RenveVo.Data;

namespace RenveVo.DataEngine
{
    /// <summary>
    /// Primary engine for the dealer tool. Responsible for periodically
    /// polling the ECU for the requested data items.
    /// </summary>
    public class DataRequester<T> : IDataRequester, IDisposable where T : IDataRecorder, new()
    {
        private bool _disposed = false;
        /// <summary>
        /// Packet requests keyed by packet id; an entry exists while at least one item in
        /// _requestedDataItems reads that packet.
        /// </summary>
        private Dictionary<int, PacketRequest> _requestedPackets;
        /// <summary>
        /// Item requests keyed by item id, kept in step with _itemsRequested, which holds the same
        /// items keyed by tag.
        /// </summary>
        private Dictionary<int, DataItemRequest> _requestedDataItems;
        /// <summary>
        /// Smallest interval requested so far, in milliseconds, and the period of both timers;
        /// int.MaxValue means nothing is requested, so any first interval is smaller and arms the
        /// timers.
        /// </summary>
        private int _requestFreq;
        /// <summary>
        /// Newest packet that matched each packet request, keyed by packet id; the update timer
        /// parses item values from these.
        /// </summary>
        private Dictionary<int, IPacket> _lastValidPackets;
        private Timer _requestTimer = null;
        /// <summary>
        /// Taken with Monitor.TryEnter, so a request tick that finds another tick still sending is
        /// skipped rather than queued.
        /// </summary>
        private object _requestTimerSync = new object();
        private Timer _updateTimer = null;
        private Iso15765Engine _engine;
        /// <summary>
        /// Created with the default no-recursion policy, so a thread holding the lock cannot enter
        /// it again; methods here release a read lock before calling anything that takes the write
        /// lock.
        /// </summary>
        private ReaderWriterLockSlim _lock;
        /// <summary>
        /// Next filter slot to hand out; AddFilterForPacket cycles it through 3, 4, 5 and back to
        /// 3.
        /// </summary>
        private int _nextCANFilterToUse;
        /// <summary>
        /// Filter slot number mapped to the packet request that holds it, or null when the slot is
        /// free; its keys are exactly the slots from _minFilterToUse to _maxFilterToUse.
        /// </summary>
        private Dictionary<int, PacketRequest> _packetFilters;
        private const int _minFilterToUse = 3;
        private const int _maxFilterToUse = 5;

        private Dictionary<string, DataItemDescriptor> _itemsRequested;
        /// <summary>
        /// The number of request intervals to wait before notifying that we have not
        /// received a response for the data value.
        /// </summary>
        public int NoDataThreshold { get; set; }

        /// <summary>
        /// Retrieves the data item requests for all data item requests.
        /// </summary>
        public ReadOnlyDictionary<string, DataItemDescriptor> ItemsRequested
        {
            get
            {
                return new ReadOnlyDictionary<string, DataItemDescriptor>(_itemsRequested);
            }
        }

        private IDataRecorder _recorder = null;

        /// <summary>
        /// Retrieves the state of the recorder recording engine.
        /// </summary>
        public RecorderState RecorderState
        {
            get { return _recorder.State; }
        }

        /// <summary>
        /// Retrieves the number of data item requests.
        /// </summary>
        public int RequestedDataItemsCount
        {
            get { return _requestedDataItems.Count(); }
        }

        /// <summary>
        /// Indicates whether or not DataItem events should be raise by the requester
        /// during a recording's playback.
        /// </summary>
        private bool _raiseDataItemEvent = true;
        public bool RaiseDataItemEvent
        {
            get { return _raiseDataItemEvent; }
            set { _raiseDataItemEvent = value; }
        }

        public DataRecording LoadedRecording
        {
            get { return _recorder.LoadedRecording; }
        }

        public int PlayBackTickStep
        {
            get { return _recorder.PlayBackTickStep; }
            set { _recorder.PlayBackTickStep = value; }
        }

        public double PlayBackSpeed
        {
            get { return _recorder.PlayBackSpeed; }
            set { _recorder.PlayBackSpeed = value; }
        }

        /// <summary>
        /// gets the elapsed recording/playback time in seconds.
        /// </summary>
        public double ElapsedRecordingPlayBackTime
        {
            get { return _recorder.ElapsedTime; }
        }

        /// <summary>
        /// Looks the named log up on each access instead of keeping a reference.
        /// </summary>
        private PRIVIVANLog Log
        {
            get { return PRIVIVAN.DNL2.Core.Log.GetLog("Data Items"); }
        }

        /// <summary>
        /// Occurs when a data item has been received.
        /// </summary>
        public event RequesterDataItemReceivedDelegate DataItemReceived;
        public event RequesterDataItemEventDelegate DataItemEvent;
        public event RequesterDataNotReceivedDelegate DataNotReceived;
        public event DataRecorderEventDelegate RecordingStarted;
        public event DataRecorderEventDelegate RecordingStopped;
        public event DataRecorderTickDelegate Tick;

        /// <summary>
        /// Initializes a new instance of the DataRequester class.
        /// </summary>
        /// <param name="engine">
        /// The engine to use while requesting data.
        /// </param>
        public DataRequester(Iso15765Engine engine)
        {
            _engine = engine;
            _requestedPackets = new Dictionary<int, PacketRequest>();
            _requestedDataItems = new Dictionary<int, DataItemRequest>();
            _lastValidPackets = new Dictionary<int, IPacket>();
            _itemsRequested = new Dictionary<string, DataItemDescriptor>();
            _requestFreq = int.MaxValue;
            _lock = new ReaderWriterLockSlim();
            _nextCANFilterToUse = _minFilterToUse;
            _raiseDataItemEvent = true;
            // Timers built with only a callback have infinite due time and period, so neither
            // fires until RequestDataItem changes them.
            _requestTimer = new Timer(RequestTimerTick);
            _updateTimer = new Timer(UpdateTimerTick);
            _packetFilters = new Dictionary<int, PacketRequest>();
            // All three slots are added up front so AddFilterForPacket can index any slot in the
            // cycle without a missing key.
            _packetFilters[3] = null;
            _packetFilters[4] = null;
            _packetFilters[5] = null;

            this.NoDataThreshold = 5;

            // The recorder type is fixed by T and built with its parameterless constructor; its
            // four events are forwarded through handlers that Dispose detaches again.
            _recorder = new T();

            _recorder.Tick += _recorder_Tick;
            _recorder.RecordingStarted += _recorder_RecordingStarted;
            _recorder.RecordingStopped += _recorder_RecordingStopped;
            _recorder.DataRecorderEvent += _recorder_DataRecorderEvent;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the DataRequester and optionally 
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // StopAllRequests runs first, so every item is removed, the engine handlers
                    // are detached and filter slots are queued for release while the timers still
                    // exist.
                    StopAllRequests();
                    // The timers start no more callbacks. Entering and leaving the write lock waits
                    // for any reader or writer still inside before the recorder is torn down.
                    _requestTimer.Dispose();
                    _updateTimer.Dispose();
                    _lock.EnterWriteLock();
                    _lock.ExitWriteLock();

                    if (_recorder != null)
                    {
                        _recorder.Tick -= _recorder_Tick;
                        _recorder.RecordingStarted -= _recorder_RecordingStarted;
                        _recorder.RecordingStopped -= _recorder_RecordingStopped;
                        _recorder.DataRecorderEvent -= _recorder_DataRecorderEvent;

                        _recorder.Dispose();
                        _recorder = null;
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Releases all resources used by the DataRequester.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Looks the tag up in the selected ECU's data; an interval of -1 selects the item's own
        /// default interval. An unknown tag is logged and ignored rather than thrown.
        /// </summary>
        public void RequestItemByTag(string tag, int interval)
        {
            DataItemDescriptor item = WebTool.Instance.SelectedEcu.Data.GetDataItemByTagName(tag);
            
            if (item == null)
            {
                Program.Log.Error("A data item with the tag \"" + tag + "\" does not exist.");
                return;
            }

            RequestDataItem(item, interval == -1 ? item.Interval : interval);
        }

        public void StopDataItemRequestByTag(string tag)
        {
            DataItemRequest request = null;

            // Only the first item found with the tag is stopped; if none is found the method
            // returns, and the finally block still releases the read lock.
            _lock.EnterReadLock();

            try
            {
                var matching = from item in _requestedDataItems
                               where item.Value.Descriptor.Tag == tag
                               select item.Value;

                if (matching.Count() == 0)
                {
                    return;
                }

                request = matching.First();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _lock.ExitReadLock();
            }

            // Runs after the read lock is released, because StopDataItemRequest takes the write
            // lock, which this thread may not enter while it still holds a read lock.
            StopDataItemRequest(request);
        }

        public void StopAllRequests()
        {
            Dictionary<int, DataItemRequest> itemsToStop = null;
            _lock.EnterReadLock();
            try
            {
                // The items are copied under the read lock and stopped after it is released, since
                // each stop takes the write lock and removes entries from the dictionary being
                // looped over.
                itemsToStop = new Dictionary<int, DataItemRequest>(_requestedDataItems);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _lock.ExitReadLock();
            }

            foreach (KeyValuePair<int, DataItemRequest> item in itemsToStop)
            {
                StopDataItemRequest(item.Value);
            }
        }

        public void StopDataRecorder()
        {
            // With RaiseDataItemEvent off, stopping the items raises no ItemRequestStopped event
            // for each of them; it is turned back on before the recorder itself stops.
            RaiseDataItemEvent = false;
            this.StopAllRequests();
            RaiseDataItemEvent = true;
            _recorder.Stop();
        }

        public void PlayRecording()
        {
            // All live requests stop before playback starts, which also stops both timers, so only
            // the recording feeds DataItemReceived.
            this.StopAllRequests();
            _recorder.PlayRecording();
        }

        public void StartRecording(RecordingProperties options)
        {
            // Any recording or playback in progress is stopped before a new recording begins; the
            // requester passes itself to the recorder.
            _recorder.Stop();
            _recorder.StartRecording(options, this);
        }

        public void LoadRecording(DataRecording recording)
        {
            _recorder.LoadRecording(recording);
        }

        public void SeekRecording(int time)
        {
            _recorder.SeekRecording(time);
        }

        public RequesterDataItem GetDataItemInfo(DataItemDescriptor descriptor)
        {
            // Builds a full native descriptor, including loading its expression type, only to copy
            // its display fields; the value is always 0.
            NativeDataItemDescriptor native = new NativeDataItemDescriptor(descriptor);
            return new RequesterDataItem(native.Tag, native.Name, native.Description, 0, native.Unit, native.FormatString, native.EnumId, native.EngineeringOnly, native.UnitAbbreviate);
        }

        public void PreloadDataItems(int numberToLoad)
        {
            // Fills the descriptor cache ahead of use by building descriptors for the first items
            // of the selected ECU on several pool threads.
            int numberOfThreads = WebTool.Instance.Configuration.CacheNumThreads; //we use a set number of threads.
            int sleepTime = WebTool.Instance.Configuration.CacheSleepTime; //amount to sleep so that CPU is not maxed out if a lot of cores are present
            //We divide the data into equal chunks and preload it using several threads.
            List<DataItemDescriptor> allItems = WebTool.Instance.SelectedEcu.Data.GetAllDataItems();
            int actualNumberToLoad = (allItems.Count() > numberToLoad) ? numberToLoad : allItems.Count();
            // Example: 10 items, numberToLoad 100 and 3 threads give actualNumberToLoad 10 and 3
            // items per thread; the chunks hold items 0-2, 3-5 and 6-8, and the remainder loop
            // adds item 9 to chunk 0.
            int itemsPerThread = actualNumberToLoad / numberOfThreads;

            Program.Log.Info("Request to preload " + numberToLoad.ToString() +
                " data items. Loading " + actualNumberToLoad + " on " + numberOfThreads + " threads.");
            List<DataItemDescriptor>[] dataItems = new List<DataItemDescriptor>[numberOfThreads];
            for (int i = 0; i < dataItems.Length; i++)
            {
                dataItems[i] = allItems.GetRange(itemsPerThread * i, itemsPerThread);
            }

            // The remainder of the integer division is spread over the chunks.
            for (int k = itemsPerThread * numberOfThreads; k < actualNumberToLoad; k++)
                dataItems[k % numberOfThreads].Add(allItems[k]);

            for (int i = 0; i < numberOfThreads; i++)
            {
                // Each queued work item gets its chunk by the index passed as state, so the
                // threads of one call work on disjoint items; the method returns before the work
                // is done.
                ThreadPool.QueueUserWorkItem((state) =>
                {
                    int threadIndex = (int)state;

                    List<DataItemDescriptor> items = dataItems[threadIndex];

                    for (int j = 0; j < items.Count(); j++)
                    {
                        DataItemDescriptor item = items[j];

                        // Only descriptors missing from the cache are built, and each build loads
                        // the item's expression type.
                        NativeDataItemDescriptor cached = WebTool.Instance.Cache.Get<NativeDataItemDescriptor>(item.Id);
                        if (cached == null)
                        {
                            Program.Log.Trace("Caching data item: " + item.Tag);
                            WebTool.Instance.Cache.Add(item.Id, new NativeDataItemDescriptor(item));
                            // The pause follows each newly built descriptor and lasts threadIndex
                            // + sleepTime ms, for example 7 ms on thread 2 with sleepTime 5; items
                            // already cached take no pause.
                            if (sleepTime != 0)
                                Thread.Sleep(threadIndex + sleepTime);
                        }
                    }
                }, i);
            }
        }

        /// <summary>
        /// Requests a data item from the target device.
        /// </summary>
        /// <param name="dataItem">
        /// The DataItem to request.
        /// </param>
        /// <param name="interval">
        /// The interval at which to update the data item.
        /// </param>
        private void RequestDataItem(DataItemDescriptor dataItem, int interval, bool enableTimers = true)
        {
            // The whole request runs under the write lock; firstItem is read after entering it, so
            // it sees the count other threads left.
            _lock.EnterWriteLock();
            bool firstItem = _requestedDataItems.Count() == 0;

            try
            {
                Log.Info("Requesting item " + dataItem.Tag + " @" + interval + "ms");

                // Timers only ever speed up here: a first item at 500 ms arms them at 500, a
                // second at 100 changes them to 100, and a third at 1000 leaves them at 100. They
                // slow down only when StopDataItemRequest resets _requestFreq after the last
                // packet goes.
                if (interval < _requestFreq)
                {//Change the ticks to what we need
                    _requestFreq = interval;

                    // Playback passes enableTimers false: the interval is still recorded in
                    // _requestFreq, but the timers are left as they are.
                    if (enableTimers) //If we are in playback mode, we don't enable
                    {
                        _requestTimer.Change(interval, interval);
                        _updateTimer.Change(interval, interval);
                        Log.Info("Timer frequency set to " + interval);
                    }

                }

                // A packet is polled at the fastest interval of the items that read it.
                if (_requestedPackets.ContainsKey(dataItem.PacketId))
                {
                    // Example: a packet polled at 200 ms for one item drops to 50 ms when a second
                    // item asks for 50, and stays at 50 when a third asks for 500.
                    _requestedPackets[dataItem.PacketId].Interval = Math.Min(_requestedPackets[dataItem.PacketId].Interval, interval);
                }
                else
                {
                    DataPacketDescriptor p = WebTool.Instance.SelectedEcu.Data.GetPacketTypeById(dataItem.PacketId);

                    // By this point _requestFreq and the timers may already have changed; the
                    // throw still passes through the finally block.
                    if (p == null)
                    {
                        throw new ArgumentException(
                            "The data item for the tag does not have a valid packet identifier");
                    }

                    PacketRequest request = new PacketRequest();
                    request.Descriptor = new NativeDataPacketDescriptor(p);
                    request.Interval = interval;
                    // LastResponseTick stays 0 until a matching packet arrives, so IsStaleData
                    // counts a new packet as stale until its first response.
                    request.LastRequestTick = Environment.TickCount;
                    _requestedPackets.Add(dataItem.PacketId, request);

                    // The filter slot is set on a pool thread, outside the write lock, under the
                    // separate lock on this instance.
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        AddFilterForPacket(request);
                    });

                }

                if (_requestedDataItems.ContainsKey(dataItem.Id))
                {
                    // A repeat request replaces the item's interval even when the new one is
                    // larger, while its packet keeps the smallest interval seen.
                    _requestedDataItems[dataItem.Id].Interval = interval;
                }
                else
                {
                    DataItemRequest request = new DataItemRequest();
                    // Reuses a descriptor cached by PreloadDataItems or an earlier request;
                    // otherwise it builds one and caches it under the item id.
                    request.Descriptor = WebTool.Instance.Cache.Get<NativeDataItemDescriptor>(dataItem.Id);
                    if (request.Descriptor == null)
                    {
                        request.Descriptor = new NativeDataItemDescriptor(dataItem);
                        WebTool.Instance.Cache.Add(dataItem.Id, request.Descriptor);
                    }
                    request.LastRequestTick = Environment.TickCount;
                    request.Interval = interval;

                    _requestedDataItems.Add(dataItem.Id, request);
                    _itemsRequested.Add(dataItem.Tag, dataItem);

                    if (DataItemEvent != null)
                    {
                        // Handlers run while this thread holds the write lock, so a handler that
                        // calls a method here that takes the lock on the same thread gets a
                        // LockRecursionException.
                        DataItemEvent(new RequesterDataItemEventArgs(RequesterDataItemEventArgs.EventType.ItemRequested,
                            dataItem));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // This runs in finally, even if the request threw. Handlers are attached only when
                // the first item has just been added, so neither later items nor a new request of
                // that item add duplicates. The same engine object gets two handlers through two
                // casts, so a CANPacket can be handled twice.
                if (firstItem && _requestedDataItems.Count() == 1)
                {
                    _engine.PacketReceived += new EventHandler<PacketReceivedEventArgs>(_engine_PacketReceived);
                    ((CANEngine)this._engine).PacketReceived += new EventHandler<PacketReceivedEventArgs>(this.Requester_PacketReceived);
                }

                _lock.ExitWriteLock();
            }
        }

        private void StopDataItemRequest(DataItemRequest request)
        {
            _lock.EnterWriteLock();

            try
            {
                // Items are matched by descriptor id; stopping an item that is not requested
                // returns early, and the finally block still runs.
                var matching = from item in _requestedDataItems
                               where item.Value.Descriptor.Id == request.Descriptor.Id
                               select item.Value;

                if (matching.Count() == 0)
                {
                    return;
                }

                var packetMatch = from packet in
                                      (from item in _requestedDataItems
                                       where item.Value.Descriptor.PacketId == request.Descriptor.PacketId
                                       select item.Value)
                                  select packet;

                // lastForPacket is true only when this item is the last one still requesting its packet. It
                // is counted before the item is removed, so the count includes the item itself.
                bool lastForPacket = packetMatch.Count() == 1;
                this._requestedDataItems.Remove(request.Descriptor.Id);
                this._itemsRequested.Remove(request.Descriptor.Tag);
                Log.Info("Stop data request: " + request.Descriptor.Tag);

                if (DataItemEvent != null && RaiseDataItemEvent)
                {
                    // The event argument is the ECU's own descriptor, looked up again by the
                    // request's tag.
                    DataItemEvent(new RequesterDataItemEventArgs(
                        RequesterDataItemEventArgs.EventType.ItemRequestStopped,
                        WebTool.Instance.SelectedEcu.Data.GetDataItemByTagName(request.Descriptor.Tag)));
                }

                if (lastForPacket)
                {//We should not bother continuing with the packet request (this should not be doubled)
                    PacketRequest pr = _requestedPackets[request.Descriptor.PacketId];
                    // The packet request is removed with the item that was last to read it.
                    _requestedPackets.Remove(pr.Descriptor.Id);

                    // Filter release is queued on a pool thread, so the slot can stay held for a
                    // short time after this method returns.
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        RemoveFilterForPacket(pr);
                    });
                    Log.Info("Stop packet request: " + pr.Descriptor.Tag);
                }

                // When the last packet goes, both timers stop and _requestFreq returns to
                // int.MaxValue, so the next RequestDataItem arms them again at its own interval.
                if (_requestedPackets.Count == 0)
                {
                    _requestTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _requestFreq = int.MaxValue;
                    Log.Info("No more data items to request. Stopping request timers.");
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The handlers are detached once no items remain, including on an early return. A
                // new delegate for the same method and target compares equal to the one added, so
                // -= removes it.
                if (this._requestedDataItems.Count() == 0)
                {
                    this._engine.PacketReceived -= new EventHandler<PacketReceivedEventArgs>(this._engine_PacketReceived);
                    ((CANEngine)this._engine).PacketReceived -= new EventHandler<PacketReceivedEventArgs>(this.Requester_PacketReceived);
                }

                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// One polled packet. LastRequestTick is when the request timer last found it due;
        /// LastResponseTick is when a matching packet last arrived, and 0 before any arrives.
        /// </summary>
        class PacketRequest
        {
            public int Interval
            {
                get;
                set;
            }

            public NativeDataPacketDescriptor Descriptor
            {
                get;
                set;
            }

            public int LastRequestTick
            {
                get;
                set;
            }

            public int LastResponseTick
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One requested item; LastRequestTick is when the update timer last evaluated it, not when
        /// anything was sent.
        /// </summary>
        class DataItemRequest
        {
            public int Interval
            {
                get;
                set;
            }

            public NativeDataItemDescriptor Descriptor
            {
                get;
                set;
            }

            public int LastRequestTick
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Copy of a data item's fields plus an instance of its expression type and the unit for
        /// the current unit system; one is built per item id and shared through the cache.
        /// </summary>
        class NativeDataItemDescriptor
        {
            public int Id
            {
                get;
                set;
            }

            public string Tag
            {
                get;
                set;
            }

            public string Name
            {
                get;
                set;
            }

            public string Description
            {
                get;
                set;
            }

            public IDataItemExpression Expression
            {
                get;
                set;
            }

            public int PacketId
            {
                get;
                set;
            }

            public Unit Unit
            {
                get;
                set;
            }

            public string FormatString
            {
                get;
                set;
            }

            public int EnumId
            {
                get;
                set;
            }

            public bool EngineeringOnly
            {
                get;
                set;
            }

            public bool UnitAbbreviate
            {
                get;
                set;
            }

            public NativeDataItemDescriptor(DataItemDescriptor descriptor)
            {
                Id = descriptor.Id;
                Tag = descriptor.Tag;
                Name = descriptor.Name;
                Description = descriptor.Description;
                {
                    // The assembly path joins the executing assembly's directory with the ECU's
                    // DataLocation and DataInterface, and the type name is a fixed prefix plus the
                    // item id. If the type is absent, GetType returns null and
                    // Activator.CreateInstance throws ArgumentNullException; a type that does not
                    // implement IDataItemExpression leaves Expression null.
                    var t = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), WebTool.Instance.SelectedEcu.Descriptor.DataLocation, WebTool.Instance.SelectedEcu.Descriptor.DataInterface))
                        .GetType("RenveVo.DataEngine.DataItemExpression_" + Id.ToString());
                    Expression = Activator.CreateInstance(t) as IDataItemExpression;
                }

                PacketId = descriptor.PacketId;
                // The unit is fixed when the descriptor is built, so cached descriptors keep the
                // unit system that was current at that time.
                Unit = Unit.GetUnitForDataItem(WebTool.Instance.SelectedEcu, WebTool.Instance.Configuration.CurrentUnitSystem, descriptor);
                FormatString = descriptor.FormatString;
                EnumId = descriptor.EnumId;
                EngineeringOnly = descriptor.EngineeringOnly;
                UnitAbbreviate = descriptor.UnitAbbreviate;
            }
        }

        /// <summary>
        /// Packet fields used for matching and polling: Filter bytes are compared from DataOffset,
        /// and Message is what the request timer sends; an empty Message is never sent.
        /// </summary>
        class NativeDataPacketDescriptor
        {
            public int Id
            {
                get;
                set;
            }

            public string Tag
            {
                get;
                set;
            }

            public short CANId
            {
                get;
                set;
            }

            public int DataOffset
            {
                get;
                set;
            }

            public byte[] Filter
            {
                get;
                set;
            }

            public byte[] Message
            {
                get;
                set;
            }

            public NativeDataPacketDescriptor(DataPacketDescriptor descriptor)
            {
                Id = descriptor.Id;
                Tag = descriptor.Tag;
                DataOffset = descriptor.DataOffset;
                Filter = Utility.SpaceDelimStringToBytes(descriptor.Filter);
                Message = Utility.SpaceDelimStringToBytes(descriptor.Message);

                // Text with an x is read as hexadecimal, which accepts the 0x prefix: "0x1A3" and
                // "419" both give 419. Decimal text above 32767 throws OverflowException.
                if (descriptor.CANId.Contains("x") || descriptor.CANId.Contains("X"))
                {
                    CANId = Convert.ToInt16(descriptor.CANId, 16);
                }
                else
                {
                    CANId = Convert.ToInt16(descriptor.CANId);
                }
            }
        }

        /// <summary>
        /// Passes on only CANPacket instances; other packet types reach HandlePacket only through
        /// _engine_PacketReceived.
        /// </summary>
        void Requester_PacketReceived(object sender, PacketReceivedEventArgs e)
        {
            if (e.Data is CANPacket)
            {
                HandlePacket(e.Data);
            }
        }

        /// <summary>
        /// Passes every packet type to HandlePacket, including ones ExtractStdIdAndPayload gives a
        /// null payload.
        /// </summary>
        private void _engine_PacketReceived(object sender, PacketReceivedEventArgs e)
        {
            HandlePacket(e.Data);
        }

        /// <summary>
        /// Matches when the ids are equal and each filter byte equals the payload byte at the same
        /// position counted from offset; a null filter matches on the id alone. Example: offset 1
        /// with a two-byte filter compares payload[1] and payload[2].
        /// </summary>
        private bool PacketMatch(short idToMatch, int offset, byte[] filterBytes, short targetStdCanID, byte[] packetPayload)
        {
            bool match = true;

            if (idToMatch == targetStdCanID)
            {
                int currentOffset = offset;

                if (filterBytes != null)
                {
                    foreach (byte filterByte in filterBytes)
                    {
                        // A payload too short for the filter does not match.
                        if (currentOffset >= packetPayload.Length || packetPayload[currentOffset++] != filterByte)
                        {
                            match = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                match = false;
            }

            return match;
        }

        /// <summary>
        /// Gives the packet the next filter slot in a round robin over slots 3 to 5. Example:
        /// packets A, B and C take slots 3, 4 and 5; packet D then takes slot 3, and A's filter is
        /// released even if A is still requested.
        /// </summary>
        private void AddFilterForPacket(PacketRequest packet)
        {
            lock (this)
            {
                try
                {
                    // Packets with this CAN ID get no slot and do not advance the cycle.
                    if (packet.Descriptor.CANId == 0x510) //Do not set a filter on these packets.
                        return;
                    if (_packetFilters[this._nextCANFilterToUse] != null)
                        RemoveFilterForPacket(_packetFilters[this._nextCANFilterToUse]);
                    _packetFilters[this._nextCANFilterToUse] = packet;

                    WebTool.Instance.EnableFilterForCANID(_nextCANFilterToUse, packet.Descriptor.CANId, _minFilterToUse, 200);

                    _nextCANFilterToUse++;
                    if (_nextCANFilterToUse > _maxFilterToUse)
                        _nextCANFilterToUse = _minFilterToUse;
                }
                catch (Exception ex)
                {
                    // Failures are logged, not thrown, as this runs on a pool thread. If the
                    // enable call throws, the slot stays recorded for this packet and the cycle
                    // does not advance, so the next packet takes the same slot.
                    Program.Log.ErrorException(string.Format("Failed to enable filter for packet with CANID: 0x{0:X}", packet.Descriptor.CANId), ex);
                }
            }
        }

        /// <summary>
        /// Finds the slot holding this exact request, sends CAN ID 0 for that slot and marks it
        /// free; a packet without a slot, such as one already replaced, changes nothing.
        /// </summary>
        private void RemoveFilterForPacket(PacketRequest packet)
        {
            lock (this)
            {
                try
                {
                    var f = from p in _packetFilters where p.Value == packet select p;
                    if (f.Count() > 0)
                    {
                        WebTool.Instance.EnableFilterForCANID(f.First().Key, 0, _minFilterToUse, 200);
                        _packetFilters[f.First().Key] = null;
                    }
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException(string.Format("Failed to disable filter for packet with CANID: 0x{0:X}", packet.Descriptor.CANId), ex);
                }
            }
        }

        private void HandlePacket(IPacket packet)
        {
            ////Using Lock
            short targetStdCanId;
            byte[] payload;
            // The id and payload are extracted before the write lock, so the copy is not made
            // while other threads wait.
            ExtractStdIdAndPayload(packet, out targetStdCanId, out payload);

            _lock.EnterWriteLock();

            try
            {
                // One incoming packet can match several packet requests, and each of them stores
                // it.
                foreach (KeyValuePair<int, PacketRequest> request in _requestedPackets)
                {
                    PacketRequest r = request.Value;

                    if (PacketMatch(r.Descriptor.CANId,
                        r.Descriptor.DataOffset, r.Descriptor.Filter,
                        targetStdCanId, payload))
                    {
                        r.LastResponseTick = Environment.TickCount;

                        if (_lastValidPackets.ContainsKey(r.Descriptor.Id))
                        {
                            _lastValidPackets.Remove(r.Descriptor.Id);
                        }

                        // The whole incoming packet is stored, not the extracted payload; for an
                        // Iso15765Packet the filter offsets count the service byte at index 0,
                        // while UpdateTimerTick parses the packet's own Payload.
                        _lastValidPackets.Add(r.Descriptor.Id, packet);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Error handling packet.", ex);
                // The error is logged and rethrown to whatever raised the engine's PacketReceived
                // event.
                throw;
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        private void RequestTimerTick(object state)
        {
            //If we are still in the middle of a send request then just skip 
            //this and try sending again next timer tick
            if (Monitor.TryEnter(_requestTimerSync))
            {
                List<PacketRequest> toSend = new List<PacketRequest>();

                _lock.EnterReadLock();
                try
                {
                    // The differences from Environment.TickCount are computed in unchecked int
                    // arithmetic, so they stay correct when the tick count wraps, as long as the
                    // true gap fits in an int.
                    int currentTick = Environment.TickCount;

                    foreach (KeyValuePair<int, PacketRequest> request in _requestedPackets)
                    {
                        PacketRequest r = request.Value;

                        // Due only after strictly more than Interval ms: with interval 100 and
                        // LastRequestTick 1000, the packet is due at tick 1101.
                        if ((currentTick - r.LastRequestTick) > r.Interval)
                        {

                            // A packet with an empty message is never sent, but its tick still
                            // advances; its values come only from packets that arrive without a
                            // request.
                            if (r.Descriptor.Message.Length > 0)
                            {
                                toSend.Add(r);
                            }

                            r.LastRequestTick = currentTick;
                        }
                    }
                }
                finally
                {
                    _lock.ExitReadLock();
                    // Sending happens after the read lock is released, so HandlePacket can take
                    // the write lock and record responses while SendBatchedRequests waits for
                    // them; the monitor is held through the send.
                    SendBatchedRequests(toSend, 125);
                    Monitor.Exit(_requestTimerSync);
                }
            }
        }

        private void UpdateTimerTick(object state)
        {
            //Using Lock
            //The most read locks here
            _lock.EnterUpgradeableReadLock();
            try
            {
                int currentTick = Environment.TickCount;

                foreach (KeyValuePair<int, DataItemRequest> request in _requestedDataItems)
                {
                    DataItemRequest r = request.Value;

                    if ((currentTick - r.LastRequestTick) > r.Interval)
                    {
                        // The tick is set before evaluation, so an item that is stale or fails
                        // also waits its full interval before it is tried again.
                        r.LastRequestTick = currentTick;
                        int pid = r.Descriptor.PacketId;
                        // The write lock is entered from the upgradeable lock for each due item
                        // and released in the finally block, including on continue.
                        _lock.EnterWriteLock();
                        try
                        {
                            if (_lastValidPackets.ContainsKey(pid))
                            {
                                if (IsStaleData(r))
                                {
                                    NotifyStaleData(r);
                                    continue;
                                }
                                else
                                {
                                    // The parsed value is truncated toward zero before Convert:
                                    // 12.7 becomes 12 and -3.9 becomes -3.
                                    double value = r.Descriptor.Expression.Parse(_lastValidPackets[pid].Payload);
                                    value = r.Descriptor.Expression.Convert((int)value);

                                    Log.Info("Item Received:" + r.Descriptor.Tag + " Value: " + value);

                                    if (DataItemReceived != null)
                                    {
                                        // DataItemReceived handlers run under the write lock, with
                                        // the same recursion rule as DataItemEvent.
                                        DataItemReceived(new RequesterDataItem(r.Descriptor.Tag, r.Descriptor.Name,
                                            r.Descriptor.Description, value, r.Descriptor.Unit, r.Descriptor.FormatString,
                                            r.Descriptor.EnumId, r.Descriptor.EngineeringOnly, r.Descriptor.UnitAbbreviate));
                                    }
                                }
                            }
                            else
                            {
                                // While no packet has matched yet, the item is reported as not
                                // received once per interval.
                                NotifyStaleData(r);
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        finally
                        {
                            _lock.ExitWriteLock();
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // The first exception ends the loop and is logged; items not yet evaluated wait
                // for the next tick.
                Log.ErrorException("Error processing data item", ex);
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Requests go out one at a time, each waiting up to packetTimeout ms for its answer, so
        /// three unanswered packets at 125 ms hold the tick for about 375 ms while later ticks are
        /// skipped.
        /// </summary>
        private void SendBatchedRequests(IList<PacketRequest> requests, int packetTimeout)
        {
            foreach (PacketRequest request in requests)
            {
                int startTicks = Environment.TickCount;
                try
                {
                    _engine.Send(0x500, request.Descriptor.Message);
                }
                catch (Exception ex)
                {
                    // No reply can come to a request that was not sent.
                    Log.ErrorException("Failed to send the request for packet " + request.Descriptor.Tag, ex);
                    continue;
                }

                // The wait ends once HandlePacket sets LastResponseTick to startTicks or later, or
                // when packetTimeout runs out; the tick is polled every 10 ms and read without the
                // lock.
                while (((Environment.TickCount - startTicks) < packetTimeout) &&
                    request.LastResponseTick < startTicks)
                {
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Gives the id and payload that packet matching works on. A CAN payload is copied as is;
        /// an Iso15765 payload gets the service byte in front, so service S with payload [a, b]
        /// gives [S, a, b]. Other packet types give id 0 and a null payload.
        /// </summary>
        private void ExtractStdIdAndPayload(IPacket packet, out short stdId, out byte[] payload)
        {
            if (packet is CANPacket)
            {
                CANPacket p = packet as CANPacket;
                stdId = p.StandardId;
                payload = new byte[p.Payload.Length];

                Array.Copy(p.Payload, payload, payload.Length);
            }
            else if (packet is Iso15765Packet)
            {
                Iso15765Packet p = packet as Iso15765Packet;
                stdId = p.Source;
                payload = new byte[p.Payload.Length + 1];
                payload[0] = p.Service;

                Array.Copy(p.Payload, 0, payload, 1, p.Payload.Length);
            }
            else
            {
                stdId = 0;
                payload = null;
            }
        }

        private bool IsStaleData(DataItemRequest request)
        {
            bool isStale = false;

            if (_requestedPackets.ContainsKey(request.Descriptor.PacketId))
            {
                // Example: NoDataThreshold 5 and a packet interval of 100 ms make the item stale
                // once more than 500 ms pass without a match; a packet that has never matched has
                // LastResponseTick 0 and counts as stale.
                PacketRequest pr = _requestedPackets[request.Descriptor.PacketId];

                // An item is stale when its packet has had no matching response for NoDataThreshold
                // of its request intervals.
                if ((Environment.TickCount - pr.LastResponseTick) > NoDataThreshold * pr.Interval)
                {
                    isStale = true;
                }
            }
            else
            {
                // An item whose packet request no longer exists is always stale.
                isStale = true;
            }

            return isStale;
        }

        /// <summary>
        /// Reports the item with value 0 and its display fields, so subscribers can mark it as not
        /// received.
        /// </summary>
        private void NotifyStaleData(DataItemRequest request)
        {
            if (DataNotReceived != null)
            {
                DataNotReceived(
                    new RequesterDataItem(request.Descriptor.Tag, request.Descriptor.Name,
                    request.Descriptor.Description, 0,
                    request.Descriptor.Unit, request.Descriptor.FormatString, request.Descriptor.EnumId,
                    request.Descriptor.EngineeringOnly, request.Descriptor.UnitAbbreviate));
            }
        }

        /// <summary>
        /// Forwards the recorder's tick to this requester's subscribers, if any.
        /// </summary>
        private void _recorder_Tick(DataRecorderTickArgs e)
        {
            if (Tick != null)
            {
                Tick(e);
            }
        }

        private void _recorder_DataRecorderEvent(DataRecorderEventArgs e)
        {
            if (e.Event is DataItemReceivedActivity)
            {
                DataItemReceivedActivity activity = e.Event as DataItemReceivedActivity;

                // The recording's own item object gets the recorded value and is what
                // DataItemReceived handlers receive.
                RequesterDataItem item = e.Recording.RequestedDataItems[activity.DataItemId];
                item.Value = activity.Value;

                // The first recorded value for an unknown tag registers it with interval 0 and no
                // timers. Later stop activities then find it by tag. The tags are read under the
                // lock, as other threads add and remove requests.
                bool requested;
                _lock.EnterReadLock();
                try
                {
                    requested = _itemsRequested.ContainsKey(item.Tag);
                }
                finally
                {
                    _lock.ExitReadLock();
                }
                if (!requested)
                {
                    // Runs after the read lock is released, since RequestDataItem takes the write
                    // lock.
                    this.RequestDataItem(WebTool.Instance.SelectedEcu.Data.GetDataItemByTagName(item.Tag), 0, false);
                }

                Log.Trace("Item Received (from recording " + e.Recording.RecordOptions.Name + ") :" + item.Tag + " Value: " + item.Value);

                if (DataItemReceived != null)
                {
                    DataItemReceived(item);
                }
            }
            else if (e.Event is DataItemRequestStopActivity)
            {
                DataItemRequestStopActivity activity = e.Event as DataItemRequestStopActivity;
                // A recorded stop goes through StopDataItemRequestByTag, which raises
                // ItemRequestStopped only while RaiseDataItemEvent is on.
                StopDataItemRequestByTag(activity.ItemDescriptor.Tag);
            }
        }

        /// <summary>
        /// Forwards the recorder's start event to this requester's subscribers.
        /// </summary>
        private void _recorder_RecordingStarted(DataRecorderEventArgs e)
        {
            if (RecordingStarted != null)
            {
                RecordingStarted(e);
            }
        }

        /// <summary>
        /// Forwards the recorder's stop event to this requester's subscribers.
        /// </summary>
        private void _recorder_RecordingStopped(DataRecorderEventArgs e)
        {
            if (RecordingStopped != null)
            {
                RecordingStopped(e);
            }
        }
    }
}
