using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Exceptions;

/// <summary>
/// A request the server refused; carries the errors it answered with.
/// </summary>
public class ApiResultException : Exception
{
    public List<RequestError> Errors { get; }

    public ApiResultException(List<RequestError> errors) : base(string.Join(Environment.NewLine, errors.Select(val => val.Message)))
    {
        Errors = errors;
    }
}
