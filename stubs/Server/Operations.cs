// Stands in for the app's backend web service: the operations, computed from data.json.
using System.Globalization;
using System.Security.Cryptography;

namespace StandInServer;

/// <summary>The body of every answer: ErrorCode 0 ok, 1 no data, 2 login refused,
/// 3 session expired, 4 request refused, 5 server error.</summary>
public sealed class Reply
{
    public int ErrorCode;
    public string ErrorMessage = "";
    public object[] Result = Array.Empty<object>();
}

/// <summary>One benefit item as the app reads it.</summary>
public sealed class MobileBenefit
{
    public string IssueYear, IssueMonth, CategoryCode, SubCategoryCode, FoodPackageSize, FoodDescription,
        FoodShoppingListDescription, BenefitStartDate = "", BenefitEndDate = "";
    public decimal IssuedQuantity, RemainingQuantity, ExchangeSize;
    public string IconImage, ContentFile, CapCheckFlag = "N", Source = "", FoodBalanceMsg = "", OnAPL = "Y";
}

public sealed class Operations
{
    const int SessionMinutes = 60;
    const string Expired = "Your session has expired. Please login again";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    sealed class Refusal(int code, string message) : Exception(message) { public int Code { get; } = code; }
    sealed class Session { public User User; public DateTime LastUse; }
    sealed record Span(Period Period, DateTime Start, DateTime End);

    readonly Data _data;
    readonly Func<DateTime> _clock;
    readonly object _gate = new();
    readonly Dictionary<string, Session> _sessions = new();
    readonly Dictionary<string, (User User, DateTime Issued)> _resets = new();
    readonly Dictionary<string, Func<Dictionary<string, string>, IEnumerable<object>>> _ops;

    public Operations(Data data, Func<DateTime> clock)
    {
        _data = data;
        _clock = clock;
        _ops = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Login"] = Login, ["Signup"] = Signup, ["ValidateUser"] = ValidateUser, ["ChangePassword"] = ChangePassword,
            ["GetCurrentBenefits"] = GetCurrentBenefits, ["GetFutureBenefits"] = GetFutureBenefits,
            ["GetBenefitMonths"] = GetBenefitMonths, ["UPCScan"] = UPCScan, ["UPCStatus"] = UPCStatus,
            ["SubmitUPC"] = SwitchedOff, ["UploadDocument"] = SwitchedOff,
            ["GetBroadcastMessages"] = GetBroadcastMessages, ["GetVersionTitlesIcons"] = GetVersionTitlesIcons,
            ["GetVersionInformation"] = GetVersionInformation, ["GetResourceLinks"] = GetResourceLinks,
            ["GetAppVersion"] = p => SParams("GetAppVersion"), ["GetAnalyticsStatuses"] = p => SParams("GetAnalyticsStatuses"),
            ["GetBenefitURL"] = p => SParams("GetBenefitURL"), ["GetAppointments"] = GetAppointments,
            ["GetClinics"] = GetClinics, ["GetStores"] = GetStores, ["GeoAddress"] = GeoAddress,
        };
    }

    public bool Has(string operation) => _ops.ContainsKey(operation);

    /// <summary>Runs one operation; p holds the request parameters (missing or null read as "").</summary>
    public Reply Call(string operation, Dictionary<string, string> p)
    {
        lock (_gate)
        {
            try { return new Reply { Result = _ops[operation](p).ToArray() }; }
            catch (Refusal r) { return new Reply { ErrorCode = r.Code, ErrorMessage = r.Message }; }
            catch (Exception e) { return new Reply { ErrorCode = 5, ErrorMessage = "The service could not answer: " + e.Message }; }
        }
    }

    // ---- helpers ----
    DateTime Now => _clock();
    static string Get(Dictionary<string, string> p, string key) => p.TryGetValue(key, out var v) && v != null ? v : "";
    static string Digits(string s) => new(s.Where(char.IsDigit).ToArray());
    static string Date(DateTime d) => d.ToString("MM/dd/yyyy", Inv);
    static string Qty(decimal q) => q.ToString("0.##", Inv);
    static object[] NonEmpty(IEnumerable<object> items, string none) =>
        items.ToArray() is { Length: > 0 } a ? a : throw new Refusal(1, none);

    static bool SameDate(string a, string b) =>
        DateTime.TryParse(a?.Trim(), CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out var x)
        && DateTime.TryParse(b?.Trim(), CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out var y) && x.Date == y.Date;

    static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

    User FindUser(string email) =>
        _data.Users.FirstOrDefault(u => string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

    Household HouseholdOf(User u) => _data.Households.First(h => h.FamilyID == u.FamilyID);

    Household MatchHousehold(Dictionary<string, string> p) => _data.Households.FirstOrDefault(h =>
        h.CardNumber == Digits(Get(p, "EBTCard")) && h.ZipCode == Get(p, "ZipCode").Trim()
        && SameDate(h.CardholderBirthDate, Get(p, "BirthDate")));

    /// <summary>The user of the request's Token; refreshes the session, or refuses with code 3.</summary>
    User SessionUser(Dictionary<string, string> p)
    {
        var token = Get(p, "Token");
        if (_sessions.TryGetValue(token, out var s))
        {
            if (Now - s.LastUse <= TimeSpan.FromMinutes(SessionMinutes)) { s.LastUse = Now; return s.User; }
            _sessions.Remove(token);
        }
        throw new Refusal(3, Expired);
    }

    object[] StartSession(User u)
    {
        foreach (var old in _sessions.Where(kv => Now - kv.Value.LastUse > TimeSpan.FromMinutes(SessionMinutes)).Select(kv => kv.Key).ToList())
            _sessions.Remove(old);
        var token = NewToken();
        _sessions[token] = new Session { User = u, LastUse = Now };
        var h = HouseholdOf(u);
        return new object[] { new {
            UserToken = token, u.FirstName, u.LastName, u.Email, u.UserID,
            EBTCardNumber = h.CardNumber, RALRIVELFamilyID = h.FamilyID, availablelogintype = 1 } };
    }

    IEnumerable<Span> Periods(Household h)
    {
        var month = new DateTime(Now.Year, Now.Month, 1);
        return h.Periods.Select(p => new Span(p, month.AddMonths(p.MonthOffset), month.AddMonths(p.MonthOffset + 1).AddDays(-1)))
                        .OrderBy(s => s.Start);
    }

    Span Current(Household h) => Periods(h).FirstOrDefault(s => s.Start <= Now.Date && Now.Date <= s.End);

    MobileBenefit Benefit(Span s, Item i, string lang)
    {
        var f = _data.Foods[i.Food];
        return new()
        {
            IssueYear = s.Start.Year.ToString(Inv), IssueMonth = s.Start.Month.ToString(Inv),
            CategoryCode = f.CategoryCode, SubCategoryCode = f.SubCategoryCode, FoodPackageSize = f.PackageSize.In(lang),
            FoodDescription = f.Description.In(lang), FoodShoppingListDescription = f.ShoppingListDescription.In(lang),
            BenefitStartDate = Date(s.Start), BenefitEndDate = Date(s.End),
            IssuedQuantity = i.Issued, RemainingQuantity = i.Issued - i.Redeemed, ExchangeSize = 0,
            IconImage = f.IconImage, ContentFile = f.ContentFile, CapCheckFlag = f.CapCheckFlag, Source = s.Period.Source ?? "",
        };
    }

    object[] Items(Span s, string lang) =>
        NonEmpty(s?.Period.Items.Select(i => Benefit(s, i, lang)) ?? Enumerable.Empty<object>(), "No benefits are available");

    // ---- account ----
    IEnumerable<object> Login(Dictionary<string, string> p)
    {
        if (Get(p, "LoginType") != "1") throw new Refusal(2, "This sign-in method is not available. Please login with your e-mail");
        var email = Get(p, "LoginEmail") is { Length: > 0 } e ? e : Get(p, "LoginID");
        var u = FindUser(email);
        if (u == null || u.PasswordHash != Get(p, "LoginPassword")) throw new Refusal(2, "Invalid e-mail or password");
        return StartSession(u);
    }

    IEnumerable<object> Signup(Dictionary<string, string> p)
    {
        if (Get(p, "LoginType") != "1") throw new Refusal(4, "This sign-up method is not available. Please register with your e-mail");
        var email = (Get(p, "LoginEmail") is { Length: > 0 } e ? e : Get(p, "LoginID")).Trim().ToLowerInvariant();
        if (email.Length == 0 || Get(p, "LoginPassword").Length == 0) throw new Refusal(4, "Please enter an e-mail and a password");
        if (FindUser(email) != null) throw new Refusal(4, "An account with this e-mail already exists");
        var h = MatchHousehold(p) ?? throw new Refusal(4, "No household matches that card number, birth date and ZIP code");
        var id = _data.Users.Select(x => int.TryParse(x.UserID, out var n) ? n : 0).DefaultIfEmpty(1000).Max() + 1;
        var names = h.Name.Split(' ', 2);
        var u = new User { UserID = id.ToString(Inv), Email = email, PasswordHash = Get(p, "LoginPassword"),
                           FirstName = names[0], LastName = names.Length > 1 ? names[1] : "", FamilyID = h.FamilyID };
        _data.Users.Add(u);
        return StartSession(u);
    }

    IEnumerable<object> ValidateUser(Dictionary<string, string> p)
    {
        var u = FindUser(Get(p, "LoginEmail") is { Length: > 0 } e ? e : Get(p, "LoginID"));
        var h = MatchHousehold(p);
        if (u == null || h == null || u.FamilyID != h.FamilyID) return new[] { "" };
        var token = NewToken();
        _resets[token] = (u, Now);
        return new[] { token };
    }

    IEnumerable<object> ChangePassword(Dictionary<string, string> p)
    {
        var newHash = Get(p, "NewPassword");
        if (newHash.Length == 0) throw new Refusal(4, "Please enter a new password");
        if (Get(p, "OldPassword").Length == 0 && _resets.Remove(Get(p, "Token"), out var reset)
            && Now - reset.Issued <= TimeSpan.FromMinutes(SessionMinutes))
        {
            reset.User.PasswordHash = newHash;
            return new[] { "OK" };
        }
        var u = SessionUser(p);
        var current = Get(p, "CurrentPassword") is { Length: > 0 } c ? c : Get(p, "OldPassword");
        if (current != u.PasswordHash) throw new Refusal(4, "Current password is incorrect");
        u.PasswordHash = newHash;
        return new[] { "OK" };
    }

    IEnumerable<object> SwitchedOff(Dictionary<string, string> p)
    {
        SessionUser(p);
        throw new Refusal(4, "Not available");
    }

    // ---- benefits ----
    IEnumerable<object> GetCurrentBenefits(Dictionary<string, string> p) =>
        Items(Current(HouseholdOf(SessionUser(p))), Get(p, "Language"));

    IEnumerable<object> GetFutureBenefits(Dictionary<string, string> p)
    {
        var h = HouseholdOf(SessionUser(p));
        int.TryParse(Get(p, "IssueMonth"), NumberStyles.Integer, Inv, out var month);
        int.TryParse(Get(p, "IssueYear"), NumberStyles.Integer, Inv, out var year);
        return Items(Periods(h).FirstOrDefault(s => s.Start.Month == month && s.Start.Year == year), Get(p, "Language"));
    }

    IEnumerable<object> GetBenefitMonths(Dictionary<string, string> p)
    {
        var h = HouseholdOf(SessionUser(p));
        var after = Current(h)?.End ?? Now.Date;
        return NonEmpty(Periods(h).Where(s => s.Start > after).Select(s => new {
            IssueYear = s.Start.Year.ToString(Inv), IssueMonth = s.Start.Month.ToString(Inv),
            BenefitStartDate = Date(s.Start), BenefitEndDate = Date(s.End) }), "No future benefits are available");
    }

    IEnumerable<object> UPCScan(Dictionary<string, string> p)
    {
        var h = HouseholdOf(SessionUser(p));
        var lang = Get(p, "Language");
        var upc = Get(p, "UPC").Trim().TrimStart('0');
        var product = _data.Products.FirstOrDefault(x => x.UPC.TrimStart('0') == upc && upc.Length > 0)
                      ?? throw new Refusal(1, "This product is not approved");
        var span = Current(h);
        var item = span?.Period.Items.Select(i => (i, f: _data.Foods[i.Food]))
            .Where(x => x.f.CategoryCode == product.CategoryCode && (x.f.SubCategoryCode == product.SubCategoryCode || x.f.SubCategoryCode == "000"))
            .OrderBy(x => x.f.SubCategoryCode == "000").Select(x => x.i).FirstOrDefault();
        var b = item != null ? Benefit(span, item, lang) : new MobileBenefit
        {
            IssueYear = Now.Year.ToString(Inv), IssueMonth = Now.Month.ToString(Inv),
            FoodPackageSize = "", FoodShoppingListDescription = "", Source = span?.Period.Source ?? "",
        };
        b.CategoryCode = product.CategoryCode;
        b.SubCategoryCode = product.SubCategoryCode;
        b.FoodDescription = product.Description.In(lang);
        b.ExchangeSize = product.ExchangeSize;
        b.IconImage = product.IconImage;
        b.ContentFile = product.ContentFile;
        if (item != null)
        {
            var cash = b.FoodPackageSize == "$$$";
            b.FoodBalanceMsg = string.Format(Inv, _data.BalanceMessages[cash ? "Cash" : "Quantity"].In(lang),
                cash ? b.RemainingQuantity.ToString("0.00", Inv) : Qty(b.RemainingQuantity), b.FoodPackageSize);
        }
        return new object[] { b };
    }

    IEnumerable<object> UPCStatus(Dictionary<string, string> p)
    {
        SessionUser(p);
        return new object[] { new { UPCStatus = 0 } };
    }

    // ---- messages, appointments ----
    IEnumerable<object> GetBroadcastMessages(Dictionary<string, string> p)
    {
        const int pageSize = 20;
        var h = HouseholdOf(SessionUser(p));
        var page = int.TryParse(Get(p, "Page"), out var n) && n > 1 ? n : 1;
        return NonEmpty(h.Messages.Concat(_data.GlobalMessages).OrderBy(m => m.DaysAgo)
            .Skip((page - 1) * pageSize).Take(pageSize)
            .Select(m => new { m.MessageID, Message = m.Text.In(Get(p, "Language")), m.Tag,
                               MessageDate = Date(Now.Date.AddDays(-m.DaysAgo)) }), "No notifications are available");
    }

    IEnumerable<object> GetAppointments(Dictionary<string, string> p)
    {
        var h = HouseholdOf(SessionUser(p));
        var lang = Get(p, "Language");
        return NonEmpty(h.Appointments
            .Select(a => (a, at: Now.Date.AddDays(a.DaysFromNow).AddHours(a.Hour).AddMinutes(a.Minute)))
            .Where(x => x.at > Now).OrderBy(x => x.at)
            .Select(x => new { x.a.ClientName, AppointmentTime = x.at.ToString("MM/dd/yyyy hh:mm tt", Inv),
                               AppointmentModeDescription = x.a.Mode.In(lang), DocsToBring = x.a.DocsToBring.In(lang) }),
            "No appointments are scheduled");
    }

    // ---- release notes ----
    static double[] VersionParts(string v) =>
        v.Trim().Split('.').Select(s => double.TryParse(s, NumberStyles.Float, Inv, out var d) ? d : 0).ToArray();

    static int CompareVersions(string a, string b)
    {
        double[] x = VersionParts(a), y = VersionParts(b);
        for (var i = 0; i < Math.Max(x.Length, y.Length); i++)
        {
            var c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
            if (c != 0) return c;
        }
        return 0;
    }

    static object ReleaseNote(IEnumerable<(int Group, string Line)> lines) => new
    {
        GroupList = lines.GroupBy(l => l.Group).OrderBy(g => g.Key).Select(g => new {
            DetailGroup = g.Key, GroupDetails = g.Select(l => new { DetailsDescription = l.Line }).ToArray() }).ToArray()
    };

    IEnumerable<object> GetVersionTitlesIcons(Dictionary<string, string> p) =>
        new[] { ReleaseNote(_data.ReleaseTitles.SelectMany(t =>
            new[] { (t.DetailGroup, t.Title.In(Get(p, "Language"))), (t.DetailGroup, t.Image) })) };

    IEnumerable<object> GetVersionInformation(Dictionary<string, string> p)
    {
        string min = Get(p, "MinVersionNumber"), max = Get(p, "MaxVersionNumber"), device = Get(p, "DeviceType").Trim();
        var releases = _data.Releases
            .Where(r => r.DeviceTypes.Contains(device) && CompareVersions(r.Version, min) > 0 && CompareVersions(r.Version, max) <= 0)
            .OrderBy(r => r.Version, Comparer<string>.Create(CompareVersions))
            .ToList();
        if (releases.Count == 0) throw new Refusal(1, "No release notes for these versions");
        return new[] { ReleaseNote(releases.SelectMany(r => r.Groups)
            .SelectMany(g => g.Lines.Select(l => (g.DetailGroup, l.In(Get(p, "Language")))))) };
    }

    // ---- links and settings ----
    IEnumerable<object> GetResourceLinks(Dictionary<string, string> p)
    {
        var lang = Get(p, "Language");
        return NonEmpty(_data.ResourceGroups.Select(g => new {
            g.SortOrder, Description = g.Description.In(lang),
            ResourceLinks = g.Links.Select(l => new { Description = l.Description.In(lang), l.Link, l.SortOrder }).ToArray() }),
            "No resources are available");
    }

    IEnumerable<object> SParams(string operation) =>
        NonEmpty(_data.SParams.TryGetValue(operation, out var d)
            ? d.Select(kv => new { SParamName = kv.Key, SParamValue = kv.Value ?? "" })
            : Enumerable.Empty<object>(), "No settings");

    // ---- map ----
    static double Miles(double lat1, double lon1, double lat2, double lon2)
    {
        static double Rad(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2)
              + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 3958.8 * 2 * Math.Asin(Math.Sqrt(a));
    }

    static double Number(Dictionary<string, string> p, string key, double fallback) =>
        Get(p, key).Trim() is { Length: > 0 } s
            ? double.TryParse(s, NumberStyles.Float, Inv, out var d) ? d : throw new Refusal(4, $"Invalid {key}: {s}")
            : fallback;

    /// <summary>Places within Radius of (Latitude, Longitude), nearest first, at most Count.</summary>
    IEnumerable<(T Place, double Miles)> Near<T>(Dictionary<string, string> p, IEnumerable<T> all, Func<T, double> lat, Func<T, double> lon)
    {
        var t = Get(p, "Token");   // these pages open before login: a token is optional, a valid one is refreshed
        if (_sessions.TryGetValue(t, out var s) && Now - s.LastUse <= TimeSpan.FromMinutes(SessionMinutes)) s.LastUse = Now;
        double la = Number(p, "Latitude", 38.5816), lo = Number(p, "Longitude", -121.4944), radius = Number(p, "Radius", 5);
        var count = (int)Number(p, "Count", 50);
        return all.Select(x => (x, Miles(la, lo, lat(x), lon(x)))).Where(x => x.Item2 <= radius)
                  .OrderBy(x => x.Item2).Take(count > 0 ? count : 50).ToList();
    }

    IEnumerable<object> GetClinics(Dictionary<string, string> p) =>
        NonEmpty(Near(p, _data.Clinics, c => c.Latitude, c => c.Longitude).Select(x => new {
            x.Place.Name, x.Place.Address, x.Place.City, x.Place.State, x.Place.ZipCode, x.Place.Phone, x.Place.Email,
            x.Place.Latitude, x.Place.Longitude, Distance = Math.Round(x.Miles, 2) }), "No clinics found in this area");

    IEnumerable<object> GetStores(Dictionary<string, string> p)
    {
        var markets = Get(p, "FarmersMarketsOnly").Trim() == "1";
        return NonEmpty(Near(p, _data.Stores.Where(s => s.IsFarmersMarket == markets), s => s.Latitude, s => s.Longitude)
            .Select(x => new {
                x.Place.Name, x.Place.Address, x.Place.City, x.Place.State, x.Place.ZipCode, x.Place.Phone,
                x.Place.Latitude, x.Place.Longitude, Distance = Math.Round(x.Miles, 2), x.Place.StoreType, x.Place.IsFarmersMarket }),
            markets ? "No farmers markets found in this area" : "No stores found in this area");
    }

    IEnumerable<object> GeoAddress(Dictionary<string, string> p)
    {
        var address = Get(p, "Address").Trim();
        var place = _data.Places.FirstOrDefault(x => string.Equals(x.Name, address, StringComparison.OrdinalIgnoreCase))
            ?? throw new Refusal(1, "Address not found");
        return new object[] { new { place.Latitude, place.Longitude } };
    }
}
