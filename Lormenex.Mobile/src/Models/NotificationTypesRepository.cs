/*
 * Keeps a lookup of notification event types by id, filled from a local cache entry. The static
 * Download fetches every type from the notification service and maps each one with a localized
 * display name. It then writes the list to the cache under NOTIFICATION_TYPE_REPOSITORY. Init on
 * an instance reads that entry into the dictionary, so the lookup is empty until a Download has
 * been cached. Init errors go to standard error and leave the dictionary as it was.
 */
using Lormenex.Mobile.Core.Services;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models;

public class NotificationTypesRepository
{
    public const string NOTIFICATION_TYPE_REPOSITORY = "NotificationTypesRepository";
    /// <summary>
    /// Returns null for an unknown id rather than throwing.
    /// </summary>
    public NotificationEvent this[string key]
    {
        get
        {
            if (_types.ContainsKey(key))
            {
                return _types[key];
            }
            return null;
        }
    }

    Dictionary<string, NotificationEvent> _types = new Dictionary<string, NotificationEvent>();

    public NotificationTypesRepository()
    {
    }

    public void Init()
    {
        try
        {
            var data = LocalCacheService.ReadFromCache<List<NotificationEvent>>(NOTIFICATION_TYPE_REPOSITORY);
            // TryAdd keeps the first entry for a duplicate id, so calling Init again does not
            // replace types already loaded.
            data.ForEach(val => _types.TryAdd(val.Id, val));
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
        }
    }


    public static async Task<bool> Download(CancellationToken token)
    {
        var data = await NotificationDataService.GetNotificationTypes(null, null, token);
        if (data.IsValid)
        {
            var notificationEvents = Map(data.Data.Data);
            // The whole list is written with the current UTC time, replacing what Init will read
            // next.
            await LocalCacheService.WriteToCache<List<NotificationEvent>>(NOTIFICATION_TYPE_REPOSITORY, notificationEvents, DateTime.UtcNow);
            return true;
        }
        return false;
    }
    
    private static List<NotificationEvent> Map(List<NotificationTypeDataDTO> data)
    {
        var retEntities = new List<NotificationEvent>();
        foreach (var item in data)
        {
            // When the resources have no string for the server name, the raw name becomes the
            // display text. Name always keeps the raw value.
            var localizationName = (AppResources.ResourceManager.GetString(item.Attributes.Name) == null 
                ? item.Attributes.Name 
                : AppResources.ResourceManager.GetString(item.Attributes.Name))!;
            retEntities.Add(new NotificationEvent()
            {
                Id = item.Id,
                Name = item.Attributes.Name,
                Localization = localizationName,
                Level = item.Attributes.Level,
                Message = item.Attributes.MessageText
            });
        }
        return retEntities;
    }
}
