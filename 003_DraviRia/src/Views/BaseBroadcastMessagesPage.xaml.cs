/*
 * Code-behind for a gradient page that lists broadcast messages. The constructor builds each row
 * as a BroadcastMessageCell bound to fields of the message item. It also sets accessibility labels
 * when a binding context already exists, and clears list selection so rows never stay selected.
 * The view model handles the back button, and the navigation bar and back title are set each time
 * the page appears.
 */
using Xamarin.Forms;

using Interfaces;
using Config;
using ExtendedViews;
using DraviRia.ViewModels;
using DraviRia.Extensions;

namespace DraviRia.Views
{
	public partial class BaseBroadcastMessagesPage : BaseGradientContentPage 
	{
		private BaseBroadcastMessagesPageViewModel ViewModel => BindingContext as BaseBroadcastMessagesPageViewModel;

		/// <summary>
		/// This constructor only loads the XAML, so none of the row template, accessibility or
		/// selection handling below is set up.
		/// </summary>
		public BaseBroadcastMessagesPage ()
		{
			InitializeComponent ();
		}
        public BaseBroadcastMessagesPage(IAppContext appContext) : base(appContext)
        {
            InitializeComponent();

            // The factory runs once per row and binds by property name: Text to Message, DocID to
            // MessageID and Tag to Tag.
            broadcastMessages.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new BroadcastMessageCell();
                cell.SetBinding(BroadcastMessageCell.TextProperty, "Message");
                cell.SetBinding(BroadcastMessageCell.DocIDProperty, "MessageID");
                cell.SetBinding(BroadcastMessageCell.TagProperty, "Tag");
                return cell;
            });

            // The binding context is non-null here only if something before this line assigned it,
            // so the accessibility setup may be skipped entirely.
            if (BindingContext != null)
            {
                AccessibilityEffect.SetInAccessibleTree(imgNoNotification, false);
                // Each text setting is a per-language array, and LangNum picks the entry for the
                // current language.
                AccessibilityEffect.SetAccessibilityLabel(lblNoNotifications, BaseConfiguration.TextNonotificationsareavailable[BaseConfiguration.LangNum]);

                if (CurrentUserSingleton.selectedBroadcastMessages != null)
                {
                    AccessibilityEffect.SetAccessibilityLabel(broadcastMessages, ViewModel.Items2.Items.ToString());
                }
            }

            broadcastMessages.HasUnevenRows = true;
            // Setting SelectedItem to null raises ItemSelected again with a null item, which the
            // early return ignores.
            broadcastMessages.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            };
        }

        protected override bool OnBackButtonPressed()
        {
            return ViewModel.OnBackButtonPressed();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }

            // This title appears on the back button of pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, BaseConfiguration.TextBack[BaseConfiguration.LangNum]);
        }
    }
}
