/*
 * Holds a shared INFINITE constant of -1 and a case-sensitivity option enum.
 */
namespace PRIVIVAN.DNL2.Core
{
	#region Class Core.

	public class Core
	{
        #region Constants.

        public const int INFINITE = -1;
		#endregion

		#region Nested types.

		public enum CaseSensitivity
		{
            CaseInsensitive,
			CaseSensitive
		}
		#endregion
	}
	#endregion
}
