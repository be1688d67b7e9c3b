/*
 * Cutscene subtitle text that strips paired rich-text tags out of a string, records where they
 * applied, then reveals the plain characters over time. As it reveals, it re-inserts the tags
 * around the visible part and paints the hidden rest fully transparent. An element marked
 * showOnMain hands its key, audio and instant flag to the HUD's shared main subtitles on enable.
 * The main instance remembers the sender it shows, can play an FMOD event whose sound length
 * decides how long the line stays, and then clears itself. Pace comes from streamer audio
 * progress, from a fixed total time (strictTime), or from a per-letter interval.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using TMPro;
using FMODUnity;
using FMOD.Studio;
using System.Runtime.InteropServices;

public class TextAnimated : CutsceneElement {

    private Text textfield;
    private TextMeshProUGUI textfieldpro;
    private bool usesTmpro;
    public string textKey;
    private string currentText;
    private int currentLetterIndex;
    private float frameTimer;
    public float letterInterval = 0.0325f;
    private List<THCol> textTags = new List<THCol>();
    public bool showTextInstantly;
    /// <summary>
    /// A value above zero makes Awake switch to strict-time mode, where the whole plain text is
    /// revealed over this many seconds whatever its length.
    /// </summary>
    public float strictTime = -1f;

    public bool syncWithAudio = true;
    public bool playAudio;
    public EventReference fmodAudio;

    /// <summary>
    /// Seconds the main subtitle stays before clearing. It is 3 by default and 222 while audio
    /// plays, until SoundCallback replaces it with the real sound length.
    /// </summary>
    float subtitleLifeTime = 3;

    public bool isMain = false;
    public bool showOnMain = false;
    /// <summary>
    /// Starts at -1. ShowAndPlayOnce flips it between 1 and 0, so the first call and every other
    /// call after it activate the object.
    /// </summary>
    internal int playOnce = -1;

    public bool initdisabled;

    bool strictTimeMode;
    float strictC;
    bool booted;
    bool skipupdate;

    /// <summary>
    /// The main instance only boots here and waits for ShowNewText calls. showOnMain elements hide
    /// their own field and stop working, because the main instance displays their text. Other
    /// elements start revealing their key now, unless initdisabled leaves them idle until PlayNow.
    /// </summary>
    void Awake () {
        Boot();
        strictTimeMode = strictTime > 0;

        if (isMain) {
            return;
        }

        if (showOnMain) {
            if (usesTmpro) {
                textfieldpro.enabled = false;
            } else {
                textfield.enabled = false;
            }
            isWorking = false;
            return;
        }

        if (!initdisabled) {
            ShowNewText(StringMap.getText(textKey), null);
            return;
        }

        if (initdisabled) {
            isWorking = false;
        }
    }

    public void PlayNow() {
        initdisabled = false;
        isWorking = true;
        ShowNewText(StringMap.getText(textKey), null);
    }

    private void Write(string s) {
        if (usesTmpro) {
            textfieldpro.text = s;
        } else {
            textfield.text = s;
        }
    }

    /// <summary>
    /// Guarded by booted so ShowNewText can run it before Awake. Prefers a legacy Text and falls
    /// back to TextMeshProUGUI, then blanks the field.
    /// </summary>
    void Boot () {
        if (booted) {
            return;
        }
        booted = true;
        textfield = GetComponent<Text>();
        
        if (!textfield) {
            textfieldpro = GetComponent<TextMeshProUGUI>();
            usesTmpro = true;
        }
        Write("");

        if (isMain) {
            SetEmptyText();
        }
    }

    bool isWorking = true;

    /// <summary>
    /// Resetting lastLen restarts the letter-sound count. For showOnMain, the settings are copied
    /// onto the HUD subtitles before calling ShowNewText, because ShowNewText reads playAudio and
    /// fmodAudio immediately. This element is passed as the sender.
    /// </summary>
    void OnEnable () {
        lastLen = 0;
        if (showOnMain) {
            InGameHud.instance.cutsceneSkipper.SetActive();
            InGameHud.instance.cutsceneSkipper.subtitles.playAudio = playAudio;
            InGameHud.instance.cutsceneSkipper.subtitles.fmodAudio = fmodAudio;
            InGameHud.instance.cutsceneSkipper.subtitles.showTextInstantly = showTextInstantly;
            InGameHud.instance.cutsceneSkipper.RefreshSubtitleProperties();
            InGameHud.instance.cutsceneSkipper.subtitles.ShowNewText(StringMap.getText(textKey), this);
            Debug.Log("show on main2 - " + textKey);
        }
    }

    /// <summary>
    /// Shows the text instantly on the shared subtitles and on this element, with no tags parsed.
    /// skipupdate makes the next Update return early, so the reveal logic cannot rewrite it that
    /// frame.
    /// </summary>
    public void ForceData (string textToShow) {
        skipupdate = true;
        InGameHud.instance.cutsceneSkipper.SetActive();
        InGameHud.instance.cutsceneSkipper.subtitles.playAudio = false;
        InGameHud.instance.cutsceneSkipper.subtitles.showTextInstantly = true;
        InGameHud.instance.cutsceneSkipper.subtitles.ShowNewText(textToShow, this);
        textTags.Clear();
        currentText = textToShow;
        ShowText(0, textToShow.Length);
    }

    void OnDisable () {
        Debug.Log("who disabled this");
    }

    public void SetEmptyText () {
        ShowNewText(emptyText, null);
    }

    /// <summary>
    /// Clears the text only while the given sender is still the one shown, so an element that was
    /// replaced cannot erase a newer subtitle. Does nothing when both are null.
    /// </summary>
    void HideMyText (TextAnimated textAnimated) {
        if (txtRef == textAnimated) {
            if (txtRef != null) {
                SetEmptyText();
            }
        }
    }

    /// <summary>
    /// On the main instance, the element whose text is currently shown. It is null for text set
    /// without a sender, such as the empty text.
    /// </summary>
    TextAnimated txtRef;

    FMOD.Studio.EventInstance streamerSoundState;
    FMOD.Studio.EVENT_CALLBACK streamerCallback;
    GCHandle timelineHandle;

    class TimelineInfo
    {
        public int CurrentMusicBar = 0;
        public FMOD.StringWrapper LastMarker = new FMOD.StringWrapper();
    }

    TimelineInfo timelineInfo;
    bool isplayingSubtitleAudio;
    

    public static int lastStreamerAudioLength = 1;

    /// <summary>
    /// Resets all reveal state, then removes tags in pairs: the first '&lt;...&gt;' opens, and the
    /// next '&lt;...&gt;' after it closes. Example: "Hi &lt;b&gt;you&lt;/b&gt;!" becomes "Hi you!"
    /// with THCol("&lt;b&gt;", "&lt;/b&gt;", 3, 3).
    /// </summary>
    public void ShowNewText(string textToShow, TextAnimated textAnimated) {
        if (!booted) {
            Boot();
        }

        if (isMain) {
            txtRef = textAnimated;
        }

        frameTimer = 0;
        currentLetterIndex = 0;
        currentText = textToShow;
        talkCurrentTime = 0;
        int a = 0;
        textTags.Clear();
        while (a < currentText.Length) {
            if (currentText.Substring(a, 1) == "<") {
                int end = currentText.IndexOf(">", a + 1) + 1;
                string opentag = currentText.Substring(a, end - a);
                currentText = currentText.Substring(0, a) + currentText.Substring(end, currentText.Length - end);
                int start = currentText.IndexOf("<", a);
                int end2 = currentText.IndexOf(">", start + 1) + 1;
                string closetag = currentText.Substring(start, end2 - start);
                currentText = currentText.Substring(0, start) + currentText.Substring(end2, currentText.Length - end2);
                textTags.Add(new THCol(opentag, closetag, a, start - a));
                // Resumes scanning from where the closing tag was removed; the loop increment then
                // lands on it.
                a = start - 1;
            }
            a++;
        }

        // Audio is handled here only by the main instance, where non-empty text with playAudio
        // starts the FMOD event and holds the line for 222 s. The empty text returns with the
        // audio flag off, so Update's lifetime countdown will not clear it again. Plain elements
        // play through AudioManager instead.
        if (isMain) {
            subtitleLifeTime = 3;
            isplayingSubtitleAudio = false;
            if (textToShow != emptyText) {
                if (playAudio) {
                    subtitleLifeTime = 222;
                    isplayingSubtitleAudio = true;
                    PlaySubtitleAudio(fmodAudio);
                }
            } else {
                return;
            }
        } else if (!showOnMain) {
            if (playAudio) {
                AudioManager.instance.PlayLengthVoice(fmodAudio);
            }
        }
    }

    const string emptyText = " ";

    internal void ShowAndPlayOnce() {
        if (playOnce == 1) {
            playOnce = 0;
            return;
        }
        playOnce = 1;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops and releases any earlier instance before creating a new one attached to this
    /// transform. The delegate is kept in a field so it stays referenced while FMOD holds it.
    /// </summary>
    private void PlaySubtitleAudio(EventReference fmodAudio)
    {
        streamerSoundState.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        streamerSoundState.release();
        streamerSoundState = FMODUnity.RuntimeManager.CreateInstance(fmodAudio);
        FMODUnity.RuntimeManager.AttachInstanceToGameObject(streamerSoundState, transform);
        streamerCallback = SoundCallback;
        timelineHandle = GCHandle.Alloc(timelineInfo);
        streamerSoundState.setUserData(GCHandle.ToIntPtr(timelineHandle));
        // SOUND_PLAYED hands SoundCallback the played sound, whose length sets the subtitle's
        // lifetime, as in AudioManager.
        streamerSoundState.setCallback(streamerCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.SOUND_PLAYED);
        streamerSoundState.start();
    }

    /// <summary>
    /// Converts the played sound's length from milliseconds to seconds and adds half a second: 2400
    /// ms gives 2.9 s. A failing getName returns its error, while a failing getLength leaves the
    /// lifetime unchanged and returns OK.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(FMOD.Studio.EVENT_CALLBACK))]
    FMOD.RESULT SoundCallback(FMOD.Studio.EVENT_CALLBACK_TYPE type, System.IntPtr instancePtr, System.IntPtr parameterPtr)
    {
        var instance = new FMOD.Studio.EventInstance(instancePtr);
        if (type == FMOD.Studio.EVENT_CALLBACK_TYPE.SOUND_PLAYED)
        {
            var sound = new FMOD.Sound(parameterPtr);
            FMOD.RESULT result;
            string soundName;
            result = sound.getName(out soundName, 256);
            if (result != FMOD.RESULT.OK)
            {
                return result;
            }

            uint length;
            result = sound.getLength(out length, FMOD.TIMEUNIT.MS);
            if (result == FMOD.RESULT.OK)
            {
                subtitleLifeTime = ((float)length) * 0.001f + 0.5f;
                return result;
            }
        }
        return FMOD.RESULT.OK;
    }

    public bool IsPlayingAudio () {
        return isplayingSubtitleAudio;
    }
    
    /// <summary>
    /// The lifetime countdown runs before the isWorking check, so the main instance clears its line
    /// even when not revealing.
    /// </summary>
    void Update () {
        if (skipupdate) {
            skipupdate = false;
            return;
        }

        if (isplayingSubtitleAudio) {
            subtitleLifeTime -= Time.deltaTime;
            if (subtitleLifeTime < 0) {
                isplayingSubtitleAudio = false;
                SetEmptyText();
            }
        }

        if (!isWorking) {
            return;
        }

        // The 0.001 factors cancel, so t is talk time over the sound length in seconds. A 4000 ms
        // line after 1 s gives t = 0.25, and a 20-letter text shows 5 letters. When the streamer
        // is not speaking, or text is instant, t is 1 and everything shows.
        if (playAudio && syncWithAudio) {
            
            float t = 0;
            if (AudioManager.instance.IsStreamerSpeaking() && !showTextInstantly) {
                talkCurrentTime += Time.unscaledDeltaTime;
                float fullTime = (AudioManager.instance.streamerSoundLength + 0) * 0.001f;
                if (fullTime > 0) {
                    t = ((talkCurrentTime + 0f) / ((fullTime + 0) * 0.001f)) * 0.001f;
                }
            } else {
                t = 1f;
            }
            t = Mathf.Clamp01(t);
            float letterToShow = (currentText.Length) * t;
            ShowText(0, Mathf.CeilToInt(letterToShow));
        } else {
            // Example: with strictTime 2, after 0.5 s t is 0.25, so a 12-letter text shows 3
            // letters.
            if (strictTimeMode) {
                strictC += Time.deltaTime;
                float t = (strictC + 0f) / strictTime;
                t = Mathf.Clamp01(t);
                float letterToShow = (currentText.Length) * t;
                currentLetterIndex = Mathf.CeilToInt(letterToShow);
                ShowText(0, currentLetterIndex);
            } else {
                // At most one letter per update. The default 0.0325 s interval gives roughly 31
                // letters per second.
                frameTimer -= Time.deltaTime;
                if (frameTimer < 0) {
                    if (currentLetterIndex < currentText.Length) {
                        frameTimer += letterInterval;
                        currentLetterIndex++;
                        ShowText(0, currentLetterIndex);
                    }
                }
            }
        }
    }

    internal override bool IsDone() {
        return currentLetterIndex >= currentText.Length;
    }

    /// <summary>
    /// The base class's ReadyToSkip gates this; once past it, every letter shows at once.
    /// </summary>
    internal override void SkipIt() {
        if (!ReadyToSkip()) {
            return;
        }
        base.SkipIt();
        currentLetterIndex = currentText.Length;
        ShowText(0, currentLetterIndex);
    }

    float talkCurrentTime;

    private int letleft;

    private int lastLen;

    /// <summary>
    /// letleft drops by the number of letters added since lastLen. When it falls below zero, it
    /// resets to 0 and one sound plays. So a call that adds at least one letter from letleft 0
    /// plays once. The sound is red when the cut falls inside a tag span.
    /// </summary>
    private void PlayLetterSound(bool isRed, int len = 0) {
        if (lastLen != len) {
            letleft -= (len - lastLen);
            lastLen = len;
        }

        if (letleft < 0) {
            letleft = 0;
            AudioManager.instance.PlayLetterSound(isRed ? 1 : 0);
        }
    }

    /// <summary>
    /// Builds two strings for the first len plain characters. adc re-inserts each recorded tag
    /// around its span and closes a tag early when len falls inside it. baa holds the same
    /// characters without tags. Tags must be in ascending st order, as ShowNewText produces.
    /// Example: "Hi you!" with THCol(3, 3) and len 5 gives adc "Hi &lt;b&gt;yo&lt;/b&gt;" and baa
    /// "Hi yo".
    /// </summary>
    void ShowText(int startIndex, int len) {
        if (!isWorking) {
            return;
        }

        if (textTags.Count == 0) {
            ShowFinalText(currentText.Substring(0, len), currentText.Substring(0, len));
            PlayLetterSound(false, len);
            return;
        }
        string adc = "";
        string baa = "";
        int st = 0;
        for (int a = 0; a < textTags.Count; a++) {
            if (len < textTags[a].st) {
                adc += currentText.Substring(st, len - st);
                baa += currentText.Substring(st, len - st);

                ShowFinalText(adc, baa);
                PlayLetterSound(false, len);
                return;
            }

            if (len >= textTags[a].st) {
                if (len < textTags[a].st + textTags[a].len) {
                    adc += currentText.Substring(st, textTags[a].st - (st));
                    baa += currentText.Substring(st, textTags[a].st - (st));
                    st = textTags[a].st;
                    adc += textTags[a].openTag;
                    adc += currentText.Substring(st, len - st);
                    baa += currentText.Substring(st, len - st);
                    adc += textTags[a].closeTag;
                    ShowFinalText(adc, baa);
                    PlayLetterSound(true, len);
                    return;
                }

                adc += currentText.Substring(st, textTags[a].st - (st));
                baa += currentText.Substring(st, textTags[a].st - (st));
                st = textTags[a].st;
                adc += textTags[a].openTag;
                adc += currentText.Substring(st, textTags[a].len);
                baa += currentText.Substring(st, textTags[a].len);
                adc += textTags[a].closeTag;
                st += textTags[a].len;
            }
        }
        if (len > st) {
            adc += currentText.Substring(st, len - st);
            baa += currentText.Substring(st, len - st);
        }
        ShowFinalText(adc, baa);
        PlayLetterSound(false, len);
        return;
    }

    public Text GetText () {
        return textfield;
    }

    /// <summary>
    /// Appends the unrevealed rest in a fully transparent color, so layout matches the full text.
    /// For baa "Hi yo" of "Hi you!", it appends "&lt;color=#00000000&gt;u!&lt;/color&gt;".
    /// </summary>
    void ShowFinalText (string text, string textUnformatted) {
        if (textUnformatted.Length < currentText.Length) {
            string colEnd = "<color=#00000000>" + currentText.Substring(textUnformatted.Length, currentText.Length - textUnformatted.Length) + "</color>";
            text += colEnd;
        }

        Write(text);
    }
}

/// <summary>
/// One stripped tag pair: its opening and closing strings, the start index st in the plain text,
/// and the length len of the span it wraps.
/// </summary>
[System.Serializable]
public class THCol {
    public string openTag;
    public string closeTag;

    public int st;
    public int len;

    public THCol(string openTag, string closeTag, int s, int l) {
        this.openTag = openTag;
        this.closeTag = closeTag;
        this.st = s;
        this.len = l;
    }
}
