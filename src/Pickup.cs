using UnityEngine;
using System;

// Attach the script to any Pickup objects
public class Pickup : MonoBehaviour {

	void OnTriggerEnter ( Collider other ) {
		
		if(other.tag.Contains("Player")){
			
		
			// Expects names like "Level3"; int.Parse throws when no number follows "Level".
			string[] stage = Singleton<GameManager>.Instance.selectedLevel.Split(new string[]{"Level"}, StringSplitOptions.None);
			int stageNumber = int.Parse(stage[1]);
			
			if(name.Contains("Apple") ){									// Check if pick up is an energy
				
				UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_GAMEPLAY, "Pick Up Energy","Stage " + stageNumber.ToString() + " Energy Collected", 0);


				// Each apple credits 30 energy.
				Singleton<LevelController>.Instance.creditEnergy(30);
				
				// Play Item Sound
				SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Eating, false, 1f);
				
				// Destroy is deferred to frame end, so the Orb and Enemy checks below still run.
				Destroy ( gameObject );
		}
			
		
			if(name.Contains("Orb") ){										// Check if the pick up is an Orb
				
				UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_GAMEPLAY, "Pick Up Orbs","Stage " + stageNumber.ToString() + " Orbs Collected", 0);

				Singleton<LevelController>.Instance.removeSpawnPointRef();
				Singleton<LevelController>.Instance.creditMagic(1);
				
				// Play Orb Sound
				SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.MagicCollect, false, 1f);
				
				Destroy ( gameObject );
		}
			
			// This is the pickup's own tag, not the colliding object's.
			if(tag.Contains("Enemy") ) {																	
				
				Singleton<LevelController>.Instance.checkLevelCompleteStatus();
			}
		}
	}
}
