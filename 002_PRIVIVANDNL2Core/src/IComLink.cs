using System;

namespace PRIVIVAN.DNL2.Core
{
	/// <summary>
	/// The vehicle interface device: CAN frames to and from the bus, and the adapter's own
	/// settings. DataReceived and DataSent carry every bus frame as a CANPacket.
	/// </summary>
	public interface IComLink
	{
		event EventHandler<PacketReceivedEventArgs> DataReceived;
		event EventHandler<PacketSentEventArgs> DataSent;

		/// <summary>
		/// The adapter's firmware version, read when the link opens.
		/// </summary>
		string FirmwareVersion { get; }

		/// <summary>
		/// Puts one frame of 0 to 8 bytes on the bus.
		/// </summary>
		void Send(short canId, byte[] data);

		/// <summary>
		/// Sets receive filter slot to pass canId; a canId of 0 turns the slot off. Throws
		/// TimeoutException when the adapter does not confirm within the tries.
		/// </summary>
		void SetFilter(int slot, short canId, int numTries, int timeout);

		/// <summary>
		/// Stops listening and disconnects the endpoint.
		/// </summary>
		void Close();
	}
}
