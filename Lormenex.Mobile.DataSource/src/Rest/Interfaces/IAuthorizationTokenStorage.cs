/*
 * Supplies the authorization token as a string through one synchronous call.
 */
namespace Lormenex.Mobile.DataSource.Rest.Interfaces;

public interface IAuthorizationTokenStorage
{
    string GetAuthToken();
}
