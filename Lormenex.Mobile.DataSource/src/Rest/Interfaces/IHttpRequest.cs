/*
 * Execute runs asynchronously and returns a RequestResult wrapping a class-typed TResult.
 */
using System.Threading.Tasks;

namespace Lormenex.Mobile.DataSource.Rest.Interfaces;

public interface IHttpRequest<TResult>
    where TResult : class
{
    Task<RequestResult<TResult>> Execute<TRequest>(bool serilize = true) where TRequest : class;
}
