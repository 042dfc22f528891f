namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised when the user is not configured on the server.
    /// </summary>
    public class UserNotConfiguredException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="UserNotConfiguredException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public UserNotConfiguredException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="UserNotConfiguredException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public UserNotConfiguredException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
