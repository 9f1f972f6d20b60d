/*
 * Read-only theme values for the views. It supplies colours for the navigation bar, gradients,
 * menu, buttons, text fields, links, borders and frames, plus font families and sizes. Resource
 * links read HyperLinkColor from it through the dependency service.
 */
using Xamarin.Forms;

namespace Interfaces
{
    public interface IThemeManager
    {
        Color NavigationBarBackgroundColor { get; }
        Color NavigationBarTextColor { get; }
        Color HeaderOffsetBackground { get; }
        Color FooterOffsetBackground { get; }
        Color GreetingTextColor { get; }
        Color GradientTopColor { get; }
        Color GradientBottomColor { get; }
        Color GradientMenuTopColor { get; }
        Color GradientMenuBottomColor { get; }
        Color MenuButtonBackgroundColor { get; }
        Color MenuButtonBorderColor { get; }
        Color MenuButtonTextColor { get; }
        Color TextFieldEntryBackgroundColor { get; }
        Color TextFieldEntryTextColor { get; }
        string FontFamily { get; }
        string FontFamilyMedium { get; }
        string FontFamilyBold { get; }
        /// <summary>
        /// Font sizes are strings rather than numbers, so whoever applies them must convert them.
        /// </summary>
        string FontXSmallSizeD { get; }
        string FontSmallSizeD { get; }
        string FontNormalSizeD { get; }
        string FontMediumSizeD { get; }
        string FontLargeSizeD { get; }
        string FontXXLargeSizeD { get; }
        string FontTitleSizeD { get; }
        string FontlargeSize3D { get; }
        /// <summary>
        /// Buttons have a disabled background, plus dark and light enabled backgrounds, each paired
        /// with a text colour.
        /// </summary>
        Color ButtonDisabledBackgroundColor { get; }
        Color DarkButtonEnabledBackgroundColor { get; }
        Color LightButtonEnabledBackgroundColor { get; }
        Color DarkButtonTextColor { get; }
        Color LightButtonTextColor { get; }
        Color BodyMenuItemsBackgroundColor { get; }
        Color HyperLinkColor { get; }
        Color NonHyperLinkColor { get; }
        Color SocialNetworkAuthenticateColor { get; }
        Color PlaceholderTextColor { get; }
        Color BorderColor { get; }
        Color LightBorderColor { get; }
        Color FrameBorderColor { get; }
        Color FrameBackgroundColor { get; }
        Color FrameTextColor { get; }
        Color RendererBorderColor { get; }
        Color FallbackColor { get; }
        Color BenefitCellColor { get; }
        /// <summary>
        /// A float alpha, separate from BenefitCellColor.
        /// </summary>
        float BenefitCellAlpha { get; }
        Color DisclaimerColor { get; }
        Color UIColors_Link_Label_Text { get; }    }
}
