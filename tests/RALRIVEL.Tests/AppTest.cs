using System;
using System.IO;
using Host;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALRIVEL.Tests
{
    /// <summary>
    /// Each test: the backend stand-in on a free loopback port with a fresh copy of its data, a new phone
    /// (empty storage), and the app started on it as the program starts it.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly StandInServer.Server Server;
        protected readonly string PhoneDir = Path.Combine(Path.GetTempPath(), "ralrivel-test-" + Guid.NewGuid().ToString("N"));
        protected Phone Phone;

        protected AppTest(string dataPath = null)
        {
            Server = new StandInServer.Server(0, dataPath);
            Server.Start();
            Environment.SetEnvironmentVariable("RALRIVEL_SERVICE_URL", Server.BaseUrl);
            Environment.SetEnvironmentVariable("RALRIVEL_PHONE_DIR", PhoneDir);
        }

        /// <summary>A copy of the server's data.json with one change.</summary>
        protected static string DataWith(Action<JObject> change)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            change(data);
            string path = Path.Combine(Path.GetTempPath(), "ralrivel-data-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, data.ToString());
            return path;
        }

        /// <summary>Starts the app; a first start shows the release notes.</summary>
        protected void StartApp()
        {
            Phone?.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Phone = Phone.Start(() => new App());
        }

        /// <summary>Starts the app on a phone that has been through the first start, so it opens at the login page.</summary>
        protected void StartAtLogin()
        {
            StartApp();
            if (Phone.Screen().Contains("What's New"))
            {
                Phone.Tap("Skip");
                Phone.Tap("Continue");
                for (int i = 0; i < 5; i++)
                {
                    Phone.Tap("Skip");
                }
            }
            Phone.WaitFor("(Forgot Password)");
        }

        protected void LogIn(string email, string password)
        {
            Phone.Type("Email", email);
            Phone.Type("Password", password);
            Phone.Tap("Login");
        }

        protected void LogInAsMaria()
        {
            StartAtLogin();
            LogIn("maria.garcia@example.com", "Passw0rd1");
            Phone.WaitFor("MARIA GARCIA");
        }

        public void Dispose()
        {
            Phone?.Dispose();
            Server.Dispose();
            try
            {
                Directory.Delete(PhoneDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
