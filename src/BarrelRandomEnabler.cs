/*
 * Barrels add themselves to a static list in Awake. Once the player is fully ready, the first
 * enabler to update hides every barrel and, if the barrel upgrade is unlocked, shows one at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class BarrelRandomEnabler : MonoBehaviour
{
	static List<BarrelRandomEnabler> allbarrels = new List<BarrelRandomEnabler> ();
	static bool sortOn = false;

	private void Awake()
	{
		allbarrels.Add (this);
		sortOn = true;
	}

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		if (sortOn && MainPlayer.instance && MainPlayer.instance.PlayerIsFullyREALLYReady())
        {
			for (int i = 0; i < allbarrels.Count; i++)
			{
				if (allbarrels[i] != null)
				{
					allbarrels[i].gameObject.SetActive (false);
				}
			}

			if (SwapByUpgrade.IsBarrelUnlocked())
			{
				int change = pelderen.Utils.Random (0, allbarrels.Count);
				if (allbarrels.Count > 0)
				{
					allbarrels[change].gameObject.SetActive(true);
				}
			}

			// Clearing sortOn and the list makes the other enablers skip this block, so the pick
			// happens once.
			sortOn = false;
			allbarrels.Clear ();
			this.enabled = false;
		}
    }
}
