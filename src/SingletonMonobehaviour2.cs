/*
 * Gives a subclass a static Instance that is found by searching the scene on the first read and
 * then cached. When no T exists, it logs an error and yields null.
 */
using UnityEngine;

public class SingletonMonobehaviour2<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;
	public static T Instance {
		get {
			if(instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)  {
					Debug.LogError (typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
}
