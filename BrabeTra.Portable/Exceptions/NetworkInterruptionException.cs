namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised when there's a Network issue
    /// </summary>
    internal class NetworkInterruptionException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="NetworkInterruptionException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public NetworkInterruptionException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="NetworkInterruptionException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public NetworkInterruptionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
