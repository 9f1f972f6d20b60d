/*
 * Covers signing in and out with the seeded email account: the home and menu contents, the Change
 * Password entry shown only for an email login, refusals of an empty email or a wrong password,
 * and the remembered login after logout.
 */
using System.IO;
using Xunit;

namespace RALRIVEL.Tests
{
    public class LoginTests : AppTest
    {
        [Fact]
        public void LogInShowsHomeWithTheUsersNameAndCardAndTheMenu()
        {
            LogInAsMaria();
            Assert.Contains("6361 0400 1234 5678", Phone.Screen());
            Phone.Menu();
            var menu = Phone.Screen();
            Assert.Contains("Welcome MARIA GARCIA", menu);
            // The family ID is shown in groups of three digits.
            Assert.Contains("Family ID: 100 200 301", menu);
            Assert.Contains("- Change Password", menu);
        }

        [Fact]
        public void ChangePasswordIsOnlyInTheMenuOfAnEmailLogin()
        {
            LogInAsMaria();
            // Changes the login type of the signed-in user held in the shared singleton; the menu
            // reflects it only once rebuilt, hence the trip to Home before reopening it.
            DraviRia.Extensions.CurrentUserSingleton.Instance.CurrentUser.UserLoginType = Enums.UserLoginType.GOOGLE;
            Phone.Menu();
            Phone.Tap("Home");
            Phone.Menu();
            var menu = Phone.Screen();
            Assert.Contains("- Resource Links", menu);
            Assert.DoesNotContain("- Change Password", menu);
        }

        [Fact]
        public void AnEmptyEmailIsRefusedBeforeAnyRequest()
        {
            StartAtLogin();
            Phone.Tap("Login");
            // The alert is read from the screen text here, where it renders with an ALERT prefix.
            Assert.Contains("ALERT Alert: Please enter Email", Phone.Screen());
        }

        [Fact]
        public void AWrongPasswordShowsTheServersRefusal()
        {
            StartAtLogin();
            LogIn("maria.garcia@example.com", "Wrong0ne1");
            Assert.Contains("Invalid e-mail or password", Phone.Alert);
        }

        [Fact]
        public void LogOutAsksAndReturnsToTheLoginPage()
        {
            LogInAsMaria();
            Phone.Menu();
            Phone.Tap("Logout");
            Assert.Contains("Would you like to logout?", Phone.Alert);
            Phone.Answer("Yes");
            Phone.WaitFor("(Forgot Password)");
            // The remembered password is kept in secure storage, not in the app's plain properties.
            Assert.DoesNotContain("Passw0rd1", File.ReadAllText(Path.Combine(PhoneDir, "properties.json")));
            // Login is tapped with nothing typed: the remembered credentials fill in and sign in
            // again.
            Phone.Tap("Login");
            Phone.WaitFor("MARIA GARCIA");
        }
    }
}
