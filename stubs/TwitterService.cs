// Stand-in for the Twitter web service (PIN sign-in, media upload, tweet): it answers in memory a frame
// after each request, through coroutines the game starts; nothing leaves the machine. The host plays
// the player on the authorization page (SignIn gives the PIN) and reads what was posted (Tweets).
using System;
using System.Collections;
using System.Collections.Generic;

public static class TwitterService
{
	/// <summary>A posted tweet, kept for the host to read.</summary>
	public class Tweet
	{
		public string ScreenName;
		public string Text;
		public string MediaId;
		public byte[] Media;
	}

	class RequestToken
	{
		public string Secret;
		public string Pin;          // set when a player signs in on the token's page
		public string ScreenName;
	}

	class AccessToken
	{
		public string Secret;
		public string ScreenName;
	}

	static Dictionary<string, RequestToken> requestTokens = new Dictionary<string, RequestToken>();
	static Dictionary<string, AccessToken> accessTokens = new Dictionary<string, AccessToken>();
	static Dictionary<string, byte[]> media = new Dictionary<string, byte[]>();
	static Random pinRandom = new Random(0);

	/// <summary>Tweets posted so far, oldest first.</summary>
	public static readonly List<Tweet> Tweets = new List<Tweet>();

	/// <summary>The request token whose authorization page is open in the browser (null if none).</summary>
	public static string OpenPage { get; private set; }

	/// <summary>Forgets every token, medium and tweet (a new run).</summary>
	public static void Reset()
	{
		requestTokens.Clear();
		accessTokens.Clear();
		media.Clear();
		Tweets.Clear();
		OpenPage = null;
		pinRandom = new Random(0);
	}

	/// <summary>The player signs in as screenName on the open authorization page; returns the PIN it shows.</summary>
	public static string SignIn(string screenName)
	{
		RequestToken request = requestTokens[OpenPage];
		request.ScreenName = screenName;
		request.Pin = pinRandom.Next(10000000).ToString("0000000");
		return request.Pin;
	}

	// ---- The requests the game sends ----

	/// <summary>Answers (success, token, token secret).</summary>
	public static IEnumerator GetRequestToken(Action<bool, string, string> callback)
	{
		yield return null;
		string token = NewToken();
		RequestToken request = new RequestToken();
		request.Secret = NewToken();
		requestTokens[token] = request;
		callback(true, token, request.Secret);
	}

	/// <summary>Opens the page where the player signs in for this request token.</summary>
	public static void OpenAuthorizationPage(string requestToken)
	{
		OpenPage = requestToken;
	}

	/// <summary>Answers (success, token, token secret, screen name) when the PIN is the one the page gave for this token.</summary>
	public static IEnumerator GetAccessToken(string requestToken, string requestTokenSecret, string pin, Action<bool, string, string, string> callback)
	{
		yield return null;
		RequestToken request;
		if (!requestTokens.TryGetValue(requestToken, out request) || request.Secret != requestTokenSecret || request.Pin == null || request.Pin != pin)
		{
			callback(false, null, null, null);
			yield break;
		}
		string token = NewToken();
		AccessToken access = new AccessToken();
		access.Secret = NewToken();
		access.ScreenName = request.ScreenName;
		accessTokens[token] = access;
		callback(true, token, access.Secret, access.ScreenName);
	}

	/// <summary>Keeps the image for a known account and answers (success, media id); media ids count up from 1.</summary>
	public static IEnumerator PostMedia(string accessToken, string accessTokenSecret, byte[] image, Action<bool, string> callback)
	{
		yield return null;
		if (FindAccount(accessToken, accessTokenSecret) == null)
		{
			callback(false, null);
			yield break;
		}
		string mediaId = (media.Count + 1).ToString();
		media[mediaId] = image;
		callback(true, mediaId);
	}

	/// <summary>Posts the text with an uploaded medium for a known account and answers whether it was posted.</summary>
	public static IEnumerator PostTweet(string accessToken, string accessTokenSecret, string text, string mediaId, Action<bool> callback)
	{
		yield return null;
		AccessToken account = FindAccount(accessToken, accessTokenSecret);
		bool success = account != null && mediaId != null && media.ContainsKey(mediaId);
		if (success)
		{
			Tweet tweet = new Tweet();
			tweet.ScreenName = account.ScreenName;
			tweet.Text = text;
			tweet.MediaId = mediaId;
			tweet.Media = media[mediaId];
			Tweets.Add(tweet);
		}
		callback(success);
	}

	static AccessToken FindAccount(string token, string secret)
	{
		AccessToken account;
		if (token == null || !accessTokens.TryGetValue(token, out account) || account.Secret != secret)
			return null;
		return account;
	}

	static string NewToken()
	{
		return Guid.NewGuid().ToString("N");
	}
}
