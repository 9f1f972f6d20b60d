/*
 * An upload documents view model that passes its dependencies to BaseUploadDocumentsPageViewModel
 * and overrides WCCPush so that only the submit-document navigation type pushes a page.
 */
using Enums;
using Interfaces;
using Services;
using DraviRia.ViewModels;
using WCCMobileServiceAgent.Services;
using Factories;
using WCCExtensions.Interfaces;

namespace RALRIVEL.ViewModels
{
	public class UploadDocumentsPageViewModel : BaseUploadDocumentsPageViewModel, IUploadDocumentsPageViewModel
    {
        public object GetViewModel()
        {
            return (object)this;
        }
        public UploadDocumentsPageViewModel(INavigator navigator, 
                IService service, IDialogProvider dialogProvider,
                IViewFactory viewFactory,IThemeManager themeManager,IAnalyticsReport analyticsreport,IAppContext appContext)
                : base(navigator, service, dialogProvider, viewFactory, themeManager,analyticsreport,appContext)
        {            
          

        }

        
        public UploadDocumentsPageViewModel():base()
        {
        }
        /// <summary>
        /// IsBusy is true while the push runs. Types are matched on Value, and any type other than
        /// NAVIGATETOSUBMITDOCPAGE just sets IsBusy to true and back to false without navigating.
        /// </summary>
        public async override void WCCPush(NavigationType type)
        {
            IsBusy = true;

            if (type.Value == Enums.NavigationType.NAVIGATETOSUBMITDOCPAGE.Value)
                await _navigation.PushAsync<SubmitDocumentPageViewModel>();
            IsBusy = false;
        }
    }
}
