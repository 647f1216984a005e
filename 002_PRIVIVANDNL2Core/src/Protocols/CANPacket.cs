namespace PRIVIVAN.DNL2.Core.Protocols
{
	/// <summary>
	/// One CAN frame with an 11-bit identifier.
	/// </summary>
	public class CANPacket : IPacket
	{
		#region Public properties.

		public short StandardId { get; private set; }
		public byte[] Payload { get; private set; }
		#endregion

		#region Constructors.

		public CANPacket(short standardId, byte[] payload)
		{
			StandardId = standardId;
			Payload = payload;
		}
		#endregion

		#region Public methods.

		/// <summary>
		/// For example "CAN 0x7E0: 02 1A 90".
		/// </summary>
		public override string ToString()
		{
			return string.Format("CAN 0x{0:X3}: {1}", StandardId, Payload.ToHexString());
		}
		#endregion
	}
}
