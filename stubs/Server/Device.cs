// Stand-in for the backend's device side: push registrations per user with pushes queued for the device stand-in to fetch, and the drone registration scheme's enrolment with its code image (PNG).
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
    /// <summary>
    /// Keeps push registrations keyed by token, a queue of pending messages per token and one
    /// enrolment per user, all behind the shared Gate lock. Signed-in routes register or delete the
    /// caller's token, and deleting a token also drops its queue. Operator routes list
    /// registrations, queue a message for matching tokens through Push, and hand out a token's
    /// queue once; the pending route polls every 200 ms until the wait runs out. Creating an
    /// enrolment returns the existing one if the user already has one. CodeImage draws the
    /// enrolment as a greyscale PNG whose chunks and CRC are written by hand.
    /// </summary>
    sealed record PushRegistration(string Token, string UserId, string Platform, string? InstallId, string? AppVariant, DateTime RegisteredAt);
    sealed record Enrolment(string Id, string UserId, string RegistrationNumber, DateTime EnrolledAt);

    partial class State
    {
        readonly Dictionary<string, PushRegistration> _registrations = new();
        readonly Dictionary<string, List<Dictionary<string, string>>> _pendingPushes = new();
        readonly Dictionary<string, Enrolment> _enrolments = new();

        /// <summary>
        /// Queues a message for every device the user registered, as FCM delivers it: the data, plus the
        /// notification's title and body under gcm.notification.* when a title is given. Returns the tokens.
        /// </summary>
        List<string> Push(string userId, Dictionary<string, string> data, string? title = null, string? token = null)
        {
            var message = new Dictionary<string, string>(data);
            if (title != null)
            {
                message["gcm.notification.title"] = title;
                message["gcm.notification.body"] = data.GetValueOrDefault("message") ?? "";
            }
            var tokens = _registrations.Values.Where(r => r.UserId == userId && (token == null || r.Token == token)).Select(r => r.Token).ToList();
            foreach (var t in tokens)
            {
                if (!_pendingPushes.TryGetValue(t, out var queue))
                {
                    _pendingPushes[t] = queue = new List<Dictionary<string, string>>();
                }
                queue.Add(message);
            }
            return tokens;
        }

        JsonObject EnrolmentJson(Enrolment e) => new()
        {
            ["id"] = e.Id,
            ["registrationNumber"] = e.RegistrationNumber,
            ["enrolledAt"] = Json.Iso(e.EnrolledAt),
            ["name"] = O.UserName,
            ["email"] = O.UserEmail
        };

        public void MapDevice(WebApplication app)
        {
            var user = Group(app, true);

            user.MapPost("/v1/mobile/push/google", async (HttpContext c) =>
            {
                var body = await Json.Read(c.Request);
                if (string.IsNullOrEmpty(body.Str("registrationId")))
                {
                    return Json.Error(400, "registrationId is needed");
                }
                var registration = new PushRegistration(body.Str("registrationId")!, Sub(c), "google", body.Str("installId"), body.Str("appVariant"), DateTime.UtcNow);
                lock (Gate)
                {
                    _registrations[registration.Token] = registration;
                }
                return Results.Json(registration);
            });

            user.MapDelete("/v1/mobile/push/google/{registrationId}", (HttpContext c, string registrationId) =>
            {
                registrationId = Uri.UnescapeDataString(registrationId); // a "/" in it arrives as %2F, which routing leaves encoded
                lock (Gate)
                {
                    if (!_registrations.TryGetValue(registrationId, out var r) || r.UserId != Sub(c))
                    {
                        return Json.Error(404, "no such registration");
                    }
                    _registrations.Remove(registrationId);
                    _pendingPushes.Remove(registrationId);
                    return Results.NoContent();
                }
            });

            app.MapGet("/operator/push/registrations", (string? userId) =>
            {
                lock (Gate)
                {
                    return Results.Json(_registrations.Values.Where(r => userId == null || r.UserId == userId).ToList());
                }
            });

            // Body: {"message": "...", "title"?: "...", "data"?: {...}, "userId"?: (the configured user), "registrationId"?: one device}.
            app.MapPost("/operator/push", async (HttpRequest request) =>
            {
                var body = await Json.Read(request);
                if (string.IsNullOrEmpty(body.Str("message")))
                {
                    return Json.Error(400, "message is needed");
                }
                var data = (body.Node("data") as JsonObject)?.ToDictionary(kv => kv.Key, kv => kv.Value?.ToString() ?? "") ?? new Dictionary<string, string>();
                data["message"] = body.Str("message")!;
                lock (Gate)
                {
                    var tokens = Push(body.Str("userId") ?? O.UserId, data, body.Str("title"), body.Str("registrationId"));
                    return tokens.Count == 0 ? Json.Error(404, "no device is registered for that user") : Results.Json(new { queuedFor = tokens });
                }
            });

            // The device stand-in's Firebase side fetches what was queued for its token; each message once. With
            // wait=S (up to 30) an empty queue is watched for up to S seconds (while the device is connected) before
            // the (empty) answer.
            app.MapGet("/operator/push/pending", async (string token, int? wait, CancellationToken gone) =>
            {
                var until = DateTime.UtcNow.AddSeconds(Math.Min(wait ?? 0, 30));
                while (!gone.IsCancellationRequested)
                {
                    lock (Gate)
                    {
                        if (_pendingPushes.Remove(token, out var list) || DateTime.UtcNow >= until)
                        {
                            return Results.Json(list ?? new List<Dictionary<string, string>>());
                        }
                    }
                    await Task.Delay(200);
                }
                return Results.Empty;
            });

            user.MapPost("/api/v1/enrollment", (HttpContext c) =>
            {
                lock (Gate)
                {
                    if (_enrolments.TryGetValue(Sub(c), out var existing))
                    {
                        return Results.Json(EnrolmentJson(existing));
                    }
                    var number = "DRS-" + RandomNumberGenerator.GetInt32(100000, 1000000);
                    var enrolment = new Enrolment(NewId(), Sub(c), number, DateTime.UtcNow);
                    _enrolments[Sub(c)] = enrolment;
                    return Results.Json(EnrolmentJson(enrolment), statusCode: 201);
                }
            });

            user.MapGet("/api/v1/enrollment", (HttpContext c) =>
            {
                lock (Gate)
                {
                    return _enrolments.TryGetValue(Sub(c), out var e) ? Results.Json(EnrolmentJson(e)) : Json.Error(404, "not enrolled");
                }
            });

            user.MapDelete("/api/v1/enrollment", (HttpContext c) =>
            {
                lock (Gate)
                {
                    return _enrolments.Remove(Sub(c)) ? Results.NoContent() : Json.Error(404, "not enrolled");
                }
            });

            user.MapGet("/api/v1/enrollment/qrcode", (HttpContext c) =>
            {
                lock (Gate)
                {
                    return _enrolments.TryGetValue(Sub(c), out var e)
                        ? Results.File(CodeImage($"{e.RegistrationNumber}|{O.UserName}|{Json.Iso(e.EnrolledAt)}"), "image/png")
                        : Json.Error(404, "not enrolled");
                }
            });
        }

        /// <summary>
        /// A 25x25 matrix code with three corner finder squares whose other cells are the SHA-256 bits of the
        /// text (a picture of the enrolment, not a scannable QR code), 8 pixels a cell with a 4-cell margin.
        /// </summary>
        static byte[] CodeImage(string text)
        {
            const int cells = 25, margin = 4, scale = 8;
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(text)).Concat(SHA256.HashData(Encoding.UTF8.GetBytes(text + "#"))).ToArray();
            bool Finder(int x, int y) => Math.Max(Math.Abs(x - 3), Math.Abs(y - 3)) is var d && d <= 3 && d != 2;
            bool Dark(int x, int y)
            {
                foreach (var (ox, oy) in new[] { (0, 0), (cells - 7, 0), (0, cells - 7) })
                {
                    if (x >= ox - 1 && x < ox + 8 && y >= oy - 1 && y < oy + 8)
                    {
                        return x >= ox && x < ox + 7 && y >= oy && y < oy + 7 && Finder(x - ox, y - oy);
                    }
                }
                var bit = (y * cells + x) % (hash.Length * 8);
                return (hash[bit / 8] >> (bit % 8) & 1) == 1;
            }

            var size = (cells + 2 * margin) * scale;
            var raw = new byte[size * (size + 1)];
            for (var y = 0; y < size; y++)
            {
                for (var x = 0; x < size; x++)
                {
                    int cx = x / scale - margin, cy = y / scale - margin;
                    var dark = cx >= 0 && cy >= 0 && cx < cells && cy < cells && Dark(cx, cy);
                    raw[y * (size + 1) + 1 + x] = dark ? (byte)0 : (byte)255;
                }
            }

            using var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, size);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), size);
            header[8] = 8; // 8-bit greyscale, no interlace
            Chunk(png, "IHDR", header);
            using (var compressed = new MemoryStream())
            {
                using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal))
                {
                    zlib.Write(raw);
                }
                Chunk(png, "IDAT", compressed.ToArray());
            }
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(typed);
            var crc = 0xFFFFFFFFu;
            foreach (var b in typed)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }
}
