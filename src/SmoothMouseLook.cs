/*
 * Turns the view by dragging on the screen (UIInputManager's look area). The drag turns the
 * player's body about the vertical axis (yaw) and this object, the camera's parent, up and down
 * (pitch, kept between minPitch and maxPitch), by sensitivity degrees per unit of drag times the
 * camera sensitivity of the settings. The view follows the drag smoothly: each frame it closes
 * the share smoothing * deltaTime of the remaining turn (at once when smoothing is 0). The body
 * is playerBody, or the player registered with Locator; without one this object turns both ways.
 * Disabled, the view stays where it is.
 */
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    public float sensitivity = 20f;
    public float smoothing = 15f;
    public float minPitch = -60f;
    public float maxPitch = 60f;
    public Transform playerBody;

    private UIManager UI;
    private float yaw;
    private float pitch;
    private float targetYaw;
    private float targetPitch;

    void Start()
    {
        UI = Locator.Get<UIManager>();

        if (!playerBody)
        {
            FPSPlayer player = Locator.Get<FPSPlayer>();
            if (player && player.transform != transform)
            {
                playerBody = player.transform;
            }
        }

        yaw = playerBody ? playerBody.eulerAngles.y : transform.eulerAngles.y;
        pitch = transform.eulerAngles.x;
        if (pitch > 180f)
        {
            pitch -= 360f;
        }
        targetYaw = yaw;
        targetPitch = pitch;
    }

    void Update()
    {
        UIInputManager buttons = UIInputManager.Instance;
        if (buttons && buttons.m_MoveCamera)
        {
            float scale = sensitivity;
            if (UI && UI.m_CameraSlider)
            {
                scale *= UI.GetCameraSensitivity();
            }
            targetYaw += buttons.GetLookX() * scale;
            targetPitch = Mathf.Clamp(targetPitch - buttons.GetLookY() * scale, minPitch, maxPitch);
        }

        float share = smoothing > 0f ? Mathf.Clamp01(smoothing * Time.deltaTime) : 1f;
        yaw = Mathf.Lerp(yaw, targetYaw, share);
        pitch = Mathf.Lerp(pitch, targetPitch, share);

        if (playerBody)
        {
            playerBody.rotation = Quaternion.Euler(0f, yaw, 0f);
        }
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
    }
}
