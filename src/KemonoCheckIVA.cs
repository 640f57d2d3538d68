/*
 * Runs Kemonify once on each kerbal model when it starts: the IVA component removes itself
 * afterwards, while the EVA module uses a flag and its part's first crew member.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace KemonoSpaceProgram
{
	public class KemonoCheckIVA : MonoBehaviour
	{
		public void Start()
		{
			var kerbal = this.GetComponent<Kerbal>();
			var kemoner = new Kemoner(kerbal, kerbal.protoCrewMember);

			kemoner.Kemonify();

			// Right, it's that simple !
			Destroy(this);
		}
	}
	
	public class KemonoCheckEVA : PartModule
	{
		private bool isInitialised = false;

		public override void OnStart(StartState state)
		{

			if (!isInitialised)
			{
				isInitialised = true;

				var kemoner = new Kemoner(part, part.protoModuleCrew[0]);

				kemoner.Kemonify();
  			}
		}
	}
}
