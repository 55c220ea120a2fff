/*
 * Shows a swipeable carousel of weapon models. The selected model sits at the origin with the
 * diffuse material, its neighbours sit at (±spacing.x, spacing.y, -spacing.z) with the transparent
 * material, and every other model is hidden. Set rebuilds this layout at once, while swipes start
 * a coroutine that slides the models frame by frame and then moves the selection. The scrolling
 * flag blocks further swipes until the current slide ends, and onWeaponSelected announces each new
 * selection.
 */
using UnityEngine;
using System.Collections;

public class WeaponWorldSpacePage:MonoBehaviour
{
    #region Vars
    public delegate void OnWeaponSelected(UIWeapon selected);
    /// <summary>
    /// Called by Set and at the end of each scroll with the newly selected weapon; it may be null
    /// when nobody has subscribed.
    /// </summary>
    public OnWeaponSelected onWeaponSelected;

    /// <summary>
    /// True while a scroll coroutine runs; ScrollLeft and ScrollRight ignore swipes meanwhile.
    /// </summary>
    bool scrolling;

    [SerializeField]
    int selectedWeaponIndex;

    /// <summary>
    /// Move steps deltaTime / scrollTime units per frame, so this is seconds per unit of distance,
    /// not total duration. For example, a value of 0.5 moves 2 units per second.
    /// </summary>
    [SerializeField]
    float scrollTime;

    [SerializeField]
    Vector3 spacing;

    [SerializeField]
    Material diffuse;

    [SerializeField]
    Material transparent;

    [SerializeField]
    UISwipe swipe;

    [SerializeField]
    UIWeapon[] weapon;
    #endregion

    #region Properties
    public int Count { get { return weapon.Length; } }

    public UIWeapon[] WeaponUpgrade { get { return weapon; } }

    public int SelectedWeaponIndex { get { return selectedWeaponIndex; } }

    /// <summary>
    /// Indexes the array directly, so an out-of-range selectedWeaponIndex throws; Set passes the
    /// index through IndexUtility.Clamp first.
    /// </summary>
    public UIWeapon Selected { get { return WeaponUpgrade[selectedWeaponIndex]; } }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Runs in the editor when inspector values change, so the layout updates there too.
    /// </summary>
    void OnValidate()
    {
        Set();
    }

    void Start()
    {
        Set();

        var screen = Finder.Get<UIWeaponUpgradeScreen>();
        // Gives the upgrade screen the weapon that is selected at startup.
        screen.UpdateSelectedWeapon(Selected);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps handlers from doubling when the
        // component is toggled.
        swipe.onSwipeLeft += ScrollLeft;
        swipe.onSwipeRight += ScrollRight;
    }

    void OnDisable()
    {
        swipe.onSwipeLeft -= ScrollLeft;
        swipe.onSwipeRight -= ScrollRight;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Resets every weapon with ActiveLock and hides it, then shows only the centre and its
    /// available neighbours, so at most three models are visible.
    /// </summary>
    public void Set()
    {
        selectedWeaponIndex = IndexUtility.Clamp(weapon, selectedWeaponIndex);

        for (int i = 0; i < weapon.Length; i++)
        {
            weapon[i].ActiveLock();
            weapon[i].SetActive(false);
        }

        SetCenterWeapon();
        SetLeftWeapon();
        SetRightWeapon();

        if (onWeaponSelected != null)
        { onWeaponSelected(weapon[selectedWeaponIndex]); }
    }

    public void SetCenterWeapon()
    {
        LocalPosition(selectedWeaponIndex, Vector3.zero);
        SetDiffuse(Selected);
        Selected.SetActive(true);
    }

    public void SetLeftWeapon()
    {
        if (IndexUtility.Left(weapon, selectedWeaponIndex))
        {
            int left = selectedWeaponIndex - 1;
            SetTransparent(weapon[left]);
            weapon[left].SetActive(true);
            LocalPosition(left, new Vector3(-spacing.x, spacing.y, -spacing.z));
        }
    }

    public void SetRightWeapon()
    {
        if (IndexUtility.Right(weapon, selectedWeaponIndex))
        {
            int right = selectedWeaponIndex + 1;
            SetTransparent(weapon[right]);
            weapon[right].SetActive(true);
            LocalPosition(right, new Vector3(spacing.x, spacing.y, -spacing.z));
        }
    }

    /// <summary>
    /// Instant move with no animation; at index 0 the index stays 0, but the layout is still
    /// rebuilt.
    /// </summary>
    public void MoveLeft()
    {
        selectedWeaponIndex = Mathf.Max(selectedWeaponIndex - 1, 0);
        Set();
    }

    public void MoveRight()
    {
        // Stops at the index IndexUtility.Last gives for the array.
        selectedWeaponIndex = Mathf.Min(selectedWeaponIndex + 1, IndexUtility.Last(weapon));
        Set();
    }

    public void SetTransparent(UIWeapon value)
    {
        value.SetMaterial(transparent);
    }

    public void SetDiffuse(UIWeapon value)
    {
        value.SetMaterial(diffuse);
    }

    public Vector3 LocalPosition(int i)
    {
        return weapon[i].localPosition;
    }

    public void LocalPosition(int i, Vector3 value)
    {
        weapon[i].localPosition = value;
    }

    public void LocalPosition(int i, float x, float y, float z)
    {
        weapon[i].localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// MoveTowards never overshoots, so the exact target is reached, which the scroll loops' test
    /// against Vector3.zero relies on.
    /// </summary>
    public void Move(int i, Vector3 target)
    {
        LocalPosition(i, Vector3.MoveTowards(LocalPosition(i), target, Time.deltaTime / scrollTime));
    }

    public void Move(UIWeapon value, Vector3 target)
    {
        value.localPosition = Vector3.MoveTowards(value.localPosition, target, Time.deltaTime / scrollTime);
    }
    #endregion

    #region Scroll Properties
    void ScrollLeft()
    {
        // The coroutine reads weapon[centerIndex + 1] without a check, so this guard must reject
        // any index that lacks a right neighbour.
        if (scrolling || !IndexUtility.Right(weapon, selectedWeaponIndex)) { return; }

        StartCoroutine(IE_ScrollLeft());
    }

    void ScrollRight()
    {
        if (scrolling || !IndexUtility.Left(weapon, selectedWeaponIndex)) { return; }

        StartCoroutine(IE_ScrollRight());
    }

    /// <summary>
    /// Slides four models together each frame: the left neighbour moves out to -2·spacing.x, the
    /// centre moves into the left slot, the right neighbour moves to the origin, and the next model
    /// moves into the right slot after first being placed at +2·spacing.x.
    /// </summary>
    IEnumerator IE_ScrollLeft()
    {
        scrolling = true;

        var centerIndex = selectedWeaponIndex; //Indicies
        
        // Despite the name, this is the current left neighbour (centerIndex - 1); it slides
        // further out and is hidden at the end.
        var farLeft = IndexUtility.Left(weapon, centerIndex, 1) ? weapon[centerIndex - 1]: null; //Cache the weapons on the left and right for easier use
        var center = Selected;
        var right = weapon[centerIndex + 1];
        var farRight = IndexUtility.Right(weapon, centerIndex, 2) ? weapon[centerIndex + 2]:null;

        if (farRight)
        {
            farRight.localPosition = new Vector3(2 * spacing.x, spacing.y, -spacing.z);
            farRight.SetActive(true);
        }

        // Switched to diffuse before moving, so it looks selected throughout the slide.
        SetDiffuse(right);

        // The centre covers the same distance at the same speed and lands in the same frame; the
        // outer models move only spacing.x, so they are in place no later.
        while (right.localPosition != Vector3.zero) //Adjust weapons until new center is reached
        {
            if(farLeft)
            {
                Move(farLeft, new Vector3(2 * -spacing.x, spacing.y, -spacing.z));
            }

            Move(center, new Vector3(-spacing.x, spacing.y, -spacing.z));
            Move(right, Vector3.zero);

            if (farRight)
            {
                Move(farRight, new Vector3(spacing.x, spacing.y, -spacing.z));
            }

            yield return null;
        }

        SetTransparent(center);
        if(farLeft) { farLeft.SetActive(false); } //Deactivate weapon on the left

        // The new index is one past the old centre, a slot the guard in ScrollLeft already
        // required to exist.
        selectedWeaponIndex = Mathf.Min(centerIndex + 1, weapon.Length);

        scrolling = false;

        // Listeners are notified only after scrolling is cleared, so they can start another
        // scroll.
        if (onWeaponSelected != null)
        { onWeaponSelected(Selected); }
    }

    /// <summary>
    /// Mirror of IE_ScrollLeft: the left neighbour moves to the origin, the centre moves into the
    /// right slot, and the model two to the left slides into the left slot.
    /// </summary>
    IEnumerator IE_ScrollRight()
    {
        scrolling = true;
        var centerIndex = selectedWeaponIndex;
        // Despite the name, this is the current right neighbour; it slides out to +2·spacing.x and
        // is hidden at the end.
        var farRight = IndexUtility.Right(weapon, centerIndex, 1) ? weapon[centerIndex + 1] : null;
        var center = Selected;
        // Read without a check; ScrollRight's guard must ensure that this slot exists.
        var left = weapon[centerIndex - 1];
        var farLeft = IndexUtility.Left(weapon, centerIndex, 2) ? weapon[centerIndex - 2] : null;

        if (farLeft)
        {
            farLeft.localPosition = new Vector3(2 * -spacing.x, spacing.y, -spacing.z);
            farLeft.SetActive(true);
        }

        SetDiffuse(left);

        while (left.localPosition != Vector3.zero) //Adjust weapons until new center is reached
        {
            if (farRight)
            {
                Move(farRight, new Vector3(2 * spacing.x, spacing.y, -spacing.z));
            }

            Move(center, new Vector3(spacing.x, spacing.y, -spacing.z));
            Move(left, Vector3.zero);

            if (farLeft)
            {
                Move(farLeft, new Vector3(-spacing.x, spacing.y, -spacing.z));
            }

            yield return null;
        }

        SetTransparent(center);
        if (farRight) { farRight.SetActive(false); } //Deactivate weapon on the right

        // The new index is one below the old centre.
        selectedWeaponIndex = Mathf.Min(centerIndex - 1, weapon.Length);

        scrolling = false;

        if (onWeaponSelected != null)
        { onWeaponSelected(Selected); }
    }
    #endregion
}
