/*
 * Holds a username and password; IsEmpty is true when either is null or empty, and ToString masks
 * the password.
 */
namespace BrabeTra.Portable.Helpers
{
    public class Credential
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public bool IsEmpty {
            get { return string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password); }
        }

        public override string ToString()
        {
            return "Credential: Username " + Username + ", Password ******";
        }

    }
}
