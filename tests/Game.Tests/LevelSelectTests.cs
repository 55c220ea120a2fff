using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

// J14 the level map, J15 the difficulty choice, J16 starting a level.
public class LevelSelectTests : LevelTest
{
    static NewLevelSelectManager OpenMap()
    {
        Game();
        LoadScene("LevelSelect");
        NewLevelSelectManager map = LevelMap();
        EngineHost.Step();
        return map;
    }

    static string Info(NewLevelSelectManager map, string path)
    {
        return Get<LevelInfoManager>(map, "levelInfoManager").transform.Find("LSInfo/" + path).GetComponent<Text>().text;
    }

    [Fact]
    public void MapShowsProgressAndBrowsesTheLevels()
    {
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        PlayerPrefs.SetInt("levelStars1", 2);
        BlockCurrency.Balance = 37;
        Data.WeaponUnlocked(WeaponID.MP5, true);
        NewLevelSelectManager map = OpenMap();

        LevelSelected[] levels = Get<LevelSelected[]>(map, "levelsInScene");
        Assert.Equal(new[] { false, false, true, true, true, true }, levels.Select(l => l.GetState()));
        Assert.Equal(1 << 2, Get<Light>(map, "sceneLight").cullingMask);
        Assert.True(Get<GameObject[]>(map, "unlockedAnimations")[1].activeSelf);
        Sprite[] starSprites = Get<Sprite[]>(map, "starsSprites");
        Assert.Equal(new[] { 1, 1, 0 }, Get<Image[]>(map, "starsLevel1").Select(s => System.Array.IndexOf(starSprites, s.sprite)));
        Assert.All(Get<Image[]>(map, "starsLevel2"), s => Assert.Same(starSprites[0], s.sprite));
        Assert.Equal("37", Get<Text>(map, "earnedCubes").text);

        levels[1].SendMessage("OnMouseDown");
        Assert.Equal(2, Get<Animator>(map, "cameraAnimator").GetInteger("selectedLevel"));
        Assert.Equal("关卡2", Info(map, "Name"));
        Assert.Equal("击败 5 名敌人", Info(map, "Mission"));
        Assert.StartsWith("在规定 3:00 内", Info(map, "Weapon"));
        LevelInfoManager info = Get<LevelInfoManager>(map, "levelInfoManager");
        Assert.Same(Get<Sprite[]>(info, "unlockedWeaponsSprites")[1], Get<Image>(info, "permanentWeaponImg").sprite);
        Assert.All(Get<BoxCollider[]>(map, "platformsCollider"), c => Assert.False(c.enabled));

        map.NextLevel();
        EngineHost.Run(0.6f);
        Assert.Equal(3, Get<Animator>(map, "cameraAnimator").GetInteger("selectedLevel"));
        Assert.Equal("关卡3 - 未解锁", Info(map, "Name"));
        Assert.Equal("在规定 3:45 内完成任务可以获得这种永久武器.", Info(map, "Weapon"));
        Assert.False(Get<GameObject>(info, "nextBtn").activeSelf);

        map.PreviousLevel();
        map.PreviousLevel();
        EngineHost.Run(0.6f);
        Assert.Equal("关卡1", Info(map, "Name"));
        Assert.True(Get<GameObject>(info, "nextBtn").activeSelf);

        map.CloseInfoCanvas();
        Assert.All(Get<BoxCollider[]>(map, "platformsCollider"), c => Assert.True(c.enabled));
        map.BackToMenu();
        EngineHost.Step();
        Assert.Equal("Menu", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LevelOneIsOpenOnAFreshSave()
    {
        NewLevelSelectManager map = OpenMap();

        Assert.Equal(new[] { false, true }, Get<LevelSelected[]>(map, "levelsInScene").Take(2).Select(l => l.GetState()));
        Assert.Equal(1 << 1, Get<Light>(map, "sceneLight").cullingMask);
        Assert.True(PlayerPrefs.HasKey("levelUnlocked6"));
    }

    [Fact]
    public void AWinZoomsToTheNextLevel()
    {
        PlayerPrefs.SetInt("ComesFromMenu", 1);
        PlayerPrefs.SetInt("LevelToZoom", 2);
        Game();
        LoadScene("LevelSelect");
        NewLevelSelectManager map = LevelMap();
        Ui<Text>(new GameObject("LevelSelectCanvas").transform, "LSPanel/LSTitle/LSTitleTxt");
        Create<LevelSelectionManager>("LevelSelection", c => EngineHost.Serialize(c, "levelSelectedList", Get<LevelSelected[]>(map, "levelsInScene")));

        EngineHost.Run(0.2f);

        Assert.Equal("关卡选择", GameObject.Find("LevelSelectCanvas/LSPanel/LSTitle/LSTitleTxt").GetComponent<Text>().text);
        Assert.Equal(2, Get<Animator>(map, "cameraAnimator").GetInteger("selectedLevel"));
        Assert.Equal("关卡2 - 未解锁", Info(map, "Name"));
    }

    static void Tap(UIButton button)
    {
        button.OnPointerDown(new PointerEventData(null));
        button.OnPointerUp(new PointerEventData(null));
    }

    static UIDifficultySelection DifficultyPopup()
    {
        return Create<UIDifficultySelection>("DifficultyPopup", c =>
        {
            foreach (string f in new[] { "title", "content1", "content2" }) EngineHost.Serialize(c, f, Ui<Text>(c, f));
            EngineHost.Serialize(c, "imageWeapon", Ui<Image>(c, "Weapon"));
            EngineHost.Serialize(c, "playButton", Ui<UIButton>(c, "Play"));
            EngineHost.Serialize(c, "closeButton", Ui<UIButton>(c, "Close"));
            UIDifficultyButton[] buttons = Many<UIDifficultyButton>(c, "Mode", 3);
            Sprite[] sprites = Sprites(2);
            foreach (UIDifficultyButton b in buttons)
            {
                EngineHost.Serialize(b, "image", Ui<Image>(b, "Image"));
                EngineHost.Serialize(b, "toggle", Ui<Toggle>(b, "Toggle"));
                EngineHost.Serialize(b, "unselected", sprites[0]);
                EngineHost.Serialize(b, "selected", sprites[1]);
            }
            EngineHost.Serialize(c, "difficultyButton", buttons);
            object reward = Get<UIWeaponReward>(c, "weaponReward");
            EngineHost.Serialize(reward, "settings", WeaponSettings());
            EngineHost.Serialize(reward, "element", Rewards.Select(id => new UIWeaponReward.Element { id = id, sprUnlock = Sprites(1)[0], sprLock = Sprites(1)[0] }).ToArray());
            EngineHost.Serialize(c, "weaponReward", reward);
        });
    }

    static StarHandleScript[] Stars()
    {
        Sprite[] sprites = Sprites(2);
        return Enumerable.Range(0, 3).Select(i => Create<StarHandleScript>("Star" + i, s =>
        {
            s.gameObject.AddComponent<Image>();
            s.m_StarIndex = i;
            s.m_GreyStar = sprites[0];
            s.m_GoldStar = sprites[1];
        })).ToArray();
    }

    [Fact]
    public void DifficultyChoiceReachesTheManagerTheSaveAndTheStars()
    {
        NewLevelSelectManager map = OpenMap();
        GameObject[] modes = Get<GameObject[]>(map, "difficultyButtons");
        Assert.Equal(1.3f, modes[1].transform.localScale.x);

        map.SelectHardMode();
        Assert.Equal(new[] { 1f, 1f, 1.3f }, modes.Select(m => m.transform.localScale.x));
        map.StartLevel();
        Assert.Equal(2, Difficulty.GetDifficultyHighlight());
        Assert.Equal(1.3f, Difficulty.GetDifficulty(), 3);
        Assert.All(Stars(), s => Assert.Same(s.m_GoldStar, s.GetComponent<Image>().sprite));

        LoadScene("Level1");
        UIDifficultySelection popup = DifficultyPopup();
        EngineHost.Step();
        UIDifficultyButton[] buttons = Get<UIDifficultyButton[]>(popup, "difficultyButton");
        Assert.True(Get<Toggle>(buttons[1], "toggle").isOn);
        Assert.Equal(1, Difficulty.GetDifficultyHighlight());

        popup.Open();
        Assert.Equal("Level 2", Get<Text>(popup, "title").text);
        Assert.Equal("Mission: Defeat 5  enemies", Get<Text>(popup, "content1").text);
        Assert.Equal("Finish mission within 3:00 and get this permanent weapon", Get<Text>(popup, "content2").text);
        Tap(buttons[0]);
        Assert.Equal(0, Data.DifficultySelected());
        Assert.Equal(0.7f, Difficulty.GetDifficulty(), 3);
        Assert.Same(Get<Sprite>(buttons[0], "selected"), Get<Image>(buttons[0], "image").sprite);
        Assert.Equal(new[] { true, false, false }, Stars().Select(s => s.GetComponent<Image>().sprite == s.m_GoldStar));

        Tap(Get<UIButton>(popup, "playButton"));
        EngineHost.Run(0.5f);
        Assert.Equal("Level2", ActiveScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StartLevelLoadsItThroughTheLoaderWithTheChosenDifficulty()
    {
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        Game();
        RootUi ui = RootUi.Build();
        LoadScene("LevelSelect");
        NewLevelSelectManager map = LevelMap();
        EngineHost.Step();

        map.SetLevel(2);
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
    public void LevelsFromFourAskForTheUnlockPackAndStayLockedUnpaid()
    {
        LaunchController launch = Game();
        RootUi.Build();
        LoadScene("LevelSelect");
        NewLevelSelectManager map = LevelMap();
        EngineHost.Step();

        map.SetLevel(4);
        Assert.Equal("解锁", Info(map, "LSNextBtn/NextTxt"));
        map.StartLevel();
        EngineHost.Run(2f);
        Assert.Contains("Device: BuyProduct 解锁所有关卡 (1000) -> failed", Log);
        Assert.Equal("LevelSelect", ActiveScene);
        Assert.False(launch.GetABI(LInfo.SPater.OPEN_ABI_LEVELS));
        Assert.True(Get<LevelSelected[]>(map, "levelsInScene")[3].GetState());

        launch.SaveABI(LInfo.SPater.OPEN_ABI_LEVELS, true);
        Assert.False(Get<LevelSelected[]>(map, "levelsInScene")[4].GetState());
        map.SetLevel(5);
        Assert.Equal("开始", Info(map, "LSNextBtn/NextTxt"));
        map.StartLevel();
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Level5", 4f));
    }
}
