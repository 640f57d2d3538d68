/*
 * Created once at the main menu, this addon renames new applicants and attaches the components
 * that kemonify kerbal models. Start subscribes OnKerbalAdd. The first LateUpdate adds the IVA and
 * EVA checks to the stock kerbals and to expansion kerbals whose bundles are loaded, then creates
 * ModelLoader and loads its data. OnKerbalAdd sets an applicant's surname to a species name, which
 * Kemonify later reads back from the last word of the name to pick the animal.
 */
using KemonoSpaceProgram;
using System.Linq;
using UnityEngine;

namespace KemonoSpaceProgram
{
	[KSPAddon(KSPAddon.Startup.MainMenu, true)]
	public class KemonoMod : MonoBehaviour
	{
		private bool started = false;

		public ModelLoader modelLoader;

		/// <summary>
		/// One generator for every applicant: a new one per call is seeded from the clock, so
		/// applicants added within the same tick would get the same species and surname.
		/// </summary>
		private System.Random random = new System.Random();

		public void Start()
		{
			Debug.Log("Kemono mod started...");
			GameEvents.onKerbalAddComplete.Add(this.OnKerbalAdd);
		}

		public void LateUpdate()
		{
			// Runs a single time, in the first LateUpdate rather than in Start.
			if (!started)
			{
				started = true;
				// AddKerbals uses no ModelLoader data; the checks it attaches read
				// ModelLoader.instance only when Kemonify runs.
				AddKerbals();
				ModelLoader.instance = new ModelLoader();
				ModelLoader.instance.LoadData();
			}
		}

		public void AddKemonoCheckIVA(Component k)
		{
			k.gameObject.AddComponent<KemonoCheckIVA>();
		}

		public void AddKemonoCheckEVA(Component k)
		{
			k.gameObject.AddComponent<KemonoCheckEVA>();
		}

		public void AddKerbals()
		{
			// FindObjectsOfTypeAll also returns prefabs and inactive objects, so kerbals spawned
			// later from those prefabs carry the check.
			foreach (Kerbal k in Resources.FindObjectsOfTypeAll<Kerbal>())
			{
				AddKemonoCheckIVA(k);
			}

			AddKemonoCheckEVA(PartLoader.getPartInfoByName("kerbalEVAfemale").partPrefab);
			AddKemonoCheckEVA(PartLoader.getPartInfoByName("kerbalEVA").partPrefab);

			// Serenity kerbals name is not part of bundle, as we need to check mods lists
			AssetBundle serenityBundle = AssetBundle.GetAllLoadedAssetBundles().FirstOrDefault(b => b.name == "serenity_assets");

			// Each expansion's kerbals are handled only when its bundle is loaded; otherwise the
			// whole block is skipped.
			if (serenityBundle != null)
			{
				GameObject serenityMaleIVA = serenityBundle.LoadAsset("assets/expansions/serenity/kerbals/iva/kerbalmalefuture.prefab") as GameObject;
				GameObject serenityFemaleIVA = serenityBundle.LoadAsset("assets/expansions/serenity/kerbals/iva/kerbalfemalefuture.prefab") as GameObject;
				Part serenityMaleEVA = PartLoader.getPartInfoByName("kerbalEVAFuture").partPrefab;
				Part serenityFemaleEVA = PartLoader.getPartInfoByName("kerbalEVAfemaleFuture").partPrefab;

				AddKemonoCheckIVA(serenityMaleIVA.transform);
				AddKemonoCheckIVA(serenityFemaleIVA.transform);
				AddKemonoCheckEVA(serenityMaleEVA);
				AddKemonoCheckEVA(serenityFemaleEVA);
			}

			AssetBundle historyBundle = AssetBundle.GetAllLoadedAssetBundles().FirstOrDefault(b => b.name == "makinghistory_assets");

			if (historyBundle != null)
			{
				GameObject historyMaleIVA = historyBundle.LoadAsset("assets/expansions/missions/kerbals/iva/kerbalmalevintage.prefab") as GameObject;
				GameObject historyFemaleIVA = historyBundle.LoadAsset("assets/expansions/missions/kerbals/iva/kerbalfemalevintage.prefab") as GameObject;
				Part historyMaleEVA = PartLoader.getPartInfoByName("kerbalEVAVintage").partPrefab;
				Part historyFemaleEVA = PartLoader.getPartInfoByName("kerbalEVAfemaleVintage").partPrefab;

				AddKemonoCheckIVA(historyMaleIVA.transform);
				AddKemonoCheckIVA(historyFemaleIVA.transform);
				AddKemonoCheckEVA(historyMaleEVA);
				AddKemonoCheckEVA(historyFemaleEVA);

			}
		}
		
		private void OnKerbalAdd(ProtoCrewMember crew)
		{
			// Only applicants are renamed; every other crew type keeps its name and stats.
			if (crew.type != ProtoCrewMember.KerbalType.Applicant)
				return;

			// Generate first name
			string firstName = ModelLoader.instance.RandomFirstName(crew.gender == ProtoCrewMember.Gender.Female, crew.name);
		
			// Generate pet species and name
			// Picks one of six species with equal odds: 0 cat, 1 rabbit, 2 otter, 3 goat, 4 wolf,
			// 5 collie. These numbers match speciesNumber in Kemoner.
			int speciesNumber = random.Next(0, 6);
			// Each of the six branches below overwrites this, so the empty value never reaches
			// ChangeName.
			string specieName = "";
			if(speciesNumber == 0)
			{
				// The upper bound of Next is exclusive, so any index of the list can be picked.
				specieName = ModelLoader.instance.catNames[random.Next(0, ModelLoader.instance.catNames.Length)];
			}
			if (speciesNumber == 1)
			{
				specieName = ModelLoader.instance.rabbitNames[random.Next(0, ModelLoader.instance.rabbitNames.Length)];
			}
			if (speciesNumber == 2)
			{
				specieName = ModelLoader.instance.otterNames[random.Next(0, ModelLoader.instance.otterNames.Length)];
			}
			if (speciesNumber == 3)
			{
				specieName = ModelLoader.instance.goatNames[random.Next(0, ModelLoader.instance.goatNames.Length)];
			}
			if (speciesNumber == 4)
			{
				specieName = ModelLoader.instance.wolfNames[random.Next(0, ModelLoader.instance.wolfNames.Length)];
				// Courage is raised by 90% and capped at 1: 0.5 becomes 0.95 and stays as it is,
				// while 0.6 becomes 1.14, is clamped to 1.0 and sets isBadass.
				crew.courage *= 1.9f;
				if (crew.courage > 1.0f)
				{
					crew.courage = 1.0f;
					crew.isBadass = true;
				}
			}
			if (speciesNumber == 5)
			{
				specieName = ModelLoader.instance.collieNames[random.Next(0, ModelLoader.instance.collieNames.Length)];
				// Stupidity drops to 30% of its value, for example 0.5 becomes 0.15.
				crew.stupidity *= 0.3f;
			}

			// The species name becomes the last word of the name, which is the word Kemonify
			// matches against the species lists.
			crew.ChangeName(firstName + " " + specieName);
		}
	}
}
