// Stand-in for the HR portal web API that src/Services/SolriVel.cs calls (and for its SMS gateway
// and image host): it answers each call from its data file and the request, keeps what the app
// writes for as long as it runs, and writes each SMS that it "sends" to standard output.
// Settings: --urls (default http://127.0.0.1:3000) and --data (default data.json beside it).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace HrPortalServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:3000");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var portal = new Portal(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

            app.MapPost("/api/center/login", (JsonObject r) => portal.Login(r));
            app.MapPost("/api/center/menu", (JsonObject r) => portal.Menu(r));
            app.MapPost("/api/center/branch", (JsonObject r) => portal.Branch(r));
            app.MapPost("/api/center/vspace", (JsonObject r) => portal.VSpace(r));
            app.MapPost("/api/center/requestotp", (JsonObject r) => portal.RequestOtp(r));
            app.MapPost("/api/vconnect/updateprofile", async (HttpRequest request) => request.HasFormContentType
                ? portal.UpdateImage(await request.ReadFormAsync())
                : portal.UpdateProfile(await request.ReadFromJsonAsync<JsonObject>()));
            app.MapGet("/assets/vconnect/{name}", (string name) => portal.Photos.TryGetValue(name, out var photo)
                ? Results.Bytes(photo, "image/jpeg")
                : Results.NotFound());
            app.MapPost("/api/vconnect/gethrsummary", (JsonObject r) => portal.HrSummary(r));
            app.MapPost("/api/vconnect/announce", (JsonObject r) => portal.Announce(r));
            app.MapPost("/api/vconnect/holiday", (JsonObject r) => portal.Holiday(r));
            app.MapPost("/api/vconnect/qrcode", (JsonObject r) => portal.Qrcode(r));
            app.MapPost("/api/vconnect/empstatement", (JsonObject r) => portal.EmpStatement(r));
            return app;
        }
    }

    class Portal
    {
        // What a user may change of their own profile with UpdateProfile "U".
        static readonly string[] Editable =
        {
            "username", "title_th", "firstname_th", "lastname_th", "title_en", "firstname_en", "lastname_en", "nickname",
            "present_address", "moo", "soi", "road", "sub_district", "districts", "province", "post_code", "telephone", "email", "remark"
        };

        readonly JsonObject data;
        readonly Dictionary<string, string> otps = new Dictionary<string, string>();
        int qrcodes;

        public ConcurrentDictionary<string, byte[]> Photos { get; } = new ConcurrentDictionary<string, byte[]>();

        public Portal(string file)
        {
            // Everything the app writes changes only this in-memory copy; the data file is never
            // written back.
            data = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        }

        IEnumerable<JsonObject> List(string name) => data[name].AsArray().Select(n => n.AsObject());

        static string Text(JsonObject o, string key) => o[key]?.ToString() ?? string.Empty;

        static JsonArray Output(string err, string msg, int code = 0) =>
            new JsonArray(new JsonObject { ["out_code"] = code, ["out_err"] = err, ["out_msg"] = msg });

        static JsonArray Array(IEnumerable<JsonObject> items) => new JsonArray(items.Select(i => (JsonNode)i.DeepClone()).ToArray());

        static bool Contains(JsonObject o, string text, params string[] keys) =>
            string.IsNullOrEmpty(text) || keys.Any(k => Text(o, k).Contains(text, StringComparison.OrdinalIgnoreCase));

        JsonObject User(string username) =>
            string.IsNullOrEmpty(username) ? null : List("employees").FirstOrDefault(e => Text(e, "username") == username);

        JsonObject Profile(JsonObject employee)
        {
            var profile = employee.DeepClone().AsObject();
            profile.Remove("userpass");
            profile["brname"] = List("branches").FirstOrDefault(b => Text(b, "br_code") == Text(employee, "brcode"))?["br_name"]?.ToString();
            return profile;
        }

        bool OtpMatches(JsonObject r) =>
            otps.TryGetValue(Text(r, "mobile"), out var otp) && otp == Text(r, "otp");

        public JsonArray Login(JsonObject r)
        {
            lock (data)
            {
                var user = User(Text(r, "userid"));
                if (user == null || Text(user, "userpass") != Text(r, "password"))
                    return Output("Y", "Username or password is incorrect");
                return Output("N", "Sign in success", Text(user, "pstatus") == "Y" ? 1 : 999);
            }
        }

        public JsonArray Menu(JsonObject r)
        {
            lock (data)
            {
                if (User(Text(r, "userid")) == null)
                    return new JsonArray();
                var menus = Array(List("menus"));
                foreach (var menu in menus)
                    menu["userid"] = Text(r, "userid");
                return menus;
            }
        }

        public JsonArray Branch(JsonObject r) =>
            Array(List("branches").Where(b => (Text(r, "br_code") == string.Empty || Text(b, "br_code") == Text(r, "br_code"))
                && Contains(b, Text(r, "searchtext"), "br_code", "br_name")));

        public JsonArray VSpace(JsonObject r)
        {
            var key = Text(r, "checktype") == "V" ? "barcode" : Text(r, "checktype") == "P" ? "phone" : null;
            var member = key == null ? null : List("vspace").FirstOrDefault(m => Text(m, key) == Text(r, "checkcode"));
            return member == null ? Output("Y", "Member not found") : Output("N", $"Member : {Text(member, "name")}");
        }

        public JsonArray RequestOtp(JsonObject r)
        {
            lock (data)
            {
                var mobile = Text(r, "mobile");
                if (mobile == string.Empty)
                    return Output("Y", "Please enter mobile no");
                if (Text(r, "action") == "U" && !List("employees").Any(e => Text(e, "empcode") == Text(r, "userid")
                    && Text(e, "mobile") == mobile && Text(e, "idcardno") == Text(r, "idcardno")))
                    return Output("Y", "Employee not found");
                var otp = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
                otps[mobile] = otp;
                // No SMS gateway is called; the code appears only on standard output.
                Console.WriteLine($"SMS to {mobile}: Your V Connect OTP is {otp}");
                return Output("N", $"OTP has been sent to {mobile}");
            }
        }

        public JsonArray UpdateProfile(JsonObject r)
        {
            lock (data)
            {
                var action = Text(r, "action");
                if (action == "I" || action == "X")
                {
                    if (!OtpMatches(r))
                        return Output("Y", "OTP is incorrect");
                    var employee = List("employees").FirstOrDefault(e => Text(e, "empcode") == Text(r, "empcode")
                        && Text(e, "idcardno") == Text(r, "idcardno") && (action == "I" || Text(e, "mobile") == Text(r, "mobile")));
                    if (employee == null)
                        return Output("Y", "Employee not found");
                    var signedUp = Text(employee, "username") != string.Empty;
                    if (action == "X")
                    {
                        if (!signedUp)
                            return Output("Y", "This employee has not signed up");
                        employee["userpass"] = Text(r, "userpass");
                        otps.Remove(Text(r, "mobile"));
                        return Output("N", "Your password has been reset");
                    }
                    if (signedUp)
                        return Output("Y", "This employee has already signed up");
                    if (User(Text(r, "username")) != null)
                        return Output("Y", "Username is already in use");
                    employee["username"] = Text(r, "username");
                    employee["userpass"] = Text(r, "userpass");
                    employee["pstatus"] = Text(r, "pstatus");
                    otps.Remove(Text(r, "mobile"));
                    return Output("N", "Sign up success");
                }
                if (action == "S")
                    return Array(List("employees").Select(Profile)
                        .Where(p => (Text(r, "remark") == string.Empty || Text(p, "brname") == Text(r, "remark"))
                            && Contains(p, Text(r, "searchtext"), "firstname_th", "lastname_th", "nickname", "firstname_en", "lastname_en", "position", "department", "telephone")));

                var user = User(Text(r, "userid"));
                if (action == "L")
                    return user == null ? new JsonArray() : new JsonArray(Profile(user));
                if (user == null)
                    return Output("Y", "User not found");
                if (action == "R")
                {
                    user["pstatus"] = Text(r, "pstatus");
                    return Output("N", "Update success");
                }
                if (action != "U")
                    return Output("Y", $"Unknown action {action}");
                var other = User(Text(r, "username"));
                if (other != null && other != user)
                    return Output("Y", "Username is already in use");
                if (Text(r, "username") == string.Empty)
                    return Output("Y", "Please enter username");
                foreach (var key in Editable)
                    user[key] = Text(r, key);
                if (Text(r, "userpass") != string.Empty)
                    user["userpass"] = Text(r, "userpass");
                return Output("N", "Update profile success");
            }
        }

        public JsonArray UpdateImage(IFormCollection form)
        {
            var file = form.Files["image"];
            if (file == null)
                return Output("Y", "No image");
            var name = Path.GetFileName(file.FileName);
            lock (data)
            {
                var employee = List("employees").FirstOrDefault(e => Text(e, "mobile") != string.Empty && Text(e, "mobile") + ".jpg" == name);
                if (employee == null)
                    return Output("Y", "Employee not found");
                using (var stream = new MemoryStream())
                {
                    file.CopyTo(stream);
                    // Photos live in memory only and are gone when this process stops.
                    Photos[name] = stream.ToArray();
                }
                employee["imagefilename"] = name;
                return Output("N", "Upload image success");
            }
        }

        public JsonArray HrSummary(JsonObject r)
        {
            var summary = data["hrsummary"][Text(r, "empcode")];
            return summary == null ? new JsonArray() : new JsonArray(summary.DeepClone());
        }

        public JsonArray Announce(JsonObject r)
        {
            var shown = List("announcements").Where(a => Text(a, "isshow") == "Y");
            return Text(r, "action") == "L"
                ? Array(shown.Where(a => (decimal)a["objid"] == (decimal)r["objid"]))
                : Array(shown.Where(a => Contains(a, Text(r, "searchtext"), "an_title", "an_desc")).OrderBy(a => (decimal)a["seq"]));
        }

        public JsonArray Holiday(JsonObject r) =>
            Array(List("holidays").Where(h => Text(h, "isshow") == "Y").OrderBy(h => (decimal)h["seq"]));

        public JsonArray Qrcode(JsonObject r)
        {
            lock (data)
            {
                var employee = Text(r, "empcode") != string.Empty
                    ? List("employees").FirstOrDefault(e => Text(e, "empcode") == Text(r, "empcode"))
                    : User(Text(r, "userid"));
                if (employee == null || Text(employee, "empcode") == string.Empty)
                    return new JsonArray(new JsonObject { ["empcode"] = "", ["phone"] = "", ["refno"] = "", ["qrcodevalue"] = "" });
                var now = DateTime.Now;
                var refno = $"{now:yyMMddHHmmss}{++qrcodes:D4}";
                return new JsonArray(new JsonObject
                {
                    ["objid"] = qrcodes,
                    ["actioncode"] = Text(r, "action"),
                    ["empcode"] = Text(employee, "empcode"),
                    ["phone"] = Text(employee, "mobile"),
                    ["refno"] = refno,
                    ["expire"] = now.AddMinutes(15),
                    ["qrcodevalue"] = $"{Text(r, "action")}|{Text(employee, "empcode")}|{refno}",
                    ["cdate"] = now,
                    ["cuser"] = Text(r, "userid")
                });
            }
        }

        public JsonArray EmpStatement(JsonObject r)
        {
            var statements = data["statements"][Text(r, "empcode")];
            return statements == null ? new JsonArray() : statements.DeepClone().AsArray();
        }
    }
}
