/*
 * Runs a scripted turn-based battle made of ChatDT lines that are revealed letter by letter in
 * chatText. Start hides every menu and plays the intro chat. When the intro chat ends, InitGame
 * shows menu 1. Each command button triggers a "Play" animation and its chat. AttackFinished
 * alternates two player turns with one boss turn, and each player turn plays the next entry of
 * turnsChat until the rage menu appears. Finish plays the finish chat and cutscene. When that chat
 * ends, HardLocker takes over Update: it waits, plays afterFinishChat and from then on only
 * advances chat.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FMODUnity;

public class RPG_GameCore : MonoBehaviour
{
    public ChatDT[] introChat;

    public Animator attackComm;
    public ChatDT[] attackChat;

    public Animator throwComm;
    public ChatDT[] throwChat;

    public Animator magicComm;
    public ChatDT[] magicChat;

    public Animator itemComm;
    public ChatDT[] itemChat;

    public Animator lolipopComm;
    public ChatDT[] lollipopChat;

    public Animator bossAttackComm;
    public ChatDT[] bossAttackChat;

    public ChatDT[] turnsChat;

    public ChatDT[] finishChat;
    public ChatDT[] afterFinishChat;

    public IngameCutscene finishCutscene;
    public IngameCutscene finishCutsceneEnd;
    public Text chatText;

    private ChatDT[] currentChat;
    private int currentChatIndex;
    private int currentChatLength;
    private float letterInterv;
    private string currText;
    private Animator animator;

    /// <summary>
    /// stIntro is 0 and stGame is 1. state starts at -1, so Update reveals no chat until InitIntro
    /// runs in Start.
    /// </summary>
    int stIntro;
    int stGame = 1;
    int state = -1;

    int gamestate = -1;
    int gstWait = 1;
    int gstPlayerTurn;

    public int playerHP = 1000;
    public int playerMP = 300;

    int playerTurns;

    int playerHPMax;

    public Text playerHPText;
    public Text playerMPText;

    public GameObject[] battleMenus;

    public GameObject skipIcon;

    public GameObject[] objsOnFinish;
    public GameObject[] disableOnBattleEnd;

    private void Awake()
    {
        // Stores the inspector value as the maximum that RecoverPlayerHealth restores, for example
        // 1000.
        playerHPMax = playerHP;
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        ShowMenu(-1);
        InitIntro();
        RefreshPlayerData();

        MusicPlayer.instance.PlayRpgBattle();

    }

    /// <summary>
    /// Deactivates each assigned object in disableOnBattleEnd and then this object, which also
    /// stops Update.
    /// </summary>
    public void BossBattleRealEnd()
    {
        foreach(GameObject g in disableOnBattleEnd)
        {
            if (g)
                g.SetActive(false);
        }
        gameObject.SetActive(false);

        MainPlayer.instance.BlockPickupCollect();
    }
    private void RefreshPlayerData()
    {
        playerHPText.text = playerHP.ToString();
        playerMPText.text = playerMP.ToString();
        
    }

    /// <summary>
    /// Activates only battleMenus[index] and hides the others; a negative index hides all of them.
    /// The small select sound plays only when hiding menus while at least one was showing. Showing
    /// any menu calls MadMulletCopTM.FlagPlayerIsPlayable(false).
    /// </summary>
    public void ShowMenu(int index)
    {
        bool mudandoDeMenuBattleMenu = false;
        for (int i = 0; i < battleMenus.Length; i++)
        {
            if (battleMenus[i])
            {
                if (battleMenus[i].activeSelf)
                    mudandoDeMenuBattleMenu = true;
                battleMenus[i].SetActive(i == index);
            }
        }

        if(index < 0 && mudandoDeMenuBattleMenu)
        {
            AudioManager.instance.PlayButtonSelect(AudioManager.ButtonType.small);
        }

        if(index >= 0)
        {

            MadMulletCopTM.FlagPlayerIsPlayable(false);
        }
    }

    public void CommAttack()
    {
        PlayComm(attackComm);
        PlayChat(0, attackChat);
        ShowMenu(-1);
    }

    public void CommThrow()
    {
        PlayComm(throwComm);
        PlayChat(0, throwChat);
        ShowMenu(-1);
    }
    
    public void CommMagic()
    {
        PlayComm(magicComm);
        PlayChat(0, magicChat);
        ShowMenu(-1);
    }
    
    public void CommItem()
    {
        PlayComm(itemComm);
        PlayChat(0, itemChat);
        ShowMenu(-1);
    }
    
    public void CommLolipop()
    {
        PlayComm(lolipopComm);
        PlayChat(0, lollipopChat);
        ShowMenu(-1);
    }

    /// <summary>
    /// objsOnFinish entries are not null-checked here, unlike those in disableOnBattleEnd.
    /// </summary>
    public void Finish()
    {
        PlayChat(0, finishChat);
        ShowMenu(-1);
        finishCutscene.InitCutscene(0);
        foreach(GameObject g in objsOnFinish)
        {
            g.SetActive(true);
        }

    }

    void InitIntro()
    {
        state = stIntro;
        PlayChat(0, introChat);
    }

    void Update()
    {

        // Once EndRpgGame sets HardLocker, the normal state-based chat update never runs again.
        // Stage 1 waits for fhard (1 second), plays afterFinishChat and switches to stage 2, which
        // only advances chat.
        if(HardLocker > 0)
        {
           

            if (HardLocker == 1 && fhard > 0)
            {
                fhard -= Time.deltaTime;
                if (fhard <= 0)
                {
                    PlayChat(0, afterFinishChat);
                    HardLocker = 2;
                    fhard = 5;
                }
            }
            else if(HardLocker == 2)
            {
                UpdateChat();
            }
            
            return;
        }
        if (state == stIntro || state == stGame)
        {
            
            UpdateChat();
        }
    }

    /// <summary>
    /// Runs when PlayNextChat moves past the last line. The finish branch ends the battle only when
    /// finishCutscene is no longer active.
    /// </summary>
    private void ChatEndedCall()
    {
        Debug.Log("CHAT ENDED! state: " + state);
        if(state == stIntro)
        {
            InitGame();
        }
        else if (currentChat == finishChat && !finishCutscene.gameObject.activeSelf)
        {
            EndRpgGame();
        }
    }

    void EndRpgGame()
    {
        HardLocker = 1;
        MadMulletCopTM.FlagPlayerIsPlayable(true);
        finishCutsceneEnd.InitCutscene(0);
    }

    public void InitGame()
    {
        Debug.Log("Init game!");
        state = stGame;
        ShowMenu(1);
        MadMulletCopTM.FlagPlayerIsPlayable(false);
    }

    public void RecoverPlayerHealth()
    {
        playerHP = playerHPMax;
        MainPlayer.instance.SetFullLife();
        RefreshPlayerData();

    }

    int leftToSound;

    /// <summary>
    /// Each frame in which letterInterv drops below zero reveals one letter and adds back 0.01 s,
    /// so at most one letter appears per frame. At 60 fps the timer keeps falling further below
    /// zero and a letter appears on every frame.
    /// </summary>
    void UpdateChat()
    {
        bool needToShowSkipIcon = false;
        if(currentChat != null && currentChatIndex < currentChat.Length)
        {
            if(currentChat[currentChatIndex].currText.Length > currentChatLength)
            {
                letterInterv -= Time.deltaTime;
                if(letterInterv < 0)
                {
                    letterInterv += 0.01f;

                    // leftToSound starts at 0, so the first letter plays a sound. The counter is
                    // then reset to 4, so a sound plays on every fifth letter after that: sound 5
                    // for isJack lines and sound 6 for the others.
                    leftToSound--;
                    if (leftToSound < 0)
                    {
                        leftToSound = 4;

                        if (currentChat[currentChatIndex].isJack == false)
                            AudioManager.instance.PlayLetterSound(6);
                        else
                            AudioManager.instance.PlayLetterSound(5);
                    }
                    
                    
                    currentChatLength++;
                    chatText.text = currentChat[currentChatIndex].currText.Substring(0, currentChatLength);
                }
            }
            else
            {
                // A fully shown line waits for the skip button only if it is skippable. A
                // non-skippable line stays on screen until UnlockChatSkip marks it skippable.
                if (currentChat[currentChatIndex].isSkippable && MadMulletCopTM.instance.PressedChatSkipButtonDown())
                {
                    PlayNextChat();
                }
                else if (currentChat[currentChatIndex].isSkippable)
                {

                    needToShowSkipIcon = true;
                }
            }
        }
        
        skipIcon.gameObject.SetActive(needToShowSkipIcon);
    }

    /// <summary>
    /// Sets the flag on the ChatDT stored in the array, so the line stays skippable the next time
    /// this same chat is played.
    /// </summary>
    public void UnlockChatSkip()
    {
        Debug.Log("chat index " + currentChatIndex + " urr chat len: " + currentChat.Length);
        currentChat[currentChatIndex].isSkippable = true;
    }

    /// <summary>
    /// turnsToEnemy starts at 2, so two finished player attacks are followed by a boss turn. A
    /// finished boss attack always hands the turn back to the player.
    /// </summary>
    public void AttackFinished()
    {
        if (isPlayerTurn)
        {
            turnsToEnemy--;
            if (turnsToEnemy <= 0)
                InitEnemyTurn();
            else
                InitPlayerTurn();
        }
        else
        {
            InitPlayerTurn();
        }

    }

    void InitPlayerTurn()
    {
        isPlayerTurn = true;
        Debug.Log("turn index: " + playerTurns);
        // playerTurns picks the line from turnsChat and grows by one each player turn. When it
        // reaches the length of turnsChat, the rage menu (index 2) replaces the normal menu,
        // together with its sound and animation.
        PlayChat(playerTurns, turnsChat);
        playerTurns++;
        if (playerTurns >= turnsChat.Length)
        {
            ShowMenu(2);
            AudioManager.instance.PlayAudio(soundOnRageFull);
            animator.SetTrigger("PlayRage");
        }
        else
            ShowMenu(1);
    }

    bool isPlayerTurn = true;

    int turnsToEnemy = 2;



    void InitEnemyTurn()
    {
        Debug.Log("Enemy turn rpg");
        turnsToEnemy = 2;
        isPlayerTurn = false;
        PlayComm(bossAttackComm);
        PlayChat(0, bossAttackChat);
        ShowMenu(-1);
    }
    public int enemyDamage = 100;
    /// <summary>
    /// Subtracts the full enemyDamage (100 by default) from the battle HP shown on screen, and
    /// separately applies 1 point of damage to MainPlayer.
    /// </summary>
    public void PlayerTakingDamage()
    {
        animator.SetTrigger("PlayDamage");
        int dmg = enemyDamage;
        playerHP -= dmg;
        damageText.text = dmg.ToString();
        PlayerSoundHelper.instance.PlaySwordHit(1);
        MainPlayer.instance.DoDamage(1, MainPlayer.instance.transform.position, CharacterZero.DamageType.Standard, Vector3.up);
        JackVoiceHelper.Say(JackVoiceCategory.JackVoiceCat.Damage);
        RefreshPlayerData();
    }

    float fhard = 1;
    int HardLocker;

    /// <summary>
    /// Past the last line, the index is stepped back so it keeps pointing at the last line, which
    /// stays fully shown. A later skip press on that line calls ChatEndedCall again.
    /// </summary>
    public void PlayNextChat()
    {
        currentChatIndex++;
        if (currentChatIndex < currentChat.Length)
        {
            currentChatLength = 0;
            letterInterv = 0;
            PlayChat(currentChatIndex, currentChat);
            
        }
        else
        {
            currentChatIndex--;
            ChatEndedCall();
        }
    }

    /// <summary>
    /// Replaces the active chat array and restarts the reveal from zero letters. ChatDT.Play then
    /// loads the text and fires the line's event, so newIndex must be within the array.
    /// </summary>
    void PlayChat(int newIndex, ChatDT[] currentChat)
    {

        this.currentChat = currentChat;

        currentChatIndex = newIndex;
        currentChatLength = 0;
        letterInterv = 0;
        currentChat[currentChatIndex].Play();
    }

    void PlayComm(Animator animator)
    {
        animator.SetTrigger("Play");
    }



    public FMODUnity.EventReference soundOnRageFull;



    public Text damageText;
}



/// <summary>
/// One chat line: a text key, an event fired when the line starts, whether Jack speaks it (which
/// changes the letter sound), and whether it can be skipped. currText holds the text loaded for the
/// key when the line is played.
/// </summary>
[System.Serializable]
public class ChatDT
{
    public string textKey;

    public UnityEvent evento;

    public bool isJack;

    internal string currText;


    internal void Play()
    {
        currText = StringMap.getText(textKey);
        evento.Invoke();
    }

    public bool isSkippable = true;




}
