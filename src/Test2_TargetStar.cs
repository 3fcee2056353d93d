/*
 * Marks a star target as broken once the player's body touches it, or once the hook touches it and
 * then leaves. It then tells its target object that it is deleted and deactivates the star. The
 * checks run only until isChecked is set, so a star is reported once.
 */
using UnityEngine;

public class Test2_TargetStar : MonoBehaviour
{
	public Test2_HitTrigger bodyHitTrigger;	// 当たり判定制御用
	public Test2_HitCollider hookHitCollider;	// 当たり判定制御用
	
	private Test2_TargetObject targetObject;
	
	private Test2_PlayerMain playerMain;
	private Test2_HookMain hookMain;
	private bool isBodyHit;
	private bool isHookHit;
	private bool isChecked;

	// Use this for initialization
	void Start ()
	{
		targetObject = GetComponent<Test2_TargetObject>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (!isChecked)
        {
		    // ターゲットが HitTrigger に更新されたら ヒット判定をつける
		    // (星の判定はバウンディングボックスで行えない，バットに当たったらダメ)
		    if (!isBodyHit && bodyHitTrigger.IsHit)
		    {
				// Walks up from the touched collider through its parents, so a hit on any child of
				// the player counts; the loop ends at the root when no player is found.
				GameObject current = bodyHitTrigger.HitCollider.gameObject;
				while(current != null){
					playerMain = current.GetComponent<Test2_PlayerMain>();
					if(playerMain != null){
						isBodyHit = true;
						break;
					}
					current = (current.transform.parent != null) ? current.transform.parent.gameObject : null;
				}
		    }
		    if (!isHookHit && hookHitCollider.IsHit)
		    {
				hookMain = hookHitCollider.HitCollision.gameObject.GetComponent<Test2_HookMain>();
				if(hookMain != null){
					isHookHit = true;
				}
		    }
            //アタリ判定が星と離れたら
		    if (isHookHit && !hookHitCollider.IsHit)
		    {
				TargetChecked();
			    isChecked = true;
            }
            //触れた後星が消えると(GUIで位置は合わせるので可)
            if(!isHookHit && isBodyHit)
            {
                TargetChecked();
                isChecked = true;
            }
	    }
    }
	private void TargetChecked()
	{
		targetObject.DoDelete();
		gameObject.SetActive(false);
	}
}
