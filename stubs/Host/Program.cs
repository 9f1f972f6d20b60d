// Stands in for the phone's user: starts the app on the stand-in phone, prints the screen, and
// reads one command a line from standard input (`dotnet run --project stubs/Host`).
using System;
using System.Globalization;

namespace Host
{
    public static class Program
    {
        const string Help = "commands: show | type <name> <text…> | enter <name> | tap <name or text…> | row <n> | menu | back | answer <button…> | scan <digits> | wait <seconds> | sleep | resume | quit";

        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            if (Environment.GetEnvironmentVariable("RALRIVEL_HOST_LOG") == "1")
            {
                // Xamarin.Forms' own warnings (binding paths not found and the like), to standard error.
                Xamarin.Forms.Internals.Log.Listeners.Add(new Xamarin.Forms.Internals.DelegateLogListener(
                    (category, message) => Console.Error.WriteLine("[" + category + "] " + message)));
            }
            Phone phone;
            try
            {
                // A URI the app asks to open is only printed as an OPEN line, and no browser or
                // other app is started, where a phone would hand it to one.
                phone = Phone.Start(() => new RALRIVEL.App(), uri => Console.WriteLine("OPEN " + uri));
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR " + OneLine(e.Message));
                Console.Error.WriteLine(e);
                return 1;
            }
            using (phone)
            {
                Print(phone);
                string line;
                // Commands come one per line from standard input, not from touches, and the whole
                // screen is printed again after each command unless the app has closed.
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    if (line == "quit" || line == "exit")
                    {
                        break;
                    }
                    try
                    {
                        Run(phone, line);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("ERROR " + FirstLine(e.Message));
                        if (e is AppException)
                        {
                            Console.Error.WriteLine(e);
                        }
                    }
                    if (phone.Closed)
                    {
                        Console.WriteLine("----- closed -----");
                        Console.WriteLine("APP CLOSED");
                        break;
                    }
                    Print(phone);
                }
            }
            return 0;
        }

        static void Run(Phone phone, string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command.ToLowerInvariant())
            {
                case "show":
                    break;
                case "type":
                    {
                        int split = rest.IndexOf(' ');
                        if (rest.Length == 0)
                        {
                            throw new HostException("usage: type <name> <text…>");
                        }
                        phone.Type(split < 0 ? rest : rest.Substring(0, split), split < 0 ? "" : rest.Substring(split + 1));
                        break;
                    }
                case "enter":
                    Need(rest, "enter <name>");
                    phone.Enter(rest);
                    break;
                case "tap":
                    Need(rest, "tap <name or text…>");
                    phone.Tap(rest);
                    break;
                case "row":
                    if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n))
                    {
                        throw new HostException("usage: row <n>");
                    }
                    phone.Row(n);
                    break;
                case "menu":
                    phone.Menu();
                    break;
                case "back":
                    phone.Back();
                    break;
                case "answer":
                    Need(rest, "answer <button text…>");
                    phone.Answer(rest);
                    break;
                case "scan":
                    Need(rest, "scan <digits>");
                    if (!phone.Scan(rest))
                    {
                        throw new HostException("No scanning camera on screen took the barcode.");
                    }
                    break;
                case "sleep":
                    phone.Sleep();
                    break;
                case "resume":
                    phone.Resume();
                    break;
                case "wait":
                    if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                    {
                        throw new HostException("usage: wait <seconds>");
                    }
                    phone.Wait(seconds);
                    break;
                default:
                    throw new HostException("unknown command \"" + command + "\"; " + Help);
            }
        }

        static void Need(string rest, string usage)
        {
            if (rest.Length == 0)
            {
                throw new HostException("usage: " + usage);
            }
        }

        static void Print(Phone phone)
        {
            if (phone.Closed)
            {
                return;
            }
            string screen = phone.Screen();
            string first = screen.Split('\n')[0];
            string title = first.Length >= 6 && first.StartsWith("== ", StringComparison.Ordinal) && first.EndsWith(" ==", StringComparison.Ordinal)
                ? first.Substring(3, first.Length - 6)
                : first;
            Console.WriteLine("----- " + title + " -----");
            Console.WriteLine(screen);
        }

        static string FirstLine(string text)
        {
            text = (text ?? "").Replace("\r\n", "\n").TrimEnd(':', ' ');
            int end = text.IndexOf('\n');
            return (end < 0 ? text : text.Substring(0, end)).TrimEnd(':', ' ');
        }

        static string OneLine(string text)
        {
            return (text ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }
    }
}
