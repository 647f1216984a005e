namespace PRIVIVAN.DNL2.Core
{
	/// <summary>
	/// A packet on the vehicle link; its ToString is what the flash log shows.
	/// </summary>
	public interface IPacket
	{
		byte[] Payload { get; }
	}
}
