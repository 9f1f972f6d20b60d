/*
 * Tests the food barcode scan flow end to end against a fixture household: each test logs in,
 * opens the camera page, presses to start scanning, feeds a code through Phone.Scan and checks the
 * result page text. The helpers must run in order because the camera reads a code only after the
 * press image is tapped, and Phone.Scan reports whether the camera took the code. Expected amounts
 * and dates come from the fixture data and the current month.
 */
using System;
using System.Globalization;
using Xunit;

namespace RALRIVEL.Tests
{
    /// <summary>
    /// Scan a food's barcode (the camera page) and read whether it is approved and what is left (the result page).
    /// Maria's household (data.json): milk 3 of 4 gal left, cereal 12 oz left (a box is 18 oz), juice used up,
    /// fruits and vegetables $15.50 of $24 left, no infant formula.
    /// </summary>
    public class ScanTests : AppTest
    {
        /// <summary>
        /// Each code is tied to a fixture food, except Unknown, which matches no approved food.
        /// </summary>
        const string Milk = "070000000010", Cereal = "070000000034", Juice = "070000000041",
            Formula = "070000000058", Carrots = "070000000065", Unknown = "012345678905";

        /// <summary>
        /// Waiting for "CAMERA off" confirms the camera page is open but not yet reading.
        /// </summary>
        void OpenScannerFromHome()
        {
            LogInAsMaria();
            Phone.Tap("RALRIVEL Food Scan");
            Phone.WaitFor("CAMERA off");
        }

        /// <summary>
        /// Phone.Scan returns false when the camera is not reading, so the assert fails if pressing
        /// did not start scanning.
        /// </summary>
        void PressAndScan(string code)
        {
            Phone.Tap("presstoscan.png");
            Phone.WaitFor("CAMERA scanning");
            Assert.True(Phone.Scan(code));
        }

        /// <summary>
        /// The result page must go back to the idle camera before a new press, so this waits for
        /// "CAMERA off" first.
        /// </summary>
        void ScanANewItem(string code)
        {
            Phone.Tap("Scan a New Item");
            Phone.WaitFor("CAMERA off");
            PressAndScan(code);
        }

        [Fact]
        public void FoodScanFromHomeShowsAnApprovedFoodWithItsDatesAndWhatIsLeft()
        {
            OpenScannerFromHome();
            PressAndScan(Milk);
            Phone.WaitFor("You have 3 gal left for this food");
            var screen = Phone.Screen();
            // The benefit period is the current calendar month: the start is its first day, and
            // the end is one day before the next month's first, so a 30-day month ends on the
            // 30th.
            var month = DateTime.Now;
            var start = new DateTime(month.Year, month.Month, 1);
            Assert.Contains("== RALRIVEL Food Scan ==\nRALRIVEL Approved", screen);
            Assert.Contains("Valley Farms nonfat milk, 1 gallon", screen);
            // InvariantCulture keeps the MM/dd/yyyy text the same whatever the test machine's
            // culture is.
            Assert.Contains("Benefit Start\n" + start.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), screen);
            Assert.Contains("Benefit End\n" + start.AddMonths(1).AddDays(-1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), screen);
            // Issued 4 gal with 3 left matches the fixture, so the balance is below the issue.
            Assert.Contains("Issued Quantity\n4 gal\nFood Balance\n3 gal", screen);
            Assert.Contains("(Scan a New Item)", screen);
        }

        [Fact]
        public void AFoodWithLessLeftThanItsPackageOrNothingLeftIsApprovedButNotEnough()
        {
            OpenScannerFromHome();
            PressAndScan(Cereal);
            Phone.WaitFor("you do not have enough benefits left to buy it");
            // Cereal is approved, but 12 oz left is less than the 18 oz box, so the not-enough
            // text appears even though some balance remains.
            Assert.Contains("Food Balance\n12 oz", Phone.Screen());

            ScanANewItem(Juice);
            Phone.WaitFor("Orchard 100% apple juice");
            var screen = Phone.Screen();
            // A zero balance gives the same not-enough text, and no "You have" line is shown.
            Assert.Contains("Food Balance\n0 oz\nThis item is RALRIVEL approved, but you do not have enough benefits left to buy it", screen);
            Assert.DoesNotContain("You have", screen);
        }

        [Fact]
        public void AFoodNotIssuedToTheFamilyIsApprovedWithoutQuantities()
        {
            OpenScannerFromHome();
            PressAndScan(Formula);
            Phone.WaitFor("Your family was not issued benefits for this product");
            var screen = Phone.Screen();
            Assert.Contains("RALRIVEL Approved\nYour family was not issued benefits for this product", screen);
            Assert.Contains("Little One infant formula powder", screen);
            // Dashes stand in for the dates when the family has no issue for this food.
            Assert.Contains("Benefit Start\n-\nBenefit End\n-", screen);
            Assert.DoesNotContain("Issued Quantity", screen);
            Assert.DoesNotContain("Food Balance", screen);
        }

        [Fact]
        public void AnUnapprovedCodeShowsTheDisclaimerTheCodeAndTheMailTextAndNoSubmit()
        {
            OpenScannerFromHome();
            PressAndScan(Unknown);
            Phone.WaitFor("Not RALRIVEL Approved");
            var screen = Phone.Screen();
            Assert.Contains("There is no need to scan bar codes for pre-packaged fresh fruits and vegetables.", screen);
            Assert.Contains("UPC Code\n" + Unknown, screen);
            Assert.Contains("you can take a picture of the food item label (back and front) and send it to", screen);
            Assert.DoesNotContain("Submit", screen);
            Assert.DoesNotContain("Food Balance", screen);

            Phone.Tap("ralrivel@stateagency.example");
            // Tapping the address is checked by the mailto link recorded in Phone.Opened.
            Assert.Contains("mailto:ralrivel@stateagency.example", Phone.Opened);
        }

        [Fact]
        public void ACashValueFoodShowsItsAmountsInDollars()
        {
            OpenScannerFromHome();
            PressAndScan(Carrots);
            Phone.WaitFor("You have $15.50 left");
            // Cash-value foods show both amounts as dollars with two decimals instead of units.
            Assert.Contains("Issued Quantity\n$24.00\nFood Balance\n$15.50", Phone.Screen());
        }

        [Fact]
        public void FormulaSentFromTheDistributionCenterSaysSoInsteadOfWhatIsLeft()
        {
            // A second fixture account is used because its formula issue comes from the
            // distribution center.
            StartAtLogin();
            LogIn("tuan.nguyen@example.com", "Benefit2B");
            Phone.WaitFor("TUAN NGUYEN");
            Phone.Tap("RALRIVEL Food Scan");
            Phone.WaitFor("CAMERA off");
            PressAndScan(Formula);
            Phone.WaitFor("formula distribution center");
            Assert.Contains("Issued Quantity\n9 can(s)\nFood Balance\nThis formula is being sent from the formula distribution center", Phone.Screen());
        }

        [Fact]
        public void TheCameraReadsOnlyAfterPressToScanAndRefusesACodeThatIsNotAUpc()
        {
            OpenScannerFromHome();
            // Before the press the camera is off, so the scan is refused.
            Assert.False(Phone.Scan(Milk));

            PressAndScan("ABC-123");
            // A code that is not a UPC raises an alert instead of a result page.
            Assert.Contains("This is not a valid UPC barcode. Please try again.", Phone.Alert);
            Phone.Answer("Cancel");
            // Cancel leaves the camera off, so a later scan is still refused.
            Assert.False(Phone.Scan(Milk));

            PressAndScan("12AB");
            // Try Again restarts scanning, so the next valid code is read.
            Phone.Answer("Try Again");
            Phone.WaitFor("CAMERA scanning");
            Assert.True(Phone.Scan(Milk));
            Phone.WaitFor("You have 3 gal left for this food");
        }

        [Fact]
        public void TheBackArrowReturnsToThePageTheCameraWasOpenedFrom()
        {
            LogInAsMaria();
            Phone.Tap("Food Balance");
            // "(Future)" marks the Food Balance page, so the back arrow must return there and not
            // to Home.
            Phone.WaitFor("(Future)");
            Phone.Tap("RALRIVEL Food Scan");
            Phone.WaitFor("CAMERA off");
            Phone.Tap("LeftArrow_White.png");
            Phone.WaitFor("(Future)");

            Phone.Menu();
            Phone.Tap("Home");
            Phone.WaitFor("MARIA GARCIA 6361");
            Phone.Tap("RALRIVEL Food Scan");
            Phone.WaitFor("CAMERA off");
            Phone.Tap("LeftArrow_White.png");
            Phone.WaitFor("== Home ==");
        }

        [Fact]
        public void WithNoConnectionTheResultSaysSoRatherThanNotApproved()
        {
            OpenScannerFromHome();
            Phone.Tap("presstoscan.png");
            Phone.WaitFor("CAMERA scanning");
            // The server is stopped only after scanning has started, so the lookup itself fails
            // for lack of a connection.
            Server.Dispose();
            Assert.True(Phone.Scan(Milk));
            Phone.WaitFor("Please ensure your device is connected to the internet");
            var screen = Phone.Screen();
            Assert.Contains("There is no need to scan bar codes", screen);
            // With no connection, neither an approval verdict nor the UPC code is shown.
            Assert.DoesNotContain("Approved", screen);
            Assert.DoesNotContain("UPC Code", screen);
            Assert.Contains("(Scan a New Item)", screen);
        }
    }
}
