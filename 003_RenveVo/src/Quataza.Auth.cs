namespace RenveVo
{
    using System;

    #region authentication

    /// <summary>
    /// Performs authentication in the web tool application.
    /// </summary>
    public class Authentication
    {
        #region enums

        #region UserPrivilege

        /// <summary>
        /// Provides flags that can be used to determine if the user is allowed
        /// to perform certain operations.
        /// </summary>
        [Flags]
        public enum UserPrivilege
        {
            /// <summary>
            /// The user does not have any special privileges.
            /// </summary>
            None = 0,

            /// <summary>
            /// The user has rights to edit data files.
            /// </summary>
            EditData = 1,

            /// <summary>
            /// The user has rights to upload calibrations to the server.
            /// </summary>
            UploadCal = 2,
        }

        #endregion UserPrivilege

        #region LoginChangeReason

        /// <summary>
        /// Provides flags for indicating the login state has changed.
        /// </summary>
        public enum LoginChangeReason
        {
            /// <summary>
            /// The user has logged in.
            /// </summary>
            UserLogin,

            /// <summary>
            /// The usher has logged out.
            /// </summary>
            UserLogout,
        }

        #endregion LoginChangeReason

        #endregion enums

        #region delegates

        #region LoginChangedDelegate

        /// <summary>
        /// Indicates that the login state has changed, either from anoher dealer
        /// service, or user state has changed.
        /// </summary>
        /// <param name="sender">The caller of the event.</param>
        /// <param name="reason">The reason the login state has changed.</param>
        public delegate void LoginChangedDelegate(Authentication sender, LoginChangeReason reason);

        /// <summary>
        /// Called when the state of the login changes.
        /// </summary>
        public event LoginChangedDelegate LoginChanged;

        #endregion LoginChangedDelegate

        #endregion delegates

        #region Exceptions

        #region LoginException

        /// <summary>
        /// This exception is thrown when an error status code occurrs while trying to login.
        /// </summary>
        public class LoginException : Exception
        {
            /// <summary>
            /// Gets the return code from the login attempt.
            /// </summary>
            public FlashServiceReturnCode ReturnCode { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="LoginException"/> class.
            /// </summary>
            /// <param name="message">The exception message.</param>
            /// <param name="code">The return code that indicated a problem.</param>
            public LoginException(string message, FlashServiceReturnCode code)
                : base(message)
            {
                ReturnCode = code;
            }
        }

        #endregion LoginException

        #endregion Exceptions

        #region FIELDS

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Gets the username that was used to login to the service.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the session id for the logged-in user.
        /// </summary>
        public string SessionId { get; private set; }

        /// <summary>
        /// Gets the dealer ID for the logged-in user.
        /// </summary>
        public long DealerId { get; private set; }

        /// <summary>
        /// Gets the type of user that is logged-in.
        /// </summary>
        public UserType UserType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether login is currently in process.
        /// </summary>
        public bool UserLoggedIn { get; private set; }

        /// <summary>
        /// Gets the privileges associated with the log-in (such as the ability to edit files)
        /// </summary>
        public UserPrivilege Privileges { get; private set; }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication"/> class.
        /// </summary>
        public Authentication()
        {

        }

        /// <summary>
        /// Login to the Quataza website.
        /// </summary>
        public void Login(string username, string password)
        {
            Program.Log.Trace("Attempting to login to server with user: " + username);

            // After an OK status, items 1 to 4 are read as session id, user type, dealer id and
            // privilege text.
            string[] result = WebTool.Instance.ReflashService.UserValidation(Program.VersionString, username, password);
            FlashServiceReturnCode status = WebServiceHelpers.GetFlashServiceResponse(result);
            if (status == FlashServiceReturnCode.OK)
            {
                SessionId = result[1];
                UserType = WebServiceHelpers.GetUserType(result[2]);
                try
                {
                    // A dealer id that does not parse does not fail the login. It falls back to 0
                    // and is logged.
                    DealerId = Convert.ToInt64(result[3]);
                }
                catch (Exception ex)
                {
                    DealerId = 0;
                    Program.Log.ErrorException("The dealer id received from the server is invalid: " + result[3], ex);
                }
                UserName = username;
                UserLoggedIn = true;

                // Start from no privileges so a previous log-in does not carry over.
                Privileges = UserPrivilege.None;

                // Each token matches as a case-insensitive substring anywhere in the text. For
                // example, "EDIT_TABLE,UPLOAD_CAL" grants both flags.
                if (result[4].ToLower().Contains("edit_table"))
                {
                    Privileges |= UserPrivilege.EditData;
                }

                if (result[4].ToLower().Contains("upload_cal"))
                {
                    Privileges |= UserPrivilege.UploadCal;
                }

                // The event is raised only after every property has been set, so handlers see the
                // new state.
                OnLoginStateChanged(LoginChangeReason.UserLogin);
            }
            else
            {
                // Nothing has been assigned before this point, so a failed login leaves any
                // previous session state untouched.
                throw new LoginException("Login failed.", status);
            }
        }

        /// <summary>
        /// Logout of the web site.
        /// </summary>
        public void Logout()
        {
            // Logout never throws. Errors from the server or from event handlers are only logged.
            // When no user is logged in, it does nothing and raises no event.
            try
            {
                if (UserLoggedIn)
                {
                    try
                    {
                        WebTool.Instance.ReflashService.Logout(SessionId);
                    }
                    finally
                    {
                        // Local state is cleared and the event is raised even when the server call
                        // throws. The outer catch then logs that exception.
                        Clear();
                        OnLoginStateChanged(LoginChangeReason.UserLogout);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Error logging out.", ex);
            }
        }

        /// <summary>
        /// Clear the log-in credentials.
        /// </summary>
        public void Clear()
        {
            // Clear raises no event. Callers that need LoginChanged go through Logout.
            UserLoggedIn = false;
            UserName = "";
            DealerId = 0;
            SessionId = "";
            Privileges = UserPrivilege.None;
        }
        #endregion METHODS

        #region EVENT HANDLERS

        /// <summary>
        /// Callback for a change in login state.
        /// </summary>
        /// <param name="reason"></param>
        private void OnLoginStateChanged(LoginChangeReason reason)
        {
            if (LoginChanged != null)
            {
                LoginChanged(this, reason);
            }
        }

        #endregion EVENT HANDLERS
    }

    #endregion authentication
}
