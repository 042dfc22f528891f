/*
 * Request data with a domain, store, business date, a PosCategory array that stays null until
 * assigned, and a client address string.
 */
namespace TaltaLor.Dto.Models.Importing
{
    using System;
    using TaltaLor.Enumerations;

    public class OnDemandRequestDto
    {
        public int DomainId { get; set; }

        public int StoreId { get; set; }

        public DateTime BusinessDate { get; set; }

        public PosCategory[] Categories { get; set; }

        public string ClientMacAddress { get; set; } 
    }
}
