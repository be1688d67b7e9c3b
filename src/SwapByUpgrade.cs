/*
 * Once the player is fully ready, checks whether the Extinguisher or Barrel upgrade is owned and,
 * if so, spawns objToReplace in place of originToReplace or of this object. It runs this check a
 * single time and then disables itself whether or not a swap happened.
 */
using UnityEngine;
using pelderen;
public class SwapByUpgrade : MonoBehaviour {
    public GameObject objToReplace;
	public ReplaceUpgradeCategories category;
    public GameObject originToReplace;
    int bolas = 0;
	bool unlockCard = true;
	public enum ReplaceUpgradeCategories {
		Extinguisher,
		Barrel
	}
	internal static bool IsBarrelUnlocked() {
		// Reads the same Barrels upgrade flag that the Update check uses.
		return PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Barrels);
	}
	void Update () {
		// The check waits frame by frame until both singletons exist and the player reports fully
		// ready.
		if (unlockCard && PlayerDataHelper.instance && MainPlayer.instance && MainPlayer.instance.PlayerIsFullyREALLYReady()) {
			bool doThat = false;
			GameObject thisTrasher = null;
			
			if (category == ReplaceUpgradeCategories.Extinguisher) {
				doThat = PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Extinguishers);
			} else if (category == ReplaceUpgradeCategories.Barrel) {
				doThat = PlayerDataHelper.instance.HasGeneralUpgrade(HeroUpgradeGeneral.HeroUpgradeType.Barrels);
			}

            if (doThat) {
                if (originToReplace) {
                    // The copy takes the origin's position, rotation and parent, falling back to
                    // this object's own transform when no origin is set.
                    thisTrasher = Instantiate(objToReplace, originToReplace.transform.position, originToReplace.transform.rotation, originToReplace.transform.parent);
                } else {
                    thisTrasher = Instantiate(objToReplace, base.transform.position, base.transform.rotation, base.transform.parent);
                }
            }

            // Scale is copied and the original destroyed only when an origin object was given.
            if (doThat && originToReplace) {
				thisTrasher.transform.localScale = originToReplace.transform.localScale;
                Destroy(originToReplace);
            }

            unlockCard = false;
			this.enabled = false;
		}
	}
}
