/*
 * On each frame that its Test2_HitManager reports a hit, finds the player owning each hit collider
 * through Test2_ParentTracker. It then removes all of that player's hooks through the player's
 * Test2_SendHookAction.
 */
using UnityEngine;

public class Test2_HookRemoveBody : MonoBehaviour
{
	private Test2_HitManager hitManager;
	
	void Start()
	{
		hitManager = GetComponent<Test2_HitManager>();
	}
	
	void Update()
	{
		if (hitManager.IsHit)
		{
			foreach(Collider2D col in hitManager.HitColliders)
			{
				Test2_PlayerMain player = Test2_ParentTracker.Track<Test2_PlayerMain>(col.gameObject);
				
				if(player != null)
				{
					player.GetComponent<Test2_SendHookAction>().RemoveHookAll();
				}
			}
		}
	}
}
