/*
 * Feeds the player's state into the Animator every LateUpdate and turns the sprite to face left or
 * right. Start collects the sibling components and can swap in animatorBefore. LateUpdate skips
 * everything while playerMain.updateStop is set. Otherwise it sets the speed, velocity, air, hook,
 * wall, water and mood parameters and steps the animator, and ChangeImage picks a facing that
 * SetDirection applies by flipping the sign of localScale.x.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test2_PlayerAnimatorUpdater : MonoBehaviour {
    Animator animator;
    Rigidbody2D rigidbody2D;
    Test2_SendHookAction sendHookAction;
    Test2_PlayerMain playerMain;
    Test2_KabeSuberiControl kabeSuberiControl;
    Test2_KabeJumpControl kabeJumpControl;
    Test2_RespawnChecker respawnChecker;
    SpriteRenderer spriteRenderer;
    Test2_PlayerInWater playerInWater;
    Test2_DolphinJump dolphinJump;

    public RuntimeAnimatorController animatorBefore;
    public bool setAnimatorBefore;
    private bool dirRightLog;
    public bool defaultDirRight = true;
    /// <summary>
    /// Moving average over the most recent maxCount samples; with 5, the sixth Set drops the oldest
    /// value.
    /// </summary>
    class Averager {
        int maxCount;
        List<float> val = new List<float>();
        public Averager(int maxCount) {
            this.maxCount = maxCount;
        }
        public void Set(float value) {
            val.Add(value);
            if (val.Count > maxCount) val.RemoveAt(0);
        }
        public float Get() {
            float sum = 0;
            foreach (float f in val) {
                sum += f;
            }
            sum /= val.Count;
            return sum;
        }
    }
    Averager speedAverager = new Averager(5);
    void Start() {
        sendHookAction = GetComponent<Test2_SendHookAction>();
        animator = GetComponent<Animator>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        playerMain = GetComponent<Test2_PlayerMain>();
        kabeSuberiControl = GetComponent<Test2_KabeSuberiControl>();
        kabeJumpControl = GetComponent<Test2_KabeJumpControl>();
        respawnChecker = GetComponent<Test2_RespawnChecker>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        playerInWater = GetComponent<Test2_PlayerInWater>();
        dolphinJump = GetComponent<Test2_DolphinJump>();
        if (setAnimatorBefore) {
            animator.runtimeAnimatorController = animatorBefore;
        }
        // dirRightLog holds the last facing, which ChangeImage falls back on when the player is
        // almost still; defaultDirRight seeds it.
        dirRightLog = defaultDirRight;
    }
    void LateUpdate() {
        if (playerMain.updateStop) {
            return;
        }
        spriteRenderer.enabled = !respawnChecker.IsDead();
        // Set runs before Get, so the average never divides by an empty count.
        speedAverager.Set(rigidbody2D.velocity.magnitude);
        animator.SetFloat("speed", speedAverager.Get());

        bool isCoasterMode = playerMain.playerMode == Test2_PlayerMain.PlayerMode.Coaster;
        // In coaster mode, both velocity parameters are forced to 0.
        float velY = isCoasterMode ? 0 : rigidbody2D.velocity.y;
        float velX = isCoasterMode ? 0 : Mathf.Abs(playerMain.GetTargetVelocity().x);
        animator.SetFloat("velocityY", velY);
        animator.SetFloat("velocityX", velX);

        bool IsAir = playerMain.IsAir() || playerInWater.IsWater;

        animator.SetBool("isJumping", IsAir);
        animator.SetBool("hookSending", sendHookAction.CanRemoveHookLeft() || sendHookAction.CanRemoveHookRight());
        animator.SetBool("hookHitting", sendHookAction.HasWireOpponentLeft() || sendHookAction.HasWireOpponentRight());

        animator.SetBool("kabeHitting", kabeSuberiControl.IsKabeConnecting && !kabeJumpControl.IsKabeJumping());

        animator.SetBool("isWater", playerInWater.IsWater);
        animator.SetBool("isSwim", playerInWater.IsSwim);
        animator.SetBool("isDolphinJump", dolphinJump.IsDolphinJump);
        animator.SetFloat("restChissoku", playerInWater.GetRestLifePar());
        animator.SetFloat("armAngle", sendHookAction.GetHookAngle_180());

        animator.SetBool("isWind", playerMain.IsWind);
        animator.SetBool("isYorokobi", playerMain.isYorokobi);

        // Calls Animator.Update twelve times with a near-zero step, so parameter changes can move
        // through several transitions this frame while animation time hardly advances.
        for (int i = 0; i < 12; i++) {
            animator.Update(0.00001f);
        }
        ChangeImage();
    }
    void ChangeImage() {
        // Facing priority is the wall jump direction, then the wall slide direction, then the sign
        // of the target x velocity. Speeds under 0.05 in magnitude keep the previous facing, so
        // -0.03 leaves it unchanged.
        bool isRight = dirRightLog;
        if (kabeJumpControl.IsKabeJumping()) {
            isRight = kabeJumpControl.jumpDirIsRight;
        } else if (kabeSuberiControl.IsKabeConnecting) {
            isRight = kabeSuberiControl.IsKabeDirRight();
        } else {
            float vel = playerMain.GetTargetVelocity().x;
            if (Mathf.Abs(vel) >= 0.05f) {
                isRight = playerMain.GetTargetVelocity().x >= 0;
            }
        }
        SetDirection(isRight);
        dirRightLog = isRight;
    }

    public void SetDirection(bool isRight) {
        // Flips only on a mismatch; IsRightDir treats a zero x scale as facing right.
        if (isRight != IsRightDir()) {
            transform.localScale
                = ReverseX(transform.localScale);
        }
    }
    public bool IsRightDir() {
        return transform.localScale.x >= 0.0f;
    }

    Vector3 ReverseX(Vector3 vec) {
        return new Vector3(-vec.x, vec.y, vec.z);
    }

    public void SetAnimationSpeed(float value) {
        animator.speed = value;
    }
}
