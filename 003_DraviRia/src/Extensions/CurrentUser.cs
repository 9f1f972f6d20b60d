/*
 * Holds a single lazily created object whose only state is the current MobileUser. Callers reach
 * it through Instance, because the constructor is private.
 */
using Core;

namespace DraviRia.Extensions
{
    public class CurrentUser
    {
        static CurrentUser instance = null;
        MobileUser _user = null;

        public MobileUser User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }
        CurrentUser()
        {
        }

        public static CurrentUser Instance
        {
            get
            {
                // The instance is created on first access and then reused for the rest of the
                // process.
                if (instance == null)
                {
                    instance = new CurrentUser();
                }
                return instance;
            }
        }
    }
}
