/*
 * Runs CarFilterManager against the shared fleet server. The favourites switch limits the checked
 * vehicles, and a vehicle type stays checked only while its vehicles are.
 */
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Models;

namespace Lormenex.Mobile.Tests.Core;

[Collection("FleetServer")]
public class CarFilterTests
{
    /// <summary>
    /// The server is unused here; taking it puts the class in the FleetServer collection, so the
    /// fleet is loaded first.
    /// </summary>
    public CarFilterTests(FleetServer server)
    {
    }

    [Fact]
    public async Task The_favourites_filter_keeps_only_favourite_vehicles()
    {
        FavouriteCarManager.Initialize(true);
        // Vehicle 102 is marked before Initialize builds the filter, and the finally block clears
        // the mark for later tests.
        await FavouriteCarManager.SetValue(102, true);
        try
        {
            CarFilterManager.Initialize(useFavouriteCars: true);
            Assert.Equal(new[] { 102 }, CarFilterManager.GetAllCheckedElements().Select(element => element.Car.Id));

            CarFilterManager.Initialize(useFavouriteCars: false);
            // Without the switch, the filter holds four vehicles.
            Assert.Equal(4, CarFilterManager.Count());
        }
        finally
        {
            await FavouriteCarManager.SetValue(102, false);
        }
    }

    [Fact]
    public void A_type_is_checked_only_while_all_its_vehicles_are()
    {
        CarFilterManager.Initialize();
        var car = CarFilterManager.GetAllCheckedElements().First(element => element.Car.Id == 101).Car;

        // Unchecking one vehicle unchecks its type and leaves each other type checked.
        CarFilterManager.SetState(car, false);

        var types = CarFilterManager.GetGroupingByType().ToList();
        Assert.False(types.Single(type => type.Object.Id == car.TypeId).IsChecked);
        Assert.All(types.Where(type => type.Object.Id != car.TypeId), type => Assert.True(type.IsChecked));
        Assert.False(CarFilterManager.GetState(car));
    }
}
