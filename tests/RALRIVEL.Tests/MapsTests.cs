/*
 * Checks the three map pages (clinics, grocers, farmers markets) opened from the login page or the
 * menu, through the pins, slider figures and alerts in the screen text. A map renders as "MAP n
 * pins" followed by one "PIN name — street" line per place, nearest first. Searches, the
 * current-location button, pin actions and the phone's position change which places fall in range,
 * and stopping Server brings the connection alert.
 */
using Host;
using Xunit;

namespace RALRIVEL.Tests
{
    /// <summary>The clinics, grocers and farmers-markets maps: the places data.json puts within the slider's radius
    /// of the phone's position (38.5816, -121.4944 unless a test moves it) or of a searched ZIP code or city.</summary>
    public class MapsTests : AppTest
    {
        /// <summary>
        /// The three clinics expected around the default position, nearest first; also the state
        /// the current-location button must restore.
        /// </summary>
        const string SacramentoClinics = "MAP 3 pins\nPIN Downtown WIC Clinic — 900 Capitol Mall\nPIN Oak Park WIC Clinic — 3400 Broadway\nPIN South Sacramento WIC Clinic — 7000 Franklin Blvd";

        void OpenClinicsBeforeLogin()
        {
            StartAtLogin();
            Phone.Tap("RALRIVEL Locations");
            Phone.WaitFor("PIN Downtown WIC Clinic");
        }

        /// <summary>
        /// Types into the search field and taps Search; the caller awaits the result, which may be
        /// pins or an alert.
        /// </summary>
        void Search(string place)
        {
            Phone.Type("AddressSearch", place);
            Phone.Tap("Search");
        }

        [Fact]
        public void ClinicsFromTheLoginPageShowTheClinicsWithinTenMilesNearestFirst()
        {
            OpenClinicsBeforeLogin();
            var screen = Phone.Screen();
            Assert.Contains("== RALRIVEL Locations ==", screen);
            Assert.Contains(SacramentoClinics, screen);
            // The slider figures as rendered: 0 and 60 bound it and 10 is the radius in use, the
            // ten miles of the test name.
            Assert.Contains("0\n10\n60", screen);
        }

        [Fact]
        public void GrocersFromTheMenuShowTheStoresThatAreNotFarmersMarkets()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("RALRIVEL Grocers");
            Phone.WaitFor("MAP 4 pins\nPIN Capitol Fresh Market — 1020 J St\nPIN R Street Pharmacy — 1500 R St\nPIN Midtown Grocery — 2600 J St\nPIN Natomas Foods — 4000 Truxel Rd");
        }

        [Fact]
        public void FarmersMarketsFromTheMenuShowOnlyTheMarkets()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("Farmers' Markets");
            Phone.WaitFor("MAP 2 pins\nPIN Central Farmers Market — W Street and 8th Street\nPIN Oak Park Farmers Market — McClatchy Park, 35th St");
            Assert.Contains("== Farmers' Markets ==", Phone.Screen());
        }

        [Fact]
        public void TheSliderSearchesEachNewRadiusAndARadiusWithNoClinicsSaysSo()
        {
            OpenClinicsBeforeLogin();
            // Typing 0.5 moves the middle slider figure from 10 to 15, which takes in a fourth
            // clinic; 0 leaves none and brings the alert.
            Phone.Type("rangeslider", "0.5");
            Phone.WaitFor("MAP 4 pins");
            Assert.Contains("PIN Elk Grove WIC Clinic", Phone.Screen());
            Assert.Contains("0\n15\n60", Phone.Screen());
            Phone.Type("rangeslider", "0");
            Phone.WaitFor("ALERT Info: No clinics available [OK]");
            Assert.Contains("MAP 0 pins", Phone.Screen());
        }

        [Fact]
        public void SearchingOnePlaceThenAnotherShowsTheClinicsNearEachThenCurrentLocationReturns()
        {
            OpenClinicsBeforeLogin();
            Search("95202");
            Phone.WaitFor("MAP 1 pins\nPIN Stockton WIC Clinic");
            Search("Davis");
            // A known place with no clinics empties the map instead of keeping the previous pins.
            Phone.WaitFor("ALERT Info: Clinics are not available in that location [OK]");
            Assert.Contains("MAP 0 pins", Phone.Screen());
            Phone.Answer("OK");
            Phone.Tap("CurrentLocationVoiceoverLocation");
            Phone.WaitFor(SacramentoClinics);
            // The current-location button also clears the search field.
            Assert.Contains("[AddressSearch: ]", Phone.Screen());
        }

        [Fact]
        public void AnEmptySearchAsksForAPlaceAndAnUnknownPlaceHasNoClinics()
        {
            OpenClinicsBeforeLogin();
            Phone.Tap("Search");
            Assert.Equal("Info: Please enter Address/Zip [OK]", Phone.Alert);
            Phone.Answer("OK");
            Search("Atlantis");
            Phone.WaitFor("ALERT Info: Clinics are not available in that location [OK]");
            // An unknown place leaves the earlier pins on the map, unlike a known place with no
            // clinics.
            Assert.Contains(SacramentoClinics, Phone.Screen());
        }

        [Fact]
        public void AClinicsPinOffersDirectionsCallAndEmail()
        {
            OpenClinicsBeforeLogin();
            Phone.Tap("Oak Park WIC Clinic");
            Assert.Equal("Oak Park WIC Clinic 3400 Broadway, Sacramento (916) 555-0102 oakpark.clinic@example.org: [Directions] [Call] [Email] [Cancel]", Phone.Alert);
            Phone.Answer("Email");
            Phone.Tap("Downtown WIC Clinic");
            Phone.Answer("Directions");
            Phone.Tap("South Sacramento WIC Clinic");
            Phone.Answer("Call");
            // Opened keeps the order of the answers: email, directions to the clinic's
            // coordinates, then call.
            Assert.Equal(new[] { "mailto:oakpark.clinic@example.org", "https://maps.google.com/maps?daddr=38.579,-121.499", "tel:9165550103" }, Phone.Opened);
        }

        [Fact]
        public void EachMapPageShowsItsOwnPlacesAfterAnother()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("RALRIVEL Grocers");
            Phone.WaitFor("PIN Natomas Foods");
            Phone.Menu();
            Phone.Tap("Farmers' Markets");
            Phone.WaitFor("MAP 2 pins");
            Phone.Menu();
            Phone.Tap("RALRIVEL Grocers");
            // Returning to grocers shows their four pins again, not the markets left by the page
            // before.
            Phone.WaitFor("MAP 4 pins\nPIN Capitol Fresh Market");
        }

        [Fact]
        public void TheMapsSearchAroundThePhonesPosition()
        {
            // Moves the phone to another position, where one market and no clinic are in range.
            Phone.Location = (38.5449, -121.7405);
            try
            {
                LogInAsMaria();
                Phone.Menu();
                Phone.Tap("Farmers' Markets");
                Phone.WaitFor("MAP 1 pins\nPIN Davis Farmers Market");
                Phone.Menu();
                Phone.Tap("RALRIVEL Locations");
                Phone.WaitFor("ALERT Info: No clinics available [OK]");
            }
            finally
            {
                // Cleared in finally so later tests do not run from the moved position when an
                // assertion fails.
                Phone.Location = null;
            }
        }

        [Fact]
        public void WithoutTheServiceTheMapSaysTheConnectionFailed()
        {
            OpenClinicsBeforeLogin();
            // The service is stopped after the map has loaded, so the next refresh fails with the
            // connection alert.
            Server.Dispose();
            Phone.Tap("CurrentLocationVoiceoverLocation");
            Phone.WaitFor("ALERT Info: Please ensure your device is connected to the internet [OK]");
        }
    }
}
