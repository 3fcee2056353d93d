/*
 * Remembers a respawn point, initially the starting position, and moves the object back to it with
 * zero velocity whenever Test2_SceneRespawnControl raises respawnAction.
 */
using UnityEngine;

public class Test2_RespawnPositionReset : MonoBehaviour {

    private Vector2 respawnPosition;

    private Rigidbody2D myrigidbody2D;

	// Use this for initialization
	void Start () {
        myrigidbody2D = GetComponent<Rigidbody2D>();

        //リスポーン座標をゲームエンジンから受け取る
        SetRespawnPosition(transform.position);
        Test2_SceneRespawnControl.respawnAction += DoRespawn;

    }

    void DoRespawn()
    {
        // Only x and y are restored; z stays as it is.
        transform.position = new Vector3(respawnPosition.x, respawnPosition.y, transform.position.z);
        if(myrigidbody2D != null)
        {
            myrigidbody2D.velocity = new Vector2(0, 0);
        }
    }
	
	public void SetRespawnPosition(Vector3 position)
    {
        respawnPosition = position;
    }    
}
