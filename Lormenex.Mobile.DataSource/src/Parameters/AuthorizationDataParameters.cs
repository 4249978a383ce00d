namespace Lormenex.Mobile.DataSource.Parameters
{
    /// <summary>
    /// Body of oauth/token. Password grant: {"grantType":"password","username","password","clientId","clientSecret"};
    /// refresh grant: {"grantType":"refresh_token","refreshToken","clientId","clientSecret"}.
    /// The members of the other grant are sent as null.
    /// </summary>
    public class AuthorizationDataParameters
    {
        public string GrantType { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string RefreshToken { get; set; }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }
    }
}
