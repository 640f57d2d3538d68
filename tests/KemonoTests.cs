using System.IO;
using System.Linq;
using KemonoExample;
using KemonoSpaceProgram;
using UnityEngine;
using Xunit;

/// <summary>
/// The stand-ins hold static state: one class, so the tests run in turn, and the mod starts once,
/// as the example starts it.
/// </summary>
public class KemonoTests
{
	/// <summary>
	/// Field initializers run before the static constructor, so this male kerbal is the first IVA
	/// prefab, as in Main.
	/// </summary>
	private static Kerbal ivaKerbal = Game.MakeKerbal("kerbalMale");
	private static Part evaPart = Game.MakeEVA("kerbalEVA");

	static KemonoTests()
	{
		Game.MakeKerbal("kerbalFemale");
		Game.MakeEVA("kerbalEVAfemale");
		Game.LoadBundle("serenity_assets");
		Game.LoadBundle("makinghistory_assets");
		Game.StartMod();
	}

	/// <summary>
	/// The renderers of a kerbal: hidden ones as "hidden", added ones by model name, each with its
	/// layer and bones.
	/// </summary>
	private static string[] Renderers(Component kerbal)
	{
		// Each entry reads "model layer bones", such as "wolf_female_head 16 bn_upperJaw01"; a
		// renderer whose mesh has no name counts as hidden.
		return kerbal.GetComponentsInChildren<SkinnedMeshRenderer>(true).Select(r => (r.sharedMesh.name ?? "hidden").Replace("KemonoSpaceProgram/Models/", "") + " " + r.gameObject.layer + " " + (r.bones == null ? "" : string.Join(",", r.bones.Select(b => b.name)))).ToArray();
	}

	private static string[] Parts(string name, ProtoCrewMember.Gender gender)
	{
		// MakeHead is used rather than MakeKerbal so the head never joins Game.ivaPrefabs, which
		// the first test counts.
		Kerbal kerbal = Game.MakeHead(name).AddComponent<Kerbal>();
		kerbal.protoCrewMember = new ProtoCrewMember { name = name, gender = gender };
		new Kemoner(kerbal, kerbal.protoCrewMember).Kemonify();
		return Renderers(kerbal).Where(r => !r.StartsWith("hidden")).Select(r => r.Split(' ')[0]).ToArray();
	}

	[Fact]
	public void StartHooksEachPrefabOnceAndLoadsTheLists()
	{
		// ivaKerbal is left out because the IVA spawn test, which may run first, expects its check
		// to be gone.
		Assert.All(Game.ivaPrefabs.Where(k => k != ivaKerbal), k => Assert.Single(k.GetComponentsInChildren<KemonoCheckIVA>(true)));
		// Two base EVA prefabs plus a male and a female one for each of the two bundles: 2 + 2 + 2
		// = 6.
		Assert.Equal(6, Game.evaPrefabs.Count);
		Assert.All(Game.evaPrefabs, p => Assert.Single(p.GetComponentsInChildren<KemonoCheckEVA>(true)));
		Assert.Equal(new string[] { "Howlett", "Lupinski", "Fangman" }, ModelLoader.instance.wolfNames);
	}

	[Fact]
	public void ApplicantsGetAFirstNameAndASpeciesWithItsTraits()
	{
		// A tourist must come back unchanged; only applicants are altered.
		ProtoCrewMember tourist = new ProtoCrewMember { name = "Bill Kerman", type = ProtoCrewMember.KerbalType.Tourist, courage = 0.6f, stupidity = 0.5f };
		GameEvents.onKerbalAddComplete.Fire(tourist);
		Assert.Equal(("Bill Kerman", 0.6f, 0.5f), (tourist.name, tourist.courage, tourist.stupidity));

		string[] femaleNames = File.ReadAllLines(Path.Combine(KSPUtil.ApplicationRootPath, "GameData/KemonoSpaceProgram/Names/female.txt"));
		string[] maleNames = File.ReadAllLines(Path.Combine(KSPUtil.ApplicationRootPath, "GameData/KemonoSpaceProgram/Names/male.txt"));
		bool braveWolf = false, badassWolf = false, collie = false;
		// Stops once a male wolf, a female wolf and a collie have each been seen; 1000 rounds
		// bound the search.
		for (int i = 0; i < 1000 && !(braveWolf && badassWolf && collie); i++)
		{
			bool female = i % 2 == 0;
			float courage = female ? 0.4f : 0.6f;
			ProtoCrewMember crew = new ProtoCrewMember { name = "Val Kerman", gender = female ? ProtoCrewMember.Gender.Female : ProtoCrewMember.Gender.Male, type = ProtoCrewMember.KerbalType.Applicant, courage = courage, stupidity = 0.5f };
			GameEvents.onKerbalAddComplete.Fire(crew);

			string[] name = crew.name.Split(' ');
			Assert.Contains(name[0], female ? femaleNames : maleNames);
			ModelLoader loader = ModelLoader.instance;
			// The surname must belong to exactly one species list.
			Assert.Single(new string[][] { loader.catNames, loader.rabbitNames, loader.otterNames, loader.goatNames, loader.wolfNames, loader.collieNames }, list => list.Contains(name[1]));
			bool wolf = loader.wolfNames.Contains(name[1]);
			braveWolf |= wolf && !female;
			badassWolf |= wolf && female;
			collie |= loader.collieNames.Contains(name[1]);
			// A male wolf gets 0.6 × 1.9 = 1.14, capped to 1; a female wolf gets 0.4 × 1.9 = 0.76.
			Assert.Equal(wolf ? System.Math.Min(courage * 1.9f, 1f) : courage, crew.courage);
			Assert.Equal(wolf && !female, crew.isBadass);
			// A collie's stupidity is 0.5 × 0.3 = 0.15.
			Assert.Equal(loader.collieNames.Contains(name[1]) ? 0.5f * 0.3f : 0.5f, crew.stupidity);
		}
		Assert.True(braveWolf && badassWolf && collie);
	}

	[Fact]
	public void SpawnedIVAKerbalGetsTheAnimalHeadOnItsJaw()
	{
		Game.SpawnIVA(ivaKerbal, new ProtoCrewMember { name = "Val Howlett", gender = ProtoCrewMember.Gender.Female });

		Assert.Empty(ivaKerbal.GetComponentsInChildren<KemonoCheckIVA>(true));
		// The head's five own renderers come first, then the added parts on layer 16, bound to the
		// jaw.
		Assert.Equal(new string[]
		{
			"hidden 16 ", "hidden 16 ", "hidden 16 ", "hidden 16 ", "hidden 16 ",
			"wolf_female_head 16 bn_upperJaw01", "wolf_female_eyes 16 bn_upperJaw01", "wolf_female_hair 16 bn_upperJaw01", "wolf_female_ears 16 bn_upperJaw01",
		}, Renderers(ivaKerbal));
	}

	[Fact]
	public void SpawnedEVAKerbalGetsOneAnimalHeadHoweverOftenItStarts()
	{
		Game.SpawnEVA(evaPart, new ProtoCrewMember { name = "Bob Bleaton", gender = ProtoCrewMember.Gender.Male });
		// Starting twice must still leave a single set of added parts.
		Game.SpawnEVA(evaPart, new ProtoCrewMember { name = "Bob Bleaton", gender = ProtoCrewMember.Gender.Male });

		// Skip(5) drops the head's own renderers.
		Assert.Equal(new string[] { "goat_male_head", "goat_male_eyes", "goat_male_hair", "goat_male_ears", "goat_male_horns" }, Renderers(evaPart).Skip(5).Select(r => r.Split(' ')[0]));
	}

	[Fact]
	public void KemonifyPicksTheSpeciesBySurnameAndThePartsByGender()
	{
		Assert.Equal(new string[] { "cat_male_head", "cat_male_eyes", "cat_male_hair", "cat_male_ears", "cat_male_ear_tufts" }, Parts("Bill Kerman", ProtoCrewMember.Gender.Male));
		Assert.Equal("cat_female_head", Parts("Val Kerman", ProtoCrewMember.Gender.Female)[0]);

		string[] wolfNames = ModelLoader.instance.wolfNames;
		// A surname in both the rabbit and wolf lists is expected to give rabbit, the earlier of
		// the two in speciesNames.
		ModelLoader.instance.wolfNames = wolfNames.Concat(ModelLoader.instance.rabbitNames).ToArray();
		try
		{
			Assert.Equal("rabbit_male_head", Parts("Bob Hopkins", ProtoCrewMember.Gender.Male)[0]);
		}
		finally
		{
			// ModelLoader.instance is shared, and the first test checks wolfNames, so the list is
			// restored.
			ModelLoader.instance.wolfNames = wolfNames;
		}
	}
}
