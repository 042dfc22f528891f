/*
 * Response that adds a Guid, set from the constructor argument, to the inherited Message text.
 */
namespace TaltaLor.Dto.Models.Importing
{
    using System;

    public class OnDemandResponseDto : ResponseDto
    {
        public OnDemandResponseDto(Guid identifier): base()
        {
            this.UniqueIdentifier = identifier;
        }

        public Guid UniqueIdentifier { get; set; }
    }
}
