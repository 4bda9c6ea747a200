// Stand-in for the backend's map data service: the zones of mapdata.geojson filtered by the requested box, the tower advisories report and rate cards; GeoJSON to geometry.
using System.Globalization;
using System.Text.Json.Nodes;
using NetTopologySuite.Geometries;
using NetTopologySuite.Utilities;

namespace StandIn.Server
{
    /// <summary>A zone of the data file: its feature as written, its area (a circle for a point with a radius) and what the rules read.</summary>
    sealed class Zone
    {
        public string Id = "", Name = "", Category = "", DetailedCategory = "";
        public string? Approval;
        public double LowerLimit, HazardFactor;
        public bool ManualPermission;
        public JsonObject Feature = new();
        public Geometry Area = Polygon.Empty;
        public List<JsonNode> RateCards = new();
        public JsonNode? ApprovalRateCard;
    }

    partial class State
    {
        static readonly GeometryFactory Factory = new(new PrecisionModel(), 4326);
        readonly List<Zone> _zones = new();
        List<JsonObject> _places = new(), _weather = new();

        void LoadZones()
        {
            var root = JsonNode.Parse(File.ReadAllText(O.Data), Json.Nodes);
            foreach (var feature in root.Node("features")!.AsArray().OfType<JsonObject>())
            {
                var p = feature.Node("properties");
                var cards = p.Node("utmStatus").Node("rateCards") as JsonObject;
                var zone = new Zone
                {
                    Id = feature.Str("id") ?? throw new InvalidDataException("a zone without an id"),
                    Name = p.Str("name") ?? "",
                    Category = p.Str("category") ?? "",
                    DetailedCategory = p.Str("detailedCategory") ?? "",
                    Approval = p.Str("approval"),
                    LowerLimit = p.Num("lowerLimitMeters") ?? 0,
                    HazardFactor = p.Num("hazardFactor") ?? 0,
                    ManualPermission = p.Bool("manualPermission"),
                    Feature = feature,
                    Area = ToGeometry(feature) ?? throw new InvalidDataException($"zone {feature.Str("id")} has no geometry"),
                    RateCards = cards?.SelectMany(c => c.Value!.AsArray()).OfType<JsonNode>().ToList() ?? new(),
                    ApprovalRateCard = (cards?["flight-plan-approvals"] as JsonArray)?.FirstOrDefault()
                };
                _zones.Add(zone);
            }
            _places = (root.Node("places") as JsonArray)?.OfType<JsonObject>().ToList() ?? new();
            _weather = (root.Node("weather") as JsonArray)?.OfType<JsonObject>().ToList() ?? new();
        }

        /// <summary>
        /// A GeoJSON feature or geometry as written by the app (Newtonsoft) or the data file. A point
        /// whose feature has a "radius" (metres) is the circle around it.
        /// </summary>
        public static Geometry? ToGeometry(JsonNode? node)
        {
            var isFeature = string.Equals(node.Str("type"), "Feature", StringComparison.OrdinalIgnoreCase);
            var shape = Shape(isFeature ? node.Node("geometry") : node);
            var radius = isFeature ? node.Node("properties").Num("radius") : null;
            return shape is Point p && radius > 0 ? Circle(p, radius.Value) : shape;
        }

        static Geometry? Shape(JsonNode? g)
        {
            var c = g.Node("coordinates");
            switch (g.Str("type")?.ToLowerInvariant())
            {
                case "point": return Factory.CreatePoint(Coordinate(c));
                case "linestring": return Factory.CreateLineString(Coordinates(c));
                case "polygon": return Polygon(c);
                case "multipolygon": return Factory.CreateMultiPolygon(c!.AsArray().Select(Polygon).ToArray());
                case "geometrycollection":
                    return Factory.CreateGeometryCollection(g.Node("geometries")!.AsArray().Select(Shape).OfType<Geometry>().ToArray()).Union();
                default: return null;
            }
        }

        static Coordinate Coordinate(JsonNode? c) => new(c![0]!.GetValue<double>(), c[1]!.GetValue<double>());

        static Coordinate[] Coordinates(JsonNode? c) => c!.AsArray().Select(Coordinate).ToArray();

        static Polygon Polygon(JsonNode? rings)
        {
            var closed = rings!.AsArray().Select(r =>
            {
                var points = Coordinates(r).ToList();
                if (!points[0].Equals2D(points[^1]))
                {
                    points.Add(points[0]);
                }
                return Factory.CreateLinearRing(points.ToArray());
            }).ToArray();
            return Factory.CreatePolygon(closed[0], closed.Skip(1).ToArray());
        }

        static Geometry Circle(Point centre, double metres)
        {
            var shape = new GeometricShapeFactory(Factory)
            {
                NumPoints = 48,
                Centre = centre.Coordinate,
                Width = 2 * metres / (111320 * Math.Cos(centre.Y * Math.PI / 180)),
                Height = 2 * metres / 110574
            };
            return shape.CreateEllipse();
        }

        static Geometry Box(double n, double e, double s, double w) => Factory.ToGeometry(new Envelope(w, e, s, n));

        static string HazardName(double factor) => factor >= 60 ? "High" : factor >= 40 ? "Medium" : factor >= 20 ? "Low" : "None";

        public void MapGeo(WebApplication app)
        {
            var anyToken = Group(app, false);

            // The zones that touch the box, less the excluded categories; "include=flight_report" adds the
            // flight plans not yet over (the caller's marked isOwner).
            anyToken.MapGet("/v2/mapdata/geojson", (HttpContext c, double n, double e, double s, double w, string? include, string? exclude) =>
            {
                var box = Box(n, e, s, w);
                var included = (include ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var excluded = (exclude ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var features = new JsonArray();
                foreach (var zone in _zones.Where(z => !excluded.Contains(z.Category) && !excluded.Contains(z.DetailedCategory) && z.Area.Intersects(box)))
                {
                    features.Add(zone.Feature.DeepClone());
                }
                if (included.Contains("flight_report") && !excluded.Contains("flight_report"))
                {
                    lock (Gate)
                    {
                        foreach (var plan in OpenPlans().Where(p => p.Area.Intersects(box)))
                        {
                            foreach (var feature in PlanFeatures(plan, Sub(c)))
                            {
                                features.Add(feature);
                            }
                        }
                    }
                }
                return Results.Json(new JsonObject
                {
                    ["type"] = "FeatureCollection",
                    ["features"] = features,
                    ["isCompleteData"] = true,
                    ["excludedData"] = new JsonArray()
                });
            });

            // The hazards of the box: each zone with its data file's factor, drone flights (open plans) as 20;
            // per category and overall the highest. The weather is the data file's for the area holding the box's centre (none outside them).
            anyToken.MapPost("/ops/tower/report", async (HttpRequest request) =>
            {
                var body = await Json.Read(request);
                var bounds = body.Node("flight").Node("bounds");
                if (bounds.Node("sw").Num("lat") is not { } s || bounds.Node("sw").Num("lng") is not { } w
                    || bounds.Node("ne").Num("lat") is not { } n || bounds.Node("ne").Num("lng") is not { } e)
                {
                    return Json.Error(400, "flight.bounds with sw and ne (lat, lng) is needed");
                }
                var types = (body.Node("types") as JsonArray)?.Select(t => t?.ToString()).ToList() ?? new List<string?> { "advisories" };
                var box = Box(n, e, s, w);
                var found = _zones.Where(z => z.Area.Intersects(box))
                    .Select(z => (z.Id, z.Name, z.Category, z.DetailedCategory, Factor: z.HazardFactor)).ToList();
                lock (Gate)
                {
                    found.AddRange(OpenPlans().Where(p => p.Area.Intersects(box))
                        .Select(p => ("flight_report:" + p.Id, p.Name ?? "Drone flight", "flightReport", "type:flight_report", 20.0)));
                }
                var overall = found.Count == 0 ? 0 : found.Max(f => f.Factor);
                var advisories = new
                {
                    summary = new
                    {
                        overall = new { hazardFactorName = HazardName(overall), hazardFactor = overall },
                        categories = found.GroupBy(f => f.Category).ToDictionary(g => g.Key,
                            g => new { hazardFactorName = HazardName(g.Max(f => f.Factor)), hazardFactor = g.Max(f => f.Factor) })
                    },
                    features = found.Select(f => new
                    {
                        id = f.Id, name = f.Name, category = f.Category, detailedCategory = f.DetailedCategory,
                        hazardFactorName = HazardName(f.Factor), hazardFactor = f.Factor
                    })
                };
                var weather = _weather.FirstOrDefault(a => Box(a.Num("n") ?? 0, a.Num("e") ?? 0, a.Num("s") ?? 0, a.Num("w") ?? 0).Contains(box.Centroid));
                return Results.Json(new
                {
                    advisories = types.Contains("advisories") ? advisories : null,
                    weather = types.Contains("weather") && weather != null ? new { forecast = new { current = weather["current"], upcoming = weather["upcoming"] } } : null
                });
            });

            // The zones and the data file's places whose names hold the text, the closest match first, as the geocoder answers.
            anyToken.MapGet("/v1/search/place", (string? q) =>
            {
                static string F(double d) => d.ToString(CultureInfo.InvariantCulture);
                var text = q?.Trim() ?? "";
                var named = _zones.Select(z => (z.Id, z.Name, Type: z.DetailedCategory, z.Area))
                    .Concat(_places.Select(p => (Id: "place:" + p.Str("name"), Name: p.Str("name") ?? "", Type: "place",
                        Area: (Geometry)Factory.CreatePoint(new Coordinate(p.Num("lon") ?? 0, p.Num("lat") ?? 0)))));
                return Results.Json(named.Where(p => text.Length > 0 && p.Name.Contains(text, StringComparison.OrdinalIgnoreCase))
                    .Select(p => (p, Importance: (float)text.Length / p.Name.Length, At: p.Area.Centroid, Box: p.Area.EnvelopeInternal))
                    .OrderByDescending(p => p.Importance)
                    .Select(p => new
                    {
                        place_id = p.p.Id, lat = F(p.At.Y), lon = F(p.At.X), display_name = p.p.Name, type = p.p.Type, importance = p.Importance,
                        boundingbox = new[] { F(p.Box.MinY), F(p.Box.MaxY), F(p.Box.MinX), F(p.Box.MaxX) }
                    }));
            });

            anyToken.MapGet("/v2/mapdata/rate-cards/{id}", (string id) =>
                _zones.SelectMany(z => z.RateCards).FirstOrDefault(r => r.Str("id") == id) is { } card
                    ? Results.Json(card.DeepClone())
                    : Json.Error(404, "no such rate card"));

            // A zone's public contact: its data file's "contact" (name, email, phone numbers), empty when it has none.
            anyToken.MapGet("/v1/zones/{id}/public/contact", (string id) =>
                _zones.FirstOrDefault(z => z.Id == id) is { } zone
                    ? Results.Json(zone.Feature.Node("properties").Node("contact")?.DeepClone() ?? new JsonObject())
                    : Json.Error(404, "no such zone"));
        }
    }
}
