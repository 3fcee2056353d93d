// Stand-in for Unity's Animator (a DirectorPlayer): keeps parameters, speed, time and a current state the host sets; no clips are evaluated.
using System.Collections.Generic;

namespace UnityEngine.Experimental.Director
{
	public class DirectorPlayer : Behaviour
	{
		internal double m_Time;

		public void SetTime(double time) { m_Time = time; }
		public double GetTime() { return m_Time; }
	}
}

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		string m_Name;
		float m_NormalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime) { m_Name = name; m_NormalizedTime = normalizedTime; }

		public float normalizedTime { get { return m_NormalizedTime; } }
		public bool IsName(string name) { return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name); }
	}

	public struct AnimatorClipInfo
	{
		public float weight { get; internal set; }
	}

	public class Animator : Experimental.Director.DirectorPlayer
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		internal string m_State;
		internal float m_NormalizedTime;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>
		/// Any parameter name is stored and read back here, while Unity only knows the parameters
		/// its controller defines and warns about others.
		/// </summary>
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State, m_NormalizedTime); }

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			return m_State == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { weight = 1f } };
		}

		public void Update(float deltaTime) { Advance(deltaTime); }

		// Time and the state's normalizedTime move on by deltaTime x speed (a state lasts one second).
		internal void Advance(float deltaTime)
		{
			float step = deltaTime * speed;
			m_Time += step;
			m_NormalizedTime += step;
		}
	}
}
