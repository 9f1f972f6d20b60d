/*
 * Adapts the shared UPC overlay view model to its interface and handles navigation requests from
 * the overlay. A UPC-scan request pushes the scan page; any other navigation type only toggles
 * IsBusy.
 */
using System;
using Factories;
using Interfaces;
using Services;
using DraviRia;
using DraviRia.ViewModels;
using WCCExtensions.Interfaces;
using Xamarin.Forms;
using WCCMobileServiceAgent.Services;
using Enums;
using DraviRia.Extensions;
using WCCMobileServiceAgent.Models;

namespace RALRIVEL.ViewModels
{
    public class CustomUPCOverlayPageViewModel : BaseCustomUPCOverlayPageViewModel, ICustomUPCOverlayPageViewModel
    {
        /// <summary>
        /// Hands this instance out as a plain object to callers that hold only the interface.
        /// </summary>
        public object GetViewModel()
        {
            return this;
        }
        public CustomUPCOverlayPageViewModel(INavigator navigator, IService service, IDialogProvider dialogProvider, IViewFactory viewFactory, IThemeManager themeManager,IAnalyticsReport analyticsreport,IAppContext appContext) : base(navigator, service, dialogProvider, viewFactory, themeManager, analyticsreport, appContext)
        {
        }
        public CustomUPCOverlayPageViewModel()
        {

        }
        public override async void WCCPush(Enums.NavigationType type)
        {
            // IsBusy is raised before the await and cleared after it. With no finally block, an
            // exception from the push leaves it true.
            IsBusy = true;
            // Compares by Value, so any NavigationType instance carrying the scan value matches,
            // not only the same instance.
            if (type.Value == Enums.NavigationType.UPCSCANNAVIGATION.Value)
            {
                await _navigation.PushAsync<UPCScanPageViewModel>();
            }
            IsBusy = false;
        }


    }
}
