/*
 * Refreshes the app's car, driver, group and notification data on a loading page, then chooses
 * where to navigate. LoadDataAsync runs LoadData inside DownloadData and keeps its success flag in
 * a local that a one-second dispatcher timer later passes to OpenNews. LoadData clears cache
 * entries, downloads eight repositories in parallel, then fetches car icons and resets map,
 * date-range and filter settings. On success OpenNews may show unread news in a popup before
 * opening ShellView; on failure it shows a toast and returns to LoginView.
 */
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.Enums;
using Lormenex.Mobile.MAUIVM;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.Views;
using Lormenex.Mobile.Views.PopupViews;
using System.Collections.Concurrent;
using Maui.GoogleMaps;
using Microsoft.Extensions.Logging;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;

namespace Lormenex.Mobile.ViewModels;

public class LoadingDataViewModel: BasePageViewModel
{
    protected override async Task LoadDataAsync()
    {
        await base.LoadDataAsync();

        bool result = false;
        // The lambda writes the captured result flag, so the flag is only meaningful after this
        // await completes, which is why the timer is created afterwards.
        await DownloadData(async (CancellationToken) =>
        {
            result = await LoadData(CancellationToken);
        }, true, false);

        var timer = Application.Current!.Dispatcher.CreateTimer();
        timer.Interval = TimeSpan.FromSeconds(1);
        // The tick handler stops the timer first, so OpenNews runs once, about one second after
        // loading ends.
        timer.Tick += async (s, e) => await OpenNews(s as IDispatcherTimer, e, result);
        timer.Start();
    }

    private async Task OpenNews(IDispatcherTimer dispatcherTimer, EventArgs e, bool result)
    {
        dispatcherTimer.Stop();

        if (result)
        {
            var newsData = await NewsManager.GetNews(CancellationToken);
            // Keeps only news whose TillDate is still in the future and whose status is New.
            List<NewsEntity>? notReadedNewsList = newsData.Where(val => val.TillDate > DateTime.UtcNow && val.Status == NewsStatus.New)!.ToList();
            if (notReadedNewsList.Count > 0)
            {
                DialogResult<bool>? dialogResult = await DialogTraits.OpenPopup<NewsPopupView, DialogResult<bool>>(this, new Dictionary<string, object>() { { "NewsData", notReadedNewsList } });
                // News is marked read only when the popup returns a valid true value, and items
                // flagged Unclosable are never marked read here.
                if (dialogResult is not null && dialogResult.IsValid && dialogResult.Value)
                    foreach (var val in notReadedNewsList.Where(val => val.Unclosable == false))
                        await NewsManager.SetNewsAsRead(val.Id, CancellationToken);
            }

            await NavigationTraits.NavigateTo<ShellView>(this, VMNavigationMode.Main);
        }
        else
        {
            DialogTraits.ShowToast(this, "Не удалось загрузить данные");
            await NavigationTraits.NavigateTo<LoginView>(this);
        }
    }

    protected override void StateChanged(StateOfView state)
    {
        
    }

    private async Task<bool> LoadData(CancellationToken token)
    {
        // A ConcurrentBag is used because the eight Task.Run bodies add their results from
        // thread-pool threads at the same time.
        ConcurrentBag<bool> result = [];
        List<Task> tasks = [];

        // Clears these cache keys before the downloads start; most keys are repository type names,
        // and two are literal strings.
        LocalCacheService.RemoveCache(nameof(CarRepository));
        LocalCacheService.RemoveCache(nameof(CarCurrentStateRepository));
        LocalCacheService.RemoveCache(nameof(DriverRepository));
        LocalCacheService.RemoveCache("CarDriverHistory");
        LocalCacheService.RemoveCache(nameof(CarSensorRepository));
        LocalCacheService.RemoveCache(nameof(GroupsRepository));
        LocalCacheService.RemoveCache(nameof(CarTypesRepository));
        LocalCacheService.RemoveCache("DriverPhones");
        LocalCacheService.RemoveCache(nameof(NotificationTypesRepository));

        CarCurrentStateRepository carCurrentStates = new(false);

        tasks.Add(Task.Run(async () =>
        {
            result.Add(await CarRepository.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await carCurrentStates.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await DriverRepository.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await CarDriverHistoryRepository.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await CarSensorRepository.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await GroupsRepository.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await CarTypesRepository.Download(token));
        }));
        tasks.Add(Task.Run(async () =>
        {
            result.Add(await NotificationTypesRepository.Download(token));
        }));

        // Waits for all eight downloads before the icon step.
        await Task.WhenAll(tasks);

        // A fresh, initialised CarTypesRepository supplies the type Ids for the icon download, so
        // this step must follow WhenAll; its outcome is not added to result.
        CarTypesRepository cType = new();
        cType.Init();
        await CarIconRepository.Download(cType.Select(val => val.Id).ToArray(), token);

        RuntimeParametersManager.SetValue("MapType", MapType.Street);
        RuntimeParametersManager.SetValue("DateTimeRangeNavigationTypes", DateTimeRangeNavigationTypes.ByDay);

        CarFilterManager.Initialize(ConfigurationManager.IsFavouriteCars);
        NotificationFilterManager.Initialize();

        // False sorts below true, so one failed download makes the whole load false; for example
        // seven true and one false gives false.
        return result.Min(x => x);
    }
}
