/*
 * Loads the current account's notifications page by page and turns each API record into a
 * Notification, with actions taken from links in its message HTML. GetNotificatons first asks for
 * one record to learn the total count. It then builds one fetch delegate per page offset, runs
 * them through BackgroundWorker with ConfigurationManager.MaxThreadCount, and flattens the pages
 * into one list. Each delegate calls the private GetNotifications, which maps its page through
 * MapNotification. SetNotificationAsRead sends a patch with a comment and reports failure by
 * throwing instead of returning false.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Additional.Extensions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Exceptions;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;
using HtmlAgilityPack;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models
{
    public class NotificationRepository
    {
        public static async Task<List<Notification>> GetNotificatons(DateTimeRange range, CancellationToken cts)
        {
            // This call uses offset 0 and limit 1 only to read Meta.TotalCount. Its single record
            // is dropped and fetched again with the first page.
            var countResponse = await NotificationDataService.GetNotifications(AccountManager.GetInstance().AccountId, range, 0, 1, cts);
            List<Notification> notifications = new();
            if (countResponse.IsValid)
            {
                ConcurrentBag<List<Notification>> notificationAnswers = new();
                try
                {
                    int objectCount = countResponse.Data.Meta.TotalCount;
                    int counter = 0;
                    // The do-while always makes at least one request, even when TotalCount is 0.
                    // Example: TotalCount 250 with PaginationOffset 100 gives offsets 0, 100 and
                    // 200, so three delegates, and the loop stops when counter reaches 300. Each
                    // page requests PaginationLimit records, so pages cover the whole range only
                    // when that limit is at least the offset step.
                    List<Func<CancellationToken, Task<List<Notification>>>> work = new();
                    do
                    {
                        // Copying counter into a loop-local variable gives each lambda its own
                        // offset. If the lambdas captured counter directly, every delegate would
                        // see its final value.
                        int offset = counter;
                        Func<CancellationToken, Task<List<Notification>>> func = (CancellationToken cancellationToken) =>
                        {
                            return GetNotifications(offset, range, cancellationToken);
                        };
                        work.Add(func);
                        counter += ConfigurationManager.PaginationOffset;
                    }
                    while (objectCount > counter);
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    notificationAnswers = await backgroundWorker.Work(work, ConfigurationManager.MaxThreadCount, cts);
                    // ConcurrentBag does not keep insertion order, so the flattened list is not
                    // guaranteed to follow page order.
                    notifications = notificationAnswers.SelectMany(val => val).ToList();
                }
                catch (Exception ex)
                {
                    // notifications is assigned only after all the work finishes, so an exception
                    // here returns an empty list, not partial results.
                    Console.Error.WriteLine(ex.Message);
                }
            }
            return notifications;
        }

        public static async Task<bool> SetNotificationAsRead(long id, string comment, CancellationToken cts)
        {
            RequestResult<PatchNotificationParametersDTO> result = await NotificationDataService.PatchNotification(AccountManager.GetInstance().AccountId, id, comment, cts);
            if (result.IsValid)
            {
                return true;
            }
            // Callers get either true or an ApiResultException that carries the API's errors;
            // false is never returned.
            throw new ApiResultException(result.Errors);
        }

        private static async Task<List<Notification>> GetNotifications(int offset, DateTimeRange range, CancellationToken cancellationToken)
        {

            var result = await NotificationDataService.GetNotifications(AccountManager.GetInstance().AccountId, range, offset, ConfigurationManager.PaginationLimit, cancellationToken);
            List<Notification> resultList = new();
            // An invalid page yields an empty list, so that page's records are missing from the
            // combined result without any error.
            if (result.IsValid)
            {
                resultList.AddRange(MapNotification(result.Data.Data));
            }
            return resultList;
        }

        private static IEnumerable<Notification> MapNotification(List<NotificationsDataDTO> data)
        {
            var notifications = new List<Notification>();
            foreach (var notificationJson in data)
            {
                var newOne = new Notification();
                newOne.Title = notificationJson.Attributes.Title;
                // Coordinates are set only when both values are present. They take longitude
                // first, the same order the map-link actions use below.
                if (notificationJson.Attributes.Longitude != null && notificationJson.Attributes.Latitude != null)
                {
                    // create coords
                    newOne.Coordinates = new(
                        notificationJson.Attributes.Longitude.Value,
                        notificationJson.Attributes.Latitude.Value);
                }

                var html = new HtmlDocument();
                html.LoadHtml(notificationJson.Attributes.Message);
                // SelectNodes returns null rather than an empty collection when there is no
                // anchor, hence the empty fallback in the loop.
                var results = html.DocumentNode.SelectNodes("//a");
                foreach (var item in results ?? Enumerable.Empty<HtmlNode>())
                {
                    var action = item.GetAttributes("action");
                    var text = item.InnerText;
                    // Anchors with no action attribute add no action. Only the first action
                    // attribute is read, and values the switch does not list are ignored.
                    if (action != null && action.Count() > 0)
                    {
                        var actionValue = action.FirstOrDefault();
                        switch (actionValue.Value)
                        {
                            // Each case reads its parameters from the anchor's own attributes and
                            // keeps the link text as TextContent.
                            case "show_driver":
                                string id = item.GetAttributes("driver_id").FirstOrDefault().Value;
                                newOne.Actions.Add(new NotificationAction()
                                {
                                    ActionType = NotificationActionType.ShowDriver,
                                    DriverId = id.ToInt(0),
                                    TextContent = text
                                });
                                break;
                            case "show_car":
                                string car_id = item.GetAttributes("car_id").FirstOrDefault().Value;
                                newOne.Actions.Add(new NotificationAction()
                                {
                                    ActionType = NotificationActionType.ShowCar,
                                    CarId = car_id.ToInt(),
                                    TextContent = text
                                });
                                break;
                            // data-lon and data-lat become the x and y of GpsCoordinates, again
                            // with longitude first.
                            case "show_car_on_map":
                                string long_value = item.GetAttributes("data-lon").FirstOrDefault().Value;
                                string lat_value = item.GetAttributes("data-lat").FirstOrDefault().Value;
                                string car_value = item.GetAttributes("car_id").FirstOrDefault().Value;
                                double x = long_value.ToDouble(0);
                                double y = lat_value.ToDouble(0);

                                var gpsCords = new GpsCoordinates(x, y);
                                int id_value = car_value.ToInt();
                                newOne.Actions.Add(new NotificationAction()
                                {
                                    ActionType = NotificationActionType.ShowCarOnMap,
                                    CarId = id_value,
                                    Coordinates = gpsCords,
                                    TextContent = text
                                });
                                break;
                            // date_from and date_to are parsed with the day-month-year pattern
                            // dd-MM-yyyy.
                            case "show_history":
                                string hist_id_value = item.GetAttributes("car_id").FirstOrDefault().Value;
                                string date_from = item.GetAttributes("date_from").FirstOrDefault().Value;
                                string date_to = item.GetAttributes("date_to").FirstOrDefault().Value;
                                newOne.Actions.Add(new NotificationAction()
                                {
                                    ActionType = NotificationActionType.ShowHistory,
                                    CarId = hist_id_value.ToInt(),
                                    From = date_from.ToDateTime("dd-MM-yyyy"),
                                    To = date_to.ToDateTime("dd-MM-yyyy"),
                                    TextContent = text
                                });
                                break;
                            // This case and show_fine add no action, so such links leave Actions
                            // unchanged.
                            case "show_jmp_request":
                                string trip_id = item.GetAttributes("trip_id").FirstOrDefault().Value;
                                break;
                            case "show_fine":
                                break;
                        }
                    }
                }

                newOne.Comment = notificationJson.Attributes.Comment;
                // Message keeps the full HTML, links included; the actions parsed above are taken
                // from it without changing it.
                newOne.Message = notificationJson.Attributes.Message;
                // The API id is a string, and long.Parse throws if it is not a whole number within
                // the range of long.
                newOne.Id = long.Parse(notificationJson.Id);
                newOne.EventType = new NotificationEventType
                {
                    EventType = notificationJson.Relationships.NotificationEvent.Data.Type,
                    Level = notificationJson.Attributes.Level,
                    Id = notificationJson.Relationships.NotificationEvent.Data.Id,
                    Status = notificationJson.Attributes.Status
                };
                // RecordDate falls back to DateOfCreation when the API sends no record date.
                newOne.RecordDate = notificationJson.Attributes.RecordDate.HasValue ? notificationJson.Attributes.RecordDate.Value : notificationJson.Attributes.DateOfCreation;
                notifications.Add(newOne);

            }
            return notifications;
        }
    }
}
