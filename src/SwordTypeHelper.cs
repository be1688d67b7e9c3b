/*
 * Plays sword particle effects from parallel arrays sharing one current index, which a debug key
 * cycles through.
 */
using UnityEngine;

public class SwordTypeHelper : MonoBehaviour {
	public bool isFlameSword;
	public bool debugSwapParticles;
	public ParticleSystem[] particleSystems;
	public ParticleSystem[] particleSystems2;
	public ParticleSystem[] particleSystems3;

	public ParticleSystem[] particleSystemsCharge;
	public ParticleSystem[] hitBlood;
	public ParticleSystem[] hitGeneral;
	int current;
	void Update() {
		if (debugSwapParticles && Input.GetKeyDown(KeyCode.P)) {
			current++;
			// current wraps by particleSystems' length, so particleSystems2, particleSystems3 and
			// particleSystemsCharge need at least as many entries.
			if (current >= particleSystems.Length)
				current = 0;
		}
	}

	public void Play1() {
		particleSystems[current].Play();
	}
	public void Play2() {
		particleSystems2[current].Play();
	}
	public void Play3() {
		particleSystems3[current].Play();
	}

	public void PlayCharge() {
		particleSystemsCharge[current].Play();
	}

	internal void ShowBloodHit(int i) {
		// When a ParticleBloodTutor is present its UpdateCensor runs before the effect plays;
		// without one the blood still plays and an error is logged.
		ParticleBloodTutor pbt = hitBlood[i].GetComponent<ParticleBloodTutor>();
		if (pbt) {
			pbt.UpdateCensor();
		}
		hitBlood[i].Play();
		if (!pbt) {
			Debug.LogError("blood effect " + hitBlood[i] + " does not have a censor helper!");
		}
	}

	internal void ShowGeneralHit(int i) {
		hitGeneral[i].Play();
	}
}
