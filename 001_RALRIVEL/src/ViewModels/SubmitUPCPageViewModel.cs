/*
 * Supplies the view model for the UPC submission page and handles its navigation requests. WCCPush
 * sets IsBusy, pushes a new page for this view model type when the SUBMITUPCNAVIGATION request
 * arrives, then clears IsBusy.
 */
using Autofac;
using Enums;
using Factories;
using Interfaces;
using Services;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using WCCMobileServiceAgent.Services;

namespace RALRIVEL.ViewModels
{
    public class SubmitUPCPageViewModel : BaseSubmitUPCPageViewModel, ISubmitUPCPageViewModel

    {
        public object GetViewModel()
        {
            return this;
        }

        public SubmitUPCPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager, IAnalyticsReport analyticsreport, IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }
        public SubmitUPCPageViewModel()
        {

        }
        public override async void WCCPush(NavigationType type)
        {
            IsBusy = true;
            // Types are matched by their Value, so any NavigationType carrying the same Value
            // counts.
            if (type.Value == NavigationType.SUBMITUPCNAVIGATION.Value)
            {
                await _navigation.PushAsync<SubmitUPCPageViewModel>();
            }
            // This runs only after the push has been awaited.
            IsBusy = false;
        }
    }
}
