/*
 * Runs an elevator that carries the player between scenes. When the living player enters an
 * end-level elevator, it parents the player to itself, survives scene loads through
 * DontDestroyOnLoad and becomes the static currentElevator. A non-end-level elevator whose Start
 * finds currentElevator set hides itself and moves the carried elevator onto its own pose. Each
 * frame, Update drives one door system from player distance, a key lock or a forced state. Floor
 * text is taken from MMC, and the refresh is deferred until MMC.instance exists.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ElevatorBox : MonoBehaviour
{
	private void Awake()
	{
		this.UpdateFloorIndicators();
	}

	private void Start()
	{
		// The carried elevator takes this one's place, so this one is deactivated. LateUnlock is
		// scheduled to clear the elevatorLocked flag that OnTriggerEnter set.
		if (!this.isEndLevel && ElevatorBox.currentElevator != null)
		{
			base.gameObject.SetActive(false);
			ElevatorBox.currentElevator.transform.position = base.transform.position;
			ElevatorBox.currentElevator.transform.rotation = base.transform.rotation;
			base.gameObject.name += " (disabled and or replaced)";
			base.Invoke("LateUnlock", 0.1f);
		}
		if (this.isEndLevel)
		{
			ElevatorBox.currentEndLevelElevator = this;
		}
		this.UpdateFloorIndicators();
	}

	public void LateUnlock()
	{
		ElevatorBox.elevatorLocked = false;
	}

	private void Update()
	{
		// forcedDoorState is set only by ForceOpen: 1 forces open, 2 forces closed, 0 leaves the
		// doors to player distance. While forced, only doorSystems[0] is driven.
		if (this.forcedDoorState > 0)
		{
			this.isOpen = (this.forcedDoorState == 1);
			if (MainPlayer.IsOnElevator())
			{
				this.isOpen = false;
			}
			this.doorSystems[0].SetIsOpen(this.isOpen);
			return;
		}
		// The flag is set when UpdateFloorIndicators ran before MMC existed, so the refresh is
		// retried each frame until MMC.instance appears.
		if (this.lateFloorIndicatorsRefreshFlag && MMC.instance)
		{
			this.RefreshIndicators();
		}
		if (MainPlayer.instance)
		{
			ElevatorDoorSystem elevatorDoorSystem;
			// End-level elevators use doorSystems[0] and others use doorSystems[1]. The unused
			// side's isOpen is written directly, which skips SetIsOpen and its sound.
			if (this.isEndLevel)
			{
				elevatorDoorSystem = this.doorSystems[0];
				this.doorSystems[1].isOpen = false;
				this.ShowEndLevelGPS();
			}
			else
			{
				elevatorDoorSystem = this.doorSystems[1];
				this.doorSystems[0].isOpen = false;
			}
			float playerDistance = Vector3.Distance(elevatorDoorSystem.transform.position, MainPlayer.instance.transform.position);
			// Unlocking only clears the flag and leaves isOpen unchanged this frame; the distance
			// check opens the doors from the next frame on.
			if (this.isKeyLockedElevator)
			{
				if (playerDistance < 2.5f && MainPlayer.instance.HasElevatorKey())
				{
					this.isKeyLockedElevator = false;
				}
			}
			else
			{
				this.isOpen = (playerDistance < 2.5f);
			}
			// Doors stay shut while the player rides the elevator, whatever the distance.
			if (MainPlayer.IsOnElevator())
			{
				this.isOpen = false;
			}
			elevatorDoorSystem.SetIsOpen(this.isOpen);
			return;
		}
		if (this.forcedDoorState > 0)
		{
			this.isOpen = (this.forcedDoorState == 1);
			this.doorSystems[1].SetIsOpen(this.isOpen);
		}
	}

	public void ForceOpen(bool openIt)
	{
		if (openIt)
		{
			this.forcedDoorState = 1;
			return;
		}
		this.forcedDoorState = 2;
	}

	private void ShowEndLevelGPS()
	{
		if (!MainPlayer.instance || !MainPlayer.instance.IsPlayable())
		{
			return;
		}
		if (PlayerDataHelper.instance.HasUpgrade(HeroUpgradeGeneral.HeroUpgradeType.EndlevelGPS))
		{
			bool showGps = !MainPlayer.IsOnElevator() && ElevatorBox.currentEndLevelElevator != null;
			bool onStreamerMode = StreamerScreen.IsOnStreamerMode();
			bool needsWideBlockers = InGameHud.NeedsWideBlockers();
			bool isOnCutscene = CutsceneSkipper.isOnCutscene;
			bool cutscenePlaying = InGameHud.instance.cutsceneSys.IsPlaying();
			bool playerLocked = !MainPlayer.instance.IsPlayable() || MainPlayer.instance.IsPlayerMovementLocked();
			MadMulletCopTM.IsCurrentlyOnCutsceneOfAnyKind();
			// Any one of these conditions hides the GPS, as does the player not being in standard
			// mode.
			bool hudBlocked = onStreamerMode | needsWideBlockers | isOnCutscene | cutscenePlaying | playerLocked;
			if (!MainPlayer.instance.IsOnStandardMode() || hudBlocked)
			{
				showGps = false;
			}
			if (showGps)
			{
				InGameHud.instance.ShowGPSAt(base.transform.position);
				return;
			}
			InGameHud.instance.HideGPS();
		}
	}

	public void ShowPanelScreenSprite(int spriteCode)
	{
		// spriteCode indexes countingScreenSprites directly and must lie within the array's range.
		this.screenSprite.sprite = this.countingScreenSprites[spriteCode];
	}

	/// <summary>
	/// Moves this elevator onto eb's position and parent and destroys eb. The player's local
	/// position is saved and restored with the CharacterController disabled, because an enabled
	/// controller overrides direct transform changes. Moving this object to the active scene takes
	/// it out of the DontDestroyOnLoad scene. currentElevator is cleared so a later Start does not
	/// treat this elevator as still being carried.
	/// </summary>
	internal void ChangeElevator(ElevatorBox eb)
	{
		Vector3 localPosition = MainPlayer.instance.transform.localPosition;
		MainPlayer.instance.GetComponent<CharacterController>().enabled = false;
		base.transform.position = eb.transform.position;
		base.transform.parent = eb.transform.parent;
		MainPlayer.instance.transform.localPosition = localPosition;
		ElevatorBox.currentElevator = null;
		UnityEngine.Object.Destroy(eb.gameObject);
		MainPlayer.instance.GetComponent<CharacterController>().enabled = true;
		SceneManager.MoveGameObjectToScene(base.gameObject, SceneManager.GetActiveScene());
		this.isEndLevel = false;
		this.UpdateFloorIndicators();
	}

	internal void FlagAsEndLevel()
	{
		this.isEndLevel = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		// endLevelTriggered makes this run once. The player is parented so they move with the
		// elevator. The elevator is unparented first because DontDestroyOnLoad applies only to
		// root objects.
		if (this.isEndLevel && !this.endLevelTriggered && MainPlayer.IsMainPlayer(other.gameObject) && MainPlayer.instance.IsAlive())
		{
			this.endLevelTriggered = true;
			ElevatorBox.elevatorLocked = true;
			Debug.DrawLine(other.transform.position, base.transform.position + Vector3.up * 6f, Color.yellow, 5f);
			other.transform.parent = base.transform;
			if (ElevatorBox.currentElevator != null)
			{
				UnityEngine.Object.Destroy(ElevatorBox.currentElevator.gameObject);
			}
			base.transform.parent = null;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			ElevatorBox.currentElevator = this;
			MainPlayer.ReachedElevator(this);
		}
	}

	public void UpdateFloorIndicators()
	{
		if (!MMC.instance)
		{
			this.lateFloorIndicatorsRefreshFlag = true;
			return;
		}
		this.RefreshIndicators();
	}

	private void RefreshIndicators()
	{
		string currentFloorNumber = MMC.instance.GetCurrentFloorNumber();
		if (this.floorIndicators != null)
		{
			foreach (TextMesh textMesh in this.floorIndicators)
			{
				if (textMesh)
				{
					textMesh.text = currentFloorNumber;
				}
			}
		}
		this.lateFloorIndicatorsRefreshFlag = false;
	}

	/// <summary>
	/// Reparents aGO under a shared root that is created on first use in the active scene, which
	/// places aGO in that root's scene.
	/// </summary>
	public static void DestroyOnLoad(GameObject aGO)
	{
		if (ElevatorBox.m_DestroyOnLoadGO == null)
		{
			ElevatorBox.m_DestroyOnLoadGO = new GameObject("DestroyOnLoad").transform;
		}
		aGO.transform.parent = ElevatorBox.m_DestroyOnLoadGO;
	}

	internal void DestroyOnLoadFalse()
	{
		ElevatorBox.DestroyOnLoad(base.gameObject);
	}

	public ElevatorDoorSystem[] doorSystems;

	public SpriteRenderer screenSprite;

	public Sprite[] countingScreenSprites;

	/// <summary>
	/// Elevator carrying the player across a load; set in OnTriggerEnter and cleared in
	/// ChangeElevator.
	/// </summary>
	public static ElevatorBox currentElevator;

	public Transform playerStopPointRef;

	public TextMesh[] floorIndicators;

	public bool isKeyLockedElevator;

	public static ElevatorBox currentEndLevelElevator;

	public bool isCheckpointElevator;

	public bool isChapterSkipElevator;

	public bool isStreamerShopSkip;

	/// <summary>
	/// Set true when the end-level trigger fires and false again by LateUnlock.
	/// </summary>
	public static bool elevatorLocked;

	private bool isOpen;

	private int forcedDoorState;

	public bool isEndLevel;

	private bool endLevelTriggered;

	private bool lateFloorIndicatorsRefreshFlag;

	private static Transform m_DestroyOnLoadGO;
}
