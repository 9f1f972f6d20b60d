/*
 * Drives the app through what happens before sign-in: the first-start release notes and permission
 * cards, registration, the forgot-password reset, the language picker and the minimum-version
 * gate. Each test starts the app through the AppTest harness, acts by Phone taps and typing, and
 * checks the rendered screen text, alert text and page title. Server answers the app's requests
 * and can have its clock moved. The private helpers fill a form but leave the submit or the
 * outcome check to the test, so a test can change one field first. The nested classes start the
 * app against data changed in one place.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace RALRIVEL.Tests
{
    /// <summary>What a user does before logging in: the first start, register, forgot password, language, the version gate.</summary>
    public class BeforeLoginTests : AppTest
    {
        /// <summary>
        /// The screen text shows buttons in parentheses, so this label marks the login page; tests
        /// wait for it after any flow that should end there.
        /// </summary>
        const string LoginPage = "(Forgot Password)";

        /// <summary>
        /// Opens the Register form from the login page and fills every field without submitting, so
        /// a caller can overwrite a field, as the ZIP refusal test does, before tapping Register
        /// itself.
        /// </summary>
        void FillRegister(string email, string password, string confirm)
        {
            Phone.Tap("Register");
            Phone.Type("Email", email);
            Phone.Type("Password", password);
            Phone.Type("ConfirmPassword", confirm);
            Phone.Type("EBTCardNo", "6361040045678901");
            Phone.Type("DateOfBirth", "07/04/1992");
            Phone.Type("ZipCode", "95811");
        }

        /// <summary>
        /// Submits the forgot-password validation for the seeded account with every detail fixed
        /// except the birth date; a date one day off is how the mismatch test gets its refusal.
        /// </summary>
        void ValidateMaria(string birthDate)
        {
            Phone.Tap("Forgot Password");
            Phone.Type("entryEmail", "maria.garcia@example.com");
            Phone.Type("entryEBTCardNo", "6361040012345678");
            Phone.Type("DateOfBirth", birthDate);
            Phone.Type("entryZipCode", "95814");
            Phone.Tap("btnForgotPassword");
        }

        /// <summary>
        /// Fills and submits the new-password page, which appears only after a successful
        /// validation, so this must follow ValidateMaria.
        /// </summary>
        void SetNewPassword(string password, string confirm)
        {
            Phone.Type("entryNewPassword", password);
            Phone.Type("entryConfirmPassword", confirm);
            Phone.Tap("btnChangePassword");
        }

        // ---- the first start ----

        [Fact]
        public void FirstStartShowsTheReleaseNotesThenThePermissionCardsThenLoginAndALaterStartGoesStraightToLogin()
        {
            StartApp();
            var notes = Phone.Screen();
            Assert.Contains("What's New", notes);
            Assert.Contains("New features", notes);
            Assert.Contains("Find farmers markets near you on the map.", notes);
            Phone.Tap("Continue");
            Assert.Contains("Improvements", Phone.Screen());
            Phone.Tap("Continue");
            Assert.Contains("Fixed the camera on some Android phones.", Phone.Screen());
            Phone.Tap("Continue");
            Assert.Equal("Permission", Phone.Title);
            Phone.Tap("Continue");
            Assert.Contains("Location", Phone.Screen());
            // Five Skip taps carry the flow past the remaining permission cards; the WaitFor that
            // follows fails if a card is still showing.
            for (int i = 0; i < 5; i++)
            {
                Phone.Tap("Skip");
            }
            Phone.WaitFor(LoginPage);

            // A second start in the same test shows the first-start answers were kept: no notes or
            // cards, the login page at once.
            StartApp();
            Assert.Contains(LoginPage, Phone.Screen());
        }

        [Fact]
        public void AfterAnUpdateOnlyTheNewerNotesShowAndSkipGoesStraightToLoginOncePermissionsWereAnswered()
        {
            StartAtLogin();
            // The app is closed before the stored previous version is changed, so the next start
            // treats it as the version it was updated from.
            Phone.Dispose();
            DependencyService.Get<Interfaces.IConfiguration>().PreviousAppVersion = "2.0";
            StartApp();
            var notes = Phone.Screen();
            Assert.Contains("Clearer balance messages after a scan.", notes);
            // Only notes newer than the stored version show, so this note from the first-start
            // list must be absent.
            Assert.DoesNotContain("Find farmers markets", notes);
            Phone.Tap("Skip");
            Phone.WaitFor(LoginPage);
        }

        public class WithoutReleaseNotes : AppTest
        {
            /// <summary>
            /// Built once for the class: the data with an empty release list, handed to the base
            /// constructor so every test here starts against it.
            /// </summary>
            static readonly string Data = DataWith(d => d["Releases"] = new JArray());

            public WithoutReleaseNotes() : base(Data)
            {
            }

            [Fact]
            public void WithNoNotesForThisVersionTheFirstStartGoesOnToThePermissionCards()
            {
                StartApp();
                Phone.WaitFor("(Continue)");
                Assert.Equal("Permission", Phone.Title);
            }
        }

        // ---- register ----

        [Fact]
        public void RegisterWithTheHouseholdsCardBirthDateAndZipLogsTheNewUserIn()
        {
            StartAtLogin();
            FillRegister("priya.patel@example.com", "Priya2024x", "Priya2024x");
            Phone.Tap("Register");
            Assert.Equal("Success: Registration Successful [OK]", Phone.Alert);
            Phone.Answer("OK");
            Phone.WaitFor("PRIYA PATEL 6361 0400 4567 8901");
            // The password must not appear in plain form in the app's properties file.
            Assert.DoesNotContain("Priya2024x", File.ReadAllText(Path.Combine(PhoneDir, "properties.json")));
        }

        [Fact]
        public void RegisterWithDetailsNoHouseholdHasShowsTheServersRefusal()
        {
            StartAtLogin();
            FillRegister("priya.patel@example.com", "Priya2024x", "Priya2024x");
            // Only the ZIP code is changed after filling, so the refusal comes from the household
            // match and not from the rest of the form.
            Phone.Type("ZipCode", "95814");
            Phone.Tap("Register");
            Assert.Contains("No household matches that card number, birth date and ZIP code", Phone.Alert);
            Phone.Answer("Cancel");
            Assert.Equal("Register", Phone.Title);
        }

        [Fact]
        public void RegisterRefusesAWeakOrUnconfirmedPasswordBeforeAnyRequest()
        {
            StartAtLogin();
            // This differs from the accepted password only by its missing capital letter, so the
            // rule check refuses it.
            FillRegister("priya.patel@example.com", "priya2024x", "priya2024x");
            Phone.Tap("Register");
            Assert.Contains("Your password must:", Phone.Alert);
            Phone.Answer("OK");
            // Only the password is corrected; the confirmation still holds the lowercase text, so
            // the mismatch check fires next.
            Phone.Type("Password", "Priya2024x");
            Phone.Tap("Register");
            Assert.Contains("New password and confirm password didn't match", Phone.Alert);
            Phone.Answer("OK");
            // Had either try reached the server, the account would exist by now.
            Phone.Type("ConfirmPassword", "Priya2024x");
            Phone.Tap("Register");
            Assert.Contains("Registration Successful", Phone.Alert);
        }

        // ---- forgot password ----

        [Fact]
        public void ForgotPasswordSetsANewPasswordThatLogsInWhileTheOldOneNoLongerDoes()
        {
            StartAtLogin();
            ValidateMaria("04/12/1988");
            SetNewPassword("Changed9x", "Changed9x");
            Assert.Equal("Success: Password has been changed successfully [OK]", Phone.Alert);
            Phone.Answer("OK");
            Phone.WaitFor(LoginPage);
            // The old password must now be refused; Cancel clears the alert before the next try.
            LogIn("maria.garcia@example.com", "Passw0rd1");
            Assert.Contains("Invalid e-mail or password", Phone.Alert);
            Phone.Answer("Cancel");
            LogIn("maria.garcia@example.com", "Changed9x");
            Phone.WaitFor("MARIA GARCIA");
        }

        [Fact]
        public void ForgotPasswordWithDetailsThatDoNotMatchAsksForValidDetails()
        {
            StartAtLogin();
            ValidateMaria("04/13/1988");
            Assert.Equal("Failure: Please enter Valid User Details [OK]", Phone.Alert);
            Phone.Answer("OK");
            var screen = Phone.Screen();
            // The refusal keeps the validation form with the email filled in, and the new-password
            // field never appears.
            Assert.Contains("[entryEmail: maria.garcia@example.com]", screen);
            Assert.DoesNotContain("entryNewPassword", screen);
        }

        [Fact]
        public void ForgotPasswordChecksTheNewPasswordBeforeSendingIt()
        {
            StartAtLogin();
            ValidateMaria("04/12/1988");
            SetNewPassword("changed9x", "changed9x");
            Assert.Contains("Your password must:", Phone.Alert);
            Phone.Answer("OK");
            SetNewPassword("Changed9x", "Changed9y");
            Assert.Contains("New password and confirm password didn't match", Phone.Alert);
            Phone.Answer("OK");
            // The reset token is good for one change: had either try been sent, this one would fail.
            SetNewPassword("Changed9x", "Changed9x");
            Assert.Contains("Password has been changed successfully", Phone.Alert);
        }

        [Fact]
        public void AResetLeftLongerThanAnHourFailsAndTheOldPasswordStays()
        {
            StartAtLogin();
            ValidateMaria("04/12/1988");
            // The server clock moves 61 minutes ahead, one past the hour a reset may stay open, so
            // the change is refused.
            Server.Clock = () => DateTime.Now.AddMinutes(61);
            SetNewPassword("Changed9x", "Changed9x");
            Assert.Equal("Failure: Your changed password has failed. Please try again [OK]", Phone.Alert);
            Phone.Answer("OK");
            // Back leaves the reset page for login, where the unchanged old password still signs
            // in.
            Phone.Back();
            LogIn("maria.garcia@example.com", "Passw0rd1");
            Phone.WaitFor("MARIA GARCIA");
        }

        // ---- language ----

        [Fact]
        public void TheLanguageChoiceSwitchesTheLoginTextsAndIsKeptForTheNextStart()
        {
            // The try/finally keeps the static language field from leaking into other tests even
            // when an assertion fails.
            try
            {
                StartAtLogin();
                Phone.Tap("English");
                Phone.Tap("Español");
                var spanish = Phone.Screen();
                Assert.Contains("(Iniciar sesión)", spanish);
                Assert.Contains("(Olvidó contraseña)", spanish);
                Assert.DoesNotContain("(Login)", spanish);

                global::Config.BaseConfiguration._langNum = -1;   // a new start knows only what the phone kept
                StartApp();
                Phone.WaitFor("(Iniciar sesión)");
                // After the restart the picker button carries the Spanish label, and the picker's
                // own heading is in Spanish too.
                Phone.Tap("Español");
                Assert.Contains("Seleccionar el idioma", Phone.Screen());
                Phone.Tap("English");
                Assert.Contains("(Login)", Phone.Screen());
            }
            finally
            {
                // The field is static and shared by every test in the process, so it is reset here
                // whatever happened above.
                global::Config.BaseConfiguration._langNum = -1;
            }
        }

        // ---- the minimum-version gate ----

        public class UnsupportedVersion : AppTest
        {
            /// <summary>
            /// Raises the minimum supported version in the data to 9.0, which the tests expect the
            /// running app to fall below.
            /// </summary>
            static readonly string Data = DataWith(d => d["SParams"]["GetAppVersion"]["MobileAppMinimumSupportedVersion"] = "9.0");

            public UnsupportedVersion() : base(Data)
            {
            }

            [Fact]
            public void EveryLoginPageActionShowsTheNotSupportedAlertAndDoesNothingElse()
            {
                // The title is kept so each pass of the loop can check the alert left the user on
                // the same page.
                StartAtLogin();
                string title = Phone.Title;
                // Credentials are typed first so that Login, too, is tried with real input and
                // still only shows the alert.
                Phone.Type("Email", "maria.garcia@example.com");
                Phone.Type("Password", "Passw0rd1");
                foreach (var action in new[] { "Login", "Register", "Forgot Password", "RALRIVEL Locations", "RALRIVEL Grocers", "Resource Links" })
                {
                    Phone.Tap(action);
                    Assert.Contains("Version Not Supported: The current version of this app is not supported.", Phone.Alert);
                    // Update is answered each time; the store page it opens lands in Phone.Opened,
                    // checked once after the loop.
                    Phone.Answer("Update");
                    Assert.Equal(title, Phone.Title);
                }
                Assert.Contains("(Forgot Password)", Phone.Screen());
                Assert.Contains("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", Phone.Opened);
            }
        }
    }
}
