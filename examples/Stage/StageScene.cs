/*
 * Builds one stage the way its scene and the player's prefab hold it, from the game's own classes:
 * the objects the game finds by name (ActionGameSystem, TimeAttackControl, TimeAttackUI, ActionGameUI,
 * ChissokuUI), the camera, the player with every component and sensor child it looks up, the hook
 * prefab, ground, a checkpoint, a kill bar and the stage-clear area. Every object is made inactive,
 * given its components and inspector values, and then switched on as a loaded scene is.
 * Stage: a floor from x -10 to 30 with a low block at x 8..10 and a checkpoint at x 20, a pit too wide
 * to jump to x 50 with a hook anchor above it (x 37..41, y 7..8) and a kill bar far below, then a floor
 * to x 80 with the clear area at x 66..70.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Library;

/// <summary>
/// Handles to the parts of a built stage that a driver needs: it steers the player and reads the
/// time-attack UI and the stage system. Build fills every field, and hookPrefab is the prefab
/// itself, not a thrown hook.
/// </summary>
public class Stage {
	public Test2_ActionGameSystem system;
	public Test2_PlayerMain player;
	public Camera camera;
	public Test2_TimeAttackControl timeAttackControl;
	public Test2_TimeAttackUI timeAttackUI;
	public Test2_ActionGameUI actionGameUI;
	public Test2_CheckPointMain checkPoint;
	public Test2_StageClearArea clearArea;
	public GameObject hookPrefab;
}

public static class StageScene {
	/// <summary>
	/// Every object Obj makes, in creation order. The switch-on loops at the end of Build walk this
	/// list. It is static, so each Build clears it first, and a second Build forgets the objects of
	/// the first.
	/// </summary>
	static List<GameObject> built = new List<GameObject>();
	/// <summary>
	/// Child objects that the switch-on loop skips, so they stay inactive after Build. Only the
	/// wind mark is added to it.
	/// </summary>
	static List<GameObject> hidden = new List<GameObject>();

	public static Stage Build() {
		// Both lists must be emptied before anything is made; otherwise the final loops would also
		// switch on objects left from an earlier Build.
		built.Clear();
		hidden.Clear();
		Stage s = new Stage();

		// Ground and the hook anchor (with their step and hook sounds), the kill bar under the pit.
		Ground("Floor", 10, -1, 40, 2);
		// The floor is 2 high and centred at y -1, so its top is at y 0. The block is 1 high and
		// centred at y 0.5, so it stands on the floor and reaches y 1.
		Ground("Block", 9, 0.5f, 2, 1);
		Ground("HookAnchor", 39, 7.5f, 4, 1);
		Ground("FloorB", 65, -1, 30, 2);
		// The bar is 200 wide and centred at x 32, so it spans x -68..132 and catches a fall from
		// anywhere on the stage. Unlike the sensors it is solid, not a trigger.
		Box(Obj("KillBar", null, 32, -20), 200, 1, false).gameObject.AddComponent<Test2_KillBar>();

		// The player prefab as placed in the scene.
		GameObject p = Obj("Player", null, 0, 0.7f, "Player");
		p.AddComponent<Rigidbody2D>();
		Box(p, 0.6f, 1.0f, false).offset = new Vector2(0, 0.1f);
		p.AddComponent<SpriteRenderer>();
		p.AddComponent<Animator>();
		p.AddComponent<AudioSource>();
		p.AddComponent<SmartPhoneAcceleration>();
		// The chained assignment keeps the same component as the stage's player handle.
		Test2_PlayerMain main = s.player = p.AddComponent<Test2_PlayerMain>();
		Test2_JumpAction jump = p.AddComponent<Test2_JumpAction>();
		Test2_PlayerWalkAction walk = p.AddComponent<Test2_PlayerWalkAction>();
		Test2_SendHookAction hook = p.AddComponent<Test2_SendHookAction>();
		p.AddComponent<Test2_MoveWireAction>();
		p.AddComponent<Test2_MoveAirAction>();
		Test2_KabeJumpControl kabeJump = p.AddComponent<Test2_KabeJumpControl>();
		Test2_KabeSuberiControl kabeSuberi = p.AddComponent<Test2_KabeSuberiControl>();
		p.AddComponent<Test2_PlayerAnimatorUpdater>();
		Test2_PlayerInWater inWater = p.AddComponent<Test2_PlayerInWater>();
		Test2_DolphinJump dolphin = p.AddComponent<Test2_DolphinJump>();
		Test2_GrabGround grab = p.AddComponent<Test2_GrabGround>();
		p.AddComponent<Test2_KillBarListener>();
		p.AddComponent<Test2_DamageControl>();
		p.AddComponent<Test2_RespawnChecker>();
		p.AddComponent<Test2_RespawnPositionReset>();
		p.AddComponent<Test2_PlayerPositionGetter>();
		Test2_PlayerWalkSound walkSound = p.AddComponent<Test2_PlayerWalkSound>();

		Transform pt = p.transform;
		// The foot circle has radius 0.25 and is centred at -0.4, so its bottom is at local -0.65,
		// below the body box's bottom at -0.4. It is typed as Test2_HitManager because the fields
		// below take that type.
		Test2_HitManager footCollider = Obj("FootCollider", pt, 0, -0.4f, "ActorFoot").AddComponent<Test2_HitCollider>();
		footCollider.gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;
		footCollider.gameObject.AddComponent<Test2_ParentTracker>().parent = p;
		footCollider.gameObject.AddComponent<Test2_HitOR_Ground>();
		Test2_SlopeGetter slope = footCollider.gameObject.AddComponent<Test2_SlopeGetter>();
		// Obj gives a sensor its parent's layer, "Player". The next line moves this one to
		// ActorFoot, the same layer as the foot circle. Its box spans local y -0.75..-0.55, so it
		// reaches 0.1 below the circle's bottom.
		Test2_HitManager footTrigger = Sensor<Test2_HitTrigger, Test2_HitOR_Ground>("FootTrigger", pt, 0, -0.65f, 0.5f, 0.2f);
		footTrigger.gameObject.layer = LayerMask.NameToLayer("ActorFoot");
		// The wall sensors are 0.2 wide and centred at x ±0.4, so they cover 0.3..0.5 on each
		// side. That is just past the body box's edges at ±0.3.
		Test2_HitTrigger kabeFront = Sensor<Test2_HitTrigger, Test2_HitOR_Ground>("KabeFront", pt, 0.4f, 0.1f, 0.2f, 0.6f);
		Test2_HitTrigger kabeBack = Sensor<Test2_HitTrigger, Test2_HitOR_Ground>("KabeBack", pt, -0.4f, 0.1f, 0.2f, 0.6f);
		// One foot collider and one foot trigger are shared by several components through chained
		// assignments. Replacing either object means updating every field in these chains.
		main.footCollider = jump.footCollider = walk.footCollider = grab.footCollider = footCollider;
		main.footTrigger = jump.footTrigger = walk.footTrigger = footTrigger;
		// The item and wind sensors copy the body box (0.6 by 1.0, raised 0.1), so they overlap
		// what the body overlaps.
		main.itemTrigger = Sensor<Test2_HitTrigger, Test2_hitor_Coaster>("ItemTrigger", pt, 0, 0.1f, 0.6f, 1.0f);
		main.windDetecter = Sensor<Test2_HitTrigger, Test2_HitOR_Wind>("WindDetecter", pt, 0, 0.1f, 0.6f, 1.0f);
		dolphin.moveTrigger1 = Sensor<Test2_HitTrigger, Test2_HitOR_WaterDetect>("WaterMoveTrigger1", pt, 0, 0.5f, 0.2f, 0.2f);
		dolphin.moveTrigger2 = Sensor<Test2_HitTrigger, Test2_HitOR_WaterDetect>("WaterMoveTrigger2", pt, 0, 0.2f, 0.2f, 0.2f);
		dolphin.jumpTrigger = Sensor<Test2_HitTrigger, Test2_HitOR_WaterDetect>("WaterJumpTrigger", pt, 0, -0.3f, 0.2f, 0.2f);
		// Wall jump and wall slide read the same front, back and foot sensors.
		kabeJump.frontKabeJumpTrigger = kabeSuberi.frontHitTrigger = kabeFront;
		kabeJump.backKabeJumpTrigger = kabeSuberi.backHitTrigger = kabeBack;
		kabeJump.footIgnoreTrigger = kabeSuberi.footHitTrigger = footTrigger;
		walk.slopeGetter = slope;
		// These controllers are created here with new, since nothing else in Build fills them.
		walk.walkController = new Test2_PlayerWalkAction.WalkController();
		walk.walk2Controller = new Test2_PlayerWalkAction.WalkController2();
		walk.stopController = new Test2_PlayerWalkAction.StopController();
		inWater.footCollider = footCollider.gameObject;
		inWater.footTrigger = footTrigger.gameObject;
		// Effect prefabs come from Host.Prefab, and the components are added afterwards. They are
		// not in the built list, so the final loops leave them as they are.
		inWater.airEffectPrefab = Host.Prefab("TobikomiAwa");
		inWater.airEffectPrefab.AddComponent<Test2_TobikomiAwa>();
		inWater.waterEffectPrefab = Host.Prefab("MizusibukiWater");
		inWater.waterEffectPrefab.AddComponent<Test2_MizusibukiWater>();
		inWater.airJumpAudio = Clip("airJump");
		inWater.waterInAudio = Clip("waterIn");
		// The touch plane sits on a layer of its own that touches no other, as the project's physics settings keep it.
		GameObject plane = Obj("HookSendPlane", pt, 0, 0, "HookSendPlane");
		// The 200 by 200 trigger is centred on the player and moves with him. The touch receiver
		// only reports points that overlap its collider, so any click within 100 units of the
		// player on each axis counts.
		Box(plane, 200, 200, true).gameObject.AddComponent<SmartPhoneTouchReciever>();
		for (int i = 0; i < 32; i++)
			if (i != plane.layer) Physics2D.IgnoreLayerCollision(plane.layer, i);
		main.shadowProjector = Obj("Shadow", pt, 0, 0).AddComponent<Projector>();
		main.deathSound = Clip("death");
		jump.jumpSound = Clip("jump");
		walkSound.defaultWalkSoundA = Clip("stepA");
		walkSound.defaultWalkSoundB = Clip("stepB");

		// The hook prefab (out of the scene until the player throws it).
		GameObject h = s.hookPrefab = Host.Prefab("Hook");
		h.layer = LayerMask.NameToLayer("Hook");
		// A gravity scale of 0 keeps gravity from bending a thrown hook's flight.
		h.AddComponent<Rigidbody2D>().gravityScale = 0;
		h.AddComponent<CircleCollider2D>().radius = 0.2f;
		h.AddComponent<Test2_HitCollider>();
		h.AddComponent<DistanceJoint2D>();
		h.AddComponent<AudioSource>();
		Test2_HookMain hookMain = h.AddComponent<Test2_HookMain>();
		hookMain.hookCenter = Obj("HookCenter", h.transform, 0, 0.1f).transform;
		// The trigger child has the same 0.2 radius as the solid circle, so both touch at the same
		// distance.
		CircleCollider2D hookTrigger = Obj("HookTrigger", h.transform, 0, 0).AddComponent<CircleCollider2D>();
		hookTrigger.radius = 0.2f;
		hookTrigger.isTrigger = true;
		hookTrigger.gameObject.AddComponent<Test2_ParentTracker>().parent = h;
		GameObject wire = Obj("HookWire", h.transform, 0, 0);
		wire.AddComponent<LineRenderer>();
		wire.AddComponent<AudioSource>();
		wire.AddComponent<Test2_HookWire>().wireControl = new Test2_HookWire.WireControl();
		hookMain.hookHitSound = Clip("hookHit");
		hookMain.hookHitSound_min = Clip("hookHitMin");
		hookMain.hookCancelSound = Clip("hookCancel");
		hook.HookPrefab = h;
		hook.senderColliderObject = new GameObject[] { p, footCollider.gameObject };
		hook.handPlace = Obj("HandPlace", pt, 0.2f, 0.3f);
		// The field name is used as it stands; this hand point sits higher and further out than
		// HandPlace.
		hook.handPlaveKabe = Obj("HandPlaceKabe", pt, 0.3f, 0.5f);

		// Checkpoint, progress line and the stage-clear area.
		GameObject cp = Obj("CheckPoint", null, 20, 1, "Ignore Raycast");
		Box(cp, 1, 2, true);
		cp.AddComponent<Test2_HitOR_Player>();
		cp.AddComponent<Test2_HitManager>();
		cp.AddComponent<Animator>();
		cp.AddComponent<AudioSource>().clip = Clip("checkPoint");
		s.checkPoint = cp.AddComponent<Test2_CheckPointMain>();
		GameObject line = Obj("ShinchokuLine", null, 0, 1, "Ignore Raycast");
		EdgeCollider2D edge = line.AddComponent<EdgeCollider2D>();
		// The edge points are local to the line object at (0, 1), so the line runs from world x 0
		// to x 68. That ends at the clear area's centre.
		edge.points = new Vector2[] { new Vector2(0, 0), new Vector2(68, 0) };
		edge.isTrigger = true;
		Test2_ShinchokuLogger logger = line.AddComponent<Test2_ShinchokuLogger>();
		// The trigger is 4 by 4 at (68, 2), so it covers x 66..70 and y 0..4, standing on the
		// second floor whose top is at y 0.
		GameObject goal = Obj("StageClearArea", null, 68, 2, "Ignore Raycast");
		Box(goal, 4, 4, true);
		goal.AddComponent<Test2_HitOR_Player>();
		goal.AddComponent<Test2_HitManager>();
		s.clearArea = goal.AddComponent<Test2_StageClearArea>();
		Obj("SceneRespawnControl", null, 0, 0).AddComponent<Test2_SceneRespawnControl>();
		// An empty BGM list gives the manager no tracks to choose from.
		Obj("BGMManager", null, 0, 0).AddComponent<Test2_BGMManager>().BGM = new List<Test2_BGMManager.BGMData>();

		// Camera (kept inside the camera area's box, which only marks a rectangle).
		GameObject cam = Obj("MainCamera", null, 0, 2);
		// The same camera goes to both the stage handle and the stage system, and the driver
		// converts its world points to screen points with it.
		s.camera = cam.AddComponent<Camera>();
		s.camera.orthographic = true;
		cam.AddComponent<SmartPhoneAcceleration>();
		// The box is 100 by 40 at (35, 5), covering x -15..85 and y -15..25. That takes in every
		// floor and the anchor. Disabling it keeps it out of collisions.
		BoxCollider2D area = Box(Obj("CameraArea", null, 35, 5), 100, 40, true);
		area.enabled = false;
		cam.AddComponent<Test2_CameraMain>().cameraAreaCollider = area;
		cam.AddComponent<Test2_MouseIconUpdater>();

		// The stage system and the time attack.
		Test2_ActionGameSystem sys = s.system = Obj("ActionGameSystem", null, 0, 0).AddComponent<Test2_ActionGameSystem>();
		sys._stageCode = "Stage1";
		sys.stageName = "Stage 1";
		sys.stageNumber = 1;
		sys.player = main;
		sys.camera = s.camera;
		sys.shinChokuLogger = logger;
		GameObject tacGo = Obj("TimeAttackControl", null, 0, 0);
		// The same control goes to the stage handle and to the system, so both share one timer
		// object.
		Test2_TimeAttackControl tac = s.timeAttackControl = sys.timeAttackControl = tacGo.AddComponent<Test2_TimeAttackControl>();
		tac.timeReset = true;
		tac.timeLimitSetting = new Test2_TimeAttackCSVLoader.Data(120, 40, 25, 15);
		tac.titleSceneName = "Title";
		tac.playerMain = main;
		tac.mouseCursorLimit = tacGo.AddComponent<Test2_MouseCursorLimt>();
		tac.restTimeControl = new Test2_TimeAttackControl.RestTimeControl();
		tac.timeAttackData = new Test2_TimeAttackControl.Data();

		// Game UI: the hook-hit effect and the aim cursor.
		GameObject ui = Obj("ActionGameUI", null, 0, 0);
		Test2_ActionGameUI gameUI = s.actionGameUI = ui.AddComponent<Test2_ActionGameUI>();
		Image effect = Img("HookEffect", ui.transform);
		effect.gameObject.AddComponent<AudioSource>();
		effect.gameObject.AddComponent<Test2_UIEffect>();
		gameUI.hookEffect = effect.gameObject.AddComponent<Test2_HookUIEffect>();
		Image icon = Img("MouseIcon", ui.transform);
		Test2_MouseIcon mouseIcon = gameUI.mouseIcon = icon.gameObject.AddComponent<Test2_MouseIcon>();
		// The hit-distance image is a child of the mouse icon. The changer gets the icon's Image
		// as its target and the icon's Test2_MouseIcon as its owner.
		Image hitDistance = Img("HitDistance", icon.transform);
		Test2_MouseIconChanger changer = hitDistance.gameObject.AddComponent<Test2_MouseIconChanger>();
		changer.targetImage = icon;
		changer.mouseIcon = mouseIcon;
		mouseIcon.mouseIconChangerObject = hitDistance.gameObject;
		Image windMark = Img("WindUI", ui.transform);
		gameUI.windUI = windMark.gameObject.AddComponent<Test2_WindUI>();
		// Listed in hidden, so the wind mark stays inactive after Build.
		hidden.Add(windMark.gameObject);

		// Breath gauge (found by name by the player's water control).
		GameObject breath = Obj("ChissokuUI", null, 0, 0);
		Test2_ChissokuUI chissoku = breath.AddComponent<Test2_ChissokuUI>();
		chissoku.textParent = Txt("Text", breath.transform).gameObject;
		chissoku.backImageRed = Img("BackRed", breath.transform);
		chissoku.backImageRed2 = Img("BackRed2", breath.transform);
		chissoku.backImageBlue = Img("BackBlue", breath.transform);
		chissoku.backImageYellow = Img("BackYellow", breath.transform);
		chissoku.gageImage = Img("Gage", breath.transform);
		chissoku.frontImage = Img("Front", breath.transform);

		// Time-attack UI: rest time, time up, and the clear result panel.
		GameObject tui = Obj("TimeAttackUI", null, 0, 0);
		Test2_TimeAttackUI u = s.timeAttackUI = tui.AddComponent<Test2_TimeAttackUI>();
		u.audioSource = tui.AddComponent<AudioSource>();
		u.mouseIcon = mouseIcon;
		u.stageClearClip = Clip("stageClear");
		u.timeUpClip = Clip("timeUp");
		u.pauseOpenClip = Clip("pauseOpen");
		u.pauseCloseClip = Clip("pauseClose");
		u.last5SecColor = Color.red;
		// Each parenthesised assignment stores the new parent object in the UI field and passes
		// its transform on in one step.
		Transform rest = (u.ActionRestTimeParent = Obj("RestTimeParent", tui.transform, 0, 0)).transform;
		u.RestTime = Txt("RestTime", rest);
		u.RestTimeMilliSec = Txt("RestTimeMilliSec", rest);
		u.RestTimeLast5Sec = Txt("RestTimeLast5Sec", (u.ActionLast5SecParent = Obj("Last5SecParent", tui.transform, 0, 0)).transform);
		Transform up = (u.TimeUpParent = Obj("TimeUpParent", tui.transform, 0, 0)).transform;
		u.TimeUpText = Txt("TimeUpText", up);
		u.timeUpParText = Txt("TimeUpParText", up);
		u.minimapLeft = Img("MinimapLeft", up).rectTransform;
		u.minimapRight = Img("MinimapRight", up).rectTransform;
		u.cursor = Img("Cursor", up).rectTransform;
		u.LastPlayParent = Obj("LastPlayParent", tui.transform, 0, 0);
		u.PauseParent = Obj("PauseParent", tui.transform, 0, 0);
		Transform clear = (u.ClearResultParent = Obj("ClearResultParent", tui.transform, 0, 0)).transform;
		u.ClearTime = Txt("ClearTime", clear);
		u.ClearTimeMilli = Txt("ClearTimeMilli", clear);
		u.StageTime = Txt("StageTime", clear);
		u.StageTimeMilli = Txt("StageTimeMilli", clear);
		u.NewRecord = Img("NewRecord", clear);
		u.practiceText = Txt("PracticeText", clear);
		u.clearRankS = Img("RankS", clear).gameObject;
		u.clearRankA = Img("RankA", clear).gameObject;
		u.clearRankB = Img("RankB", clear).gameObject;
		u.clearRankC = Img("RankC", clear).gameObject;
		u.rankExp = Img("RankExp", clear).gameObject;
		u.rankingText = new Text[5];
		u.rankingParent = new GameObject[5];
		u.stageTimeText = new Text[5];
		u.stageTimeParent = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Each ranking and stage-time row's parent entry is the Text object itself. The driver
			// prints a ranking row only when that object is active.
			u.rankingParent[i] = (u.rankingText[i] = Txt("Ranking" + (i + 1), clear)).gameObject;
			u.stageTimeParent[i] = (u.stageTimeText[i] = Txt("StageTime" + (i + 1), clear)).gameObject;
		}

		// As a scene loads: children first (no messages yet), then the roots, which wakes everything.
		h.SetActive(true);
		// This is the first pass: every child except the hidden ones. Parents are still inactive
		// here.
		foreach (GameObject go in built)
			if (go.transform.parent != null && !hidden.Contains(go)) go.SetActive(true);
		// This is the second pass: the roots. Each root's already active children come on with it.
		foreach (GameObject go in built)
			if (go.transform.parent == null) go.SetActive(true);
		return s;
	}

	/// <summary>
	/// The layer comes from the explicit name if one is given, otherwise from the parent's layer,
	/// otherwise 0. For example, a sensor made under the player gets "Player".
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, string layer = null) {
		GameObject go = Host.Object(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.layer = layer != null ? LayerMask.NameToLayer(layer) : parent != null ? parent.gameObject.layer : 0;
		built.Add(go);
		return go;
	}

	/// <summary>
	/// The box is centred on the object, so an object at y 1 with height 2 spans y 0..2.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Ground objects are solid boxes on the "Ground" layer. Their clip names come from the object
	/// name, so "Floor" gets FloorStepA, FloorStepB and FloorHook.
	/// </summary>
	static void Ground(string name, float x, float y, float w, float h) {
		GameObject go = Obj(name, null, x, y, "Ground");
		Box(go, w, h, false);
		Test2_GroundSound sound = go.AddComponent<Test2_GroundSound>();
		sound.walkSoundA = Clip(name + "StepA");
		sound.walkSoundB = Clip(name + "StepB");
		sound.hookSound = Clip(name + "Hook");
	}

	// A trigger sensor child of the player: a box with a hit filter F and a hit manager T, tracked to the player.
	static T Sensor<T, F>(string name, Transform parent, float x, float y, float w, float h) where T : Test2_HitManager where F : Test2_HitOR {
		// The steps run in order: the trigger box, the tracker pointing at the parent object, the
		// filter F, and last the manager T, which is returned.
		GameObject go = Obj(name, parent, x, y);
		Box(go, w, h, true);
		go.AddComponent<Test2_ParentTracker>().parent = parent.gameObject;
		go.AddComponent<F>();
		return go.AddComponent<T>();
	}

	static Image Img(string name, Transform parent) {
		return Ui(name, parent).AddComponent<Image>();
	}

	static Text Txt(string name, Transform parent) {
		return Ui(name, parent).AddComponent<Text>();
	}

	/// <summary>
	/// Each UI element gets a RectTransform and a CanvasRenderer before Img or Txt adds its
	/// graphic.
	/// </summary>
	static GameObject Ui(string name, Transform parent) {
		GameObject go = Obj(name, parent, 0, 0);
		go.AddComponent<RectTransform>();
		go.AddComponent<CanvasRenderer>();
		return go;
	}

	/// <summary>
	/// Each call makes a new clip, so two calls with the same name give two separate objects.
	/// </summary>
	static AudioClip Clip(string name) {
		return new AudioClip(name, 0.5f);
	}
}
