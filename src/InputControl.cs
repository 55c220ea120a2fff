/*
 * The player's input state for this frame, read once per Update from the on-screen buttons of
 * UIInputManager. A "Hold" is true while its button is down; a "Press" is true only on the frame
 * the button went down. The reload, zoom, jump and pause getters of UIInputManager clear their
 * button when read, so they are presses already. These are set again on every Update, so a value
 * read in FixedUpdate is the one from the last Update; a zoom press is kept until a physics step
 * has seen it. Inputs that have no touch button (holster, the number keys, drop, bullet time,
 * restart and the pad's d-pad) stay as another script or a test sets them until this frame's
 * LateUpdate clears them, so they act for one frame (restart, read in FixedUpdate, until a
 * physics step has seen it).
 */
using UnityEngine;

public class InputControl : MonoBehaviour
{
    [HideInInspector] public bool fireHold;
    [HideInInspector] public bool reloadPress;
    [HideInInspector] public bool zoomHold;
    [HideInInspector] public bool jumpPress;
    [HideInInspector] public bool sprintHold;
    [HideInInspector] public bool crouchHold;
    [HideInInspector] public bool useHold;
    [HideInInspector] public bool pausePress;

    [HideInInspector] public bool bulletTimePress;
    [HideInInspector] public bool restartHold;
    [HideInInspector] public bool dropPress;
    [HideInInspector] public bool holsterPress;
    [HideInInspector] public bool xboxDpadDownPress;
    [HideInInspector] public bool xboxDpadLeftPress;
    [HideInInspector] public bool xboxDpadRightPress;
    [HideInInspector] public bool selectWeap1Press;
    [HideInInspector] public bool selectWeap2Press;
    [HideInInspector] public bool selectWeap3Press;
    [HideInInspector] public bool selectWeap4Press;
    [HideInInspector] public bool selectWeap5Press;
    [HideInInspector] public bool selectWeap6Press;
    [HideInInspector] public bool selectWeap7Press;
    [HideInInspector] public bool selectWeap8Press;
    [HideInInspector] public bool selectWeap9Press;

    // Whether a physics step has run while the zoom press or the restart was up. FPSPlayer reads
    // both in FixedUpdate, which does not run in every frame, so they are kept until one has.
    private bool zoomStepped;
    private bool restartStepped;

    void FixedUpdate()
    {
        if (zoomHold)
        {
            zoomStepped = true;
        }
        if (restartHold)
        {
            restartStepped = true;
        }
    }

    void Update()
    {
        UIInputManager buttons = UIInputManager.Instance;
        // Without the on-screen controls (a level started without the UI) the values stay as
        // other scripts set them.
        if (!buttons)
        {
            return;
        }

        fireHold = buttons.GetFire();
        reloadPress = buttons.GetReload();
        if (buttons.GetZoom())
        {
            zoomHold = true;
            zoomStepped = false;
        }
        else if (zoomStepped)
        {
            zoomHold = false;
        }
        jumpPress = buttons.GetJump();
        sprintHold = buttons.GetRun();
        crouchHold = buttons.GetCrouch();
        useHold = buttons.GetPickUp();
        pausePress = buttons.GetPause();
    }

    void LateUpdate()
    {
        if (restartStepped)
        {
            restartHold = false;
            restartStepped = false;
        }
        bulletTimePress = false;
        dropPress = false;
        holsterPress = false;
        xboxDpadDownPress = false;
        xboxDpadLeftPress = false;
        xboxDpadRightPress = false;
        selectWeap1Press = false;
        selectWeap2Press = false;
        selectWeap3Press = false;
        selectWeap4Press = false;
        selectWeap5Press = false;
        selectWeap6Press = false;
        selectWeap7Press = false;
        selectWeap8Press = false;
        selectWeap9Press = false;
    }
}
