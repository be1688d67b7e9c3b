/*
 * Runs a three-option hand game as a small state machine in Update, keyed by gamestate: 77 and 78
 * are two timed talk steps, 1 is the choosing round, 5 waits before the reveal and 6 waits after
 * it. InitJoKenPo starts the talk steps, and InitGame then sets up the boss bar and opens a round.
 * During a round the enemy card flips every 0.1 seconds, and the player picks by looking at a card
 * and pressing the trigger. ShowGameResult scores the pick through Ganha, and the game ends after
 * three wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ArcadeJoKenPo : MonoBehaviour
{
	public enum Jokenpo { Jo, Ken, Po };

	public MascotSys mascotSys;

    public UnityEvent onStart;
    public UnityEvent afterWinningGame;

    /// <summary>
    /// -1 means no pick yet; 0, 1 and 2 index buttons, cardImages, enemyOptions and outlines in
    /// parallel, so these arrays need matching lengths.
    /// </summary>
    public int enemyChoice = -1;
    public int playerChoice = -1;
    int lastPlayerChoice = -1;
    public Image[] buttons;
    public Image[] cardImages;
    public GameObject[] enemyOptions;
    public Image[] outlines;
	Vector3[] originalScales;
	const float botCardTime = 0.1f;
	int gamestate = -1;
	/// <summary>
	/// Countdown to the next enemy card flip; it is reset to botCardTime, so the card changes every
	/// 0.1 seconds in states 1 and 5.
	/// </summary>
	float acabar = botCardTime;
	public static ArcadeJoKenPo instance;
	public Color selectionColor = Color.yellow;
	public Color outlineUnselected = Color.white;
	public Color outlineSelected = Color.yellow;
	public Color outlineMouseOver = Color.grey;
	public CharacterZero mrDopamineStubChar;
	FMOD_AnimationEvents fmodHelper;
	int lastSelected = -1;
	/// <summary>
	/// Wins still needed; each win lowers it and copies it into the boss bar health, and state 6
	/// ends the game once it reaches zero.
	/// </summary>
	int vezesRestantes = 3;

	void Awake()
	{
		instance = this;

		originalScales = new Vector3[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			originalScales[i] = buttons[i].transform.localScale;
		}

		fmodHelper = GetComponent<FMOD_AnimationEvents>();
	}

	float fade = 0;
	public CanvasGroup fader;
	public void InitFade()
	{
		fader.alpha = 0;
		fade = 1;
		InGameHud.instance.fadeControl.SetFade(true, null, true);
	}

	public void InitJoKenPo()
	{
		InitGameTutorial();
	}

	void InitGameTutorial()
	{
		Talk("MRCX_JKP_INTRO");
		gameTime = 4f;
		gamestate = 77;
		Debug.Log("int jokenpo tut");
		playerChoice = -1;
		enemyChoice = pelderen.Utils.Random(0, 3);

		onStart.Invoke();
	}

	void InitGameTutorial2()
	{
		Talk("MRCX_JKP_TUTORIAL");
		gameTime = 4f;
		gamestate = 78;
		playerChoice = -1;
		enemyChoice = pelderen.Utils.Random(0, 3);
	}

	public float gameTime = 0;
    void InitGameState()
    {
		gameTime = 6f;
		gamestate = 1;

		soundChoosingLoop.gameObject.SetActive(true);

		fuka = 0.5f;
		mascotSys.TalkAgain(StringMap.getText("MRCX_JKP_READY"), 0, 0.4f);
		Debug.Log("int jokenpo gamestate!");

		// Saves the previous round's pick for ShowGameResult, which may give it to the enemy.
		lastPlayerChoice = playerChoice;
		playerChoice = -1;
		enemyChoice = pelderen.Utils.Random(0, 3);
		ShowPlayerChoice();
		ShowEnemyChoice();
	}
	internal void PlayerMadePo()
	{
		ShowGameResult();
	}
	internal void PlayerMadeJan()
	{
		mascotSys.TalkAgain(StringMap.getText("MRCX_JKP_JANKENPO"), 0, 0.4f);
	}

	void ShowPlayerChoice()
    {
        for (int i = 0; i < cardImages.Length; i++)
        {
            Color c = Color.white;
            if (i == playerChoice)
            {
                c = selectionColor;
            }
            cardImages[i].color = c;
        }
    }

    void ShowEnemyChoice()
    {
		for (int i = 0; i < enemyOptions.Length; i++)
		{
			enemyOptions[i].SetActive(i == enemyChoice);
		}
    }

	public void ShowCheckpointHelper()
	{
		InGameHud.instance.ShowCheckpointSign();
	}

	private void Start()
	{
		staticScreenEffect.gameObject.SetActive(true);

		for (int i = 0; i < enemyOptions.Length; i++)
		{
			enemyOptions[i].SetActive(false);
		}
	}

	float staticTime = 1f;
	public void PlayStaticScreenEffect(float time)
	{
		staticScreenEffect.gameObject.SetActive(true);
		staticTime = time;
	}

	// Update is called once per frame
	void Update()
    {
		if (staticScreenEffect.activeSelf)
		{
			staticTime -= Time.deltaTime;
			if (staticTime < 0)
			{
				staticScreenEffect.SetActive(false);
			}
		}

		if (fade > 0)
		{
			fade -= Time.deltaTime;
			fader.alpha = 1 - fade;
		}

		if (gamestate == 77 || gamestate == 78)
		{
			gameTime -= Time.deltaTime;
			if (gameTime < 0 || mascotSys.ReadyToSkip())
			{
				// From 77 it returns at once, so the second talk step gets its own full 4 seconds;
				// from 78 the game proper begins.
				if (gamestate == 77) {
					InitGameTutorial2();
					return;
				}
				InitGame();
			}
		}
		else
		if (gamestate == 1)
		{
			UpdateEnemySelecting();

			if (gameTime < 0)
			{
				EndGameState();
			}
			else
			{
				UpdateInput();
			}
		}
		else
		if (gamestate == 5)
		{
			UpdateEnemySelecting();

			gameTime -= Time.deltaTime;
			if (gameTime < 0)
			{
				ShowGameResult();
			}
		}
		else
		if (gamestate == 6)
		{
			gameTime -= Time.deltaTime;
			if (gameTime < 0)
			{
				// After the 3-second result pause, the game either invokes afterWinningGame and
				// disables this component or starts another round.
				if (vezesRestantes <= 0)
				{
					afterWinningGame.Invoke();
					this.enabled = false;
				}
				else
				{
					InitGameState();
				}
			}
		}
	}

	void InitGame()
	{
		// configures the Boss Bar
		mrDopamineStubChar.healthCurrent = mrDopamineStubChar.healthMax = 3;
		InGameHud.instance.ShowBossBar(mrDopamineStubChar, false);
		MusicPlayer.instance.StopCurrentMusic();
		// configures the Boss Bar

		InitGameState();
	}

    void UpdateEnemySelecting()
	{
		acabar -= Time.deltaTime;
		if (acabar < 0)
		{
			acabar = botCardTime;
			ChangeBotCard();
		}
	}

    void UpdateInput()
    {
		// The limit is a cosine of 0.975, about 13 degrees off the camera's forward. Raising
		// threshold to each better match keeps the most centred card: dots of 0.98 and 0.99 pick
		// the second, and 0.97 alone picks none.
		float threshold = 0.975f;
		int doChoice = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
			Vector3 dir = outlines[i].transform.position - PlayerCameraControl.instance.transform.position;
			dir.Normalize();
			float d = Vector3.Dot(PlayerCameraControl.instance.transform.forward, dir);

			if (d> threshold)
			{
				threshold = d;
				doChoice = i;
			}
        }

		// The hover sound plays only when the looked-at card changes to a real card, not every
		// frame.
		if (lastSelected != doChoice && doChoice >= 0)
		{
			fmodHelper.FMOD_PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_boss/sfx_gp_boss_dopamine/sfx_boss_dopamine_hover");
		}
		lastSelected = doChoice;

		for (int i = 0; i < outlines.Length; i++)
		{
			Color c = outlineUnselected;
			Vector3 s = originalScales[i];
			if (i == playerChoice)
			{
				c = outlineSelected;
				s *= 1.35f;
			}
			else
			if (i == doChoice)
			{
				c = outlineMouseOver;
			}
			buttons[i].transform.localScale = s;
			outlines[i].color = c;
		}

		fuka -= Time.deltaTime;
		// fuka counts down from the 0.5 set in InitGameState, so presses in a round's first half
		// second are ignored, as is a press while looking at no card.
		if (MainPlayer.instance.PressedTrigger() && fuka < 0 && doChoice >= 0)
        {
			playerChoice = doChoice;
			fmodHelper.FMOD_PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_boss/sfx_gp_boss_dopamine/sfx_boss_dopamine_click");
			ShowPlayerChoice();
			EndGameState();
        }
    }

	int willRandom = 0;
	void ShowGameResult()
    {
		// Unless the last result was a tie, the enemy is given the player's pick from the previous
		// round. On the first round lastPlayerChoice is -1, so the flipping card stands.
		if (willRandom <= 0)
		{
			if (lastPlayerChoice >= 0)
			{
				enemyChoice = lastPlayerChoice;
			}
		}

		ShowEnemyChoice();

		willRandom = 0;
		// Outcome codes are 0 tie, 1 loss and 2 win, so Jo beats Po, Ken beats Jo and Po beats
		// Ken; player Ken against enemy Jo gives Ganha(2). A playerChoice of -1 scores nothing,
		// but the state still moves to 6.
		if (playerChoice == (int)Jokenpo.Jo)
        {
            if (enemyChoice == (int)Jokenpo.Jo)
            {
                Ganha(0);
            }
            else
            if (enemyChoice == (int)Jokenpo.Ken)
            {
                Ganha(1);
            }
            else
            {
                Ganha(2);
            }
        }
        else
        if (playerChoice == (int)Jokenpo.Ken)
        {
			if (enemyChoice == (int)Jokenpo.Jo)
			{
				Ganha(2);
			}
			else
			if (enemyChoice == (int)Jokenpo.Ken)
			{
				Ganha(0);
			}
			else
			{
				Ganha(1);
			}
		}
		else
		if (playerChoice == (int)Jokenpo.Po)
		{
			if (enemyChoice == (int)Jokenpo.Jo)
			{
				Ganha(1);
			}
			else
			if (enemyChoice == (int)Jokenpo.Ken)
			{
				Ganha(2);
			}
			else
			{
				Ganha(0);
			}
		}

		gameTime = 3;
		gamestate = 6;
	}

	void Talk(string str)
	{
		// translates people's name and stuff
		string person = "";
		str = StringMap.GetText(str, out person);
		// translates people's name and stuff

		mascotSys.TalkAgain(str, person);
	}

	/// <summary>
	/// v is 0 for a tie (which makes the next enemy card random), 1 for a loss and any other value
	/// for a win. Only wins lower vezesRestantes, and the final win also removes the boss bar.
	/// </summary>
	void Ganha(int v)
    {
		if (v == 0)
		{
			Talk("MRCX_JKP_PLAYER_TIE");
			fmodHelper.FMOD_PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_boss/sfx_gp_boss_dopamine/sfx_jokenpo_draw");
			willRandom = 1;
		}
		else
		if (v == 1)
		{
			fmodHelper.FMOD_PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_boss/sfx_gp_boss_dopamine/sfx_jokenpo_loose");
			Talk("MRCX_JKP_PLAYER_LOST");
		}
		else
		{
			vezesRestantes--;
			mrDopamineStubChar.healthCurrent = vezesRestantes;
			fmodHelper.FMOD_PlayAudio("event:/SFX/SFX_Gameplay/sfx_gp_boss/sfx_gp_boss_dopamine/sfx_jokenpo_win");
			if (vezesRestantes == 2)
			{
				Talk("MRCX_JKP_PLAYER_WINS_3");
			}
			else
			if (vezesRestantes == 1)
			{
				Talk("MRCX_JKP_PLAYER_WINS_2");
			}
			else
			{
				Talk("MRCX_JKP_PLAYER_WINS_1");
				InGameHud.instance.KillBossBar();
			}
			MainPlayer.instance.DoYouWinCure();
			PlayerCameraControl.instance.ShowScreenBlink();
		}
	}

	public void ClickedButton(GameObject butt)
    {
		// Clicks only set the pick while choosing and, unlike the trigger in UpdateInput, do not
		// end the round; a click on an unknown object keeps the earlier pick.
		if (gamestate != 1)
        {
			return;
        }

		for (int i = 0; i < buttons.Length; i++)
        {
			if (buttons[i].gameObject == butt)
			{
				playerChoice = i;
			}
		}
		ShowPlayerChoice();
	}

	void ChangeBotCard()
    {
		// Leaving out the current card makes each flip show a different one; with three options it
		// picks from the other two, so at least two options are needed.
		List<int> possibles = new List<int>();
		for (int i = 0; i < enemyOptions.Length; i++)
		{
			if (i != enemyChoice)
			{
				possibles.Add(i);
			}
		}
		enemyChoice = possibles[pelderen.Utils.Random(0, possibles.Count)];
		ShowEnemyChoice();
	}

	public GameObject soundChoosingLoop;

	/// <summary>
	/// Stops the choosing loop and gives the reveal 5 seconds, during which Update keeps flipping
	/// the enemy card until ShowGameResult.
	/// </summary>
	void EndGameState()
    {
		soundChoosingLoop.gameObject.SetActive(false);
		gamestate = 5;
		gameTime = 5f;
		WeaponJoKenPo.instance.ShowPlayerChoice(playerChoice);
	}

	float fuka = 0.5f;

	public void HelperUnlockDopamineGoodbyeAchievement()
	{
		GameDataHelper.FlagAchievCount(42);
	}

	public GameObject staticScreenEffect;
}
