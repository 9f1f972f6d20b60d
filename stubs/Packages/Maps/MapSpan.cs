// Stand-in for the Xamarin.Forms.Maps package: the region a map shows, a center and how many
// degrees of latitude and longitude it spans.
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        const double EarthRadiusKm = 6371.0;
        const double EarthCircumferenceKm = EarthRadiusKm * 2 * Math.PI;
        // The smallest span a map shows: one meter.
        const double MinimumDegrees = 0.001 / EarthCircumferenceKm * 360;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, MinimumDegrees), 90.0);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, MinimumDegrees), 180.0);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>Half the shorter side of the span.</summary>
        public Distance Radius
        {
            get
            {
                double latitudeKm = LatitudeDegrees / 360 * EarthCircumferenceKm;
                double longitudeKm = LongitudeDegrees / 360 * EarthCircumferenceKm * Math.Cos(ToRadians(Center.Latitude));
                return Distance.FromKilometers(Math.Min(latitudeKm, longitudeKm) / 2);
            }
        }

        /// <summary>
        /// The span reaching radius from center every way: a degree of latitude is the same length
        /// everywhere, a degree of longitude shrinks with the cosine of the latitude.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latitudeDegrees = radius.Kilometers / EarthCircumferenceKm * 360;
            double longitudeDegrees = latitudeDegrees / Math.Cos(ToRadians(center.Latitude));
            return new MapSpan(center, 2 * latitudeDegrees, 2 * longitudeDegrees);
        }

        static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
