using System;
using System.Globalization;
using Config;
using Xamarin.Forms;

namespace Converters
{
    /// <summary>true becomes false and back.</summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>A value is shown only when there is one (null or empty text hides it).</summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && !(value is string s && s.Length == 0);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A colour's name or hex code ("Red", "#FF0000") to the colour.</summary>
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => string.IsNullOrEmpty(value as string) ? Color.Default : (Color)new ColorTypeConverter().ConvertFromInvariantString((string)value);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A radius in miles as the map's label shows it, e.g. "5 miles".</summary>
    public class DecimalToMilesStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => string.Format("{0} {1}", decimal.Ceiling(System.Convert.ToDecimal(value ?? 0m)), BaseConfiguration.TextMiles[BaseConfiguration.LangNum]);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
