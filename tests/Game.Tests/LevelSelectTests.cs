/*
 * Checks the level select map built by LevelMap: which platforms are locked, the stars and cube
 * count it shows, browsing levels through the info panel, choosing a difficulty, and starting a
 * level. This includes the paid pack asked for from level 4 on and the older button-and-lock
 * scripts. OpenMap builds the kept game objects, optionally the root UI, loads the LevelSelect
 * scene and steps once so the map starts. The static helpers read the info panel texts, the camera
 * animator's selected level and each platform's lock state. Prefs saved before OpenMap decide what
 * the map shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level map, the difficulty choice and starting a level.
public class LevelSelectTests : LevelTest
{
    /// <summary>
    /// Set only when OpenMap is asked for the root UI. The StartLevel test uses its power-up
    /// canvas, loader and gameplay canvas.
    /// </summary>
    RootUi ui;

    NewLevelSelectManager OpenMap(bool rootUi = false)
    {
        Game();
        if (rootUi) ui = RootUi.Build();
        LoadScene("LevelSelect");
        NewLevelSelectManager map = LevelMap();
        // One step lets the map start and read the saved progress.
        EngineHost.Step();
        return map;
    }

    static string Info(NewLevelSelectManager map, string path)
    {
        // Paths are under the info manager's LSInfo child, where LevelMap creates Name, Mission,
        // Weapon and the next button's text.
        return Get<LevelInfoManager>(map, "levelInfoManager").transform.Find("LSInfo/" + path).GetComponent<Text>().text;
    }

    /// <summary>
    /// The zoomed level is the camera animator's selectedLevel integer, counted from 1.
    /// </summary>
    static int Zoom(NewLevelSelectManager map) { return Get<Animator>(map, "cameraAnimator").GetInteger("selectedLevel"); }

    /// <summary>
    /// One entry per platform, in level order. In these asserts, true appears for the levels beyond
    /// the opened ones.
    /// </summary>
    static bool[] Locked(NewLevelSelectManager map) { return Get<LevelSelected[]>(map, "levelsInScene").Select(l => l.GetState()).ToArray(); }

    [Fact]
    public void MapShowsProgressAndBrowsesTheLevels()
    {
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        PlayerPrefs.SetInt("levelStars1", 2);
        BlockCurrency.Balance = 37;
        Data.WeaponUnlocked(WeaponID.MP5, true);
        NewLevelSelectManager map = OpenMap();
        LevelInfoManager info = Get<LevelInfoManager>(map, "levelInfoManager");

        // With level 2 unlocked, only the first two platforms are open. The light's mask is
        // layerMasks[2] (1 << 2), and level 2's unlock marker is shown.
        Assert.Equal(new[] { false, false, true, true, true, true }, Locked(map));
        Assert.Equal(1 << 2, Get<Light>(map, "sceneLight").cullingMask);
        Assert.True(Get<GameObject[]>(map, "unlockedAnimations")[1].activeSelf);
        Sprite[] stars = Get<Sprite[]>(map, "starsSprites");
        // Level1's two saved stars use starsSprites[1] and its third uses starsSprites[0];
        // Level2's first star is index 0.
        Assert.Equal(new[] { 1, 1, 0, 0 }, Get<Image[]>(map, "starsLevel1").Concat(Get<Image[]>(map, "starsLevel2").Take(1))
            .Select(s => System.Array.IndexOf(stars, s.sprite)));
        Assert.Equal("37", Get<Text>(map, "earnedCubes").text);

        // Clicking platform index 1 zooms to level 2 and fills the panel with its 5 enemies and
        // 3:00 limit. Because the MP5 is unlocked, unlockedWeaponsSprites[1] is shown. Every
        // platform collider is off while the panel is open.
        Get<LevelSelected[]>(map, "levelsInScene")[1].SendMessage("OnMouseDown");
        Assert.Equal(2, Zoom(map));
        Assert.Equal(new[] { "关卡2", "击败 5 名敌人", "在规定 3:00 内完成任务可以获得这种永久武器." }, new[] { "Name", "Mission", "Weapon" }.Select(p => Info(map, p)));
        Assert.Same(Get<Sprite[]>(info, "unlockedWeaponsSprites")[1], Get<Image>(info, "permanentWeaponImg").sprite);
        Assert.All(Get<BoxCollider[]>(map, "platformsCollider"), c => Assert.False(c.enabled));

        // The map waits timeToStartNewAnimation (0.5 s), so 0.6 s is run. Level 3 is locked, shows
        // 3:45 (TimeManager index 2) and hides the next button.
        map.NextLevel();
        EngineHost.Run(0.6f);
        Assert.Equal(3, Zoom(map));
        Assert.Equal("关卡3 - 未解锁", Info(map, "Name"));
        Assert.StartsWith("在规定 3:45 内", Info(map, "Weapon"));
        Assert.False(Get<GameObject>(info, "nextBtn").activeSelf);
        // Two steps back, then one run, reach level 1, whose next button shows again.
        map.PreviousLevel();
        map.PreviousLevel();
        EngineHost.Run(0.6f);
        Assert.Equal("关卡1", Info(map, "Name"));
        Assert.True(Get<GameObject>(info, "nextBtn").activeSelf);

        // Closing the panel turns the colliders back on.
        map.CloseInfoCanvas();
        Assert.All(Get<BoxCollider[]>(map, "platformsCollider"), c => Assert.True(c.enabled));
        map.BackToMenu();
        EngineHost.Step();
        Assert.Equal("Menu", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OnAFreshSaveLevelOneIsOpenAndAWinZoomsToTheNextLevel()
    {
        // On a save with no unlocks, ComesFromMenu with LevelToZoom 2 makes the map zoom to level
        // 2 as it opens.
        PlayerPrefs.SetInt("ComesFromMenu", 1);
        PlayerPrefs.SetInt("LevelToZoom", 2);
        NewLevelSelectManager map = OpenMap();
        // The title Text is created at this path under a new LevelSelectCanvas object. The assert
        // below shows the selection manager, given the map's platforms, writing to it.
        Text title = Ui<Text>(new GameObject("LevelSelectCanvas").transform, "LSPanel/LSTitle/LSTitleTxt");
        Create<LevelSelectionManager>("LevelSelection", c => Set(c, "levelSelectedList", Get<LevelSelected[]>(map, "levelsInScene")));

        // 0.2 s lets both managers start and the zoom take place.
        EngineHost.Run(0.2f);

        Assert.Equal(new[] { false, true }, Locked(map).Take(2));
        Assert.Equal("关卡选择", title.text);
        Assert.Equal(2, Zoom(map));
        Assert.Equal("关卡2 - 未解锁", Info(map, "Name"));
    }

    /// <summary>
    /// Builds the popup with its texts, weapon image, play and close buttons, and three mode
    /// buttons Mode0 to Mode2. Each mode button has an Image, a Toggle, an unselected sprite
    /// (sprites[0]) and a selected sprite (sprites[1]).
    /// </summary>
    static UIDifficultySelection DifficultyPopup()
    {
        return Create<UIDifficultySelection>("DifficultyPopup", c =>
        {
            foreach (string f in new[] { "title", "content1", "content2" }) Set(c, f, Ui<Text>(c, f));
            Set(c, "imageWeapon", Ui<Image>(c, "Weapon"));
            Set(c, "playButton", Ui<UIButton>(c, "Play"));
            Set(c, "closeButton", Ui<UIButton>(c, "Close"));
            UIDifficultyButton[] buttons = Many<UIDifficultyButton>(c, "Mode", 3);
            Sprite[] sprites = Sprites(2);
            foreach (UIDifficultyButton b in buttons)
            {
                Set(b, "image", Ui<Image>(b, "Image"));
                Set(b, "toggle", Ui<Toggle>(b, "Toggle"));
                Set(b, "unselected", sprites[0]);
                Set(b, "selected", sprites[1]);
            }
            Set(c, "difficultyButton", buttons);
            // The weaponReward value is read, changed and written back with Set, which keeps the
            // change whether the field holds a class or a struct. Its elements list the six
            // Rewards in level order.
            object reward = Get<UIWeaponReward>(c, "weaponReward");
            Set(reward, "settings", WeaponSettings());
            Set(reward, "element", Rewards.Select(id => new UIWeaponReward.Element { id = id }).ToArray());
            Set(c, "weaponReward", reward);
        });
    }

    /// <summary>Three difficulty stars; each is gold when its index is within the difficulty's highlight.</summary>
    static bool[] Stars()
    {
        // Each call makes a new set of stars, so it reads the current highlight afresh; sprites[1]
        // is the gold one.
        Sprite[] sprites = Sprites(2);
        return Enumerable.Range(0, 3).Select(i => Create<StarHandleScript>("Star" + i, s =>
        {
            s.gameObject.AddComponent<Image>();
            s.m_StarIndex = i;
            s.m_GreyStar = sprites[0];
            s.m_GoldStar = sprites[1];
        })).Select(s => s.GetComponent<Image>().sprite == s.m_GoldStar).ToArray();
    }

    [Fact]
    public void DifficultyChoiceReachesTheManagerTheSaveAndTheStars()
    {
        NewLevelSelectManager map = OpenMap();
        GameObject[] modes = Get<GameObject[]>(map, "difficultyButtons");
        // The middle mode, index 1, starts scaled to 1.3. Choosing hard moves the 1.3 to index 2.
        Assert.Equal(1.3f, modes[1].transform.localScale.x);
        map.SelectHardMode();
        Assert.Equal(new[] { 1f, 1f, 1.3f }, modes.Select(m => m.transform.localScale.x));
        // StartLevel applies the hard choice: difficulty 1.3 and all three stars gold.
        map.StartLevel();
        Assert.Equal(1.3f, Difficulty.GetDifficulty(), 3);
        Assert.Equal(new[] { true, true, true }, Stars());

        // The popup is built in Level1. The earlier middle choice shows as toggle 1 on and
        // highlight 1.
        LoadScene("Level1");
        UIDifficultySelection popup = DifficultyPopup();
        EngineHost.Step();
        UIDifficultyButton[] buttons = Get<UIDifficultyButton[]>(popup, "difficultyButton");
        Assert.True(Get<Toggle>(buttons[1], "toggle").isOn);
        Assert.Equal(1, Difficulty.GetDifficultyHighlight());
        // Open fills the texts for level 2, with its 5 enemies and the 3:00 limit from TimeManager
        // index 1.
        popup.Open();
        Assert.Equal(new[] { "Level 2", "Mission: Defeat 5  enemies", "Finish mission within 3:00 and get this permanent weapon" },
            new[] { "title", "content1", "content2" }.Select(f => Get<Text>(popup, f).text));

        // Tapping mode 0 saves 0, sets the difficulty to 0.7, shows its selected sprite and leaves
        // one gold star.
        RootUi.Tap(buttons[0].gameObject);
        Assert.Equal(0, Data.DifficultySelected());
        Assert.Equal(0.7f, Difficulty.GetDifficulty(), 3);
        Assert.Same(Get<Sprite>(buttons[0], "selected"), Get<Image>(buttons[0], "image").sprite);
        Assert.Equal(new[] { true, false, false }, Stars());
        // Play loads Level2 within 0.5 s.
        RootUi.Tap(Get<UIButton>(popup, "playButton").gameObject);
        EngineHost.Run(0.5f);
        Assert.Equal("Level2", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StartLevelLoadsItThroughTheLoaderAndLevelsFromFourAskForTheUnpaidPack()
    {
        // Level 2 is unlocked, and the map gets the root UI so the loader and the canvases exist.
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        NewLevelSelectManager map = OpenMap(true);
        LaunchController launch = Locator.Get<LaunchController>();

        // Level 4 belongs to the pack. Its next button reads the unlock label, and StartLevel asks
        // for the 1000 product. The purchase fails, so the scene stays and the ABI flag remains
        // false.
        map.SetLevel(4);
        Assert.Equal("解锁", Info(map, "LSNextBtn/NextTxt"));
        map.StartLevel();
        EngineHost.Run(2f);
        Assert.Contains("Device: BuyProduct 解锁所有关卡 (1000) -> failed", Log);
        Assert.Equal("LevelSelect", ActiveScene);
        Assert.False(launch.GetABI(LInfo.SPater.OPEN_ABI_LEVELS));
        // Locked[3] is level 4. Once SaveABI sets the flag, level 5 (index 4) reads as open with
        // no extra step.
        Assert.True(Locked(map)[3]);
        launch.SaveABI(LInfo.SPater.OPEN_ABI_LEVELS, true);
        Assert.False(Locked(map)[4]);

        LevelSelected level2 = Get<LevelSelected[]>(map, "levelsInScene")[1];
        // While the power-up canvas is active, clicking level 2 leaves the zoom at 4. Hiding the
        // canvas lets the same click select level 2.
        Assert.True(ui.PowerUpCanvas.activeSelf);
        level2.SendMessage("OnMouseDown");
        Assert.Equal(4, Zoom(map));
        ui.PowerUpCanvas.SetActive(false);
        level2.SendMessage("OnMouseDown");
        // Easy gives highlight 0. The loader shows within 1.1 s, and Level2 loads within 3 s with
        // the gameplay canvas shown.
        map.SelectEasyMode();
        map.StartLevel();
        Assert.Equal(0, Difficulty.GetDifficultyHighlight());
        EngineHost.Run(1.1f);
        Assert.True(ui.Loader.gameObject.activeSelf);
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Level2", 3f));
        Assert.True(ui.GamePlayCanvas.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LegacyLevelButtonsOpenOnlyUnlockedLevelsAndTheirLocksHide()
    {
        // Older scripts: six lock objects Lock0 to Lock5 and a button for Level3, with two steps
        // so both start.
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        Game();
        UILoading loader = RootUi.Build().Loader;
        LoadScene("LevelSelect");
        LevelLockControl locks = Create<LevelLockControl>("Locks", l => l.locks = Enumerable.Range(0, 6).Select(i => Node(l, "Lock" + i)).ToArray());
        LevelButton level3 = Create<LevelButton>("Level3");
        EngineHost.Step();
        EngineHost.Step();
        // The locks for levels 1 and 2 are hidden, and clicking the locked Level3 button leaves
        // the loader off.
        Assert.Equal(new[] { false, false, true, true, true, true }, locks.locks.Select(l => l.activeSelf));
        level3.SendMessage("OnMouseDown");
        Assert.False(loader.gameObject.activeSelf);

        // With levelUnlocked3 and the locksChanged flag set, one step hides lock 2, and the click
        // then loads Level3.
        PlayerPrefs.SetInt("levelUnlocked3", 1);
        PlayerPrefs.SetInt("locksChanged", 1);
        EngineHost.Step();
        Assert.False(locks.locks[2].activeSelf);
        level3.SendMessage("OnMouseDown");
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Level3", 3f));
    }
}
