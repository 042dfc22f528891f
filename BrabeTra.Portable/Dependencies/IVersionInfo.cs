namespace BrabeTra.Portable.Dependencies
{
    /// <summary>
    ///     Identify the installed app version and communicate such including build date if available.
    /// </summary>
    public interface IVersionInfo
    {
        /// <summary>
        ///     Gets the application version.
        /// </summary>
        /// <returns>
        ///     String representation of the version with build date if available.
        /// </returns>
        string GetAppVersion();
    }
}
