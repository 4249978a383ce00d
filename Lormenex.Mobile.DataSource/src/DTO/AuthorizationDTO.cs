using System.Text.Json.Serialization;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// Answer of oauth/token: {"accessToken":"&lt;JWT&gt;","refreshToken":"...","expiresIn":3600}.
    /// </summary>
    public class AuthorizationResponseDTO
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        /// <summary>
        /// Lifetime of the access token in seconds.
        /// </summary>
        public int ExpiresIn { get; set; }

        /// <summary>
        /// Not on the wire: the client fills it from the payload of AccessToken.
        /// </summary>
        [JsonIgnore]
        public JWTTokenResponseDTO JWTTokenResponseDTO { get; set; }
    }

    /// <summary>
    /// Payload of the access token, read with Newtonsoft: {"accountId":42}.
    /// </summary>
    public class JWTTokenResponseDTO
    {
        public int AccountId { get; set; }
    }
}
