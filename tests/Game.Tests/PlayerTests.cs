using System;
using UnityEngine;
using Xunit;

// J30-J35: the player in a level.
public class PlayerTests : EngineTest
{
    static GameObject Usable<T>(Vector3 at, Action<T> set) where T : Component
    {
        var go = new GameObject(typeof(T).Name) { tag = "Usable" };
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        set(go.AddComponent<T>());
        return go;
    }

    [Fact]
    public void WeaponsStartSwitchFireAndArePickedUp()
    {
        Data.WeaponUnlocked(WeaponID.AK47, true);
        PlayerLevel level = PlayerLevel.Start();
        PlayerWeapons weapons = level.Weapons;
        UIInputManager buttons = level.Buttons;
        EngineHost.Run(2.5f);
        Assert.Equal(new[] { WeaponID.Unarmed, WeaponID.M1911, WeaponID.AK47 }, weapons.Weapons.ConvertAll(w => w.id));
        Assert.Equal(WeaponID.Unarmed, weapons.currentWeaponID);

        GameObject next = level.Ui["gameplay/weapon_buttons/next_button"], previous = level.Ui["gameplay/weapon_buttons/prev_button"];
        PlayerLevel.Tap(next);
        EngineHost.Run(1f);
        Assert.Equal(WeaponID.M1911, weapons.currentWeaponID);
        PlayerLevel.Tap(previous);
        EngineHost.Run(1f);
        PlayerLevel.Tap(previous);
        EngineHost.Run(1f);
        Assert.Equal(WeaponID.AK47, weapons.currentWeaponID);

        PlayerLevel.Hold(buttons.m_FireButton, 0.25f);
        Weapon ak = weapons.activeWeapon;
        Assert.InRange(ak.bulletsLeft, 25, 28);
        int fired = 30 - ak.bulletsLeft;
        Assert.Equal(ak.bulletsLeft + "/60", UIInformationManager.Instance.m_AmmoText.text);
        PlayerLevel.Tap(buttons.m_ReloadButton.gameObject);
        EngineHost.Run(2f);
        Assert.Equal("30/" + (60 - fired), UIInformationManager.Instance.m_AmmoText.text);

        Vector3 ahead = Camera.main.transform.position + level.Player.transform.forward * 1.5f;
        GameObject gun = Usable<WeaponPickupC17>(ahead, p => p.weaponID = WeaponID.MP5);
        PlayerLevel.Hold(buttons.m_PickUpButton, 0.1f);
        EngineHost.Run(1f);
        Assert.True(gun == null);
        Assert.Equal(WeaponID.MP5, weapons.currentWeaponID);

        Usable<AmmoPickupC17>(ahead, p => p.ammoToAdd = 30);
        PlayerLevel.Hold(buttons.m_PickUpButton, 0.1f);
        Assert.Equal(54, weapons.activeWeapon.ammo);

        weapons.DropWeapon(WeaponID.M1911);
        PlayerLevel.Tap(next);
        EngineHost.Run(1f);
        PlayerLevel.Tap(next);
        EngineHost.Run(1f);
        Assert.Equal(WeaponID.AK47, weapons.currentWeaponID);

        level.Player.ApplyDamage(50);
        Usable<HealthPickup>(ahead, p => p.healthToAdd = 25);
        PlayerLevel.Hold(buttons.m_PickUpButton, 0.1f);
        Assert.Equal(75f, level.Player.hitPoints);
        foreach (var e in EngineHost.Exceptions) Console.Error.WriteLine(e);
        Assert.Empty(EngineHost.Exceptions);
    }
}
