/*
 * Builds enemies and a vehicle around a player level, runs the radar for a while and checks its
 * blips and its scaling. NewRadarScript turns world x and z into blip x and y, clamps far units to
 * the edge at its scaled distance, and for a unit too high shows an arrow instead of the blip.
 * RadarScalingScript and TextScalingScript read the radar's distance and scale it and the HUD font
 * sizes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The radar on the HUD.
public class RadarTests : EngineTest
{
    /// <summary>
    /// Creates an empty named object under the parent at a world position, as a unit the radar can
    /// find.
    /// </summary>
    static Transform Unit(string name, Transform parent, Vector3 at)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent);
        t.position = at;
        return t;
    }

    [Fact]
    public void RadarPlacesABlipPerEnemyAndVehicleAndClampsFarOnesToItsEdge()
    {
        // The soldier is in range. The sniper and the tank are far and get clamped. The roof unit
        // is 10 higher than the others, above heightToCheck = 3, so it should get the "up" arrow.
        PlayerLevel level = PlayerLevel.Start();
        EnemyManager enemies = Create<EnemyManager>("Enemies");
        Unit("Soldier", enemies.transform, new Vector3(10, 0, 20));
        Unit("Sniper", enemies.transform, new Vector3(0, 0, 300));
        Unit("Roof", enemies.transform, new Vector3(-5, 10, 5));
        Unit("Tank", new GameObject("NPCVehicles").transform, new Vector3(100, 0, 0));
        Image compass = RootUi.Add<Image>(level.Ui.GamePlayCanvas, "radar/compass");
        Image blips = RootUi.Add<Image>(level.Ui.GamePlayCanvas, "radar/blips");
        NewRadarScript radar = Create<NewRadarScript>("Radar", r =>
        {
            r.Distance = 10;
            r.hasSpecialEnemy = true;
            EngineHost.Serialize(r, "shouldEdge", true);
            EngineHost.Serialize(r, "navCompass", compass);
            EngineHost.Serialize(r, "navRadar", blips);
            EngineHost.Serialize(r, "timeForChecking", 0.2f);
            EngineHost.Serialize(r, "heightToCheck", 3f);
            EngineHost.Serialize(r, "upArrow", RootUi.Sprite("up"));
            EngineHost.Serialize(r, "downArrow", RootUi.Sprite("down"));
            r.gameObject.AddComponent<RadarScalingScript>().m_RadarDistance = r;
        });
        // 1.5 seconds covers several radar checks at the 0.2-second interval.
        EngineHost.Run(1.5f);

        // The scaling script multiplies the distance by 46/10, so 10 becomes 46, the edge radius
        // used for clamping below.
        Assert.Equal(10 * 46 / 10, radar.Distance);
        Transform[] shown = Enumerable.Range(0, blips.transform.childCount).Select(i => blips.transform.GetChild(i)).ToArray();
        Assert.Equal(4, shown.Length);
        // The soldier at x 10, z 20 maps to blip (10, 20). The sniper at z 300 is clamped to (0,
        // 46), and the tank at x 100 to (46, 0).
        Assert.Equal(new Vector3(10, 20, 0), shown[0].localPosition);
        Assert.Equal(new Vector3(0, 46, 0), shown[1].localPosition);
        // The raised unit's blip image is hidden, and its first child shows the "up" arrow sprite
        // instead.
        Assert.False(shown[2].GetComponent<Image>().enabled);
        Assert.Equal("up", shown[2].GetChild(0).GetComponent<Image>().sprite.name);
        Assert.True(shown[2].GetChild(0).gameObject.activeSelf);
        Assert.StartsWith("NavMesh_Tank", shown[3].name);
        Assert.Equal(new Vector3(46, 0, 0), shown[3].localPosition);

        TextScalingScript texts = Create<TextScalingScript>("TextScaling", t =>
        {
            // Every public Text field of the scaling script gets its own new Text component, named
            // after the field.
            foreach (var f in typeof(TextScalingScript).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(t, RootUi.Add<Text>(t.gameObject, f.Name));
            t.m_RadarDistance = radar;
        });
        texts.m_HealthText.fontSize = 20;
        EngineHost.Step();
        // Both scales use integer math with 46/10: font size 20 becomes 920/10 = 92, and the
        // distance, scaled again, goes from 46 to 2116/10 = 211.
        Assert.Equal(20 * 46 / 10, texts.m_HealthText.fontSize);
        Assert.Equal(46 * 46 / 10, radar.Distance);
        Assert.Empty(EngineHost.Exceptions);
    }
}
