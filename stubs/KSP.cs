// Stand-in for the game's API, which can't be had here: only the members that the mod calls,
// plus the least the example needs to hand the game's data in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class KSPAddon : Attribute
{
	public enum Startup
	{
		MainMenu
	}

	public KSPAddon(Startup startup, bool once)
	{
	}
}

public class ProtoCrewMember
{
	public enum Gender
	{
		Male,
		Female
	}

	public enum KerbalType
	{
		Crew,
		Applicant,
		Tourist
	}

	public string name;
	public Gender gender;
	public KerbalType type;
	public float courage;
	public float stupidity;
	public bool isBadass;

	public void ChangeName(string newName)
	{
		name = newName;
	}
}

public class Kerbal : MonoBehaviour
{
	public ProtoCrewMember protoCrewMember;
}

public class Part : MonoBehaviour
{
	public List<ProtoCrewMember> protoModuleCrew = new List<ProtoCrewMember>();
}

public class PartModule : MonoBehaviour
{
	public enum StartState
	{
		None,
		Flying
	}

	public Part part
	{
		get { return GetComponent<Part>(); }
	}

	public virtual void OnStart(StartState state)
	{
	}
}

public class AvailablePart
{
	public string name;
	public Part partPrefab;
}

public static class PartLoader
{
	public static List<AvailablePart> LoadedPartsList = new List<AvailablePart>();

	public static AvailablePart getPartInfoByName(string partname)
	{
		return LoadedPartsList.FirstOrDefault(p => p.name == partname);
	}
}

public class EventData<T>
{
	private List<Action<T>> handlers = new List<Action<T>>();

	public void Add(Action<T> handler)
	{
		handlers.Add(handler);
	}

	public void Fire(T data)
	{
		foreach (Action<T> handler in handlers)
		{
			handler(data);
		}
	}
}

public static class GameEvents
{
	public static EventData<ProtoCrewMember> onKerbalAddComplete = new EventData<ProtoCrewMember>();
}

public static class KSPUtil
{
	/// <summary>
	/// The game's root folder; here the running program's own folder.
	/// </summary>
	public static string ApplicationRootPath
	{
		get { return AppDomain.CurrentDomain.BaseDirectory; }
	}
}

public class GameDatabase
{
	public static GameDatabase Instance = new GameDatabase();

	private Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

	/// <summary>
	/// Null where GameData holds no model file for the url, else its prefab, made once: an object
	/// whose renderer's mesh and material are named after the url; the model file itself is not read.
	/// </summary>
	public GameObject GetModelPrefab(string url)
	{
		GameObject model;
		if (!models.TryGetValue(url, out model) && File.Exists(Path.Combine(KSPUtil.ApplicationRootPath, "GameData", url + ".mu")))
		{
			model = new GameObject(url);
			SkinnedMeshRenderer smr = model.AddComponent<SkinnedMeshRenderer>();
			smr.sharedMesh = new Mesh { name = url };
			smr.sharedMaterial = new Material { name = url };
			models[url] = model;
		}
		return model;
	}
}
