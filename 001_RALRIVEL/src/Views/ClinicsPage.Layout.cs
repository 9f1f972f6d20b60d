/*
 * Builds the clinics page in code. InitializeComponent stacks a header, a busy indicator, the map
 * grid and a footer. Almost every size, colour, text and command is a binding path resolved
 * against the page's BindingContext, so the view model must expose those names for them to take
 * effect. Two header variants sit in the same stack, and bindings on IsLoggedIn and its inverse
 * make exactly one visible. Static helpers create the shared header grid, labels, transparent
 * buttons and bound rows and columns, and Place puts a view in a grid cell.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using System.Reflection.Emit;
using ExtendedViews;
using Converters;
using Lottie.Forms;
using DraviRia.Extensions.Views;

namespace RALRIVEL.Views
{
    public partial class ClinicsPage : BaseGradientContentPage
    {
        private Button BackMenu;
        private Image SideMenu;
        private Grid ClinicsGrid;
        private Label MinimumRadius;
        private Label CurrentRadius;
        private Label MaximumRadius;
        private Label SliderZoom;
        private Slider rangeslider;
        private Label Gradient;
        private BorderlessEntry AddressSearch;
        private Image CurrentLocationVoiceoverImage;
        private Button CurrentLocationVoiceoverLocation;
        private Button Search;
        private Button SearchDone;
        private AnimationView AnimationView;

        public ClinicsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources must be set first: the logged-out header's visibility binding reads the
        /// "boolInverter" converter from this dictionary, and a missing key throws. The map grid
        /// has five rows (search bar, star-sized map area, then three bound rows, the last holding
        /// the radius labels and a slider from 0 to 1) and three columns. The address entry spans
        /// the first two columns of row 0 with the search button in the third, and the
        /// current-location button covers column 0 of rows 2 and 3.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "DecimalToMiles", new DecimalToMilesStringConverter() },
                { "boolInverter", new NegateBooleanConverter() }
            };
            this.SetBinding(Page.TitleProperty, "Title");

            var root = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            var header = new StackLayout();
            header.SetBinding(VisualElement.IsVisibleProperty, "EnableHeaderOffset");

            var loggedOutHeader = CreateHeaderGrid();
            loggedOutHeader.VerticalOptions = LayoutOptions.StartAndExpand;
            loggedOutHeader.HorizontalOptions = LayoutOptions.FillAndExpand;
            loggedOutHeader.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsLoggedIn", converter: (IValueConverter)Resources["boolInverter"]));

            var backArrow = new Image
            {
                Source = "LeftArrow_White.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            backArrow.SetBinding(VisualElement.HeightRequestProperty, "Size20F");
            Place(backArrow, 2, 1, 2, 1);
            loggedOutHeader.Children.Add(backArrow);

            BackMenu = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Transparent,
                BackgroundColor = Color.Transparent
            };
            BackMenu.SetBinding(Button.CommandProperty, "BackButtonCommand");
            BackMenu.SetBinding(Button.FontSizeProperty, "FontSizePadding");
            Place(BackMenu, 2, 1, 2, 2);
            loggedOutHeader.Children.Add(BackMenu);
            loggedOutHeader.Children.Add(CreateBorderLabel());
            header.Children.Add(loggedOutHeader);

            var loggedInHeader = CreateHeaderGrid();
            loggedInHeader.SetBinding(VisualElement.IsVisibleProperty, "IsLoggedIn");

            SideMenu = new Image
            {
                Source = "hamburger.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            SideMenu.SetBinding(VisualElement.HeightRequestProperty, "Size20F");
            var menuTap = new TapGestureRecognizer { CommandParameter = "Image1" };
            menuTap.SetBinding(TapGestureRecognizer.CommandProperty, "MenuSelectedItemCommand");
            SideMenu.GestureRecognizers.Add(menuTap);
            Place(SideMenu, 2, 1, 2, 1);
            loggedInHeader.Children.Add(SideMenu);
            loggedInHeader.Children.Add(CreateBorderLabel());
            header.Children.Add(loggedInHeader);

            root.Children.Add(header);

            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(ActivityIndicator.ColorProperty, "EntryTextColor");
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            root.Children.Add(busyIndicator);

            ClinicsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ClinicsGrid.RowDefinitions.Add(BoundRow("Size50F"));
            ClinicsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            ClinicsGrid.RowDefinitions.Add(BoundRow("Size40F"));
            ClinicsGrid.RowDefinitions.Add(BoundRow("Size10F"));
            ClinicsGrid.RowDefinitions.Add(BoundRow("Size80F"));
            ClinicsGrid.ColumnDefinitions.Add(BoundColumn("Size50F"));
            ClinicsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ClinicsGrid.ColumnDefinitions.Add(BoundColumn("Size50F"));
            ClinicsGrid.Padding = new OnPlatform<Thickness>
            {
                iOS = new Thickness(2),
                Android = new Thickness(2),
                WinPhone = new Thickness(20)
            };

            MinimumRadius = CreateLargeLabel();
            MinimumRadius.SetBinding(Label.TextProperty, "Text0Miles");
            MinimumRadius.HorizontalTextAlignment = TextAlignment.Center;
            MinimumRadius.VerticalOptions = LayoutOptions.CenterAndExpand;
            MinimumRadius.HorizontalOptions = LayoutOptions.CenterAndExpand;
            MinimumRadius.SetBinding(Label.TextColorProperty, "EntryTextColor");
            Place(MinimumRadius, 4, 0);
            ClinicsGrid.Children.Add(MinimumRadius);

            var accurateValue = CreateLargeLabel();
            accurateValue.SetBinding(Label.TextProperty,
                new Binding("SomeAccurateValue", converter: (IValueConverter)Resources["DecimalToMiles"]));
            accurateValue.IsVisible = false;
            accurateValue.HorizontalTextAlignment = TextAlignment.Center;
            accurateValue.SetBinding(Label.TextColorProperty, "EntryTextColor");
            Place(accurateValue, 4, 1);
            ClinicsGrid.Children.Add(accurateValue);

            CurrentRadius = CreateLargeLabel();
            CurrentRadius.SetBinding(Label.TextProperty, "DistanceRange");
            CurrentRadius.HorizontalOptions = LayoutOptions.CenterAndExpand;
            CurrentRadius.VerticalOptions = LayoutOptions.Start;
            CurrentRadius.SetBinding(Label.TextColorProperty, "EntryTextColor");
            Place(CurrentRadius, 4, 1);
            ClinicsGrid.Children.Add(CurrentRadius);

            MaximumRadius = CreateLargeLabel();
            MaximumRadius.SetBinding(Label.TextProperty, "TextMaxMiles");
            MaximumRadius.VerticalOptions = LayoutOptions.CenterAndExpand;
            MaximumRadius.HorizontalTextAlignment = TextAlignment.Center;
            MaximumRadius.HorizontalOptions = LayoutOptions.CenterAndExpand;
            MaximumRadius.SetBinding(Label.TextColorProperty, "EntryTextColor");
            Place(MaximumRadius, 4, 2);
            ClinicsGrid.Children.Add(MaximumRadius);

            SliderZoom = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            SliderZoom.SetBinding(Label.TextProperty, "TextSlideToZoomInOut");
            SliderZoom.SetBinding(Label.FontFamilyProperty, "FontFamily");
            SliderZoom.SetBinding(Label.FontSizeProperty, "FontSizeSmall");
            SliderZoom.SetBinding(Label.TextColorProperty, "EntryTextColor");
            Place(SliderZoom, 4, 0, 1, 3);
            ClinicsGrid.Children.Add(SliderZoom);

            rangeslider = new Slider { Minimum = 0d, Maximum = 1d };
            rangeslider.ValueChanged += SliderValueChanged;
            Place(rangeslider, 4, 1);
            ClinicsGrid.Children.Add(rangeslider);

            Gradient = CreateLargeLabel();
            Gradient.SetBinding(VisualElement.BackgroundColorProperty, "GradientColor");
            Place(Gradient, 0, 0, 1, 3);
            ClinicsGrid.Children.Add(Gradient);

            AddressSearch = new BorderlessEntry
            {
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.Center
            };
            AddressSearch.SetBinding(VisualElement.BackgroundColorProperty, "EntryColorBackground");
            AddressSearch.SetBinding(Entry.TextProperty, "AddressToSearch");
            AddressSearch.SetBinding(Entry.PlaceholderProperty, "TextEnteraddresszip");
            AddressSearch.SetBinding(Entry.FontFamilyProperty, "FontFamily");
            AddressSearch.SetBinding(Entry.FontSizeProperty, "FontSizeTextField");
            AddressSearch.SetBinding(Entry.TextColorProperty, "EntryTextColor");
            AddressSearch.SetBinding(Entry.PlaceholderColorProperty, "PlaceholderTextColor");
            AddressSearch.Completed += Entry_Completed;
            AddressSearch.SetBinding(VisualElement.HeightRequestProperty, "TextFieldHeight");
            Place(AddressSearch, 0, 0, 1, 2);
            ClinicsGrid.Children.Add(AddressSearch);

            var searchImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            searchImage.SetBinding(Image.SourceProperty, "CurrentSearchImage");
            Place(searchImage, 0, 2);
            ClinicsGrid.Children.Add(searchImage);

            var locationBackground = CreateLargeLabel();
            locationBackground.BackgroundColor = Color.Silver;
            locationBackground.Opacity = 0.8;
            Place(locationBackground, 2, 0, 2, 1);
            ClinicsGrid.Children.Add(locationBackground);

            CurrentLocationVoiceoverImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            CurrentLocationVoiceoverImage.SetBinding(Image.SourceProperty, "CurrentLocationImage");
            Place(CurrentLocationVoiceoverImage, 2, 0, 2, 1);
            ClinicsGrid.Children.Add(CurrentLocationVoiceoverImage);

            CurrentLocationVoiceoverLocation = CreateTransparentButton();
            CurrentLocationVoiceoverLocation.SetBinding(Button.CommandProperty, "CurrentLocationCommand");
            Place(CurrentLocationVoiceoverLocation, 2, 0, 2, 1);
            ClinicsGrid.Children.Add(CurrentLocationVoiceoverLocation);

            Search = CreateTransparentButton();
            Search.Clicked += Entry_Completed;
            Place(Search, 0, 2);
            ClinicsGrid.Children.Add(Search);

            SearchDone = CreateTransparentButton();
            SearchDone.IsVisible = false;
            SearchDone.SetBinding(Button.CommandProperty, "AddressBasedSearchCommand");
            ClinicsGrid.Children.Add(SearchDone);

            var busyButton = CreateTransparentButton();
            busyButton.IsVisible = false;
            busyButton.SetBinding(Button.CommandProperty, "BusyCommand");
            ClinicsGrid.Children.Add(busyButton);

            var notBusyButton = CreateTransparentButton();
            notBusyButton.IsVisible = false;
            notBusyButton.SetBinding(Button.CommandProperty, "NotBusyCommand");
            ClinicsGrid.Children.Add(notBusyButton);

            AnimationView = new AnimationView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AnimationView.SetValue(AnimationView.AnimationProperty, "loading4.json");
            AnimationView.SetValue(AnimationView.AutoPlayProperty, true);
            AnimationView.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            Place(AnimationView, 1, 1);
            ClinicsGrid.Children.Add(AnimationView);

            root.Children.Add(ClinicsGrid);

            var footer = new Label
            {
                Text = "",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            footer.SetBinding(Label.FontFamilyProperty, "FontFamilyBold");
            footer.SetBinding(Label.FontSizeProperty, "FontSizePadding");
            footer.SetBinding(Label.TextColorProperty, "NavigationBarTextColor");
            footer.SetBinding(VisualElement.BackgroundColorProperty, "FooterOffsetBackground");
            footer.SetBinding(VisualElement.HeightRequestProperty, "FooterOffset");
            footer.SetBinding(VisualElement.IsVisibleProperty, "EnableFooterOffset");
            root.Children.Add(footer);

            Content = root;
        }

        /// <summary>
        /// Shared by both header variants: row 0 is the HeaderOffset band, row 1 the status bar,
        /// rows 2 and 3 hold the title across columns 3 to 6, and row 4 is the 0.25-high border
        /// line. The caller adds its back or menu control at row 2, column 1.
        /// </summary>
        private static Grid CreateHeaderGrid()
        {
            var grid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
            grid.SetBinding(VisualElement.BackgroundColorProperty, "NavigationBarBackground");

            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(BoundRow("DeviceStatusNavHeight"));
            grid.RowDefinitions.Add(BoundRow("DeviceNavHeight1"));
            grid.RowDefinitions.Add(BoundRow("DeviceNavHeight2"));
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.25) });

            grid.ColumnDefinitions.Add(BoundColumn("Size10F"));
            grid.ColumnDefinitions.Add(BoundColumn("Size30F"));
            grid.ColumnDefinitions.Add(BoundColumn("Size30F"));
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(BoundColumn("Size15F"));
            grid.ColumnDefinitions.Add(BoundColumn("Size15F"));
            grid.ColumnDefinitions.Add(BoundColumn("Size10F"));

            var offsetLabel = CreateHeaderLabel("HeaderOffsetBackground");
            offsetLabel.SetBinding(VisualElement.HeightRequestProperty, "HeaderOffset");
            Place(offsetLabel, 0, 0, 1, 7);
            grid.Children.Add(offsetLabel);

            var barLabel = CreateHeaderLabel("NavigationBarBackground");
            Place(barLabel, 1, 0, 1, 7);
            grid.Children.Add(barLabel);

            var titleLabel = CreateHeaderLabel("NavigationBarBackground");
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.HorizontalTextAlignment = TextAlignment.Start;
            titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            Place(titleLabel, 2, 3, 2, 4);
            grid.Children.Add(titleLabel);

            return grid;
        }

        /// <summary>
        /// A label with no text used as a coloured band; its background comes from the binding path
        /// passed in.
        /// </summary>
        private static Label CreateHeaderLabel(string backgroundPath)
        {
            var label = new Label
            {
                Text = "",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.FontFamilyProperty, "FontFamilyBold");
            label.SetBinding(Label.FontSizeProperty, "FontSizePadding");
            label.SetBinding(Label.TextColorProperty, "NavigationBarTextColor");
            label.SetBinding(VisualElement.BackgroundColorProperty, backgroundPath);
            return label;
        }

        private static Label CreateBorderLabel()
        {
            var label = new Label { Text = "", HeightRequest = 0.25 };
            label.SetBinding(Label.FontFamilyProperty, "FontFamily");
            label.SetBinding(Label.FontSizeProperty, "FontSizePadding");
            label.SetBinding(VisualElement.BackgroundColorProperty, "BorderColor");
            Place(label, 4, 0, 1, 7);
            return label;
        }

        private static Label CreateLargeLabel()
        {
            var label = new Label();
            label.SetBinding(Label.FontFamilyProperty, "FontFamily");
            label.SetBinding(Label.FontSizeProperty, "FontSizeXXLarge");
            return label;
        }

        /// <summary>
        /// Transparent button placed in the same cell as an image so that cell takes taps.
        /// </summary>
        private static Button CreateTransparentButton()
        {
            var button = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            button.SetBinding(Button.FontFamilyProperty, "FontFamily");
            button.SetBinding(Button.FontSizeProperty, "FontSize");
            return button;
        }

        private static RowDefinition BoundRow(string path)
        {
            var row = new RowDefinition();
            row.SetBinding(RowDefinition.HeightProperty, path);
            return row;
        }

        private static ColumnDefinition BoundColumn(string path)
        {
            var column = new ColumnDefinition();
            column.SetBinding(ColumnDefinition.WidthProperty, path);
            return column;
        }

        /// <summary>
        /// Row comes before column here, unlike Grid.Children.Add(view, left, top); Place(view, 2,
        /// 0, 2, 1) covers rows 2 and 3 of column 0.
        /// </summary>
        private static void Place(View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
        }
    }
}
