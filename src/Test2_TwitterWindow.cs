/*
 * The share window. OpenWindow_WithCapture takes the screen capture and shows it with tweetString.
 * Without a saved account it first gets a request token from the Twitter service, opens its
 * authorization page and waits for the PIN the player types (InputPin); the account it gets is saved
 * through Test2_SaveControl. Post sends the capture, then the tweet with the media id, and closes the
 * window. A refused request shows errorMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_TwitterWindow : MonoBehaviour {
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
	public static Twitter.AccessTokenResponse MakeAccsesTakenResponce() {
		string token = Test2_SaveControl.GetStr("TwitterToken");
		if (token == string.Empty)
			return null;

		var res = new Twitter.AccessTokenResponse();
		res.Token = token;
		res.TokenSecret = Test2_SaveControl.GetStr("TwitterTokenSecret");
		res.ScreenName = Test2_SaveControl.GetStr("TwitterScreenName");
		return res;
	}

	// Forgets the saved account
	public static void ResetAccessTaken() {
		SaveAccessTaken(string.Empty, string.Empty, string.Empty);
	}

	static void SaveAccessTaken(string token, string tokenSecret, string screenName) {
		Test2_SaveControl.SetStr("TwitterToken", token);
		Test2_SaveControl.SetStr("TwitterTokenSecret", tokenSecret);
		Test2_SaveControl.SetStr("TwitterScreenName", screenName);
	}

	public void OpenWindow_WithCapture() {
		capture = Test2_CaptureScreenShot.GetScreenShot();
		captureImage.texture = capture;
		tweetText.text = tweetString;

		// Activated first: coroutines only run on an active object.
		gameObject.SetActive(true);
		errorMessage.SetActive(false);

		accessToken = MakeAccsesTakenResponce();
		pinParent.SetActive(accessToken == null);
		postParent.SetActive(accessToken != null);

		if (accessToken == null)
			StartCoroutine(TwitterService.GetRequestToken(OnRequestToken));
	}

	void OnRequestToken(bool success, string token, string tokenSecret) {
		errorMessage.SetActive(!success);
		if (!success)
			return;

		requestToken = new Twitter.RequestTokenResponse { Token = token, TokenSecret = tokenSecret };
		TwitterService.OpenAuthorizationPage(token);
	}

	// The PIN field's end of editing
	public void InputPin(string pin) {
		errorMessage.SetActive(false);
		StartCoroutine(TwitterService.GetAccessToken(requestToken.Token, requestToken.TokenSecret, pin, OnAccessToken));
	}

	void OnAccessToken(bool success, string token, string tokenSecret, string screenName) {
		errorMessage.SetActive(!success);
		if (!success)
			return;

		accessToken = new Twitter.AccessTokenResponse { Token = token, TokenSecret = tokenSecret, ScreenName = screenName };
		SaveAccessTaken(token, tokenSecret, screenName);
		pinParent.SetActive(false);
		postParent.SetActive(true);
	}

	// The Tweet button
	public void Post() {
		errorMessage.SetActive(false);
		StartCoroutine(TwitterService.PostMedia(accessToken.Token, accessToken.TokenSecret, capture.EncodeToPNG(), OnPostMedia));
	}

	void OnPostMedia(bool success, string media_id) {
		errorMessage.SetActive(!success);
		if (success)
			StartCoroutine(TwitterService.PostTweet(accessToken.Token, accessToken.TokenSecret, tweetString, media_id, OnPostTweet));
	}

	void OnPostTweet(bool success) {
		errorMessage.SetActive(!success);
		if (success)
			Close();
	}

	// The close button
	public void Close() {
		gameObject.SetActive(false);
	}
}
