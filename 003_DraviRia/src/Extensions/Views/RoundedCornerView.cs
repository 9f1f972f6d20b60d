/*
 * Declares a bindable border colour, width and corner radius on a grid, for a platform renderer to
 * read when it draws the border. The defaults are Color.Default, 0 and 0, so a view that sets
 * nothing starts with zero width and zero radius.
 */
using Xamarin.Forms;

namespace DraviRia.Extensions.Views
{
    /// <summary>A grid drawn with a rounded border (the border itself is drawn by the platform's renderer).</summary>
    public class RoundedCornerView : Grid
    {
        /// <summary>
        /// Each property is registered under its wrapper's name and this owner type, so bindings,
        /// styles and the wrappers below all reach the same stored value.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedCornerView), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(RoundedCornerView), 0d);
        public static readonly BindableProperty RoundedCornerRadiusProperty = BindableProperty.Create(nameof(RoundedCornerRadius), typeof(double), typeof(RoundedCornerView), 0d);

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public double RoundedCornerRadius { get => (double)GetValue(RoundedCornerRadiusProperty); set => SetValue(RoundedCornerRadiusProperty, value); }

        /// <summary>The colour inside the border.</summary>
        public Color BackGroundColor { get => BackgroundColor; set => BackgroundColor = value; }
    }
}
