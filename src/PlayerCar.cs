/*
 * Holds the state of the player's car: whether it is alive, which weapon props are shown, and the
 * voiced subtitle lines for equipping weapons, cheering, winning and breaking down. Other code
 * reaches it through the static instance set in Awake. Update shows the player's health text while
 * the car lives and, after a weapon equip quote finishes, plays the matching command quote.
 * Zombies on the car are tracked by a short countdown that FlagZombieOnCar refreshes. GetKilled
 * and RestartCar switch the car between broken and running, and GetKilled picks a game-over or
 * restart cutscene.
 */
using UnityEngine;
using TMPro;
using pelderen;

public class PlayerCar : MonoBehaviour {
    public static PlayerCar instance;

    private bool isCarAlive = true;
    public Transform enemyLandingAreaReference;
    private Animator animator;
    public Animator girlAnimator;
    public IngameCutscene carRestartAnimation;
    public IngameCutscene carGameoverAnimation;
    public IngameCutscene weaponEquipAni;
	public TextAnimated subtitleHpr;
    public SubtitleDataHelper[] weaponEquipQuotes;
    public SubtitleDataHelper[] weaponCommandQuotes;
    public SubtitleDataHelper[] cheerQuotes;
    public SubtitleDataHelper youWinQuote;
    public SubtitleDataHelper carBrokenQuote;
    public GameObject[] pistolEquipObjs;
    public GameObject[] shotgunEquipObjs;
    public GameObject[] uziEquipObjs;
    public GameObject[] railgunEquipObjs;
    public GameObject steeringArm;
    public TextMeshPro timeText;
    /// <summary>
    /// Stays -1 until a weapon is equipped; weapon index 0 gets no voiced quotes.
    /// </summary>
    private int lastwepindex = -1;
    public GameObject offlinePanel;
    public GameObject onlinePanel;
    public float armorRatio = 1f;
    /// <summary>
    /// Number of calls to skip before the next cheer; since it starts at 0, the first PlayCheer
    /// speaks.
    /// </summary>
    private int turnsToCheer = 0;
    public bool carDeathIsGameover = false;

    private void ShowOnline(bool showIt) {
        offlinePanel.SetActive(!showIt);
        onlinePanel.SetActive(showIt);
    }
    void Awake() {
        instance = this;
        animator = GetComponent<Animator>();
        ShowOnline(true);
    }
    void Start() {
        this.girlAnimator.SetTrigger("Pose1");
        MainPlayer.instance.EnableCarMode(true);
    }

    void Update(){
        if (this.isCarAlive) { 
            this.timeText.text = MainPlayer.instance.GetHealthRatioText();
            // The command quote waits until no subtitle audio is playing, then 0.1 s more, and
            // plays once when wepEquipTimer crosses zero.
            if (lastwepindex > 0) {
                if (this.wepEquipTimer > 0f) {
                    if (!InGameHud.instance.cutsceneSkipper.subtitles.IsPlayingAudio()) {
                        this.wepEquipTimer -= Time.deltaTime;
                        if (this.wepEquipTimer <= 0f) {
                            this.PlayAudio(weaponCommandQuotes[lastwepindex]);
                        }
                    }
                }
            }
        }
        else {
            this.timeText.text = "";
        }
        // Counts down every frame. FlagZombieOnCar sets it to 0.25, so the car counts as carrying
        // zombies until 0.25 s after the last flag.
        zombieFlag -= Time.deltaTime;
    }
    public void PlayCheer() {
        if (this.subtitleHpr.gameObject.activeSelf) {
            if (this.subtitleHpr.IsPlayingAudio()) {
                return;
            }
        }
        this.turnsToCheer--;
        // A cheer plays only when the counter reaches zero; the counter is then reset from
        // Utils.Random(2, 4).
        if (this.turnsToCheer > 0) return;
        this.PlayAudio(this.cheerQuotes[Utils.Random(0, this.cheerQuotes.Length)]);
        this.turnsToCheer = Utils.Random(2, 4);
    }
    public void PlayYouDidIt() {
        this.PlayAudio(this.youWinQuote);
    }
    private float zombieFlag=0f;
    private float zombieTime = 0f;
    private void LateUpdate() {
        // zombieTime accumulates while the flag is non-negative and resets to 0 once it goes
        // negative.
        if (this.zombieFlag < 0f) {
            this.zombieTime = 0f;
            return;
        }
        this.zombieTime += Time.deltaTime;
    }
    private float wepEquipTimer = 0f;
    private void PlayAudio(SubtitleDataHelper sdh){
        // Lines with a null or empty text id are skipped.
        if(sdh == null || sdh.textId == null || sdh.textId == "")
            return;

        this.PlayAudio(sdh.fmodEvent, sdh.textId);
    }
    private void PlayAudio(FMODUnity.EventReference evt, string textkey = "") {
        // The subtitle object is turned off before its event and key change, and back on after.
        this.subtitleHpr.gameObject.SetActive(false);
        this.subtitleHpr.fmodAudio = evt;
        string tk = textkey;
        // Keeps only the part after the last slash, so "a/b/c" becomes "c". With no slash,
        // LastIndexOf gives -1, i is 0, and the whole key is kept.
        int i = tk.LastIndexOf("/") + 1;
        tk = tk.Substring(i, tk.Length - i);
        this.subtitleHpr.textKey = tk;
        this.subtitleHpr.gameObject.SetActive(true);
    }
    private void OnDisable() {
        this.subtitleHpr.gameObject.SetActive(false);
    }
    public void DoDamage(float damageValue, Vector3 contactPoint, CharacterZero.DamageType damageType, Vector3 hitDirection, CharacterZero attacker) {
    }

    internal void RoadkillOnRollingEnemy() {
        
        animator.SetTrigger("SetRoadkill");
    }

    internal void FlagImpact() {
        animator.SetTrigger("SetImpact");
    }

    public static bool IsAliveAndWell() {
        return instance.isCarAlive;
    }

    internal void GetKilled() {
        // Only the first call takes effect until RestartCar marks the car alive again.
        if (!this.isCarAlive) return;
        this.isCarAlive = false;
        this.PlayAudio(carBrokenQuote);
        this.steeringArm.SetActive(false);
        this.ShowOnline(false);
        MainPlayer.instance.GetComponent<PlayerControl>().ForceHideWeaponsInstantly(false);

        // SetFinalCarSettings makes car death play the game-over cutscene instead of the restart
        // one.
        if (this.carDeathIsGameover) {
            this.carGameoverAnimation.InitCutscene(0);
        }
        else {
            this.carRestartAnimation.InitCutscene(0);
        }
    }

    internal void FlagZombieOnCar() {
        this.zombieFlag = 0.25f;
    }
    public float GetZombieTime() {
        return this.zombieTime;
    }

    internal bool HasZombiesOnIt() {
        return this.zombieFlag > 0;
    }

    private void ClearEquipObjs(int i=0) {
        foreach (GameObject g in pistolEquipObjs) g.SetActive(false);
        foreach (GameObject g in shotgunEquipObjs) g.SetActive(false);
        foreach (GameObject g in uziEquipObjs) g.SetActive(false);
        foreach (GameObject g in railgunEquipObjs) g.SetActive(false);
        // Every set is hidden, then the set for i is shown (0 pistol, 1 shotgun, 2 uzi, 3
        // railgun); any other i leaves all sets hidden.
        if(i==0)foreach (GameObject g in pistolEquipObjs) g.SetActive(true);
        if (i == 1) foreach (GameObject g in shotgunEquipObjs) g.SetActive(true);
        if (i == 2) foreach (GameObject g in uziEquipObjs) g.SetActive(true);
        if (i == 3) foreach (GameObject g in railgunEquipObjs) g.SetActive(true);
    }
    internal void EquipNewWeapon(int wepIndex) {
        this.lastwepindex = wepIndex;
        Debug.Log("Equip new weapon car call "+ wepIndex);
        // Time and player damage are frozen for the equip cutscene; ResumeWeaponEquip undoes both
        // and has to be called when the cutscene ends.
        MadMulletCopTM.instance.SetSurrealTime(0f);
        MainPlayer.instance.SetInvencibility(true);
        MainPlayer.instance.GetComponent<PlayerControl>().ForceHideWeaponsInstantly(false);
        ClearEquipObjs(wepIndex);
        weaponEquipAni.InitCutscene(0);
        if (wepIndex > 0) {
            // weaponEquipQuotes and weaponCommandQuotes are both indexed by weapon index.
            this.PlayAudio(weaponEquipQuotes[wepIndex]);
            this.wepEquipTimer = 0.1f;
        }
    }
    public void ResumeWeaponEquip() {
        MadMulletCopTM.instance.SetSurrealTime(1f);
        MainPlayer.instance.SetInvencibility(false);
    }
    public void RestartCar() {
        ShowOnline(true);
        Debug.Log("=== RESTART CAR!!!! ===");
        MainPlayer.instance.SetFullLife();
        MainPlayer.instance.SetInvencibility(false);
        steeringArm.SetActive(true);
        isCarAlive = true;
    }

    public void SetFinalCarSettings() {
        this.carDeathIsGameover = true;
    }

    internal float GetArmorRatio() {
        return this.armorRatio;
    }
}
