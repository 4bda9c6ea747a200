// Stand-in for the backend: start-up, options, the self-signed TLS certificate, request logging and shared helpers.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using StandIn.Server;

Options options;
try
{
    options = Options.Parse(args);
}
catch (Exception e) when (e is ArgumentException or FormatException)
{
    Console.Error.WriteLine(e.Message);
    Console.Error.WriteLine(Options.Usage);
    return 2;
}

using var certificate = Tls.CreateCertificate();
if (options.CertOut != null)
{
    File.WriteAllText(options.CertOut, certificate.ExportCertificatePem() + "\n");
}

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, options.Port, l => l.UseHttps(certificate)));
var app = builder.Build();
app.Use(async (context, next) =>
{
    await next();
    Console.Error.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}");
});

var state = new State(options);
state.MapAuth(app);
state.MapGeo(app);
state.MapFlights(app);
state.MapDevice(app);
state.MapStore(app);

await app.StartAsync();
var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
Console.WriteLine($"listening https://127.0.0.1:{new Uri(address).Port}");
await app.WaitForShutdownAsync();
return 0;

namespace StandIn.Server
{
    sealed class Options
    {
        public const string Usage = "options: --port N (5443; 0 picks a free port) --cert-out FILE --data FILE (mapdata.geojson) " +
            "--user-id ID --user-email EMAIL --user-name \"FIRST LAST\" --user-mobile NUMBER --unverified " +
            "--token-lifetime SECONDS (3600) --allow-test-purchases --auth-state FILE";

        public int Port = 5443;
        public string? CertOut;
        public string Data = Path.Combine(AppContext.BaseDirectory, "mapdata.geojson");
        public string UserId = "pilot-0001";
        public string UserEmail = "pilot@example.com";
        public string UserName = "Alex Pilot";
        public string UserMobile = "+61400000000";
        public bool Verified = true;
        public int TokenLifetime = 3600;
        public bool AllowTestPurchases;
        public string? AuthState;

        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (var i = 0; i < args.Length; i++)
            {
                var name = args[i];
                string Value() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{name} needs a value");
                switch (name)
                {
                    case "--port": o.Port = int.Parse(Value(), CultureInfo.InvariantCulture); break;
                    case "--cert-out": o.CertOut = Value(); break;
                    case "--data": o.Data = Value(); break;
                    case "--user-id": o.UserId = Value(); break;
                    case "--user-email": o.UserEmail = Value(); break;
                    case "--user-name": o.UserName = Value(); break;
                    case "--user-mobile": o.UserMobile = Value(); break;
                    case "--unverified": o.Verified = false; break;
                    case "--token-lifetime": o.TokenLifetime = int.Parse(Value(), CultureInfo.InvariantCulture); break;
                    case "--allow-test-purchases": o.AllowTestPurchases = true; break;
                    case "--auth-state": o.AuthState = Value(); break;
                    default: throw new ArgumentException($"unknown option {name}");
                }
            }
            return o;
        }
    }

    static class Tls
    {
        /// <summary>A certificate for 127.0.0.1 and localhost, signed by its own key, made anew at each start.</summary>
        public static X509Certificate2 CreateCertificate()
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            using var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddDays(30));
            return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pkcs12), null);
        }
    }

    /// <summary>Reading request JSON with names in any case, as the app's Newtonsoft settings allow.</summary>
    static class Json
    {
        public static readonly JsonNodeOptions Nodes = new() { PropertyNameCaseInsensitive = true };

        public static async Task<JsonNode?> Read(HttpRequest request)
        {
            try
            {
                return await JsonNode.ParseAsync(request.Body, Nodes);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static JsonNode? Node(this JsonNode? node, string name) => node is JsonObject o ? o[name] : null;

        public static string? Str(this JsonNode? node, string name) =>
            node.Node(name) is JsonValue v ? v.ToString() : null;

        public static double? Num(this JsonNode? node, string name) =>
            double.TryParse(node.Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

        public static bool Bool(this JsonNode? node, string name) => bool.TryParse(node.Str(name), out var b) && b;

        public static DateTime? Time(this JsonNode? node, string name) => Time(node.Str(name));

        public static DateTime? Time(string? text) =>
            DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var t) ? t.UtcDateTime : null;

        /// <summary>ISO-8601 in UTC with a Z, as NodaTime reads an Instant.</summary>
        public static string Iso(DateTime t) => t.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF'Z'", CultureInfo.InvariantCulture);

        public static IResult Error(int status, string message) => Results.Text(message, "text/plain", statusCode: status);

        public static IResult Html(string title, string body, int status = 200) =>
            Results.Content($"<!DOCTYPE html><html><head><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>{body}</body></html>",
                "text/html", statusCode: status);
    }

    /// <summary>Everything the server keeps, in memory; each area adds its part. One lock guards it all.</summary>
    partial class State
    {
        public readonly object Gate = new();
        readonly Options O;

        public State(Options options)
        {
            O = options;
            LoadZones();
            LoadAuthState();
        }

        public static string NewId(int bytes = 8) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
    }
}
