namespace RenveVo
{
    #region User

    /// <summary>
    /// A basic wrapper for the users from the flash service.
    /// </summary>
    public class User
    {
        #region PROPERTIES
        /// <summary>
        /// Gets or sets the System user ID for this user.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets the user's username.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the user's password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the type of user this is.
        /// </summary>
        public UserType Type { get; set; }

        /// <summary>
        /// Gets or sets the dealer ID for this user.
        /// </summary>
        public int DealerId { get; set; }
        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Create a new user entry for displaying and using in the admin mode.
        /// </summary>
        public User()
        {

        }

        #endregion METHODS
    }

    #endregion USER
}
