// Stand-in for the backend's e-commerce and store: orders for approvals with a rate card, the payment-method pages reached with a transfer token, the qualifying-purchase check (unpaid unless a test adds a purchase) and the store pages.
using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;

namespace StandIn.Server
{
    sealed class Order
    {
        public string Id = "", UserId = "", PlanId = "";
        public DateTime OrderDate, Updated;
        public List<LineItem> Items = new();
        public List<(string Id, List<string> ItemIds, string Method, DateTime Created)> Payments = new();
        public string? PaymentMethodId;

        public bool IsPaid(string zoneId) => Items.Any(i => i.ZoneId == zoneId && i.Removed == null && Payments.Any(p => p.ItemIds.Contains(i.Id)));
    }

    sealed class LineItem
    {
        public string Id = "", ZoneId = "", RateCardId = "", Item = "", Currency = "";
        public decimal Price, TaxRate;
        public DateTime Added;
        public DateTime? Removed;
    }

    sealed record Purchase(string PolicyType, DateTime From, DateTime To);

    partial class State
    {
        readonly Dictionary<string, Order> _orders = new();
        readonly Dictionary<string, string> _paymentSessions = new();
        readonly Dictionary<string, List<Purchase>> _purchases = new();

        /// <summary>
        /// One line item per approval whose zone charges (its first rate card's first rate); items of zones
        /// the plan no longer needs, or of a cancelled plan, are marked removed.
        /// </summary>
        void UpdateOrder(Plan plan)
        {
            var charged = plan.Cancelled ? new List<Approval>() : plan.Approvals.Where(a => a.Zone.ApprovalRateCard != null && a.State is not ("Rejected" or "Rescinded")).ToList();
            if (plan.OrderId == null && charged.Count == 0)
            {
                return;
            }
            var now = DateTime.UtcNow;
            if (plan.OrderId == null)
            {
                var created = new Order { Id = NewId(), UserId = plan.UserId, PlanId = plan.Id, OrderDate = now };
                _orders[created.Id] = created;
                plan.OrderId = created.Id;
            }
            var order = _orders[plan.OrderId];
            foreach (var item in order.Items.Where(i => i.Removed == null && charged.All(a => a.Zone.Id != i.ZoneId)))
            {
                item.Removed = now;
            }
            foreach (var approval in charged.Where(a => order.Items.All(i => i.Removed != null || i.ZoneId != a.Zone.Id)))
            {
                var card = approval.Zone.ApprovalRateCard;
                var rate = card.Node("rates")?.AsArray().FirstOrDefault();
                order.Items.Add(new LineItem
                {
                    Id = NewId(), ZoneId = approval.Zone.Id, RateCardId = card.Str("id") ?? "", Added = now,
                    Item = $"{rate.Str("name") ?? "Approval"}: {approval.Zone.Name}",
                    Price = (decimal)(rate.Num("rate") ?? 0), TaxRate = (decimal)(card.Num("taxRate") ?? 0), Currency = card.Str("currency") ?? ""
                });
            }
            order.Updated = now;
        }

        static JsonObject OrderJson(Order o, bool withRemoved) => new()
        {
            ["id"] = o.Id,
            ["principalId"] = o.UserId,
            ["flightPlanId"] = o.PlanId,
            ["orderDate"] = Json.Iso(o.OrderDate),
            ["updatedDate"] = Json.Iso(o.Updated),
            ["lineItems"] = new JsonArray(o.Items.Where(i => withRemoved || i.Removed == null).Select(i => (JsonNode)new JsonObject
            {
                ["id"] = i.Id,
                ["relatedId"] = i.ZoneId,
                ["externalIdentifier"] = i.RateCardId,
                ["item"] = i.Item,
                ["tenantId"] = "stand-in",
                ["addedDate"] = Json.Iso(i.Added),
                ["removedDate"] = i.Removed is { } r ? Json.Iso(r) : null,
                ["isRemoved"] = i.Removed != null,
                ["units"] = 1,
                ["pricePerUnit"] = i.Price,
                ["netTotal"] = i.Price,
                ["tax"] = Math.Round(i.Price * i.TaxRate / 100, 2),
                ["taxRate"] = i.TaxRate.ToString("0.##", CultureInfo.InvariantCulture) + "%",
                ["currency"] = i.Currency,
                ["lineItemType"] = "Charge"
            }).ToArray()),
            ["transactions"] = new JsonArray(o.Payments.Select(p => (JsonNode)new JsonObject
            {
                ["id"] = p.Id,
                ["lineItemIds"] = new JsonArray(p.ItemIds.Select(i => (JsonNode)i).ToArray()),
                ["transactionType"] = "Payment",
                ["created"] = Json.Iso(p.Created),
                ["paymentStatus"] = "Succeeded",
                ["paymentMethod"] = p.Method
            }).ToArray()),
            ["taxReference"] = "",
            ["paymentMethodId"] = o.PaymentMethodId
        };

        /// <summary>Access needs a purchase in force; otherwise the reason: none bought, not begun yet, or run out.</summary>
        object QualifyingAnswer(string userId)
        {
            var now = DateTime.UtcNow;
            var purchases = _purchases.GetValueOrDefault(userId) ?? new List<Purchase>();
            var active = purchases.Where(p => p.From <= now && now < p.To).OrderByDescending(p => p.To).FirstOrDefault();
            if (active != null)
            {
                return new { allowedAccess = true, policyType = active.PolicyType, disallowedReason = "None", disallowedReasonText = (string?)null };
            }
            var (reason, text) = purchases.Count == 0 ? ("NoPolicy", $"No qualifying purchase is held by {O.UserEmail}.")
                : purchases.Any(p => p.From > now) ? ("NotYetActive", $"The purchase starts on {purchases.Where(p => p.From > now).Min(p => p.From):yyyy-MM-dd}.")
                : ("Expired", $"The purchase ran out on {purchases.Max(p => p.To):yyyy-MM-dd}.");
            return new { allowedAccess = false, policyType = (string?)null, disallowedReason = reason, disallowedReasonText = text };
        }

        public void MapStore(WebApplication app)
        {
            var user = Group(app, true);

            user.MapGet("/ecommerce/api/orders/{id}", (HttpContext c, string id, bool? includeRemovedLineItems) =>
            {
                lock (Gate)
                {
                    return _orders.TryGetValue(id, out var o) && o.UserId == Sub(c)
                        ? Results.Json(OrderJson(o, includeRemovedLineItems == true))
                        : Json.Error(404, "no such order");
                }
            });

            // The web view arrives with the transfer token; it is swapped for a payment session on the action page.
            app.MapGet("/login/external/transfer", (string? token, string? action) =>
            {
                lock (Gate)
                {
                    if (token == null || !_transfers.Remove(token, out var grant) || grant.Expires < DateTime.UtcNow)
                    {
                        return Json.Html("Sign-in failed", "<p>The transfer token is unknown, used or expired.</p>", 401);
                    }
                    if (action == null || !action.StartsWith('/') || action.StartsWith("//"))
                    {
                        return Json.Html("Sign-in failed", "<p>action must be a path on this site.</p>", 400);
                    }
                    var session = NewId(16);
                    _paymentSessions[session] = grant.UserId;
                    return Results.Redirect(QueryHelpers.AddQueryString(action, "session", session));
                }
            });

            app.MapGet("/payment/method", (string? orderId, string? returnUrl, string? returnButtonText, string? session) =>
            {
                lock (Gate)
                {
                    if (session == null || !_paymentSessions.TryGetValue(session, out var userId)
                        || orderId == null || !_orders.TryGetValue(orderId, out var order) || order.UserId != userId)
                    {
                        return Json.Html("Payment method", "<p>No such order for this session.</p>", 404);
                    }
                    var items = order.Items.Where(i => i.Removed == null).ToList();
                    string E(string? s) => WebUtility.HtmlEncode(s ?? "");
                    var save = QueryHelpers.AddQueryString("/payment/method/save", new Dictionary<string, string?> { ["orderId"] = orderId, ["session"] = session, ["returnUrl"] = returnUrl });
                    return Json.Html("Payment method",
                        $"<p id=\"order\">Order {E(order.Id)}: {string.Join(", ", items.Select(i => E(i.Item)))}; total {items.Sum(i => i.Price + Math.Round(i.Price * i.TaxRate / 100, 2)).ToString("0.00", CultureInfo.InvariantCulture)} {E(items.FirstOrDefault()?.Currency)}</p>" +
                        $"<p id=\"method\">Payment method: {E(order.PaymentMethodId ?? "none")}</p>" +
                        $"<form method=\"post\" action=\"/payment/method/save\"><input type=\"hidden\" name=\"orderId\" value=\"{E(orderId)}\"><input type=\"hidden\" name=\"session\" value=\"{E(session)}\">" +
                        $"<input type=\"hidden\" name=\"returnUrl\" value=\"{E(returnUrl)}\"><button type=\"submit\">Save the test card</button></form>" +
                        $"<p><a id=\"save\" href=\"{E(save)}\">Save the test card</a> <a id=\"back\" href=\"{E(returnUrl)}\">{E(returnButtonText ?? "Back")}</a></p>");
                }
            });

            // Sets a new payment method on the order (a form post, or the page's link) and charges the stand-in's
            // test card with what is outstanding, then sends the browser back.
            app.MapMethods("/payment/method/save", new[] { "GET", "POST" }, async (HttpRequest request) =>
            {
                var values = request.HasFormContentType ? (await request.ReadFormAsync()).ToDictionary(kv => kv.Key, kv => kv.Value.ToString())
                    : request.Query.ToDictionary(kv => kv.Key, kv => kv.Value.ToString());
                string? Value(string name) => values.GetValueOrDefault(name) is { Length: > 0 } v ? v : null;
                lock (Gate)
                {
                    if (Value("session") is not { } session || !_paymentSessions.TryGetValue(session, out var userId)
                        || Value("orderId") is not { } orderId || !_orders.TryGetValue(orderId, out var order) || order.UserId != userId)
                    {
                        return Json.Html("Payment method", "<p>No such order for this session.</p>", 404);
                    }
                    order.PaymentMethodId = "pm_" + NewId();
                    order.Updated = DateTime.UtcNow;
                    var outstanding = order.Items.Where(i => i.Removed == null && !order.Payments.Any(p => p.ItemIds.Contains(i.Id))).Select(i => i.Id).ToList();
                    if (outstanding.Count > 0)
                    {
                        order.Payments.Add((NewId(), outstanding, order.PaymentMethodId, order.Updated));
                    }
                    return Value("returnUrl") is { } back
                        ? Results.Redirect(back)
                        : Json.Html("Payment method saved", $"<p id=\"method\">{order.PaymentMethodId}</p>");
                }
            });

            app.MapGet("/payment-complete", () => Json.Html("Payment method saved", "<p>You can go back to the app.</p>"));

            user.MapGet("/api/v1/policy/purchases/qualifying", (HttpContext c) =>
            {
                lock (Gate)
                {
                    return Results.Json(QualifyingAnswer(Sub(c)));
                }
            });

            // Only a test's own call makes the check answer paid, and only on a server started to allow it.
            app.MapPost("/operator/purchases", (string policyType, string? userId, string? from, string? to) =>
            {
                if (!O.AllowTestPurchases)
                {
                    return Json.Error(403, "test purchases are refused unless the server was started with --allow-test-purchases");
                }
                if (policyType is not ("rec" or "com" or "tra"))
                {
                    return Json.Error(400, "policyType is rec, com or tra");
                }
                var start = Json.Time(from) ?? DateTime.UtcNow;
                var purchase = new Purchase(policyType, start, Json.Time(to) ?? start.AddYears(1));
                lock (Gate)
                {
                    var list = _purchases.TryGetValue(userId ?? O.UserId, out var held) ? held : _purchases[userId ?? O.UserId] = new List<Purchase>();
                    list.Add(purchase);
                    return Results.Json(QualifyingAnswer(userId ?? O.UserId), statusCode: 201);
                }
            });

            // The store's web pages: the signed-in entry checks the access token header, then shows the page asked for.
            app.MapGet("/login/app", (HttpContext c, string? returnUrl) =>
            {
                var token = c.Request.Headers["X-AA-AccessToken"].ToString();
                c.Request.Headers.Authorization = "Bearer " + token;
                if (Check(c, true) is { } refused)
                {
                    return Json.Html("Store", "<p>Sign-in to the store failed: the access token is not valid.</p>", 401);
                }
                return returnUrl != null && returnUrl.StartsWith('/') && !returnUrl.StartsWith("//")
                    ? Results.Redirect(returnUrl)
                    : Json.Html("Store", "<p>returnUrl must be a path on this site.</p>", 400);
            });

            foreach (var page in new[] { "/zalsavia/policyStore/select", "/zalsavia/policyStore/redeem-nextsteps" })
            {
                app.MapGet(page, () => Json.Html("Store",
                    "<p>This stand-in store sells nothing: no product can be bought or redeemed here, so the product check keeps answering that no qualifying purchase is held.</p>"));
            }
        }
    }
}
