/*
 * Aiming and the held weapon's place in view, on the player. When FPSPlayer is zoomed and the
 * selected weapon can zoom, the main camera's field of view narrows to the weapon's own value
 * (values.fov, a scope's) or to zoomFov, and widens back to where it started otherwise, closing
 * the share zoomSpeed * deltaTime of the gap each frame. The selected gun (gun, set by
 * PlayerWeapons) moves toward its rest place below the camera at gunMoveSpeed, lowered by
 * switchMove while weapons are being switched. zoomMode tells FPSPlayer how the zoom button
 * works: with tap the view is zoomed while the button is held, with toggle each press switches
 * the zoom, and with both a press switches it and a release after more than 0.4 s switches it
 * back. reloading is set by the weapon while it reloads.
 */
using UnityEngine;

public class Ironsights : MonoBehaviour
{
    public enum zoomType
    {
        tap,
        toggle,
        both
    }

    public zoomType zoomMode = zoomType.both;
    public float zoomFov = 35f;
    public float zoomSpeed = 8f;
    public float gunMoveSpeed = 2f;

    [HideInInspector] public bool reloading;
    [HideInInspector] public float switchMove;
    [HideInInspector] public Transform gun;
    [HideInInspector] public GameObject gunObj;
    [HideInInspector] public Weapon weapon;

    private FPSPlayer player;
    private Camera view;
    private float normalFov;

    void Start()
    {
        player = GetComponent<FPSPlayer>();
        view = Camera.main;
        if (view)
        {
            normalFov = view.fieldOfView;
        }
    }

    void Update()
    {
        if (view)
        {
            float fov = normalFov;
            if (player && player.zoomed && weapon && weapon.canZoom)
            {
                fov = weapon.values.fov > 0f ? weapon.values.fov : zoomFov;
            }
            view.fieldOfView = Mathf.Lerp(view.fieldOfView, fov, Mathf.Clamp01(zoomSpeed * Time.deltaTime));
        }

        if (gun)
        {
            gun.localPosition = Vector3.MoveTowards(gun.localPosition, new Vector3(0f, switchMove, 0f), gunMoveSpeed * Time.deltaTime);
        }
    }
}
