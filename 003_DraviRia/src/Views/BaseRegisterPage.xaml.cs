/*
 * Code-behind for a registration page, plus the value converters its bindings use. The constructor
 * builds the layout, then for each input hides its visible caption from screen readers and gives
 * the input a spoken label. That label joins the localized "enter" prefix and the field name, both
 * picked by BaseConfiguration.LangNum. The birth date picker is bound to the view model's
 * CardholderBirthDate string through DateConverter. The other converters turn a bool into a color
 * taken from the theme manager or into a fixed value. Back presses and navigation bar visibility
 * follow the same pattern as the other base pages.
 */
using Config;
using Lottie.Forms;
using System;
using System.Globalization;
using Enums;
using DraviRia.ViewModels;
using DraviRia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace DraviRia.Views
{
    public partial class BaseRegisterPage : ExtendedViews.BaseGradientContentPage

    {
        /// <summary>
        /// Cast of BindingContext; null until a BaseRegisterPageViewModel is bound.
        /// </summary>
        public BaseRegisterPageViewModel ViewModel
        {
            get { return BindingContext as BaseRegisterPageViewModel; }
        }
        public BaseRegisterPage(Interfaces.IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();
            var test = DependencyService.Get<Interfaces.IConfiguration>();


            // Each pair removes the caption label from the accessibility tree so it is not read
            // twice, and puts the localized text on the input itself. For example, the email entry
            // is read as TextEnter followed by Textemail in the current language.
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(LEmail, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Email, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textemail[BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(LPassword, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Password, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textpassword[BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(LConfirmPassword, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(ConfirmPassword, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textconfirmpassword[BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(LAddress, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(ZipCode, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textmailingaddresszipcode[BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(LEBTCardNo, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(EBTCardNo, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.TexteWICcardnumber[BaseConfiguration.LangNum]);

            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(LDateOfBirth, false);
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(DateOfBirth, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textbirthdate[BaseConfiguration.LangNum]);

            // The date text gets the cardholder birth date caption alone, with no "enter" prefix.
            ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(DateOfBirthText, BaseConfiguration.TextCardholderBirthDate[BaseConfiguration.LangNum]);

            // With OneWay only Convert runs: the view model's string becomes the picker's nullable
            // date, and picking a date does not write back through this binding.
            DateOfBirth.SetBinding(ExtendedViews.CustomDatePicker.NullableDateProperty, "CardholderBirthDate", BindingMode.OneWay, new DateConverter());

            // Taken once at construction, so dates later than the moment the page was created
            // cannot be picked.
            DateOfBirth.MaximumDate = DateTime.Now;

            // The page icon is left out of the accessibility tree.
            ExtendedViews.AccessibilityEffect.SetInAccessibleTree(imgRegisterPageIcon, false);
        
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
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
        }

        
    }

    // For birthdate picker, need to convert date formats
    public class DateConverter : IValueConverter
    {
        /// <summary>
        /// Turns a non-empty string in the exact MM/dd/yyyy form into a DateTime, parsed with en-US
        /// rules. For example, "03/15/1990" gives 15 March 1990, while any other layout makes
        /// ParseExact throw FormatException. Null, empty or non-string values give null, which
        /// leaves the picker without a date.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is string && (string)value != "")
            {
                return DateTime.ParseExact((string)value, "MM/dd/yyyy", new CultureInfo("en-US"), DateTimeStyles.None);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Anything that is not a DateTime, including null, maps to null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Do the conversion from visual to source
            // i.e take DateTime value and & convert to string for source to take
            if (value != null && value is DateTime)
            {
                return ((DateTime)value).ToString("MM/dd/yyyy");
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Maps a bool to a background color: true gives the fixed grey RGB(195, 195, 195), and false
    /// gives the theme's text field entry background.
    /// </summary>
    public class NegateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a bool; null or any other type fails this cast.
            bool x = (bool)value;
            if (x == true)
            {
                return Color.FromRgb(195, 195, 195);
            }
            else
            {
                var m_colors = DependencyService.Get<Interfaces.IThemeManager>();
                // All three platform branches return the same theme color, so the result does not
                // depend on the platform.
                if (Device.RuntimePlatform == "iOS")
                {
                    return m_colors.TextFieldEntryBackgroundColor;
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    return m_colors.TextFieldEntryBackgroundColor;
                }
                else
                {
                    return m_colors.TextFieldEntryBackgroundColor;
                }
            }
        }

        /// <summary>
        /// Color-to-bool is not supported: ConvertBack returns null here and in each converter
        /// below, so these converters work only from source to view.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Same idea as NegateColorConverter with the branches flipped: false gives the theme's entry
    /// background, and true gives Color.LightGray instead of the fixed grey.
    /// </summary>
    public class NegateColorConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool x = (bool)value;
            var m_colors = DependencyService.Get<Interfaces.IThemeManager>();
            if (x == false)
            {
                return m_colors.TextFieldEntryBackgroundColor;
            }
            else
            {
                return Color.LightGray;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// true selects the theme's dark button text color, false the light one.
    /// </summary>
    public class ButtonTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var m_colors = DependencyService.Get<Interfaces.IThemeManager>();
            bool x = (bool)value;
            if (x == true)
            {
                return m_colors.DarkButtonTextColor;
            }
            else
            {
                return m_colors.LightButtonTextColor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// true gives the theme's dark enabled button background, false the light enabled background.
    /// </summary>
    public class ButtonColorConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var m_colors = DependencyService.Get<Interfaces.IThemeManager>();
            bool x = (bool)value;
            if (x == true)
            {
                return m_colors.DarkButtonEnabledBackgroundColor;
            }
            else
            {
                return m_colors.LightButtonEnabledBackgroundColor; 
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// Matches ButtonColorConverter2 for true, but false returns the fixed RGB(200, 191, 231)
    /// instead of a theme color.
    /// </summary>
    public class ButtonColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var m_colors = DependencyService.Get<Interfaces.IThemeManager>();
            bool x = (bool)value;
            if (x == true)
            {
                return m_colors.DarkButtonEnabledBackgroundColor;
            }
            else
            {
                return Color.FromRgb(200, 191, 231);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
