// Stand-in for the Xamarin.Auth package: an account, a user name and the named values kept with it.
using System.Collections.Generic;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account()
            : this(null)
        {
        }

        public Account(string username)
        {
            Username = username;
            Properties = new Dictionary<string, string>();
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; }
    }
}
