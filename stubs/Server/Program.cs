// Stand-in for the MimeBex API server, which cannot be had here. Every answer is computed from
// data.json (users, their subs, each sub's contract sites and service resources) and the request;
// posted job reports are kept in memory. Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var users = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!["Users"]!.AsArray();
var subs = users.SelectMany(u => u!["Subs"]!.AsArray().Select(s => (UserID: (int)u["UserID"]!, Sub: s!))).ToList();
var stored = new Dictionary<string, List<JsonNode>>();
var lastJrID = 0;

IEnumerable<JsonNode> SubsOf(int userID) => subs.Where(s => s.UserID == userID).Select(s => s.Sub);

// Each row of a sub's list, with the sub's ID and name added.
IEnumerable<JsonObject> RowsOf(JsonNode sub, string list) => sub[list]!.AsArray().Select(row =>
{
    var copy = row!.DeepClone().AsObject();
    copy["SubXoID"] = (int)sub["SubXoID"]!;
    copy["Sub"] = (string)sub["SubName"]!;
    return copy;
});

void Store(string list, JsonNode data)
{
    lock (stored)
    {
        if (!stored.TryGetValue(list, out var rows))
            stored[list] = rows = new List<JsonNode>();
        rows.Add(data);
    }
}

app.MapGet("CIS_Subcontractor/Snow/{userID:int}", (int userID) =>
    SubsOf(userID).Select(s => new { SubXoID = (int)s["SubXoID"]!, SubName = (string)s["SubName"]! }));
app.MapGet("CIS_SubContractSite/AllSub/{userID:int}", (int userID) =>
    SubsOf(userID).SelectMany(s => RowsOf(s, "Sites")));
app.MapGet("CIS_ContractServiceResource/Sub/{subXoID:int}", (int subXoID) =>
    subs.Where(s => (int)s.Sub["SubXoID"]! == subXoID).SelectMany(s => RowsOf(s.Sub, "Resources")));
app.MapGet("CIS_ConCheck/{userID:int}", (int userID) => users.Any(u => (int)u!["UserID"]! == userID));
app.MapPost("CIS_JrSx", (JsonObject jrSx) =>
{
    Store("JrSx", jrSx);
    var jrID = Interlocked.Increment(ref lastJrID);
    return new { JrID = jrID, Status = "Received", SubmissionKey = $"JR{jrID}-L{jrSx["LocalJrID"]}" };
});
app.MapPost("CIS_JrSx/{list:regex(^(Service|Sub|Timesheet|Material|Equipment|Misc)$)}", (string list, JsonArray rows) =>
{
    foreach (var row in rows)
        Store(list, row!);
    return rows.Count;
});
app.Run();
