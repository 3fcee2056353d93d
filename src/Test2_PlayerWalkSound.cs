using UnityEngine;

public class Test2_PlayerWalkSound : MonoBehaviour {
    private class AnimationName
    {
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

        if (!walk) walkSoundCount = -1;
        if (!run) runSoundCount = -1;

        if (walk || run)
        {
            int time2 = (int)(aniInfo.normalizedTime / 0.5f);

            //床のサウンドを確認
            Collider2D floor = walkAction.GetFloorCollider();
            Test2_GroundSound groundSound = floor != null ? floor.GetComponent<Test2_GroundSound>() : null; ;
            AudioClip sound = groundSound != null && groundSound.GetWalkSoundA() != null ? groundSound.walkSoundA : defaultWalkSoundA;
            AudioClip sound2 = groundSound != null &&  groundSound.GetWalkSoundB() != null ? groundSound.walkSoundB : defaultWalkSoundB;

            if (walk)
            {
                if (time2 > walkSoundCount)
                {
                    walkSoundCount = time2;
                    if(time2 % 2 == 0)
                    {
                        audioSource.clip = sound;
                    }else
                    {
                        audioSource.clip = sound2;
                    }
                    audioSource.Play();
                }
            }

            if (run)
            {
                if (time2 > runSoundCount)
                {
                    runSoundCount = time2;
                    if (time2 % 2 == 0)
                    {
                        audioSource.clip = sound2;
                    }
                    else
                    {
                        audioSource.clip = sound;
                    }
                    audioSource.Play();
                }
            }
        }
    }

}
