/*
 * Replaces a kerbal's head with an animal head built from loaded parts. Kemonify takes the last
 * word of the crew member's name and checks it against the species name lists in ModelLoader to
 * get a species index. It then fetches head, eyes, hair, ears, ear tufts and horns for that
 * species and gender, finds the jaw bone, and blanks the stock head, eye, teeth, tongue and
 * ponytail meshes. Last, AddHeadPart attaches each fetched part. AddHeadPart reads the bone and
 * layer that Kemonify sets, so calling it before Kemonify skins parts to a null bone on layer 0.
 */
using System;
using UnityEngine;

namespace KemonoSpaceProgram
{
	/// <summary>
	/// A mesh and the material to draw it with, as fetched by ModelLoader.GetPart.
	/// </summary>
	public class KemonoPart
	{
		public Mesh mesh;
		public Material material;

		public KemonoPart(Mesh mesh, Material material)
		{
			this.mesh = mesh;
			this.material = material;
		}
	}
	public class Kemoner
	{
		private Component kerbalObject;

		private ProtoCrewMember kerbal;

		private int layer = 0;

		private Transform bone = null;

		public Kemoner(Component kerbalObject, ProtoCrewMember kerbal)
		{
			this.kerbalObject = kerbalObject;
			this.kerbal = kerbal;
		}

		public GameObject AddHeadPart(string name, KemonoPart part)
		{
			// A null part adds nothing and returns null, so a species with no horns simply gets no
			// horn object.
			if (part != null)
			{
				GameObject go = new GameObject(name);
				SkinnedMeshRenderer smr = go.AddComponent<SkinnedMeshRenderer>();
				smr.sharedMesh = part.mesh;
				smr.material = part.material;
				// The single-entry bone array skins the whole part to the jaw bone, so it moves
				// with the kerbal's head.
				smr.bones = new Transform[]{ bone};
				go.transform.parent = this.kerbalObject.transform;
				go.layer = layer;

				return go;
			}

			return null;
		}

		public void Kemonify()
		{
			FunnyAnimal animal = new FunnyAnimal();
			// Defaults to 0, so a surname found in no list gives species 0.
			int speciesNumber = 0;

			// Getting animal
			string kerbalSpeciesName = kerbal.name.Split(' ')[kerbal.name.Split(' ').Length - 1];
			
			// The lists are searched in a fixed order and the first match wins, so a name in both
			// the cat and wolf lists counts as cat.
			bool found = false;

			if (!found)
			{
				foreach (string name in ModelLoader.instance.catNames)
				{
					if (kerbalSpeciesName == name)
					{
						speciesNumber = 0;
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				foreach (string name in ModelLoader.instance.rabbitNames)
				{
					if (kerbalSpeciesName == name)
					{
						speciesNumber = 1;
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				foreach (string name in ModelLoader.instance.otterNames)
				{
					if (kerbalSpeciesName == name)
					{
						speciesNumber = 2;
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				foreach (string name in ModelLoader.instance.goatNames)
				{
					if (kerbalSpeciesName == name)
					{
						speciesNumber = 3;
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				foreach (string name in ModelLoader.instance.wolfNames)
				{
					if (kerbalSpeciesName == name)
					{
						speciesNumber = 4;
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				foreach (string name in ModelLoader.instance.collieNames)
				{
					if (kerbalSpeciesName == name)
					{
						speciesNumber = 5;
						found = true;
						break;
					}
				}
			}

			animal.name = kerbal.name;
			animal.head = ModelLoader.instance.GetPart(animal.name, ModelLoader.instance.speciesNames[speciesNumber], kerbal.gender == ProtoCrewMember.Gender.Female, "head");
			animal.eyes = ModelLoader.instance.GetPart(animal.name, ModelLoader.instance.speciesNames[speciesNumber], kerbal.gender == ProtoCrewMember.Gender.Female, "eyes");
			animal.hair = ModelLoader.instance.GetPart(animal.name, ModelLoader.instance.speciesNames[speciesNumber], kerbal.gender == ProtoCrewMember.Gender.Female, "hair");
			animal.ears = ModelLoader.instance.GetPart(animal.name, ModelLoader.instance.speciesNames[speciesNumber], kerbal.gender == ProtoCrewMember.Gender.Female, "ears");
			animal.earTufts = ModelLoader.instance.GetPart(animal.name, ModelLoader.instance.speciesNames[speciesNumber], kerbal.gender == ProtoCrewMember.Gender.Female, "ear_tufts");
			animal.horns = ModelLoader.instance.GetPart(animal.name, ModelLoader.instance.speciesNames[speciesNumber], kerbal.gender == ProtoCrewMember.Gender.Female, "horns");

			// Passing true includes inactive children; the first transform named bn_upperJaw01
			// becomes the bone, and if none exists the bone stays null.
			Transform[] transforms = this.kerbalObject.GetComponentsInChildren<Transform>(true);
			foreach (Transform t in transforms)
			{
				if (t.name == "bn_upperJaw01")
				{
					this.bone = t;
					break;
				}
			}

			// One empty mesh is shared by every blanked renderer; swapping the mesh hides the
			// geometry while the renderer and its object stay in place.
			Mesh emptymesh = new Mesh();

			// Now killing the head mesh
			SkinnedMeshRenderer[] smrs = this.kerbalObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			foreach (SkinnedMeshRenderer smr in smrs)
			{
				switch (smr.name)
				{
					case "headMesh01":
					case "headMesh02":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_polySurface51":
					case "headMesh":
					case "eyeballLeft":
					case "eyeballRight":
					case "pupilLeft":
					case "pupilRight":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_eyeballLeft":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_eyeballRight":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_pupilLeft":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_pupilRight":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_pCube1":
					case "ponytail":
					case "tongue":
					case "upTeeth01":
					case "upTeeth02":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_upTeeth01":
					case "mesh_female_kerbalAstronaut01_kerbalGirl_mesh_downTeeth01":
					case "downTeeth01":
						smr.sharedMesh = emptymesh;
						// The layer comes from the last matched renderer, so added parts render on
						// the same layer as the head they replace; with no match it stays 0.
						this.layer = smr.gameObject.layer;
						break;
				}
			}

			// Adding kemono models

			AddHeadPart("kemonoHead", animal.head);
			AddHeadPart("kemonoEyes", animal.eyes);
			AddHeadPart("kemonoHair", animal.hair);
			AddHeadPart("kemonoEars", animal.ears);
			AddHeadPart("kemonoEarTufts", animal.earTufts);
			AddHeadPart("kemonoHorns", animal.horns);
		}
	}

	/// <summary>
	/// The parts fetched for one kerbal; any slot left null is skipped by AddHeadPart.
	/// </summary>
	public class FunnyAnimal
	{
		public string name;
		public KemonoPart head = null;
		public KemonoPart eyes = null;
		public KemonoPart hair = null;
		public KemonoPart ears = null;
		public KemonoPart earTufts = null;
		public KemonoPart horns = null;
	}
}
