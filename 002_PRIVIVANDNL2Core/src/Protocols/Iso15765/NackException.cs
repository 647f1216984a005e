using System;

namespace PRIVIVAN.DNL2.Core.Protocols.Iso15765
{
	/// <summary>
	/// The ECU answered a request with a negative response (0x7F, service, code).
	/// </summary>
	public class NackException : Exception
	{
		#region Types.

		/// <summary>
		/// The negative response codes.
		/// </summary>
		public enum NackReason : byte
		{
			/// <summary>
			/// A code not listed here still casts, and the message then shows it as a number.
			/// </summary>
			GeneralReject = 0x10,
			ServiceNotSupported = 0x11,
			SubFunctionNotSupported = 0x12,
			BusyRepeatRequest = 0x21,
			ConditionsNotCorrect = 0x22,
			RoutineNotComplete = 0x23,
			RequestOutOfRange = 0x31,
			SecurityAccessDenied = 0x33,
			InvalidKey = 0x35,
			ExceedNumberOfAttempts = 0x36,
			RequiredTimeDelayNotExpired = 0x37,
			DownloadNotAccepted = 0x40,
			UploadNotAccepted = 0x50,
			TransferSuspended = 0x71,
			GeneralProgrammingFailure = 0x72,
			WrongBlockSequenceCounter = 0x73,
			ResponsePending = 0x78,
			ServiceNotSupportedInActiveSession = 0x80
		}
		#endregion

		#region Public properties.

		public NackReason Reason { get; private set; }
		#endregion

		#region Constructors.

		/// <summary>
		/// Message example: "Negative response SecurityAccessDenied (0x33) to service 0x27."
		/// </summary>
		public NackException(NackReason reason, byte service)
			: base(string.Format("Negative response {0} (0x{1:X2}) to service 0x{2:X2}.", reason, (byte)reason, service))
		{
			Reason = reason;
		}
		#endregion
	}
}
