// Stand-in for the backend's sign-in service: OAuth2 authorize and token (JWTs), the user profile, the identity manager's "me", server time, transfer tokens and account deletion.
using System.IdentityModel.Tokens.Jwt;
using System.Text.Json;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.IdentityModel.Tokens;

namespace StandIn.Server
{
    /// <summary>
    /// Signs in one configured user through an OAuth2 code flow and serves HS256 JWTs that the
    /// Group filter checks, keeping codes, refresh tokens and transfer grants in memory and
    /// changing them under Gate. The authorize route consumes the operator's queued answer, which
    /// falls back to accept after one use. A granted code lasts five minutes and one exchange,
    /// bound to its client_id and redirect_uri. Each refresh token is removed when used and
    /// replaced by a new one. Sub and IsVerified read what the filter put in HttpContext.Items, so
    /// they work only behind it.
    /// </summary>
    sealed record CodeGrant(string ClientId, string RedirectUri, string Scope, DateTime Expires);
    sealed record RefreshGrant(string UserId, string ClientId, string Scope);
    sealed record TransferGrant(string UserId, string ClientId, string RedirectUri, DateTime Expires);
    sealed record AuthState(string Key, Dictionary<string, RefreshGrant> RefreshTokens);

    partial class State
    {
        const string Issuer = "stand-in-backend";
        SymmetricSecurityKey _key = new(RandomNumberGenerator.GetBytes(32));
        readonly JwtSecurityTokenHandler _jwt = new() { MapInboundClaims = false };
        readonly Dictionary<string, CodeGrant> _codes = new();
        readonly Dictionary<string, RefreshGrant> _refreshTokens = new();
        readonly Dictionary<string, TransferGrant> _transfers = new();
        string _nextSignIn = "accept";

        string FirstName => O.UserName.Split(' ', 2)[0];
        string LastName => O.UserName.Split(' ', 2).ElementAtOrDefault(1) ?? "";

        /// <summary>Routes that need a valid bearer token (signature and expiry); with user, the signed-in user's.</summary>
        public RouteGroupBuilder Group(WebApplication app, bool user) =>
            app.MapGroup("").AddEndpointFilter(async (c, next) => Check(c.HttpContext, user) ?? await next(c));

        public static string Sub(HttpContext c) => (string)c.Items["sub"]!;

        public static bool IsVerified(HttpContext c) =>
            ((JwtSecurityToken)c.Items["jwt"]!).Claims.Any(claim => claim.Type == "urn:aa:verified" && claim.Value == "1");

        IResult? Check(HttpContext context, bool user)
        {
            var header = context.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return Unauthorized(context, "no bearer token");
            }

            try
            {
                _jwt.ValidateToken(header.Substring(7).Trim(), new TokenValidationParameters
                {
                    ValidIssuer = Issuer,
                    ValidateAudience = false,
                    IssuerSigningKey = _key,
                    ClockSkew = TimeSpan.Zero
                }, out var validated);
                var token = (JwtSecurityToken)validated;
                if (user && token.Subject != O.UserId)
                {
                    return Json.Error(403, "this needs a signed-in user's token");
                }
                context.Items["sub"] = token.Subject;
                context.Items["jwt"] = token;
                return null;
            }
            catch (Exception e) when (e is SecurityTokenException or ArgumentException)
            {
                return Unauthorized(context, e.Message);
            }
        }

        /// <summary>With --auth-state, the signing key and refresh tokens are kept in that file, so a sign-in outlives a restart.</summary>
        void LoadAuthState()
        {
            if (O.AuthState != null && File.Exists(O.AuthState))
            {
                var saved = JsonSerializer.Deserialize<AuthState>(File.ReadAllText(O.AuthState))!;
                _key = new SymmetricSecurityKey(Convert.FromBase64String(saved.Key));
                foreach (var (token, grant) in saved.RefreshTokens)
                {
                    _refreshTokens[token] = grant;
                }
            }
            SaveAuthState();
        }

        void SaveAuthState()
        {
            if (O.AuthState != null)
            {
                File.WriteAllText(O.AuthState, JsonSerializer.Serialize(new AuthState(Convert.ToBase64String(_key.Key), _refreshTokens)));
            }
        }

        static IResult Unauthorized(HttpContext context, string why)
        {
            context.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
            return Json.Error(401, why);
        }

        Dictionary<string, object> IssueTokens(string subject, string clientId, string scope, bool user)
        {
            var now = DateTime.UtcNow;
            var claims = new List<Claim> { new("sub", subject), new("client_id", clientId), new("scope", scope), new("jti", NewId()) };
            if (user)
            {
                claims.AddRange(new Claim[]
                {
                    new("email", O.UserEmail), new("name", O.UserName), new("given_name", FirstName), new("family_name", LastName),
                    new("urn:aa:verified", O.Verified ? "1" : "0")
                });
            }
            var token = new JwtSecurityToken(Issuer, clientId, claims, now, now.AddSeconds(O.TokenLifetime),
                new SigningCredentials(_key, SecurityAlgorithms.HmacSha256));
            var answer = new Dictionary<string, object>
            {
                ["access_token"] = _jwt.WriteToken(token),
                ["token_type"] = "Bearer",
                ["expires_in"] = O.TokenLifetime,
                ["scope"] = scope
            };
            if (user)
            {
                var refresh = NewId(24);
                _refreshTokens[refresh] = new RefreshGrant(subject, clientId, scope);
                answer["refresh_token"] = refresh;
                SaveAuthState();
            }
            return answer;
        }

        static IResult OAuthError(string error, string description, int status = 400) =>
            Results.Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, statusCode: status);

        public void MapAuth(WebApplication app)
        {
            // The one configured user signs in at once: the browser is sent back with a code, unless the
            // operator asked for the next sign-in to be refused or left without an answer (cancelled).
            app.MapGet("/oauth/v2/authorize", (string? client_id, string? redirect_uri, string? response_type, string? scope, string? state) =>
            {
                if (string.IsNullOrEmpty(client_id) || !Uri.TryCreate(redirect_uri, UriKind.Absolute, out _))
                {
                    return Json.Html("Sign in", "<p>client_id and an absolute redirect_uri are needed.</p>", 400);
                }

                string answer;
                lock (Gate)
                {
                    answer = _nextSignIn;
                    _nextSignIn = "accept";
                }
                if (answer == "cancel")
                {
                    return Json.Html("Sign in", "<p>Waiting for the user, who leaves without signing in.</p>");
                }

                var query = new Dictionary<string, string?>();
                if (response_type != "code")
                {
                    query["error"] = "unsupported_response_type";
                }
                else if (answer == "refuse")
                {
                    query["error"] = "access_denied";
                    query["error_description"] = "The user refused to sign in.";
                }
                else
                {
                    var code = NewId(16);
                    lock (Gate)
                    {
                        _codes[code] = new CodeGrant(client_id, redirect_uri!, scope ?? "", DateTime.UtcNow.AddMinutes(5));
                    }
                    query["code"] = code;
                }
                if (state != null)
                {
                    query["state"] = state;
                }
                return Results.Redirect(QueryHelpers.AddQueryString(redirect_uri!, query));
            });

            app.MapPost("/operator/sign-in", (string answer) =>
            {
                if (answer is not ("accept" or "refuse" or "cancel"))
                {
                    return Json.Error(400, "answer is accept, refuse or cancel");
                }
                lock (Gate)
                {
                    _nextSignIn = answer;
                }
                return Results.Json(new { nextSignIn = answer });
            });

            app.MapPost("/oauth/v2/token", async (HttpRequest request) =>
            {
                if (!request.HasFormContentType)
                {
                    return OAuthError("invalid_request", "a form-encoded body is expected");
                }
                var form = await request.ReadFormAsync();
                string? Field(string name) => form[name].FirstOrDefault() is { Length: > 0 } v ? v : null;
                Console.Error.WriteLine($"token request: grant_type={Field("grant_type")}");
                var clientId = Field("client_id");
                if (clientId == null)
                {
                    return OAuthError("invalid_client", "client_id is missing", 401);
                }

                lock (Gate)
                {
                    switch (Field("grant_type"))
                    {
                        case "client_credentials":
                            return Results.Json(IssueTokens("client:" + clientId, clientId, Field("scope") ?? "", false));
                        case "authorization_code":
                            if (Field("code") is not { } code || !_codes.Remove(code, out var grant) || grant.Expires < DateTime.UtcNow)
                            {
                                return OAuthError("invalid_grant", "the code is unknown, used or expired");
                            }
                            if (grant.ClientId != clientId || grant.RedirectUri != Field("redirect_uri"))
                            {
                                return OAuthError("invalid_grant", "the code was given to another client or redirect_uri");
                            }
                            return Results.Json(IssueTokens(O.UserId, clientId, grant.Scope, true));
                        case "refresh_token":
                            if (Field("refresh_token") is not { } refresh || !_refreshTokens.Remove(refresh, out var held) || held.ClientId != clientId)
                            {
                                return OAuthError("invalid_grant", "the refresh token is unknown or already used");
                            }
                            return Results.Json(IssueTokens(held.UserId, clientId, Field("scope") ?? held.Scope, true));
                        default:
                            return OAuthError("unsupported_grant_type", "grant_type is authorization_code, client_credentials or refresh_token");
                    }
                }
            });

            var anyToken = Group(app, false);
            anyToken.MapGet("/time", () => Results.Json(new { timeStamp = Json.Iso(DateTime.UtcNow) }));

            var user = Group(app, true);
            user.MapGet("/userProfile", () => Results.Json(new Dictionary<string, object?>
            {
                ["aa_id"] = O.UserId,
                ["email"] = O.UserEmail,
                ["first_name"] = FirstName,
                ["last_name"] = LastName,
                ["preferences"] = new Dictionary<string, string>(),
                ["mobile_number"] = O.UserMobile
            }));

            user.MapGet("/users/{id}", (string id) => id != "me" && id != O.UserId
                ? Json.Error(404, "no such user")
                : Results.Json(new
                {
                    id = O.UserId,
                    firstName = FirstName,
                    lastName = LastName,
                    email = O.UserEmail,
                    mobileNumber = O.UserMobile,
                    preferences = new Dictionary<string, string>(),
                    orgMemberships = new Dictionary<string, object>(),
                    groupMemberships = Array.Empty<string>()
                }));

            // A one-use token that lets the e-commerce pages act for the user (see MapStore).
            user.MapGet("/api/v1/security/transfer", (HttpContext c, string? clientId, string? redirectUri) =>
            {
                if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(redirectUri))
                {
                    return Json.Error(400, "clientId and redirectUri are needed");
                }
                var token = NewId(16);
                lock (Gate)
                {
                    _transfers[token] = new TransferGrant(Sub(c), clientId, redirectUri, DateTime.UtcNow.AddMinutes(5));
                }
                return Results.Json(new { token });
            });

            app.MapGet("/account/delete-account", () => Json.Html("Delete account",
                $"<p>Deleting the account of {System.Net.WebUtility.HtmlEncode(O.UserEmail)} removes its plans, flights, devices, enrolment and purchases.</p>" +
                "<form method=\"post\" action=\"/account/delete-account\"><button type=\"submit\">Delete my account</button></form>"));
            app.MapPost("/account/delete-account", () =>
            {
                lock (Gate)
                {
                    ForgetUser(O.UserId);
                }
                return Results.Redirect("/account/account-removed", false, false);
            });
            app.MapGet("/account/account-removed", () => Json.Html("Account removed", "<p>The account and its data are gone.</p>"));
        }

        void ForgetUser(string userId)
        {
            foreach (var key in _refreshTokens.Where(r => r.Value.UserId == userId).Select(r => r.Key).ToList())
            {
                _refreshTokens.Remove(key);
            }
            foreach (var plan in _plans.Values.Where(p => p.UserId == userId).ToList())
            {
                _plans.Remove(plan.Id);
            }
            foreach (var flight in _flights.Values.Where(f => f.UserId == userId).ToList())
            {
                _flights.Remove(flight.Id);
                _instructions.RemoveAll(i => i.FlightId == flight.Id);
            }
            foreach (var order in _orders.Values.Where(o => o.UserId == userId).ToList())
            {
                _orders.Remove(order.Id);
            }
            foreach (var registration in _registrations.Values.Where(r => r.UserId == userId).ToList())
            {
                _registrations.Remove(registration.Token);
            }
            _enrolments.Remove(userId);
            _purchases.Remove(userId);
            SaveAuthState();
        }
    }
}
