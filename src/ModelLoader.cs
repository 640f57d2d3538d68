using System.IO;
using System.Linq;
using UnityEngine;

namespace KemonoSpaceProgram
{
	/// <summary>
	/// Loads the name lists and the animal head models from GameData/KemonoSpaceProgram/ in the
	/// game's root folder.
	/// </summary>
	public class ModelLoader
	{
		public static ModelLoader instance;

		/// <summary>
		/// Indexed by the species number of Kemoner and KemonoMod.OnKerbalAdd.
		/// </summary>
		public string[] speciesNames = new string[] { "cat", "rabbit", "otter", "goat", "wolf", "collie" };

		public string[] catNames;
		public string[] rabbitNames;
		public string[] otterNames;
		public string[] goatNames;
		public string[] wolfNames;
		public string[] collieNames;

		private string[] femaleNames;
		private string[] maleNames;

		private System.Random random = new System.Random();

		public void LoadData()
		{
			catNames = ReadNames("cat");
			rabbitNames = ReadNames("rabbit");
			otterNames = ReadNames("otter");
			goatNames = ReadNames("goat");
			wolfNames = ReadNames("wolf");
			collieNames = ReadNames("collie");
			femaleNames = ReadNames("female");
			maleNames = ReadNames("male");
		}

		/// <summary>
		/// One name a line in GameData/KemonoSpaceProgram/Names/&lt;list&gt;.txt; blank lines are skipped.
		/// </summary>
		private string[] ReadNames(string list)
		{
			return File.ReadAllLines(Path.Combine(KSPUtil.ApplicationRootPath, "GameData/KemonoSpaceProgram/Names/" + list + ".txt")).Select(l => l.Trim()).Where(l => l != "").ToArray();
		}

		/// <summary>
		/// Returns null where the species has no such part, such as horns for a cat.
		/// </summary>
		public KemonoPart GetPart(string kerbalName, string species, bool female, string part)
		{
			GameObject model = GameDatabase.Instance.GetModelPrefab("KemonoSpaceProgram/Models/" + species + "_" + (female ? "female" : "male") + "_" + part);
			if (model == null)
			{
				return null;
			}

			SkinnedMeshRenderer smr = model.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];
			return new KemonoPart(smr.sharedMesh, smr.sharedMaterial);
		}

		public string RandomFirstName(bool female, string name)
		{
			string[] names = female ? femaleNames : maleNames;
			return names[random.Next(0, names.Length)];
		}
	}
}
