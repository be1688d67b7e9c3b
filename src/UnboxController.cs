/*
 * Drives a step-by-step intro. Each step index plays the animator state "P" plus the index,
 * together with the chat of that index. The continue and return buttons move forward or back.
 * Going back plays the current state in reverse and, once it reaches the start, plays the previous
 * step from its end. Reaching madDialPLAYIndex hides the buttons, stops this component's Update
 * and fires onMadDialPlayTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/*
 * Controla o intro do jogo
 */
public class UnboxController : MonoBehaviour
{
    Animator animator;
    public int index = 1;
    public int madDialIndex = 27;
    public int madDialIndexMax = 666;
    public int madDialPLAYIndex = 28;
    public int maxAnimatorIndex = 28;
    /// <summary>
    /// The last step; GoTo clamps every index to the range 1..endLen.
    /// </summary>
    int endLen = 31;
    public GameObject[] buttons;
    bool isRewinding = false;
    AnimationSubtitlesHelper ash;
    public ChatSystem chatSystem;
    public bool playVoice = false;
    public GameObject[] disableOnMadDial;
    public GameObject madDial;
    public GameObject[] enableOnEnd;
    bool foundMadDial = false;
    int lastChatSpoken = 0;

    /// <summary>
    /// Turns on the enableOnEnd objects only when called at the final step.
    /// </summary>
    public void FLagChatEnd()
    {
        if (index == endLen)
        {
            foreach (var item in enableOnEnd)
            {
                item.SetActive(true);
            }
        }
    }
    private void Awake()
    {
        animator = GetComponent<Animator>();
        ash = GetComponent<AnimationSubtitlesHelper>();
    }

    public void GoToMainMenuHelper()
    {
        MadMulletCopTM.instance.ReturnToMainMenu();
    }
    private void Start()
    {
        MusicPlayer.instance.PlayUnbox();
        GoTo(index);
    }

    public void SetAutoEnd()
    {
        Debug.Log("-=AutoEnd=-");
        // DuckOff fades the screen three seconds later, and the main menu loads one second after
        // that.
        Invoke("DuckOff", 3f);
    }
    public void DuckOff()
    {
        InGameHud.instance.fadeControl.SetFade(true, null, true);
        Invoke("GoToMainMenuHelper", 1f);
    }
    private void Update()
    {
        var t = animator.GetCurrentAnimatorStateInfo(0);
        float time = t.normalizedTime;
        // A normalizedTime of 1 or more means the current state has finished, which is when the
        // buttons appear.
        bool end = time >= 1;
        if (isRewinding)
        {
            // While rewinding, the animator runs at speed -1 until normalizedTime reaches 0. The
            // previous step then plays from its end (time 1) at normal speed.
            if (time <= 0)
            {
                index--;
                SetAniSpeed(1);
                GoTo(index, 1f);
                SetAniSpeed(1);
                isRewinding = false;
            }
            // Keeps the buttons hidden for as long as the rewind runs.
            end = false;
        }

        foreach (var item in buttons)
        {
            item.gameObject.SetActive(end && !hideButtons);
        }

        Verifybutton();
    }
    private void OnDestroy()
    {
        MascotSys.current.mascotType = MascotSys.MascotType.MinaCop;
    }
    private void GoTo(int frame, float time = 0)
    {
        index = frame;
        Debug.Log("go to " + frame + " at " + time + " playVoice: " + playVoice);
        // With endLen 31, GoTo(0) plays step 1 and GoTo(40) plays step 31.
        if (index < 1)
        {
            index = 1;
        }
        else if (index >= endLen)
        {
            index = endLen;
        }

        // With voice on, the chat key prefix is cleared and the MinaCop mascot is shown. Otherwise
        // the prefix is "blabla" and the mascot is Empty.
        if (playVoice)
        {
            chatSystem.preFmodKey = "";
            chatSystem.mascotSys.mascotType = MascotSys.MascotType.MinaCop;
        }
        else
        {
            chatSystem.preFmodKey = "blabla";
            chatSystem.mascotSys.mascotType = MascotSys.MascotType.Empty;
        }

        // Steps at or above maxAnimatorIndex play no animator state, only their chat.
        if (index < maxAnimatorIndex)
        {
            animator.Play("P" + index, 0, time);
        }

        chatSystem.PlayIndexedChat(index);
        
        var showingMad = index >= madDialPLAYIndex;
        if (showingMad)
        {
            hideButtons = true;
            foreach (var item in buttons)
            {
                item.gameObject.SetActive(false);
            }
            // Disabling this component stops Update, so from here on the buttons stay hidden and
            // rewinding is no longer handled.
            this.enabled = false;

        }

        if (madDial)
        {
            // With the defaults 27 and 666, the dial object is shown from step 27 onward.
            madDial.SetActive(index >= madDialIndex && index < madDialIndexMax);
        }
        if (index >= madDialPLAYIndex)
        {
            foundMadDial = true;
            onMadDialPlayTime.Invoke();
        }

        foreach (var item in disableOnMadDial)
        {
            item.SetActive(!showingMad);
        }
    }

    private void Verifybutton()
    {
        // At step 1 the button in slot 1 is made non-interactable, so no step below the first is
        // offered.
        if (index == 1)
        {
            buttons[1].GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            buttons[1].GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
    }
    public void ClickedContinue()
    {
        index++;
        Debug.Log("next " + index);
        GoTo(index);
        SetAniSpeed(1);
        // Advancing the animator by a tiny step applies the new state and speed right away, before
        // Update next reads normalizedTime.
        animator.Update(0.001f);
    }
    public void ClickedReturn()
    {
        // The index does not change here; Update lowers it once the reversed playback reaches the
        // start.
        isRewinding = true;
        Debug.Log("prev " + index);

        SetAniSpeed(-1);
        animator.Update(0.001f);
        // Playing from normalized time 1 at speed -1 runs the current step backwards from its end.
        animator.Play("P" + index, 0, 1);

    }

    void SetAniSpeed(float newSpeedVal)
    {
        animator.SetFloat("aniSpeed", newSpeedVal);
    }
    void SetAniTime(float val)
    {
        animator.SetFloat("nTime", val);
    }
    AnimatorClipInfo[] m_CurrentClipInfo;
    bool hideButtons = false;
    public UnityEvent onMadDialPlayTime;
}
