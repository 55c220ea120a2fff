/*
 * Probes ahead of a character for walls and steps with two physics line casts against layerMask,
 * along the joystick direction. The owner calls Set once with its transform and capsule, then
 * Update each frame. Update turns the joystick axes into a world direction and refreshes the Wall
 * and Step flags. The step probe's length scales with the capsule's current height relative to its
 * height at Set.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

[Serializable]
public class ForwardCollision
{
    public bool Wall
    {
        get
        {
            return wall;
        }
    }

    public bool Step
    {
        get
        {
            return step;
        }
    }

    public float capsuleHeightNormalize
    {
        get
        {
            return capsule.height / capsuleStartHeight;
        }
    }

    public float horizontal
    {
        get
        {
            // The joystick comes from the UIManager's GamePlay screen, captured once in Set.
            return joystick.horizontalVirtualAxis.GetValue;
        }
    }

    public float vertical
    {
        get
        {
            return joystick.verticalVirtualAxis.GetValue;
        }
    }

    public Vector3 Axis
    {
        get
        {
            return new Vector3(horizontal, 0, vertical);
        }
    }

    public Vector3 position
    {
        get
        {
            return transform.position;
        }
    }

    [SerializeField]
    float wallHeight = 1;

    [SerializeField]
    float wallDistance = 1;

    [SerializeField]
    float stepHeight = 1;

    [SerializeField]
    float stepDistance = 0.5f;

    [SerializeField]
    float stepOffset = 0.05f;

    [SerializeField]
    LayerMask layerMask;

    Vector3 wallLineStart = Vector3.zero;
    Vector3 wallLineEnd = Vector3.zero;
    Vector3 stepLineStart = Vector3.zero;
    Vector3 stepLineEnd = Vector3.zero;

    bool wall;
    bool step;
    float capsuleStartHeight;

    Vector3 direction;

    CapsuleCollider capsule;
    Joystick joystick;
    Transform transform;

    public void Set(Transform transform, CapsuleCollider capsule)
    {
        this.transform = transform;
        this.capsule = capsule;
        // The height at this moment is the baseline for capsuleHeightNormalize.
        this.capsuleStartHeight = this.capsule.height;
        UIManager UI = Locator.Get<UIManager>();
        if (UI && UI.GamePlay)
        {
            joystick = UI.GamePlay.joystick;
        }
    }

    public void Update()
    {
        // Local input axes are rotated into world space so the probes follow the character's
        // facing. With no input the wall line has zero length.
        direction = transform.TransformDirection(Axis);
        WallDetection();
        StepDetection();
    }

    public bool WallDetection()
    {
        // The wall line runs horizontally, starting wallHeight above the pivot and reaching
        // wallDistance along the input direction.
        wallLineStart = position + Vector3.up * wallHeight;
        wallLineEnd = wallLineStart + direction * wallDistance;
        RaycastHit hit;
        wall = Physics.Linecast(wallLineStart, wallLineEnd, out hit, layerMask);
        return wall;
    }

    public bool StepDetection()
    {
        stepLineStart = position + direction * stepDistance;
        // The step line drops from a point stepDistance ahead. With the defaults 1 and 0.05 and an
        // unchanged capsule it is 0.95 long, and at half capsule height it is 0.475.
        float stepHeight = (this.stepHeight - stepOffset) * capsuleHeightNormalize;
        stepLineEnd = stepLineStart + Vector3.down * stepHeight;
        RaycastHit hit;
        step = Physics.Linecast(stepLineStart, stepLineEnd, out hit, layerMask);
        return step;
    }
}
