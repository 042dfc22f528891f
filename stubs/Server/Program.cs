// Stand-in for the TaltaLor.mobile server that the app calls (Helpers/Web.cs in the app). It
// answers the five calls from data.json: company lookup, Basic authentication of
// "company.user:password", the version, the stores of the user's company for a business date
// (at most maxStores of them; a POST refreshes only the stores it lists) and a store's charts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using TaltaLor.Dto.Models.Mobile;

var data = JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var app = WebApplication.Create(args);
const string Api = "/TaltaLor.mobile/api/";

app.MapGet(Api + "clients/{company}/context", (string company) =>
{
    var found = data.Companies.FirstOrDefault(c => string.Equals(c.Context.Name, company, StringComparison.OrdinalIgnoreCase));
    return found == null
        ? Results.Text("Not configured|The company " + company + " is not set up for mobile access.", statusCode: 501)
        : Json(found.Context);
});

app.MapGet(Api + "users/current", (HttpRequest request) =>
{
    var user = data.Authenticate(request);
    return user == null
        ? Results.StatusCode(401)
        : Json(new Dictionary<string, string> { ["company"] = user.Value.Company.Context.Name, ["userName"] = user.Value.Name });
});

var v1 = app.MapGroup(Api + "v1").AddEndpointFilter(async (context, next) =>
    data.Authenticate(context.HttpContext.Request) == null ? Results.StatusCode(401) : await next(context));

v1.MapGet("version", (HttpRequest request) =>
{
    var company = data.Authenticate(request).Value.Company;
    return Json(new Dictionary<string, string>
    {
        ["version"] = data.Version,
        ["storeCount"] = company.Stores.Count.ToString(CultureInfo.InvariantCulture),
        ["maxStores"] = company.MaxStores.ToString(CultureInfo.InvariantCulture)
    });
});

v1.MapGet("stores", (HttpRequest request, string busDate) => Stores(request, busDate, null));

v1.MapPost("stores", async (HttpRequest request, string busDate) =>
{
    using var reader = new StreamReader(request.Body);
    var shown = JsonConvert.DeserializeObject<List<StoreData>>(await reader.ReadToEndAsync());
    return Stores(request, busDate, shown.Select(s => s.Id).ToList());
});

v1.MapGet("stores/{number}/charts/{chart}", (HttpRequest request, string number, string chart, string busDate) =>
{
    if (!TryParseDate(busDate, out var date))
    {
        return BadDate(busDate);
    }
    var store = data.Authenticate(request).Value.Company.Stores.FirstOrDefault(s => s.Store.Number == number);
    if (store?.Day(date) == null || !Enum.TryParse<ChartType>(chart, out var type) || !store.Charts.TryGetValue(type, out var series))
    {
        return Results.NotFound();
    }
    var answer = new ChartData();
    Array.Copy(series.Actual, answer.Actual, Math.Min(series.Actual.Length, answer.Actual.Length));
    Array.Copy(series.Projected, answer.Projected, Math.Min(series.Projected.Length, answer.Projected.Length));
    return Json(answer);
});

app.Run();

IResult Stores(HttpRequest request, string busDate, List<int> ids)
{
    if (!TryParseDate(busDate, out var date))
    {
        return BadDate(busDate);
    }
    var company = data.Authenticate(request).Value.Company;
    var stores = new List<StoreBinding>();
    foreach (var store in company.Stores.Take(company.MaxStores).Where(s => ids == null || ids.Contains(s.Store.Id)))
    {
        var day = store.Day(date);
        if (day == null)
        {
            continue;
        }
        stores.Add(new StoreBinding
        {
            StoreInfo = new StoreData { Id = store.Store.Id, Number = store.Store.Number, Name = store.Store.Name, BusinessDate = date, LastUpdated = date + day.LastUpdated },
            Detail = day.Detail,
            Notifications = day.Notifications
        });
    }
    return Json(stores);
}

static bool TryParseDate(string busDate, out DateTime date)
    => DateTime.TryParseExact(busDate, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

static IResult BadDate(string busDate) => Results.Text("Bad request|The business date " + busDate + " is not a date.", statusCode: 400);

static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

class ServerData
{
    public string Version { get; set; }
    public List<Company> Companies { get; set; }

    /// <summary>
    /// Checks the Basic credentials "company.user:password"; gives the company and the user, or
    /// null.
    /// </summary>
    public (Company Company, string Name)? Authenticate(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        string credentials;
        try
        {
            credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
        }
        catch (FormatException)
        {
            return null;
        }
        var colon = credentials.IndexOf(':');
        if (colon < 0)
        {
            return null;
        }
        var login = credentials.Substring(0, colon);
        var password = credentials.Substring(colon + 1);
        foreach (var company in Companies)
        {
            var prefix = company.Context.Name + ".";
            if (login.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                && company.Users.TryGetValue(login.Substring(prefix.Length), out var expected) && expected == password)
            {
                return (company, login.Substring(prefix.Length));
            }
        }
        return null;
    }
}

class Company
{
    public ClientContextModel Context { get; set; }
    public int MaxStores { get; set; }
    public Dictionary<string, string> Users { get; set; }
    public List<StoreEntry> Stores { get; set; }
}

class StoreEntry
{
    public StoreData Store { get; set; }
    public List<Day> Days { get; set; }
    public Dictionary<ChartType, ChartData> Charts { get; set; } = new Dictionary<ChartType, ChartData>();

    /// <summary>
    /// The data of a business date; days in the data file are offsets back from today.
    /// </summary>
    public Day Day(DateTime date) => Days.FirstOrDefault(d => DateTime.Today.AddDays(-d.Offset) == date.Date);
}

class Day
{
    public int Offset { get; set; }
    public TimeSpan LastUpdated { get; set; }
    public Dictionary<string, List<OperationalValueData>> Detail { get; set; }
    public List<NotificationData> Notifications { get; set; }
}
