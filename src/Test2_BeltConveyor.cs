/*
 * Moves hooks and players that touch it along the path of its EdgeCollider2D and scrolls its
 * texture to match. Start wraps the collider in a Test2I_EdgeColliderGetter, and every later query
 * goes through it. FixedUpdate first refreshes the drawn line in edit mode. Then, for each trigger
 * collider the sibling Test2_HitManager reports, it turns the object's position into a length
 * along the edge, advances it by speed and gives the resulting world displacement to the hook or
 * player.
 */
using UnityEngine;
using Library;

//temp class for edit mode
[ExecuteInEditMode]
public class Test2_BeltConveyor : MonoBehaviour {
	
	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//set
	public float speed = 0.02f;
	/// <summary>
	/// Turns speed into texture offset per second; with speed 0.02 and a 0.02 s step, the offset
	/// drops by 0.02 × 0.02 × 90 = 0.036 each step.
	/// </summary>
	public float imageMoveScale = 90;
	/// <summary>
	/// When true, a hook whose advanced length falls off the edge is released; when false, hooks
	/// are moved regardless.
	/// </summary>
	public bool edgeRelease = true;

	//local
	Test2I_EdgeColliderGetter edgeColliderGetter;
	class HookRecord {//temp for hook
		public Test2_HookMain hookMain;
		public float time;
		public HookRecord(Test2_HookMain hookMain) {this.hookMain = hookMain; time = Time.time; }
	}

	private EditablePolygon2D.LineDrawer lineDrawer;
	Test2_HitManager hitManager;
	MeshRenderer meshRenderer;
	MeshFilter meshFilter;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------

	//temp
	void Start() {
		edgeColliderGetter = new Test2I_EdgeColliderGetter(GetComponent<EdgeCollider2D>());
		hitManager = GetComponent<Test2_HitManager>();
		lineDrawer = GetComponent<EditablePolygon2D.LineDrawer>();
		meshRenderer = GetComponent<MeshRenderer>();

		meshFilter = GetComponent<MeshFilter>();
		// Starts with no shared mesh; OnDisable destroys whatever shared mesh is present when the
		// component is disabled.
		meshFilter.sharedMesh = null;
		MakeShape();
	}


	void FixedUpdate() {
		//edit
		UpdateShape();

		//move
		foreach (Collider2D collider in hitManager.HitColliders) {
			if (collider == null) {
				continue;
			}

			//not check trigger
			if (!collider.isTrigger) {
				continue;
			}

			// Both updates run for every trigger collider; each does nothing when
			// Test2_ParentTracker finds no matching component for the object.
			UpdateHook(collider.gameObject);
			UpdatePlayer(collider.gameObject);
		}

		//temp image move
		if (Application.isPlaying) {
			// Only in play mode, so editing the scene doesn't shift the material's offset.
			Vector2 offset = meshRenderer.material.mainTextureOffset;
			offset.x -= speed * Time.deltaTime * imageMoveScale;
			meshRenderer.material.mainTextureOffset = offset;
		}
	}

	void UpdateHook(GameObject colliderObject) {
		Test2_HookMain hookMain = Test2_ParentTracker.Track<Test2_HookMain>(colliderObject);
		if (hookMain != null) {
			Vector2 position = hookMain.transform.position;

			//check level
			bool levelCheck = IsLengthOn(position) || !edgeRelease;
			// With edgeRelease false the check always passes, so the hook is carried even past the
			// edge end; otherwise a hook whose next length is off the edge is removed.
			if (levelCheck) {
				Vector2 diff = GetDiff(position);
				hookMain.SetNextMove(diff);
			} else {
				hookMain.RemoveHook();
			}

		}
	}

	void UpdatePlayer(GameObject colliderObject) {
		Test2_PlayerMain playerMain = Test2_ParentTracker.Track<Test2_PlayerMain>(colliderObject);
		if (playerMain != null) {
			//get
			Test2_GrabGround grabGround = playerMain.GetComponent<Test2_GrabGround>();
			Vector2 position = grabGround.transform.position;

			// Unlike hooks, a player past the edge end is just not moved this step.
			bool levelCheck = IsLengthOn(position);
			if (levelCheck) {
				Vector2 diff = GetDiff(position);
				grabGround.SetNextMove(diff);
			}
		}
	}

	bool IsLengthOn(Vector2 position) {
		float befLength = GetLength(position);
		// The step is speed scaled by Test2_TimeControl.DeltaTime over Time.fixedDeltaTime: equal
		// values give exactly speed, e.g. 0.02, and a DeltaTime half the fixed step gives 0.01.
		float length = befLength + speed * Test2_TimeControl.DeltaTime / Time.fixedDeltaTime;
		// 0.1 is the tolerance passed to the getter's length check.
		return edgeColliderGetter.IsLengthOn(length, 0.1f);
	}

	/// <summary>
	/// Returns the world-space vector between the edge points at the current and the advanced
	/// length, using the same step as IsLengthOn so both agree.
	/// </summary>
	Vector2 GetDiff(Vector2 position) {
		float befLength = GetLength(position);
		float length = befLength + speed * Test2_TimeControl.DeltaTime / Time.fixedDeltaTime;
			
		Vector2 befPoint = edgeColliderGetter.GetPoint(befLength);
		Vector2 afPoint = edgeColliderGetter.GetPoint(length);
		Vector2 diff = afPoint - befPoint;
		return diff;
	}
	float GetLength(Vector2 position) {
		return edgeColliderGetter.GetLengthFromEdge(position);
	}


	

	void UpdateShape() {
		//control
		if (Application.isPlaying) {
			// Shape rebuilding happens only outside play mode; in play the shape stays as Start
			// built it.
			return;
		}

		//init check
		if (edgeColliderGetter == null) {
			// Skips until Start has created the getter, since MakeShape dereferences it.
			return;
		}
		
		MakeShape();
	}

	void MakeShape() {
		// The line drawer is rewritten only when the getter reports a change, and the z of this
		// transform is passed along with it.
		if (!edgeColliderGetter.HasDiff()) {
			return;
		}

		edgeColliderGetter.SetLineDrawer(lineDrawer, transform.position.z);
	}

	
	void OnDisable() {
		if (meshFilter != null && meshFilter.sharedMesh != null) {
			if (Application.isPlaying) {
				// Destroy is for play mode; outside it Unity requires DestroyImmediate.
				Destroy(meshFilter.sharedMesh);
			} else {
				DestroyImmediate(meshFilter.sharedMesh);
			}
		}
	}
}
