// Stand-in for Unity's SceneManager: LoadScene by name or index replaces the scene's objects
// (DontDestroyOnLoad ones stay) with the contents World holds for that scene, then raises sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string _name;
		readonly int _buildIndex;
		internal Scene(string name, int buildIndex) { _name = name; _buildIndex = buildIndex; }
		public string name { get { return _name; } }
		public int buildIndex { get { return _buildIndex; } }
		public static bool operator ==(Scene a, Scene b) { return a._name == b._name && a._buildIndex == b._buildIndex; }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return (_name ?? "").GetHashCode(); }
	}

	public static class SceneManager
	{
		internal static Scene active = new Scene("", -1);
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { World.RequestScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { World.RequestScene(World.sceneOrder[sceneBuildIndex]); }

		internal static void RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
		internal static void Reset() { active = new Scene("", -1); sceneLoaded = null; }
	}
}
