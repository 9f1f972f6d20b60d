/*
 * Covers the signed-in password change and its refusals, the session timeout, and Food Balance
 * with the service stopped.
 */
using System;
using Xunit;

namespace RALRIVEL.Tests
{
    public class PasswordTests : AppTest
    {
        /// <summary>
        /// Change Password is tapped twice: first as the menu item, then as the page's submit
        /// button once the three fields are filled.
        /// </summary>
        void ChangePassword(string current, string next, string confirm)
        {
            Phone.Menu();
            Phone.Tap("Change Password");
            Phone.Type("CurrentPassword", current);
            Phone.Type("NewPassword", next);
            Phone.Type("ConfirmPassword", confirm);
            Phone.Tap("Change Password");
        }

        [Fact]
        public void AChangedPasswordLogsInNextTime()
        {
            LogInAsMaria();
            // Success is confirmed by logging out and back in with the new password.
            ChangePassword("Passw0rd1", "NewPassw0rd", "NewPassw0rd");
            Assert.Contains("Password changed successfully", Phone.Alert);
            Phone.Answer("OK");
            Phone.Menu();
            Phone.Tap("Logout");
            Phone.Answer("Yes");
            LogIn("maria.garcia@example.com", "NewPassw0rd");
            Phone.WaitFor("MARIA GARCIA");
        }

        [Fact]
        public void AWrongCurrentPasswordIsRefused()
        {
            LogInAsMaria();
            ChangePassword("Wrong0ne1", "NewPassw0rd", "NewPassw0rd");
            Assert.Contains("Your changed password has failed", Phone.Alert);
        }

        [Fact]
        public void ANewPasswordAndConfirmThatDifferStopBeforeAnyRequest()
        {
            LogInAsMaria();
            ChangePassword("Passw0rd1", "NewPassw0rd", "OtherPassw0rd");
            Assert.Contains("New password and confirm password didn't match", Phone.Alert);
        }

        [Fact]
        public void AfterTheTimeoutTheSessionExpiresAndTheLoginPageShows()
        {
            LogInAsMaria();
            // Sets the last navigation one minute past the timeout: with a timeout of T minutes it
            // lies T + 1 minutes ago, so the next navigation finds the session expired.
            global::Config.BaseConfiguration.LastNavDateTime = DateTime.Now.AddMinutes(-global::Config.BaseConfiguration.TimeoutMinutes - 1);
            Phone.Menu();
            Phone.Tap("Food Balance");
            Phone.WaitFor("Your Session is expired");
            Phone.Answer("OK");
            Phone.WaitFor("(Forgot Password)");
        }

        [Fact]
        public void WithoutTheServiceFoodBalanceSaysToConnect()
        {
            LogInAsMaria();
            // The service is stopped after sign-in, so loading the page fails and asks the user to
            // connect.
            Server.Dispose();
            Phone.Menu();
            Phone.Tap("Food Balance");
            Phone.WaitFor("Please ensure your device is connected to the internet");
        }
    }
}
