/*
 * Declares one cancellable call that geocodes several coordinate pairs in a single request and
 * returns a GeocodingResponseDTO wrapped in RequestResult.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface IGeocodingDataService
    {
        Task<RequestResult<GeocodingResponseDTO>> Geocoding(int accountId, List<Tuple<double, double>> coordinates, CancellationToken cts);
    }
}
