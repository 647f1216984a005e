/*
 * Abstract base for byte-stream endpoints. Derived classes push received bytes into a 1 MiB
 * circular buffer with WriteToDataBuffer, and callers pull them with Receive, which polls until
 * enough bytes are buffered. A one-slot semaphore lets only one DataAvailable handler run at a
 * time, and a 500 ms timer raises the event again while bytes remain. The hooks must run as
 * PreConnect then PostConnect, and PreDisconnect then PostDisconnect: the timer reads the buffer
 * made in PreConnect, and PostDisconnect releases only the slots PreDisconnect took.
 */
using System;
using System.Threading;

using NLog;

using PRIVIVAN.DNL2.Core.Collections;
using PRIVIVAN.DNL2.Core.EndPoints;
using System.Diagnostics.CodeAnalysis;

namespace PRIVIVAN.DNL2.Core
{
    public abstract class BaseEndPoint : IComEndPoint, IDisposable
	{
		private bool disposed = false;
		protected CircularBuffer<byte> _dataBuffer;
		/// <summary>
		/// 1024 * 1024 = 1,048,576 buffered bytes.
		/// </summary>
		protected const int DATA_BUFFER_SIZE = 1024 * 1024;
		protected object _receiveLock;
		protected object _dataBufferLock;
		protected System.Threading.Timer _dataAvailableTimer;
		protected Semaphore _onDataAvailableSemaphore;
		/// <summary>
		/// With a single slot, PreDisconnect can shut out every handler by taking that one slot.
		/// </summary>
		protected const int _numThreadsAllowedInOnDataAvailable = 1;
		/// <summary>
		/// Set by PreDisconnect to the slots it actually got (0 or 1), so PostDisconnect never
		/// releases more than were taken.
		/// </summary>
		protected int _onDataAvailableSlotsTaken;

		public event EventHandler<EndPointDataAvailableEventArgs> DataAvailable;
		public event EventHandler<DeviceStateChangedArgs> DeviceStateChanged;

		public abstract bool Connected { get; }
		public abstract void Connect(EndPointInfo endPointInfo);
		public abstract void Disconnect();
		public abstract void Send(byte[] data);
		public abstract void Send(byte[] data, int timeout);
		public abstract void FlushReceiveBuffers();
        public int BytesAvailable => _dataBuffer.Size;

        /// <summary>
        /// Blocks the calling thread until numBytes are buffered and returns exactly that many, or
        /// throws TimeoutException. _receiveLock lets only one caller poll at a time, so two
        /// callers cannot both see enough bytes and then split them.
        /// </summary>
        public byte[] Receive(int numBytes, int timeout)
		{
			lock (_receiveLock)
			{
				int start = Environment.TickCount;
				if (BytesAvailable >= numBytes)
					return ReadFromDataBuffer(numBytes);

				// The int subtraction stays correct when TickCount wraps. A zero or negative
				// timeout skips the loop and throws after the first check. With a timeout of 100
				// ms the buffer is checked about every 30 ms, roughly four times.
				while (Environment.TickCount - start < timeout)
				{
					if (BytesAvailable >= numBytes)
						return ReadFromDataBuffer(numBytes);
					Thread.Sleep(30);
				}
				throw new TimeoutException(numBytes + " requested but not " +
                    "available within " + timeout + " ms");
			}
		}

		public virtual void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Creates the locks and buffer fresh on every connect; the semaphore is made once and kept,
		/// since a disconnect gives back every slot. This must run before any Receive or
		/// WriteToDataBuffer.
		/// </summary>
		protected virtual void PreConnect(EndPointInfo endPointInfo)
		{
			_receiveLock = new object();
			_onDataAvailableSemaphore = _onDataAvailableSemaphore ?? new Semaphore(_numThreadsAllowedInOnDataAvailable, _numThreadsAllowedInOnDataAvailable);
			_dataBufferLock = new object();
			_dataBuffer = new CircularBuffer<byte>(DATA_BUFFER_SIZE, true);
		}

		protected virtual void PostConnect(EndPointInfo endPointInfo)
		{
			// A due time of 0 fires the first tick at once, and later ticks follow every 500 ms.
			_dataAvailableTimer = new Timer(OnDataAvailableTimer, null, 0, 500);
		}

		/// <summary>
		/// Takes every semaphore slot, waiting up to 1.5 s each, so a running DataAvailable handler
		/// can finish and no new one starts. Disconnect continues even if the wait times out; the
		/// handler then gives its slot back itself.
		/// </summary>
		protected virtual void PreDisconnect()
		{
			_onDataAvailableSlotsTaken = 0;
			for (int i = 0; i < _numThreadsAllowedInOnDataAvailable; ++i)
				if (_onDataAvailableSemaphore.WaitOne(1500))
					_onDataAvailableSlotsTaken++;
		}

		protected virtual void PostDisconnect()
		{
			// The timer is stopped before the buffer is set to null, because a tick reads
			// BytesAvailable, which would then fail on the null buffer.
			_dataAvailableTimer.Change(Timeout.Infinite, Timeout.Infinite);
			_dataAvailableTimer.Dispose();
			_dataBuffer = null;
			// Only the slots PreDisconnect obtained are released.
			try
			{
				for (int i = 0; i < _onDataAvailableSlotsTaken; ++i)
					_onDataAvailableSemaphore.Release();
			}
			catch (Exception ex)
			{
				Log.GetLibLog().ErrorException("BaseEndPoint failed to release semephore when disconnecting", ex);
			}
		}

		protected virtual void ClearDataBuffer()
		{
			lock (_dataBufferLock)
				_dataBuffer.Clear();
		}

		protected virtual byte[] ReadFromDataBuffer(int numBytes, out int numBytesRead)
		{
			lock (_dataBufferLock)
			{
				byte[] buffer = new byte[numBytes];
				numBytesRead = _dataBuffer.Get(buffer, 0, buffer.Length);
				return buffer;
			}
		}

		protected virtual byte[] ReadFromDataBuffer(int numBytes)
		{
			int nr;
			return ReadFromDataBuffer(numBytes, out nr);
		}

		protected virtual void WriteToDataBuffer(byte[] bytes)
		{
			lock (_dataBufferLock)
			{
				// The lambda builds the hex text only when trace logging is enabled, so large
				// receives cost nothing extra otherwise.
				Log.GetComLog().Log(LogLevel.Trace, () => { return "EndPoint Rx: " + bytes.ToHexString();});
				_dataBuffer.Put(bytes);
			}
		}

		/// <summary>
		/// Raises DataAvailable only if the slot is free at once. While another handler runs or a
		/// disconnect holds the slot, the call returns and the data stays buffered for the next
		/// timer tick. Exceptions from handlers are logged, not rethrown, and the slot is released
		/// only when this call took it.
		/// </summary>
		protected virtual void OnDataAvailable(object sender, EndPointDataAvailableEventArgs e)
		{
			bool invoked = false;
			try
			{
				if (!_onDataAvailableSemaphore.WaitOne(0))
					return;
				invoked = true;
				EventHandler<EndPointDataAvailableEventArgs> dataAvailableCopy = DataAvailable;
				if (dataAvailableCopy != null)
					dataAvailableCopy(sender, e);
			}
			catch (Exception ex)
			{
				Log.GetLibLog().ErrorException("DataAvailable delegate invocation threw an exception on the " +
					"SerialEndPoint.", ex);
			}
			finally
			{
				if (invoked)
					_onDataAvailableSemaphore.Release();
			}
		}

		/// <summary>
		/// Checks whether the slot is free and then gives it back before calling OnDataAvailable,
		/// which takes it again itself. Nothing is raised while a handler or disconnect holds the
		/// slot, or when the buffer is empty.
		/// </summary>
		protected virtual void OnDataAvailableTimer(object state)
		{
			bool released = false;
			try
			{
				if (!_onDataAvailableSemaphore.WaitOne(0))
					return;
				released = true;
				_onDataAvailableSemaphore.Release();
				released = false;
				if (BytesAvailable > 0)
					OnDataAvailable(this, new EndPointDataAvailableEventArgs(null));
			}
			finally
			{
				if (released)
					_onDataAvailableSemaphore.Release();
			}
		}

		protected virtual void OnDeviceStateChanged(DeviceStateChangedArgs args)
		{
			if (DeviceStateChanged != null)
				DeviceStateChanged(this, args);
		}

		/// <summary>
		/// Runs once; the disposed flag turns a second Dispose into a no-op. It disconnects first
		/// so the hooks can still use the semaphore, and only then closes it.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					if (Connected)
						Disconnect();
					if (_onDataAvailableSemaphore != null)
						_onDataAvailableSemaphore.Close();
				}
				disposed = true;
			}
		}
	}
}
