/*
 * Holds references to hook, mouse-icon and wind UI parts; LoadTitle plays the circle closing
 * effect, then loads titleSceneName.
 */
using UnityEngine;

public class Test2_ActionGameUI : MonoBehaviour
{

	public Test2_HookUIEffect hookEffect;
	public Test2_MouseIcon mouseIcon;
	public Test2_WindUI windUI;

	public string titleSceneName=string.Empty;

	void Start()
	{
		

	}

	public void LoadTitle()
	{
		Test2_SceneChangeEffecter.LoadCircleEffecterClose(()=>{
			Application.LoadLevel(titleSceneName);
		});
	}
}
