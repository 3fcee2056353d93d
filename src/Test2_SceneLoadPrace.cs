/*
 * Loads the named scene once the player has stayed inside this object's trigger for longer than
 * detectTime seconds.
 */
using UnityEngine;

public class Test2_SceneLoadPrace : MonoBehaviour
{
	public string sceneName;
	public GameObject effectStarPrefab;
	public float detectTime;			// IsHits を 何秒間満たすと効果発動

	private Test2_HitTrigger hitTrigger;
	private float detectStartTime;
	
	// Use this for initialization
	void Start ()
	{
		hitTrigger = GetComponent<Test2_HitTrigger>();
		detectStartTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
// これくらいなら Hit制御も内在する形で良いか
		if( IsPlayerHit() ){
			if( Time.time - detectStartTime > detectTime ){
// 効果：シーン移動
				Application.LoadLevel(sceneName);
			}
		}else{
			// The timer restarts on every frame without the player, so only unbroken contact
			// counts: with detectTime 2, leaving after 1.5 s starts the wait over.
			detectStartTime = Time.time;
		}
	}
	
	private bool IsPlayerHit()
	{
		if(! hitTrigger.IsHit){
			return false;
		}
		
		GameObject current = hitTrigger.HitCollider.gameObject;
		while(current != null){
			if(current.GetComponent<Test2_PlayerMain>() != null){
				return true;
			}
			current = (current.transform.parent != null) ? current.transform.parent.gameObject : null;
		}
		return false;
	}
}
