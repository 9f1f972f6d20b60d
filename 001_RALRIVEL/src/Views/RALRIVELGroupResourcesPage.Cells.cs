/*
 * Supplies the page constructor and the two factories the grouped resource list uses to build its
 * rows. The constructor builds the page tree, then points the list's item and group-header
 * templates at these factories. The list calls them whenever it needs a new row, and each binding
 * inside resolves against that row's item or group. Tapping a group header runs a command from the
 * page's own binding context, with the group as its parameter.
 */
using ExtendedViews;
using DraviRia.ViewModels;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Autofac;
using System.Net.Http;
using Lottie.Forms;
using RoundedCornerView = DraviRia.Extensions.Views.RoundedCornerView;
using iOSCell = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Cell;

namespace RALRIVEL.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RALRIVELGroupResourcesPage : BaseGradientContentPage
    {
        public RALRIVELGroupResourcesPage()
        {
            // Must run first: it creates resourcelist and sets currentPage, and both the next
            // lines and the header factory depend on them; in the other order the template
            // assignments would dereference a null list.
            InitializeComponent();
            // The system navigation bar is hidden because the page draws its own header rows
            // inside its content.
            NavigationPage.SetHasNavigationBar(this, false);

            resourcelist.ItemTemplate = new DataTemplate(CreateResourceCell);
            resourcelist.GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderCell);
        }

        /// <summary>
        /// Builds one item row: a horizontal stack with a single label whose text, text-or-HTML
        /// mode, font, size and colour all come from the item bound to the row.
        /// </summary>
        private object CreateResourceCell()
        {
            var cell = new ViewCell();
            cell.SetBinding(iOSCell.DefaultBackgroundColorProperty, "BorderColorFrame");

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15, 10, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            var description = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            description.SetBinding(Label.TextProperty, "Description");
            description.SetBinding(Label.TextTypeProperty, "TextTypeTextOrHtml");
            description.SetBinding(Label.FontFamilyProperty, "FontFamily");
            description.SetBinding(Label.FontSizeProperty, "FontSizeLarge");
            description.SetBinding(Label.TextColorProperty, "LinkColor");

            layout.Children.Add(description);
            cell.View = layout;
            return cell;
        }

        private object CreateGroupHeaderCell()
        {
            var cell = new ViewCell();
            // The cell background is fixed to transparent on iOS, so the rounded frame below gives
            // the header its visible shape.
            cell.SetValue(iOSCell.DefaultBackgroundColorProperty, Color.Transparent);

            Thickness padding;
            // Example: on Android the header gets 5 units of padding on every side; on iOS or
            // WinPhone it gets 5 on the left and right and none above or below; any other platform
            // gets zero padding.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    padding = new Thickness(5, 5, 5, 5);
                    break;
                case Device.iOS:
                case "WinPhone":
                    padding = new Thickness(5, 0, 5, 0);
                    break;
                default:
                    padding = default(Thickness);
                    break;
            }

            var layout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = padding
            };

            var frame = new RoundedCornerView
            {
                Padding = new Thickness(5, 20, 5, 20),
                Margin = new Thickness(0, 0, 0, 1),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            frame.SetBinding(RoundedCornerView.BorderColorProperty, "BorderColorFrame");
            frame.SetBinding(RoundedCornerView.BorderWidthProperty, "BorderWidthBene");
            // Height, border width, border colour and corner radius all come from the group
            // object, so each group can size and style its own header.
            frame.SetBinding(VisualElement.HeightRequestProperty, "Size40D");
            frame.SetBinding(RoundedCornerView.RoundedCornerRadiusProperty, "RoundedCornerView15Radius");

            var grid = new Grid { BackgroundColor = Color.White };

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, not the group, so the command is looked up on the page's
            // view model. currentPage was set in InitializeComponent before any row is built.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RefreshItemsCommand", source: currentPage));
            // Path "." passes the whole group object as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            grid.GestureRecognizers.Add(tap);

            var name = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            name.SetBinding(Label.TextProperty, "Name");
            name.SetBinding(Label.TextTypeProperty, "TextTypeTextOrHtml");
            name.SetBinding(Label.FontFamilyProperty, "FontFamily");
            name.SetBinding(Label.FontSizeProperty, "FontSizeMedium");
            name.SetBinding(Label.TextColorProperty, "HeaderColor");
            name.SetBinding(VisualElement.BackgroundColorProperty, "FrameBackgroundColor");

            grid.Children.Add(name);
            frame.Children.Add(grid);
            layout.Children.Add(frame);
            cell.View = layout;
            return cell;
        }
    }
}
