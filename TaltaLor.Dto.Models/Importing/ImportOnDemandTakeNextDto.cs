/*
 * Plain data holder with a store id, a domain id and one PosCategory value.
 */
using TaltaLor.Enumerations;

namespace TaltaLor.Dto.Models.Importing
{
    public class ImportOnDemandTakeNextDto
    {
        public int StoreId { get; set; }
        public int DomainId { get; set; }
        public PosCategory PosCategory { get; set; }
    }
}
