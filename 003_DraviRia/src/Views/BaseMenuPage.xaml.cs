/*
 * Builds the side menu page: it sets the menu icon and accessibility labels, exposes the XAML list
 * as Menu, paints the list in the theme's gradient top color and shows each menu item as a
 * MenuCell.
 */
using ExtendedViews;
using Xamarin.Auth;
using Interfaces;
using Enums;
using DraviRia.Extensions;
using Autofac;
using Config;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DraviRia.Views
{    
    public partial class BaseMenuPage : BaseMenuGradientConentPage
    {

        public BaseMenuPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            // Theme colors come from the implementation registered with DependencyService.
            IThemeManager themeManager = DependencyService.Get<IThemeManager>();

            this.Icon = "menu.png"; 
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(this.Icon, Config.BaseConfiguration.TextMenu[Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(lblUserName, Config.BaseConfiguration.TextUser[Config.BaseConfiguration.LangNum]);

            
            Menu = menuListView;
            menuListView.BackgroundColor = themeManager.GradientTopColor;
            // Each cell binds Title, Icon and FontFamily by name, so menu item objects need
            // properties with those names.
            Menu.ItemTemplate = new DataTemplate(() =>
            {
                var nameCell = new MenuCell();
                nameCell.SetBinding(MenuCell.TitleProperty, "Title");
                nameCell.SetBinding(MenuCell.IconProperty, "Icon");
                nameCell .SetBinding(MenuCell.FontFamilyProperty, "FontFamily");
                return nameCell;
            });
        }

		public ListView Menu { get; set; }

    }

}
