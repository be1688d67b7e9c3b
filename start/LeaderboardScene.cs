// The title's leaderboards window, built in code as the editor would have saved it: LeaderboardsViewHelper with its
// tabs (the endless boards, the chapters' Normal boards) and LeaderboardsWindowV2 with its filter arrows and rows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // A board's rows: row 0 is the template the windows clone, one row height apart.
    public static LeaderboardsRow[] LeaderboardRows(Transform parent, int count)
    {
        LeaderboardsRow[] rows = new LeaderboardsRow[count];
        for (int i = 0; i < count; i++)
        {
            LeaderboardsRow row = Part<LeaderboardsRow>(parent, "Row" + i);
            RectTransform rect = row.gameObject.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(400f, 40f);
            // Rows are 40 units tall and placed 40 units apart, so row 3 sits at y = 120 and
            // neighbouring rows touch without overlapping.
            rect.anchoredPosition = new Vector2(0f, 40f * i);
            row.textPositionNum = Part<Text>(row.transform, "Rank");
            row.textPlayerName = Part<Text>(row.transform, "Name");
            row.textFloor = Part<Text>(row.transform, "Floor");
            row.textTime = Part<Text>(row.transform, "Score");
            row.imagePlayerPic = Part<Image>(row.transform, "Picture");
            row.rawimage = Part<RawImage>(row.transform, "Avatar");
            row.bgs = new[] { row.gameObject.AddComponent<Image>() };
            // Every row, the template included, starts hidden.
            row.gameObject.SetActive(false);
            rows[i] = row;
        }
        return rows;
    }

    static GameObject BuildLeaderboards(Transform canvas, GameObject title)
    {
        LeaderboardsViewHelper view = Window<LeaderboardsViewHelper>(canvas, "LeaderboardsWindow");
        LeaderboardsWindowV2 board = view.gameObject.AddComponent<LeaderboardsWindowV2>();
        board.isMainMenuVer = true;
        // The title window gets nine rows; the HUD's leaderboards window gets seven.
        board.rows = LeaderboardRows(Node(view.transform, "Rows").transform, 9);
        board.textTitle = Part<Text>(view.transform, "BoardTitle");
        board.textScore = Part<Text>(view.transform, "BoardScoreTitle");
        board.errorWindow = Node(view.transform, "LeaderboardError", false);
        board.loadingWindow = Node(view.transform, "LeaderboardLoading", false);
        // The marks run Global, Friends, Daily here, unlike the HUD window's Around, Friends,
        // Global.
        board.buttonMarks = new[] { Node(view.transform, "MarkGlobal"), Node(view.transform, "MarkFriends"), Node(view.transform, "MarkDaily") };
        board.dailyButton = Node(view.transform, "DailyAvailable");
        // Both arrows call the same method and are told apart by their argument: true for next,
        // false for previous.
        board.navButtons = new[]
        {
            MenuButton(view.transform, "NextFilterButton", null, board, "SwapLeaderboardFilter", true).gameObject,
            MenuButton(view.transform, "PrevFilterButton", null, board, "SwapLeaderboardFilter", false).gameObject,
        };
        board.buttonOk = Say(MenuButton(view.transform, "LeaderboardsBackButton", title), "BT_BACK");
        // The helper's exit button is the same Button as the board's OK button, which leads back
        // to the title.
        view.exitButton = board.buttonOk.GetComponent<Button>();

        LeaderboardButtonGroup endless = Part<LeaderboardButtonGroup>(view.transform, "EndlessBoards");
        endless.difficulty = MadMulletCopTM.GameDifficulty.OhMyGoshi;
        string[] modes = { "EndlessBoardButton", "SpeedrunBoardButton", "OhMyGoshiBoardButton", "RouletteBoardButton", "KickBoardButton" };
        endless.buttons = new GameObject[modes.Length];
        board.mainButtons = new GameObject[modes.Length];
        // Button i calls SelectMode with i and is paired with ModeMark i, so the order of modes
        // fixes which index each mode button sends.
        for (int i = 0; i < modes.Length; i++)
        {
            endless.buttons[i] = MenuButton(endless.transform, modes[i], null, board, "SelectMode", i).gameObject;
            board.mainButtons[i] = Node(view.transform, "ModeMark" + i, false);
        }

        LeaderboardButtonGroup chapters = Part<LeaderboardButtonGroup>(view.transform, "ChapterBoards");
        chapters.difficulty = MadMulletCopTM.GameDifficulty.Normal;
        // Both groups drive the same board.
        chapters.leaderboards = endless.leaderboards = board;
        chapters.buttons = new GameObject[2];
        for (int i = 0; i < chapters.buttons.Length; i++)
        {
            BaseButton button = MenuButton(chapters.transform, "ChapterBoardButton" + i, null);
            Part<Text>(button.transform, "ChapterName");
            // Each chapter button hands its own GameObject to the group, which lets
            // OnChapterButtonClick tell the two buttons apart.
            button.onClickEvent.AddPersistentListener(chapters, "OnChapterButtonClick", button.gameObject);
            chapters.buttons[i] = button.gameObject;
        }
        view.buttonGroup = new[] { endless, chapters };
        // Tab indices 0 and 1 pick entries of buttonGroup, so they must follow its order: endless
        // first, chapters second.
        MenuButton(view.transform, "EndlessTabButton", null, view, "ShowButtonGroup", 0);
        MenuButton(view.transform, "ChaptersTabButton", null, view, "ShowButtonGroup", 1);
        return view.gameObject;
    }
}
