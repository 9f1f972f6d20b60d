/*
 * Shows two lists of benefit rows, building each row's cell in code and binding it to three groups
 * of category, quantity, unit, description and source values plus three tags. The page listens to
 * static events on MyBenefitsPageViewModel: it subscribes in the constructor, again when a binding
 * context arrives, and again on each appearance, removing a handler before re-adding it, and it
 * detaches both on disappearing. Tapping a future-benefit grid highlights that item, resets the
 * others and broadcasts the first dash-separated part of its command parameter through
 * MessagingCenter. A private helper works out tile column counts and cell width for a given width.
 */
using Config;

using RALRIVEL.ViewModels;
using Core;

using Interfaces;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using ExtendedViews;


using DraviRia.Extensions.Views;

namespace RALRIVEL.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBenefitsPage : BaseGradientContentPage
    {
        private ScrollView scrollViewB;
        private ScrollView scrollViewZ;

        /// <summary>
        /// Yields null while the binding context is unset or is another type; the tap handler and
        /// the back-button override both dereference it.
        /// </summary>
        private MyBenefitsPageViewModel ViewModel => BindingContext as MyBenefitsPageViewModel;

        private string _cellSelected;
        private MobileAppointment _benefitCSelected;
        private MobileAppointment _benefitSelectedF;
        private string _alertMessage;
        /// <summary>
        /// Both services are resolved from DependencyService once, when the page instance is built.
        /// </summary>
        IThemeManager thememanager = DependencyService.Get<IThemeManager>();
        IConfiguration config = DependencyService.Get<IConfiguration>();

        #region Constructors

        public MyBenefitsPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            // Reverse mode makes the animation play forward and then backward on each repeat
            // instead of restarting from the first frame.
            AnimationView.RepeatMode = Lottie.Forms.RepeatMode.Reverse;

            // The factory runs for each cell the list creates, and each BenefitCell property is
            // bound to the item property of the same name, so items must expose those names or the
            // cell shows nothing.
            benefitsCListView.ItemTemplate = new DataTemplate(() =>
            {
                // Create views with bindings for displaying each property.
                ExtendedViews.BenefitCell benefitsCell = new ExtendedViews.BenefitCell();

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitCategory1Property,
                    new Binding("BenefitCategory1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitQuantity1Property,
                    new Binding("BenefitQuantity1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitUnit1Property,
                    new Binding("BenefitUnit1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitDescription1Property,
                    new Binding("BenefitDescription1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitSource1Property,
                    new Binding("BenefitSource1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitCategory2Property,
                    new Binding("BenefitCategory2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitQuantity2Property,
                    new Binding("BenefitQuantity2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitUnit2Property,
                    new Binding("BenefitUnit2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitDescription2Property,
                    new Binding("BenefitDescription2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitSource2Property,
                    new Binding("BenefitSource2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitCategory3Property,
                    new Binding("BenefitCategory3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitQuantity3Property,
                    new Binding("BenefitQuantity3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitUnit3Property,
                    new Binding("BenefitUnit3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitDescription3Property,
                    new Binding("BenefitDescription3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitSource3Property,
                    new Binding("BenefitSource3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.Tag1Property,
                    new Binding("Tag1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.Tag2Property,
                    new Binding("Tag2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.Tag3Property,
                    new Binding("Tag3"));


                return benefitsCell;
            });

            // Uses the same set of bindings as the first list, so both lists render the same row
            // shape.
            benefitsFListView.ItemTemplate = new DataTemplate(() =>
            {
                // Create views with bindings for displaying each property.
                ExtendedViews.BenefitCell benefitsCell = new ExtendedViews.BenefitCell();
                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitCategory1Property,
                    new Binding("BenefitCategory1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitQuantity1Property,
                    new Binding("BenefitQuantity1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitUnit1Property,
                    new Binding("BenefitUnit1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitDescription1Property,
                    new Binding("BenefitDescription1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitSource1Property,
                    new Binding("BenefitSource1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitCategory2Property,
                    new Binding("BenefitCategory2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitQuantity2Property,
                    new Binding("BenefitQuantity2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitUnit2Property,
                    new Binding("BenefitUnit2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitDescription2Property,
                    new Binding("BenefitDescription2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitSource2Property,
                    new Binding("BenefitSource2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitCategory3Property,
                    new Binding("BenefitCategory3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitQuantity3Property,
                    new Binding("BenefitQuantity3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitUnit3Property,
                    new Binding("BenefitUnit3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitDescription3Property,
                    new Binding("BenefitDescription3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.BenefitSource3Property,
                    new Binding("BenefitSource3"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.Tag1Property,
                    new Binding("Tag1"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.Tag2Property,
                    new Binding("Tag2"));

                benefitsCell.SetBinding(ExtendedViews.BenefitCell.Tag3Property,
                    new Binding("Tag3"));


                return benefitsCell;
            });
            // calls list changed observer
            MyBenefitsPageViewModel.OnListChanged += OnListChanged;

            // Only a non-null context subscribes; removing the handler before adding it keeps a
            // single subscription however often the context changes.
            this.BindingContextChanged += (object sender, EventArgs e) =>
            {
                if (this.BindingContext != null)
                {
                    MyBenefitsPageViewModel.OnBenefitListChange -= OnBenefitsListChanged;
                    MyBenefitsPageViewModel.OnBenefitListChange += OnBenefitsListChanged;
                }
            };
        }
        #endregion Constructors

        /// <summary>
        /// Being async void, this can be attached as an event handler; it only waits for the
        /// main-thread hop below to finish.
        /// </summary>
        private async void OnListChanged(ObservableCollection<MobileBenefitGroup> benefits)
        {
            await BeginInvokeOnMainThreadAsync(benefits);
        }

        /// <summary>
        /// The returned task completes only after the UI thread has run the queued delegate, so
        /// awaiting it yields until the UI thread has worked through its queue up to that point.
        /// </summary>
        public Task BeginInvokeOnMainThreadAsync(ObservableCollection<MobileBenefitGroup> benefits)
        {
            var tcs = new TaskCompletionSource<object>();

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The task carries no value, so null is the result of the object-typed source.
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Expects the sender to be a Grid whose binding context is a MobileBenefitList and whose
        /// first gesture recognizer is a TapGestureRecognizer; a failed cast or an empty recognizer
        /// list ends up in the catch block.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {

                // Resets every future item to the unselected colours first, so only the tapped
                // item is highlighted afterwards.
                foreach (MobileBenefitList b in ViewModel.Futurebenefits)
                {
                    b.BackgroundColorFrame = ViewModel.LightBorderColor;
                    b.BorderColorFrame = ViewModel.PlaceholderTextColor;
                }

                MobileBenefitList sel = (sender as Grid).BindingContext as MobileBenefitList;
                sel.BackgroundColorFrame = ViewModel.EntryColorBackground;
                sel.BorderColorFrame = ViewModel.NavigationBarBackground;

                var something = (Grid)sender;
                string value =
                    (((something.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter)).ToString();
                // Keeps the text before the first dash, e.g. "X-Y" becomes "X"; a parameter with
                // no dash is sent whole.
                string[] values = value.ToString().Split(new string[] { "-" }, StringSplitOptions.None);
                value = values[0];

                // Subscribers must register for string sender and string argument types with the
                // message "DateSelected" to receive this value.
                MessagingCenter.Send<String, String>("FutureDateSelect", "DateSelected", value);
            }
            catch(Exception eX)
            {
                // The exception is absorbed and not rethrown, so a tap that fails partway keeps
                // any colour changes already applied.
                var xx = eX.Message;
            }
        }

        #region Public Properties

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public string CellSelected
        {
            get { return _cellSelected; }
            set
            {
                if (_cellSelected != value)
                {
                    _cellSelected = value;
                    OnPropertyChanged(nameof(CellSelected));
                }
            }
        }

        /// <summary>
        /// The new modifier hides an inherited member of the same name; code holding the page as
        /// its base type reaches that member, not this one.
        /// </summary>
        public new MobileAppointment BenefitCSelected
        {
            get { return _benefitCSelected; }
            set
            {
                if (_benefitCSelected != value)
                {
                    _benefitCSelected = value;
                    OnPropertyChanged(nameof(BenefitCSelected));
                }
            }
        }

        public MobileAppointment BenefitFSelected
        {
            get { return _benefitSelectedF; }
            set
            {
                if (_benefitSelectedF != value)
                {
                    _benefitSelectedF = value;
                    OnPropertyChanged(nameof(BenefitFSelected));
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged and shows the dialog even when
        /// the same text is set again.
        /// </summary>
        public string AlertMessage
        {
            get { return _alertMessage; }
            set
            {
                _alertMessage = value;
                OnPropertyChanged(nameof(AlertMessage));
                // The alert task is not awaited, so the setter returns before the user dismisses
                // the dialog; title and button text are picked from per-language arrays by
                // LangNum.
                DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum],
                          _alertMessage, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }

        }

        /// <summary>
        /// Bindings write through SetValue directly and skip this CLR setter, so the alert appears
        /// only when code assigns the property itself.
        /// </summary>
        public string ViewModelString
        {
            get { return (string)GetValue(ViewModelStringProperty); }
            set
            {
                SetValue(ViewModelStringProperty, value);
                DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum],
                              ViewModelString, BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }

        }

        public Color ButtonBackgroundColor { get; set; }
        /// <summary>
        /// Anything other than a Button is ignored; a button gets the current
        /// ButtonBackgroundColor.
        /// </summary>
        protected void Invoke(VisualElement visual)
        {
            var button1 = visual as Button;
            if (button1 == null)
                return;


            var color = ButtonBackgroundColor;
            button1.BackgroundColor = ButtonBackgroundColor;

        }

        #endregion Public Properties

        #region Overrides
        /// <summary>
        /// The view model decides; returning true stops the default back navigation, false lets it
        /// proceed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var xxx = this.ViewModel.OnBackButtonPressed();
            return xxx;
        }

        /// <summary>
        /// Handlers are re-attached here because OnDisappearing removes them, and each is removed
        /// first so repeated appearances don't stack subscriptions.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            MyBenefitsPageViewModel.OnListChanged -= OnListChanged;
            MyBenefitsPageViewModel.OnListChanged += OnListChanged;
            if (this.BindingContext != null)
            {
                MyBenefitsPageViewModel.OnBenefitListChange -= OnBenefitsListChanged;
                MyBenefitsPageViewModel.OnBenefitListChange += OnBenefitsListChanged;
            }

            // When the header offset is enabled the navigation bar is hidden for this page.
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }

        }

        /// <summary>
        /// Detaching the static events first keeps them from calling into a page that is no longer
        /// shown, and each later step has its own try so one failure does not skip the rest.
        /// </summary>
        protected override void OnDisappearing()
        {
            MyBenefitsPageViewModel.OnListChanged -= OnListChanged;
            MyBenefitsPageViewModel.OnBenefitListChange -= OnBenefitsListChanged;
            try
            {
                base.OnDisappearing();
            }
            catch (Exception e)
            {
                
            }
            try
            {
                // Both layouts are emptied of their children when the page disappears.
                BaseLayoutC.Children.Clear();
            }
            catch (Exception e)
            {
              
            }
            try
            {
                BaseLayoutF.Children.Clear();
            }
            catch (Exception e)
            {
               
            }
        }
        #endregion Overrides

        #region Private Methods

        /// <summary>
        /// Fits as many cellSize-wide tiles as possible into width, preferring the ideal spacing
        /// and falling back to minimum spacing. For example, with spacing 10, minimum 4, width 310
        /// and cellSize 100: minColumns = 314/104 → 3, ideal columns = 320/110 → 2, so 3 columns
        /// are used with spacing max(floor(10/3), 4) = 4, and CellWidth = 302/3 = 100.
        /// </summary>
        private TileLayoutData GetLayoutData(double width, int cellSize)
        {
            TileLayoutData result = default(TileLayoutData);
            result.CellWidth = cellSize;
            result.Columns = 0;
            result.ColumnSpacing = BaseConfiguration.TileSpacing;
            // Determine whether the tile set will fit using configured minimum tile spacing
            int minColumns = (int)Math.Max(1, (width + BaseConfiguration.TileMinimumSpacing) / (cellSize + BaseConfiguration.TileMinimumSpacing));
            // Determine a tile set using configured ideal spacing
            result.Columns = (int)Math.Max(1, (width + BaseConfiguration.TileSpacing) / (cellSize + BaseConfiguration.TileSpacing));
            // Taken only when the minimum spacing fits more columns than the ideal spacing does;
            // the spacing is then whatever the leftover width gives, but never below the minimum.
            if (minColumns > result.Columns)
            {
                // Tile set can fit with minimum configured spacing but not with ideal spacing.
                // Calculate the spacing that will fit the tile set
                result.Columns = minColumns;
                result.ColumnSpacing = Math.Max(Math.Floor((width - (cellSize * result.Columns)) / result.Columns), BaseConfiguration.TileMinimumSpacing);
            }
            // Recalcuate the cell width to fit the view
            result.CellWidth = (int)(width - (result.ColumnSpacing * (result.Columns - 1))) / (result.Columns);
            return result;
        }

        #endregion Private Methods
    }
}
