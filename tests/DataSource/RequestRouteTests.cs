/*
 * Checks, for each request class, the wire format it produces and how it reads a canned answer.
 * The LoopbackServer records the method, decoded URL, Authorization, User-Agent and body, and each
 * test compares them with the expected strings before reading fields back from the typed result.
 * The interface given to Execute selects how the answer is read. Because the server also serves as
 * the token storage, authorized calls carry Bearer tok and test-agent/1.0. The fixed From and To
 * dates show how UTC bounds are written in paths and queries.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.DataSource.API;

namespace Lormenex.Mobile.Tests.DataSource;

/// <summary>
/// Each request class reaches its route with its query, body and token, and reads the JSON:API answer.
/// </summary>
public class RequestRouteTests
{
    /// <summary>
    /// Both dates are UTC, so they print with a Z suffix. To keeps its time of day, which shows up
    /// as 12:30:00Z.
    /// </summary>
    private static readonly DateTime From = new(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly DateTime To = new(2024, 5, 2, 12, 30, 0, DateTimeKind.Utc);

    [Fact]
    public async Task PagedListSendsPageQueryTokenAndUserAgentAndReadsMetaAndRelationships()
    {
        using var server = new LoopbackServer(200, """
            {"meta":{"totalCount":12},"data":[{"id":"5","type":"car","attributes":{"isHidden":0,"regNumber":"A123","vin":"V1"},
             "relationships":{"carType":{"data":{"id":"3","type":"carType"}}}}]}
            """);

        // The arguments 7, 10 and 20 appear in the URL below as the user id, page[offset] and
        // page[limit].
        var result = await new CarInformation(7, 10, 20, server, server, default).Execute<IObjectsData>();

        var seen = Assert.Single(server.Requests);
        Assert.Equal(("GET", "/v2.1/user/7/cars?page[offset]=10&page[limit]=20", "Bearer tok", "test-agent/1.0"),
            (seen.Method, seen.Url, seen.Authorization, seen.UserAgent));
        Assert.True(result.IsValid);
        Assert.Equal(12, result.Data.Meta.TotalCount);
        var car = Assert.Single(result.Data.Data);
        // Ids arrive as JSON strings, such as "5" and "3", and are read back as integers.
        Assert.Equal((5, "A123", "V1", 3), (car.Id, car.Attributes.RegNumber, car.Attributes.VIN, car.Relationships.CarType.Data.Id));
    }

    [Fact]
    public async Task PagingIsLeftOutWhenNotGiven()
    {
        using var server = new LoopbackServer(200, """{"data":[]}""");

        // A null offset and limit give the bare route with no query string.
        await new CarsCurrentState(7, null, null, server, server, default).Execute<IObjectsData>();

        Assert.Equal("/v2.1/user/7/cars/states", server.Requests[0].Url);
    }

    [Fact]
    public async Task SignInPostsGrantBodiesWithoutToken()
    {
        using var server = new LoopbackServer(200, """{"accessToken":"a.b.c","refreshToken":"r","expiresIn":3600}""");

        // The constructor overload picks the grant: username and password give a password grant,
        // while a single token string gives a refresh grant.
        var login = await new Authorization("demo", "pw", "sec", "cid", server, default).Execute<IAuthorization>();
        await new Authorization("r0", "sec", "cid", server, default).Execute<IAuthorization>();

        // Sign-in requests go out without an Authorization header, so the recorded value is null.
        Assert.Equal(("POST", "/v2.1/oauth/token", null), (server.Requests[0].Method, server.Requests[0].Url, server.Requests[0].Authorization));
        Assert.Contains("\"grantType\":\"password\",\"username\":\"demo\",\"password\":\"pw\"", server.Requests[0].Body);
        Assert.Contains("\"grantType\":\"refresh_token\"", server.Requests[1].Body);
        // The refresh body carries r0 as refreshToken, then clientId and clientSecret, in that
        // order.
        Assert.Contains("\"refreshToken\":\"r0\",\"clientId\":\"cid\",\"clientSecret\":\"sec\"", server.Requests[1].Body);
        Assert.Equal(("a.b.c", 3600), (login.Data.AccessToken, login.Data.ExpiresIn));
    }

    [Fact]
    public async Task PatchNotificationSendsJsonApiBody()
    {
        using var server = new LoopbackServer(200, """{"data":{"id":"15"}}""");

        // The arguments 7 and 15 become the user and notification ids in the path, and "seen"
        // becomes the comment.
        var result = await new PatchNotification(7, 15, "seen", server, server, default).Execute<INotificationData>();

        Assert.Equal(("PATCH", "/v2.1/user/7/notifications/15"), (server.Requests[0].Method, server.Requests[0].Url));
        // In this body the id is written as the number 15 and the status is read.
        Assert.Equal("""{"data":{"id":15,"type":"notification","attributes":{"status":"read","comment":"seen"}}}""", server.Requests[0].Body);
        Assert.True(result.IsValid);
    }

    [Fact]
    public async Task SharedLinkPostsCarsAndReadsMapLink()
    {
        using var server = new LoopbackServer(200, """{"data":{"attributes":{"mapLink":"link-1"}}}""");

        // The note, the expiry and the car id list make up the spectator body.
        var result = await new MapSharedLink(7, "n", To, new List<int> { 1, 2 }, server, server, default).Execute<ICommonData>();

        Assert.Equal(("POST", "/v2.1/user/7/spectator"), (server.Requests[0].Method, server.Requests[0].Url));
        // validTo is To written in UTC, and the car ids go as a JSON array.
        Assert.Equal("""{"data":{"type":"spectator","attributes":{"note":"n","validTo":"2024-05-02T12:30:00Z","carIds":[1,2]}}}""", server.Requests[0].Body);
        Assert.Equal("link-1", result.Data.Data.Attributes.MapLink);
    }

    [Fact]
    public async Task NotificationsSendPageAndDateRange()
    {
        using var server = new LoopbackServer(200, """{"meta":{"totalCount":1},"data":[{"id":"9","relationships":{"notificationEvent":{"data":{"id":"overspeed"}}}}]}""");

        // The DateTimeRange becomes date_from and date_to, placed after the paging parameters.
        var result = await new Notifications(7, 0, 50, new DateTimeRange(From, To), server, server, default).Execute<INotificationData>();

        Assert.Equal("/v2.1/user/7/notifications?page[offset]=0&page[limit]=50&date_from=2024-05-01T00:00:00Z&date_to=2024-05-02T12:30:00Z",
            server.Requests[0].Url);
        Assert.Equal(("9", "overspeed"), (result.Data.Data[0].Id, result.Data.Data[0].Relationships.NotificationEvent.Data.Id));
    }

    [Fact]
    public async Task StatisticsPutUtcBoundsIntoThePath()
    {
        using var server = new LoopbackServer(200, """{"data":[]}""");

        // Here the bounds go into the path as two segments, not into the query.
        await new NotificationStatistics(7, From, To, server, server, default).Execute<INotificationData>();

        Assert.Equal("/v2.1/user/7/notifications/statistics/2024-05-01T00:00:00Z/2024-05-02T12:30:00Z", server.Requests[0].Url);
    }

    [Fact]
    public async Task TrackSendsEventTypesAndReadsOneObject()
    {
        using var server = new LoopbackServer(200, """
            {"data":{"attributes":{"events":[{"beginRecordId":2,"type":"stop"}],
             "records":[{"recordId":2,"lat":55.5,"lon":37.1,"recordDate":"2024-05-01T10:00:00Z","sensors":[{"id":1,"value":1}]}]}}}
            """);

        var result = await new CarTrackHistory(7, 4, From, To, new List<string> { "stop", "motion" }, server, server, default).Execute<IObjectsData>();

        // The event type list is joined with commas into a single types parameter.
        Assert.Equal("/v2.1/user/7/cars/4/history/track/2024-05-01T00:00:00Z/2024-05-02T12:30:00Z?types=stop,motion", server.Requests[0].Url);
        // This answer holds one object rather than a list, so records are read from
        // Data.Data.Attributes.
        var record = Assert.Single(result.Data.Data.Attributes.Records);
        Assert.Equal((2L, 55.5, 1.0), (record.RecordId, record.Lat, record.Sensors[0].Value));
    }

    [Fact]
    public async Task AggregatedSendsTypeTextAndCarIds()
    {
        using var server = new LoopbackServer(200, """{"data":[]}""");

        // Week is sent as the text week after the date, and the car ids as a comma list. The two
        // null arguments add nothing to the URL.
        await new CarsAggregatedInformation(7, From, CarAggregatedDateType.Week, new List<int> { 1, 2 }, null, null, server, server, default)
            .Execute<IObjectsData>();

        Assert.Equal("/v2.1/user/7/cars/aggregated/2024-05-01T00:00:00Z/week?car_ids=1,2", server.Requests[0].Url);
    }

    [Fact]
    public async Task GeocodingPostsInvariantFormAndReadsLocationsInOrder()
    {
        using var server = new LoopbackServer(200, """{"locations":[{"location":"first"},{"location":"second"}]}""");
        // The second point, with a negative latitude and a whole longitude, shows how the form
        // writes numbers: -1.25 and 2.
        var points = new List<Tuple<double, double>> { new(55.5, 37.1), new(-1.25, 2) };

        var result = await new Lormenex.Mobile.DataSource.API.Geocoding(7, points, server, server, default).Execute<ICommonData>();

        Assert.Equal(("POST", "/ajax.php"), (server.Requests[0].Method, server.Requests[0].Url));
        // The body is URL-encoded, so it is unescaped before comparison. Points are indexed
        // lat[0], lon[0], lat[1], lon[1] in list order.
        Assert.Equal("account_id=7&lat[0]=55.5&lon[0]=37.1&lat[1]=-1.25&lon[1]=2", Uri.UnescapeDataString(server.Requests[0].Body));
        Assert.Equal(new[] { "first", "second" }, result.Data.Locations.Select(l => l.Location));
    }

    [Fact]
    public async Task CarIconIsRawTextWithoutToken()
    {
        using var server = new LoopbackServer(200, "<svg/>");

        // With false passed to Execute, the request carries no Authorization header and Data holds
        // the raw body text.
        var result = await new CarIcon(5, server, server, default).Execute<ICommonData>(false);

        Assert.Equal(("/v2.1/pic/cars/car_5.svg", null), (server.Requests[0].Url, server.Requests[0].Authorization));
        Assert.Equal("<svg/>", result.Data);
    }

    [Fact]
    public async Task OlapRequestsSendTheirFiltersAndReadRenamedRelationships()
    {
        using var server = new LoopbackServer(200, """
            {"data":[{"attributes":{"value":12.5},"relationships":{"period":{"data":{"id":"3"}},"object":{"data":{"id":"10"}},"indicator":{"data":{"id":"1"}}}}]}
            """);

        // Both OLAP calls hit the same server and get the same answer, but only the second result
        // is read. The first is checked only by its URL.
        await new OlapDeriods(7, From, To, "day", server, server, default).Execute<ICommonData>();
        var data = await new OlapCarsData(7, new[] { 3 }, new[] { 1 }, new[] { 10, 11 }, null, 100, true, server, server, default).Execute<IObjectsData>();

        // The period filter nests and(...) calls around the PeriodType match and the two DateFrom
        // bounds.
        Assert.Equal("/v2.1/user/7/olap/periods?filter[olapPeriod]=and(eq(PeriodType,'day'),and(gte(DateFrom,'2024-05-01T00:00:00Z'),lte(DateFrom,'2024-05-02T12:30:00Z')))",
            server.Requests[0].Url);
        // 100 becomes page[limit], true becomes with_data=true, the null argument adds nothing,
        // and each id array becomes an in(...) list.
        Assert.Equal("/v2.1/user/7/olap/cars?with_data=true&page[limit]=100&filter[olapData]=and(in(Period,3),and(in(Indicator,1),in(Object,10,11)))",
            server.Requests[1].Url);
        var value = Assert.Single(data.Data.Data);
        // The JSON relationships period, object and indicator are read through OlapData,
        // OlapDataObject and OlapDataIndicator.
        Assert.Equal((12.5, 3, 10, 1), (value.Attributes.Value, value.Relationships.Period.OlapData.Id,
            value.Relationships.Object.OlapDataObject.Id, value.Relationships.Indicator.OlapDataIndicator.Id));
    }
}
