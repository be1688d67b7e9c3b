// The endless run's end on the HUD: the streamer screen's endless retry panel with its results screen, and the
// HUD's leaderboards window that shows the boards while the retry reloads the floor, with its continue button.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // Length of the results panel's animation; its animation event calls EndlessResultsScreen.AnimationFinished.
    public const float EndlessResultsSeconds = 1f;

    public static EndlessResultsScreen BuildEndlessResults(InGameHud hud)
    {
        EndlessResultsScreen results = Part<EndlessResultsScreen>(hud.streamerScreen.retryButtonEndlessVer.transform, "EndlessResults");
        Transform t = results.transform;
        results.floorTitleText = Part<TextMeshProUGUI>(t, "FloorTitle");
        results.preFloorText = Part<TextMeshProUGUI>(t, "PreFloor");
        results.floorText = Part<TextMeshProUGUI>(t, "Floor");
        results.preTimeText = Part<TextMeshProUGUI>(t, "PreTime");
        results.timeText = Part<TextMeshProUGUI>(t, "Time");
        results.finalScoreText = new[] { Part<Text>(t, "FinalScore") };
        results.userName = Part<TextMeshProUGUI>(t, "UserName");
        results.newHiScoreObj = Node(t, "NewHiScore", false);
        results.prizeWindow = Node(t, "PrizeWindow", false);
        results.errorWindow = Node(t, "ResultsError", false);
        results.onRetryStandard = new UnityEvent();
        results.onRetryStandard.AddPersistentListener(hud.streamerScreen, "ClickedRestartOnGameover");
        Part<Button>(t, "EndlessRetryButton").onClick.AddPersistentListener(results, "ClickedOnRetry");
        LeaderboardsWindow window = hud.leaderboardsWindow;
        window.endlessResultsScreen = results;
        window.rows = LeaderboardRows(window.transform, 7);
        window.buttonMarks = new[] { Node(window.transform, "MarkAround", false), Node(window.transform, "MarkFriends", false), Node(window.transform, "MarkGlobal", false) };
        window.errorWindow.SetActive(false);
        window.loadingWindow.SetActive(false);
        window.continueButton.AddComponent<Button>().onClick.AddPersistentListener(window, "ContinueButtonPressed");
        return results;
    }
}
