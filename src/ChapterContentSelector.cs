/*
 * At start, shows the child matching the current section and hides the rest, then within that
 * child switches on either the 10-second or the 15-second variants depending on the game mode.
 * Endless games instead show one random child and skip the variant step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChapterContentSelector : MonoBehaviour {

    public GameObject[] contentFor15Seconds;
    public GameObject[] contentFor10Seconds;
    public bool avoidOnEndless = false;

    // Use this for initialization
    void Start() {
        if(avoidOnEndless && MadMulletCopTM.IsEndlessGame()) {
            gameObject.SetActive(false);
        }

        int c = MMC.instance.GetBuildSection(-1) + 1;

        // determine which chapter we are on and pick the appropriate content
        Transform chapterContent = null;

        if(MadMulletCopTM.IsEndlessGame()) {
            // With ints, Random.Range excludes the upper bound, so every child index can be
            // picked.
            c = Random.Range(0, this.transform.childCount); // Random Endless Content
            for(int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.SetActive(i == c);
            }
            Debug.Log("Random Endless Chapter content: " + c);
            return;
        }
        
        // default
        for(int i = 0; i < transform.childCount; i++) {
            string name = transform.GetChild(i).name;
            // The last character of a child's name is read as its section. With c of 2, a child
            // named "Part2" stays active, and names not ending in a digit are hidden.
            string last = name.Substring(name.Length - 1, 1);
            int section = 0;
            if(int.TryParse(last, out section)) {
                transform.GetChild(i).gameObject.SetActive(section == c);
                if(section == c) {
                    chapterContent = transform.GetChild(i);
                }
            }
            else {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        bool enable10Seconds = MadMulletCopTM.instance.Is10SecondsGame();
        
        if(chapterContent == null && transform.childCount > 0) {
            // With no name matched, the first child is used only for choosing variants; its own
            // active state is not changed here.
            chapterContent = transform.GetChild(0);
        }
        
        if(chapterContent != null) {
            for(int i = 0; i < chapterContent.childCount; i++) {
                string name = chapterContent.GetChild(i).name;
                name = name.ToLower();
                // The match ignores case, a name containing both tags counts as 10sec, and
                // children with neither tag are left as they are.
                if(name.Contains("10sec")) {
                    chapterContent.GetChild(i).gameObject.SetActive(enable10Seconds);
                }
                else if(name.Contains("15sec")) {
                    chapterContent.GetChild(i).gameObject.SetActive(!enable10Seconds);
                }
            }
        }
    }
}
