namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised on unhandled 500 status code server error.
    /// </summary>
    internal class ServerInternalErrorException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="ServerInternalErrorException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public ServerInternalErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="ServerInternalErrorException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public ServerInternalErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
