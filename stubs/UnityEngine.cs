// Stand-in for the Unity engine, which can't be had here: only the members that the mod calls,
// plus the least the example needs to hand the game's data in. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Removes a component from its GameObject.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Component component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
			}
		}
	}

	public class Mesh : Object
	{
	}

	public class Material : Object
	{
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Every live object; those without a parent are searched by Resources.
		/// </summary>
		internal static List<GameObject> live = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		public int layer;

		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();

		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class SkinnedMeshRenderer : Component
	{
		public Mesh sharedMesh;
		public Material sharedMaterial;
		public Transform[] bones;

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Every component of type T on a live object or its children, prefabs included.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>()
		{
			return GameObject.live.Where(g => g.transform.parent == null).SelectMany(g => g.GetComponentsInChildren<T>(true)).ToArray();
		}
	}

	public class AssetBundle : Object
	{
		private static List<AssetBundle> loaded = new List<AssetBundle>();

		private Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		/// <summary>
		/// Loads an empty bundle; the example puts the assets in with Add.
		/// </summary>
		public AssetBundle(string name)
		{
			this.name = name;
			loaded.Add(this);
		}

		/// <summary>
		/// The asset is no loaded object until LoadAsset returns it.
		/// </summary>
		public void Add(string path, GameObject asset)
		{
			GameObject.live.Remove(asset);
			assets[path] = asset;
		}

		public Object LoadAsset(string path)
		{
			GameObject asset = assets[path];
			if (!GameObject.live.Contains(asset))
			{
				GameObject.live.Add(asset);
			}
			return asset;
		}

		public static AssetBundle[] GetAllLoadedAssetBundles()
		{
			return loaded.ToArray();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
	}
}
