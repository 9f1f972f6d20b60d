// Stand-in for the Xamarin.Forms.Maps package: a distance on the map, held in meters.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Holds a length in meters and converts it on each read: 1609.344 meters gives Miles 1.
    /// </summary>
    public struct Distance
    {
        const double MetersPerMile = 1609.344;
        const double MetersPerKilometer = 1000.0;

        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public double Miles
        {
            get { return Meters / MetersPerMile; }
        }

        public double Kilometers
        {
            get { return Meters / MetersPerKilometer; }
        }

        public static Distance FromMiles(double miles)
        {
            return new Distance(miles * MetersPerMile);
        }

        public static Distance FromMeters(double meters)
        {
            return new Distance(meters);
        }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance(kilometers * MetersPerKilometer);
        }
    }
}
