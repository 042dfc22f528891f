/*
 * Status response holding the Guid passed to the constructor, a PosCategory array, a Processed
 * flag and a nullable completion time that stays null unless set.
 */
namespace TaltaLor.Dto.Models.Importing
{
    using System;
    using TaltaLor.Enumerations;

    public class OnDemandStatusResponseDto : ResponseDto
    {
        public OnDemandStatusResponseDto(Guid identifier): base()
        {
            this.UniqueIdentifier = identifier;
        }

        public Guid UniqueIdentifier { get; set; }

        public PosCategory[] Categories { get; set; }
        
        public DateTimeOffset? DateTimeCompleted { get; set; }

        public bool Processed { get; set; }
    }
}
