// Stand-in for Unity's UnityEngine.SceneManagement namespace: imported by the game, nothing in it is used.
namespace UnityEngine.SceneManagement
{
	internal static class SceneManagerNamespace
	{
	}
}
