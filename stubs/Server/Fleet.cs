// Stands in for the fleet server's store: reads data.json and derives tracks, events and totals from it.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Server;

public record Point(long Id, DateTime Time, double Lat, double Lon, double Velocity, double Direction, bool Ignition, double Fuel, double Odometer)
{
    // Track event names: engine off is a stop, engine on at zero speed is velocity0.
    public string Kind => !Ignition ? "stop" : Velocity > 0 ? "motion" : "velocity0";
}

// A run cut to a range: from Start (its first point or the range's start) to End; Begin is the point in force at Start.
public record Segment(string Type, Point Begin, Point EndPoint, DateTime Start, DateTime End);

public record Totals(double Mileage, double MovementSeconds, double IdleSeconds, double Filling, double Drain,
    double Consumption, double IdleFuel, double MaxSpeed)
{
    public double WorkingSeconds => MovementSeconds + IdleSeconds;
    public double MovementFuel => Consumption - IdleFuel;
    public double AverageSpeed => MovementSeconds > 0 ? Mileage / (MovementSeconds / 3600) : 0;
    public double Per100(double fuel) => Mileage > 0 ? fuel / Mileage * 100 : 0;
    public double PerHour(double fuel, double seconds) => seconds > 0 ? fuel / (seconds / 3600) : 0;
}

public class Fleet
{
    public JsonObject Data { get; }

    // "Today" of the data file: every time in it is a day offset from this date.
    public DateTime Today { get; } = DateTime.UtcNow.Date;

    private readonly Dictionary<int, List<Point>> _tracks = new();

    // What each refuel or drain of the file put into or took out of the tank when the track applied it.
    private readonly Dictionary<JsonObject, double> _volumes = new();

    /// <summary>
    /// A car with "copies" stands for that many more of its kind, each with the next id and its day
    /// shifted by an even share of 24 hours, so a long list pages and some car is always on the road.
    /// </summary>
    public Fleet(string path)
    {
        Data = JsonNode.Parse(File.ReadAllText(path)).AsObject();
        var cars = Data["cars"].AsArray();
        foreach (var car in cars.Where(c => c["copies"] != null).ToList())
            for (int k = 1, n = (int)car["copies"]; k <= n; k++)
            {
                var copy = car.DeepClone().AsObject();
                copy.Remove("copies");
                copy["id"] = (int)car["id"] + k;
                copy["shift"] = k * 1440 / (n + 1);
                foreach (var key in new[] { "regNumber", "vin", "inventoryNumber" })
                    copy[key] = ((string)car[key]).Replace($"{car["id"]}", $"{copy["id"]}");
                cars.Add(copy);
            }
    }

    public DateTime At(string relative)
    {
        var parts = relative.Split(' ');
        return Today.AddDays(int.Parse(parts[0])).Add(TimeSpan.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    public IEnumerable<JsonObject> List(string name) => Data[name].AsArray().Select(n => n.AsObject());

    public IEnumerable<JsonObject> Own(string name, int account) => List(name).Where(o => (int)o["account"] == account);

    public JsonObject Find(string name, int account, int id) => Own(name, account).FirstOrDefault(o => (int)o["id"] == id);

    public static double Km(double lat1, double lon1, double lat2, double lon2)
    {
        double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
        var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>The car's points up to now: each track day runs the car's trips (3 idle minutes, one point a minute while moving, then parked).</summary>
    public List<Point> Track(JsonObject car)
    {
        var id = (int)car["id"];
        lock (_tracks)
        {
            if (!_tracks.TryGetValue(id, out var points))
                _tracks[id] = points = Build(car, id);
            var now = DateTime.UtcNow;
            return points.Where(p => p.Time <= now).ToList();
        }
    }

    private List<Point> Build(JsonObject car, int id)
    {
        var places = List("places").ToArray();
        var events = List("events").Where(e => (int)e["car"] == id).ToList();
        var refills = events.Where(e => e["volume"] != null)
            .Select(e => (At: At((string)e["at"]), Volume: (string)e["type"] == "drain" ? -(double)e["volume"] : (double)e["volume"], Event: e))
            .OrderBy(e => e.At).ToList();
        double tank = (double)car["tank"], fuel = tank * 0.8, odometer = (double)car["odometer"];
        var points = new List<Point>();
        void Add(DateTime t, double lat, double lon, double v, double dir, bool ignition)
        {
            while (refills.Count > 0 && refills[0].At <= t)
            {
                var before = fuel;
                fuel = Math.Clamp(fuel + refills[0].Volume, 0, tank);
                _volumes[refills[0].Event] = Math.Round(Math.Abs(fuel - before), 2);
                refills.RemoveAt(0);
            }
            var speeding = events.FirstOrDefault(e => e["maxSpeed"] != null && At((string)e["at"]) <= t && t < At((string)e["at"]).AddMinutes((int)e["minutes"]));
            if (speeding != null && v > 0)
                v = (double)speeding["maxSpeed"];
            points.Add(new Point(new DateTimeOffset(t).ToUnixTimeSeconds() / 60 * 1000 + id, t, Math.Round(lat, 6), Math.Round(lon, 6),
                Math.Round(v, 1), Math.Round(dir), ignition, Math.Round(fuel, 1), Math.Round(odometer, 2)));
        }
        for (var day = 1 - (int)Data["trackDays"]; day <= 0; day++)
            foreach (var trip in car["trips"].AsArray())
            {
                var start = Today.AddDays(day).Add(TimeSpan.Parse((string)trip[0], CultureInfo.InvariantCulture)).AddMinutes((int?)car["shift"] ?? 0);
                int minutes = (int)trip[1];
                var from = places[(int)trip[2]];
                var to = places[(int)trip[3]];
                double lat1 = (double)from["lat"], lon1 = (double)from["lon"], lat2 = (double)to["lat"], lon2 = (double)to["lon"];
                var km = Km(lat1, lon1, lat2, lon2);
                var dir = (Math.Atan2(lon2 - lon1, lat2 - lat1) * 180 / Math.PI + 360) % 360;
                for (var i = 0; i < 3; i++)
                {
                    Add(start.AddMinutes(i), lat1, lon1, 0, dir, true);
                    fuel = Math.Max(0, fuel - (double)car["idlePerHour"] / 60);
                }
                for (var i = 1; i <= minutes; i++)
                {
                    odometer += km / minutes;
                    fuel = Math.Max(0, fuel - km / minutes * (double)car["fuelPer100"] / 100);
                    // A moving fix lies short of the place: only a standing car reports the place itself. It keeps about
                    // 20 m right of the line between the places, so a way back does not repeat the way out's points.
                    Add(start.AddMinutes(2 + i), lat1 + (lat2 - lat1) * (i - 0.5) / minutes - Math.Sin(dir * Math.PI / 180) * 0.0002,
                        lon1 + (lon2 - lon1) * (i - 0.5) / minutes + Math.Cos(dir * Math.PI / 180) * 0.0002, km / minutes * 60, dir, true);
                }
                Add(start.AddMinutes(3 + minutes), lat2, lon2, 0, dir, false);
            }
        return car["offlineFrom"] is JsonNode off ? points.Where(p => p.Time < At((string)off)).ToList() : points;
    }

    /// <summary>Runs of points of one kind (motion, velocity0, stop) that overlap the range, cut to it; each ends where the next begins.</summary>
    public List<Segment> Segments(List<Point> track, DateTime from, DateTime to, bool reporting)
    {
        var result = new List<Segment>();
        for (int i = 0, j; i < track.Count; i = j)
        {
            for (j = i + 1; j < track.Count && track[j].Kind == track[i].Kind; j++) { }
            // The last run ends at its last point, but a car still reporting that stands there is parked until now (or the range's end).
            var end = j < track.Count ? track[j].Time : reporting && track[i].Kind == "stop" ? (to < DateTime.UtcNow ? to : DateTime.UtcNow) : track[j - 1].Time;
            if (track[i].Time <= to && end > from)
            {
                // The part inside runs from the point in force at the range's start to the last point before its end.
                int b = i, e = j - 1;
                while (b < e && track[b + 1].Time <= from) b++;
                while (e > b && track[e].Time >= to) e--;
                result.Add(new Segment(track[i].Kind, track[b], track[e], track[i].Time > from ? track[i].Time : from, end < to ? end : to));
            }
        }
        return result;
    }

    /// <summary>What a refuel or drain put into or took out of the tank (its volume until the track applies it).</summary>
    public double Volume(JsonObject e)
    {
        lock (_tracks)
            return _volumes.GetValueOrDefault(e, (double)e["volume"]);
    }

    /// <summary>
    /// Totals over the points in the range; refuels and drains count in the range they happened in, fuel used is the level drop
    /// plus what refills put in minus what drains took between its first and last points.
    /// </summary>
    public Totals Sum(JsonObject car, DateTime from, DateTime to)
    {
        var points = Track(car).Where(p => p.Time >= from && p.Time <= to).ToList();
        if (points.Count == 0)
            return new Totals(0, 0, 0, 0, 0, 0, 0, 0);
        // The last point's run lasts until the next point, cut to the range's end, as Segments cuts runs. A point's odometer already
        // holds the minute driven to reach it, so a trip under way counts to the point it reports next; a silent car has none.
        Point next;
        lock (_tracks)
            next = _tracks[(int)car["id"]].FirstOrDefault(p => p.Time > points[^1].Time);
        var end = next == null ? points[^1].Time : next.Time < to ? next.Time : to;
        double moving = 0, idle = 0;
        for (var i = 0; i < points.Count; i++)
        {
            var seconds = ((i + 1 < points.Count ? points[i + 1].Time : end) - points[i].Time).TotalSeconds;
            if (points[i].Kind == "motion") moving += seconds;
            if (points[i].Kind == "velocity0") idle += seconds;
        }
        var refills = List("events").Where(e => (int)e["car"] == (int)car["id"] && e["volume"] != null).ToList();
        double Volumes(string type, DateTime first, DateTime last) =>
            refills.Where(e => (string)e["type"] == type && At((string)e["at"]) >= first && At((string)e["at"]) <= last).Sum(Volume);
        var now = DateTime.UtcNow;
        var until = to < now ? to : now;
        double filling = Volumes("fueling", from, until), drain = Volumes("drain", from, until);
        var consumption = Math.Max(0, points[0].Fuel - points[^1].Fuel
            + Volumes("fueling", points[0].Time, points[^1].Time) - Volumes("drain", points[0].Time, points[^1].Time));
        var idleFuel = Math.Min(consumption, idle / 3600 * (double)car["idlePerHour"]);
        return new Totals(Math.Round(points[^1].Odometer - points[0].Odometer, 2), moving, idle, filling, drain,
            Math.Round(consumption, 1), Math.Round(idleFuel, 1), points.Max(p => p.Velocity));
    }

    /// <summary>The name of the place nearest to the point, with the distance when it is not right there.</summary>
    public string Geocode(double lat, double lon)
    {
        var nearest = List("places").Select(p => (Name: (string)p["name"], Km: Km(lat, lon, (double)p["lat"], (double)p["lon"])))
            .OrderBy(p => p.Km).First();
        return nearest.Km < 0.5 ? nearest.Name : string.Format(CultureInfo.InvariantCulture, "{0:0.0} km from {1}", nearest.Km, nearest.Name);
    }
}
