/*
 * Each frame copies the size range of the player's current mode, Default or Coaster, into
 * Test2_CameraMain, scaled by sizeScaling; any other mode leaves the last range in place.
 */
using UnityEngine;
using System;

public class Test2_CameraSizeChanger : MonoBehaviour {
    private Test2_CameraMain cameraMain;
    private Test2_PlayerMain playerMain;

    public CameraSize defaultSize;
    public CameraSize coasterSize;

    public float sizeScaling = 1;
    public float changeSpeedScaling = 1;

    // Use this for initialization
    void Start () {
        cameraMain = GetComponent<Test2_CameraMain>();
        playerMain = cameraMain.playerObject.GetComponent<Test2_PlayerMain>();
    }
	
	// Update is called once per frame
	void Update () {
        if (playerMain.playerMode == Test2_PlayerMain.PlayerMode.Default)
        {
            SelectDefault();
        }
        if (playerMain.playerMode == Test2_PlayerMain.PlayerMode.Coaster)
        {
            SelectCoaster();
        }

    }

    public void SelectDefault()
    {
        SetSize(defaultSize);

    }

    public void SelectCoaster()
    {
        SetSize(coasterSize);
    }

    void SetSize(CameraSize camsize)
    {
        // Only the range changes; Test2_CameraMain keeps its current size and eases toward the new
        // bounds at its own speed.
        cameraMain.orthographic_sizeMini = camsize.sizeMin * sizeScaling;
        cameraMain.orthographic_sizeMax = camsize.sizeMax * sizeScaling;
       
    }

    public void SetScalingSpeed(float scale)
    {
        // Multiplies rather than sets, so calls compound: two calls with 2 make the speed four
        // times the original.
        cameraMain.scalingSpeedMax *= scale;
    }

    [Serializable]
    public class CameraSize
    {
        public float sizeMin = 5.5f;
        public float sizeMax = 8.5f;
    }
}
