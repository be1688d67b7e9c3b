/*
 * Starts the GRoundManager SDK once per run and allows play only when a user id is found. The
 * first instance persists across scenes, and later ones destroy themselves. The id comes from
 * TEST_USER_ID when that is set, otherwise from the SDK. With no id, the auth panel appears with a
 * quit button and Update holds Time.timeScale at 0 every frame. With an id, it logs game enter,
 * wires the optional special log button and logs game exit on quit.
 */
using UnityEngine;
using UnityEngine.UI;
using static PlayerInput;

public class GroundCancerigeno : MonoBehaviour
{
    [SerializeField] private GameObject _authPanel;
    [SerializeField] private Button _exitGameButton;

    [SerializeField] private Button _specialLogButton;

    private const int MAX_USER_UUID_LEN = 128;

    [SerializeField] private string TEST_GAME_ID;
    [SerializeField] private string TEST_USER_ID;

    private string _gUserUuid = "";
    private string _gGameId = "";

    public static GroundCancerigeno instance;
    bool fukup = false;

    void Start()
    {
        if (instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        instance = this;
        GameObject.DontDestroyOnLoad(gameObject);

        GRoundManager.initializeSDK();
        _gUserUuid = TEST_USER_ID;
        if (_gUserUuid == "")
        {
            _gUserUuid = GRoundManager.getUserId();
        }

        if (_gUserUuid == "")
        {
            _authPanel.SetActive(true);
            _exitGameButton.onClick.AddListener(Application.Quit);

            //desativa o joguinho.
            fukup = true;
        }
        else
        {
            Destroy(_authPanel);

            //get gameId
            _gGameId = GRoundManager.getGameId();

            // The SDK game id takes priority; TEST_GAME_ID is used only when the SDK returns an
            // empty one.
            if (_gGameId == "")
            {
                _gGameId = TEST_GAME_ID;   
            }

            GRoundManager.gAnalyticsInit(_gGameId, _gUserUuid);

            //Game enter log:  Only when userid is present
            GRoundManager.gAnalyticsGameEnter(_gGameId, _gUserUuid);

            if (_specialLogButton)
            {
                _specialLogButton.gameObject.SetActive(true);
                _specialLogButton.onClick.AddListener(() =>
                {
                    gAnalyticsButtonClicked(_gGameId, _gUserUuid);
                });
            }
        }
    }

    /// <summary>
    /// The exit log needs a user id, but the log registration is cleared on every quit.
    /// </summary>
    void OnApplicationQuit()
    {
        if (_gUserUuid != "")
        {
            //Game exit log - GAnalytics
            GRoundManager.gAnalyticsGameExit(_gGameId, _gUserUuid);
        }

        // free pointers
        GRoundManager.gRegisterForLogs(null);
    }

    public void gAnalyticsButtonClicked(string gGameId, string gUserUuid)
    {
        GRoundManager.gAnalyticsSpecial(gGameId, gUserUuid, "BUTTON CLICKED!");
    }

    private void Update()
    {
        if (fukup)
        {
            Time.timeScale = 0f;
        }
    }
}
