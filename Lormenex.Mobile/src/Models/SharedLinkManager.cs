/*
 * Creates a shareable map link for the given cars, valid until a UTC time and carrying a note, and
 * returns the link from the response. An invalid response yields an empty string, which callers
 * need to check for.
 */
using Lormenex.Mobile.Core;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models;

public static class SharedLinkManager
{
    public static async Task<string> CreateSharedMapLinkByCars(List<int> carIds, DateTime validToUTC, string note, CancellationToken token)
    {
        var result = string.Empty;
        var response = await CommonDataService.CreateSharedLinkData(AccountManager.GetInstance().GetAuthToken(), AccountManager.GetInstance().AccountId, validToUTC, carIds, note, token);
        if (response.IsValid)
        {
            SharedLinkDTOData data = response.Data.Data;
            result = data.Attributes.MapLink;
        }
        return result;
    }

}
