/*
 * Sets up the side menu page. After loading its XAML, it sets a menu icon, adds accessibility
 * labels in the chosen language, and styles the list with the theme's top gradient color. Each
 * list item appears as a cell bound to the item's Title, Icon and FontFamily.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ExtendedViews;
using Config;
using Xamarin.Essentials;
using Autofac;

namespace RALRIVEL.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : BaseMenuGradientConentPage
    {
        public ListView Menu { get; set; }
        private Interfaces.IThemeManager thememanager = DependencyService.Get<Interfaces.IThemeManager>();
        public MenuPage(Interfaces.IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            Icon = new FileImageSource() { File = "menu.png" };
            // The label text is the entry at index LangNum in the TextMenu array.
            Icon.SetAccessibilityLabel(BaseConfiguration.TextMenu[BaseConfiguration.LangNum]);
            lblUserName.SetAccessibilityLabel(BaseConfiguration.TextUser[BaseConfiguration.LangNum]);
            // This comes after InitializeComponent, because menuListView only exists once the XAML
            // is loaded.
            Menu = menuListView;
            Menu.BackgroundColor = thememanager.GradientTopColor;
            // The factory is called for each cell the list creates.
            Menu.ItemTemplate = new DataTemplate(() =>
            {
                var menuCell = new MenuCell();
                menuCell.SetBinding(MenuCell.TitleProperty, "Title");
                menuCell.SetBinding(MenuCell.IconProperty, "Icon");
                menuCell.SetBinding(MenuCell.FontFamilyProperty, "FontFamily");

                return menuCell;
            });
        }
    }
}
