namespace BrabeTra.Portable.Exceptions
{
    using System;

    /// <summary>
    ///     Exception raised when client / server mismatch occurs.
    /// </summary>
    internal class IncorrectSelleVioVersionException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="IncorrectSelleVioVersionException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        public IncorrectSelleVioVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="IncorrectSelleVioVersionException"/>
        ///     class.
        /// </summary>
        /// <param name="message">User friendly report.</param>
        /// <param name="inner">The inner exception.</param>
        public IncorrectSelleVioVersionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
