using Interfaces;
using ViewModels;
using DraviRia.ServiceModels.Request;
using DraviRia.ViewModels;

using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;
using RALRIVEL.Services;
using RALRIVEL.Views;
using RALRIVEL.VirtualService.Requests;
using WCCExtensions.Constants;
using DraviRia;

namespace RALRIVEL.ViewModels
{
    public class RegisterPageViewModel : BaseRegisterPageViewModel , IRegisterPageViewModel
    {
        #region CONSTRUCTORS
        public object GetViewModel()
        {
            return this;
        }
        public RegisterPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, Factories.IViewFactory viewFactory, Interfaces.IThemeManager themeManager, WCCExtensions.Interfaces.IAnalyticsReport analyticsreport, Interfaces.IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext) 
        {

        }

        public RegisterPageViewModel() : base()
        {

        }
       
        #endregion

        #region Methods
        public override void refresh()
        {
            base.refresh();
        }
        #endregion       
    }
}
