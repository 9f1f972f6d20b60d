// Stands in for the app's backend web service: the shape of data.json (its stored records).
using Newtonsoft.Json;

namespace StandInServer;

/// <summary>A text in each language the app shows ("en", "es").</summary>
public sealed class Text : Dictionary<string, string>
{
    public string In(string lang) =>
        TryGetValue(string.IsNullOrEmpty(lang) ? "en" : lang, out var s) || TryGetValue("en", out s) ? s ?? "" : "";
}

public sealed class Data
{
    /// <summary>Benefit foods by key, referred to by the households' items.</summary>
    public Dictionary<string, Food> Foods = new();
    /// <summary>UPCScan balance texts: "Quantity" ({0} = quantity, {1} = unit) and "Cash" ({0} = dollars).</summary>
    public Dictionary<string, Text> BalanceMessages = new();
    public List<Household> Households = new();
    public List<User> Users = new();
    public List<Product> Products = new();
    public List<Message> GlobalMessages = new();
    public List<Clinic> Clinics = new();
    public List<Store> Stores = new();
    public List<Place> Places = new();
    public List<ReleaseTitle> ReleaseTitles = new();
    public List<Release> Releases = new();
    public List<ResourceGroup> ResourceGroups = new();
    /// <summary>Operation name → (parameter name → value), for GetAppVersion, GetAnalyticsStatuses, GetBenefitURL.</summary>
    public Dictionary<string, Dictionary<string, string>> SParams = new();

    public static Data Load(string path) =>
        JsonConvert.DeserializeObject<Data>(File.ReadAllText(path))
        ?? throw new InvalidDataException("Empty data file: " + path);
}

public sealed class Household
{
    public string FamilyID, Name, CardNumber, CardholderBirthDate, ZipCode;
    public List<Period> Periods = new();
    public List<Message> Messages = new();
    public List<Appointment> Appointments = new();
}

/// <summary>A benefit month: MonthOffset 0 is the current month, 1 the next, and so on.</summary>
public sealed class Period
{
    public int MonthOffset;
    public string Source;   // "E" or "F" = live balance; anything else = not live
    public List<Item> Items = new();
}

/// <summary>An issued benefit: a key into Data.Foods and the quantities in that food's units.</summary>
public sealed class Item
{
    public string Food;
    public decimal Issued, Redeemed;
}

/// <summary>A benefit food; SubCategoryCode "000" covers the whole category, PackageSize "$$$" is a cash value.</summary>
public sealed class Food
{
    public string CategoryCode, SubCategoryCode, IconImage, ContentFile, CapCheckFlag = "N";
    public Text PackageSize, Description, ShoppingListDescription;
}

public sealed class User
{
    public string UserID, Email, PasswordHash, FirstName, LastName, FamilyID;
}

/// <summary>An approved product (APL entry); ExchangeSize is in the benefit's units.</summary>
public sealed class Product
{
    public string UPC, CategoryCode, SubCategoryCode, IconImage, ContentFile;
    public Text Description;
    public decimal ExchangeSize;
}

public sealed class Message
{
    public string MessageID, Tag;
    public int DaysAgo;
    public Text Text;
}

public sealed class Appointment
{
    public string ClientName;
    public int DaysFromNow, Hour, Minute;
    public Text Mode, DocsToBring;
}

public sealed class Clinic
{
    public string Name, Address, City, State, ZipCode, Phone, Email;
    public double Latitude, Longitude;
}

public sealed class Store
{
    public string Name, Address, City, State, ZipCode, Phone, StoreType;
    public double Latitude, Longitude;
    public bool IsFarmersMarket => StoreType == "Farmers Market";
}

/// <summary>A ZIP code or city name with its position, for GeoAddress.</summary>
public sealed class Place
{
    public string Name;
    public double Latitude, Longitude;
}

public sealed class ReleaseTitle
{
    public int DetailGroup;
    public Text Title;
    public string Image;
}

public sealed class Release
{
    public string Version;
    public List<string> DeviceTypes = new();   // "1" iOS, "2" Android
    public List<ReleaseGroup> Groups = new();
}

public sealed class ReleaseGroup
{
    public int DetailGroup;
    public List<Text> Lines = new();
}

public sealed class ResourceGroup
{
    public int SortOrder;
    public Text Description;
    public List<ResourceLink> Links = new();
}

public sealed class ResourceLink
{
    public int SortOrder;
    public Text Description;
    public string Link;
}
