namespace MibeBex.Models.Responses
{
    /// <summary>
    /// The login result; access_token is null unless the token request succeeded.
    /// </summary>
    public class TokenResult
    {
        public string access_token { get; set; }
    }
}
