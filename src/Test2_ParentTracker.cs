/*
 * Track gets component T from the tracker's parent when the object has a Test2_ParentTracker, and
 * from the object itself otherwise.
 */
using UnityEngine;

public class Test2_ParentTracker : MonoBehaviour 
{
	public GameObject parent;

	public static T Track<T>(GameObject g)
	{
		Test2_ParentTracker tracker=g.GetComponent<Test2_ParentTracker>();
		return (tracker == null ? g : tracker.parent).GetComponent<T>();
	}

}
