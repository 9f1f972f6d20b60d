using ExtendedViews;
using Xamarin.Auth;
using DraviRia.Interfaces;
using DraviRia.Models;
using DraviRia.ServiceModels;
using DraviRia.Enums;
using DraviRia.Extensions;
using DraviRia.ServiceModels.Requests;
using DraviRia.ServiceModels.Responses;
using DraviRia.Models.RequestModels;
using Autofac;
using DraviRia.Config;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace DraviRia.Views
{    
    public partial class BaseMenuPage : BaseMenuGradientConentPage
    {

        public BaseMenuPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            IThemeManager themeManager = DependencyService.Get<IThemeManager>();

            this.Icon = "menu.png"; 
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(this.Icon, DraviRia.Config.BaseConfiguration.TextMenu[DraviRia.Config.BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(lblUserName, DraviRia.Config.BaseConfiguration.TextUser[DraviRia.Config.BaseConfiguration.LangNum]);

            
            Menu = menuListView;
            menuListView.BackgroundColor = themeManager.GradientTopColor;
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
