/*
 * The answer to an access-token request: the linked account's token and secret, sent with every post,
 * and its screen name.
 */
namespace Twitter
{
    public class AccessTokenResponse
    {
        public string Token;
        public string TokenSecret;
        public string ScreenName;
    }
}
