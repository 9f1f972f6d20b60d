// Stands in for the app's backend web service: console entry, `dotnet run --project stubs/Server [port]`.
namespace StandInServer;

public static class Program
{
    public static int Main(string[] args)
    {
        var port = 5080;
        if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
        {
            Console.Error.WriteLine("Usage: Server [port]   (default 5080)");
            return 2;
        }

        using var server = new Server(port);
        server.Start();
        Console.WriteLine($"Listening on {server.BaseUrl}");

        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        if (!StdinIsNull())
        {
            // Stop when standard input is closed (e.g. the feeding pipe ends). Input lines are ignored.
            new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
        }
        stop.Wait();
        return 0;
    }

    /// <summary>True when standard input is /dev/null (as for a background job), which would read as closed at once.</summary>
    static bool StdinIsNull()
    {
        try { return File.ResolveLinkTarget("/proc/self/fd/0", false)?.FullName == "/dev/null"; }
        catch (Exception) { return false; }
    }
}
