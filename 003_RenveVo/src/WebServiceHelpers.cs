using System;

namespace RenveVo
{
    /// <summary>
    /// Reads the flash service's replies.
    /// </summary>
    public static class WebServiceHelpers
    {
        /// <summary>
        /// The status in the first element of a reply, by number or by name; Error_Server when
        /// the reply has none that is known.
        /// </summary>
        public static FlashServiceReturnCode GetFlashServiceResponse(string[] response)
        {
            FlashServiceReturnCode code;
            if (response == null || response.Length == 0 || !Enum.TryParse(response[0], true, out code) || !Enum.IsDefined(typeof(FlashServiceReturnCode), code))
                return FlashServiceReturnCode.Error_Server;
            return code;
        }

        public static UserType GetUserType(string value)
        {
            return (UserType)Enum.Parse(typeof(UserType), value, true);
        }
    }
}
