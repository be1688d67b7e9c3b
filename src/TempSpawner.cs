using UnityEngine;

public class TempSpawner : MonoBehaviour {
	
	public GameObject toSpawn;
	public float time = 5f;
	private float t;

	// Use this for initialization
	void Start () {
		t = time;
	}
	
	// Update is called once per frame
	void Update () {
		// The public field is the live countdown and t keeps the period, so editing time at
		// runtime shifts only the current wait.
		time -= Time.deltaTime;
		if (time < 0) {
			// Adding the period back, rather than resetting, carries any overshoot into the next
			// cycle.
			time += t;
			Instantiate (toSpawn, transform.position, toSpawn.transform.rotation, transform.parent);
		}
	}
}
