/*
 * Delegate types carrying map pins, a position, a distance range and a user-location flag.
 */
using System.Collections.ObjectModel;
using Interfaces;
using Xamarin.Forms.Maps;


namespace DraviRia.ViewModels
{
    public delegate void TextChangedHandler222(ObservableCollection<IMapModel> pinList, Position currentLocation, string distanceRange, bool isUserLocation);
    public delegate void CurrentLocationHandler22(Position currentLocation);
}
