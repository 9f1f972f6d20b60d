/*
 * Sets the app's color scheme, fonts and map search radii, then serves them to the rest of the UI
 * through IThemeManager. The constructor writes protected fields inherited from BaseThemeManager
 * and, as a side effect, static radius settings on BaseConfiguration, so creating an instance
 * changes app-wide configuration. Each IThemeManager member is an explicit implementation that
 * returns the inherited property of the same name. Values the constructor leaves unassigned, such
 * as header and footer offsets, hyperlink colors and font sizes, come through as whatever
 * BaseThemeManager supplies.
 */
using Xamarin.Forms;
using Interfaces;
using Config;

namespace RALRIVEL.Config
{
    public class ThemeManager : BaseThemeManager, IThemeManager
    {
        /// <summary>
        /// Assignment order matters here: several later fields are copied through properties
        /// (GradientTopColor, NavigationBarBackgroundColor, NavigationBarTextColor) instead of
        /// repeating the literals, which gives the intended values only if those properties already
        /// return the fields set on earlier lines.
        /// </summary>
        public ThemeManager()
        {
            // Color.FromRgb takes 0-255 channel values, so this is red 132, green 60, blue 159.
            _navigationBarBackgroundColor = Color.FromRgb(132, 60, 159);
            _navigationBarTextColor = Color.White;
            _greetingTextColor = Color.Black;
            _gradientTopColor = Color.FromRgb(240, 240, 240);
            // The three gradient colors below reuse the top color, so the page and menu
            // backgrounds end up as one flat (240, 240, 240) grey rather than a visible gradient.
            _gradientBottomColor = GradientTopColor;
            _gradientMenuTopColor = GradientTopColor;
            _gradientMenuBottomColor = GradientTopColor;
            _menuButtonBackgroundColor = Color.FromRgb(240, 240, 240);
            _menuButtonBorderColor = Color.FromRgb(128, 128, 128);
            _menuButtonTextColor = Color.White;
            _textFieldEntryBackgroundColor = Color.White;
            // Dark buttons and frame borders follow the navigation bar background, so changing the
            // literal on the navigation bar line recolors them too.
            _darkButtonEnabledBackgroundColor = NavigationBarBackgroundColor;
            // Three-digit hex is shorthand where each digit is doubled, so "#ddd" is the same as
            // "#dddddd", red, green and blue 221 each.
            _lightButtonEnabledBackgroundColor = Color.FromHex("#ddd");
            // Dark button text and frame text follow the navigation bar text color, white here.
            _darkButtonTextColor = NavigationBarTextColor;
            _lightButtonTextColor = Color.Black;
            _bodyMenuItemsBackgroundColor = Color.White;
            _frameBorderColor = NavigationBarBackgroundColor;
            _frameTextColor = NavigationBarTextColor;
            _rendererBorderColor = Color.FromHex("#c5c5c5");
            _benefitCellColor = Color.White;
            // The benefit quantity unit color also tracks the navigation bar background.
            _benefitQtyUOMColor = NavigationBarBackgroundColor;
            // An alpha of 1.0 makes benefit cells fully opaque.
            _benefitCellAlpha = 1.0F;
            // Static settings on BaseConfiguration: clinics and stores both get a maximum radius
            // of 60 and a default of 10, and because they are static they apply app-wide once this
            // constructor runs.
            BaseConfiguration.DynamicDefaultRadius = true;
            BaseConfiguration.MaxClinicRadius = 60;
            BaseConfiguration.DefaultClinicRadius = 10;
            BaseConfiguration.MaxStoreRadius = 60;
            BaseConfiguration.DefaultStoreRadius = 10;
            // On Android, Xamarin.Forms locates a bundled font by "file.ttf#font name", while
            // other platforms take the font name alone; every platform that is not Android gets
            // the plain name.
            _fontFamily = Device.RuntimePlatform == "Android" ? "Roboto-Regular.ttf#Roboto-Regular" : "Roboto-Regular";
            _fontFamilyMedium = Device.RuntimePlatform == "Android" ? "Roboto-Medium.ttf#Roboto-Medium" : "Roboto-Medium";
            _fontFamilyBold = Device.RuntimePlatform == "Android" ? "Roboto-Bold.ttf#Roboto-Bold" : "Roboto-Bold";
        }

        #region IThemeManager implementation

        /// <summary>
        /// Each explicit member below returns the inherited property of the same name, giving
        /// IThemeManager callers either the value set in the constructor or the BaseThemeManager
        /// default.
        /// </summary>
        Color IThemeManager.NavigationBarBackgroundColor
        {
            get
            {
                return NavigationBarBackgroundColor;
            }
        }

        Color IThemeManager.NavigationBarTextColor
        {
            get
            {
                return NavigationBarTextColor;
            }
        }

        /// <summary>
        /// The constructor does not assign header or footer offset backgrounds, so both return
        /// BaseThemeManager's values.
        /// </summary>
        Color IThemeManager.HeaderOffsetBackground
        {
            get
            {
                return HeaderOffsetBackground;
            }
        }

        Color IThemeManager.FooterOffsetBackground
        {
            get
            {
                return FooterOffsetBackground;
            }
        }

        Color IThemeManager.GreetingTextColor
        {
            get
            {
                return GreetingTextColor;
            }
        }

        Color IThemeManager.GradientTopColor
        {
            get
            {
                return GradientTopColor;
            }
        }

        Color IThemeManager.GradientBottomColor
        {
            get
            {
                return GradientBottomColor;
            }
        }

        Color IThemeManager.GradientMenuTopColor
        {
            get
            {
                return GradientMenuTopColor;
            }
        }

        Color IThemeManager.GradientMenuBottomColor
        {
            get
            {
                return GradientMenuBottomColor;
            }
        }

        Color IThemeManager.MenuButtonBackgroundColor
        {
            get
            {
                return MenuButtonBackgroundColor;
            }
        }

        Color IThemeManager.MenuButtonBorderColor
        {
            get
            {
                return MenuButtonBorderColor;
            }
        }

        Color IThemeManager.MenuButtonTextColor
        {
            get
            {
                return MenuButtonTextColor;
            }
        }

        Color IThemeManager.TextFieldEntryBackgroundColor
        {
            get
            {
                return TextFieldEntryBackgroundColor;
            }
        }

        /// <summary>
        /// Text field entry text color is also left unassigned here, unlike its background, which
        /// is set to white.
        /// </summary>
        Color IThemeManager.TextFieldEntryTextColor
        {
            get
            {
                return TextFieldEntryTextColor;
            }
        }

        /// <summary>
        /// base.FontFamily and the plain names used by the other members reach the same inherited
        /// property, because an explicit interface member cannot be named without a cast.
        /// </summary>
        string IThemeManager.FontFamily
        {
            get
            {
                return base.FontFamily;
            }
        }

        string IThemeManager.FontFamilyMedium
        {
            get
            {
                return FontFamilyMedium;
            }
        }

        string IThemeManager.FontFamilyBold
        {
            get
            {
                return FontFamilyBold;
            }
        }

        /// <summary>
        /// The font sizes are strings and none are set in the constructor, so all of these return
        /// base values.
        /// </summary>
        string IThemeManager.FontXSmallSizeD
        {
            get
            {
                return FontXSmallSizeD;
            }
        }

        string IThemeManager.FontSmallSizeD
        {
            get
            {
                return FontSmallSizeD;
            }
        }

        string IThemeManager.FontNormalSizeD
        {
            get
            {
                return FontNormalSizeD;
            }
        }

        string IThemeManager.FontMediumSizeD
        {
            get
            {
                return FontMediumSizeD;
            }
        }

        string IThemeManager.FontLargeSizeD
        {
            get
            {
                return FontLargeSizeD;
            }
        }

        string IThemeManager.FontXXLargeSizeD
        {
            get
            {
                return FontXXLargeSizeD;
            }
        }

        string IThemeManager.FontTitleSizeD
        {
            get
            {
                return FontTitleSizeD;
            }
        }

        string IThemeManager.FontlargeSize3D
        {
            get
            {
                return FontlargeSize3D;
            }
        }

        /// <summary>
        /// Disabled-button, hyperlink, placeholder, border and fallback colors below are not set in
        /// the constructor and come from BaseThemeManager.
        /// </summary>
        Color IThemeManager.ButtonDisabledBackgroundColor
        {
            get
            {
                return ButtonDisabledBackgroundColor;
            }
        }

        Color IThemeManager.DarkButtonEnabledBackgroundColor
        {
            get
            {
                return DarkButtonEnabledBackgroundColor;
            }
        }

        Color IThemeManager.LightButtonEnabledBackgroundColor
        {
            get
            {
                return LightButtonEnabledBackgroundColor;
            }
        }

        Color IThemeManager.DarkButtonTextColor
        {
            get
            {
                return DarkButtonTextColor;
            }
        }

        Color IThemeManager.LightButtonTextColor
        {
            get
            {
                return LightButtonTextColor;
            }
        }

        Color IThemeManager.BodyMenuItemsBackgroundColor
        {
            get
            {
                return BodyMenuItemsBackgroundColor;
            }
        }

        Color IThemeManager.HyperLinkColor
        {
            get
            {
                return HyperLinkColor;
            }
        }

        Color IThemeManager.NonHyperLinkColor
        {
            get
            {
                return NonHyperLinkColor;
            }
        }

        Color IThemeManager.SocialNetworkAuthenticateColor
        {
            get
            {
                return SocialNetworkAuthenticateColor;
            }
        }

        Color IThemeManager.PlaceholderTextColor
        {
            get
            {
                return PlaceholderTextColor;
            }
        }

        Color IThemeManager.BorderColor
        {
            get
            {
                return BorderColor;
            }
        }

        Color IThemeManager.LightBorderColor
        {
            get
            {
                return LightBorderColor;
            }
        }

        Color IThemeManager.FrameBorderColor
        {
            get
            {
                return FrameBorderColor;
            }
        }

        Color IThemeManager.FrameBackgroundColor
        {
            get
            {
                return FrameBackgroundColor;
            }
        }

        Color IThemeManager.FrameTextColor
        {
            get
            {
                return FrameTextColor;
            }
        }

        Color IThemeManager.RendererBorderColor
        {
            get
            {
                return RendererBorderColor;
            }
        }

        Color IThemeManager.FallbackColor
        {
            get
            {
                return FallbackColor;
            }
        }

        Color IThemeManager.BenefitCellColor
        {
            get
            {
                return BenefitCellColor;
            }
        }

        /// <summary>
        /// Returns the 1.0 alpha set in the constructor; it is a float, not a Color.
        /// </summary>
        float IThemeManager.BenefitCellAlpha
        {
            get
            {
                return BenefitCellAlpha;
            }
        }

        Color IThemeManager.DisclaimerColor
        {
            get
            {
                return DisclaimerColor;
            }
        }

        /// <summary>
        /// Like the other unassigned members, this returns BaseThemeManager's value.
        /// </summary>
        Color IThemeManager.UIColors_Link_Label_Text
        {
            get
            {
                return UIColors_Link_Label_Text;
            }
        }

        #endregion
    }
}
