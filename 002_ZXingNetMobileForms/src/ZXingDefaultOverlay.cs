// Stand-in for the ZXing.Net.Mobile.Forms package: the default overlay drawn over the scanner, with
// a text at the top and a flash button that reports its clicks.
using System;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// A full-size grid of three star rows in a 1:2:1 ratio; both children go into row 0, the top
    /// quarter, leaving the rest of the grid without children over the camera picture.
    /// </summary>
    public class ZXingDefaultOverlay : Grid
    {
        public delegate void FlashButtonClickedDelegate(Button sender, EventArgs e);

        /// <summary>
        /// Bindable, so a page can bind it; the default is empty text, so the label shows nothing
        /// until it is set.
        /// </summary>
        public static readonly BindableProperty TopTextProperty =
            BindableProperty.Create(nameof(TopText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty);

        /// <summary>
        /// The default is false, so the flash button starts hidden.
        /// </summary>
        public static readonly BindableProperty ShowFlashButtonProperty =
            BindableProperty.Create(nameof(ShowFlashButton), typeof(bool), typeof(ZXingDefaultOverlay), false);

        /// <summary>
        /// The overlay never touches the torch itself; a handler of this event has to switch it.
        /// </summary>
        public event FlashButtonClickedDelegate FlashButtonClicked;

        public ZXingDefaultOverlay()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var topText = new Label
            {
                AutomationId = "zxingDefaultOverlay_TopTextLabel",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            // The binding's source is the overlay itself, so TopText reaches the label without any
            // BindingContext being set.
            topText.SetBinding(Label.TextProperty, new Binding(nameof(TopText), source: this));
            Children.Add(topText, 0, 0);

            var flash = new Button
            {
                AutomationId = "zxingDefaultOverlay_FlashButton",
                ImageSource = "flashlight.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
            };
            flash.SetBinding(IsVisibleProperty, new Binding(nameof(ShowFlashButton), source: this));
            // Passes the button itself as sender; with no subscriber the click is dropped.
            flash.Clicked += (sender, e) => FlashButtonClicked?.Invoke(flash, e);
            // Same cell as the label, but End and Start put the button in the cell's top-right
            // corner.
            Children.Add(flash, 0, 0);
        }

        public string TopText
        {
            get { return (string)GetValue(TopTextProperty); }
            set { SetValue(TopTextProperty, value); }
        }

        public bool ShowFlashButton
        {
            get { return (bool)GetValue(ShowFlashButtonProperty); }
            set { SetValue(ShowFlashButtonProperty, value); }
        }
    }
}
