/*
 * Each frame, copies the text and colour of three source labels (btime, brank, btime2) to their
 * matching m labels, so the copies mirror any change made elsewhere.
 */
using UnityEngine;

public class Test2_EndingAllSumCopyer : MonoBehaviour {

	public UnityEngine.UI.Text btime;
	public UnityEngine.UI.Text brank;
	public UnityEngine.UI.Text btime2;
	
	public UnityEngine.UI.Text mtime;
	public UnityEngine.UI.Text mrank;
	public UnityEngine.UI.Text mtime2;

	void Update () 
	{
		mtime.text=btime.text;
		mtime.color=btime.color;
		
		mrank.text=brank.text;
		mrank.color=brank.color;

		mtime2.text=btime2.text;
		mtime2.color=btime2.color;

	}

}
