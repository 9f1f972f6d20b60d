/*
 * Builds the appointments page and defines, in code, the cell template its list view uses to show
 * each appointment. The constructor loads the XAML and then installs the template, because the
 * template is assigned to listView, which the XAML load creates. Each cell binds its labels and
 * rounded frame to properties of the item it displays, so text, colours, font sizes, corner radius
 * and visibility all come from the item. The back button press is handed to the binding context,
 * which must be a BaseViewModel.
 */
using ExtendedViews;
using Config;
using Enums;
using Autofac;
using Xamarin.Forms;
using DraviRia;
using Xamarin.Forms.Xaml;
using DraviRia.Extensions;
using DraviRia.Extensions.Views;
using Xamarin.Forms.Internals;
using Microsoft.AppCenter.Crashes;
using System.ComponentModel.Design;

namespace RALRIVEL.Views
{
    public partial class MyAppointmentsPage : BaseGradientContentPage
    {
        public MyAppointmentsPage(Interfaces.IAppContext iAppContext) : base(iAppContext)
        {
            // This must run before UpdateTemplate, which assigns the template to listView.
            InitializeComponent();
            UpdateTemplate();
        }

        protected override bool OnBackButtonPressed()
        {
            // The cast throws if BindingContext is null or is not a BaseViewModel, and the
            // returned bool tells Xamarin.Forms whether to cancel the default back navigation.
            return ((DraviRia.ViewModels.BaseViewModel)BindingContext).OnBackButtonPressed();
        }

        private void UpdateTemplate()
        {
            // The factory runs for each cell the list creates, so every cell gets its own set of
            // views bound to that cell's item.
            listView.ItemTemplate = new Xamarin.Forms.DataTemplate(() =>
            {
                Label LName = new Label
                {
                    StyleId = "LName",
                    Padding = new Thickness(15, 5, 5, 5),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                LName.SetBinding(VisualElement.BackgroundColorProperty, "FrameBackgroundColor");
                LName.SetBinding(Label.TextProperty, "ClientName");
                // Binding TextType lets the item choose whether ClientName is shown as plain text
                // or as HTML.
                LName.SetBinding(Label.TextTypeProperty, "TextTypeTextOrHtml");
                LName.SetBinding(Label.FontSizeProperty, "AppointmentFontSize");
                LName.SetBinding(Label.TextColorProperty, "TextColor");
                // The name takes row 0 of the left, star-sized column of contentGrid.
                Grid.SetRow(LName, 0);
                Grid.SetColumn(LName, 0);

                Label LTime = new Label
                {
                    StyleId = "LTime",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                LTime.SetBinding(Label.TextProperty, "AppointmentTime");
                LTime.SetBinding(Label.FontSizeProperty, "AppointmentFontSize");
                LTime.SetBinding(Label.TextColorProperty, "TextColor");
                // LTime and LMode share the inner grid's single column, with time in row 0 and
                // mode in row 1 below it.
                Grid.SetRow(LTime, 0);
                Grid.SetColumn(LTime, 0);

                Label LMode = new Label
                {
                    StyleId = "LMode",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                LMode.SetBinding(Label.TextProperty, "AppointmentModeDescription");
                LMode.SetBinding(Label.FontSizeProperty, "AppointmentFontSize");
                LMode.SetBinding(Label.TextColorProperty, "TextColor");
                Grid.SetRow(LMode, 1);
                Grid.SetColumn(LMode, 0);

                // This inner grid sits in column 1 of contentGrid, and its right padding of 15
                // matches the name label's left padding of 15.
                var stackBottons = new Grid
                {
                    Padding = new Thickness(5, 5, 15, 5)
                };
                stackBottons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                stackBottons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                stackBottons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                stackBottons.Children.Add(LTime);
                stackBottons.Children.Add(LMode);
                Grid.SetRow(stackBottons, 0);
                Grid.SetColumn(stackBottons, 1);

                var contentGrid = new Grid
                {
                    Padding = new Thickness(1),
                };
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The star column takes whatever width is left after the Auto column is sized to
                // the wider of the time and mode labels.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                contentGrid.Children.Add(LName);
                contentGrid.Children.Add(stackBottons);

                Label LWhatDocs = new Label
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                LWhatDocs.SetBinding(VisualElement.BackgroundColorProperty, "FrameBackgroundColor");
                LWhatDocs.SetBinding(Label.TextProperty, "DocsToBring");
                LWhatDocs.SetBinding(Label.TextTypeProperty, "TextTypeTextOrHtml");
                // When the item's flag is false, the label is hidden and the Auto-height row 1
                // shrinks, leaving only the name and time block.
                LWhatDocs.SetBinding(VisualElement.IsVisibleProperty, "EnableWhatToBrindDocsInfo");
                LWhatDocs.SetBinding(Label.FontSizeProperty, "AppointmentFontSize2");
                LWhatDocs.SetBinding(Label.TextColorProperty, "TextColor");
                Grid.SetRow(LWhatDocs, 1);
                // Spanning both columns places the documents text below the name and the time and
                // mode block, using the full width.
                Grid.SetColumnSpan(LWhatDocs, 2);

                contentGrid.Children.Add(LWhatDocs);

                var rf = new RoundedCornerView
                {
                    Padding = new Thickness(10),
                    Margin = new Thickness(5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The frame's border, background and corner radius are bound per item, so each
                // appointment can be styled on its own.
                rf.SetBinding(RoundedCornerView.BorderColorProperty, "BorderColorFrameAppoint");
                rf.SetBinding(RoundedCornerView.BorderWidthProperty, "BorderWidthApp2");
                rf.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundFrameAppoint");
                rf.SetBinding(RoundedCornerView.RoundedCornerRadiusProperty, "CornerRadius");
                rf.Children.Add(contentGrid);

                // The rounded frame becomes the cell's root view and wraps contentGrid, which is
                // its only child.
                return new ViewCell
                {
                    View = rf
                };
            });
        }

    }
}
