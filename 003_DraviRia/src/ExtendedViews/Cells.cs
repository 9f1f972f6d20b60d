/*
 * Builds list cells entirely in code. Each cell declares bindable properties, and its child views
 * bind to those properties with the cell itself as the binding source. Whatever a list's item
 * template sets on the cell therefore flows straight into the labels and images. The views are
 * built once per cell in the constructor and change only through these bindings.
 */
using Xamarin.Forms;

namespace ExtendedViews
{
    /// <summary>A list row of up to three benefit tiles: icon, quantity with unit, and description.</summary>
    public class BenefitCell : ViewCell
    {
        public static readonly BindableProperty BenefitCategory1Property = Text(nameof(BenefitCategory1Property));
        /// <summary>
        /// Text registers the name without "Property", so this property is "BenefitQuantity1". That
        /// is the name Tile binds to and the name an item template must set.
        /// </summary>
        public static readonly BindableProperty BenefitQuantity1Property = Text(nameof(BenefitQuantity1Property));
        public static readonly BindableProperty BenefitUnit1Property = Text(nameof(BenefitUnit1Property));
        public static readonly BindableProperty BenefitDescription1Property = Text(nameof(BenefitDescription1Property));
        public static readonly BindableProperty BenefitSource1Property = Text(nameof(BenefitSource1Property));
        public static readonly BindableProperty Tag1Property = Text(nameof(Tag1Property));
        public static readonly BindableProperty BenefitCategory2Property = Text(nameof(BenefitCategory2Property));
        public static readonly BindableProperty BenefitQuantity2Property = Text(nameof(BenefitQuantity2Property));
        public static readonly BindableProperty BenefitUnit2Property = Text(nameof(BenefitUnit2Property));
        public static readonly BindableProperty BenefitDescription2Property = Text(nameof(BenefitDescription2Property));
        public static readonly BindableProperty BenefitSource2Property = Text(nameof(BenefitSource2Property));
        public static readonly BindableProperty Tag2Property = Text(nameof(Tag2Property));
        public static readonly BindableProperty BenefitCategory3Property = Text(nameof(BenefitCategory3Property));
        public static readonly BindableProperty BenefitQuantity3Property = Text(nameof(BenefitQuantity3Property));
        public static readonly BindableProperty BenefitUnit3Property = Text(nameof(BenefitUnit3Property));
        public static readonly BindableProperty BenefitDescription3Property = Text(nameof(BenefitDescription3Property));
        public static readonly BindableProperty BenefitSource3Property = Text(nameof(BenefitSource3Property));
        public static readonly BindableProperty Tag3Property = Text(nameof(Tag3Property));

        /// <summary>
        /// Tiles are laid side by side in a fixed order, slots 1 to 3, and each slot reads only its
        /// own numbered properties.
        /// </summary>
        public BenefitCell()
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            row.Children.Add(Tile(BenefitSource1Property, BenefitQuantity1Property, BenefitUnit1Property, BenefitDescription1Property, Tag1Property));
            row.Children.Add(Tile(BenefitSource2Property, BenefitQuantity2Property, BenefitUnit2Property, BenefitDescription2Property, Tag2Property));
            row.Children.Add(Tile(BenefitSource3Property, BenefitQuantity3Property, BenefitUnit3Property, BenefitDescription3Property, Tag3Property));
            View = row;
        }

        /// <summary>
        /// Replace removes every "Property" in the name, so "Tag2Property" becomes "Tag2". The type
        /// is string with no default value, so an unset slot holds null. BenefitCell has no CLR
        /// wrapper properties, so values reach these only through SetValue or bindings.
        /// </summary>
        static BindableProperty Text(string propertyName) => BindableProperty.Create(propertyName.Replace("Property", ""), typeof(string), typeof(BenefitCell));

        /// <summary>
        /// Builds one tile from one slot's five properties. Every binding uses PropertyName with
        /// source: this, so the tile follows the cell's own values rather than its BindingContext.
        /// </summary>
        View Tile(BindableProperty icon, BindableProperty quantity, BindableProperty unit, BindableProperty description, BindableProperty tag)
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, new Binding(icon.PropertyName, source: this));
            var amount = new Label();
            amount.SetBinding(Label.TextProperty, new MultiBinding
            {
                StringFormat = "{0} {1}",
                Bindings = { new Binding(quantity.PropertyName, source: this), new Binding(unit.PropertyName, source: this) }
            });
            // TextType.Html makes the label render the description's markup instead of showing the
            // tags as text.
            var text = new Label { TextType = TextType.Html };
            text.SetBinding(Label.TextProperty, new Binding(description.PropertyName, source: this));
            var tile = new StackLayout { Children = { image, amount, text } };
            // The whole tile's IsVisible comes from the slot's Tag value through
            // NullToVisibilityConverter. The other four properties play no part in whether the
            // tile shows.
            tile.SetBinding(VisualElement.IsVisibleProperty, new Binding(tag.PropertyName, source: this, converter: new Converters.NullToVisibilityConverter()));
            return tile;
        }
    }

    /// <summary>A side-menu row: icon and title.</summary>
    public class MenuCell : ViewCell
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(MenuCell));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(MenuCell));
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(MenuCell));

        /// <summary>
        /// Icon and title sit in one horizontal row. The title's font family is bound as well, so
        /// an item template can change the font row by row.
        /// </summary>
        public MenuCell()
        {
            var icon = new Image();
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(Icon), source: this));
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            title.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            View = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, title } };
        }

        /// <summary>
        /// These wrap the bindable properties; setting Title here is what the title label's binding
        /// picks up.
        /// </summary>
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    }

    /// <summary>A notification row: the message text.</summary>
    public class BroadcastMessageCell : ViewCell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BroadcastMessageCell));
        public static readonly BindableProperty DocIDProperty = BindableProperty.Create(nameof(DocID), typeof(string), typeof(BroadcastMessageCell));
        public static readonly BindableProperty TagProperty = BindableProperty.Create(nameof(Tag), typeof(string), typeof(BroadcastMessageCell));

        /// <summary>
        /// Only Text is bound to a view. DocID and Tag stay on the cell as values for code that
        /// reads the cell.
        /// </summary>
        public BroadcastMessageCell()
        {
            var text = new Label { TextType = TextType.Html };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            View = text;
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string DocID { get => (string)GetValue(DocIDProperty); set => SetValue(DocIDProperty, value); }
        public string Tag { get => (string)GetValue(TagProperty); set => SetValue(TagProperty, value); }
    }

    /// <summary>A resource-link row: the link's text in the link colour.</summary>
    public class RALRIVELResourceCell : ViewCell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RALRIVELResourceCell));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(RALRIVELResourceCell));
        public static readonly BindableProperty Detail2Property = BindableProperty.Create(nameof(Detail2), typeof(string), typeof(RALRIVELResourceCell));
        /// <summary>
        /// Color defaults to Color.Default, which leaves the label in the platform's default text
        /// colour until a colour is bound.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(RALRIVELResourceCell), Color.Default);

        public RALRIVELResourceCell()
        {
            var text = new Label();
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            text.SetBinding(Label.TextColorProperty, new Binding(nameof(Color), source: this));
            View = text;
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
        public string Detail2 { get => (string)GetValue(Detail2Property); set => SetValue(Detail2Property, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }
}
