// Stand-in for the backend's flight service: flight plans with approvals worked out against the map zones, flights, emergencies, instructions, airspace alerts, aircraft positions and conformance.
using System.Text.Json.Nodes;
using NetTopologySuite.Geometries;

namespace StandIn.Server
{
    /// <summary>
    /// Keeps plans, flights, instructions and airspace alerts behind Gate, and every route except
    /// the operator ones only sees the caller's own records (Sub). Creating or patching a plan
    /// checks its parts with Invalid, takes the area and height from those parts, and runs
    /// WorkOutApprovals against _zones, keeping earlier answers for zones the plan still crosses.
    /// ApprovalState and PlanStatus turn the approvals and flags into the strings used in every
    /// answer. A flight starts only when the plan is live, not refused, no more than 30 minutes
    /// before its start, and no other flight of the user is open. Cancelling or completing the plan
    /// closes its flight. Operator routes issue instructions, decide approvals, add traffic alerts
    /// and set aircraft positions.
    /// </summary>
    sealed class Plan
    {
        public string Id = "", UserId = "";
        public DateTime Created;
        public JsonObject Request = new();
        public JsonArray Parts = new();
        public bool Cancelled, Completed;
        public List<Approval> Approvals = new();
        public string? AlertSubscriptionId, OrderId;
        public bool AlertsEnabled;
        public Point? Aircraft;

        public string? Name => Request.Str("name");
        public DateTime Start => Parts.Min(p => p.Time("start")) ?? DateTime.MinValue;
        public DateTime End => Parts.Max(p => p.Time("end")) ?? DateTime.MinValue;
        public double MaxAltitude => Parts.Max(p => p.Num("maxAltitude")) ?? 0;
        public Geometry Area => Factory.CreateGeometryCollection(Parts.Select(p => State.ToGeometry(p.Node("geography"))).OfType<Geometry>().ToArray()).Union();
        static readonly GeometryFactory Factory = new(new PrecisionModel(), 4326);
    }

    sealed class Approval
    {
        public string Id = "";
        public Zone Zone = new();
        public string State = "Pending";
        public DateTime? DecidedAt;
        public string? Comment;
    }

    sealed class Flight
    {
        public string Id = "", PlanId = "", UserId = "", Airborne = "Landed";
        public DateTime Started;
        public DateTime? Completed;
        public JsonObject? Emergency;
    }

    sealed class Instruction
    {
        public string Id = "", FlightId = "", Text = "", InstructorId = "";
        public DateTime IssuedAt;
        public DateTime? AcknowledgedAt;
        public bool? Accepted;
    }

    sealed class AirspaceAlert
    {
        public string SubscriptionId = "", Name = "", Message = "", CompassPoint = "";
        public int? Heading;
        public DateTime? ExpectedArrival;
        public double Lat, Lng;
    }

    partial class State
    {
        readonly Dictionary<string, Plan> _plans = new();
        readonly Dictionary<string, Flight> _flights = new();
        readonly List<Instruction> _instructions = new();
        readonly List<AirspaceAlert> _alerts = new();

        IEnumerable<Plan> OpenPlans() => _plans.Values.Where(p => !p.Cancelled && !p.Completed && p.End > DateTime.UtcNow);

        Flight? OpenFlight(Plan plan) => _flights.Values.FirstOrDefault(f => f.PlanId == plan.Id && f.Completed == null);

        /// <summary>The zones that need an approval for this area and height; a zone's answer given before is kept.</summary>
        List<Approval> WorkOutApprovals(Geometry area, double maxAltitude, IEnumerable<Approval> earlier) =>
            _zones.Where(z => z.Approval != null && maxAltitude > z.LowerLimit && z.Area.Intersects(area))
                .Select(z => earlier.FirstOrDefault(a => a.Zone == z) ?? new Approval
                {
                    Id = NewId(),
                    Zone = z,
                    State = z.Approval switch { "auto" => "Approved", "prohibited" => "Rejected", _ => "Pending" },
                    DecidedAt = z.Approval is "auto" or "prohibited" ? DateTime.UtcNow : null,
                    Comment = z.Approval == "prohibited" ? "Flights are not allowed in " + z.Name : null
                }).ToList();

        static string ApprovalState(Plan p) =>
            p.Cancelled ? "Cancelled"
            : p.Approvals.Count == 0 ? "NotRequired"
            : p.Approvals.Any(a => a.State == "Rescinded") ? "Rescinded"
            : p.Approvals.Any(a => a.State == "Rejected") ? "Rejected"
            : p.Approvals.All(a => a.State == "Approved") ? "Approved"
            : "Pending";

        string PlanStatus(Plan p) =>
            p.Cancelled ? "Cancelled" : p.Completed ? "Completed" : OpenFlight(p) != null ? "InProgress"
            : ApprovalState(p) == "Pending" ? "Pending" : "Active";

        JsonObject ApprovalJson(Approval a, Plan? plan) => new()
        {
            ["id"] = a.Id,
            ["zoneId"] = a.Zone.Id,
            ["zoneName"] = a.Zone.Name,
            ["category"] = a.Zone.Category,
            ["detailedCategory"] = a.Zone.DetailedCategory,
            ["state"] = a.State,
            ["paymentStatus"] = a.Zone.ApprovalRateCard == null ? "NoEnterprisePaymentRequired"
                : plan?.OrderId == null || _orders[plan.OrderId].PaymentMethodId == null ? "AwaitingEnterprisePaymentIntent"
                : _orders[plan.OrderId].IsPaid(a.Zone.Id) ? "EnterprisePaid" : "AwaitingEnterprisePayment",
            ["rateCardId"] = a.Zone.ApprovalRateCard.Str("id"),
            ["decidedAt"] = a.DecidedAt is { } t ? Json.Iso(t) : null,
            ["comment"] = a.Comment
        };

        JsonObject PlanJson(Plan p) => new()
        {
            ["id"] = p.Id,
            ["name"] = p.Name,
            ["description"] = p.Request.Str("description"),
            ["flightType"] = p.Request.Str("flightType"),
            ["start"] = Json.Iso(p.Start),
            ["end"] = Json.Iso(p.End),
            ["status"] = PlanStatus(p),
            ["state"] = ApprovalState(p),
            ["operationMode"] = p.Request.Str("operationMode") ?? "Unspecified",
            ["flightParts"] = p.Parts.DeepClone(),
            ["icaoAddress"] = p.Request.Str("icaoAddress"),
            ["contactDetails"] = p.Request.Node("contactDetails")?.DeepClone(),
            ["droneDetails"] = p.Request.Node("droneDetails")?.DeepClone(),
            ["conformance"] = Conformance(p),
            ["flightAlertSubscriptionId"] = p.AlertSubscriptionId,
            ["flightAlertsEnabled"] = p.AlertsEnabled,
            ["orderId"] = p.OrderId,
            ["approvals"] = new JsonArray(p.Approvals.Select(a => (JsonNode)ApprovalJson(a, p)).ToArray()),
            ["createdAt"] = Json.Iso(p.Created)
        };

        /// <summary>While the plan is flown: approval, time and (from the aircraft's last position) area.</summary>
        JsonObject? Conformance(Plan p)
        {
            if (OpenFlight(p) == null)
            {
                return null;
            }
            var now = DateTime.UtcNow;
            (string level, string? breach, JsonObject? value) = ApprovalState(p) is "Rejected" or "Rescinded" ? ("Nonconformant", "approval", null)
                : now > p.End || now < p.Start ? ("Nonconformant", "temporal", null)
                : p.Aircraft != null && !p.Area.Covers(p.Aircraft) ? ("Nonconformant", "geospatial", new JsonObject { ["lat"] = p.Aircraft.Y, ["lon"] = p.Aircraft.X })
                : ("Conformant", (string?)null, (JsonObject?)null);
            return new JsonObject { ["conformanceLevel"] = level, ["breachType"] = breach, ["breachValue"] = value };
        }

        object CreateAnswer(Plan p)
        {
            var state = ApprovalState(p);
            var names = string.Join(", ", p.Approvals.Select(a => a.Zone.Name));
            var message = state switch
            {
                "NotRequired" => "No approval is needed.",
                "Approved" => "Approved by " + names + ".",
                "Pending" => "Approval asked of " + names + ".",
                _ => "Refused by " + string.Join(", ", p.Approvals.Where(a => a.State is "Rejected" or "Rescinded").Select(a => a.Zone.Name)) + "."
            };
            return new { id = p.Id, state, message, orderId = p.OrderId };
        }

        /// <summary>Each part needs an area, a start before its end, an end to come and a height above 0.</summary>
        static string? Invalid(JsonArray parts)
        {
            if (parts.Count == 0)
            {
                return "a plan needs at least one flight part";
            }
            foreach (var part in parts)
            {
                if (ToGeometry(part.Node("geography")) is not { IsValid: true, IsEmpty: false })
                {
                    return "each flight part needs a valid area (geography)";
                }
                if (part.Time("start") is not { } start || part.Time("end") is not { } end || end <= start)
                {
                    return "each flight part needs a start before its end";
                }
                if (end <= DateTime.UtcNow)
                {
                    return "the flight would end in the past";
                }
                if (!(part.Num("maxAltitude") > 0))
                {
                    return "each flight part needs a maximum altitude above 0";
                }
            }
            return null;
        }

        IEnumerable<JsonObject> PlanFeatures(Plan plan, string viewer) => plan.Parts.Select((part, i) =>
        {
            var geography = part.Node("geography");
            var properties = new JsonObject
            {
                ["name"] = plan.Name ?? "Drone flight",
                ["category"] = "flightReport",
                ["detailedCategory"] = "type:flight_report",
                ["fillColor"] = "#3fa9f5", ["fillOpacity"] = "0.3", ["borderColor"] = "#1f6fb2", ["borderOpacity"] = "0.9",
                ["borderWidth"] = "2", ["strokeColor"] = "#1f6fb2", ["strokeWidth"] = "2", ["listOrderHint"] = "0",
                ["isOwner"] = plan.UserId == viewer,
                ["flightPlanId"] = plan.Id,
                ["start"] = Json.Iso(plan.Start), ["end"] = Json.Iso(plan.End),
                ["filters"] = new JsonArray(new JsonObject { ["name"] = "flightReport", ["displayName"] = "Drone flights", ["color"] = "#3fa9f5", ["active"] = true, ["property"] = "show" })
            };
            if (geography.Node("properties").Num("radius") is { } radius)
            {
                properties["radius"] = ((int)Math.Round(radius)).ToString();
            }
            var isFeature = string.Equals(geography.Str("type"), "Feature", StringComparison.OrdinalIgnoreCase);
            return new JsonObject
            {
                ["type"] = "Feature",
                ["id"] = $"flight_report:{plan.Id}:{i + 1}",
                ["geometry"] = (isFeature ? geography.Node("geometry") : geography)?.DeepClone(),
                ["properties"] = properties
            };
        });

        JsonObject FlightJson(Flight f)
        {
            var plan = _plans[f.PlanId];
            return new JsonObject
            {
                ["id"] = f.Id,
                ["flightPlanId"] = f.PlanId,
                ["started"] = Json.Iso(f.Started),
                ["completed"] = f.Completed is { } c ? Json.Iso(c) : null,
                ["permissionStatus"] = ApprovalState(plan) switch { "Approved" or "NotRequired" => "Granted", "Pending" => "Pending", "Rescinded" => "Withdrawn", _ => "Rejected" },
                ["manualPermissionRequired"] = plan.Approvals.Any(a => a.Zone.ManualPermission),
                ["flightStates"] = new JsonObject { ["airborneState"] = new JsonObject { ["value"] = f.Airborne } },
                ["emergency"] = f.Emergency?.DeepClone()
            };
        }

        static JsonObject InstructionJson(Instruction i) => new()
        {
            ["id"] = i.Id,
            ["flightId"] = i.FlightId,
            ["instruction"] = i.Text,
            ["instructorId"] = i.InstructorId,
            ["issuedAt"] = Json.Iso(i.IssuedAt),
            ["acknowledgedAt"] = i.AcknowledgedAt is { } t ? Json.Iso(t) : null,
            ["accepted"] = i.Accepted
        };

        static IResult Paged(IEnumerable<JsonNode> items) => Results.Json(new JsonObject { ["items"] = new JsonArray(items.ToArray()) });

        /// <summary>16-point compass abbreviation (n, nne, ...) of the bearing from one point to another.</summary>
        static string CompassPoint(Point from, Point to)
        {
            var dy = to.Y - from.Y;
            var dx = (to.X - from.X) * Math.Cos(from.Y * Math.PI / 180);
            var bearing = (Math.Atan2(dx, dy) * 180 / Math.PI + 360) % 360;
            var names = new[] { "n", "nne", "ne", "ene", "e", "ese", "se", "sse", "s", "ssw", "sw", "wsw", "w", "wnw", "nw", "nnw" };
            return names[(int)Math.Round(bearing / 22.5) % 16];
        }

        public void MapFlights(WebApplication app)
        {
            var user = Group(app, true);

            Plan? UserPlan(HttpContext c, string id) => _plans.TryGetValue(id, out var p) && p.UserId == Sub(c) ? p : null;
            Flight? UserFlight(HttpContext c, string id) => _flights.TryGetValue(id, out var f) && f.UserId == Sub(c) ? f : null;

            user.MapPost("/flightapprovals", async (HttpContext c) =>
            {
                if (await Json.Read(c.Request) is not JsonObject body || body.Node("flightParts") is not JsonArray parts)
                {
                    return Json.Error(400, "a plan with flightParts is needed");
                }
                var partsCopy = (JsonArray)parts.DeepClone();
                if (Invalid(partsCopy) is { } problem)
                {
                    return Json.Error(400, problem);
                }
                lock (Gate)
                {
                    var plan = new Plan { Id = NewId(), UserId = Sub(c), Created = DateTime.UtcNow, Request = body, Parts = partsCopy };
                    plan.Approvals = WorkOutApprovals(plan.Area, plan.MaxAltitude, plan.Approvals);
                    if (body.Bool("createFlightAlert"))
                    {
                        plan.AlertSubscriptionId = NewId();
                        plan.AlertsEnabled = true;
                    }
                    _plans[plan.Id] = plan;
                    UpdateOrder(plan);
                    return Results.Json(CreateAnswer(plan));
                }
            });

            // Only what the request carries changes (single-part plans: the first part); approvals are worked out again.
            user.MapPatch("/flightapprovals/{id}", async (HttpContext c, string id) =>
            {
                var body = await Json.Read(c.Request);
                lock (Gate)
                {
                    if (UserPlan(c, id) is not { } plan)
                    {
                        return Json.Error(404, "no such plan");
                    }
                    if (plan.Cancelled || plan.Completed)
                    {
                        return Json.Error(409, "the plan is " + PlanStatus(plan).ToLowerInvariant());
                    }
                    var parts = (JsonArray)plan.Parts.DeepClone();
                    var part = (JsonObject)parts[0]!;
                    if (body.Node("geography") is { } geography)
                    {
                        part["geography"] = geography.DeepClone();
                    }
                    if (body.Num("maxAltitude") is { } altitude)
                    {
                        part["maxAltitude"] = altitude;
                    }
                    foreach (var name in new[] { "start", "end" })
                    {
                        if (body.Time(name) is { } time)
                        {
                            part[name] = Json.Iso(time);
                        }
                    }
                    if (Invalid(parts) is { } problem)
                    {
                        return Json.Error(400, problem);
                    }
                    plan.Parts = parts;
                    plan.Approvals = WorkOutApprovals(plan.Area, plan.MaxAltitude, plan.Approvals);
                    UpdateOrder(plan);
                    return Results.Json(CreateAnswer(plan));
                }
            });

            user.MapGet("/flightapprovals", (HttpContext c, string? flightAlertSubscriptionId) =>
            {
                lock (Gate)
                {
                    return Results.Json(new JsonArray(_plans.Values
                        .Where(p => p.UserId == Sub(c) && (string.IsNullOrEmpty(flightAlertSubscriptionId) || p.AlertSubscriptionId == flightAlertSubscriptionId))
                        .OrderByDescending(p => p.Start).Select(p => (JsonNode)PlanJson(p)).ToArray()));
                }
            });

            foreach (var path in new[] { "/flightapprovals/{id}", "/flightapprovals/{id}/summary" })
            {
                user.MapGet(path, (HttpContext c, string id) =>
                {
                    lock (Gate)
                    {
                        return UserPlan(c, id) is { } plan ? Results.Json(PlanJson(plan)) : Json.Error(404, "no such plan");
                    }
                });
            }

            // Cancelling or completing a plan ends its flight.
            user.MapPost("/flightapprovals/{id}/{action:regex(^(cancel|complete)$)}", (HttpContext c, string id, string action) =>
            {
                lock (Gate)
                {
                    if (UserPlan(c, id) is not { } plan)
                    {
                        return Json.Error(404, "no such plan");
                    }
                    if (plan.Cancelled || plan.Completed)
                    {
                        return Json.Error(409, "the plan is already " + PlanStatus(plan).ToLowerInvariant());
                    }
                    if (action == "complete" && ApprovalState(plan) is not ("Approved" or "NotRequired"))
                    {
                        return Json.Error(409, "a plan whose approvals are not all given cannot be completed");
                    }
                    if (OpenFlight(plan) is { } flight)
                    {
                        flight.Completed = DateTime.UtcNow;
                    }
                    plan.Cancelled = action == "cancel";
                    plan.Completed = action == "complete";
                    UpdateOrder(plan);
                    return Results.Json(PlanJson(plan));
                }
            });

            user.MapPut("/flightapprovals/{id}/flightAlertDefinition", async (HttpContext c, string id) =>
            {
                var body = await Json.Read(c.Request);
                lock (Gate)
                {
                    if (UserPlan(c, id) is not { } plan)
                    {
                        return Json.Error(404, "no such plan");
                    }
                    plan.AlertSubscriptionId ??= NewId();
                    plan.AlertsEnabled = body.Bool("enabled");
                    return Results.Json(new { id = plan.AlertSubscriptionId, enabled = plan.AlertsEnabled });
                }
            });

            // The approvals an area would need at any height (the body is a GeoJSON geometry).
            user.MapPost("/flightapprovals/zone-approvals", async (HttpContext c) =>
            {
                if (ToGeometry(await Json.Read(c.Request)) is not { } area)
                {
                    return Json.Error(400, "a GeoJSON geometry is needed");
                }
                lock (Gate)
                {
                    return Results.Json(new JsonArray(WorkOutApprovals(area, double.MaxValue, new List<Approval>()).Select(a => (JsonNode)ApprovalJson(a, null)).ToArray()));
                }
            });

            user.MapPost("/flightapprovals/preview", async (HttpContext c) =>
            {
                var body = await Json.Read(c.Request);
                if (ToGeometry(body.Node("geography")) is not { } area)
                {
                    return Json.Error(400, "geography is needed");
                }
                lock (Gate)
                {
                    var approvals = WorkOutApprovals(area, body.Num("maxAltitude") ?? double.MaxValue, new List<Approval>());
                    var preview = new Plan { Approvals = approvals };
                    return Results.Json(new JsonObject
                    {
                        ["state"] = ApprovalState(preview),
                        ["approvals"] = new JsonArray(approvals.Select(a => (JsonNode)ApprovalJson(a, null)).ToArray()),
                        ["rateCards"] = new JsonArray(approvals.Where(a => a.Zone.ApprovalRateCard != null).Select(a => (JsonNode)new JsonObject
                        {
                            ["zoneId"] = a.Zone.Id,
                            ["zoneName"] = a.Zone.Name,
                            ["rateCard"] = a.Zone.ApprovalRateCard!.DeepClone()
                        }).ToArray())
                    });
                }
            });

            user.MapGet("/flightapprovals/{id}/aircraft", (HttpContext c, string id) =>
            {
                lock (Gate)
                {
                    return UserPlan(c, id) is not { } plan ? Json.Error(404, "no such plan")
                        : Results.Json(new JsonObject
                        {
                            ["position"] = plan.Aircraft is { } a ? new JsonObject { ["pos"] = new JsonObject { ["lat"] = a.Y, ["lng"] = a.X } } : null
                        });
                }
            });

            user.MapGet("/flightplan-flights", (HttpContext c, string? start, string? end) =>
            {
                var from = Json.Time(start) ?? DateTime.MinValue;
                var to = Json.Time(end) ?? DateTime.MaxValue;
                lock (Gate)
                {
                    return Paged(_plans.Values.Where(p => p.UserId == Sub(c) && p.End >= from && p.Start <= to)
                        .OrderByDescending(p => p.Start)
                        .Select(p => new JsonObject
                        {
                            ["flightPlan"] = PlanJson(p),
                            ["flight"] = _flights.Values.Where(f => f.PlanId == p.Id).OrderBy(f => f.Completed == null).ThenBy(f => f.Started).LastOrDefault() is { } f ? FlightJson(f) : null
                        }));
                }
            });

            // Refused for an unverified account, a plan not (or no longer) to be flown, or while another flight is open.
            user.MapPost("/flight/v2/flights", async (HttpContext c) =>
            {
                var body = await Json.Read(c.Request);
                lock (Gate)
                {
                    if (UserPlan(c, body.Str("flightPlanId") ?? "") is not { } plan)
                    {
                        return Json.Error(404, "no such plan");
                    }
                    if (!IsVerified(c))
                    {
                        return Json.Error(403, "the account is not verified");
                    }
                    var now = DateTime.UtcNow;
                    var refusal = plan.Cancelled || plan.Completed ? "the plan is " + PlanStatus(plan).ToLowerInvariant()
                        : now > plan.End ? "the plan's time window has passed"
                        : now < plan.Start.AddMinutes(-30) ? "the plan starts more than 30 minutes from now"
                        : ApprovalState(plan) is "Rejected" or "Rescinded" ? "the plan's approval was refused"
                        : _flights.Values.Any(f => f.UserId == Sub(c) && f.Completed == null) ? "another flight is active"
                        : null;
                    if (refusal != null)
                    {
                        return Json.Error(409, refusal);
                    }
                    var flight = new Flight { Id = NewId(), PlanId = plan.Id, UserId = Sub(c), Started = now };
                    _flights[flight.Id] = flight;
                    return Results.Json(FlightJson(flight));
                }
            });

            user.MapGet("/flight/v2/flights", (HttpContext c, string? flightPlanId) =>
            {
                lock (Gate)
                {
                    return Paged(_flights.Values.Where(f => f.UserId == Sub(c) && (flightPlanId == null || f.PlanId == flightPlanId))
                        .OrderBy(f => f.Started).Select(FlightJson));
                }
            });

            user.MapGet("/flight/v2/flights/incomplete", (HttpContext c) =>
            {
                lock (Gate)
                {
                    return Paged(_flights.Values.Where(f => f.UserId == Sub(c) && f.Completed == null).OrderBy(f => f.Started).Select(FlightJson));
                }
            });

            user.MapGet("/flight/v2/flights/{id}", (HttpContext c, string id) =>
            {
                lock (Gate)
                {
                    return UserFlight(c, id) is { } f ? Results.Json(FlightJson(f)) : Json.Error(404, "no such flight");
                }
            });

            user.MapPut("/flight/v2/flights/{id}/state", async (HttpContext c, string id) =>
            {
                var value = (await Json.Read(c.Request)).Node("airborneState").Str("value");
                lock (Gate)
                {
                    if (UserFlight(c, id) is not { } f)
                    {
                        return Json.Error(404, "no such flight");
                    }
                    if (value is not ("Airborne" or "Landed"))
                    {
                        return Json.Error(400, "airborneState.value is Airborne or Landed");
                    }
                    if (f.Completed != null)
                    {
                        return Json.Error(409, "the flight is completed");
                    }
                    f.Airborne = value;
                    return Results.Json(FlightJson(f));
                }
            });

            user.MapDelete("/flight/v2/flights/{id}", (HttpContext c, string id) =>
            {
                lock (Gate)
                {
                    if (UserFlight(c, id) is not { } f)
                    {
                        return Json.Error(404, "no such flight");
                    }
                    if (f.Completed != null)
                    {
                        return Json.Error(409, "the flight is already completed");
                    }
                    f.Completed = DateTime.UtcNow;
                    f.Emergency = null;
                    return Results.Json(FlightJson(f));
                }
            });

            user.MapPost("/flight/v2/flights/{id}/emergency", async (HttpContext c, string id) =>
            {
                var body = await Json.Read(c.Request);
                lock (Gate)
                {
                    if (UserFlight(c, id) is not { } f)
                    {
                        return Json.Error(404, "no such flight");
                    }
                    if (f.Completed != null || f.Emergency != null)
                    {
                        return Json.Error(409, f.Completed != null ? "the flight is completed" : "an emergency is already declared");
                    }
                    f.Emergency = new JsonObject { ["reasonId"] = body.Str("reasonId"), ["reason"] = body.Str("reason"), ["declaredAt"] = Json.Iso(DateTime.UtcNow) };
                    Console.Error.WriteLine($"emergency declared for flight {f.Id}: {body.Str("reasonId")} ({body.Str("reason")})");
                    return Results.Json(FlightJson(f));
                }
            });

            user.MapDelete("/flight/v2/flights/{id}/emergency", (HttpContext c, string id) =>
            {
                lock (Gate)
                {
                    if (UserFlight(c, id) is not { } f)
                    {
                        return Json.Error(404, "no such flight");
                    }
                    if (f.Emergency == null)
                    {
                        return Json.Error(409, "no emergency is declared");
                    }
                    f.Emergency = null;
                    return Results.Json(FlightJson(f));
                }
            });

            user.MapGet("/flight/v2/instructions", (HttpContext c, string? flightId, string? instructorIds) =>
            {
                var instructors = instructorIds?.Split(',', StringSplitOptions.RemoveEmptyEntries);
                lock (Gate)
                {
                    return Paged(_instructions.Where(i => UserFlight(c, i.FlightId) != null && (flightId == null || i.FlightId == flightId)
                            && (instructors == null || instructors.Contains(i.InstructorId)))
                        .Select(InstructionJson));
                }
            });

            user.MapGet("/flight/v2/instructions/{id}", (HttpContext c, string id) =>
            {
                lock (Gate)
                {
                    return _instructions.FirstOrDefault(i => i.Id == id && UserFlight(c, i.FlightId) != null) is { } found
                        ? Results.Json(InstructionJson(found)) : Json.Error(404, "no such instruction");
                }
            });

            user.MapPut("/flight/v2/instructions/{id}/{answer:regex(^(accept|reject)$)}", (HttpContext c, string id, string answer) =>
            {
                lock (Gate)
                {
                    if (_instructions.FirstOrDefault(i => i.Id == id && UserFlight(c, i.FlightId) != null) is not { } found)
                    {
                        return Json.Error(404, "no such instruction");
                    }
                    if (found.Accepted != null)
                    {
                        return Json.Error(409, "the instruction is already answered");
                    }
                    found.Accepted = answer == "accept";
                    found.AcknowledgedAt = DateTime.UtcNow;
                    return Results.Json(InstructionJson(found));
                }
            });

            user.MapGet("/v1/mobile/alerts/{subscriptionId}", (HttpContext c, string subscriptionId) =>
            {
                lock (Gate)
                {
                    if (!_plans.Values.Any(p => p.UserId == Sub(c) && p.AlertSubscriptionId == subscriptionId))
                    {
                        return Json.Error(404, "no such alert subscription");
                    }
                    return Results.Json(_alerts.Where(a => a.SubscriptionId == subscriptionId).Select(a => new
                    {
                        nameOfAlertingItem = a.Name,
                        alertMsg = a.Message,
                        compassPointToClosestPoint = a.CompassPoint,
                        headingDegrees = a.Heading,
                        expectedArrivalUtc = a.ExpectedArrival is { } t ? Json.Iso(t) : null,
                        point = new { lat = a.Lat, lng = a.Lng }
                    }).ToList());
                }
            });

            // The operator's side (no token): instructions to a flight, approval decisions, traffic alerts, aircraft positions.
            app.MapPost("/operator/instructions", async (HttpRequest request) =>
            {
                var body = await Json.Read(request);
                lock (Gate)
                {
                    if (!_flights.TryGetValue(body.Str("flightId") ?? "", out var f))
                    {
                        return Json.Error(404, "no such flight");
                    }
                    if (f.Completed != null || string.IsNullOrWhiteSpace(body.Str("instruction")))
                    {
                        return Json.Error(f.Completed != null ? 409 : 400, f.Completed != null ? "the flight is completed" : "instruction text is needed");
                    }
                    var instruction = new Instruction
                    {
                        Id = NewId(), FlightId = f.Id, Text = body.Str("instruction")!, InstructorId = body.Str("instructorId") ?? "operator", IssuedAt = DateTime.UtcNow
                    };
                    _instructions.Add(instruction);
                    var pushed = Push(f.UserId, new() { ["message"] = instruction.Text, ["alertId"] = "Instruction", ["instructionId"] = instruction.Id, ["flightId"] = f.Id, ["flightPlanId"] = f.PlanId });
                    var answer = InstructionJson(instruction);
                    answer["pushedTo"] = new JsonArray(pushed.Select(t => (JsonNode)t).ToArray());
                    return Results.Json(answer, statusCode: 201);
                }
            });

            app.MapPost("/operator/approvals", (string flightPlanId, string zoneId, string decision, string? comment) =>
            {
                lock (Gate)
                {
                    var approval = _plans.GetValueOrDefault(flightPlanId)?.Approvals.FirstOrDefault(a => a.Zone.Id == zoneId);
                    var state = decision switch { "approve" => "Approved", "reject" => "Rejected", "rescind" => "Rescinded", _ => null };
                    if (approval == null || state == null)
                    {
                        return Json.Error(approval == null ? 404 : 400, approval == null ? "no such approval" : "decision is approve, reject or rescind");
                    }
                    var plan = _plans[flightPlanId];
                    (approval.State, approval.DecidedAt, approval.Comment) = (state, DateTime.UtcNow, comment);
                    UpdateOrder(plan);
                    Push(plan.UserId, new() { ["message"] = $"{approval.Zone.Name}: {state} for {plan.Name}", ["alertId"] = "Approval", ["flightPlanId"] = plan.Id });
                    return Results.Json(PlanJson(plan));
                }
            });

            // A traffic alert for a plan with alerts on; without a message one is written from where the traffic is.
            app.MapPost("/operator/alerts", async (HttpRequest request) =>
            {
                var body = await Json.Read(request);
                lock (Gate)
                {
                    var plan = _plans.Values.FirstOrDefault(p => p.Id == body.Str("flightPlanId") || (p.AlertSubscriptionId != null && p.AlertSubscriptionId == body.Str("subscriptionId")));
                    if (plan == null || body.Num("lat") is not { } lat || body.Num("lng") is not { } lng)
                    {
                        return Json.Error(plan == null ? 404 : 400, plan == null ? "no such plan or subscription" : "lat and lng are needed");
                    }
                    if (!plan.AlertsEnabled || plan.AlertSubscriptionId == null)
                    {
                        return Json.Error(409, "airspace alerts are off for this plan");
                    }
                    var traffic = Factory.CreatePoint(new Coordinate(lng, lat));
                    var area = plan.Area;
                    var compass = CompassPoint(area.Centroid, traffic);
                    var nauticalMiles = area.Distance(traffic) * 60;
                    var name = body.Str("name") ?? "Aircraft";
                    var alert = new AirspaceAlert
                    {
                        SubscriptionId = plan.AlertSubscriptionId, Name = name, CompassPoint = compass, Lat = lat, Lng = lng,
                        Heading = (int?)body.Num("headingDegrees"),
                        ExpectedArrival = body.Num("etaSeconds") is { } eta ? DateTime.UtcNow.AddSeconds(eta) : null,
                        Message = body.Str("message")
                            ?? $"AIRCRAFT ALERT: {name} within {Math.Ceiling(nauticalMiles)} NM of your flight\r\nExpected to pass {compass.ToUpperInvariant()} to {plan.Name}.\r\nSent: {DateTime.UtcNow:dd/MM/yy HH:mm} UTC"
                    };
                    _alerts.Add(alert);
                    Push(plan.UserId, new() { ["message"] = alert.Message.Split("\r\n")[0], ["alertId"] = plan.AlertSubscriptionId, ["flightPlanId"] = plan.Id });
                    return Results.Json(new { subscriptionId = alert.SubscriptionId, message = alert.Message, compassPoint = compass }, statusCode: 201);
                }
            });

            app.MapPost("/operator/aircraft", (string flightPlanId, double lat, double lng) =>
            {
                lock (Gate)
                {
                    if (!_plans.TryGetValue(flightPlanId, out var plan))
                    {
                        return Json.Error(404, "no such plan");
                    }
                    plan.Aircraft = Factory.CreatePoint(new Coordinate(lng, lat));
                    return Results.Json(PlanJson(plan));
                }
            });
        }
    }
}
