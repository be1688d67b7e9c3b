using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using pan;

public class ChatSystem : MonoBehaviour
{
    public string chatKey = "MC_OPENING_1";
    public bool inputSkip = true;
    public int overrideChatIndex = -1;
    public int halfAfterX = -1;
    public MascotSys mascotSys;
    public bool usesPhoneMascot;
    bool usesTamagotchi;

    string iject = "";
    const float messageTimeToGo = 0.2f;
    public float extraAutoplayTime;

    int chatIndex;
    int chatLength;
    public bool staticEffectOnExit;
    public ChatEventCall[] chatEventCalls;

    public string preFmodKey = "";

    public UnityEvent whenChatFinishes;
    bool isWorking;
    public bool autoplay;

    int skipButtonIndex = -1;

    public static ChatSystem lastOne;

    float lateEnabledRequest;


    int skipState = -1;

    public void SetInputSkip(bool v)
    {
        inputSkip = v;
    }

    internal void ResetChat()
    {
        if (isWorking) return;
        singlecall = false;
    }


    int fu;
    static int fuk;

    private void Awake()
    {
        fu = fuk;
        fuk++;
    }

    private void OnEnable()
    {
        lateEnabledRequest = messageTimeToGo;
        lastOne = this;
    }

    public void LateEnable()
    {
        if (singlecall) return;

        singlecall = true;
        chatLength = StringMap.GetTextSequenceLength(chatKey);
        chatIndex = 1;

        if (overrideChatIndex > 0)
        {
            chatIndex = overrideChatIndex;
        }

        Debug.Log("init chat sys. Index " + chatIndex + " len " + chatLength);

        usesTamagotchi = false;
        if (!mascotSys)
        {
            if (HudPhone.instance.IsTamagotchiAvailableForChatSystem())
            {
                usesTamagotchi = true;
                mascotSys = HudPhone.instance.tamagotchiSystem.GetMascotSystem();
                mascotSys.balloonText = InGameHud.instance.ingameSubtitles.text;
                mascotSys.skipImage = InGameHud.instance.ingameSubtitles.GetSkipCV();
                Debug.Log("MascotSys set: tamagotchi. obj: " + mascotSys);
            }
            else if (usesPhoneMascot)
            {
                mascotSys = HudPhone.instance.mascotSys;
                Debug.Log("MascotSys set: phone. Obj: " + mascotSys);
                HudPhone.instance.mascotSys.balloonText = InGameHud.instance.ingameSubtitles.text;
                HudPhone.instance.mascotSys.skipImage = InGameHud.instance.ingameSubtitles.GetSkipCV();
            }
            
        }

        if (!mascotSys)
        {
            mascotSys = MascotSys.GetCurrent();
            Debug.Log("MascotSys not set. Get current: " + mascotSys);
        }

        ShowMessage();
    }

    public void EnableBalloon(bool showIt)
    {
        mascotSys.EnableBalloon(showIt);
    }

    bool TheresMoreMessages()
    {
        return chatIndex < chatLength || whenChatFinishes != null;
    }

    public void ForceChatMessage(string keyToForce, int indexToForce)
    {
        autoplayTimer = 0;
        isWorking = true;
        string emo = "";
        string toVoice = "";
        string parsedText = StringMap.GetIndexedText(keyToForce, indexToForce, out emo, out toVoice);

        messageTime = 0;
        mascotSys.TalkAgain(parsedText, emo);
        PlayVoice(toVoice);
    }

    private void PlayVoice(string key)
    {
        if(!usesTamagotchi)
        if (preFmodKey == "")
            AudioManager.instance.PlayStreamerVoice(key);
    }

    void ShowMessage()
    {
        autoplayTimer = 0;
        isWorking = true;

        Debug.Log("shot message index " + chatIndex);

        if (chatIndex > chatLength)
        {
            if (usesPhoneMascot || usesTamagotchi)
            {
                HudPhone.instance.ShowMascot(false);
            }
            EndChat();
            return;
        }
        


        if (usesPhoneMascot || usesTamagotchi)
        {
            HudPhone.instance.ShowMascot(true);
        }

        for (int i = 0; i < chatEventCalls.Length; i++)
        {
            if(chatEventCalls[i].chatIndex < 0)
            {
                if(chatIndex >= chatLength)
                {
                    chatEventCalls[i].InvokeEvents();
                }
            }
            else
            {
                chatEventCalls[i].InvokeIfIndexIsRight(chatIndex-1);
            }
      
        }

        if (halfAfterX >= 0)
        {
            if (chatIndex >= halfAfterX)
            {
                if (usesPhoneMascot || usesTamagotchi)
                {
                    HudPhone.instance.ShowMascot(false);
                }
                EndChat();
                return;
            }
        }

        skipButtonIndex = chatIndex - 1;

        string emo = "";
        string toVoice = "";


        string textKey = StringMap.GetIndexedText(chatKey, chatIndex, out emo, out toVoice);

        Debug.Log("poxa finalkey: " + toVoice + " txt: " + textKey + " for index " 
            + chatIndex);

        messageTime = 0;
        mascotSys.TalkAgain(textKey, emo);
        PlayVoice(toVoice);
    }

    public void InjectTextLater(string chatkey)
    {
        iject = chatkey;
        Invoke("IL", 0.1f);
    }
    public void IL() {
        InjectText(iject);
    }
    public void InjectText(string chatkey)
    {

        string emo = "";


        string textKey = StringMap.GetText(chatkey, out emo);

        messageTime = 0;
        mascotSys.TalkAgain(textKey, emo);
        PlayVoice(chatkey);
    }

    void EndChat()
    {
        Debug.Log("END CHAT " + name);
        isWorking = false;

        if (whenChatFinishes != null)
        {
            whenChatFinishes.Invoke();
        }

        if (staticEffectOnExit)
        {
            HudPhone.instance.ShowStaticEffect();
        }

        mascotSys.TheresMoreToSkip(false);
    }

    private void Update()
    {
        if(lateEnabledRequest > 0)
        {
            lateEnabledRequest -= Time.unscaledDeltaTime;
            if(lateEnabledRequest <= 0)
            {
                LateEnable();
            }
        }

        if (!isWorking)
            return;

        mascotSys.TheresMoreToSkip(TheresMoreMessages() && inputSkip);
        
        bool pressed = false;
        if (wasPressing)
        {
            if (PressedSkip())
            {
                if(chatIndex == skipState)
                {
                    pressed = true;
                }
            }
            else
            {
                wasPressing = false;
            }
        }
        else
        {
            if (PressedSkip())
            {
                pressed = true;

                wasPressing = true;
                skipState = chatIndex;
                
            }
            
        }

        if (mascotSys.FinishedTalking())
        {
            messageTime += Time.deltaTime;

            bool mobileForItsOwn = false;
            if (inputSkip)
                if (MadMulletCopTM.instance ? MadMulletCopTM.instance.PressedChatSkipButtonDown() : Input.GetMouseButtonDown(0))
                {
                    mobileForItsOwn = true;
                }

            if ((autoplay && messageTime >= messageTimeToGo + extraAutoplayTime) || mobileForItsOwn)
            {
                ShowNextMessage(mobileForItsOwn);
            }
        }
        else
        {
            if (pressed)
            {
                mascotSys.HurrySpeech();
            }
        }
    }

    bool wasPressing;
    float autoplayTimer;

    public void ShowNextMessage(bool justGo = false)
    {
        if(autoplay && !justGo)
        {
            autoplayTimer += Time.unscaledDeltaTime;
            if (autoplayTimer < 1)
                return;
            if (mascotSys.IsStillTalkingAudio())
            {
                return;
            }
        }
       
        messageTime = 0;
        chatIndex++;
        ShowMessage();
    }

    public void PlayIndexedChat(int index)
    {
        messageTime = 0;
        chatIndex = index;
        ShowMessage();
    }
    
    bool PressedSkip()
    {
        if (!inputSkip)
            return false;

        if(!MadMulletCopTM.instance)
        return Input.GetMouseButtonDown(0);

        return  MadMulletCopTM.instance.PressedChatSkipButton();

    }

    public void HelperShowStreamLikes()
    {
        StreamerScreen.instance.ShowLotsOfLikes();
    }

    bool singlecall;

    float messageTime;
}

[System.Serializable]
public class ChatEventCall
{
    public UnityEvent[] eventsToCall;
    public int chatIndex;

    internal void InvokeIfIndexIsRight(int chatIndex)
    {
        if (chatIndex == this.chatIndex)
        {
            foreach (var item in eventsToCall)
            {
                item.Invoke();
            }
        }
    }
    public void InvokeEvents()
    {
        foreach (var item in eventsToCall)
        {
            item.Invoke();
        }
    }
}
