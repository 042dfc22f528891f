namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised when the client is not configured for mobile on the server.
    /// </summary>
    internal class ClientNotConfiguredException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="ClientNotConfiguredException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public ClientNotConfiguredException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="ClientNotConfiguredException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public ClientNotConfiguredException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
