using Interfaces;

namespace Core
{
    /// <summary>A WIC clinic, shown as a pin on the clinics map.</summary>
    public class MobileClinic : IMapModel
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>Miles from the searched position.</summary>
        public double Distance { get; set; }
    }

    /// <summary>An authorised store or farmers market, shown as a pin on the stores map.</summary>
    public class MobileStore : IMapModel
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
        public string StoreType { get; set; }
        public bool IsFarmersMarket { get; set; }
    }

    /// <summary>Where a searched address or ZIP code is.</summary>
    public class MobileGeoAddress
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
