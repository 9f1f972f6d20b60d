// Stands in for the app's backend web service: the HTTP listener on 127.0.0.1 (POST {BaseUrl}{Operation}).
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace StandInServer;

public sealed class Server : IDisposable
{
    readonly HttpListener _listener = new();
    readonly Operations _operations;

    /// <param name="port">0 picks a free loopback port.</param>
    /// <param name="dataPath">null reads data.json beside this assembly.</param>
    public Server(int port = 0, string dataPath = null)
    {
        dataPath ??= Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location) ?? AppContext.BaseDirectory, "data.json");
        _operations = new Operations(Data.Load(dataPath), () => Clock());
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
    }

    public string BaseUrl { get; }

    /// <summary>"Now" for sessions, benefit periods, messages and appointments; tests may move it.</summary>
    public Func<DateTime> Clock { get; set; } = () => DateTime.Now;

    public void Start()
    {
        _listener.Start();
        _ = Task.Run(Listen);
    }

    public void Dispose()
    {
        if (_listener.IsListening) _listener.Stop();
        _listener.Close();
    }

    async Task Listen()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException) { return; }
            _ = Task.Run(() => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            // The operation is the last segment of the path, so a base URL with a path prefix also works.
            var operation = context.Request.Url!.AbsolutePath.TrimEnd('/').Split('/').Last();
            if (!_operations.Has(operation)) { response.StatusCode = 404; return; }
            if (context.Request.HttpMethod != "POST") { response.StatusCode = 405; return; }

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            Dictionary<string, string> parameters;
            try { parameters = JsonConvert.DeserializeObject<Dictionary<string, string>>(string.IsNullOrWhiteSpace(body) ? "{}" : body) ?? new(); }
            catch (JsonException) { response.StatusCode = 400; return; }

            var reply = _operations.Call(operation, new Dictionary<string, string>(parameters, StringComparer.OrdinalIgnoreCase));
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply, PlainDecimals.Instance));
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes);
        }
        catch (Exception)
        {
            try { response.StatusCode = 500; } catch (InvalidOperationException) { }
        }
        finally
        {
            try { response.Close(); } catch (Exception) { }
        }
    }
}

/// <summary>Writes decimals as plain JSON numbers ("3", "15.5"), so the app shows "3 gal" rather than "3.0 gal".</summary>
sealed class PlainDecimals : JsonConverter<decimal>
{
    public static readonly PlainDecimals Instance = new();
    public override bool CanRead => false;
    public override decimal ReadJson(JsonReader reader, Type type, decimal existing, bool hasExisting, JsonSerializer serializer) =>
        throw new NotSupportedException();
    public override void WriteJson(JsonWriter writer, decimal value, JsonSerializer serializer) =>
        writer.WriteRawValue(value.ToString("0.############################", CultureInfo.InvariantCulture));
}
