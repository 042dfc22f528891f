/*
 * Flat report row that identifies a store by domain, id, numbers and name, with its last file sent
 * date and last successful import date.
 */
using System;

namespace TaltaLor.Dto.Models.Reports
{
    public class ImportTroubleshootingDto
    {
        public string Domain { get; set; }
        public long StoreId { get; set; }
        public string StoreNumber { get; set; }
        public string SiteNumber { get; set; }
        public string StoreName { get; set; }
        public DateTime LastFileSentDate { get; set; }
        public DateTime LastSuccessfulImportDate { get; set; }

    }
}
