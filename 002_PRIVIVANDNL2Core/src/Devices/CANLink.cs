using System;
using System.Linq;
using System.Text;
using System.Threading;

using PRIVIVAN.DNL2.Core.Protocols;

namespace PRIVIVAN.DNL2.Core.Devices
{
	/// <summary>
	/// The vehicle interface over an IComEndPoint. Each frame on the wire is a 2-byte CAN id (big
	/// endian), a length byte and up to 8 data bytes. Ids above the 11-bit range (0x7FF) address
	/// the adapter itself: a command goes out on its id and the adapter answers on the same id.
	/// </summary>
	public class CANLink : IComLink
	{
		#region Constants.

		/// <summary>
		/// No data; the adapter answers with its firmware version in ASCII.
		/// </summary>
		public const short AdapterVersion = 0x800;
		/// <summary>
		/// Data [slot, id high, id low]; the adapter answers [slot].
		/// </summary>
		public const short AdapterFilter = 0x801;
		private const int RECEIVE_TIMEOUT = 100;
		#endregion

		#region Data members.

		private IComEndPoint _endPoint;
		private string _firmwareVersion;
		private readonly object _commandLock = new object();
		private readonly object _replyLock = new object();
		private short _awaitedCommand;
		private byte[] _adapterReply;
		#endregion

		#region Events.

		public event EventHandler<PacketReceivedEventArgs> DataReceived;
		public event EventHandler<PacketSentEventArgs> DataSent;
		#endregion

		#region Public properties.

		public string FirmwareVersion { get { return _firmwareVersion; } }
		#endregion

		#region Constructors.

		/// <summary>
		/// Takes a connected endpoint and asks the adapter for its firmware version, so a device
		/// that does not answer fails here.
		/// </summary>
		public CANLink(IComEndPoint endPoint)
		{
			_endPoint = endPoint;
			_endPoint.DataAvailable += EndPoint_DataAvailable;
			_firmwareVersion = Encoding.ASCII.GetString(Command(AdapterVersion, new byte[0], 3, 1000));
		}
		#endregion

		#region Public methods.

		public void Send(short canId, byte[] data)
		{
			Write(canId, data);
			EventHandler<PacketSentEventArgs> handler = DataSent;
			if (handler != null)
				handler(this, new PacketSentEventArgs(new CANPacket(canId, data)));
		}

		public void SetFilter(int slot, short canId, int numTries, int timeout)
		{
			Command(AdapterFilter, new byte[] { (byte)slot, (byte)(canId >> 8), (byte)canId }, numTries, timeout);
		}

		public void Close()
		{
			_endPoint.DataAvailable -= EndPoint_DataAvailable;
			_endPoint.Disconnect();
		}
		#endregion

		#region Private methods.

		private void Write(short canId, byte[] data)
		{
			_endPoint.Send(new byte[] { (byte)(canId >> 8), (byte)canId, (byte)data.Length }.Concat(data).ToArray());
		}

		/// <summary>
		/// One command at a time; each try waits up to timeout ms for the adapter's answer.
		/// </summary>
		private byte[] Command(short command, byte[] data, int numTries, int timeout)
		{
			lock (_commandLock)
			{
				lock (_replyLock)
				{
					for (int i = 0; i < Math.Max(1, numTries); i++)
					{
						_awaitedCommand = command;
						_adapterReply = null;
						Write(command, data);
						if (Monitor.Wait(_replyLock, timeout))
							return _adapterReply;
					}
				}
			}
			throw new TimeoutException(string.Format("The vehicle interface did not answer command 0x{0:X3}.", command));
		}

		/// <summary>
		/// BaseEndPoint drops a DataAvailable raised while a handler runs, so this reads on until
		/// the buffer is empty.
		/// </summary>
		private void EndPoint_DataAvailable(object sender, EndPointDataAvailableEventArgs e)
		{
			while (_endPoint.BytesAvailable > 0)
			{
				byte[] header = _endPoint.Receive(3, RECEIVE_TIMEOUT);
				short canId = (short)((header[0] << 8) | header[1]);
				byte[] data = _endPoint.Receive(header[2], RECEIVE_TIMEOUT);
				if (canId > 0x7FF)
				{
					lock (_replyLock)
					{
						if (canId != _awaitedCommand)
							continue;
						_awaitedCommand = 0;
						_adapterReply = data;
						Monitor.PulseAll(_replyLock);
					}
				}
				else if (DataReceived != null)
					DataReceived(this, new PacketReceivedEventArgs(new CANPacket(canId, data)));
			}
		}
		#endregion
	}
}
