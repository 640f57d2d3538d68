using System;
using System.Collections.Generic;
using KemonoSpaceProgram;
using UnityEngine;

namespace KemonoExample
{
	/// <summary>
	/// Does the game's part on the stand-ins: builds the kerbal prefabs, starts the mod, adds and
	/// spawns kerbals, then prints what the mod did. Bundles named on the command line
	/// (serenity_assets, makinghistory_assets) are loaded with their expansion kerbals.
	/// </summary>
	public static class Game
	{
		public static List<Kerbal> ivaPrefabs = new List<Kerbal>();
		public static List<Part> evaPrefabs = new List<Part>();

		public static void Main(string[] args)
		{
			MakeKerbal("kerbalMale");
			MakeKerbal("kerbalFemale");
			MakeEVA("kerbalEVA");
			MakeEVA("kerbalEVAfemale");
			foreach (string bundle in args)
			{
				LoadBundle(bundle);
			}
			StartMod();

			List<ProtoCrewMember> crew = new List<ProtoCrewMember>();
			crew.Add(AddKerbal("Applicant Female", ProtoCrewMember.Gender.Female, ProtoCrewMember.KerbalType.Applicant));
			crew.Add(AddKerbal("Applicant Male", ProtoCrewMember.Gender.Male, ProtoCrewMember.KerbalType.Applicant));
			crew.Add(AddKerbal("Bill Kerman", ProtoCrewMember.Gender.Male, ProtoCrewMember.KerbalType.Tourist));

			for (int i = 0; i < ivaPrefabs.Count; i++)
			{
				SpawnIVA(ivaPrefabs[i], crew[i % crew.Count]);
				Print(ivaPrefabs[i], ivaPrefabs[i].protoCrewMember);
			}
			for (int i = 0; i < evaPrefabs.Count; i++)
			{
				SpawnEVA(evaPrefabs[i], crew[i % crew.Count]);
				if (i == 0)
				{
					// The game runs OnStart again, on a scene change say.
					SpawnEVA(evaPrefabs[i], crew[i % crew.Count]);
				}
				Print(evaPrefabs[i], evaPrefabs[i].protoModuleCrew[0]);
			}
		}

		/// <summary>
		/// A kerbal's head as the game builds it: the renderers Kemonify hides, on layer 16,
		/// and the jaw bone.
		/// </summary>
		public static GameObject MakeHead(string name)
		{
			GameObject head = new GameObject(name);
			new GameObject("bn_upperJaw01").transform.parent = head.transform;
			foreach (string mesh in new string[] { "headMesh01", "eyeballLeft", "pupilRight", "upTeeth01", "ponytail" })
			{
				GameObject go = new GameObject(mesh);
				go.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = mesh };
				go.layer = 16;
				go.transform.parent = head.transform;
			}
			return head;
		}

		public static Kerbal MakeKerbal(string name)
		{
			Kerbal kerbal = MakeHead(name).AddComponent<Kerbal>();
			ivaPrefabs.Add(kerbal);
			return kerbal;
		}

		public static Part MakeEVA(string name)
		{
			Part part = MakeHead(name).AddComponent<Part>();
			PartLoader.LoadedPartsList.Add(new AvailablePart { name = name, partPrefab = part });
			evaPrefabs.Add(part);
			return part;
		}

		public static void LoadBundle(string name)
		{
			string folder = name == "serenity_assets" ? "serenity" : "missions";
			string suit = name == "serenity_assets" ? "Future" : "Vintage";
			AssetBundle bundle = new AssetBundle(name);
			foreach (string gender in new string[] { "male", "female" })
			{
				string prefab = "kerbal" + gender + suit.ToLower();
				bundle.Add("assets/expansions/" + folder + "/kerbals/iva/" + prefab + ".prefab", MakeKerbal(prefab).gameObject);
				MakeEVA("kerbalEVA" + (gender == "female" ? "female" : "") + suit);
			}
		}

		/// <summary>
		/// As for a [KSPAddon(MainMenu, true)] class: on an object of its own, Start, then
		/// LateUpdate each frame.
		/// </summary>
		public static void StartMod()
		{
			KemonoMod mod = new GameObject("KemonoMod").AddComponent<KemonoMod>();
			mod.Start();
			mod.LateUpdate();
			mod.LateUpdate();
		}

		public static ProtoCrewMember AddKerbal(string name, ProtoCrewMember.Gender gender, ProtoCrewMember.KerbalType type)
		{
			ProtoCrewMember crew = new ProtoCrewMember { name = name, gender = gender, type = type, courage = 0.6f, stupidity = 0.5f };
			GameEvents.onKerbalAddComplete.Fire(crew);
			Console.WriteLine("Added " + crew.type + " " + crew.name + ": courage " + crew.courage + ", stupidity " + crew.stupidity + ", badass " + crew.isBadass);
			return crew;
		}

		/// <summary>
		/// The engine copies nothing here, so the prefab itself stands for the spawned kerbal.
		/// </summary>
		public static void SpawnIVA(Kerbal kerbal, ProtoCrewMember crew)
		{
			kerbal.protoCrewMember = crew;
			foreach (KemonoCheckIVA check in kerbal.GetComponentsInChildren<KemonoCheckIVA>(true))
			{
				check.Start();
			}
		}

		public static void SpawnEVA(Part part, ProtoCrewMember crew)
		{
			part.protoModuleCrew.Clear();
			part.protoModuleCrew.Add(crew);
			foreach (PartModule module in part.GetComponentsInChildren<PartModule>(true))
			{
				module.OnStart(PartModule.StartState.Flying);
			}
		}

		public static void Print(Component kerbal, ProtoCrewMember crew)
		{
			Console.WriteLine(kerbal.name + " spawned as " + crew.name + ":");
			foreach (SkinnedMeshRenderer smr in kerbal.GetComponentsInChildren<SkinnedMeshRenderer>(true))
			{
				Console.WriteLine("  " + smr.name + ": mesh " + (smr.sharedMesh.name ?? "(empty)") + ", layer " + smr.gameObject.layer + ", bone " + (smr.bones == null ? "-" : smr.bones[0].name));
			}
		}
	}
}
