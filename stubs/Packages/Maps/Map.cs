// Stand-in for the Xamarin.Forms.Maps package: the map view. It holds its pins and the region it
// shows; with no map tiles to draw, moving to a region makes that region the visible one at once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        readonly PinCollection _pins = new PinCollection();
        MapSpan _visibleRegion;

        public Map()
        {
        }

        public Map(MapSpan region)
        {
            if (region == null)
            {
                throw new ArgumentNullException(nameof(region));
            }
            _visibleRegion = region;
        }

        /// <summary>Whether the map shows the user's own location.</summary>
        public bool IsShowingUser
        {
            get { return (bool)GetValue(IsShowingUserProperty); }
            set { SetValue(IsShowingUserProperty, value); }
        }

        public IList<Pin> Pins
        {
            get { return _pins; }
        }

        /// <summary>The region the map shows; null until one is given.</summary>
        public MapSpan VisibleRegion
        {
            get { return _visibleRegion; }
            private set
            {
                if (_visibleRegion == value)
                {
                    return;
                }
                OnPropertyChanging();
                _visibleRegion = value;
                OnPropertyChanged();
            }
        }

        public void MoveToRegion(MapSpan mapSpan)
        {
            if (mapSpan == null)
            {
                throw new ArgumentNullException(nameof(mapSpan));
            }
            VisibleRegion = mapSpan;
        }

        /// <summary>The pins, each with a Label (a map shows it when the pin is tapped).</summary>
        class PinCollection : ObservableCollection<Pin>
        {
            protected override void InsertItem(int index, Pin item)
            {
                Check(item);
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, Pin item)
            {
                Check(item);
                base.SetItem(index, item);
            }

            static void Check(Pin pin)
            {
                if (pin == null)
                {
                    throw new ArgumentNullException(nameof(pin));
                }
                if (pin.Label == null)
                {
                    throw new ArgumentException("Pin must have a Label to be added to a map");
                }
            }
        }
    }
}
