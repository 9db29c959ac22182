// Stand-in for the hospital web service (ApiHost), which can't be had here: the GET calls that
// patientcount makes, each answered from data.json. Start it with
//   dotnet run --project stubs/his -- --urls http://127.0.0.1:5115
using System.Text.Json.Nodes;

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
IEnumerable<JsonObject> Rows(string name) => data[name]!.AsArray().Select(n => n!.AsObject());
IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json; charset=utf-8");
IResult List(IEnumerable<JsonNode> nodes) => Json(new JsonArray(nodes.Select(n => n.DeepClone()).ToArray()));

var app = WebApplication.CreateBuilder(args).Build();

// The users whose code is username and whose password hash is password (SHA-256 in hex, any case).
app.MapGet("/duoc/login", (string username, string password) => List(Rows("users").Where(u =>
    (string?)u["nhanviencode"] == username &&
    string.Equals((string?)u["nhanvienpassword_sha256"], password, StringComparison.OrdinalIgnoreCase))));

app.MapGet("/deparment/rooms", () => List(Rows("rooms")));

app.MapGet("/duoc/dsbnroom", (int room) => List(Rows("records").Where(r => (int)r["roomid"]! == room)
    .Select(r => new JsonObject
    {
        ["patientrecordid"] = (int)r["patientrecordid"]!,
        ["patientcode"] = (string?)r["patientcode"],
        ["patientname"] = (string?)r["patientname"],
        ["birthdayyear"] = (int)r["birthdayyear"]!,
        ["sttroom"] = (int)r["sttroom"]!,
    })));

app.MapGet("/mr/patiid", (int prid) => List(Rows("records").Where(r => (int)r["patientrecordid"]! == prid)));

app.MapGet("/mr/paticode", (string prcode) => List(Rows("records").Where(r => (string?)r["patientcode"] == prcode)
    .OrderByDescending(r => (int)r["patientrecordid"]!)));

app.MapGet("/mr/lastroom", (int roomid) => Rows("records").Where(r => (int)r["roomid"]! == roomid)
    .OrderByDescending(r => (int)r["patientrecordid"]!).FirstOrDefault() is JsonObject last ? Json(last.DeepClone()) : Results.NotFound());

app.Run();
