/*
 * Shows an end-of-run total-time banner for four unscaled seconds, then replaces it with the
 * leaderboards window. Enabling the object resets which helper objects are shown and restarts this
 * sequence through TurnMeOn. OnOkPress sends the confirm press to one of three UnityEvents, chosen
 * by demo, permadeath or other mode.
 */
using UnityEngine;
using UnityEngine.Events;

public class PermadeathLeaderboardsScreen : MonoBehaviour
{
	public void TurnMeOn()
	{
		this.chapterTotalTimeBanner.gameObject.SetActive(true);
		if (MadMulletCopTM.instance.IsPermadeathGame())
		{
			this.chapterTotalTimeBanner.FillData(PlayerDataHelper.instance.GetFullPlaytime(true));
		}
		else if (SpeedrunTimerSys.OnSpeedrunMode())
		{
			this.chapterTotalTimeBanner.FillData(MainPlayer.GetGameSessionTime());
		}
		else
		{
			// When the run is neither permadeath nor speedrun, the banner gets -6 instead of a
			// measured time.
			this.chapterTotalTimeBanner.FillData(-6f);
		}
		this.showLeaderboardsTimer = 4f;
	}

	private void Update()
	{
		if (this.showLeaderboardsTimer > 0f)
		{
			// Unscaled time keeps this countdown running even while the timescale is slowed or
			// stopped.
			this.showLeaderboardsTimer -= Time.unscaledDeltaTime;
			if (this.showLeaderboardsTimer <= 0f)
			{
				this.ShowLeaderboards();
			}
		}
	}

	private void ShowLeaderboards()
	{
		this.leaderboards.gameObject.SetActive(true);
		this.chapterTotalTimeBanner.gameObject.SetActive(false);
	}

	public void OnOkPress()
	{
		if (GameDataHelper.IsDemo())
		{
			this.onDemoOkPress.Invoke();
		}
		else if (MadMulletCopTM.instance.IsPermadeathGame())
		{
			this.onPermadeathOkPress.Invoke();
		}
		else
		{
			this.onSpeedrunOkPress.Invoke();
		}
	}

	private void OnDisable()
	{
		this.showLeaderboardsTimer = -1f;
		this.leaderboards.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		foreach (GameObject obj in this.enableOnEnter)
		{
			obj.SetActive(true);
		}
		foreach (GameObject obj in this.disableOnEnter)
		{
			obj.SetActive(false);
		}
		// The leaderboards start hidden so the banner shows first; TurnMeOn then starts the
		// four-second wait before swapping them.
		this.leaderboards.gameObject.SetActive(false);
		this.TurnMeOn();
	}

	public GameObject[] enableOnEnter;

	public GameObject[] disableOnEnter;

	public UnityEvent onDemoOkPress;

	public UnityEvent onPermadeathOkPress;

	public UnityEvent onSpeedrunOkPress;

	public ChapterTotalTime chapterTotalTimeBanner;

	public LeaderboardsWindowV2 leaderboards;

	private float showLeaderboardsTimer;
}
