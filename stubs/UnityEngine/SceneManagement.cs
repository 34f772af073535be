// Stand-in for UnityEngine.SceneManagement (Unity engine): LoadScene replaces the scene's objects at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.s_PendingScene = sceneName; }
	}
}
