/*
 * Backs a modal alert that shows a title, a message, an optional icon and an optional action
 * button, and exposes the app's theme colors, fonts and sizes as read-only bindable properties.
 * The constructor turns the action string into a menu type through the push-action table in
 * CurrentUserSingleton, falling back to HOME. It also records whether the icon and the action
 * button should show. The theme getters read _themeManager or BaseThemeManager on every access
 * instead of keeping copies. Both commands close the top modal page, and the action command then
 * broadcasts the chosen menu type over MessagingCenter for a subscriber to act on.
 */
using System.Windows.Input;
using Config;
using Enums;
using Interfaces;
using DraviRia.ViewModels;
using Xamarin.Forms;
using DraviRia.Extensions;

namespace RALRIVEL.ViewModels
{
    public class CustomDisplayAlertWithIconViewModel : CoreViewModel
    {
        /// <summary>
        /// Assigned from DependencyService near the end of the constructor. Every color and
        /// font-family getter dereferences it, so those getters throw NullReferenceException if
        /// read before construction finishes or if resolution yields null.
        /// </summary>
        protected IThemeManager _themeManager;
        /// <summary>
        /// Set once by the constructor. Being plain auto-properties, these raise no
        /// property-changed notification on later assignment, so a bound view keeps the first value
        /// it read.
        /// </summary>
        public string title { get; set; }
        public string message { get; set; }
        public string icon { get; set; }
        /// <summary>
        /// Holds the menu type the action command broadcasts. It holds HOME whenever the
        /// constructor's action string is not found in the push-action table.
        /// </summary>
        public Enums.MenuType action { get; set; }
        public ICommand ActionCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        /// <summary>
        /// Each color getter forwards to the theme manager at read time and caches nothing. A
        /// binding evaluated after the theme manager's values change therefore sees the new color,
        /// though nothing here raises a change notification for it.
        /// </summary>
        public Color NavigationBarBackground { get { return _themeManager.NavigationBarBackgroundColor; } }
        public Color NavigationBarTextColor { get { return _themeManager.NavigationBarTextColor; } }
        public Color HeaderOffsetBackground { get { return _themeManager.HeaderOffsetBackground; } }
        public Color FooterOffsetBackground { get { return _themeManager.FooterOffsetBackground; } }
        public Color GreetingTextColor { get { return _themeManager.GreetingTextColor; } }
        public Color GradientColorTop { get { return _themeManager.GradientTopColor; } }
        public Color GradientColorBottom { get { return _themeManager.GradientBottomColor; } }
        public Color MenuGradientColorTop { get { return _themeManager.GradientMenuTopColor; } }
        /// <summary>
        /// Reads GradientBottomColor, the same theme value as GradientColorBottom, while its top
        /// counterpart uses the separate GradientMenuTopColor.
        /// </summary>
        public Color MenuGradientColorBottom { get { return _themeManager.GradientBottomColor; } }
        public Color MenuButtonColorBackground { get { return _themeManager.MenuButtonBackgroundColor; } }
        public Color MenuButtonColorBorder { get { return _themeManager.MenuButtonBorderColor; } }
        public Color MenuButtonColorText { get { return _themeManager.MenuButtonTextColor; } }
        public Color EntryColorBackground { get { return _themeManager.TextFieldEntryBackgroundColor; } }
        public Color EntryTextColor { get { return _themeManager.TextFieldEntryTextColor; } }
        public Color PlaceholderTextColor { get { return _themeManager.PlaceholderTextColor; } }
        public Color BorderColor { get { return _themeManager.BorderColor; } }
        public Color LightBorderColor { get { return _themeManager.LightBorderColor; } }
        public Color FrameBorderColor { get { return _themeManager.FrameBorderColor; } }
        public Color FrameTextColor { get { return _themeManager.FrameTextColor; } }
        public Color FrameBackgroundColor { get { return _themeManager.FrameBackgroundColor; } }
        public Color RendererBorderColor { get { return _themeManager.RendererBorderColor; } }
        public Color FallbackColor { get { return _themeManager.FallbackColor; } }
        public string FontFamily { get { return _themeManager.FontFamily; } }
        public string FontFamilyMedium { get { return _themeManager.FontFamilyMedium; } }
        public string FontFamilyBold { get { return _themeManager.FontFamilyBold; } }
        public Color ButtonBackgroundColorDisabled { get { return _themeManager.ButtonDisabledBackgroundColor; } }
        public Color DarkButtonBackgroundColorEnabled { get { return _themeManager.DarkButtonEnabledBackgroundColor; } }
        public Color LightButtonBackgroundColorEnabled { get { return _themeManager.LightButtonEnabledBackgroundColor; } }
        public Color DarkButtonTextColor { get { return _themeManager.DarkButtonTextColor; } }
        public Color LightButtonTextColor { get { return _themeManager.LightButtonTextColor; } }
        public Color BodyMenuItemsBackgroundColor { get { return _themeManager.BodyMenuItemsBackgroundColor; } }
        public Color HyperLinkColor { get { return _themeManager.HyperLinkColor; } }
        public Color NonHyperLinkColor { get { return _themeManager.NonHyperLinkColor; } }
        public Color SocialNetworkAuthenticateColor { get { return _themeManager.SocialNetworkAuthenticateColor; } }
        public Color DisclaimerColor { get { return _themeManager.DisclaimerColor; } }
        public Color UIColors_Link_Label_Text { get { return _themeManager.UIColors_Link_Label_Text; } }
        public Color BenefitCellColor { get { return _themeManager.BenefitCellColor; } }
        /// <summary>
        /// The only derived font size: two units above the normal size, so a FontNormalD of 14
        /// yields 16.
        /// </summary>
        public double FontSizeTextField { get { return BaseThemeManager.FontNormalD + 2; } }
        /// <summary>
        /// From here on the size getters read static BaseThemeManager members and never touch
        /// _themeManager. Unlike the color getters, they can be read before the constructor
        /// resolves the theme manager.
        /// </summary>
        public double FontSize { get { return BaseThemeManager.FontNormalD; } }
        public double FontSizeXXSmall { get { return BaseThemeManager.FontXXSmallD; } }
        public double FontSizeXSmall { get { return BaseThemeManager.FontXSmallD; } }
        public double FontSizeSmall { get { return BaseThemeManager.FontSmallD; } }
        public double FontSizeMedium { get { return BaseThemeManager.FontMediumD; } }
        public double FontSizeLarge { get { return BaseThemeManager.FontLargeD; } }
        public double FontSizeXLarge { get { return BaseThemeManager.FontXLargeD; } }
        public double FontSizeXXLarge { get { return BaseThemeManager.FontXXLargeD; } }
        public double FontSizeLargexR { get { return BaseThemeManager.FontRLargexD; } }
        public double FontSizeLargeR { get { return BaseThemeManager.FontRLargeD; } }
        public double FontSizeCaptionR { get { return BaseThemeManager.FontRCaptionD; } }
        public double FontSizeMediumR { get { return BaseThemeManager.FontRMediumD; } }
        public double FontSizeSmallR { get { return BaseThemeManager.FontRSmallD; } }
        public double FontSizeSmall1R { get { return BaseThemeManager.FontSmall1D; } }
        public double FontSizeTitle { get { return BaseThemeManager.FontTitleD; } }
        public double FontSizeCard { get { return BaseThemeManager.FontCardD; } }
        public double FontSizePadding { get { return BaseThemeManager.FontPaddingD; } }
        public double FontSizeButton { get { return BaseThemeManager.FontButtonD; } }
        public double ButtonHeight { get { return BaseThemeManager.ButtonHeightD; } }
        public double ButtonCornerRadius { get { return BaseThemeManager.ButtonCornerRadius; } }
        /// <summary>
        /// Returns TextFieldHeightD, the same value as TextFieldHeight, not ButtonHeightD.
        /// </summary>
        public double ButtonHeight1 { get { return BaseThemeManager.TextFieldHeightD; } }
        public double DeviceNavHeight { get { return BaseThemeManager.DeviceNavHeightD; } }
        public double DeviceNavHeight1 { get { return BaseThemeManager.DeviceNavHeight1D; } }
        public double DeviceNavHeight2 { get { return BaseThemeManager.DeviceNavHeight2D; } }
        public double DeviceStatusNavHeight { get { return BaseThemeManager.DeviceStatusNavHeightD; } }
        public double LoginLogoImageHeight { get { return BaseThemeManager.LoginLogoImageD; } }
        public double ButtonRowHeight { get { return BaseThemeManager.ButtonRowHeightD; } }
        public double ImageHeightD { get { return BaseThemeManager.ImageHeightD; } }
        public double TextFieldHeight { get { return BaseThemeManager.TextFieldHeightD; } }
        public double EntryFieldHeight { get { return BaseThemeManager.EntryFieldHeightD; } }
        public double EntryFieldCornerRadius { get { return BaseThemeManager.EntryFieldCornerRadius; } }
        /// <summary>
        /// The int cast drops any fraction before the result widens back to double; a Size5D of
        /// 5.75 gives 5. The next three radii and BenefitCornerRadius follow the same truncation.
        /// </summary>
        public double RoundedCornerView5Radius { get { return (int)BaseThemeManager.Size5D; } }
        public double RoundedCornerView10Radius { get { return (int)BaseThemeManager.Size10D; } }
        public double RoundedCornerView15Radius { get { return (int)BaseThemeManager.Size15D; } }
        public double RoundedCornerView20Radius { get { return (int)BaseThemeManager.Size20D; } }
        public double BenefitCornerRadius { get { return (int)BaseThemeManager.BenefitCornerRadius; } }
        public double DeviceEntryBoxHeight { get { return BaseThemeManager.DeviceEntryBoxHeightD; } }
        public double BorderWidthOfEntry { get { return BaseThemeManager.BorderWidthOfEntry; } }
        public double BorderWidthOfBox { get { return BaseThemeManager.BorderWidthOfBox; } }
        public double BorderWidthOfEntry1 { get { return BaseThemeManager.BorderWidthOfEntry1; } }
        public double TextSize { get { return BaseThemeManager.TextSizeD; } }
        public double TextSize2 { get { return BaseThemeManager.TextSize2D; } }
        public double TextSize3 { get { return BaseThemeManager.TextSize3D; } }
        public double TextSize4 { get { return BaseThemeManager.TextSize4D; } }
        public double TextSize26 { get { return BaseThemeManager.TextSize26D; } }
        public double TextSize30 { get { return BaseThemeManager.TextSize30D; } }
        public double GridHeight { get { return BaseThemeManager.GridHeight; } }
        /// <summary>
        /// The SizeND getters pass BaseThemeManager values through unchanged, whereas the SizeNF
        /// block further down returns fixed literals.
        /// </summary>
        public double Size1D { get { return BaseThemeManager.Size1D; } }
        public double Size2D { get { return BaseThemeManager.Size2D; } }
        public double Size3D { get { return BaseThemeManager.Size3D; } }
        public double Size4D { get { return BaseThemeManager.Size4D; } }
        public double Size5D { get { return BaseThemeManager.Size5D; } }
        public double Size6D { get { return BaseThemeManager.Size6D; } }
        public double Size8D { get { return BaseThemeManager.Size8D; } }
        public double Size10D { get { return BaseThemeManager.Size10D; } }
        public double Size12D { get { return BaseThemeManager.Size12D; } }
        public double Size13D { get { return BaseThemeManager.Size13D; } }
        public double Size14D { get { return BaseThemeManager.Size14D; } }
        public double Size15D { get { return BaseThemeManager.Size15D; } }
        public double Size16D { get { return BaseThemeManager.Size16D; } }
        public double Size17D { get { return BaseThemeManager.Size17D; } }
        public double Size18D { get { return BaseThemeManager.Size18D; } }
        public double Size20D { get { return BaseThemeManager.Size20D; } }
        public double Size25D { get { return BaseThemeManager.Size25D; } }
        public double Size30D { get { return BaseThemeManager.Size30D; } }
        public double Size35D { get { return BaseThemeManager.Size35D; } }
        public double Size40D { get { return BaseThemeManager.Size40D; } }
        public double Size45D { get { return BaseThemeManager.Size45D; } }
        public double Size48D { get { return BaseThemeManager.Size48D; } }
        public double Size50D { get { return BaseThemeManager.Size50D; } }
        public double Size60D { get { return BaseThemeManager.Size60D; } }
        public double Size70D { get { return BaseThemeManager.Size70D; } }
        public double Size80D { get { return BaseThemeManager.Size80D; } }
        public double Size90D { get { return BaseThemeManager.Size90D; } }
        public double Size100D { get { return BaseThemeManager.Size100D; } }
        public double Size110D { get { return BaseThemeManager.Size110D; } }
        public double Size120D { get { return BaseThemeManager.Size120D; } }
        public double Size130D { get { return BaseThemeManager.Size130D; } }
        public double Size135D { get { return BaseThemeManager.Size135D; } }
        public double Size140D { get { return BaseThemeManager.Size140D; } }
        public double Size145D { get { return BaseThemeManager.Size145D; } }
        public double Size150D { get { return BaseThemeManager.Size150D; } }
        public double Size155D { get { return BaseThemeManager.Size155D; } }
        public double Size160D { get { return BaseThemeManager.Size160D; } }
        public double Size165D { get { return BaseThemeManager.Size165D; } }
        public double Size170D { get { return BaseThemeManager.Size170D; } }
        public double Size175D { get { return BaseThemeManager.Size175D; } }
        public double Size200D { get { return BaseThemeManager.Size200D; } }
        public double Size250D { get { return BaseThemeManager.Size250D; } }
        /// <summary>
        /// Fixed literals that ignore the theme manager entirely: each SizeNF returns exactly N, so
        /// Size48F is always 48 on every device and theme.
        /// </summary>
        public double Size1F { get { return 1; } }
        public double Size2F { get { return 2; } }
        public double Size3F { get { return 3; } }
        public double Size4F { get { return 4; } }
        public double Size5F { get { return 5; } }
        public double Size6F { get { return 6; } }
        public double Size8F { get { return 8; } }
        public double Size10F { get { return 10; } }
        public double Size12F { get { return 12; } }
        public double Size13F { get { return 13; } }
        public double Size14F { get { return 14; } }
        public double Size15F { get { return 15; } }
        public double Size16F { get { return 16; } }
        public double Size17F { get { return 17; } }
        public double Size18F { get { return 18; } }
        public double Size20F { get { return 20; } }
        public double Size25F { get { return 25; } }
        public double Size30F { get { return 30; } }
        public double Size35F { get { return 35; } }
        public double Size40F { get { return 40; } }
        public double Size45F { get { return 45; } }
        public double Size48F { get { return 48; } }
        public double Size50F { get { return 50; } }
        public double Size60F { get { return 60; } }
        public double Size70F { get { return 70; } }
        public double Size80F { get { return 80; } }
        public double Size90F { get { return 90; } }
        public double Size100F { get { return 100; } }
        public double Size110F { get { return 110; } }
        public double Size120F { get { return 120; } }
        public double Size130F { get { return 130; } }
        public double Size135F { get { return 135; } }
        public double Size140F { get { return 140; } }
        public double Size145F { get { return 145; } }
        public double Size150F { get { return 150; } }
        public double Size155F { get { return 155; } }
        public double Size160F { get { return 160; } }
        public double Size165F { get { return 165; } }
        public double Size170F { get { return 170; } }
        public double Size175F { get { return 175; } }
        public double Size200F { get { return 200; } }
        public double Size250F { get { return 250; } }
        /// <summary>
        /// Copied from showAction in the constructor; the private setter keeps bound views from
        /// changing it.
        /// </summary>
        public bool IsAction { get; private set; }
        /// <summary>
        /// True only when the constructor received a non-null, non-empty icon string.
        /// </summary>
        public bool IsIcon { get; private set; }
        /// <summary>
        /// Steps run in a fixed order: store the texts, resolve the action, derive IsIcon and
        /// IsAction, then resolve the theme manager and create both commands. ActionCommand is
        /// created whether or not showAction is true.
        /// </summary>
        public CustomDisplayAlertWithIconViewModel(string title, string message, string icon, bool showAction, string action)
        {
            this.title = title;
            this.message = message;
            this.icon = icon;
            // Receives the mapped menu type. TryGetValue sets it to its default when the key is
            // missing, which is why the else branch assigns HOME explicitly instead of reading
            // val.
            Enums.MenuType val;
            // The raw action string is the lookup key. Any string absent from the table takes the
            // HOME branch.
            if(CurrentUserSingleton.pushActions.TryGetValue(action, out val))
            {
                this.action = val;
            }
            else
            {
                // Fallback for unrecognised actions, so the action command always has a menu type
                // to broadcast.
                this.action = Enums.MenuType.HOME;
            }
            // Null and empty both mean no icon. A whitespace-only string such as " " still passes
            // this test and sets IsIcon to true.
            if (string.IsNullOrEmpty(icon))
            {
                IsIcon = false;
            }
            else
            {
                IsIcon = true;
            }
            IsAction = showAction;
            // Resolved through the Xamarin.Forms DependencyService rather than injected, so an
            // IThemeManager implementation must be registered before this alert is built.
            _themeManager = DependencyService.Get<IThemeManager>();
            // Both commands are created without a can-execute predicate, so they report themselves
            // as always executable.
            ActionCommand = new Command(OnActionClicked);
            CancelCommand = new Command(OnCancelCommand);
        }

        /// <summary>
        /// Closes the alert, then announces the chosen menu type. With MessagingCenter's generic
        /// Send, the sender type here is string and the argument type is MenuType. A subscriber
        /// must therefore subscribe with those same two types and the message name PushAction, or
        /// it will not receive the broadcast.
        /// </summary>
        void OnActionClicked()
        {
            // PopModalAsync is started but not awaited, so the message below is sent while the pop
            // may still be in progress.
            Application.Current.MainPage.Navigation.PopModalAsync();
            MessagingCenter.Send("PushAction", "PushAction", action);
        }
        /// <summary>
        /// Only closes the alert and sends no message, so dismissing by cancel never broadcasts the
        /// stored menu type.
        /// </summary>
        void OnCancelCommand()
        {
            Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
