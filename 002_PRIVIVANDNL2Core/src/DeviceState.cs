namespace PRIVIVAN.DNL2.Core
{
	/// <summary>
	/// The reason carried by DeviceStateChangedArgs.
	/// </summary>
	public enum DeviceState
	{
		Unknown = 0,
		Connected,
		Disconnected
	}
}
