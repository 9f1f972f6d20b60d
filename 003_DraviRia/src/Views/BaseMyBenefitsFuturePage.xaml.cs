/*
 * Lists future benefits through a custom cell template and lets the user pick an entry by tapping
 * it. A tap repaints every entry in the view model's Futurebenefits grey and highlights the tapped
 * one. A benefit id is then broadcast through MessagingCenter under the "FutureDateSelect" sender
 * and the "DateSelected" message. The page subscribes to the view model's static OnListChanged
 * event in the constructor and on each appearance, and unsubscribes on disappearance. Settable
 * properties pop up localized alerts using the text tables indexed by the current language number.
 */
using Core;
using System;
using Xamarin.Forms;
using DraviRia.ViewModels;
using DraviRia.Extensions;
using Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ExtendedViews;

namespace DraviRia.Views
{
    public partial class BaseMyBenefitsFuturePage : BaseGradientContentPage
    {
        /// <summary>
        /// Backing field for ItemSelected. The setter uses it to repaint the previously selected
        /// benefit.
        /// </summary>
        private MobileBenefit _itemSelected;
        private MobileAppointment _benefitSelected;
        private string _alertMessage;

        private BaseMyBenefitsFuturePageViewModel ViewModel
        {
            get { return BindingContext as BaseMyBenefitsFuturePageViewModel; }
        }

        public BaseMyBenefitsFuturePage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            // Each cell shows up to three benefits. Every BenefitCell property is bound to a
            // same-named property of the row's item, and a missing source property simply leaves
            // that cell property unset.
            benefitsListView.ItemTemplate = new DataTemplate(() =>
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

            // The event is static, so the view model can raise it without a page reference.
            // Unsubscribing later is what stops it from reaching a page that has been hidden.
            BaseMyBenefitsFuturePageViewModel.OnListChanged += OnListChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BaseMyBenefitsFuturePageViewModel.OnListChanged -= OnListChanged;
        }

        public MobileBenefit ItemSelected
        {
            get { return _itemSelected; }
            set
            {
                // Before the new item is stored, the old one is reset to "White", so at most one
                // item keeps a custom color. Assigning the same item again does nothing.
                if (_itemSelected != value)
                {
                    if (ItemSelected != null)
                        ItemSelected.MyColor = "White";
                    _itemSelected = value;
                    OnPropertyChanged("ItemSelected");
                }
            }
        }

        public MobileAppointment BenefitSelected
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

        public string AlertMessage
        {
            get { return _alertMessage; }
            set
            {
                // Every assignment shows an alert, even when the text has not changed. The title
                // and button text come from the tables at index LangNum.
                _alertMessage = value;
                OnPropertyChanged("AlertMessage");
                DisplayAlert(
                    Config.BaseConfiguration.TextInfo[Config.BaseConfiguration.LangNum],
                    _alertMessage,
                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
            }
        }

        /// <summary>
        /// OneWayToSource means values flow from this page out to a bound source, with "" as the
        /// default.
        /// </summary>
        public static readonly BindableProperty ViewModelStringProperty =
            BindableProperty.Create(
                "ViewModelString",
                typeof(string),
                typeof(BaseMyAppointmentsPage),
                "",
                BindingMode.OneWayToSource
            );

        public string ViewModelString
        {
            get { return (string)GetValue(ViewModelStringProperty); }
            // An alert is shown only when the property setter is called directly. A value set
            // through the BindableProperty bypasses this setter and shows none.
            set
            {
                SetValue(ViewModelStringProperty, value);
                DisplayAlert(
                    Config.BaseConfiguration.TextInfo[Config.BaseConfiguration.LangNum],
                    ViewModelString,
                    Config.BaseConfiguration.TextOK[Config.BaseConfiguration.LangNum]);
            }
        }

        private void futurebenefitsListView_SelectionChanged(
            object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectionData(e.PreviousSelection, e.CurrentSelection);
        }

        private void UpdateSelectionData(
            IEnumerable<object> previousSelectedContact,
            IEnumerable<object> currentSelectedContact)
        {
            // Only the first selected object is used. If it is not a MobileBenefitList, or nothing
            // is selected, null is sent.
            var currentDate = currentSelectedContact.FirstOrDefault() as MobileBenefitList;

            var vm = new BaseMyBenefitsFuturePageViewModel();
            // MessagingCenter delivers only to subscribers registered with the same sender and
            // argument types, so this message, which carries a MobileBenefitList, does not reach
            // subscribers of the string version sent from TapGestureRecognizer_Tapped.
            MessagingCenter.Send<string, MobileBenefitList>("FutureDateSelect", "DateSelected", currentDate);
        }

        private async void OnListChanged(ObservableCollection<MobileBenefitGroup> benefits)
        {
            await BeginInvokeOnMainThreadAsync(benefits);
        }

        /// <summary>
        /// The returned task completes once the main thread has run the queued delegate. Awaiting
        /// it therefore resumes after the UI thread reaches this point.
        /// </summary>
        public Task BeginInvokeOnMainThreadAsync(ObservableCollection<MobileBenefitGroup> benefits)
        {
            var tcs = new TaskCompletionSource<object>();

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            return tcs.Task;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Every entry is reset first, so only the tapped entry ends up highlighted.
                foreach (var t in ViewModel.Futurebenefits)
                {
                    t.BackgroundColorFrame = Color.LightGray;
                    t.BorderColorFrame = Color.Gray;
                }

                var selected = (sender as Frame).BindingContext as MobileBenefitList;
                selected.BackgroundColorFrame = ViewModel.NavigationBarTextColor;
                selected.BorderColorFrame = ViewModel.NavigationBarBackground;

                // The id is the part of the tap recognizer's CommandParameter before the first
                // '-'. For example, "42-A" gives "42", and a parameter with no '-' is sent whole.
                var sBenefitId = ((sender as Frame).GestureRecognizers[0] as TapGestureRecognizer).CommandParameter.ToString().Split('-')[0];

                MessagingCenter.Send<string, string>("FutureDateSelect", "DateSelected", sBenefitId);
            }
            catch (Exception ex)
            {
                // Any exception is swallowed, for example when the sender is not a Frame, it has
                // no tap recognizer, or the parameter is null. Entries reset before the failure
                // stay grey.
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Unlike TapGestureRecognizer_Tapped, this handler uses fixed white and orange-red colors,
        /// sends no message and has no exception handling.
        /// </summary>
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var resetBenfits = ViewModel.Futurebenefits;

            foreach (var t in resetBenfits)
            {
                t.BackgroundColorFrame = Color.LightGray;
                t.BorderColorFrame = Color.Gray;
            }

            var selected = (sender as StackLayout).BindingContext as MobileBenefitList;
            selected.BackgroundColorFrame = Color.White;
            selected.BorderColorFrame = Color.OrangeRed;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the handler before adding it keeps it subscribed only once. Without that
            // step, the constructor plus this first appearance would register it twice.
            BaseMyBenefitsFuturePageViewModel.OnListChanged -= OnListChanged;
            BaseMyBenefitsFuturePageViewModel.OnListChanged += OnListChanged;
            if (Config.BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
