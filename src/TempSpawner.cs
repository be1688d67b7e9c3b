using UnityEngine;

public class TempSpawner : MonoBehaviour {
	
	public GameObject toSpawn;
	public float time = 5f;
	private float period;

	// Use this for initialization
	void Start () {
		period = time;
	}
	
	// Update is called once per frame
	void Update () {
		// The public field is the live countdown and period keeps the interval, so editing time at
		// runtime shifts only the current wait.
		time -= Time.deltaTime;
		if (time < 0) {
			// Adding the period back, rather than resetting, carries any overshoot into the next
			// cycle.
			time += period;
			Instantiate (toSpawn, transform.position, toSpawn.transform.rotation, transform.parent);
		}
	}
}
