using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
    public void LevelOneIsOpenOnAFreshSaveAndLevelsFourOnNeedThePack()
    {
        NewLevelSelectManager map = OpenMap();

        Assert.Equal(new[] { false, true }, Get<LevelSelected[]>(map, "levelsInScene").Take(2).Select(l => l.GetState()));
        map.SetLevel(4);
        Assert.Equal("解锁", Info(map, "LSNextBtn/NextTxt"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelUnlocked2"));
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
}
