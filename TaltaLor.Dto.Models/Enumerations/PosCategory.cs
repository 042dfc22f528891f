/*
 * Declares an enumeration type that defines no named members.
 */
namespace TaltaLor.Enumerations
{
    public enum PosCategory
    {
    }
}
