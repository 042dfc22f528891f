/*
 * Abstract base with a protected constructor, holding the shared Message text.
 */
namespace TaltaLor.Dto.Models.Importing
{
    public abstract class ResponseDto
    {
        protected ResponseDto()
        {
        }

        public string Message { get; set; }
    }
}
