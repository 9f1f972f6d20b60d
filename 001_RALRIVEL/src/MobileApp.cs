using Interfaces;
using Xamarin.Forms;

namespace RALRIVEL
{
    /// <summary>The running app as the social sign-in logouts see it: setting IsLoggedIn false logs the user out.</summary>
    public class MobileApp
    {
        static MobileApp _instance;

        public static MobileApp Instance()
        {
            return _instance ?? (_instance = new MobileApp());
        }

        public bool IsLoggedIn
        {
            get { return DependencyService.Get<IAppContext>().IsLoggedIn; }
            set { DependencyService.Get<IAppContext>().IsLoggedIn = value; }
        }
    }
}
