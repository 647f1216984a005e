using System;
using System.Linq;
using System.Threading;

namespace PRIVIVAN.DNL2.Core.Protocols.Iso15765
{
	/// <summary>
	/// ISO 15765-2 segmentation and diagnostic request and response over CANEngine. Requests go
	/// on 0x7E0 and replies come on 0x7E8. PacketReceived is raised for every frame (CANPacket)
	/// and for every whole message from 0x7E8 (Iso15765Packet).
	/// </summary>
	public class Iso15765Engine : CANEngine
	{
		#region Constants.

		public const short RequestId = 0x7E0;
		public const short ResponseId = 0x7E8;
		private const byte NEGATIVE_RESPONSE = 0x7F;
		#endregion

		#region Data members.

		private readonly object _requestLock = new object();
		private readonly object _receiveLock = new object();
		private byte _awaitedService;
		private Iso15765Packet _response;
		private bool _clearToSend;
		private byte[] _message;
		private int _received;
		private int _sequence;
		#endregion

		#region Constructors.

		public Iso15765Engine(IComLink link) : base(link)
		{
		}
		#endregion

		#region Public methods.

		/// <summary>
		/// Sends the service with its data and returns the positive response (service + 0x40).
		/// Each of numTries waits up to timeout ms. A negative response throws NackException at
		/// once; no response at all throws TimeoutException. One request runs at a time.
		/// </summary>
		public Iso15765Packet Request(byte service, byte[] data, int numTries, int timeout)
		{
			byte[] message = new[] { service }.Concat(data).ToArray();
			lock (_requestLock)
			{
				for (int i = 0; i < Math.Max(1, numTries); i++)
				{
					Iso15765Packet response = Exchange(message, timeout);
					if (response == null)
						continue;
					if (response.Service == NEGATIVE_RESPONSE)
						throw new NackException((NackException.NackReason)response.Payload[1], service);
					return response;
				}
			}
			throw new TimeoutException(string.Format("No response to service 0x{0:X2} within {1} ms.", service, timeout));
		}
		#endregion

		#region Protected methods.

		protected override void OnFrameReceived(CANPacket frame)
		{
			base.OnFrameReceived(frame);
			byte[] d = frame.Payload;
			if (frame.StandardId != ResponseId || d.Length == 0)
				return;

			Iso15765Packet message = null;
			lock (_receiveLock)
			{
				switch (d[0] >> 4)
				{
					case 0: // Single frame.
						message = new Iso15765Packet(ResponseId, d, 1, d[0] & 0x0F);
						break;
					case 1: // First frame: the flow control lets the rest come at once.
						_message = new byte[((d[0] & 0x0F) << 8) | d[1]];
						_received = d.Length - 2;
						Array.Copy(d, 2, _message, 0, _received);
						_sequence = 1;
						Send(RequestId, new byte[] { 0x30, 0x00, 0x00 });
						break;
					case 2: // Consecutive frame; one out of sequence drops the message.
						if (_message == null || (d[0] & 0x0F) != (_sequence++ & 0x0F))
						{
							_message = null;
							break;
						}
						int count = Math.Min(d.Length - 1, _message.Length - _received);
						Array.Copy(d, 1, _message, _received, count);
						_received += count;
						if (_received == _message.Length)
						{
							message = new Iso15765Packet(ResponseId, _message, 0, _message.Length);
							_message = null;
						}
						break;
					case 3: // Flow control for our first frame.
						_clearToSend = true;
						break;
				}
				if (message != null && (message.Service == _awaitedService + 0x40 ||
					(message.Service == NEGATIVE_RESPONSE && message.Payload[0] == _awaitedService)))
					_response = message;
				Monitor.PulseAll(_receiveLock);
			}
			if (message != null)
				OnPacketReceived(message);
		}
		#endregion

		#region Private methods.

		/// <summary>
		/// One try: a single frame, or a first frame and, after the ECU's flow control, the
		/// consecutive frames. Returns null when the ECU does not answer in time.
		/// </summary>
		private Iso15765Packet Exchange(byte[] message, int timeout)
		{
			lock (_receiveLock)
			{
				_awaitedService = message[0];
				_response = null;
				_clearToSend = false;
			}
			if (message.Length <= 7)
				Send(RequestId, new[] { (byte)message.Length }.Concat(message).ToArray());
			else
			{
				Send(RequestId, new[] { (byte)(0x10 | (message.Length >> 8)), (byte)message.Length }.Concat(message.Take(6)).ToArray());
				if (!WaitFor(() => _clearToSend, timeout))
					return null;
				for (int offset = 6, sequence = 1; offset < message.Length; offset += 7, sequence++)
					Send(RequestId, new[] { (byte)(0x20 | (sequence & 0x0F)) }.Concat(message.Skip(offset).Take(7)).ToArray());
			}
			return WaitFor(() => _response != null, timeout) ? _response : null;
		}

		private bool WaitFor(Func<bool> condition, int timeout)
		{
			int start = Environment.TickCount;
			lock (_receiveLock)
			{
				while (!condition())
				{
					int left = timeout - (Environment.TickCount - start);
					if (left <= 0)
						return false;
					Monitor.Wait(_receiveLock, left);
				}
				return true;
			}
		}
		#endregion
	}
}
