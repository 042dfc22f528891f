/*
 * Plain data holder pairing a domain, store and business date with a Guid identifier.
 */
using System;

namespace TaltaLor.Dto.Models.Importing
{
    public class OnDemandMarkProcessedDto
    {
        public int DomainId { get; set; }
        public int StoreId { get; set; }
        public DateTime BusinessDate { get; set; }
        public Guid UniqueIdentifier { get; set; }
    }
}
