/*
 * Fetches notification statistics for the current account from the notification data service and
 * turns the responses into app models. GetUnreadStatistics returns unread counts for the info,
 * warning and emergency levels, plus a flag saying whether the request succeeded.
 * GetNotificationStatistics returns one entity per statistics record in a UTC range, with each
 * record's numeric level mapped to a type. An invalid response gives zero counts or an empty list
 * instead of an exception.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models;

public class NotificationStatisticsRepository
{
    public static async Task<NotificationUnreadStatistics> GetUnreadStatistics(CancellationToken cts)
    {
        var unread = await NotificationDataService.GetNotificationUnreadStatistics(AccountManager.GetInstance().AccountId,cts);
        if (unread.IsValid)
        {
            return new NotificationUnreadStatistics(
                unread.Data.Data.Attributes.Info,
                unread.Data.Data.Attributes.Warning,
                unread.Data.Data.Attributes.Emergency,
                true);
        }
        // The false flag lets callers tell a failed request apart from a real count of zero.
        return new NotificationUnreadStatistics(0, 0, 0, false);
    }

    public static async Task<List<NotificationStatisticsEntity>> GetNotificationStatistics(DateTimeRange rangeUTC, CancellationToken cts)
    {
        var notificationStatisticsEntities = new List<NotificationStatisticsEntity>();
        var result = await NotificationDataService.GetNotificationStatistics(AccountManager.GetInstance().AccountId, rangeUTC.DateFrom, rangeUTC.DateTo, cts);
        // Map runs only on a valid response, so on failure the caller gets the empty list created
        // above.
        if (result.IsValid)
            notificationStatisticsEntities = Map(result.Data);
        return notificationStatisticsEntities;
    }

    private static List<NotificationStatisticsEntity> Map(NotificationStatisticsDTO data)
    {
        var retEntities = new List<NotificationStatisticsEntity>();
        foreach (var item in data.Data)
        {
            var newEntity = new NotificationStatisticsEntity();
            // The id is taken from the related notification event, not from the statistics record
            // itself.
            newEntity.Id = item.Relationships.NotificationEvent.Data.Id;
            newEntity.Date = item.Attributes.Date;
            newEntity.Type = GetNotifType(item.Attributes.Level);
            newEntity.New = item.Attributes.New;
            newEntity.Read = item.Attributes.Read;
            newEntity.Archived = item.Attributes.Archived;

            retEntities.Add(newEntity);
        }

        return retEntities;
    }

    /// <summary>
    /// Levels below 4 are Info, 4 through 6 are Warning, and anything above 6 is Emergency. For
    /// example, 3 gives Info, 6 gives Warning and 7 gives Emergency. Zero and negative levels also
    /// fall under Info.
    /// </summary>
    private static NotificatonType GetNotifType(int level)
    {
        if (level < 4)
            return NotificatonType.Info;

        if (level >= 4 && level <= 6)
            return NotificatonType.Warning;

        return NotificatonType.Emergency;
    }
}
