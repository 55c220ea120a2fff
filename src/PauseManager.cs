/*
 * Drives the pause screen. Each time its object is enabled, it copies the timer and enemy count
 * from the in-game HUD, shows the time goal and reward for the current level, and picks a random
 * other game to advertise. It also lays out the player's unlocked weapons in a left, middle and
 * right slot. The arrow buttons only move the middle index through the cached weapon list. The
 * chosen weapon is equipped later, in OnDisable, and only when the screen was closed through
 * ClosePauseCanvas, ReturnToMenu or the back button, which set bClosing first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour, IPopup
{
	/// <summary>
	/// True while the screen is open. It is set in OnEnable before the weapon lookup so
	/// FindEquippedWeapon centres on the equipped weapon, and cleared in OnDisable.
	/// </summary>
	private bool opened;

	/// <summary>
	/// Set only by the close and menu paths, and tells OnDisable to resume time and apply the
	/// weapon choice; RestartLevel leaves it false.
	/// </summary>
	private bool bClosing;

	private int m_OtherGameIndex;

	public Text m_TimeText;

	public Text m_EnemyText;

	public Text m_MissionText;

	public Text m_WeaponName;

	public Image m_MissionRewardImage;

	public Text m_OtherGameNameField;

	public Image m_OtherGameSpriteField;

	public GameObject[] m_LevelSelectObjs;

	public OtherGamesButtonObj[] m_OtherGames;

	public WeaponSelectionObj LeftWeapon;

	public WeaponSelectionObj MidWeapon;

	public WeaponSelectionObj RightWeapon;

	private PlayerWeapons playerWeapons;

	/// <summary>
	/// Slot indices into weapons, each -1 when that slot has nothing to show.
	/// </summary>
	private int indexLeft = -1;

	private int indexRight = -1;

	private int indexCenter = -1;

	/// <summary>
	/// Unlocked weapons with a non-zero id, rebuilt from PlayerWeapons on every open; the slot
	/// indices point into this list.
	/// </summary>
	private List<Weapon> weapons = new List<Weapon>();

	[SerializeField]
	[HideInInspector]
	private UIWeaponReward weaponReward;

	[SerializeField]
	private GameObject moreGamesContent;

	private static string[] WeaponNames;

	private void Awake()
	{
	}

	private void OnEnable()
	{
		transform.Find("pause_panel/pause_buttons/pause_resume_button/pause_resume_button_text").GetComponent<Text>().text = "继续";
		// Registering makes the back button call RemovePopup, which closes the screen the same way
		// the resume button does.
		BackButton.AddPopup(this);
		new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("OnGamePause");
		m_WeaponName.text = string.Empty;
		bClosing = false;
		m_TimeText.text = UIInformationManager.Instance.m_TimerText.text;
		m_EnemyText.text = UIInformationManager.Instance.m_EnemyText.text;
		SetRewardedWeaponImage();
		// Integer Random.Range excludes the upper bound, so the index runs from 0 to Length - 1,
		// and m_OtherGames must not be empty.
		m_OtherGameIndex = Random.Range(0, m_OtherGames.Length);
		m_OtherGameNameField.text = m_OtherGames[m_OtherGameIndex].GameName;
		m_OtherGameSpriteField.sprite = m_OtherGames[m_OtherGameIndex].GameImage;
		// PlayerWeapons is looked up once and reused on later opens.
		if (!playerWeapons)
		{
			playerWeapons = FindObjectOfType<PlayerWeapons>();
		}
		// Resets all three slots and indices to -1, so any slot the new weapon list can't fill
		// stays hidden.
		WeaponClean();
		// Must be set before FindWeapons: with opened true, FindEquippedWeapon centres on the
		// active weapon instead of the fallback index.
		opened = true;
		FindWeapons();
		// The index stays -1 when the list was empty, and then no name is shown.
		if (indexCenter != -1)
		{
			m_WeaponName.text = GetWeaponName(weapons[indexCenter].id);
		}
	}

	private void OnDisable()
	{
		BackButton.RemovePopup(this);
		// Disabled without a close path (for example by RestartLevel), so time scale and weapon
		// are left as they are.
		if (!bClosing)
		{
			opened = false;
			return;
		}
		// Normal speed is restored only if the game was fully frozen.
		if (Time.timeScale == 0f)
		{
			Time.timeScale = 1f;
		}
		if (indexCenter == -1)
		{
			return;
		}
		// The middle slot holds what the player picked with the arrows, and it is equipped only if
		// it differs from the current weapon.
		WeaponID pickedId = weapons[indexCenter].id;
		if (playerWeapons.currentWeaponID != pickedId)
		{
			playerWeapons.SelectWeapon(pickedId);
		}
		opened = false;
	}

	public void RemovePopup()
	{
		ClosePauseCanvas();
	}

	private void FindWeapons()
	{
		weapons.Clear();
		for (int i = 0; i < playerWeapons.Count; i++)
		{
			Weapon weapon = playerWeapons[i];
			// Skips null entries, bare hands and locked weapons.
			if (weapon && weapon.id != WeaponID.Unarmed && weapon.unlocked)
			{
				weapons.Add(weapon);
			}
		}
		FindMiddleWeapon();
	}

	private void FindMiddleWeapon()
	{
		// With no weapons, every index keeps the -1 set by WeaponClean.
		if (weapons.Count == 0)
		{
			return;
		}
		Weapon activeWeapon = playerWeapons.activeWeapon;
		indexCenter = weapons.IndexOf(activeWeapon);
		FindEquippedWeapon(activeWeapon);
		// A single weapon fills only the middle slot, and the side slots stay hidden.
		if (weapons.Count <= 1)
		{
			return;
		}
		FindLeftWeapon();
		FindRightWeapon();
	}

	private void FindEquippedWeapon(Weapon active)
	{
		// Recomputes the centre index from FindMiddleWeapon. When the active weapon isn't in the
		// filtered list, the middle slot falls back to the index IndexUtility.Last returns for the
		// list.
		if (opened)
		{
			indexCenter = weapons.IndexOf(active);
			if (indexCenter == -1)
			{
				indexCenter = IndexUtility.Last(weapons);
				active = weapons[indexCenter];
			}
		}
		else
		{
			indexCenter = IndexUtility.Last(weapons);
			active = weapons[indexCenter];
		}
		// The image is enabled only when the weapon has a sprite, and the ammo reads bullets left
		// over ammo, such as 12/30.
		MidWeapon.WeaponImg.sprite = active.mySprite;
		MidWeapon.WeaponAmmo.text = string.Format("{0}/{1}", active.bulletsLeft, active.ammo);
		MidWeapon.WeaponImg.enabled = MidWeapon.WeaponImg.sprite;
	}

	private void FindRightWeapon()
	{
		indexRight = IndexUtility.Add(indexCenter, weapons);
		Weapon weapon = weapons[indexRight];
		RightWeapon.WeaponImg.sprite = weapon.mySprite;
		RightWeapon.WeaponAmmo.text = string.Format("{0}/{1}", weapon.bulletsLeft, weapon.ammo);
		RightWeapon.WeaponImg.enabled = RightWeapon.WeaponImg.sprite;
	}

	private void FindLeftWeapon()
	{
		indexLeft = IndexUtility.Remove(indexCenter, weapons);
		Weapon weapon = weapons[indexLeft];
		LeftWeapon.WeaponImg.sprite = weapon.mySprite;
		LeftWeapon.WeaponAmmo.text = string.Format("{0}/{1}", weapon.bulletsLeft, weapon.ammo);
		LeftWeapon.WeaponImg.enabled = LeftWeapon.WeaponImg.sprite;
	}

	private void WeaponClean()
	{
		MidWeapon.WeaponAmmo.text = RightWeapon.WeaponAmmo.text = LeftWeapon.WeaponAmmo.text = string.Empty;
		LeftWeapon.WeaponImg.enabled = false;
		MidWeapon.WeaponImg.enabled = false;
		RightWeapon.WeaponImg.enabled = false;
		indexRight = indexLeft = indexCenter = -1;
	}

	public void LeftWeaponButton()
	{
		if (weapons.Count <= 1)
		{
			return;
		}
		// Steps the centre left with wrap-around: with three weapons, centre 0 becomes 2.
		indexCenter--;
		if (indexCenter < 0)
		{
			indexCenter = weapons.Count - 1;
		}
		SetAllWeapons();
	}

	public void RightWeaponButton()
	{
		if (weapons.Count <= 1)
		{
			return;
		}
		// Steps the centre right with wrap-around: with three weapons, centre 2 becomes 0.
		indexCenter++;
		if (indexCenter >= weapons.Count)
		{
			indexCenter = 0;
		}
		SetAllWeapons();
	}

	/// <summary>
	/// Only redraws the three slots and the name; the weapon itself is switched when the screen
	/// closes.
	/// </summary>
	private void SetAllWeapons()
	{
		MidWeapon.WeaponImg.sprite = weapons[indexCenter].mySprite;
		MidWeapon.WeaponAmmo.text = weapons[indexCenter].bulletsLeft + "/" + weapons[indexCenter].ammo;
		if (MidWeapon.WeaponImg.sprite == null)
		{
			MidWeapon.WeaponImg.enabled = false;
		}
		else
		{
			MidWeapon.WeaponImg.enabled = true;
		}
		FindLeftWeapon();
		FindRightWeapon();
		m_WeaponName.text = GetWeaponName(weapons[indexCenter].id);
	}

	public void RestartLevel()
	{
		gameObject.SetActive(false);
		UIManager.LoadScene(SceneManagement.Name);
	}

	public void ClosePauseCanvas()
	{
		bClosing = true;
		gameObject.SetActive(false);
	}

	public void ReturnToMenu()
	{
		// Starts the menu load first, then sets bClosing so OnDisable restores time scale and
		// applies the weapon.
		SceneManagement.Load("Menu");
		bClosing = true;
		gameObject.SetActive(false);
	}

	public void OpenOtherGameLink()
	{
		Analytics.CustomEvent("ClickOtherGame", new Dictionary<string, object>());
		Application.OpenURL(m_OtherGames[m_OtherGameIndex].GameLink);
	}

	private void SetRewardedWeaponImage()
	{
		// Uses one less than SceneManagement.LevelIndex: LevelIndex 3 reads entry 2 for both the
		// time goal and the reward sprite.
		int levelIndex = SceneManagement.LevelIndex - 1;
		string timeGoal = TimeManager.FormatTimeRequire(levelIndex);
		m_MissionText.text = $" {timeGoal} 内完成关卡赢得 ";
		m_MissionRewardImage.sprite = weaponReward.GetSprite(levelIndex);
	}

	private string GetWeaponName(WeaponID id)
	{
		// The WeaponID value indexes WeaponNames directly, so every id must lie between 0 and 56.
		return WeaponNames[(int)id];
	}

	static PauseManager()
	{
		// Built once for the type, with entries ordered by WeaponID value.
		WeaponNames = new string[57]
		{
			"徒手", "砍刀", "M1911手枪", "猎枪", "MP5冲锋", "Ak47自动步枪", "M4卡宾枪", "倍镜", "长剑", "弓",
			"火魔杖", "冰魔杖", "闪电魔杖", "土魔杖", "奥术魔杖", "暗影魔杖", "风魔杖", "水魔杖", "光明魔杖", "生命魔杖",
			"军刀", "汤姆逊冲锋枪", "特警步枪", "弩", "格洛克手枪", "激光炮", "陆军狙击步枪", "火焰弓", "寒冰弓", "血之弓",
			"斯太尔", "突击步枪", "猎枪", "巴雷特", "赤潮剑", "蓝月剑", "翡翠军刀", "电磁枪", "脉冲步枪", "射线枪",
			"电浆枪", "核子枪", "雷射枪", "质子步枪", "轨道炮", "双刀", "鲁格手枪", "连发弩", "滑膛枪", "军刀",
			"简易弩", "9毫米手枪", "Ak47冲锋枪", "M15步枪", "小型乌兹冲锋", "重型猎枪", "榴弹发射器"
		};
	}
}
