/*
 * Holds five sets of stage talk lines and counts a timer down from startTime.
 */
using System;
using UnityEngine;

public class Test2_PickTalkStage : MonoBehaviour
{
	/// <summary>
	/// Serializable, so each expression's string array can be filled in the inspector.
	/// </summary>
	[Serializable] 
	public class StageTalkData {
		public string[] warai;
		public string[] syobon;
		public string[] doya;
		public string[] hatena;
		public string[] Odoroki;
	}

	public Test2_ActionGameSystem actionGameSystem;
	public float startTime;
	public float viewTime = 4;

	public StageTalkData stageTalk1;
	public StageTalkData stageTalk2;
	public StageTalkData stageTalk3;
	public StageTalkData stageTalk4;
	public StageTalkData stageTalk5;

	private float timeLife;

	void Start () {
		timeLife = startTime;
	}

	void Update () {
		// Uses scaled frame time, and the timer keeps going below zero.
		timeLife -= Time.deltaTime;
		if (timeLife < 0) {
		}
	}
}
