/*
 * Loads the news items for the current account and maps each one into a NewsEntity, and asks the
 * server to mark one news item as read. The static import makes CommonDataService refer to the
 * DataService property, so DataService.Init must have run before either method is called. Both
 * methods take the account id from AccountManager.
 */
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.Enums;

namespace Lormenex.Mobile.Core;

public static class NewsManager
{
    /// <summary>
    /// Gets the news.
    /// </summary>
    /// <returns>The news.</returns>
    /// <param name="cts">Cts.</param>
    public static async Task<List<NewsEntity>> GetNews(CancellationToken cts)
    {
        // Created before the try so the method always returns a list; an invalid response leaves
        // it empty.
        var newsEntities = new List<NewsEntity>();
        try
        {
            var data = await CommonDataService.GetNewsData(AccountManager.GetInstance().AccountId, cts);

            if (data.IsValid)
            {
                foreach (var entity in data.Data.Data)
                    newsEntities.Add(MapData(entity));
            }
        }
        catch (Exception ex)
        {
        }

        return newsEntities;
    }

    /// <summary>
    /// Status becomes New only for the exact, case-sensitive string "new"; any other value, such as
    /// "read" or "New", maps to Read.
    /// </summary>
    private static NewsEntity MapData(NewsDataDataDTO newsDataDataDTO)
    {
        return new NewsEntity(newsDataDataDTO.Id)
        {
            Title = newsDataDataDTO.Attributes.Title,
            Message = newsDataDataDTO.Attributes.Message,
            TillDate = newsDataDataDTO.Attributes.TillDate,
            Unclosable = newsDataDataDTO.Attributes.Unclosable,
            Level = newsDataDataDTO.Attributes.Level,
            Status = newsDataDataDTO.Attributes.Status.Equals("new") ? NewsStatus.New : NewsStatus.Read
        };
    }


    /// <summary>
    /// Sets the news as read.
    /// </summary>
    /// <returns>The news as read.</returns>
    /// <param name="newsId">News identifier.</param>
    /// <param name="cts">Cts.</param>
    public static async Task SetNewsAsRead(int newsId, CancellationToken cts)
    {
        try
        {
            var data = await CommonDataService.PatchNews(AccountManager.GetInstance().AccountId, newsId, cts);
        }
        catch (Exception ex)
        {
        }
    }
}
