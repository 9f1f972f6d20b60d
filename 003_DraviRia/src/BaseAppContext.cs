/*
 * Holds app-wide session and navigation state as plain read/write properties backed by private
 * fields. Setting IsLoggedIn to a different value also calls
 * BaseBootstrapper.Instance.RebaseApplication with the new value. The other setters only store
 * their value.
 */
using Interfaces;
using Config;
using Xamarin.Forms;
using Enums;

namespace DraviRia
{
    public class BaseAppContext:IAppContext
    {
        private TELMEVOApplication _instance;
        private IRootPage _rootpage;
        private NavigationPage _rootNavigation;
        private bool _isSocialLoginProcess;
        private bool _isAppLoggingOut;
        private bool _isLoggedIn;
        private bool _isAlertShown;
        private MenuType _defaultMenuType;

        public TELMEVOApplication ApplicationInstance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public IRootPage RootPage
        {
            get { return _rootpage; }
            set { _rootpage = value; }
        }

        public NavigationPage RootNavigation
        {
            get { return _rootNavigation; }
            set { _rootNavigation = value; }
        }

        public bool IsSocialLoginProcess
        {
            get { return _isSocialLoginProcess; }
            set { _isSocialLoginProcess = value; }
        }

        /// <summary>
        /// The equality check only skips a redundant write, so this setter behaves like a plain
        /// assignment.
        /// </summary>
        public bool IsAppLoggingOut
        {
            get { return _isAppLoggingOut; }
            set
            {
                if (_isAppLoggingOut != value)
                {
                    _isAppLoggingOut = value;
                }
            }
        }
        /// <summary>
        /// Only an actual change triggers a rebase, so assigning the current value again, such as
        /// true twice in a row, calls RebaseApplication just once.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set
            {
                if (_isLoggedIn != value)
                {
                    _isLoggedIn = value;
                    // The field is updated before the call, so any code reached from
                    // RebaseApplication that reads IsLoggedIn already sees the new value.
                    BaseBootstrapper.Instance.RebaseApplication(_isLoggedIn);
                }
            }
        }
        public bool IsAlertShown
        {
            get { return _isAlertShown; }
            set
            {
                if (_isAlertShown != value)
                {
                    _isAlertShown = value;
                }
            }
        }

        public MenuType DefaultMenuType {
            get
            {
                return _defaultMenuType;
            }
            set
            {
                _defaultMenuType = value;
            }
        }
    }
}
