// Stand-in host side for media: what was played and drawn, GUI clicks, animator states, and the engine's media hooks.
using System.Collections.Generic;
using UnityEngine;

public static partial class Host
{
	static string s_PendingClick;

	// Every clip started by AudioSource.Play or PlayOneShot, in order.
	public static List<AudioClip> Played { get; } = new List<AudioClip>();

	// The GUI text drawn (GUI.Label, Button, Toolbar entries) in the last OnGUI pass.
	public static List<string> Drawn { get; } = new List<string>();

	// In the next OnGUI pass, GUI.Button with this text returns true, and GUI.Toolbar returns the index of the entry with it.
	public static void Click(string text) { s_PendingClick = text; }

	public static void AnimatorState(Animator a, string stateName, float normalizedTime)
	{
		a.m_State = stateName;
		a.m_NormalizedTime = normalizedTime;
	}

	internal static void ResetMedia()
	{
		Played.Clear();
		Drawn.Clear();
		s_PendingClick = null;
		GUI.s_Click = null;
		GUI.skin = null;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		RenderTexture.active = null;
	}

	// Animators run on game time (dt x speed); audio plays in real time, whatever Time.timeScale is.
	internal static void MediaTick(float dt)
	{
		foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
			if (a.enabled) a.Advance(dt);
		foreach (AudioSource s in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			s.Tick(Time.unscaledDeltaTime);
	}

	internal static void BeginGUI()
	{
		Drawn.Clear();
		GUI.s_Click = s_PendingClick;
		s_PendingClick = null;
	}

	internal static void EndGUI() { GUI.s_Click = null; }
}
