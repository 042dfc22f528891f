namespace BrabeTra.Portable.Dependencies
{
    /// <summary>
    ///     Implements low level interface access for credential storage.
    /// </summary>
    /// <remarks>To be implemented by Android and iOS specific code.</remarks>
    public interface ILocalStorage
    {
        /// <summary>
        ///     Retrieves from the password from OS storage.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns>Password from OS storage.</returns>
        string RetrievePassword(string username);

        /// <summary>
        ///     Stores the password in OS storage.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        void StorePassword(string username, string password);

        /// <summary>
        ///     Clears the password from the OS storage.
        /// </summary>
        /// <param name="username">The username.</param>
        void ClearPassword(string username);
    }
}
