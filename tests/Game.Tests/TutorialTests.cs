/*
 * Plays the tutorial stage by stage and checks which hints, controls and colours each stage shows.
 * The stages are look, move, pick up the gun, shoot the enemy, and then the end screen.
 * OpenTutorial registers scene content that is built only when the Tutorial scene loads, then
 * enters that scene through the menu's tutorial button. Each stage is driven by turning, moving or
 * equipping the player directly and then waiting a little over three seconds. Skipping is checked
 * on a first run and on a replay, and the two end in different scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tutorial, from the menu's tutorial button to the end screen's OK (or a skip).
public class TutorialTests : LevelTest
{
    RootUi ui;
    TutorialManager tutorial;
    FPSPlayer player;

    /// <summary>
    /// Builds a hidden fader at the given path with a single Text child and no images, so only that
    /// text fades.
    /// </summary>
    static TextOrImageFader Fader(Component canvas, string path)
    {
        TextOrImageFader fader = Ui<TextOrImageFader>(canvas, path);
        fader.FadeSpeed = 2f;
        fader.m_Texts = new[] { Ui<Text>(canvas, path + "/Text") };
        fader.m_Images = new Image[0];
        fader.gameObject.SetActive(false);
        return fader;
    }

    /// <summary>The Tutorial scene: the player (its rig is not built here), the gun to pick up, one enemy, the arrow and the tutorial's canvas.</summary>
    void OpenTutorial()
    {
        Game();
        ui = RootWithInfo();
        ui.Joystick.gameObject.AddComponent<Image>();
        // The callback runs on each scene load, so the Tutorial objects are rebuilt and the fields
        // reassigned every time that scene is entered.
        EngineHost.SceneContent = scene =>
        {
            if (scene != "Tutorial") return;
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            // Disabled so its own update does not run; the test turns, moves and equips it
            // directly.
            player = Create<FPSPlayer>("Player", p => p.enabled = false);
            var gun = new GameObject("TutorialGun");
            Stats enemy = Create<Stats>("Enemy", s => EngineHost.Serialize(s, "maxHealth", 100f));
            Create<TutorialArrow>("Arrow", a => a.ObjectsToPointAt = new[] { gun.transform, enemy.transform });
            tutorial = Create<TutorialManager>("TutorialManager", t =>
            {
                var canvas = new GameObject("TutorialCanvas");
                foreach (string text in new[] { "GrabWeapon/Text", "Shoot/Text", "End/EndTextBg/CongratulationsText", "End/EndTextBg/YouCompletedText" })
                    Ui<Text>(canvas.transform, text);
                t.TutorialCanvas = canvas;
                t.LookTutorial = Fader(canvas.transform, "LookAround");
                t.MovementTutorial = Fader(canvas.transform, "MoveAround");
                t.GrabWeaponTutorial = new[] { Node(canvas.transform, "GrabWeapon") };
                t.ShootTutorial = new[] { Node(canvas.transform, "Shoot") };
                t.EndTutorialObj = Ui<Image>(canvas.transform, "End");
                t.EndTutorialObj.gameObject.AddComponent<UIEndTutorialAnimation>();
                // Every stage object after the look stage starts hidden, so each one can be
                // checked for being switched on.
                foreach (GameObject o in t.GrabWeaponTutorial.Concat(t.ShootTutorial).Append(t.EndTutorialObj.gameObject)) o.SetActive(false);
                t.OriginalDeactivate = new[] { new GameObject("LevelGoal") };
                t.TutorialGun = gun;
                t.enemies = new[] { enemy };
            });
        };
        LoadScene("Menu");
        ToTutorial();
    }

    void ToTutorial()
    {
        ui.Tap("menu/main_button_panel/tutorial_button");
        // Waits up to 3 s for the scene to change and the loading screen to close; a false result
        // fails the test.
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Tutorial" && !ui.Loader.gameObject.activeSelf, 3f));
    }

    [Fact]
    public void LookMovePickUpShootThenTheEndScreenGoesToLevelSelect()
    {
        OpenTutorial();
        UIGamePlay play = ui.GamePlay;
        Assert.False(play.joystick.gameObject.activeSelf);
        Assert.False(play.firePanel.activeSelf);
        Assert.True(tutorial.LookTutorial.gameObject.activeSelf);
        Assert.False(tutorial.OriginalDeactivate[0].activeSelf);

        // The look stage lasts through this wait, and after the 30° turn the movement stage
        // starts, shown with the joystick in red.
        EngineHost.Run(3.1f);
        player.transform.Rotate(0f, 30f, 0f);
        EngineHost.Run(0.7f);
        Assert.True(play.joystick.gameObject.activeSelf);
        Assert.Equal(Color.red, play.joystick.GetComponent<Image>().color);
        Assert.True(tutorial.MovementTutorial.gameObject.activeSelf);

        player.transform.position += new Vector3(5f, 0f, 0f);
        EngineHost.Run(3.1f);
        // Moving 5 units ends the movement stage, but the grab-weapon hint appears only after the
        // extra 0.6 s. The joystick then goes back to white.
        EngineHost.Run(0.6f);   // the movement hint fades out before the next stage
        Assert.True(tutorial.GrabWeaponTutorial[0].activeSelf);
        Assert.Equal(Color.white, play.joystick.GetComponent<Image>().color);

        Transform arrow = GameObject.Find("Arrow").transform;
        // Giving the player a weapon counts as picking the gun up. The gun is destroyed, and the
        // shoot stage shows the fire panel, a red fire button and the arrow.
        player.WeaponBehaviorComponent = Create<Weapon>("PickedUpGun", w => w.enabled = false);
        EngineHost.Run(3.1f);
        Assert.True(tutorial.TutorialGun == null);
        Assert.True(play.firePanel.activeSelf && tutorial.ShootTutorial[0].activeSelf);
        Assert.Equal(Color.red, play.fireButtonImage.color);
        Assert.True(arrow.gameObject.activeSelf);

        // The enemy is both damaged and destroyed. After the wait the arrow hides, the tutorial is
        // recorded as finished and the end screen shows.
        tutorial.enemies[0].Damage(500f, Vector3.zero, Vector3.zero);
        Object.Destroy(tutorial.enemies[0].gameObject);
        EngineHost.Run(3.1f);
        Assert.False(arrow.gameObject.activeSelf);
        Assert.True(Data.FinishedTutorial());
        Assert.True(tutorial.EndTutorialObj.gameObject.activeSelf);

        tutorial.EndTutorialObj.GetComponent<UIEndTutorialAnimation>().Ended();
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "LevelSelect", 3f));
        Assert.Contains("Analytics.CustomEvent: TutorialStarted", Log);
        Assert.Contains("Analytics.CustomEvent: TutorialFinished", Log);
        // A first run logs no replay event, while entering again from the menu does.
        Assert.DoesNotContain("ReplayingTutorial", Log);

        LoadScene("Menu");
        ToTutorial();
        Assert.Contains("Analytics.CustomEvent: ReplayingTutorial", Log);
        // On this replay of a finished tutorial, skipping still leads to level select.
        tutorial.Skip();
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "LevelSelect", 3f));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SkippingGoesToLevelSelectFirstAndToTheMenuOnAReplay()
    {
        OpenTutorial();
        EngineHost.Run(0.5f);
        Assert.True(UIInformationManager.Instance.SkipTutorialButton.activeSelf);
        UIInformationManager.Instance.SkipTutorial();
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "LevelSelect", 3f));
        // A skip on the first run does not mark the tutorial finished, but it does mark later runs
        // as replays.
        Assert.False(Data.FinishedTutorial());
        Assert.True(Data.ReplayingTutorial());

        LoadScene("Menu");
        ToTutorial();
        // Skipping a replay returns to the menu, and both entries logged TutorialStarted.
        tutorial.Skip();
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Menu", 3f));
        Assert.Equal(2, Log.Split('\n').Count(l => l.StartsWith("Analytics.CustomEvent: TutorialStarted")));
    }
}
