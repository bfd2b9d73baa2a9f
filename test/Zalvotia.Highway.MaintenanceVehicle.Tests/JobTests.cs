/*
 * Integration tests that host the whole web app in memory and drive it over the api/app routes:
 * team paging and CRUD, vehicles with team names and device lookup, position records and
 * time-window tracks, and notices with per-vehicle read state. xUnit builds a new class instance
 * for each test, so each test gets its own temporary SQLite file and starts with empty tables.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Zalvotia.Highway.MaintenanceVehicle.Tests;

public class JobTests
{
    /// <summary>
    /// A fresh temp file per instance keeps tests from seeing each other's rows.
    /// </summary>
    private readonly HttpClient _client = new WebApplicationFactory<Program>()
        .WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:Default", $"Data Source={Path.GetTempFileName()}")).CreateClient();

    private async Task<JsonNode> SendAsync(string method, string url, object body = null)
    {
        // The path is relative to the client's base address, and a JSON body is attached only when
        // one is given.
        var response = await _client.SendAsync(new(new HttpMethod(method), "api/app/" + url) { Content = body == null ? null : JsonContent.Create(body) });
        var json = await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
        // An action that returns nothing, or returns null, answers with an empty body, which
        // becomes null here; the notice test relies on this.
        return json == "" ? null : JsonNode.Parse(json);
    }

    /// <summary>
    /// List and paged endpoints wrap their rows in an "items" array.
    /// </summary>
    private async Task<JsonArray> ListAsync(string url) => (await SendAsync("GET", url))["items"].AsArray();

    /// <summary>
    /// Creates team "North" with vehicle D1 (no name) and D2 named "Truck", returning the two
    /// vehicle responses in that order.
    /// </summary>
    private async Task<JsonNode[]> CreateVehiclesAsync()
    {
        var team = await SendAsync("POST", "hmv-team", new { Name = "North" });
        return [await SendAsync("POST", "hmv-team-vehicle", new { TeamId = team["id"], DeviceNo = "D1" }), await SendAsync("POST", "hmv-team-vehicle", new { TeamId = team["id"], DeviceNo = "D2", Name = "Truck" })];
    }

    [Fact]
    public async Task Teams()
    {
        foreach (var name in new[] { "B", "A", "C" }) await SendAsync("POST", "hmv-team", new { Name = name });
        // Sorting by name descending gives C, B, A; skipping 1 and taking 1 leaves B, while
        // totalCount still counts all 3 rows.
        var page = await SendAsync("GET", "hmv-team?Sorting=name desc&SkipCount=1&MaxResultCount=1");
        var id = page["items"].AsArray().Single()["id"];
        Assert.Equal("3 B", $"{page["totalCount"]} {page["items"][0]["name"]}");
        await SendAsync("PUT", $"hmv-team/{id}", new { Name = "B2" });
        Assert.Equal("B2", (string)(await SendAsync("GET", $"hmv-team/{id}"))["name"]);
        await SendAsync("DELETE", $"hmv-team/{id}");
        // The default page size of 10 covers both remaining teams.
        Assert.Equal(2, (await ListAsync("hmv-team")).Count);
    }

    [Fact]
    public async Task TeamVehicles()
    {
        await CreateVehiclesAsync();
        Assert.All(await ListAsync("hmv-team-vehicle"), vehicle => Assert.Equal("North", (string)vehicle["teamName"]));
        // The route segment comes from the method name after its Get prefix, turned into kebab
        // case.
        Assert.Equal("Truck", (string)(await SendAsync("GET", "hmv-team-vehicle/by-device-no?deviceNo=D2"))["name"]);
    }

    [Fact]
    public async Task Records()
    {
        var vehicles = await CreateVehiclesAsync();
        foreach (var (deviceNo, longitude) in new[] { ("D1", 1), ("D1", 2), ("D2", 3) }) await SendAsync("POST", "hmv-record", new { DeviceNo = deviceNo, Longitude = longitude });
        // Sorted before comparing, so the order the service returns does not matter.
        Assert.Equal([2, 3], (await ListAsync("hmv-record/current-list")).Select(record => (int)record["longitude"]).Order());
        var now = DateTime.Now;
        async Task<int> CountTrackAsync(int fromHours, int toHours)
            => (await ListAsync($"hmv-record?VehicleId={vehicles[0]["id"]}&StartTime={now.AddHours(fromHours):s}&EndTime={now.AddHours(toHours):s}")).Count;
        // A window from an hour before to an hour after now catches both D1 records just written,
        // while one from three to two hours ago catches none.
        Assert.Equal((2, 0), (await CountTrackAsync(-1, 1), await CountTrackAsync(-3, -2)));
    }

    [Fact]
    public async Task Notices()
    {
        var vehicleIds = (await CreateVehiclesAsync()).Select(vehicle => vehicle["id"]).ToArray();
        // A notice posted with no vehicle ids is expected to produce an empty response.
        Assert.Null(await SendAsync("POST", "hmv-notice", new { Title = "None" }));
        var noticeId = (await SendAsync("POST", "hmv-notice", new { Title = "Snow", VehicleIds = vehicleIds }))["id"];
        Assert.All(await ListAsync("hmv-notice-vehicle"), state => Assert.False((bool)state["isRead"]));
        // The two ids form the composite key path that the route convention builds.
        await SendAsync("PUT", $"hmv-notice-vehicle/{noticeId}/{vehicleIds[1]}", new { NoticeId = noticeId, VehicleId = vehicleIds[1], IsRead = true });
        var notices = await ListAsync("hmv-notice");
        Assert.Equal("D2 true, D1 false", string.Join(", ", notices.Single()["vehicles"].AsArray().Select(state => $"{state["deviceNo"]} {state["isRead"]}")));
    }
}
