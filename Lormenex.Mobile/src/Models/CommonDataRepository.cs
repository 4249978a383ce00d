/*
 * Fetches the application's about-information text from the common data service, authorized with
 * the current account's token, and returns it as a plain string.
 */
using Lormenex.Mobile.Core;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models
{
	public class CommonDataRepository
	{
		public const string COMMON_DATA_REPOSITORY = "CommonDataRepository";
        /// <summary>
        /// An invalid response yields string.Empty rather than null, so callers can use the result
        /// directly without a null check.
        /// </summary>
        public async Task<string> GetAboutApplicationData(CancellationToken cancellationToken)
		{
            RequestResult<string> response = await CommonDataService.AboutApplicationData(AccountManager.GetInstance().GetAuthToken(), cancellationToken);
			string result = string.Empty;
			if (response.IsValid)
			{
				try
				{
					result = response.Data;
				}
				catch (Exception ex)
				{
					System.Console.WriteLine(ex.Message);
				}
			}
            return result;
		}
	}
}
