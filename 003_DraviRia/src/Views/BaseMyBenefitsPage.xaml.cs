/*
 * Builds and refreshes the benefits screen, which shows a grid of tappable tiles, one per benefit.
 * The page listens to two static events on BaseMyBenefitsPageViewModel. It subscribes in the
 * constructor, when a binding context arrives and in OnAppearing, always removing a handler before
 * adding it so each is attached once, and it unsubscribes in OnDisappearing. When
 * OnBenefitListChange fires, OnLessonsListChanged uses GetLayoutData to size the tiles, builds a
 * card per benefit inside a wrap layout, and puts that layout in a fresh ScrollView in BaseLayout.
 * Taps on tiles go to a view model command, and taps on future-benefit rows are sent through
 * MessagingCenter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ExtendedViews;
using Config;
using Core;
using DraviRia.Extensions.Views;
using Interfaces;
using DraviRia.ViewModels;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraviRia.Views
{
    public partial class BaseMyBenefitsPage : BaseGradientContentPage
    {
        /// <summary>
        /// Null whenever the binding context is not a BaseMyBenefitsPageViewModel, so members that
        /// dereference it need that view model to be bound.
        /// </summary>
        private BaseMyBenefitsPageViewModel ViewModel
        {
            get { return BindingContext as BaseMyBenefitsPageViewModel; }
        }

        public BaseMyBenefitsPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            BaseMyBenefitsPageViewModel.OnListChanged += OnListChanged;
            // The benefit-list handler is attached only once a non-null context exists, because
            // the tile builder reads colours and fonts from ViewModel.
            this.BindingContextChanged += (sender, e) =>
            {
                if (BindingContext != null)
                {
                    BaseMyBenefitsPageViewModel.OnBenefitListChange -= OnLessonsListChanged;
                    BaseMyBenefitsPageViewModel.OnBenefitListChange += OnLessonsListChanged;
                }
            };

        }


        /// <summary>
        /// The returned task completes once the main thread has run the queued callback, so
        /// awaiting it only resumes after that point.
        /// </summary>
        private async void OnListChanged(ObservableCollection<MobileBenefitGroup> benefits)
        {
            await BeginInvokeOnMainThreadAsync(benefits);
        }

        /// <summary>
        /// A TaskCompletionSource turns the fire-and-forget Device.BeginInvokeOnMainThread into
        /// something awaitable; any exception raised in the callback is put on the task rather than
        /// thrown on the UI thread.
        /// </summary>
        public Task BeginInvokeOnMainThreadAsync(ObservableCollection<MobileBenefitGroup> benefits)
        {
            var tcs = new TaskCompletionSource<object>();

            Device.BeginInvokeOnMainThread(() => {
                try
                {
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
        /// Highlights the tapped future-benefit row and broadcasts its id; every exception, such as
        /// a sender that is not a Grid, is caught and dropped, so a failed tap changes nothing
        /// further.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Every row is reset to the unselected colours first, so only one row stays
                // highlighted after the tap.
                foreach (MobileBenefitList i in ViewModel.Futurebenefits)
                {

                    i.BackgroundColorFrame = ViewModel.LightBorderColor;
                    i.BorderColorFrame = ViewModel.PlaceholderTextColor;
                }

                var grid = sender as Grid;
                var item = grid.BindingContext as MobileBenefitList;


                item.BackgroundColorFrame = ViewModel.EntryColorBackground;
                item.BorderColorFrame = ViewModel.NavigationBarBackground;

                // The id is the text before the first "-" in the CommandParameter of the Grid's
                // first gesture recognizer: "7-x" gives "7", and a value with no "-" is sent
                // whole.
                var selectedId =
                ((TapGestureRecognizer)(((View)sender as Grid)).GestureRecognizers[0]).CommandParameter.ToString().Split(
                    new string[] { "-" }, StringSplitOptions.None)[0];

                // Subscribers must listen for message "DateSelected" with the string sender
                // "FutureDateSelect" and receive the id as a string.
                MessagingCenter.Send("FutureDateSelect", "DateSelected", selectedId);
            }
            catch (Exception exception)
            {
                _ = exception.Message;
            }
        }

        #region Public Methods
        /// <summary>
        /// PropertyChanged is raised only when the value actually changes.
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

        public MobileAppointment BenefitSelected
        {
            get { return _benefitSelected; }
            set
            {
                if (_benefitSelected != value)
                {
                    _benefitSelected = value;
                    OnPropertyChanged(nameof(BenefitSelected));
                }
            }
        }

        /// <summary>
        /// Unlike the properties above, every assignment raises PropertyChanged and shows an alert,
        /// even when the text is the same; the title and button text come from the arrays indexed
        /// by BaseConfiguration.LangNum.
        /// </summary>
        public string AlertMessage
        {
            get { return _alertMessage; }
            set
            {
                _alertMessage = value;
                OnPropertyChanged(nameof(AlertMessage));
                DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], _alertMessage,
                    BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }
        }

        /// <summary>
        /// The alert runs only when this CLR setter is used; a binding writes the BindableProperty
        /// through SetValue directly and shows no alert.
        /// </summary>
        public string ViewModelString
        {
            get { return (string)GetValue(ViewModelStringProperty); }
            set
            {
                SetValue(ViewModelStringProperty, value);
                DisplayAlert(BaseConfiguration.TextInfo[BaseConfiguration.LangNum], ViewModelString,
                    BaseConfiguration.TextOK[BaseConfiguration.LangNum]);
            }
        }

        public static readonly BindableProperty ViewModelStringProperty =
     BindableProperty.Create(
      propertyName: "ViewModelString",
      returnType: typeof(string),
      declaringType: typeof(BaseMyAppointmentsPage),
      defaultValue: "",
      defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Plain auto-property with no change notification; Invoke reads it when recolouring a
        /// button.
        /// </summary>
        public Color ButtonBackgroundColor { get; set; }

        /// <summary>
        /// Applies ButtonBackgroundColor when the element is a Button and does nothing for any
        /// other element.
        /// </summary>
        protected void Invoke(VisualElement visual)
        {
            var btn = visual as Button;
            if (btn == null)
            {
                return;
            }

            btn.BackgroundColor = ButtonBackgroundColor;
            return;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The view model decides the result; returning true tells Xamarin.Forms the back press was
        /// handled, so the default navigation is skipped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }

        private void NextMonth_Pressed(object sender, EventArgs e)
        {
        }

        private void NextMonth_Released(object sender, EventArgs e)
        {
        }

        private void PreviousMonth_Pressed(object sender, EventArgs e)
        {
        }

        private void PreviousMonth_Released(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Result of GetLayoutData: the final tile width, the number of columns and the gap used
        /// for both row and column spacing.
        /// </summary>
        struct TileLayoutData
        {
            public int CellWidth;
            public int Columns;
            public double ColumnSpacing;
        }

        /// <summary>
        /// Both static handlers are detached first so the view model no longer calls into a hidden
        /// page. Base and layout failures are swallowed to keep teardown going. After the clear,
        /// this page puts tiles back only in OnLessonsListChanged.
        /// </summary>
        protected override void OnDisappearing()
        {
            BaseMyBenefitsPageViewModel.OnListChanged -= OnListChanged;
            BaseMyBenefitsPageViewModel.OnBenefitListChange -= OnLessonsListChanged;
            try
            {
                base.OnDisappearing();
            }
            catch (Exception)
            {
            }

            try
            {
                BaseLayout.Children.Clear();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Picks how many tiles fit in a row, then stretches the tile width to fill it. Example
        /// with width 320, cellSize 100, TileSpacing 20 and TileMinimumSpacing 10: maxColumns =
        /// 330/110 = 3 and Columns = 340/120 = 2 (truncated), so 3 columns are used with spacing
        /// max(floor(20/3)=6, 10) = 10, and CellWidth = (320 - 10*2)/3 = 100.
        /// </summary>
        private TileLayoutData GetLayoutData(double width, int cellSize)
        {
            var result = new TileLayoutData { CellWidth = cellSize, Columns = 0, ColumnSpacing = BaseConfiguration.TileSpacing };

            // Column count when tiles are packed with only the minimum gap; Math.Max keeps at
            // least one column on narrow widths and the cast truncates.
            int maxColumns = (int)Math.Max(1, (width + BaseConfiguration.TileMinimumSpacing) / (cellSize + BaseConfiguration.TileMinimumSpacing));
            result.Columns = (int)Math.Max(1, (width + BaseConfiguration.TileSpacing) / (cellSize + BaseConfiguration.TileSpacing));

            // More columns fit at the minimum gap, so those are used and the gap shrinks to the
            // leftover space per column, but never below TileMinimumSpacing.
            if (maxColumns > result.Columns)
            {
                result.Columns = maxColumns;
                result.ColumnSpacing = Math.Max(Math.Floor((width - (cellSize * result.Columns)) / result.Columns), BaseConfiguration.TileMinimumSpacing);
            }

            // The width is truncated to int before the integer division, so any leftover pixels
            // are dropped rather than spread over the tiles.
            result.CellWidth = (int)(width - (result.ColumnSpacing * (result.Columns - 1))) / result.Columns;
            return result;
        }

        /// <summary>
        /// Rebuilds all tiles from the given list. A null list leaves the page as it is; an empty
        /// list clears BaseLayout. Otherwise one card per benefit is added to a new wrap layout,
        /// which then replaces the previous ScrollView.
        /// </summary>
        async void OnLessonsListChanged(ObservableCollection<MobileBenefit> benefits)
        {
            var config = DependencyService.Get<IConfiguration>();
            var themeManager = DependencyService.Get<IThemeManager>();
            // The layout width is the device width less 20, and the default tile size is the
            // starting cell width.
            var layoutData = GetLayoutData(BaseConfiguration.DevWidth - 20, BaseConfiguration.TileDefaultSize);
            var layout = new WrapLayoutLatest
            {
                RowSpacing = layoutData.ColumnSpacing,
                ColumnSpacing = layoutData.ColumnSpacing,
                Padding = new Thickness(0, Device.OnPlatform(0, 0, 0), 0, 10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            if (benefits == null)
            {
                return;
            }

            if (benefits.Count == 0)
            {
                try
                {
                    BaseLayout.Children.Clear();
                }
                catch (Exception)
                {
                }

                return;

            }

            foreach (var item in benefits)
               
{
                    // FontSmallSizeD is parsed as a number with the current culture; text that is
                    // not numeric throws a FormatException.
                    var _textLink = new Label
                    {
                        TextColor = themeManager.TextFieldEntryTextColor,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = double.Parse(themeManager.FontSmallSizeD),
                        Text = item.FoodDescription,
                        VerticalTextAlignment = TextAlignment.Start,
                        MaxLines = 3,
                        Margin = new Thickness(5, 0, 5, 5)
                    };

                    var textQty = new Label
                    {
                        TextColor = BaseThemeManager.BenefitQtyUOMColor,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        VerticalTextAlignment = TextAlignment.Start,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = ViewModel.FontSize,
                        FontFamily = themeManager.FontFamilyMedium,
                        Margin = new Thickness(5, 0, 5, 5),
                        Text = item.FoodPackageSize
                    };
                    

                    var _textMark = new Label
                    {
                        TextColor = themeManager.FallbackColor,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = ViewModel.FontSizeMedium,
                        FontFamily = themeManager.FontFamilyMedium,
                        Text = item.FallbackMark,
                        Padding = new Thickness(5, 0, 0, 0),
                        VerticalTextAlignment = TextAlignment.Center
                    };

                    var _textQtyString = new Label
                    {
                        TextColor = BaseThemeManager.BenefitQtyUOMColor,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = ViewModel.FontSizeXLarge,
                        FontFamily = themeManager.FontFamilyMedium,
                        Text = item.RemainingQuantityString,
                        Padding = new Thickness((item.FallbackMark.Equals("") ? 5 : 0), 0, 5, 0),
                        VerticalTextAlignment = TextAlignment.End
                    };

                    var cachedImage = new Image
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Aspect = Aspect.AspectFit,
                        Margin = new Thickness(20, 10, 15, 10),
                        Source = item.IconImage
                    };

                    // Sits behind the icon in the same cell; it shows the white circle only when
                    // EnableCircleImage is set, and otherwise has an empty source.
                    var cachedImagePhantom = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Aspect = Aspect.AspectFit,
                        WidthRequest = 80,
                        HeightRequest = 80,
                        Margin = new Thickness(5, 0, 0, 0),
                        Source = config.EnableCircleImage ? "circle_white.png" : ""
                    };

                    var btnPhantom = new Button
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.White,
                        Margin = new Thickness(0, 0, 0, -4),
                        Opacity = 1,
                        CornerRadius = (int)BaseThemeManager.Size10D
                    };

                    var card = new RoundedCornerView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BorderWidth = 1,
                        BackGroundColor = ViewModel.FrameBackgroundColor,
                        RoundedCornerRadius = BaseThemeManager.Size10D,
                        WidthRequest = layoutData.CellWidth,
                        HeightRequest = BaseConfiguration.TileDefaultSize,
                        BorderColor = ViewModel.NavigationBarBackground
                    };

                    // Card layout: the icon spans rows 0 and 1 of the left star column, the
                    // quantity or mark group and the package size stack in the auto-sized right
                    // column, and the description runs across both columns in the bottom row.
                    var grid = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,

                        RowSpacing = 0,
                        ColumnSpacing = 5,
                        BackgroundColor = ViewModel.BenefitCellColor,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = new GridLength(1,GridUnitType.Star)},
                            new ColumnDefinition {Width = new GridLength(1,GridUnitType.Auto)}
                        },
                        RowDefinitions =
                        {
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
                        }
                    };

                    var markGrid = new Grid
                    {
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,

                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        BackgroundColor = Color.Transparent,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = new GridLength(1,GridUnitType.Auto)},
                            new ColumnDefinition {Width = new GridLength(1,GridUnitType.Auto)}
                        },
                        RowDefinitions =
                        {
                            new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
                        }
                    };

                    card.Children.Add(grid);

                    // Both images go in the same cell, so the one added later is drawn above the
                    // circle.
                    grid.Children.Add(cachedImagePhantom, 0, 0);
                    Grid.SetRowSpan(cachedImagePhantom, 2);
                    Grid.SetColumnSpan(cachedImagePhantom, 1);

                    grid.Children.Add(cachedImage, 0, 0);
                    Grid.SetRowSpan(cachedImage, 2);
                    Grid.SetColumnSpan(cachedImage, 1);

                    grid.Children.Add(_textLink, 0, 2);
                    Grid.SetRowSpan(_textLink, 1);
                    Grid.SetColumnSpan(_textLink, 2);

                    grid.Children.Add(textQty, 1, 1);
                    Grid.SetRowSpan(textQty, 1);
                    Grid.SetColumnSpan(textQty, 1);

                    // An empty FallbackMark puts the remaining quantity straight into the grid;
                    // otherwise mark and quantity sit side by side in markGrid so they stay
                    // together in one cell.
                    if (item.FallbackMark.Equals(""))
                    {
                        grid.Children.Add(_textQtyString, 1, 0);
                        Grid.SetRowSpan(_textQtyString, 1);
                        Grid.SetColumnSpan(_textQtyString, 1);
                    }
                    else
                    {
                        markGrid.Children.Add(_textMark, 0, 0);
                        Grid.SetRowSpan(_textMark, 1);
                        Grid.SetColumnSpan(_textMark, 1);

                        markGrid.Children.Add(_textQtyString, 1, 0);
                        Grid.SetRowSpan(_textQtyString, 1);
                        Grid.SetColumnSpan(_textQtyString, 1);

                        grid.Children.Add(markGrid, 1, 0);
                        Grid.SetRowSpan(markGrid, 1);
                        Grid.SetColumnSpan(markGrid, 1);
                    }

                    btnPhantom.IsEnabled = false;


                    // On Android the z-order is changed on the main thread, pushing the icon to
                    // the back and the description to the front so the text is not covered.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            grid.LowerChild(cachedImage);
                            grid.RaiseChild(_textLink);
                        }
                    });


                    var cell = new StackLayout
                    {
                        WidthRequest = layoutData.CellWidth,
                        HeightRequest = BaseConfiguration.TileDefaultSize,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0, 0),
                        Spacing = 0,
                        Children = { card }
                    };

                    // When greyed-out tiles are enabled, a benefit with zero remaining quantity is
                    // faded to 30% opacity but stays tappable.
                    if(config.EnableGreyedOutBenefitTiles)
                        if (item.RemainingQuantity == 0)
                            cell.Opacity = .3;

                // The benefit is carried as the CommandParameter and cast back from
                // TappedEventArgs.Parameter, so the handler always gets the tile's own item.
                var tapper = new TapGestureRecognizer { CommandParameter = item };
                tapper.Tapped += (sender, e) =>
                    {
                        var selectedBenefit = (MobileBenefit)((TappedEventArgs)e).Parameter;

                        ViewModel.LessonSelectedWithParameterCommand.Execute(selectedBenefit);

                    };
                cell.GestureRecognizers.Add(tapper);
                layout.Children.Add(cell);
                // Awaiting an empty started task ends each iteration with an await, so the rest of
                // the loop runs as a continuation after each tile is added.
                await Task.Factory.StartNew(() =>
                {
                });
            }

            // Only the ScrollView this page added last is removed, so other children of BaseLayout
            // stay put.
            if (scrollView != null)
                BaseLayout.Children.Remove(scrollView);

            // Device.OnPlatform takes the iOS, Android and Windows values in that order; with
            // StackLayoutVisibleCurrent set, the list moves up by 7 on iOS and Android, and
            // otherwise it gets a top margin of 4.
            scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                Content = layout,
                Margin = ViewModel.StackLayoutVisibleCurrent ? new Thickness(0, Device.OnPlatform(-7, -7, 0), 0, 0) : new Thickness(0, Device.OnPlatform(4, 4, 4), 0, 0)

            };
            // The busy flags are cleared only after every tile has been built, just before the new
            // ScrollView is attached.
            if (ViewModel != null)
            {
                ViewModel.IsCurrentMonthsBusy = false;
                ViewModel.IsFutureBenefitsBusy = false;
            }
            try
            {
                BaseLayout.Children.Add(scrollView);
            }
            catch (Exception)
            {
            }
        }


        #region Private Properties

        /// <summary>
        /// Holds the ScrollView from the last rebuild so the next rebuild can remove it from
        /// BaseLayout.
        /// </summary>
        private ScrollView scrollView;
        #endregion

        #region Private Properties

        private string _cellSelected;
        private MobileAppointment _benefitSelected;
        private string _alertMessage;

        #endregion
      
        /// <summary>
        /// Re-attaches the handlers that OnDisappearing removed; removing before adding keeps a
        /// single subscription when the constructor or the binding-context handler has already
        /// attached one.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            BaseMyBenefitsPageViewModel.OnListChanged -= OnListChanged;
            BaseMyBenefitsPageViewModel.OnListChanged += OnListChanged;
            if (BindingContext != null)
            {
                BaseMyBenefitsPageViewModel.OnBenefitListChange -= OnLessonsListChanged;
                BaseMyBenefitsPageViewModel.OnBenefitListChange += OnLessonsListChanged;
            }

            // When header offset is enabled the navigation bar is hidden on every appearance.
            if (BaseConfiguration.EnableHeaderOffset)
                NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
