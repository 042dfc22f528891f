using System;

namespace TaltaLor.Dto.Models.Reports
{
    /// <summary>
    /// One row per connectivity attempt; Succeeded and Message describe that single attempt.
    /// </summary>
    public class StoreConnectivityDto
    {
        public string Domain { get; set; }
        public long StoreId { get; set; }
        public string StoreNumber { get; set; }
        public string SiteId { get; set; }
        public string StoreName { get; set; }
        /// <summary>
        /// Address used to reach the store for this connectivity attempt.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// the date the import was attempted
        /// </summary>
        public DateTime AttemptedDate { get; set; }

        /// <summary>
        /// This bool is set to true if the import was successful, false if the import was unsuccessful
        /// </summary>
        public bool Succeeded { get; set; }
        
        /// <summary>
        /// this is blank if the import was successful, or contains the message of the exception 
        ///     if the import was unsuccessful
        /// </summary>
        public string Message { get; set; }
    }
}
