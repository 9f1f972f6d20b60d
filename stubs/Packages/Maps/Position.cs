// Stand-in for the Xamarin.Forms.Maps package: a point on the earth, in degrees.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A point in degrees: latitude is clamped, longitude outside -180..180 wraps around, so 190
    /// becomes -170; equality compares both exactly.
    /// </summary>
    public struct Position
    {
        /// <summary>Latitude is held within -90..90, longitude is wrapped into -180..180.</summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude < -90 ? -90 : latitude > 90 ? 90 : latitude;
            if (longitude < -180 || longitude > 180)
            {
                longitude = ((longitude + 180) % 360 + 360) % 360 - 180;
            }
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj)
        {
            return obj is Position other && this == other;
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
        }

        public static bool operator ==(Position left, Position right)
        {
            return left.Latitude == right.Latitude && left.Longitude == right.Longitude;
        }

        public static bool operator !=(Position left, Position right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#####}, {1:0.#####}", Latitude, Longitude);
        }
    }
}
