/*
 * Plays footstep clips timed to the walk and run animation states, taking clips from the floor's
 * Test2_GroundSound or falling back to the defaults. Each Update reads the layer 0 state and fires
 * a step every half animation cycle, alternating two clips; nothing is updated while the player is
 * touching a wall.
 */
using UnityEngine;

public class Test2_PlayerWalkSound : MonoBehaviour {
    private class AnimationName
    {
        /// <summary>
        /// Animator state names that UpdateSound matches exactly.
        /// </summary>
        public const string walk = "[8,2]walk_";
        public const string run = "[10,2]run_";
    }
    private Test2_PlayerAnimatorUpdater animatorUpdater;
    private Animator animator;
    private AudioSource audioSource;
    private Test2_PlayerWalkAction walkAction;
    private Test2_PlayerMain playerMain;
    public AudioClip defaultWalkSoundA;
    public AudioClip defaultWalkSoundB;
    /// <summary>
    /// Last step index played per state; -1 means none, so step 0 plays on entry.
    /// </summary>
    int walkSoundCount = -1;
    int runSoundCount = -1;

    // Use this for initialization
    void Start () {
        animatorUpdater = GetComponent<Test2_PlayerAnimatorUpdater>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        walkAction = GetComponent<Test2_PlayerWalkAction>();
        playerMain = GetComponent<Test2_PlayerMain>();
	}

    public void PlayOnShotA()
    {
        // One-shot playback overlaps whatever clip Play is using and leaves the step counters
        // alone.
        audioSource.PlayOneShot(defaultWalkSoundA);
    }
    public void PlayOnShotB()
    {
        audioSource.PlayOneShot(defaultWalkSoundB);
    }
	
	// Update is called once per frame
	void Update () {
        if (!playerMain.IsKabeHitting())
        {
            UpdateSound();
        }
    }

    void UpdateSound()
    {
        AnimatorStateInfo aniInfo = animator.GetCurrentAnimatorStateInfo(0);
        bool walk = aniInfo.IsName(AnimationName.walk);
        bool run = aniInfo.IsName(AnimationName.run);

        // Leaving a state resets its counter, so re-entering starts again from step 0.
        if (!walk) walkSoundCount = -1;
        if (!run) runSoundCount = -1;

        if (walk || run)
        {
            // normalizedTime keeps growing across loops, so the index rises steadily: 1.3 gives
            // step 2.
            int stepCount = (int)(aniInfo.normalizedTime / 0.5f);

            //床のサウンドを確認
            Collider2D floor = walkAction.GetFloorCollider();
            Test2_GroundSound groundSound = floor != null ? floor.GetComponent<Test2_GroundSound>() : null; ;
            // A floor without Test2_GroundSound, or one without a clip, uses the matching default.
            AudioClip soundA = groundSound != null && groundSound.GetWalkSoundA() != null ? groundSound.walkSoundA : defaultWalkSoundA;
            AudioClip soundB = groundSound != null &&  groundSound.GetWalkSoundB() != null ? groundSound.walkSoundB : defaultWalkSoundB;

            if (walk)
            {
                if (stepCount > walkSoundCount)
                {
                    walkSoundCount = stepCount;
                    // Walk plays A on even steps and B on odd steps; run swaps the order.
                    if(stepCount % 2 == 0)
                    {
                        audioSource.clip = soundA;
                    }else
                    {
                        audioSource.clip = soundB;
                    }
                    audioSource.Play();
                }
            }

            if (run)
            {
                if (stepCount > runSoundCount)
                {
                    runSoundCount = stepCount;
                    if (stepCount % 2 == 0)
                    {
                        audioSource.clip = soundB;
                    }
                    else
                    {
                        audioSource.clip = soundA;
                    }
                    audioSource.Play();
                }
            }
        }
    }

}
