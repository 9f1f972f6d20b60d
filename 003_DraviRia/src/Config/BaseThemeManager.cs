/*
 * Supplies theme colors and font family names, plus a large set of static layout and font sizes.
 * Instance colors live in protected fields read through get-only properties, so a subclass changes
 * the theme by reassigning those fields. The static sizes stay at 0 until SFSAndroid or SFSiOS
 * runs. ScaleFontSize picks between them by platform. Each reads scale factors from
 * BaseConfiguration, fills the SizeND values through SFSSize and then the FontR* values and corner
 * radii through SFSCommon, and only then derives values that read those results. Calling them in
 * any other order leaves dependent sizes computed from zeros.
 */
using System;
using Xamarin.Forms;

namespace Config
{
    public class BaseThemeManager
    {
        /// <summary>
        /// These defaults apply unless a subclass reassigns them; the properties further down
        /// return whatever value the field holds at the moment they are read.
        /// </summary>
        protected Color _navigationBarBackgroundColor = Color.Purple;
        protected Color _navigationBarTextColor = Color.White;

        protected Color _HeaderOffsetBackground = Color.FromHex("2D2F93");//Header above header 2
        protected Color _footerOffsetBackground = Color.Black;//Footer below footer 2

        protected Color _greetingTextColor = Color.White;//greeting

        protected Color _gradientTopColor = Color.FromRgb(225, 240, 220);
        protected Color _gradientBottomColor = Color.FromRgb(225, 240, 220);

        protected Color _gradientMenuTopColor = Color.FromRgb(225, 240, 220);
        protected Color _gradientMenuBottomColor = Color.FromRgb(225, 240, 220);

        protected Color _menuButtonBackgroundColor = Color.FromRgb(225, 240, 220);
        protected Color _menuButtonBorderColor = Color.Green;
        protected Color _menuButtonTextColor = Color.White;

        protected Color _textFieldEntryBackgroundColor = Color.White;
        protected Color _textFieldEntryTextColor = Color.Black;

        protected Color _frameBorderColor = Color.Purple;
        protected Color _frameBackgroundColor = Color.Transparent;
        protected Color _frameTextColor = Color.White;

        /// <summary>
        /// Has no initializer, so BorderWidthApp returns 0 unless a subclass sets this field.
        /// </summary>
        protected double _borderWidthApp;

        protected Color _rendererBorderColor = Color.FromHex("#c5c5c5");

        protected Color _fallbackColor = Color.FromHex("#fd4226");

        protected string _fontFamily = "Verdana";
        protected string _fontFamilyMedium = "Verdana";
        protected string _fontFamilyBold = "Verdana-Bold";

        /*New variables*/

        protected Color _buttonDisabledBackgroundColor = Color.Gray;
        protected Color _darkButtonEnabledBackgroundColor = Color.FromRgb(247, 143, 30);
        protected Color _lightButtonEnabledBackgroundColor = Color.FromHex("#ddd");
        protected Color _darkButtonTextColor = Color.Black;
        protected Color _lightButtonTextColor = Color.Black;
        protected Color _bodyMenuItemsBackgroundColor = Color.FromRgb(247, 143, 30);
        protected Color _disclaimerColor = Color.FromRgb(255, 0, 0);
        protected Color _hyperLinkColor = Color.FromRgb(0, 115, 255);
        protected Color _nonHyperLinkColor = Color.FromRgb(0, 0, 0);
        protected Color _uiColors_Link_Label_Text = Color.FromRgb(50, 99, 168);
        protected Color _socialNetworkAuthenticateColor = Color.FromRgb(235, 235, 239);
        protected Color _darkPlaceholderTextColor = Color.FromRgb(0, 0, 0);
        protected Color _placeholderTextColor = Color.Gray;
        protected Color _lightBorderColor = Color.LightGray;
        protected Color _borderColor = Color.Black;

        protected Color _benefitCellColor = Color.FromRgb(200, 191, 231);
        /// <summary>
        /// These colors are kept as strings, not Color values, and the matching properties return
        /// them unparsed, so callers must convert them themselves.
        /// </summary>
        protected string _transparentButtonColor = "#ffffff00";
        protected string _blackButtonTextColor = "#000000";
        protected string _whiteButtonTextColor = "#ffffff";
        protected string _brightButtonColor = "#fc4d00";
        /// <summary>
        /// BenefitCellAlpha is returned as-is; nothing in this class applies it to
        /// BenefitCellColor.
        /// </summary>
        protected float _benefitCellAlpha = 0.7f;

        /*Benefit Info Colors*/
        protected static Color _benefitQtyUOMColor = Color.Purple;

        /// <summary>
        /// These colors are static, so every instance and subclass shares them and the static
        /// properties below can be read without an instance.
        /// </summary>
        protected static Color _upcApprovedHasEnoughBenefitsColor = Color.FromHex("#3BB44B");
        protected static Color _upcApprovedNotEnoughBenefitsColor = Color.FromHex("#F07A13");
        protected static Color _upcApprovedNoBenefitsIssuedColor = Color.FromHex("#4886BE");

        protected static Color _upcApprovedColor = Color.FromHex("#3BB44B");
        protected static Color _upcNotApprovedColor = Color.FromHex("#EE3B33");
        protected static Color _upcDisclaimerColor = Color.FromHex("#E35A4E");
        protected static Color _upcNotApprovedSubmitInfoColor = Color.FromHex("#C26059");

        /// <summary>
        /// The computed dimensions below default to 0 and get their values only when SFSAndroid or
        /// SFSiOS runs; code that reads them earlier gets zeros.
        /// </summary>
        public static double FontRSmallD;
        public static double FontRMediumD;
        public static double FontRCaptionD;
        public static double FontRLargeD;
        public static double FontRLargexD;
        public static double TextSizeD;
        public static double TextSize2D;
        public static double TextSize3D;
        public static double TextSize4D;
        public static double TextSize30D;
        public static double TextSize26D;

        public static double FontSmall1D;
        public static double FontXXSmallD;
        public static double FontXSmallD;
        public static double FontSmallD;
        public static double FontNormalD;
        public static double FontMediumD;
        public static double FontLargeD;
        public static double FontXLargeD;
        public static double FontXXLargeD;
        public static double FontTitleD;
        public static double FontCardD;
        public static double FontPaddingD;
        public static double FontButtonD;

        public static double ButtonHeightD;
        public static double ButtonCornerRadius;

        public static double DeviceNavHeightD;
        public static double DeviceNavHeight1D;
        public static double DeviceNavHeight2D;
        public static double DeviceStatusNavHeightD;

        public static double ButtonRowHeightD;
        public static double ImageHeightD;
        public static double TextFieldHeightD;
        public static double EntryFieldHeightD;
        public static double EntryFieldCornerRadius;
        public static double BenefitCornerRadius;
        public static double DeviceEntryBoxHeightD;

        public static double BorderWidthOfEntry;
        public static double BorderWidthOfBox;
        public static double BorderWidthOfEntry1;

        public static double GridHeight;
        public static double LoginLogoImageD;

        public static double Size1D;
        public static double Size2D;
        public static double Size3D;
        public static double Size4D;
        public static double Size5D;
        public static double Size6D;
        public static double Size8D;
        public static double Size10D;
        public static double Size12D;
        public static double Size13D;
        public static double Size14D;
        public static double Size15D;
        public static double Size16D;
        public static double Size17D;
        public static double Size18D;
        public static double Size20D;
        public static double Size25D;
        public static double Size26D;
        public static double Size30D;
        public static double Size35D;
        public static double Size40D;
        public static double Size45D;
        public static double Size48D;
        public static double Size50D;
        public static double Size60D;
        public static double Size70D;
        public static double Size80D;
        public static double Size90D;
        public static double Size100D;
        public static double Size110D;
        public static double Size120D;
        public static double Size130D;
        public static double Size135D;
        public static double Size140D;
        public static double Size145D;
        public static double Size150D;
        public static double Size155D;
        public static double Size160D;
        public static double Size165D;
        public static double Size170D;
        public static double Size175D;
        public static double Size200D;
        public static double Size250D;

        public Color NavigationBarBackgroundColor { get { return _navigationBarBackgroundColor; } }
        public Color NavigationBarTextColor { get { return _navigationBarTextColor; } }

        public Color HeaderOffsetBackground { get { return _HeaderOffsetBackground; } }
        public Color FooterOffsetBackground { get { return _footerOffsetBackground; } }
        public Color GreetingTextColor { get { return _greetingTextColor; } }

        public Color GradientTopColor { get { return _gradientTopColor; } }
        public Color GradientBottomColor { get { return _gradientBottomColor; } }

        public Color GradientMenuTopColor { get { return _gradientMenuTopColor; } }
        public Color GradientMenuBottomColor { get { return _gradientMenuBottomColor; } }
        public Color MenuButtonBackgroundColor { get { return _menuButtonBackgroundColor; } }
        public Color MenuButtonBorderColor { get { return _menuButtonBorderColor; } }
        public Color MenuButtonTextColor { get { return _menuButtonTextColor; } }

        public Color TextFieldEntryBackgroundColor { get { return _textFieldEntryBackgroundColor; } }
        public Color TextFieldEntryTextColor { get { return _textFieldEntryTextColor; } }
        public Color FrameBorderColor { get { return _frameBorderColor; } }
        public Color FrameBackgroundColor { get { return _frameBackgroundColor; } }
        public Color FrameTextColor { get { return _frameTextColor; } }

        public Color RendererBorderColor { get { return _rendererBorderColor; } }

        public static Color BenefitQtyUOMColor { get { return _benefitQtyUOMColor; } }
        public static Color UPCApprovedHasEnoughBenefitsColor { get { return _upcApprovedHasEnoughBenefitsColor; } }
        public static Color UPCApprovedNotEnoughBenefitsColor { get { return _upcApprovedNotEnoughBenefitsColor; } }
        public static Color UPCApprovedNoBenefitsIssuedColor { get { return _upcApprovedNoBenefitsIssuedColor; } }

        public static Color UPCApprovedColor { get { return _upcApprovedColor; } }
        public static Color UPCNotApprovedColor { get { return _upcNotApprovedColor; } }
        public static Color UPCNotDisclaimerColor { get { return _upcDisclaimerColor; } }
        public static Color UPCNotApprovedSubmitInfoColor { get { return _upcNotApprovedSubmitInfoColor; } }

        public double BorderWidthApp { get { return _borderWidthApp; } }

        public string FontFamily { get { return _fontFamily; } }
        public string FontFamilyMedium { get { return _fontFamilyMedium; } }
        public string FontFamilyBold { get { return _fontFamilyBold; } }

        public Color FallbackColor { get { return _fallbackColor; } }

        public Color ButtonDisabledBackgroundColor { get { return _buttonDisabledBackgroundColor; } }
        public Color DarkButtonEnabledBackgroundColor { get { return _darkButtonEnabledBackgroundColor; } }
        public Color LightButtonEnabledBackgroundColor { get { return _lightButtonEnabledBackgroundColor; } }

        public Color DarkButtonTextColor { get { return _darkButtonTextColor; } }
        public Color LightButtonTextColor { get { return _lightButtonTextColor; } }
        public Color BodyMenuItemsBackgroundColor { get { return _bodyMenuItemsBackgroundColor; } }
        public Color DisclaimerColor { get { return _disclaimerColor; } }

        public Color HyperLinkColor { get { return _hyperLinkColor; } }
        public Color NonHyperLinkColor { get { return _nonHyperLinkColor; } }
        public Color UIColors_Link_Label_Text { get { return _uiColors_Link_Label_Text; } }

        public Color SocialNetworkAuthenticateColor { get { return _socialNetworkAuthenticateColor; } }

        public Color DarkPlaceholderTextColor { get { return _darkPlaceholderTextColor; } }
        public Color PlaceholderTextColor { get { return _placeholderTextColor; } }

        public Color LightBorderColor { get { return _lightBorderColor; } }
        public Color BorderColor { get { return _borderColor; } }

        public Color BenefitCellColor { get { return _benefitCellColor; } }
        public string TransparentButtonColor { get { return _transparentButtonColor; } }
        public string BlackButtonTextColor { get { return _blackButtonTextColor; } }
        public string WhiteButtonTextColor { get { return _whiteButtonTextColor; } }
        public string BrightButtonColor { get { return _brightButtonColor; } }
        public float BenefitCellAlpha { get { return _benefitCellAlpha; } }

        /// <summary>
        /// These wrap the static doubles with ToString(), which formats using the current culture,
        /// and they return "0" before any scaling has run. FontlargeSize3D reads FontRLargeD, which
        /// SFSCommon sets.
        /// </summary>
        public string FontXSmallSizeD { get { return FontXSmallD.ToString(); } }
        public string FontSmallSizeD { get { return FontSmallD.ToString(); } }
        public string FontNormalSizeD { get { return FontNormalD.ToString(); } }
        public string FontMediumSizeD { get { return FontMediumD.ToString(); } }
        public string FontLargeSizeD { get { return FontLargeD.ToString(); } }
        public string FontXXLargeSizeD { get { return FontXXLargeD.ToString(); } }
        public string FontTitleSizeD { get { return FontTitleD.ToString(); } }
        public string FontlargeSize3D { get { return FontRLargeD.ToString(); } }

        /// <summary>
        /// The base sizes with suffix 1 feed SFSiOS, the ones with suffix 2 feed SFSAndroid, and
        /// the ones with suffix 3 feed SFSCommon on both platforms. Because they are public and
        /// mutable, changing one before the scaling call changes every size derived from it.
        /// </summary>
        public static double FontXXSmall1 = 9;
        public static double FontXSmall1 = 10;
        public static double FontXSmall11 = 12;
        public static double FontSmall1 = 13;
        public static double FontNormal1 = 14;
        public static double FontMedium1 = 14;
        public static double FontLarge1 = 15;
        public static double FontXLarge1 = 16;
        public static double FontXXLarge1 = 18;
        public static double FontCard1 = 21;
        public static double FontPadding1 = 18;
        public static double FontTitle1 = 22;

        public static double FontXXSmall2 = 9;
        public static double FontXSmall2 = 10;
        public static double FontXSmall12 = 12;
        public static double FontSmall2 = 13;
        public static double FontNormal2 = 14;
        public static double FontMedium2 = 14;
        public static double FontLarge2 = 15;
        public static double FontXLarge2 = 16;
        public static double FontXXLarge2 = 18;
        public static double FontCard2 = 21;
        public static double FontPadding2 = 21;
        public static double FontTitle2 = 22; // Dialog Title

        public static double FontLargex3 = 22; // Large text
        public static double FontLarge3 = 20; // Setting Row
        public static double FontCaption3 = 18; // Version
        public static double FontMedium3 = 14; // Setting Label
        public static double FontSmall3 = 12; // Version Description

        /// <summary>
        /// Any platform other than Android takes the iOS path.
        /// </summary>
        private static void ScaleFontSize()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                SFSAndroid();
            }
            else
            {
                SFSiOS();
            }
        }

        /// <summary>
        /// Android sizing. It scales most fonts by ReverseScale, but FontCardD and FontPaddingD by
        /// ScaleWidth. Nav, entry, button, image and field heights use a scale of 1, so they are
        /// effectively fixed. SFSSize and SFSCommon must run first, because later lines copy FontR*
        /// values and truncate Size30D and Size26D.
        /// </summary>
        public static void SFSAndroid()
        {
            // A scale of 1 leaves the base value plus 0.5, for example CalcSFSSize(1, 54) gives
            // 54.5 for DeviceNavHeightD.
            float someScaleWidth = 1;
            float scale = BaseConfiguration.ScaleWidth;
            float revScale = BaseConfiguration.ReverseScale;
            SFSSize(revScale);
            SFSCommon(revScale);
            FontXXSmallD = CalcSFSSizeNew(revScale, FontXXSmall2);
            FontXSmallD = CalcSFSSizeNew(revScale, FontXSmall2);
            FontSmall1D = CalcSFSSize(revScale, FontXSmall12);
            FontSmallD = CalcSFSSize(revScale, FontSmall2);
            FontNormalD = CalcSFSSize(revScale, FontNormal2);
            FontMediumD = CalcSFSSize(revScale, FontMedium2);
            FontLargeD = CalcSFSSize(revScale, FontLarge2);
            FontXLargeD = CalcSFSSize(revScale, FontXLarge2);
            FontXXLargeD = CalcSFSSize(revScale, FontXXLarge2);
            FontTitleD = CalcSFSSize(revScale, FontTitle2);
            // Card and padding fonts use ScaleWidth instead of ReverseScale, so they follow a
            // different scale than the other fonts.
            FontCardD = CalcSFSSize(scale, FontCard2);
            FontPaddingD = CalcSFSSize(scale, FontPadding2);
            FontButtonD = CalcSFSSize(revScale, FontLarge2);
            TextSizeD = CalcSFSSize(revScale, FontXXLarge2);
            // These copy the values SFSCommon computed at the start of this method, so they are
            // already scaled by ReverseScale through CalcSFSSizeNew.
            TextSize2D = FontRLargexD;
            TextSize4D = FontRLargeD;
            TextSize3D = FontRCaptionD;
            // The cast truncates, so with a scale of 1 Size30D is 30.5 and TextSize30D becomes 30.
            TextSize30D = (int)Size30D;
            TextSize26D = (int)Size26D;
            // GridHeight must be set before LoginLogoImageD, whose base is 60 * 3 - 30 = 150.
            GridHeight = 60;
            DeviceNavHeightD = CalcSFSSize(someScaleWidth, 54);
            DeviceNavHeight1D = CalcSFSSize(someScaleWidth, 20);
            DeviceNavHeight2D = CalcSFSSize(someScaleWidth, 34);
            DeviceEntryBoxHeightD = CalcSFSSize(someScaleWidth, 50);
            BorderWidthOfEntry = 2;
            BorderWidthOfBox = 3;
            BorderWidthOfEntry1 = 2;
            // There is no status-bar offset on Android, while the iOS path sets this to Size20D.
            DeviceStatusNavHeightD = 0;
            LoginLogoImageD = CalcSFSSize(revScale, GridHeight * 3 - 30);
            ButtonHeightD = CalcSFSSize(someScaleWidth, 45);
            ButtonRowHeightD = CalcSFSSize(someScaleWidth, 45);
            ImageHeightD = CalcSFSSize(someScaleWidth, 80);
            TextFieldHeightD = CalcSFSSize(someScaleWidth, 40);
            EntryFieldHeightD = CalcSFSSize(someScaleWidth, 34);
        }

        /// <summary>
        /// iOS sizing follows the same sequence using the suffix-1 base sizes, with GridHeight 55
        /// and thinner borders. Nav and entry-box heights are scaled by ReverseScale, while logo,
        /// button, image and field heights use FontScale. LoginLogoImageD here uses a fixed base of
        /// 150 instead of deriving it from GridHeight.
        /// </summary>
        public static void SFSiOS()
        {
            float FontScale = BaseConfiguration.FontScale;
            float scale = BaseConfiguration.ScaleWidth;
            float revScale = BaseConfiguration.ReverseScale;
            SFSSize(revScale);
            SFSCommon(revScale);
            FontXXSmallD = CalcSFSSizeNew(revScale, FontXXSmall1);
            FontXSmallD = CalcSFSSizeNew(revScale, FontXSmall1);
            FontSmall1D = CalcSFSSize(revScale, FontXSmall11);
            FontSmallD = CalcSFSSize(revScale, FontSmall1);
            FontNormalD = CalcSFSSize(revScale, FontNormal1);
            FontMediumD = CalcSFSSize(revScale, FontMedium1);
            FontLargeD = CalcSFSSize(revScale, FontLarge1);
            FontXLargeD = CalcSFSSize(revScale, FontXLarge1);
            FontXXLargeD = CalcSFSSize(revScale, FontXXLarge1);
            FontTitleD = CalcSFSSize(revScale, FontTitle1);
            FontCardD = CalcSFSSize(scale, FontCard1);
            FontPaddingD = CalcSFSSize(scale, FontPadding1);
            FontButtonD = CalcSFSSize(revScale, FontLarge1);
            TextSizeD = CalcSFSSize(revScale, FontXXLarge1);
            TextSize2D = FontRLargexD;
            TextSize4D = FontRLargeD;
            TextSize3D = FontRCaptionD;
            TextSize30D = (int)Size30D;
            TextSize26D = (int)Size26D;
            GridHeight = 55;
            BorderWidthOfEntry = 1;
            BorderWidthOfBox = 1;
            BorderWidthOfEntry1 = 0.5;
            DeviceNavHeightD = CalcSFSSize(revScale, 44);
            // This reuses Size20D from SFSSize, so it relies on SFSSize having run earlier in this
            // method.
            DeviceNavHeight1D = Size20D;
            DeviceNavHeight2D = CalcSFSSize(revScale, 24);
            DeviceStatusNavHeightD = Size20D;
            DeviceEntryBoxHeightD = CalcSFSSize(revScale, 42);
            LoginLogoImageD = CalcSFSSize(FontScale, 150);
            ButtonHeightD = CalcSFSSize(FontScale, 45);
            ButtonRowHeightD = CalcSFSSize(FontScale, 45);
            ImageHeightD = CalcSFSSize(FontScale, 80);
            TextFieldHeightD = CalcSFSSize(FontScale, 40);
            EntryFieldHeightD = CalcSFSSize(FontScale, 34);
        }

        /// <summary>
        /// Sets each SizeND to scale * N + 0.5. For example, at a scale of 0.9 Size10D is 9.5, and
        /// Size1D is 1.4. Any result whose integer part is 0 becomes 1.
        /// </summary>
        private static void SFSSize(float scale)
        {
            Size1D = CalcSFSSize(scale, 1);
            Size2D = CalcSFSSize(scale, 2);
            Size3D = CalcSFSSize(scale, 3);
            Size4D = CalcSFSSize(scale, 4);
            Size5D = CalcSFSSize(scale, 5);
            Size6D = CalcSFSSize(scale, 6);
            Size8D = CalcSFSSize(scale, 8);
            Size10D = CalcSFSSize(scale, 10);
            Size12D = CalcSFSSize(scale, 12);
            Size13D = CalcSFSSize(scale, 13);
            Size14D = CalcSFSSize(scale, 14);
            Size15D = CalcSFSSize(scale, 15);
            Size16D = CalcSFSSize(scale, 16);
            Size17D = CalcSFSSize(scale, 17);
            Size18D = CalcSFSSize(scale, 18);
            Size20D = CalcSFSSize(scale, 20);
            Size25D = CalcSFSSize(scale, 25);
            Size26D = CalcSFSSize(scale, 26);
            Size30D = CalcSFSSize(scale, 30);
            Size35D = CalcSFSSize(scale, 35);
            Size40D = CalcSFSSize(scale, 40);
            Size45D = CalcSFSSize(scale, 45);
            Size48D = CalcSFSSize(scale, 48);
            Size50D = CalcSFSSize(scale, 50);
            Size60D = CalcSFSSize(scale, 60);
            Size70D = CalcSFSSize(scale, 70);
            Size80D = CalcSFSSize(scale, 80);
            Size90D = CalcSFSSize(scale, 90);
            Size100D = CalcSFSSize(scale, 100);
            Size110D = CalcSFSSize(scale, 110);
            Size120D = CalcSFSSize(scale, 120);
            Size130D = CalcSFSSize(scale, 130);
            Size135D = CalcSFSSize(scale, 135);
            Size140D = CalcSFSSize(scale, 140);
            Size145D = CalcSFSSize(scale, 145);
            Size150D = CalcSFSSize(scale, 150);
            Size155D = CalcSFSSize(scale, 155);
            Size160D = CalcSFSSize(scale, 160);
            Size165D = CalcSFSSize(scale, 165);
            Size170D = CalcSFSSize(scale, 170);
            Size175D = CalcSFSSize(scale, 175);
            Size200D = CalcSFSSize(scale, 200);
            Size250D = CalcSFSSize(scale, 250);
        }

        /// <summary>
        /// Computes the FontR* fonts without the +0.5 offset, and takes the corner radii by
        /// truncating the Size values. It must run after SFSSize, because at a scale of 1 Size10D
        /// is 10.5 and gives a ButtonCornerRadius of 10, while an unset Size10D would give 0.
        /// </summary>
        private static void SFSCommon(float scale)
        {
            FontRLargexD = CalcSFSSizeNew(scale, FontLargex3);
            FontRLargeD = CalcSFSSizeNew(scale, FontLarge3);
            FontRCaptionD = CalcSFSSizeNew(scale, FontCaption3);
            FontRMediumD = CalcSFSSizeNew(scale, FontMedium3);
            FontRSmallD = CalcSFSSizeNew(scale, FontSmall3);
            ButtonCornerRadius = (int)Size10D;
            EntryFieldCornerRadius = (int)Size8D;
            BenefitCornerRadius = (int)Size5D;
        }

        /// <summary>
        /// Adds 0.5 but does not round, so callers get a fractional value, and only those that cast
        /// to int get round-half-up for positive results. The float scale is widened to double
        /// before multiplying. Because the check truncates toward zero, any result strictly between
        /// -1 and 1 becomes 1, for example scale 0.2 with size 1 gives 0.7, which becomes 1.
        /// Results of 1 or more are returned unchanged.
        /// </summary>
        public static double CalcSFSSize(float scale, double size)
        {
            double result = (scale * size + 0.5);
            if (((int)result).Equals(0))
            {
                result = 1;
            }
            return result;
        }
        /// <summary>
        /// Same as CalcSFSSize without the 0.5 offset. For example, scale 0.95 with size 10 gives
        /// 9.5, and scale 0.05 with size 9 gives 0.45, which the zero check turns into 1.
        /// </summary>
        public static double CalcSFSSizeNew(float scale, double size)
        {
            double result = (scale * size);
            if (((int)result).Equals(0))
            {
                result = 1;
            }
            return result;
        }
    }
}
