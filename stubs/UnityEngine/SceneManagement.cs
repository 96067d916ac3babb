// Stand-in for UnityEngine.SceneManagement: loading a scene asks Engine to build the scene that the host
// registered under that name; the active scene gives its root objects.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name
		{
			get { return Engine.SceneName; }
		}

		public bool isLoaded
		{
			get { return Engine.SceneName != null; }
		}

		public GameObject[] GetRootGameObjects()
		{
			return Engine.SceneRoots().ToArray();
		}
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.LoadSceneAsync(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene();
		}
	}
}

// Stand-in for UnityEngine.EventSystems, which PlayerPanelScript names; nothing in it is used, so it holds only
// the event system's type.
namespace UnityEngine.EventSystems
{
	internal sealed class EventSystem
	{
	}
}
