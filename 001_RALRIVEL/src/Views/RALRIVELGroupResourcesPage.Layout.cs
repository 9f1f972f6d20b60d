/*
 * Builds the whole page in code: a header area, a content grid and a footer strip stacked
 * vertically, all bound to the page's binding context. Two header grids sit in the header area and
 * are toggled by IsLoggedIn, one of them through a negating converter, so they show one at a time.
 * The content grid holds a loading animation, a hint, the grouped resource list, a
 * customer-service contact panel and a notice line. Static helpers build the header grids, plain
 * coloured labels and bound row and column sizes, and set grid positions.
 */
using Converters;
using ExtendedViews;
using Lottie.Forms;
using DraviRia.Extensions.Views;
using Xamarin.Forms;


namespace RALRIVEL.Views
{
    public partial class RALRIVELGroupResourcesPage : BaseGradientContentPage
    {
        private RALRIVELGroupResourcesPage currentPage;
        private Button BackMenu;
        private Image SideMenu;
        private AnimationView AnimationView;
        private Label ClickToExpand;
        private ListView resourcelist;
        private Label lblVendorMailI;

        /// <summary>
        /// Sets currentPage and registers boolInverter before anything uses them. The content grid
        /// rows are: 0 for the hint; 1 shared by the animation and the list, with the list added
        /// later so it draws on top; 2 a bound spacer; 3 the contact panel; 4 the notice. The call
        /// and mail buttons are transparent and share the cells of the phone and mail labels, so a
        /// tap on the text reaches the button's command.
        /// </summary>
        private void InitializeComponent()
        {
            currentPage = this;
            Resources = new ResourceDictionary();
            Resources.Add("boolInverter", new NegateBooleanConverter());
            this.SetBinding(TitleProperty, "Title");

            var rootLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            var headerLayout = new StackLayout();
            headerLayout.SetBinding(IsVisibleProperty, "EnableHeaderOffset");

            // Header shown while signed out
            var loggedOutHeader = CreateHeaderGrid();
            loggedOutHeader.VerticalOptions = LayoutOptions.StartAndExpand;
            loggedOutHeader.HorizontalOptions = LayoutOptions.FillAndExpand;
            loggedOutHeader.SetBinding(IsVisibleProperty, new Binding("IsLoggedIn", converter: (IValueConverter)Resources["boolInverter"]));

            var backArrow = new Image
            {
                Source = "LeftArrow_White.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            PlaceInGrid(backArrow, 2, 1, rowSpan: 2);
            backArrow.SetBinding(HeightRequestProperty, "Size20F");
            loggedOutHeader.Children.Add(backArrow);

            BackMenu = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Transparent,
                BackgroundColor = Color.Transparent
            };
            PlaceInGrid(BackMenu, 2, 1, rowSpan: 2, columnSpan: 2);
            BackMenu.SetBinding(Button.CommandProperty, "BackButtonCommand");
            BackMenu.SetBinding(Button.FontSizeProperty, "FontSizePadding");
            loggedOutHeader.Children.Add(BackMenu);

            loggedOutHeader.Children.Add(CreateBorderLabel());
            headerLayout.Children.Add(loggedOutHeader);

            // Header shown while signed in
            var loggedInHeader = CreateHeaderGrid();
            loggedInHeader.SetBinding(IsVisibleProperty, "IsLoggedIn");

            SideMenu = new Image
            {
                Source = "hamburger.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            PlaceInGrid(SideMenu, 2, 1, rowSpan: 2);
            SideMenu.SetBinding(HeightRequestProperty, "Size20F");
            var menuTap = new TapGestureRecognizer { CommandParameter = "Image1" };
            menuTap.SetBinding(TapGestureRecognizer.CommandProperty, "MenuSelectedItemCommand");
            SideMenu.GestureRecognizers.Add(menuTap);
            loggedInHeader.Children.Add(SideMenu);

            loggedInHeader.Children.Add(CreateBorderLabel());
            headerLayout.Children.Add(loggedInHeader);

            rootLayout.Children.Add(headerLayout);

            // Page content
            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(BoundRow("Size1F"));
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    contentGrid.Padding = new Thickness(20);
                    break;
                case "WinPhone":
                    contentGrid.Padding = new Thickness(5);
                    break;
            }

            AnimationView = new AnimationView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            PlaceInGrid(AnimationView, 1, 0);
            AnimationView.SetValue(AnimationView.AnimationProperty, "loading4.json");
            AnimationView.SetValue(AnimationView.AutoPlayProperty, true);
            AnimationView.SetBinding(IsVisibleProperty, "IsBusy");
            contentGrid.Children.Add(AnimationView);

            ClickToExpand = new Label
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ClickToExpand.SetBinding(BackgroundColorProperty, "FrameBackgroundColor");
            ClickToExpand.SetBinding(Label.TextProperty, "TextClickheretoexpand");
            ClickToExpand.SetBinding(Label.FontSizeProperty, "TextSize");
            ClickToExpand.SetBinding(Label.TextColorProperty, "PlaceholderTextColor");
            Grid.SetRow(ClickToExpand, 0);
            contentGrid.Children.Add(ClickToExpand);

            var resourceLayout = new StackLayout { BackgroundColor = Color.Transparent };
            PlaceInGrid(resourceLayout, 1, 0);
            if (Device.Idiom == TargetIdiom.Phone && Device.RuntimePlatform == Device.iOS)
            {
                resourceLayout.Padding = new Thickness(10, 0, 10, 0);
            }

            resourcelist = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                IsGroupingEnabled = true,
                Footer = "",
                ItemTemplate = new DataTemplate(CreateResourceCell),
                GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderCell)
            };
            resourcelist.SetBinding(ListView.ItemsSourceProperty, "Items");
            resourcelist.SetBinding(WidthRequestProperty, "ListViewWidth");
            resourceLayout.Children.Add(resourcelist);
            contentGrid.Children.Add(resourceLayout);

            // Customer service contact panel
            var contactFrame = new RoundedCornerView
            {
                Padding = new Thickness(0),
                Margin = new Thickness(10),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            PlaceInGrid(contactFrame, 3, 0);
            contactFrame.SetBinding(RoundedCornerView.BorderWidthProperty, "Size3F");
            contactFrame.SetBinding(RoundedCornerView.BorderColorProperty, "FrameBorderColor");
            contactFrame.SetBinding(RoundedCornerView.RoundedCornerRadiusProperty, "RoundedCornerView5Radius");

            var contactGrid = new Grid();
            contactGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contactGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contactGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contactGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var customerServiceLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            PlaceInGrid(customerServiceLabel, 0, 0);
            customerServiceLabel.SetBinding(Label.TextProperty, "TexteRALRIVELCustomerService");
            customerServiceLabel.SetBinding(Label.FontFamilyProperty, "FontFamily");
            customerServiceLabel.SetBinding(Label.FontSizeProperty, "Size18D");
            customerServiceLabel.SetBinding(Label.TextColorProperty, "EntryTextColor");
            contactGrid.Children.Add(customerServiceLabel);

            var phoneLabel = new Label
            {
                Padding = new Thickness(0, 1, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            PlaceInGrid(phoneLabel, 1, 0);
            phoneLabel.SetBinding(Label.TextProperty, "TextPhone");
            phoneLabel.SetBinding(Label.FontFamilyProperty, "FontFamily");
            phoneLabel.SetBinding(Label.FontSizeProperty, "Size14D");
            phoneLabel.SetBinding(Label.TextColorProperty, "HyperLinkColor");
            contactGrid.Children.Add(phoneLabel);

            var callButton = new Button
            {
                Text = "",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                IsEnabled = true
            };
            PlaceInGrid(callButton, 1, 0);
            callButton.SetBinding(Button.CommandProperty, "CallCommand");
            callButton.SetBinding(Button.FontFamilyProperty, "FontFamily");
            callButton.SetBinding(Button.TextColorProperty, "EntryTextColor");
            contactGrid.Children.Add(callButton);

            lblVendorMailI = new Label
            {
                Padding = new Thickness(0, 2, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextDecorations = TextDecorations.Underline,
                LineBreakMode = LineBreakMode.WordWrap
            };
            PlaceInGrid(lblVendorMailI, 2, 0);
            lblVendorMailI.SetBinding(Label.TextProperty, "StateVendorMail");
            lblVendorMailI.SetBinding(Label.FontFamilyProperty, "FontFamily");
            lblVendorMailI.SetBinding(Label.FontSizeProperty, "FontSize");
            lblVendorMailI.SetBinding(Label.TextColorProperty, "HyperLinkColor");
            lblVendorMailI.SetBinding(IsVisibleProperty, "IsEmpty");
            contactGrid.Children.Add(lblVendorMailI);

            var mailButton = new Button
            {
                Text = "",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent
            };
            PlaceInGrid(mailButton, 2, 0);
            mailButton.SetBinding(Button.CommandProperty, "StateVendorMailCommand");
            contactGrid.Children.Add(mailButton);

            contactFrame.Children.Add(contactGrid);
            contentGrid.Children.Add(contactFrame);

            var equalOpportunityLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            PlaceInGrid(equalOpportunityLabel, 4, 0);
            equalOpportunityLabel.SetBinding(Label.TextProperty, "TextThisinstitutionisanequalopportunityprovider");
            equalOpportunityLabel.SetBinding(IsVisibleProperty, "ShowThisinstitutionisanequalopportunityprovider");
            equalOpportunityLabel.SetBinding(Label.FontFamilyProperty, "FontFamily");
            equalOpportunityLabel.SetBinding(Label.FontSizeProperty, "FontSizeSmall");
            equalOpportunityLabel.SetBinding(Label.TextColorProperty, "EntryTextColor");
            contentGrid.Children.Add(equalOpportunityLabel);

            rootLayout.Children.Add(contentGrid);

            // Footer
            var footerLabel = CreateBarLabel("FooterOffsetBackground");
            footerLabel.SetBinding(HeightRequestProperty, "FooterOffset");
            footerLabel.SetBinding(IsVisibleProperty, "EnableFooterOffset");
            rootLayout.Children.Add(footerLabel);

            Content = rootLayout;
        }

        /// <summary>
        /// Returns a new grid on each call because each header needs its own instance. It has five
        /// rows (offset, status bar, two nav-bar rows, a 0.25 border) and seven columns, with the
        /// title spanning rows 2–3 and columns 3–6.
        /// </summary>
        private static Grid CreateHeaderGrid()
        {
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            grid.SetBinding(BackgroundColorProperty, "NavigationBarBackground");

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

            var offsetLabel = CreateBarLabel("HeaderOffsetBackground");
            PlaceInGrid(offsetLabel, 0, 0, columnSpan: 7);
            offsetLabel.SetBinding(HeightRequestProperty, "HeaderOffset");
            grid.Children.Add(offsetLabel);

            var barLabel = CreateBarLabel("NavigationBarBackground");
            PlaceInGrid(barLabel, 1, 0, columnSpan: 7);
            grid.Children.Add(barLabel);

            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            PlaceInGrid(titleLabel, 2, 3, rowSpan: 2, columnSpan: 4);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.SetBinding(Label.FontFamilyProperty, "FontFamilyBold");
            titleLabel.SetBinding(Label.FontSizeProperty, "FontSizePadding");
            titleLabel.SetBinding(Label.TextColorProperty, "NavigationBarTextColor");
            titleLabel.SetBinding(BackgroundColorProperty, "NavigationBarBackground");
            grid.Children.Add(titleLabel);

            return grid;
        }

        /// <summary>
        /// Empty label used only as a coloured strip, whose background comes from the given binding
        /// path.
        /// </summary>
        private static Label CreateBarLabel(string backgroundPath)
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
            label.SetBinding(BackgroundColorProperty, backgroundPath);
            return label;
        }

        /// <summary>
        /// A 0.25-high line in row 4 across all seven columns, so it only lines up inside grids
        /// built by CreateHeaderGrid.
        /// </summary>
        private static Label CreateBorderLabel()
        {
            var label = new Label { Text = "", HeightRequest = 0.25 };
            PlaceInGrid(label, 4, 0, columnSpan: 7);
            label.SetBinding(Label.FontFamilyProperty, "FontFamily");
            label.SetBinding(Label.FontSizeProperty, "FontSizePadding");
            label.SetBinding(BackgroundColorProperty, "BorderColor");
            return label;
        }

        private static RowDefinition BoundRow(string heightPath)
        {
            var row = new RowDefinition();
            row.SetBinding(RowDefinition.HeightProperty, heightPath);
            return row;
        }

        private static ColumnDefinition BoundColumn(string widthPath)
        {
            var column = new ColumnDefinition();
            column.SetBinding(ColumnDefinition.WidthProperty, widthPath);
            return column;
        }

        /// <summary>
        /// Sets all four attached values, so any span that is left out is reset to 1.
        /// </summary>
        private static void PlaceInGrid(View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
        }
    }
}
