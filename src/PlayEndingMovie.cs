/*
 * At Start, shows the assigned movie texture on a RawImage and starts it playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayEndingMovie : MonoBehaviour {
	public RawImage rawImage;
	public MovieTexture movie;

	void Start () {
		rawImage.texture = movie;

		movie.Play ();
	}
}
