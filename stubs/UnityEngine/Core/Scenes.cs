// Engine stand-in: UnityEngine.SceneManagement (SceneManager, Scene) and UnityEngine.Resources, over the
// scenes and prefabs the player registers with Engine.AddScene / Engine.AddPrefab.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int FIndex;
		public string name => Engine.SceneName(FIndex);

		public GameObject[] GetRootGameObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.FObjects)
				if (!go.FDestroyed && go.transform.FParent == null && !go.FDontDestroy) list.Add(go);
			return list.ToArray();
		}
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
		public static Scene GetActiveScene() => new Scene { FIndex = Engine.FActiveScene };
	}
}

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null)
			{
				if (prefab is T t) return t;
				if (typeof(Component).IsAssignableFrom(typeof(T))) return prefab.GetComponent<T>();
				return null;
			}
			if (Engine.FPlaceholders.TryGetValue((path, typeof(T)), out Object done)) return (T)done;
			// A path with no registered prefab yields a made-up clip, texture or sprite named
			// after the path, cached per path and type, while Unity returns null for a missing
			// asset.
			Object made = null;
			if (typeof(T) == typeof(AudioClip)) made = new AudioClip { name = path };
			else if (typeof(T) == typeof(Texture2D)) made = new Texture2D(2, 2) { name = path };
			else if (typeof(T) == typeof(Sprite))
			{
				Sprite s = Sprite.Create(new Texture2D(2, 2) { name = path }, new Rect(0, 0, 2, 2), new Vector2(.5f, .5f));
				s.name = path;
				made = s;
			}
			if (made != null) Engine.FPlaceholders[(path, typeof(T))] = made;
			return (T)made;
		}
	}
}
