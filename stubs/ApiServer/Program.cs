// Stub API server: a small working replacement for the service's server, which can't be had here.
// It answers the program's calls (src/Biz, LogHelper, VideoDetail) from data.json, computing each
// reply from the request and the data, and serves files/ with byte ranges. Sign-in is a plain
// stand-in, and the purchase check answers unpaid for every book. Binds 127.0.0.1 only.
// Start: dotnet run --project stubs/ApiServer -- <port>
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
string home = AppContext.BaseDirectory;
JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(home, "data.json")))!.AsObject();
var json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
object logLock = new();

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"stub API server on http://127.0.0.1:{port}/ (HOSTURL http://127.0.0.1:{port}/api.php?act=)");
while (true)
{
    var context = listener.GetContext();
    ThreadPool.QueueUserWorkItem(_ => Serve(context));
}

void Serve(HttpListenerContext context)
{
    var request = context.Request;
    var response = context.Response;
    try
    {
        string path = request.Url!.AbsolutePath;
        string host = $"http://{request.Url.Authority}/";
        Console.WriteLine($"{request.HttpMethod} {request.RawUrl}");
        if (path == "/api.php")
            Reply(response, Api(request, host));
        else if (path == "/mb/students/schoolInfo")
            Reply(response, new JsonObject { ["code"] = "0000", ["msg"] = "", ["gradeList"] = Copy("gradeList"), ["subjectList"] = Copy("subjectList"), ["editionList"] = Copy("editionList") });
        else if (path == "/mb/Goods/goodDetail")
            Reply(response, new JsonObject { ["code"] = "res_ok", ["msg"] = "", ["isbug"] = 0, ["goodsDetail"] = Absolute(Copy("goods"), host, "gcover_url", "gdesc") });
        else if (path.StartsWith("/files/"))
            ServeFile(request, response, Path.Combine(home, "files", Path.GetFileName(path)));
        else if (path == "/servertime")
            Send(response, 200, "text/plain", Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        else
            Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
    }
    catch (Exception ex)
    {
        Console.WriteLine(ex.Message);
        response.Abort();
    }
}

// The act value holds "name/?passkey=..."; the other parameters follow it in the query.
JsonObject Api(HttpListenerRequest request, string host)
{
    var query = request.QueryString;
    string act = (query["act"] ?? "").Split('/')[0];
    switch (act)
    {
        case "account":
            return query["username"] != null ? SignIn(query["username"]!, query["password"] ?? "") : UserInfo(query["uid"]);
        case "product":
            if (query["bookid"] == null)
                return Books(query["uid"] ?? "", host);
            if (query["uid"] != null)
                return new JsonObject { ["code"] = "0000", ["msg"] = "", ["bookList"] = new JsonArray() };
            return new JsonObject { ["code"] = "0000", ["msg"] = "", ["productList"] = Videos(query["bookid"]!, host) };
        case "notice":
            return new JsonObject { ["code"] = "res_ok", ["msg"] = "", ["sid"] = "1", ["noticeList"] = Copy("notices") };
        case "appver":
            return new JsonObject { ["code"] = "0000", ["msg"] = "", ["verinfo"] = Copy("verinfo") };
        case "log":
            string record = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            lock (logLock)
                File.AppendAllText(Path.Combine(home, "log.txt"), record + Environment.NewLine);
            return new JsonObject { ["code"] = "0000", ["msg"] = "" };
        default:
            return new JsonObject { ["code"] = "9999", ["msg"] = "unknown act: " + act };
    }
}

JsonObject SignIn(string username, string password)
{
    JsonNode? user = Items("users").FirstOrDefault(u => (string?)u["username"] == username && (string?)u["password"] == password);
    if (user == null)
        return new JsonObject { ["code"] = "1001", ["msg"] = "用户名或密码错误" };
    return new JsonObject
    {
        ["code"] = "0000", ["msg"] = "", ["uid"] = (int)user["uid"]!, ["sid"] = Guid.NewGuid().ToString("N"),
        ["username"] = username, ["realname"] = user["realname"]?.DeepClone(), ["nickname"] = user["nickname"]?.DeepClone(), ["roleid"] = user["roleid"]?.DeepClone()
    };
}

JsonObject UserInfo(string? uid)
{
    JsonNode? user = Items("users").FirstOrDefault(u => u["uid"]!.ToString() == uid);
    if (user == null)
        return new JsonObject();
    return new JsonObject
    {
        ["Id"] = (int)user["uid"]!, ["UserName"] = user["username"]?.DeepClone(), ["NickName"] = user["nickname"]?.DeepClone(),
        ["Mobile"] = user["mobile"]?.DeepClone(), ["RoleId"] = user["roleid"]?.DeepClone()
    };
}

// An empty uid (the resource centre) lists every book; else the books that user holds.
JsonObject Books(string uid, string host)
{
    var held = Items("holdings").Where(h => h["uid"]!.ToString() == uid).Select(h => h["bid"]!.ToString()).ToHashSet();
    var books = new JsonArray();
    foreach (JsonNode book in Items("books").Where(b => uid == "" || held.Contains(b["bid"]!.ToString())))
        books.Add(Absolute(book.DeepClone(), host, "bdownload_url", "bcover_url"));
    return new JsonObject { ["code"] = "0000", ["msg"] = "", ["sid"] = "1", ["bookList"] = books };
}

JsonArray Videos(string bookid, string host)
{
    var videos = new JsonArray();
    foreach (JsonNode video in Items("videos").Where(v => v["book_id"]!.ToString() == bookid))
        videos.Add(Absolute(video.DeepClone(), host, "video_url"));
    return videos;
}

IEnumerable<JsonNode> Items(string name) => data[name]!.AsArray().Select(n => n!);

JsonNode Copy(string name) => data[name]!.DeepClone();

// Addresses in data.json are relative to this server; a reply carries them whole.
JsonNode Absolute(JsonNode item, string host, params string[] names)
{
    foreach (string name in names)
        item[name] = host + (string?)item[name];
    return item;
}

void ServeFile(HttpListenerRequest request, HttpListenerResponse response, string file)
{
    if (!File.Exists(file))
    {
        Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
        return;
    }
    byte[] body = File.ReadAllBytes(file);
    int from = 0, to = body.Length - 1, status = 200;
    Match range = Regex.Match(request.Headers["Range"] ?? "", @"^bytes=(\d+)-(\d*)$");
    if (range.Success)
    {
        from = int.Parse(range.Groups[1].Value);
        if (range.Groups[2].Value != "")
            to = Math.Min(to, int.Parse(range.Groups[2].Value));
        status = 206;
        response.AddHeader("Content-Range", $"bytes {from}-{to}/{body.Length}");
    }
    response.AddHeader("Accept-Ranges", "bytes");
    string type = Path.GetExtension(file) switch { ".zip" => "application/zip", ".png" => "image/png", ".html" => "text/html; charset=utf-8", _ => "application/octet-stream" };
    Send(response, status, type, request.HttpMethod == "HEAD" ? null : body[from..(to + 1)], to - from + 1);
}

void Reply(HttpListenerResponse response, JsonNode reply)
{
    Send(response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply.ToJsonString(json)));
}

// A HEAD answer passes no body but the length it would have.
void Send(HttpListenerResponse response, int status, string type, byte[]? body, long length = -1)
{
    response.StatusCode = status;
    response.ContentType = type;
    response.ContentLength64 = body?.Length ?? length;
    if (body != null)
        response.OutputStream.Write(body);
    response.Close();
}
