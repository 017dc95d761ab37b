/*
 * Builds the highscore screen: the score manager, a list GUI with four tab buttons, a
 * best-or-match toggle, eight result rows and a back button. The tabs and the toggle call handlers
 * on the list object, and each row holds place, name and score texts.
 */
using UnityEngine;
using static Build;

// Scene 2 "highscore": one screen in the x-y plane, camera as in the menu.
public static class HighscoreScene
{
    private static readonly Vector3 Size = ScreenButton;

    public static void Build()
    {
        ScreenCamera();

        HighscoreManagerBehaviour highscores = Add<HighscoreManagerBehaviour>("Highscores", V(0, 0));
        highscores._appId = AppId;
        // Uses the AppId shared with the ad code.
        highscores._highscoreKey = "HIGHSCORE_KEY";

        GuiHighscoreManager gui = Add<GuiHighscoreManager>("HighscoreList", V(0, 0));
        GameObject g = gui.gameObject;
        gui._selectedColor = Color.yellow;
        gui._idleColor = Color.white;
        // Tabs run along y = 2.1 at x = -1.2, -0.4, 0.4 and 1.2.
        gui._localScore = Tab("ShowLocal", -1.2f, g);
        gui._dailyScore = Tab("ShowDaily", -0.4f, g);
        gui._weeklyScore = Tab("ShowWeekly", 0.4f, g);
        gui._alltimeScore = Tab("ShowAllTime", 1.2f, g);
        gui._bestOrMatchObject = Button("ToggleBestOrMatch", V(1.2f, 1.7f), Size, g).gameObject;
        gui._bestOrMatchText = gui._bestOrMatchObject.AddComponent<TextMesh>();
        gui._stillLoading = Text("StillLoading", V(-0.8f, 1.7f), "Loading...").gameObject;
        // The "No entries" text shares the height of the first row.
        gui._noEntries = Text("NoEntries", V(-0.8f, 1.3f), "No entries").gameObject;

        gui._entries = new GuiHighscoreEntry[8];
        for (int i = 0; i < 8; i++)
        {
            // Rows go down from 1.3 in steps of 0.4, so row 7 sits at y = -1.5, above the back
            // button at -2.
            float y = 1.3f - 0.4f * i;
            GuiHighscoreEntry entry = Add<GuiHighscoreEntry>("Entry" + i, V(0, y));
            entry._place = Text("Place" + i, V(-1.3f, y), "", entry.transform);
            entry._name = Text("Name" + i, V(-0.5f, y), "", entry.transform);
            entry._score = Text("Score" + i, V(1f, y), "", entry.transform);
            entry._isMyScoreColor = Color.yellow;
            entry._normalColor = Color.white;
            gui._entries[i] = entry;
        }

        // The way back is StartMenueBehaviour.OnLoadStartMenu; its other references get a harmless stand-in.
        StartMenueBehaviour back = Add<StartMenueBehaviour>("BackToMenu", V(0, 0));
        // An inactive empty object handed to the menu behaviour's two object fields.
        GameObject none = Obj("NoMenu", V(0, 0));
        none.SetActive(false);
        back._checkpointMenu = none;
        back._startOrResume = none;
        Button("OnLoadStartMenu", V(0, -2f), Size, back.gameObject);
    }

    private static TextMesh Tab(string name, float x, GameObject target)
    {
        TextMesh text = Button(name, V(x, 2.1f), Size, target).gameObject.AddComponent<TextMesh>();
        // The label drops the first four characters: "ShowDaily" shows "Daily", "ShowAllTime"
        // shows "AllTime".
        text.text = name.Substring(4);
        return text;
    }
}
