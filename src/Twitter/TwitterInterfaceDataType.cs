/*
 * Callback shapes for Twitter requests: token requests return a success flag and response, media
 * posts return the media id, and tweets return only success.
 */
namespace Twitter
{
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);

    public delegate void PostMediaCollBack(bool success, string media_id);

    public delegate void PostTweetCallback(bool success);

    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
}
