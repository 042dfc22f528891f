namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised when a server request times out.
    /// </summary>
    internal class RtiTimeoutException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="RtiTimeoutException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public RtiTimeoutException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="RtiTimeoutException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public RtiTimeoutException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
