/*
 * Checks the vehicle repository against the shared fleet server. Init yields the account's four
 * shown vehicles. A Download aimed at a failing path reports false, and a later Init still yields
 * the four vehicles kept from before.
 */
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.BindableElements;

namespace Lormenex.Mobile.Tests.Core;

[Collection("FleetServer")]
public class RepositoryTests
{
    private readonly FleetServer _server;

    public RepositoryTests(FleetServer server) => _server = server;

    [Fact]
    public void Downloaded_vehicles_are_the_accounts_shown_ones()
    {
        var cars = new CarRepository();
        cars.Init();

        // Order sorts the ids, so the check does not depend on the order in which the repository
        // yields its cars.
        Assert.Equal(new[] { 101, 102, 103, 104 }, cars.Select(car => car.Id).Order());
        Assert.Equal("A 101 AA", cars[101].LicensePlate);
    }

    [Fact]
    public async Task A_failed_download_keeps_the_cached_vehicles()
    {
        var server = ConfigurationManager.BaseAddress;
        // BaseAddress is process-wide, so the finally block restores it for later tests even when
        // the assertion fails.
        ConfigurationManager.BaseAddress = new ServerElement("gone", _server.Address + "/gone");
        try
        {
            Assert.False(await CarRepository.Download(default));
        }
        finally
        {
            ConfigurationManager.BaseAddress = server;
        }

        var cars = new CarRepository();
        cars.Init();
        Assert.Equal(4, cars.Count());
    }
}
