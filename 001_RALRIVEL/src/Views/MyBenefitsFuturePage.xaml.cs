/*
 * Code-behind for a page that lists future benefits. Each row's cell binds up to three benefit
 * slots plus three tags. Selecting or tapping a row highlights it and broadcasts the choice
 * through MessagingCenter with sender "FutureDateSelect" and message "DateSelected". The page
 * attaches to the view model's static OnListChanged event in the constructor and in OnAppearing,
 * and detaches in OnDisappearing. Setting AlertMessage or ViewModelString shows an alert whose
 * title and OK text are picked from BaseConfiguration arrays by LangNum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ExtendedViews;
using Config;

namespace RALRIVEL.Views
{
    public partial class MyBenefitsFuturePage : BaseGradientContentPage
    {
        private Core.MobileBenefit _itemSelected;
        private Core.MobileAppointment _benefitSelected;

        /// <summary>
        /// Yields null when the BindingContext is not a MyBenefitsFuturePageViewModel; the tap
        /// handler reads Futurebenefits and the navigation bar colors through it.
        /// </summary>
        private RALRIVEL.ViewModels.MyBenefitsFuturePageViewModel ViewModel
        {
            get
            {
                return this.BindingContext as RALRIVEL.ViewModels.MyBenefitsFuturePageViewModel;
            }
        }

        public MyBenefitsFuturePage(Interfaces.IAppContext iAppContext) : base(iAppContext)
        {
            this.InitializeComponent();
            // The factory builds a new BenefitCell for each row. Binding paths resolve against
            // that row's item, which supplies slots 1 to 3, each with category, quantity, unit,
            // description and source.
            this.benefitsListView.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new BenefitCell();
                cell.SetBinding(BenefitCell.BenefitCategory1Property, "BenefitCategory1");
                cell.SetBinding(BenefitCell.BenefitQuantity1Property, "BenefitQuantity1");
                cell.SetBinding(BenefitCell.BenefitUnit1Property, "BenefitUnit1");
                cell.SetBinding(BenefitCell.BenefitDescription1Property, "BenefitDescription1");
                cell.SetBinding(BenefitCell.BenefitSource1Property, "BenefitSource1");

                cell.SetBinding(BenefitCell.BenefitCategory2Property, "BenefitCategory2");
                cell.SetBinding(BenefitCell.BenefitQuantity2Property, "BenefitQuantity2");
                cell.SetBinding(BenefitCell.BenefitUnit2Property, "BenefitUnit2");
                cell.SetBinding(BenefitCell.BenefitDescription2Property, "BenefitDescription2");
                cell.SetBinding(BenefitCell.BenefitSource2Property, "BenefitSource2");

                cell.SetBinding(BenefitCell.BenefitCategory3Property, "BenefitCategory3");
                cell.SetBinding(BenefitCell.BenefitQuantity3Property, "BenefitQuantity3");
                cell.SetBinding(BenefitCell.BenefitUnit3Property, "BenefitUnit3");
                cell.SetBinding(BenefitCell.BenefitDescription3Property, "BenefitDescription3");
                cell.SetBinding(BenefitCell.BenefitSource3Property, "BenefitSource3");


                cell.SetBinding(BenefitCell.Tag1Property, "Tag1");
                cell.SetBinding(BenefitCell.Tag2Property, "Tag2");
                cell.SetBinding(BenefitCell.Tag3Property, "Tag3");

                return cell;
            });
            // The event is static, so this subscription keeps a reference to the page until it is
            // removed.
            ViewModels.MyBenefitsFuturePageViewModel.OnListChanged += OnListChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription made in OnAppearing, so a hidden page stops receiving
            // list changes.
            ViewModels.MyBenefitsFuturePageViewModel.OnListChanged -= OnListChanged;
        }

        public Core.MobileBenefit ItemSelected
        {
            get { return _itemSelected; }
            set
            {
                // Only a real change does work. The outgoing item's MyColor is set back to "White"
                // before the field is replaced; the incoming item's color is not touched here.
                if (_itemSelected != value)
                {
                    if (_itemSelected != null)
                    {
                        ItemSelected.MyColor = "White";
                    }
                    _itemSelected = value;
                    OnPropertyChanged("ItemSelected");
                }
            }
        }

        public Core.MobileAppointment BenefitSelected
        {
            get { return _benefitSelected; }
            set
            {
                if (_benefitSelected != value)
                {
                    _benefitSelected = value;
                    OnPropertyChanged("BenefitSelected");
                }
            }
        }


        private string _alertMessage;
        public string AlertMessage
        {
            get { return _alertMessage; }
            set
            {
                // Every assignment, even of the same text, raises the change notification and
                // shows a new alert.
                _alertMessage = value;
                OnPropertyChanged("AlertMessage");
                DisplayAlert(global::Config.BaseConfiguration.TextInfo[global::Config.BaseConfiguration.LangNum], _alertMessage, global::Config.BaseConfiguration.TextOK[global::Config.BaseConfiguration.LangNum]);

            }

        }
        /// <summary>
        /// Two-way by default, with an empty string as the default value.
        /// </summary>
        public static readonly BindableProperty ViewModelStringProperty = BindableProperty.Create(nameof(ViewModelString), typeof(string), typeof(MyAppointmentsPage), "", BindingMode.TwoWay);
        public string ViewModelString
        {
            get { return (string)GetValue(ViewModelStringProperty); }
            set
            {
                // Bindings set the value through SetValue directly, so this alert appears only
                // when code assigns the property.
                SetValue(ViewModelStringProperty, value);
                DisplayAlert(global::Config.BaseConfiguration.TextInfo[global::Config.BaseConfiguration.LangNum], ViewModelString, global::Config.BaseConfiguration.TextOK[global::Config.BaseConfiguration.LangNum]);

            }
        }

        private void futurebenefitsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectionData(e.PreviousSelection, e.CurrentSelection);
        }

        /// <summary>
        /// Only the first item of the current selection is used. When the selection is empty or is
        /// not a MobileBenefitList, null is sent as the payload.
        /// </summary>
        private void UpdateSelectionData(IEnumerable<object> previousSelectedContact, IEnumerable<object> currentSelectedContact)
        {
            var SelectedBenefits = currentSelectedContact.FirstOrDefault() as Core.MobileBenefitList;
            var model = new RALRIVEL.ViewModels.MyBenefitsFuturePageViewModel();
            // Subscribers must register with a string sender and a MobileBenefitList argument to
            // receive this message. The tap handler sends a string payload under the same message
            // name, which reaches only string-typed subscribers.
            MessagingCenter.Send<string, Core.MobileBenefitList>("FutureDateSelect", "DateSelected", SelectedBenefits);
        }

        private async void OnListChanged(ObservableCollection<Core.MobileBenefitGroup> benefits)
        {
            await BeginInvokeOnMainThreadAsync(benefits);
        }
        /// <summary>
        /// Queues a callback on the UI thread and returns a task that completes when that callback
        /// runs. Awaiting it in OnListChanged therefore resumes only after the main thread has
        /// processed the queue up to that point.
        /// </summary>
        public Task BeginInvokeOnMainThreadAsync(ObservableCollection<Core.MobileBenefitGroup> benefits)
        {
            var tcs = new TaskCompletionSource<object>();

            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    // An exception here is moved onto the task, so the awaiting caller sees it
                    // rather than the UI loop.
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            return tcs.Task;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                //clear all the selected
                foreach (var benefit in ViewModel.Futurebenefits)
                {
                    // Every item is reset to grey first, so only the tapped one ends up
                    // highlighted.
                    benefit.BackgroundColorFrame = Xamarin.Forms.Color.LightGray;
                    benefit.BorderColorFrame = Xamarin.Forms.Color.Gray;
                }
                // Expects the sender to be a Frame bound to a MobileBenefitList; any other shape
                // throws and lands in the catch below.
                var Benefit = (sender as Frame).BindingContext as Core.MobileBenefitList;
                Benefit.BackgroundColorFrame = ViewModel.NavigationBarTextColor;
                Benefit.BorderColorFrame = ViewModel.NavigationBarBackground;

                // Only the text before the first hyphen is sent. A command parameter "12-3" sends
                // "12", and one with no hyphen is sent whole.
                string SelectedBenefit = ((TapGestureRecognizer)((Frame)sender).GestureRecognizers[0]).CommandParameter.ToString().Split('-')[0];
                //push an event on to the app for this selected date
                MessagingCenter.Send<string, string>("FutureDateSelect", "DateSelected", SelectedBenefit);
                
            }
            catch (Exception ex)
            {
                // The error is not rethrown, so color changes made before a failure stay in place.
                string smess = ex.Message;
            }
        }
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Highlights only the tapped item, with a white background and an OrangeRed border,
            // and does not reset the other items.
            var Benefit = (sender as StackLayout).BindingContext as Core.MobileBenefitList;
            Benefit.BackgroundColorFrame = Xamarin.Forms.Color.White;
            Benefit.BorderColorFrame = Xamarin.Forms.Color.OrangeRed;
        }

        protected override void OnAppearing()
        {
            // Removing before adding keeps repeated appearances from stacking handlers, since
            // removing a handler that is not attached does nothing.
            ViewModels.MyBenefitsFuturePageViewModel.OnListChanged -= OnListChanged;
            ViewModels.MyBenefitsFuturePageViewModel.OnListChanged += OnListChanged;
            base.OnAppearing();

            // Hides the navigation bar only when the header offset setting is on.
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
