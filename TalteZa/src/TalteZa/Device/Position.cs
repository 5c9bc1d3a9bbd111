/*
 * AddressData holds address parts and formats them as one comma-separated line; LocationModel
 * holds a geographic fix with optional speed, altitude, heading and accuracy.
 */
using System;
using System.Linq;

namespace TalteZa.Device
{
    public class AddressData
    {
        public string Street { get; set; }
        public string BuildingNumber { get; set; }
        public string ApartmentNumber { get; set; }
        public string FeatureName { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Subregion { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }
        
        public override string ToString()
        {
            var buildingApartmentNumber = DataHelper.JoinWithoutNullOrEmpty("/", BuildingNumber, ApartmentNumber);
            var zipCodeAndCity = DataHelper.JoinWithoutNullOrEmpty(" ", ZipCode, City);

            // Each part is trimmed and whitespace-only parts are dropped. With no street and no
            // building part, the first entry is a single space and disappears; with no street, it
            // is trimmed to the building part alone.
            return string.Join(", ", new[]
            {
                $"{Street} {buildingApartmentNumber}", FeatureName, zipCodeAndCity, Subregion, Region, Country
            }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
        }
    }
    
    public class LocationModel
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float? Speed { get; set; }
        public int? Altitude { get; set; }
        public float? Heading { get; set; }
        public float? Accuracy { get; set; }
        public float? AltitudeAccuracy { get; set; }
    }
}
