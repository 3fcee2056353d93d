/*
 * The answer to a request-token request: the token whose authorization page gives the player a PIN,
 * and its secret, both sent back with the PIN to get the access token.
 */
namespace Twitter
{
    public class RequestTokenResponse
    {
        public string Token;
        public string TokenSecret;
    }
}
