namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised when client couldn't log in to server
    /// </summary>
    internal class InvalidCredentialsException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="InvalidCredentialsException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public InvalidCredentialsException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="InvalidCredentialsException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidCredentialsException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
