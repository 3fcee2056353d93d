/*
 * The share window. OpenWindow_WithCapture takes the screen capture and shows it with tweetString.
 * Without a saved account it first gets a request token from the Twitter service, opens its
 * authorization page and waits for the PIN the player types (InputPin); the account it gets is saved
 * through Test2_SaveControl. Post sends the capture, then the tweet with the media id, and closes the
 * window. A refused request shows errorMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Test2_TwitterWindow : MonoBehaviour
{
	// The text to post
	public static string tweetString = string.Empty;

	public RawImage captureImage;
	public Text tweetText;
	// PIN entry
	public GameObject pinParent;
	// Capture, text and the Tweet button
	public GameObject postParent;
	public GameObject errorMessage;

	Texture2D capture;
	Twitter.RequestTokenResponse requestToken;
	Twitter.AccessTokenResponse accessToken;

	// The saved account, or null when none is saved
	public static Twitter.AccessTokenResponse MakeAccsesTakenResponce()
	{
		string token = Test2_SaveControl.GetStr("TwitterToken");
		if(token == string.Empty)
			return null;

		var res = new Twitter.AccessTokenResponse();
		res.Token = token;
		res.TokenSecret = Test2_SaveControl.GetStr("TwitterTokenSecret");
		res.ScreenName = Test2_SaveControl.GetStr("TwitterScreenName");
		return res;
	}

	// Forgets the saved account
	public static void ResetAccessTaken()
	{
		SaveAccessTaken(string.Empty, string.Empty, string.Empty);
	}

	static void SaveAccessTaken(string token, string tokenSecret, string screenName)
	{
		Test2_SaveControl.SetStr("TwitterToken", token);
		Test2_SaveControl.SetStr("TwitterTokenSecret", tokenSecret);
		Test2_SaveControl.SetStr("TwitterScreenName", screenName);
	}

	public void OpenWindow_WithCapture()
	{
		capture = Test2_CaptureScreenShot.GetScreenShot();
		captureImage.texture = capture;
		tweetText.text = tweetString;

		// Activated first: coroutines only run on an active object.
		gameObject.SetActive(true);
		errorMessage.SetActive(false);

		accessToken = MakeAccsesTakenResponce();
		pinParent.SetActive(accessToken == null);
		postParent.SetActive(accessToken != null);

		if(accessToken == null)
			StartCoroutine(GetRequestToken(OnRequestToken));
	}

	void OnRequestToken(bool success, Twitter.RequestTokenResponse response)
	{
		errorMessage.SetActive(!success);
		if(!success)
			return;

		requestToken = response;
		TwitterService.OpenAuthorizationPage(response.Token);
	}

	// The PIN field's end of editing
	public void InputPin(string pin)
	{
		errorMessage.SetActive(false);
		StartCoroutine(GetAccessToken(requestToken, pin, OnAccessToken));
	}

	void OnAccessToken(bool success, Twitter.AccessTokenResponse response)
	{
		errorMessage.SetActive(!success);
		if(!success)
			return;

		accessToken = response;
		SaveAccessTaken(response.Token, response.TokenSecret, response.ScreenName);
		pinParent.SetActive(false);
		postParent.SetActive(true);
	}

	// The Tweet button
	public void Post()
	{
		errorMessage.SetActive(false);
		StartCoroutine(PostMedia(accessToken, capture.EncodeToPNG(), OnPostMedia));
	}

	void OnPostMedia(bool success, string media_id)
	{
		errorMessage.SetActive(!success);
		if(success)
			StartCoroutine(PostTweet(accessToken, tweetString, media_id, OnPostTweet));
	}

	void OnPostTweet(bool success)
	{
		errorMessage.SetActive(!success);
		if(success)
			Close();
	}

	// The close button
	public void Close()
	{
		gameObject.SetActive(false);
	}

	// The Twitter service's answers, handed on as the Twitter callbacks carry them.
	IEnumerator GetRequestToken(Twitter.RequestTokenCallback callback)
	{
		return TwitterService.GetRequestToken((success, token, tokenSecret) =>
			callback(success, success ? new Twitter.RequestTokenResponse { Token = token, TokenSecret = tokenSecret } : null));
	}

	IEnumerator GetAccessToken(Twitter.RequestTokenResponse request, string pin, Twitter.AccessTokenCallback callback)
	{
		return TwitterService.GetAccessToken(request.Token, request.TokenSecret, pin, (success, token, tokenSecret, screenName) =>
			callback(success, success ? new Twitter.AccessTokenResponse { Token = token, TokenSecret = tokenSecret, ScreenName = screenName } : null));
	}

	IEnumerator PostMedia(Twitter.AccessTokenResponse account, byte[] image, Twitter.PostMediaCollBack callback)
	{
		return TwitterService.PostMedia(account.Token, account.TokenSecret, image, (success, media_id) => callback(success, media_id));
	}

	IEnumerator PostTweet(Twitter.AccessTokenResponse account, string text, string media_id, Twitter.PostTweetCallback callback)
	{
		return TwitterService.PostTweet(account.Token, account.TokenSecret, text, media_id, success => callback(success));
	}
}
