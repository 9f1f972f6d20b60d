using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RALRIVEL.Tests
{
    public class BalanceTests : AppTest
    {
        /// <summary>
        /// These dates only hold while the clock set in the constructor stays in January 2027;
        /// moving the clock breaks every check that uses them.
        /// </summary>
        const string CurrentPeriod = "01/01/2027 - 01/31/2027";
        const string FarmersMarketButton = "View Farmers' Market Benefits";
        const string NotLive = "Your food balance is not available right now on the RALRIVEL App. You may still shop with your RALRIVEL Card.";

        /// <summary>
        /// The base constructor has already started the server, but this still takes effect because
        /// Server gives Operations a lambda that reads Clock on every call.
        /// </summary>
        public BalanceTests()
        {
            // The server's benefit months follow its clock: January 2027 is the current month.
            Server.Clock = () => new DateTime(2027, 1, 10, 9, 0, 0);
        }

        /// <summary>A benefit tile as the screen shows it: package size, remaining quantity, then the food's description.</summary>
        static void AssertTile(string screen, string size, string remaining, string food, int times = 1)
        {
            // Regex.Escape is needed because sizes such as "$$$" and foods such as "Milk, 1% or
            // nonfat" hold regex characters; for example size "gal", remaining "3" and food "Milk,
            // 1% or nonfat" match "gal\n3\n" followed by anything on that line up to the food
            // name.
            var tile = Regex.Escape(size + "\n" + remaining + "\n") + "[^\n]*" + Regex.Escape(food);
            // Counting matches rather than testing for one makes a duplicated tile fail as surely
            // as a missing one.
            Assert.True(Regex.Matches(screen, tile).Count == times, $"{food}: {remaining} {size} not shown {times} time(s):\n{screen}");
        }

        void OpenFoodBalance()
        {
            // Waiting for the period's end date as well as the page marker makes sure the benefit
            // list has loaded, not just the page frame.
            Phone.Tap("Food Balance");
            Phone.WaitFor("(RALRIVEL Food Scan)");
            Phone.WaitFor("01/31/2027");
        }

        [Fact]
        public void HomeGreetsTheUserWithTheCardInFoursAndItsTilesOpenWhatTheMenuOpens()
        {
            LogInAsMaria();
            Assert.Contains("MARIA GARCIA 6361 0400 1234 5678", Phone.Screen());
            // After each page the test returns through the menu and waits for the card number, so
            // the next tap lands on the home screen rather than on the page still closing.
            foreach (var (tile, page) in new[]
            {
                ("Appointments", "== Appointments =="), ("Food Balance", "== Benefits =="),
                ("RALRIVEL Food Scan", "Place the red line over the barcode to scan"),
                ("RALRIVEL Locations", "== RALRIVEL Locations =="), ("RALRIVEL Grocers", "== RALRIVEL Grocers =="),
                ("BroadcastMessages", "== Notifications =="),
            })
            {
                Phone.Tap(tile);
                Phone.WaitFor(page);
                Phone.Menu();
                Phone.Tap("Home");
                Phone.WaitFor("6361 0400 1234 5678");
            }
            // Only the confirmation alert is checked; the test never answers it.
            Phone.Tap("Logout");
            Assert.Contains("Would you like to logout?", Phone.Alert);
        }

        [Fact]
        public void FoodBalanceShowsEachBenefitsRemainingQuantityAndPackageSizeForTheMonth()
        {
            LogInAsMaria();
            OpenFoodBalance();
            var screen = Phone.Screen();
            Assert.Contains(CurrentPeriod, screen);
            // The server writes decimals without trailing zeros, so the cash tile reads "15.5"
            // while the details page shows "$15.50".
            AssertTile(screen, "gal", "3", "Milk, 1% or nonfat");
            AssertTile(screen, "dozen", "2", "Eggs");
            AssertTile(screen, "oz", "12", "Breakfast cereal");
            AssertTile(screen, "oz", "0", "100% juice");
            AssertTile(screen, "$$$", "15.5", "Fruits and vegetables");
            // The farmers' market benefit is not a tile on the main list; it is reached only
            // through FarmersMarketButton.
            Assert.DoesNotContain("Farmers' market fruits", screen);
            Assert.DoesNotContain(NotLive, screen);
        }

        [Fact]
        public void FutureListsTheLaterMonthsAndShowsTheChosenMonthsBenefits()
        {
            LogInAsMaria();
            OpenFoodBalance();
            Phone.Tap("Future");
            // With the clock at January 10, only months starting after January 31 are listed, so
            // February opens by default and March appears only as a choice.
            Phone.WaitFor("(03/01/27 - 03/31/27)");
            Phone.WaitFor("02/01/2027 - 02/28/2027");
            var screen = Phone.Screen();
            Assert.Contains("(02/01/27 - 02/28/27)", screen);
            AssertTile(screen, "gal", "4", "Milk, 1% or nonfat");
            AssertTile(screen, "lb", "1", "Cheese");
            AssertTile(screen, "$$$", "24", "Fruits and vegetables");

            Phone.Tap("03/01/27 - 03/31/27");
            Phone.WaitFor("03/01/2027 - 03/31/2027");
            screen = Phone.Screen();
            AssertTile(screen, "lb", "1", "Dry beans");
            AssertTile(screen, "oz", "64", "100% juice");
            AssertTile(screen, "$$$", "26", "Fruits and vegetables");
            // Cheese exists only in February, so its absence shows that the March list replaced
            // the February one rather than being added to it.
            Assert.DoesNotContain("Cheese", screen);
        }

        [Fact]
        public void FarmersMarketBenefitsShowTheSumOfTheFarmersMarketItems()
        {
            LogInAsMaria();
            OpenFoodBalance();
            Phone.Tap(FarmersMarketButton);
            Phone.WaitFor("== Farmers' market fruits and vegetables ==");
            var screen = Phone.Screen();
            // These are dollar totals over the farmers' market items, shown with two decimals even
            // when the amounts are whole.
            Assert.Contains("Issued Quantity is $30.00", screen);
            Assert.Contains("Remaining Quantity is $26.50", screen);
            Assert.Contains("WEB https://wicmobile.example/benefitcontent/Content/en/content_97.html?benenddate=January 31, 2027", screen);
        }

        [Fact]
        public void ABenefitsDetailShowsIssuedAndRemainingAndItsContentAndBackReturnsToTheBalanceOnce()
        {
            LogInAsMaria();
            OpenFoodBalance();
            // The eggs tile is tapped by its size text, so this only works while no other current
            // tile has the size "dozen".
            Phone.Tap("dozen");
            Phone.WaitFor("== Eggs ==");
            var screen = Phone.Screen();
            Assert.Contains("Large white eggs, one dozen cartons", screen);
            Assert.Contains("Issued Quantity is 2 dozen\nRemaining Quantity is 2 dozen", screen);
            Assert.Contains("WEB https://wicmobile.example/benefitcontent/Content/en/content_03.html", screen);

            // Leaving a details page twice and then counting the tiles once each checks that Back
            // neither skips the balance nor reloads it with duplicated tiles.
            Phone.Back();
            Phone.WaitFor("== Benefits ==");
            Phone.WaitFor(CurrentPeriod);
            Phone.Tap("gal");
            Phone.WaitFor("== Milk, 1% or nonfat ==");
            Phone.Back();
            Phone.WaitFor(CurrentPeriod);
            screen = Phone.Screen();
            AssertTile(screen, "dozen", "2", "Eggs");
            AssertTile(screen, "gal", "3", "Milk, 1% or nonfat");
        }

        [Fact]
        public void ACashValueBenefitShowsDollarsAndCents()
        {
            LogInAsMaria();
            OpenFoodBalance();
            Phone.Tap("$$$");
            Phone.WaitFor("== Fruits and vegetables ==");
            Assert.Contains("Issued Quantity is $24.00\nRemaining Quantity is $15.50", Phone.Screen());
        }

        [Fact]
        public void ABalanceThatIsNotLiveIsMarkedAndFormulaShowsTheDistributionCenterText()
        {
            // Tuan's household has a balance that is not live: each tile has a "*" line above its
            // quantity, and the notice is split by a newline on the list but by a space on the
            // details page.
            StartAtLogin();
            LogIn("tuan.nguyen@example.com", "Benefit2B");
            Phone.WaitFor("TUAN NGUYEN");
            OpenFoodBalance();
            var screen = Phone.Screen();
            Assert.Contains(NotLive + "\nPlease call 800-555-0100 to get your food balance.", screen);
            AssertTile(screen, "can(s)", "*\n6", "Infant formula, powder");
            AssertTile(screen, "oz", "*\n96", "Infant fruits and vegetables");

            Phone.Tap("can(s)");
            Phone.WaitFor("== Infant formula, powder ==");
            screen = Phone.Screen();
            // The formula details page shows only the issued quantity, followed by the
            // distribution center text, with no remaining line.
            Assert.Contains("Issued Quantity is 9 can(s)\nThis formula is being sent from the formula distribution center. "
                + "Please contact your clinic with questions.", screen);
            Assert.Contains(NotLive + " Please call 800-555-0100 to get your food balance.", screen);
        }

        [Fact]
        public void AHouseholdWithNothingIssuedSeesNoBenefitsNotThePreviousUsersBalance()
        {
            // Maria's balance is loaded first so that any data kept from the previous session
            // would show up in Sam's screens.
            LogInAsMaria();
            OpenFoodBalance();
            Phone.Menu();
            Phone.Tap("Logout");
            Phone.Answer("Yes");
            Phone.WaitFor("(Forgot Password)");
            LogIn("sam.lee@example.com", "NoBenefit3");
            Phone.WaitFor("SAM LEE");
            Phone.Tap("Food Balance");
            Phone.WaitFor("No benefits are available");
            var screen = Phone.Screen();
            Assert.DoesNotContain("gal", screen);
            Assert.DoesNotContain(FarmersMarketButton, screen);

            Phone.Tap("Future");
            Phone.WaitFor("== Future Benefits ==");
            Phone.WaitFor("No benefits are available");
            // Any "/27" would mean that month dates were listed for a household with nothing
            // issued.
            Assert.DoesNotContain("/27", Phone.Screen());
        }

        [Fact]
        public void WithoutTheServiceFoodBalanceAsksForAnInternetConnection()
        {
            LogInAsMaria();
            // The server is stopped after login, so the next request made for the balance fails to
            // connect.
            Server.Dispose();
            Phone.Tap("Food Balance");
            Phone.WaitFor("Please ensure your device is connected to the internet");
            Assert.DoesNotContain("gal", Phone.Screen());
        }

        public class WithMarkupInADescription : AppTest
        {
            /// <summary>
            /// The changed data file is written once for this class; its description mixes a real
            /// tag with a "&lt;" that does not open one.
            /// </summary>
            static readonly string Data = DataWith(d => d["Foods"]["eggs"]["Description"]["en"] = "<span>Eggs, <18 per carton");

            public WithMarkupInADescription() : base(Data)
            {
            }

            [Fact]
            public void ADetailsTitleDropsTheTagsAndKeepsALessThanSignThatOpensNoTag()
            {
                LogInAsMaria();
                Phone.Tap("Food Balance");
                // Waiting for "dozen" replaces OpenFoodBalance, whose end-date wait is not needed
                // here.
                Phone.WaitFor("dozen");
                Phone.Tap("dozen");
                Phone.WaitFor("== Eggs, <18 per carton ==");
            }
        }
    }
}
