/*
 * Drives a talking mascot portrait. It reveals a line of text typewriter-style and switches
 * between expression Animators, including mood changes written inline as "/mood" tags. TalkAgain
 * loads a line, optionally from a text sheet with a voice clip, and resets progress. Each Update
 * then advances the visible letter count toward textRatio. For voiced mascots outside speedrun
 * mode, textRatio follows the streamer audio's elapsed time; otherwise it grows with frame time.
 * The revealed text goes to a balloon Text, a TextAnimated, or in-game subtitles, in that order of
 * preference. The static current is given to the first enabled mascot that does not opt out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MascotSys : MonoBehaviour
{
    /// <summary>
    /// MrCortex and Empty are the unvoiced types. They use time-based reveal and text-driven
    /// talking animation.
    /// </summary>
    public enum MascotType { MinaCop, MrCortex, Empty, Decoy, ForceStreamer }
    /// <summary>
    /// Lowercased, these names are the inline tags recognised after a "/". A tag's enum position is
    /// passed straight to ChangeMood, so expressions must be ordered to match.
    /// </summary>
    public enum MascotExpressions { NORMAL, SMILE, HINT, WINK, ANGRY, SMOOTH, IRONIC, CRY, LAUGH, SNIPERRIFLE, EAT, PET, SAD, SURPRISED, NOSERVICE}
    public Animator[] expressions;
    public int startingMood;
    public string currentTextToShow = "";
    public string sheetTextKey = "";
    public int sheetTextIndex = 1;
    public float generalSpeedRatio = 1;
    private const float letterInterval = 0.0325F;
    private string currentText = "";
    public Text balloonText;
    public CanvasGroup skipImage;
    public GameObject staticEffect;
    public bool getTextFromSheet;
    

    public MascotType mascotType;
    /// <summary>
    /// Seconds of unscaled time between Cortex letter blips, so 0.125 gives about eight per second.
    /// </summary>
    private float crtxTS = 0.125F; //text interval

    public static MascotSys current;
    public GameObject muteObject;
    public GameObject[] mutePcShortcut;

    public bool avoidBeingCurrent;

    /// <summary>
    /// Lets OnEnable re-fix the balloon font only when the language has changed since the last
    /// enable.
    /// </summary>
    private Language lastLanguage;
    private int currentLetterIndex;
    private int currentMood;
    private float frameTimer;
    private float talkCurrentTime;
    private float textRatio;
    private float crtxInterval;
    public bool forceFullText;
    private bool usingIngameSubtitles;
    private bool usingTextAniRef;
    public TextAnimated textAnimatedRef;
    public bool theresMoreToSkip;
    public bool theresMoreToSkipExtra;

    /// <summary>
    /// Position of LAUGH in MascotExpressions. ChangeMood raises the laugh flag when this mood is
    /// chosen.
    /// </summary>
    private static int laughMoodIndex = 8;

    public void ResetMute()
    {
    }
    private void OnEnable()
    {
        // The first mascot enabled claims current. Later ones never replace it here.
        if (!current && !avoidBeingCurrent)
        {
            current = this;
            Debug.Log("New Mascot Sys assigned as current: " + current);
        }

        if (balloonText)
        {
            Language newLanguage = StringMap.GetLanguage();
            if (newLanguage != lastLanguage)
            {
                StringMap.instance.FixMyFont(balloonText);
                lastLanguage = newLanguage;
            }
        }

        if (muteObject)
        {
            bool muted = false;
            if (MadMulletCopTM.instance)
            {
                muted = MadMulletCopTM.instance.IsStreamerMuted();
            }
            muteObject.SetActive(muted);
        }
    }

    private float staticTimer;
    private Image staticImage;
    private Color staticColor;
    private Color semiColor;
    public GameObject staticOffline;
    private float blinkTime;

    // Start is called before the first frame update
    void Start()
    {
        // Starts talking only when preset text or a sheet key exists. In sheet mode, TalkAgain
        // replaces the preset text.
        if (currentTextToShow != "" || (getTextFromSheet && sheetTextKey != ""))
        {
            TalkAgain(currentTextToShow, startingMood, generalSpeedRatio);
        }
    }

    internal static MascotSys GetCurrent()
    {
        return current;
    }

    internal bool FinishedTalking()
    {
        // Also true for an empty line, since an index of 0 is not below a length of 0.
        return currentLetterIndex >= currentText.Length;
    }
    public bool ReadyToSkip()
    {
        return FinishedTalking() && MadMulletCopTM.instance.PressedChatSkipButton();
    }

    bool UsesAudio()
    {
        if (mascotType == MascotType.MrCortex || mascotType == MascotType.Empty) { return false; }
        return true;
    }

    public void TalkTextAndAudio(string newTextToSay, string moodTag, string mascotVoiceKey) {
        TalkAgain(newTextToSay, moodTag);
        if (mascotVoiceKey != "")
        {
            AudioManager.instance.PlayStreamerVoice(mascotVoiceKey, "event:/Voice Over/vo_streamer/", true);
        }
    }

    /// <summary>
    /// Picks the mood whose expression GameObject name equals moodTag. An unknown tag falls back to
    /// mood 0.
    /// </summary>
    public void TalkAgain(string newTextToSay, string moodTag)
    {
        for (int i = 0; i < expressions.Length; i++)
        {
            if (expressions[i].name == moodTag)
            {
                TalkAgain(newTextToSay, i, generalSpeedRatio);
                return;
            }
        }
        TalkAgain(newTextToSay, 0, generalSpeedRatio);
    }
    /// <summary>
    /// Callers that omit the speed argument reset generalSpeedRatio to 1, because the parameter is
    /// copied into the field.
    /// </summary>
    public void TalkAgain(string newTextToSay, int moodIndex = 0, float generalSpeedRatio = 1)
    {
        Debug.Log("talk. Speed " + generalSpeedRatio + " text: " + newTextToSay + "baloon: " + balloonText);
        // In sheet mode the passed text is ignored. The sheet entry is used, and Decoy and
        // ForceStreamer types also play its voice clip.
        if (getTextFromSheet)
        {
            string cortexVoice = "whocares";
            string streamerVoice = "";
            string newText = StringMap.GetIndexedText(sheetTextKey, sheetTextIndex, out cortexVoice, out streamerVoice);
            Debug.Log("id " + sheetTextKey + " finalKey: " + streamerVoice + " text: " + newText);
            newTextToSay = newText;
            if (mascotType == MascotType.Decoy)
            {
                AudioManager.instance.PlayStreamerVoice(streamerVoice, "event:/Voice Over/vo_decoy/", false);
            }
            else if (mascotType == MascotType.ForceStreamer)
            {
                AudioManager.instance.PlayStreamerVoice(streamerVoice, "event:/Voice Over/vo_streamer/", false);
            }

        }

        this.generalSpeedRatio = generalSpeedRatio;
        talkCurrentTime = 0;
        textRatio = 0;
        ChangeMood(moodIndex);
        currentText = newTextToSay;
        currentLetterIndex = 0;
        frameTimer = 0;
        if (balloonText)
        {
            balloonText.text = "";
        }
        // Deactivating and reactivating the TextAnimated object restarts it for the new line.
        if (textAnimatedRef)
        {
            textAnimatedRef.gameObject.SetActive(false);
            textAnimatedRef.playAudio = false;
            textAnimatedRef.showTextInstantly = true;
            textAnimatedRef.gameObject.SetActive(true);
        }
        EnableBalloon(true);
    }

    /// <summary>
    /// Runs the per-frame logic 10 extra times in one frame, or 34 with the speedrun fast-skip
    /// option. In time-based mode each run adds the same deltaTime, so a call gives roughly ten
    /// frames of reveal progress.
    /// </summary>
    internal void HurrySpeech()
    {
        Update();
        Update();
        Update();
        Update();
        Update();
        Update();
        Update();
        Update();
        Update();
        Update();
        if (SpeedrunTimerSys.OnSpeedrunMode() && GameDataHelper.i.fasterChatSkipOnSpeedrun) {
            for (int i = 0; i < 24; i++)
            {
                Update();
             }        
        }        
    }

    // Update is called once per frame
    void Update()
    {
        UpdateThis(false);
        if (muteObject)
        {
            foreach (GameObject go in mutePcShortcut)
            {
                if (go)
                {
                    go.gameObject.SetActive(PlayerInput.IsMouseMode());
                }
            }
        }
    }

    public bool IsStillTalkingAudio() {
        // True only for MinaCop while streamer audio is playing.
        return mascotType == MascotType.MinaCop && UsesAudio() && AudioManager.instance.IsStreamerSpeaking();
    }

    void UpdateThis(bool force =true)
    {
        // Counts down the 0.2 s static burst set by ChangeMood. Unscaled time lets it finish while
        // the game is paused.
        if (staticTimer > 0)
        {
            staticTimer -= Time.unscaledDeltaTime;
            if (staticTimer <= 0 && staticEffect)
            {
                staticEffect.SetActive(false);
            }
        }
        UpdateTalking();
        //Update Letter Letter
        if (UsesAudio() && !SpeedrunTimerSys.OnSpeedrunMode()) {
            textRatio = 0;
            if (AudioManager.instance.IsStreamerSpeaking())
            {
                talkCurrentTime += Time.unscaledDeltaTime;
                float totalTime = (AudioManager.instance.streamerSoundLength + 0) * 0.001f;
                if (totalTime > 0)
                {
                    textRatio = ((talkCurrentTime + 0) / ((totalTime + 0) * 0.001f) * 0.001f);
                }
            }
            else
            {
                textRatio = 1;
            }                        
        }
        else
        {
            // Adds 100 × generalSpeedRatio / length of the line per second, which reveals about
            // 100 characters per second at speed 1, whatever the line length.
            textRatio += (Time.deltaTime / (currentText.Length + 0) * 100 * generalSpeedRatio);
        }
        textRatio = Mathf.Clamp01(textRatio);
        if (currentLetterIndex < currentText.Length)
        {
            if (mascotType == MascotType.MrCortex)
            {
                UpdateCortexVoiceLetters();
            }
            CheckForSkipButtonCondition();
            float curRatio = (currentLetterIndex + 0f) / (currentText.Length + 0f);
            // Reveals one character at a time until the shown fraction catches up with textRatio.
            while (curRatio < textRatio)
            {
                currentLetterIndex++;
                curRatio = (currentLetterIndex + 0f) / (currentText.Length + 0f);
                string lastC = currentText.Substring(currentLetterIndex - 1, 1);
                // A "/" followed directly by a lowercase expression name is cut out, slash
                // included, and the mood changes. For "Hi /smile there", reaching index 4 finds
                // "smile" at 4. The text becomes "Hi  there", the index steps back to 3, and the
                // mood becomes 1. A slash not followed by a name stays in the text.
                if (lastC == "/")
                {
                    string[] names = System.Enum.GetNames(typeof(MascotExpressions));
                    for (int i =0;i<names.Length;i++)
                    {
                        string nameCheck = names[i];
                        nameCheck = nameCheck.ToLower();
                        int index = currentText.IndexOf(nameCheck, currentLetterIndex);
                        if (index == currentLetterIndex)
                        {
                            string part1 = currentText.Substring(0, currentLetterIndex - 1);
                            int nameEndingIndex = index + nameCheck.Length;
                            string part2 = currentText.Substring(nameEndingIndex, currentText.Length - nameEndingIndex);
                            currentText = part1 + part2;
                            currentLetterIndex--;
                            curRatio = (currentLetterIndex + 0f) / (currentText.Length + 0f);
                            ChangeMood(i);
                            break;

                        }
                    }

                }

                // The full line is always set, with the unrevealed tail wrapped in a fully
                // transparent color tag. The hidden letters therefore keep their space, and line
                // wrapping does not shift as letters appear.
                if (balloonText)
                {
                    Color oldColor = balloonText.color;
                    Color hiddenColor = balloonText.color;
                    hiddenColor.a = 0;

                    string hiddenHTML = ColorUtility.ToHtmlStringRGBA(hiddenColor);

                    string finalText = currentText.Substring(0, currentLetterIndex) + "<color=#" + hiddenHTML + ">" + currentText.Substring(currentLetterIndex, currentText.Length - (currentLetterIndex)) + "</color>";
                    balloonText.text = finalText;
                }
                else if (textAnimatedRef)
                {
                    Debug.Log("exibir: " + currentText);
                    textAnimatedRef.ForceData(currentText);
                }
                else
                {                    
                    // forceFullText shows the whole line at once. Tags ahead of the reveal point
                    // have not been cut yet, so every "/name" is stripped from the copy first.
                    if (forceFullText)
                    {
                        string auxString = currentText;
                        string[] names = System.Enum.GetNames(typeof(MascotExpressions));
                        for (int i = 0; i < names.Length; i++)
                        {
                            auxString = auxString.Replace("/" + names[i].ToLower(), "");
                        }
                        InGameHud.instance.cutsceneSkipper.ShowExtraSubtitle(auxString, true);
                    }
                    else
                    {
                        InGameHud.instance.cutsceneSkipper.ShowExtraSubtitle(currentText.Substring(0, currentLetterIndex), true);
                    }
                    // Remembered so OnDisable can clear the subtitle this mascot put up.
                    usingIngameSubtitles = true;
                }

            }
        }
        else
        {
            // After the line is finished, the skip icon is still refreshed each frame.
            if (skipImage != null)
            {
                CheckForSkipButtonCondition();
            }
        }
    }

    void UpdateCortexVoiceLetters()
    {

        // Blips stop while the game is paused. Otherwise they follow unscaled time so time scale
        // does not change their rate.
        if (MadMulletCopTM.instance.GameIsPaused())
        {
            return;
        }
        crtxInterval -= Time.unscaledDeltaTime;
        if (crtxInterval < 0)
        {
            crtxInterval = crtxTS;
            AudioManager.instance.PlayMrCortexLetterSound();
        }
    }

    private void OnDisable()
    {
        if (usingIngameSubtitles)
        {
            usingIngameSubtitles = false;
            InGameHud.instance.cutsceneSkipper.ShowExtraSubtitle("", false);
        }
        if (textAnimatedRef)
        {
            textAnimatedRef.gameObject.SetActive(false);
        }
    }
    void CheckForSkipButtonCondition()
    {
        // The icon shows when either skip flag is set. The confirm shortcut is also requested,
        // unless the game is paused.
        if (skipImage != null)
        {
            if (theresMoreToSkip || theresMoreToSkipExtra)
            {
                skipImage.alpha = 1;
                if (!MadMulletCopTM.instance.GameIsPaused())
                {
                    MenuShortcuts.ShowJustConfirmOption();
                }
            }
            else
            {
                skipImage.alpha = 0;
            }

        }
    }

    internal void TheresMoreToSkip(bool v)
    {
        theresMoreToSkip = v;
    }

    /// <summary>
    /// Inverted: locking the icon clears the extra flag, and unlocking sets it.
    /// </summary>
    public void LockSkipIcon(bool v) {
        theresMoreToSkipExtra = !v;
    }

    public void EnableBalloon(bool enableIt)
    {
        if (balloonText)
        {
            balloonText.transform.parent.gameObject.SetActive(enableIt);
            Debug.Log("balloon parent: " + balloonText.transform.parent);
        }
    }

    /// <summary>
    /// Each mood change flashes the static effect for 0.2 s and, in offline mode, shows the offline
    /// overlay. The overlay is toggled only when staticEffect is also assigned. Exactly one
    /// expression object is left active.
    /// </summary>
    void ChangeMood(int newMood)
    {
        if (staticEffect)
        {
            staticEffect.SetActive(true);
        }
        staticTimer = 0.2F;
        if (staticOffline)
        {
            if (MainPlayer.instance != null && MainPlayer.instance.offlineMode)
            {
                if (staticEffect)
                {
                    staticOffline.SetActive(true);
                }
            }
            else
            {
                if (staticEffect)
                {
                    staticOffline.SetActive(false);
                }
            }
        }
        currentMood = newMood;
        for (int i = 0; i < expressions.Length; i++)
        {
            expressions[i].gameObject.SetActive(currentMood == i);
        }

        StreamerGirlReal.FlagLaugh(newMood == laughMoodIndex);
    }
    /// <summary>
    /// Voiced mascots animate talking while the streamer audio plays; the others animate while
    /// letters remain. The length check skips a mood index with no expression.
    /// </summary>
    void UpdateTalking()
    {
        if (UsesAudio())
        {

            if (expressions.Length > currentMood)
            {
                expressions[currentMood].SetBool("isTalking", AudioManager.instance.IsStreamerSpeaking());
            }
            
            
        }
        else
        {
            bool areTalking = currentLetterIndex < currentText.Length;
            if (expressions.Length > currentMood)
            {
                expressions[currentMood].SetBool("isTalking", areTalking);
            }

        }
    }
    void IsTalking()
    {
        expressions[currentMood].SetBool("isTalking", true);
    }
    void IsIddle()
    {
        expressions[currentMood].SetBool("isTalking", false);
    }

    private bool b1 = true;
    private float f1 = 1;
}
