/*
 * Checks the pages reached from the menu and from home after sign-in (resource links, the
 * customer-service panel, the health site, notifications and appointments) and the resource links
 * reached from the login page. Phone.Opened records, in order, each URI the app asked the phone to
 * open, so link taps are checked there rather than on screen. The second seeded account has
 * neither notifications nor appointments and covers the empty messages.
 */
using Xunit;

namespace RALRIVEL.Tests
{
    public class LinksTests : AppTest
    {
        /// <summary>
        /// The contact line as displayed; tapping it dials the all-digit second number, not the one
        /// spelled with letters.
        /// </summary>
        const string Phone800 = "Phone: 1-800-555-FOOD or 1-800-555-0100";

        /// <summary>
        /// Signs in and opens Resource Links from the menu, waiting for the last group heading so
        /// the whole list has loaded.
        /// </summary>
        void OpenResourceLinks()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("Resource Links");
            Phone.WaitFor("# Help for your family");
        }

        [Fact]
        public void ResourceLinksListTheGroupsInOrderOpenOneAtATimeAndOpenALink()
        {
            OpenResourceLinks();
            var screen = Phone.Screen();
            // Group headings render as "# " lines; the screen text is the failure message, so a
            // wrong order shows what was listed.
            Assert.True(screen.IndexOf("# Breastfeeding") < screen.IndexOf("# Nutrition")
                && screen.IndexOf("# Nutrition") < screen.IndexOf("# Help for your family"), screen);
            Phone.Tap("Nutrition");
            Assert.Contains("# Nutrition\n- Healthy recipes\n- Shopping on a budget\n# Help", Phone.Screen());
            // Opening a second group closes the first: the expected text has the Nutrition heading
            // followed straight by the next heading, with no items between.
            Phone.Tap("Breastfeeding");
            screen = Phone.Screen();
            Assert.Contains("# Breastfeeding\n- Breastfeeding support\n- Breastfeeding hotline\n# Nutrition\n# Help", screen);
            Phone.Tap("Breastfeeding support");
            // Assert.Single also fails if the tap opened more than one URI.
            Assert.Equal("http://www.example.org/breastfeeding", Assert.Single(Phone.Opened));
        }

        [Fact]
        public void TheCustomerServicePanelDialsThePhoneAndWritesTheMail()
        {
            OpenResourceLinks();
            Phone.Tap(Phone800);
            Phone.Tap("ralrivel@stateagency.example");
            Assert.Equal(new[] { "tel:18005550100", "mailto:ralrivel@stateagency.example" }, Phone.Opened);
        }

        [Fact]
        public void WicHealthInTheMenuOpensTheSite()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("wichealth.org");
            Assert.Equal("https://wichealth.org", Assert.Single(Phone.Opened));
        }

        [Fact]
        public void NotificationsListTheUsersMessagesNewestFirst()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("Notifications");
            Phone.WaitFor("- Farmers markets");
            Assert.Contains("- Your benefits for next month are ready to view.\n"
                + "- Reminder: you have a WIC appointment soon. Check My Appointments.\n"
                + "- Farmers markets are open Saturdays 8 AM to noon.", Phone.Screen());
            Assert.DoesNotContain("No notifications are available", Phone.Screen());
        }

        [Fact]
        public void AppointmentsListTheHouseholdsComingAppointments()
        {
            LogInAsMaria();
            Phone.Tap("Appointments");
            Phone.WaitFor("- Sofia Garcia");
            var screen = Phone.Screen();
            // Dates are matched only by their shape, so the test is not tied to one day; the
            // times, kinds and notes must match exactly.
            Assert.Matches(@"- Maria Garcia \| \d\d/\d\d/\d{4} 09:30 AM \| In person \| Your WIC card, a photo ID and proof of address\.\n"
                + @"- Sofia Garcia \| \d\d/\d\d/\d{4} 02:00 PM \| Phone \| Sofia's latest weight and height, if you have them\.", screen);
            Assert.DoesNotContain("Appointment info not available", screen);
        }

        [Fact]
        public void AnOpenGroupTappedAgainCloses()
        {
            OpenResourceLinks();
            Phone.Tap("Nutrition");
            // A second tap on the open group closes it again.
            Phone.Tap("Nutrition");
            Assert.DoesNotContain("- Healthy recipes", Phone.Screen());
        }

        [Fact]
        public void ALinkWithASchemeOpensAsItIs()
        {
            OpenResourceLinks();
            Phone.Tap("Help for your family");
            Phone.Tap("Health coverage");
            Phone.Tap("Immunization schedule");
            // Each link keeps its own scheme, http or https, unchanged.
            Assert.Equal(new[] { "http://help.example.org/health-coverage", "https://help.example.org/immunizations" }, Phone.Opened);
        }

        [Fact]
        public void TheLoginPagesResourcesButtonShowsTheLinksBeforeLogin()
        {
            StartAtLogin();
            Phone.Tap("Resource Links");
            Phone.WaitFor("# Help for your family");
            Phone.Tap("Breastfeeding");
            Phone.Tap("Breastfeeding hotline");
            Assert.Equal("https://breastfeeding.example.org/hotline", Assert.Single(Phone.Opened));
            // Back returns to the login page because the links were opened before sign-in.
            Phone.Back();
            Phone.WaitFor("(Forgot Password)");
        }

        [Fact]
        public void HomesBellOpensNotificationsAndAUserWithNoneIsTold()
        {
            StartAtLogin();
            LogIn("sam.lee@example.com", "NoBenefit3");
            Phone.WaitFor("SAM LEE");
            Phone.Tap("BroadcastMessages");
            Phone.WaitFor("No notifications are available");
            Assert.Equal("Notifications", Phone.Title);
        }

        [Fact]
        public void AHouseholdWithNoAppointmentsIsTold()
        {
            StartAtLogin();
            LogIn("sam.lee@example.com", "NoBenefit3");
            Phone.WaitFor("SAM LEE");
            Phone.Menu();
            Phone.Tap("Appointments");
            Phone.WaitFor("Appointment info not available");
            // No "- " item line at all, so not one appointment is listed.
            Assert.DoesNotContain("- ", Phone.Screen());
        }
    }
}
