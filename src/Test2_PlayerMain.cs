/*
 * Drives the player each frame from device tilt (analog pad) and shake (jump) input, passing them
 * to sibling components for walking, hooks, wire and air movement, swimming, dolphin moves and
 * wall jumps. Update switches between Default mode and Coaster mode; in Coaster mode the player is
 * pinned to the coaster until a jump or a hook attachment releases it. Long touches on the
 * HookSendPlane child send and remove the left and right hooks. The scene's respawn callbacks log
 * the death position, lock control and decrement lifePoint, then restore the player; deadAfter
 * keeps IsDead true briefly afterwards.
 */
using UnityEngine;
using Library;

public class Test2_PlayerMain : MonoBehaviour {
    [HideInInspector]
    public PlayerMode playerMode = PlayerMode.Default;

    public Test2_HitManager footCollider = null;
    public Test2_HitManager footTrigger = null;
    public Test2_HitManager itemTrigger = null;
    public Test2_HitManager windDetecter = null;

    public bool updateStop;
    public bool homeMode;
    public bool isYorokobi;
    public Projector shadowProjector;

    /// <summary>
    /// Finds a coaster through the item trigger and caches its Test2_CoasterMain and Rigidbody2D;
    /// StartRun, Jump and GetCoasterPosition read those caches, so they depend on a prior
    /// IsCoasterHitting that returned true.
    /// </summary>
    [System.Serializable] public class CoasterAction {
        const float INF = 1e+9f;
        Test2_HitManager itemTrigger;
        Test2_CoasterMain coasterMain = null;
        GameObject gameObject;
        Rigidbody2D rigidbody2D;
        Rigidbody2D coasterRigidbody2D;
        Test2_SendHookAction sendHookAction;
        public float coasterJumpRate = 2.5f;
        float ignoreTime = 0.25f;
        /// <summary>
        /// Starting far in the past means the first contact check is never suppressed.
        /// </summary>
        float ignoreStart = -INF;
        public void Start(GameObject gameObject, Test2_HitManager itemTrigger) {
            this.gameObject = gameObject;
            this.itemTrigger = itemTrigger;
            rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
            sendHookAction = gameObject.GetComponent<Test2_SendHookAction>();
        }
        public bool IsCoasterHitting() {
            // Contacts are ignored for ignoreTime after Jump; after Respawn the start lies 0.5 s
            // ahead, so with 0.25 contacts stay ignored for 0.75 s.
            if (Time.time - ignoreStart <= ignoreTime) {
                return false;
            }

            // The first live, active collider whose Test2_ParentTracker parent carries
            // Test2_CoasterMain is taken, and its coaster and body are cached for the other calls.
            foreach (var collider in itemTrigger.HitColliders) {
                if (collider == null) {
                    continue;
                }

                if (collider.gameObject == null) {
                    continue;
                }

                if (collider.gameObject.activeSelf == false) {
                    continue;
                }

                Test2_ParentTracker parentTracker = collider.gameObject.GetComponent<Test2_ParentTracker>();
                if (parentTracker == null) {
                    continue;
                }

                coasterMain = parentTracker.parent.GetComponent<Test2_CoasterMain>();
                if (coasterMain == null) {
                    continue;
                }
                coasterRigidbody2D = parentTracker.parent.GetComponent<Rigidbody2D>();
                return true;
            }
            return false;
        }
        public Vector3 GetCoasterPosition() {
            var position = coasterMain.GetActorOnPosition();
            // Keeps the player's own depth, so only x and y follow the coaster.
            position.z = gameObject.transform.position.z;
            return position;
        }
        public void StartRun() {
            // The coaster receives the player's current velocity when the ride begins.
            coasterMain.StartRun(rigidbody2D.velocity);
            coasterMain.SetHookOff();

            // コースター中はレールにダイレクトに動かされるので
            // フックがだんだん伸びるバグを防止するためにフックを外す
            if (sendHookAction.CanRemoveHookLeft()) {
                sendHookAction.RemoveHookLeft();
            }
            if (sendHookAction.CanRemoveHookRight()) {
                sendHookAction.RemoveHookRight();
            }
        }
        public void Jump() {
            ignoreStart = Time.time;
            // The player leaves with the coaster's horizontal speed and keeps its own vertical
            // speed.
            rigidbody2D.velocity = new Vector2(coasterRigidbody2D.velocity.x, rigidbody2D.velocity.y);
            coasterMain.SetHookOn();
        }
        public void Respawn() {
            ignoreStart = Time.time + ignoreTime * 2;
        }
    }
    public CoasterAction coasterAction = new CoasterAction();

    Rigidbody2D rigidbody2D;
    SmartPhoneTouchReciever bodyTouchReciever;
    SmartPhoneTouchReciever hookSendTouchReciever;
    SmartPhoneAcceleration spAcceleration;
    Test2_JumpAction jumpAction;
    Test2_PlayerWalkAction humanWalkAction;
    Test2_SendHookAction hookSendAction;
    Test2_MoveWireAction moveWireAction;
    Test2_MoveAirAction moveAirAction;
    Test2_ActionGameSystem actionGameSystem;

    public AudioClip deathSound;

    Camera camera;
    Test2_PlayerAnimatorUpdater playerAnimatorUpdater;
    Test2_PlayerInWater playerInWater;
    Test2_DolphinJump dolphinJump;
    Test2_KabeJumpControl kabeJumpControl;
    Test2_KabeSuberiControl kabeSuberiControl;
    bool isDead = false;
    Vector2 lastHitGround;
    Vector3 footDist;

    SpriteRenderer spriteRenderer;

    AudioSource audioSource;

    Test2_GrabGround grabGround;

    Test2_CameraMain cameraMain;

    public bool canControl = true;
    public bool canKabeJump = true;
    public bool canJump = true;
    public bool canSendHook = true;
    /// <summary>
    /// Used in place of tilt input while canControl is false, so other code can steer the player.
    /// </summary>
    public Vector2 controledAnalogpad = Vector2.zero;
    public float analogPad_CutMinValue = 0.3f;
    public float analogPad_AirCutMinValue = 0.2f;
    public int lifePoint = 5;
    Vector3 prevPosition = Vector3.zero;

    public float defaultCameraWorldSize = 8.0f;
    public float padChangeScaleCamera = 0.8f;

    public bool IsWind { get { return windDetecter.IsHit; } }

    void Start() {
        rigidbody2D = GetComponent<Rigidbody2D>();
        hookSendTouchReciever = transform.FindChild("HookSendPlane").GetComponent<SmartPhoneTouchReciever>();
        // Starting a long touch sends a hook and ending it removes that hook, both chosen by
        // finger.
        hookSendTouchReciever.LongTouchStartEvent += SendHookFunction;
        hookSendTouchReciever.LongTouchEndEvent += RemoveHookFunction;
        jumpAction = GetComponent<Test2_JumpAction>();
        humanWalkAction = GetComponent<Test2_PlayerWalkAction>();
        spAcceleration = GetComponent<SmartPhoneAcceleration>();
        hookSendAction = GetComponent<Test2_SendHookAction>();
        moveWireAction = GetComponent<Test2_MoveWireAction>();
        moveAirAction = GetComponent<Test2_MoveAirAction>();
        kabeJumpControl = GetComponent<Test2_KabeJumpControl>();
        kabeSuberiControl = GetComponent<Test2_KabeSuberiControl>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        playerAnimatorUpdater = GetComponent<Test2_PlayerAnimatorUpdater>();
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
        cameraMain = actionGameSystem.camera.GetComponent<Test2_CameraMain>();
        audioSource = GetComponent<AudioSource>();
        playerInWater = GetComponent<Test2_PlayerInWater>();
        dolphinJump = GetComponent<Test2_DolphinJump>();
        grabGround = GetComponent<Test2_GrabGround>();
        coasterAction.Start(gameObject, itemTrigger);

        // These are static events, so the handlers are subscribed once per player in Start.
        Test2_SceneRespawnControl.respawnAction += RespawnAction;
        Test2_SceneRespawnControl.respawnActionPrev += RespawnActionPrev;
        // A point two foot radii below the foot collider's centre, e.g. radius 0.25 gives 0.5
        // down; it is used for lastHitGround.
        footDist = new Vector3(0, -footCollider.GetComponent<CircleCollider2D>().radius * 2, 0);
        camera = actionGameSystem.camera;
    }

    public float deadAfter;

    void Update() {
        // The post-respawn timer counts down even while updates are stopped.
        deadAfter -= Time.deltaTime;
        if (updateStop) {
            return;
        }

        // Once the time attack ends, the player is hidden and the camera frozen each frame, and no
        // movement runs.
        if (actionGameSystem.timeAttackControl.IsEnd()) {
            DoEndUpdate();
            return;
        }

        // Mode switching runs first, so the frame that enters the coaster already runs
        // UpdateCoaster.
        AutoChangeMode();

        if (playerMode == PlayerMode.Default) {
            UpdateDefault();
        }

        if (playerMode == PlayerMode.Coaster) {
            UpdateCoaster();
        }

        // めり込んだときに飛ばされるほどのエネルギーは
        // 2回目のUpdateで生まれない
        // 3回目で飛ばされる
        // だから100回位Updateしたら大丈夫かな？
        for (int i = 0; i < 100; i++) {
            // Together the loop adds a force of 0.1 along +x every frame in either mode.
            rigidbody2D.AddForce(new Vector2(0.001f, 0));
        }

        // Stored last so RespawnActionPrev can log where the player was at the end of the previous
        // update.
        prevPosition = transform.position;
    }
    void DoEndUpdate() {
        spriteRenderer.enabled = false;
        cameraMain.canCameraExpend = false;
        cameraMain.canMoveX = false;
        cameraMain.canMoveY = false;
        playerAnimatorUpdater.enabled = false;
    }
    /// <summary>
    /// Handles death: it drops both hooks, logs the death, plays the sound, hides the shadow, puts
    /// the body to sleep, disables ground grabbing and locks control.
    /// </summary>
    void RespawnActionPrev() {
        // コースターの中から復活すると位置バグが生じるので
        // 一旦外す
        if (hookSendAction.CanRemoveHookLeft()) {
            hookSendAction.RemoveHookLeft();
        }
        if (hookSendAction.CanRemoveHookRight()) {
            hookSendAction.RemoveHookRight();
        }

        // プレイヤーログを記録
        var playerName = Test2_NameInput.PlayerName;
        var stageCode = actionGameSystem.GetStageCode();
        // The last recorded Update position is logged, not the current transform position.
        var position = (Vector2)prevPosition;
        Test2_PlayerLogManager.AddDeathData(playerName, stageCode, position);

        audioSource.PlayOneShot(deathSound);
        shadowProjector.enabled = false;
        rigidbody2D.Sleep();

        grabGround.enabled = false;

        isDead = true;
        canControl = false;
        // One life is taken per death; nothing here stops it going below zero.
        lifePoint--;
    }
    void RespawnAction() {
        // Any respawn returns the player to Default mode, and coaster contacts are ignored briefly
        // after it.
        playerMode = PlayerMode.Default;
        coasterAction.Respawn();
        shadowProjector.enabled = true;
        rigidbody2D.WakeUp();
        isDead = false;
        // Keeps IsDead true for about 0.06 s after respawn, while isDead is already false.
        deadAfter = 0.06f;

        canControl = true;

        grabGround.enabled = true;
    }

    public enum PlayerMode
    {
        Default, Coaster
    }
    /// <summary>
    /// Entering Coaster mode calls StartRun once; losing contact only switches back to Default,
    /// with no extra call.
    /// </summary>
    void AutoChangeMode() {
        if (playerMode == PlayerMode.Default) {
            if (coasterAction.IsCoasterHitting()) {
                playerMode = PlayerMode.Coaster;
                coasterAction.StartRun();
            }
        }
        if (playerMode == PlayerMode.Coaster) {
            if (!coasterAction.IsCoasterHitting()) {
                playerMode = PlayerMode.Default;
            }
        }
    }
    void UpdateCoaster() {
        transform.position = coasterAction.GetCoasterPosition();
        // Velocity is zeroed every frame, so only the coaster's position moves the player.
        rigidbody2D.velocity = new Vector2(0, 0);

        // A shake jump leaves with a jump scaled by coasterJumpRate; a hook attachment leaves with
        // no jump, and both can fire in one frame.
        if (HasJumpCommand()) {
            coasterAction.Jump();
            jumpAction.StartJumpUp(coasterAction.coasterJumpRate);
            playerMode = PlayerMode.Default;
        }

        if (hookSendAction.HasWireOpponentLeft() || hookSendAction.HasWireOpponentRight()) {
            coasterAction.Jump();
            playerMode = PlayerMode.Default;
        }
    }
    void UpdateDefault() {
        // Tilt input is first clamped and scaled by camera zoom, then given a dead zone.
        Vector2 analogPad = AnalogPad_CutDeltaMove(GetAnalogpadData());
        if (CanWalk()) {
            if (footCollider.IsHit) {
                // The last ground point updates only while walking is allowed and the feet touch
                // ground.
                lastHitGround = footCollider.transform.position + footDist;
            }
            DoWalk(analogPad);
        }
        // Friction is switched on or off every frame to match the current state.
        SetWireFliction(IsWireMode());
        SetAirFliction(CanMoveAir() || IsWireMode());
        if (CanMoveWire()) {
            moveWireAction.AddForce(analogPad);
        }

        bool doDolphinMove = false;

        if (CanMoveAir()) {
            Vector2 analogPadVector = new Vector2(analogPad.x, analogPad.y);
            moveAirAction.AddForce(analogPadVector);
        }
        // Water jumping uses the raw shake state, so a held shake keeps counting.
        bool canWaterJump = CanMoveAir() && IsWater() && HasJumpCommandRaw();
        playerInWater.Swim(analogPad, canWaterJump);
        if (CanMoveAir() || CanMoveWire()) {
            if (CanDolphinMove()) {
                doDolphinMove = true;
            }
        }
        // Called every frame; the flag is true only when air or wire movement is allowed and the
        // dolphin move is available.
        dolphinJump.DolphinMove(analogPad, doDolphinMove);
        bool isJumpKey = false;
        if (canControl) {
            // A wall jump takes priority; a normal jump runs only when no wall jump was done and
            // none is running, and holding a shake during a jump keeps it going.
            if (IsKabeHitting() && HasJumpCommand()) {
                DoKabeJump();
                isJumpKey = true;
            }
            if (!isJumpKey && !IsKabeJumping() && CanJump()) {
                if (HasJumpCommand() || HasJumpContinue()) {
                    DoJump();
                    isJumpKey = true;
                }
                // Whenever a normal jump is allowed, any wall jump is stopped, even without jump
                // input.
                kabeJumpControl.StopKabeJump();
            }
        }
        if (!isJumpKey) {
            // Any frame without a jump tells the jump action so, which separates jump start from
            // jump hold.
            DoNotJump();
        }
        if (HookSending()) {
            // An active hook always cancels a wall jump.
            kabeJumpControl.StopKabeJump();
        }
    }
    public Vector2 GetLastHitGround() {
        return lastHitGround;
    }

    Vector2 GetAnalogpadData() {
        if (!canControl) {
            return controledAnalogpad;
        }
        // d runs from the camera centre to the bottom-right viewport corner on the z = 0 plane;
        // its length divided by defaultCameraWorldSize gives the zoom rate.
        var d = (Vector2)camera.ViewportToWorldPoint(new Vector3(1, 0, -camera.transform.position.z)) - (Vector2)camera.transform.position;
        var rate = d.magnitude / defaultCameraWorldSize;
        // The gain is 1 + (rate - 1) * padChangeScaleCamera; e.g. rate 1.5 with 0.8 gives 1.4, so
        // tilt is stronger when zoomed out, then each axis is clamped to [-1, 1].
        var analogpad = spAcceleration.GetAnalogpad() * (1 + (rate - 1) * padChangeScaleCamera);
        analogpad.x = Mathf.Max(-1, Mathf.Min(+1, analogpad.x));
        analogpad.y = Mathf.Max(-1, Mathf.Min(+1, analogpad.y));
        return analogpad;
    }
    Vector2 AnalogPad_CutDeltaMove(Vector2 analogPad) {
        // The dead zone is smaller in the air (0.2) than on the ground (0.3).
        float cut = IsAir() ? analogPad_AirCutMinValue : analogPad_CutMinValue;
        analogPad.x = CutValue(analogPad.x, cut);
        analogPad.y = CutValue(analogPad.y, cut);
        return analogPad;
    }
    /// <summary>
    /// -1から+1の範囲で定義された値の振れ幅のカットを行う
    /// 
    /// </summary>
    /// <param name="value">[-1.0, +1.0]で、符号で方向、+の絶対値でカット量</param>
    /// <param name="cut">[0, 1]でカット量、0でカットしない</param>
    float CutValue(float value, float cut) {
        // Values inside the cut become 0 and the rest is rescaled so 1 stays 1; e.g. 0.65 with cut
        // 0.3 gives 0.35 / 0.7 = 0.5.
        float v = Mathf.Max(0, Mathf.Min(Mathf.Abs(value), Mathf.Abs(value) - cut));
        return v / (1 - cut) * Mathf.Sign(value);
    }

    public bool IsDead() {
        // The player counts as dead both while killed and during the short deadAfter time after
        // respawn.
        return isDead || deadAfter > 0;
    }
    /// <summary>
    /// Starts at -1 so the first shake counts as new.
    /// </summary>
    int beforeJumpNum = -1;
    public float jumpEnableTime = 0.3f;
    /// <summary>
    /// Marks the current shake as used, so HasJumpCommand will not fire again for it.
    /// </summary>
    void JumpCommandUpdate() {
        var data = spAcceleration.GetShakeData();

        if (data.shaking) {
            beforeJumpNum = data.num;
        }
    }
    bool HasJumpCommand() {
        bool ret = false;
        var data = spAcceleration.GetShakeData();
        if (data.shaking) {
            // A command needs a shake that is not yet used and that started less than
            // jumpEnableTime ago (0.3 s by default).
            ret |= (data.num != beforeJumpNum) && (Time.time - data.shakeStartTime) < jumpEnableTime;
        }

        return ret;
    }
    bool HasJumpCommandRaw() {
        return spAcceleration.GetShakeData().shaking;
    }
    bool HasJumpContinue() {
        return spAcceleration.GetShakeData().shaking && jumpAction.IsJumping;
    }
    public bool HookSending() {
        return hookSendAction.CanRemoveHookLeft() || hookSendAction.CanRemoveHookRight();
    }
    public bool CanJump() {
        // In water, a normal jump is blocked while a wall jump is running.
        return canJump && jumpAction.CanStartJump() && (!IsWater() || !kabeJumpControl.IsKabeJumping());
    }
    public bool CanWalk() {
        return humanWalkAction.CanWalk() && !hookSendAction.IsHookHitting();
    }
    public bool IsWireMode() {
        return hookSendAction.HasWireOpponentLeft() || hookSendAction.HasWireOpponentRight();
    }
    public bool IsWater() {
        return playerInWater.IsWater;
    }
    public bool CanMoveWire() {
        return moveWireAction.CanMoveWire() && IsWireMode() && !kabeSuberiControl.IsKabeConnecting;
    }
    public bool CanMoveAir() {
        // Air steering applies with feet off the ground or in water, but not while on a wire or
        // against a wall.
        return moveAirAction.CanMoveAir() && (!footCollider.IsHit || IsWater()) && !IsWireMode() && !kabeSuberiControl.IsKabeConnecting;
    }
    public bool CanDolphinMove() {
        return dolphinJump.CanDolphinMove();
    }
    void DoWalk(Vector2 acceleration) {
        // Horizontal tilt below 0.05 counts as none and makes the player stop walking.
        bool isAccelerating = Mathf.Abs(acceleration.x) >= 0.05f;
        if (isAccelerating) {
            humanWalkAction.Walk(acceleration.x);
        } else {
            humanWalkAction.Walk(0);
        }
    }
    public Vector2 GetTargetVelocity() {
        Vector2 analogPad = AnalogPad_CutDeltaMove(GetAnalogpadData());
        // Uses the same input pipeline as walking, with the 0.05 threshold, to give the velocity
        // the walk action targets.
        var _analogPadX = Mathf.Abs(analogPad.x) <= 0.05f ? 0 : analogPad.x;
        var floorAngle = humanWalkAction.GetFloorAngle(false);
        return humanWalkAction.GetTargetVelocity(_analogPadX, floorAngle);
    }
    void BodyTapFunction(SmartPhoneTouchData data) {
        DoJump();
    }
    public float hookTouchIgnoreDist = 1.0f;
    void SendHookFunction(SmartPhoneTouchData data) {
        if (!canControl) {
            return;
        }
        if (!canSendHook) {
            return;
        }
        if (homeMode) {
            return;
        }
        Vector2 playerPosition = new Vector2(transform.position.x, transform.position.y);
        // Touches closer than hookTouchIgnoreDist to the player are ignored.
        if ((playerPosition - data.Position).magnitude < hookTouchIgnoreDist) {
            return;
        }

        // Finger 0 or -1 fires the left hook; finger 1 or -2 fires the right one, and only in the
        // air and not against a wall.
        if (data.FingerID == 0 || data.FingerID == -1) {
            if (hookSendAction.CanSendHookLeft()) {
                hookSendAction.SendHookLeft(playerPosition, data.Position);
            }
        }
        bool sendHookRight = IsAir() && !IsKabeHitting();
        if (data.FingerID == 1 || data.FingerID == -2) {
            if (sendHookRight && hookSendAction.CanSendHookRight()) {
                hookSendAction.SendHookRight(playerPosition, data.Position);
            }
        }
    }

    public bool IsAir() {
        return jumpAction.IsAir() && playerMode == PlayerMode.Default;
    }
    public bool IsKabeHitting() {
        return canKabeJump && IsAir() && kabeJumpControl.CanKabeJump();
    }
    public bool IsKabeJumping() {
        return kabeJumpControl.IsKabeJumping();
    }
    public void SetWireFliction(bool doSet) {
        if (doSet) {
            moveWireAction.StartFlicktion();
        } else {
            moveWireAction.EndFlicktion();
        }
    }
    public void SetAirFliction(bool doSet) {
        if (doSet) {
            moveAirAction.StartFliction();
        } else {
            moveAirAction.EndFliction();
        }
    }

    public void RemoveHookFunction(SmartPhoneTouchData data) {
        // Removal uses the same finger mapping as sending.
        if (data.FingerID == 0 || data.FingerID == -1) {
            if (hookSendAction.CanRemoveHookLeft()) {
                hookSendAction.RemoveHookLeft();
            }
        }
        if (data.FingerID == 1 || data.FingerID == -2) {
            if (hookSendAction.CanRemoveHookRight()) {
                hookSendAction.RemoveHookRight();
            }
        }
    }


    public void SetJumpMode() {
        jumpAction.StartJumpUp(0.0f);
    }
    /// <summary>
    /// ジャンプを開始する
    /// 実装は2段階で、ジャンプの開始と、ジャンプの持続である
    /// 
    /// </summary>
    void DoJump(float scale = 1.0f) {
        // Read before StartJumpUp changes IsJumping, so only the first frame of a jump counts as
        // its start.
        bool isJumpStart = !jumpAction.IsJumping;
        if (jumpAction.CanStartJump()) {
            jumpAction.StartJumpUp(scale);
        }
        // Marks the shake as used so it cannot start another jump.
        JumpCommandUpdate();
        // スペースバーをガガガって押し続けて、フックを外す
        // というプレイがもしかしたら一番速いかもしれないので
        // ジャンプの持続ではフックを外さないようにした
        if (isJumpStart && hookSendAction.IsHookSending()) {
            hookSendAction.RemoveHookAll();
        }
    }
    void DoNotJump() {
        jumpAction.NotJump();
    }
    public void DoKabeJump() {
        // A wall jump uses up the shake and always releases any sending hook.
        kabeJumpControl.DoKabeJump();
        JumpCommandUpdate();
        if (hookSendAction.IsHookSending()) {
            hookSendAction.RemoveHookAll();
        }
    }
}
