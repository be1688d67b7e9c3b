using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class TestSceneLoader : MonoBehaviour {
	public float timer = 12f;
	public Text texto;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		// Disabling first keeps the load from being requested again on later frames.
		if (timer <= 0f && enabled) {
			enabled = false;
			texto.text = "carregando CENA index 1";
			SceneManager.LoadScene (1);
		}
	}
}
