using System;

namespace PRIVIVAN.DNL2.Core.Protocols.Iso15765
{
	/// <summary>
	/// A whole diagnostic message reassembled from its ISO 15765-2 frames: the service byte and
	/// the bytes after it.
	/// </summary>
	public class Iso15765Packet : IPacket
	{
		#region Public properties.

		/// <summary>
		/// The CAN id the message came from.
		/// </summary>
		public short Source { get; private set; }
		public byte Service { get; private set; }
		/// <summary>
		/// The bytes after the service byte.
		/// </summary>
		public byte[] Payload { get; private set; }
		#endregion

		#region Constructors.

		/// <summary>
		/// Takes the message of length bytes at offset in data; its first byte is the service.
		/// </summary>
		public Iso15765Packet(short source, byte[] data, int offset, int length)
		{
			Source = source;
			Service = data[offset];
			Payload = new byte[length - 1];
			Array.Copy(data, offset + 1, Payload, 0, Payload.Length);
		}
		#endregion

		#region Public methods.

		/// <summary>
		/// For example "ISO 0x7E8: 5A 90 52 56".
		/// </summary>
		public override string ToString()
		{
			return string.Format("ISO 0x{0:X3}: {1:X2} {2}", Source, Service, Payload.ToHexString()).TrimEnd();
		}
		#endregion
	}
}
