/*
 * Supplies small view helpers: accessibility setters, an e-mail format check, a map that turns
 * place models into tappable pins, and a date picker that takes an optional date. The map and the
 * picker push values one way only. Pins are rebuilt from the places passed in, and NullableDate
 * sets Date, but nothing here writes Date back to NullableDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Enums;
using Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ExtendedViews
{
    /// <summary>What a screen reader says about an element, and whether it reads it at all.</summary>
    public static class AccessibilityEffect
    {
        /// <summary>
        /// An attached property whose default is VIEW, so an element that never had traits set
        /// reads back VIEW.
        /// </summary>
        public static readonly BindableProperty AccessibilityTraitsProperty = BindableProperty.CreateAttached("AccessibilityTraits", typeof(AccessibilityTraitType), typeof(AccessibilityEffect), AccessibilityTraitType.VIEW);

        public static void SetInAccessibleTree(BindableObject element, bool value) => AutomationProperties.SetIsInAccessibleTree(element, value);
        /// <summary>
        /// Declared with this, so it can be called as element.SetAccessibilityLabel(text). It sets
        /// AutomationProperties.Name, the text a screen reader announces.
        /// </summary>
        public static void SetAccessibilityLabel(this BindableObject element, string value) => AutomationProperties.SetName(element, value);
        public static void SetAccessibilityTraits(BindableObject element, AccessibilityTraitType value) => element.SetValue(AccessibilityTraitsProperty, value);
    }

    public static class FormValidation
    {
        public static bool IsEmail(this string text)
        {
            return !string.IsNullOrWhiteSpace(text) && Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }

    /// <summary>
    /// The map of clinics or stores: a pin per place; tapping a pin runs ShowDetailCommand with the place,
    /// tapping its callout runs ShowMapDetailCommand (directions).
    /// </summary>
    public class ExtendedMap : Map
    {
        public ExtendedMap(MapSpan region) : base(region)
        {
        }

        public ICommand ShowDetailCommand { get; set; }
        public ICommand ShowMapDetailCommand { get; set; }
        public ICommand ShowEmailDetailCommand { get; set; }
        public ICommand BusyCommand { get; set; }
        public ICommand NotBusyCommand { get; set; }

        public void UpdatePins(IEnumerable<IMapModel> places)
        {
            // Busy runs before the pins are cleared and NotBusy after the last pin is added. A
            // null places clears the map and adds no pins. Each pin's handlers capture their own
            // place, so tapping a pin passes that pin's model.
            BusyCommand?.Execute(null);
            Pins.Clear();
            foreach (var place in places ?? Enumerable.Empty<IMapModel>())
            {
                var pin = new Pin { Label = place.Name, Address = place.Address, Position = new Position(place.Latitude, place.Longitude) };
                pin.MarkerClicked += (sender, e) => ShowDetailCommand?.Execute(place);
                pin.InfoWindowClicked += (sender, e) => ShowMapDetailCommand?.Execute(place);
                Pins.Add(pin);
            }
            NotBusyCommand?.Execute(null);
        }
    }

    public class BorderlessEntry : Entry
    {
    }

    public class CustomButton : Button
    {
    }

    /// <summary>A date picker that can show no date: NullableDate null keeps the picker's date.</summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(CustomDatePicker), null,
            propertyChanged: (picker, oldValue, newValue) =>
            {
                if (newValue is DateTime date)
                {
                    ((DatePicker)picker).Date = date;
                }
            });

        public DateTime? NullableDate { get => (DateTime?)GetValue(NullableDateProperty); set => SetValue(NullableDateProperty, value); }
    }
}
