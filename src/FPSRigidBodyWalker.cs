/*
 * Walks the player. Each frame the on-screen joystick (and the arrow buttons of UIInputManager)
 * give inputX (strafe) and inputY (forward), -1..1; the player moves along its own facing at
 * walkSpeed, sprintSpeed or crouchSpeed, times the movement sensitivity of the settings and the
 * speed power-up. A wall ahead (ForwardCollision's, or anything higher than stepHeight in the
 * way) stops the move. Sprinting needs the run button held and stamina: it drains while
 * sprinting (sprintDuration seconds from full), refills at staminaRecovery a second otherwise,
 * and once used up the player walks until it is back at staminaToSprintAgain; the HUD stamina
 * bar shows it. cancelSprint (set when the player uses something or dies) stops the sprint until
 * the run button is let go. Holding the crouch button shrinks the capsule. With a non-kinematic
 * Rigidbody the player falls and can jump, landing on the collider found under its feet. Without
 * the on-screen controls the input stays as other scripts set it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public float walkSpeed = 4f;
    public float sprintSpeed = 7f;
    public float crouchSpeed = 2f;
    public float stepHeight = 0.4f;
    public float jumpSpeed = 5f;
    public float gravity = 20f;

    // Seconds of sprinting on full stamina, stamina seconds regained per second, and the amount
    // needed to sprint again after running out.
    public float sprintDuration = 6f;
    public float staminaRecovery = 1f;
    public float staminaToSprintAgain = 2f;

    // Capsule height while crouching, as a share of the standing height.
    public float crouchHeight = 0.5f;

    // How far ahead of the camera things can be used or picked up.
    public float RayCastHeight = 2.5f;

    public LayerMask groundMask = ~((1 << 2) | (1 << 11) | (1 << 20));

    public ForwardCollision forwardCollision = new ForwardCollision();

    [HideInInspector] public float inputX;
    [HideInInspector] public float inputY;
    [HideInInspector] public bool grounded;
    [HideInInspector] public bool canRun;
    [HideInInspector] public bool sprintActive;
    [HideInInspector] public float sprintStopTime;
    [HideInInspector] public bool cancelSprint;
    [HideInInspector] public bool crouched;

    // States that nothing in these levels starts (the controls have no prone position, and there
    // is no carrying, breath holding or deep water); other scripts may set them.
    [HideInInspector] public bool proneMove;
    [HideInInspector] public bool hideWeapon;
    [HideInInspector] public bool holdingObject;
    [HideInInspector] public bool holdingBreath;
    [HideInInspector] public bool drowning;

    private InputControl input;
    private CapsuleCollider capsule;
    private Rigidbody body;
    private UIManager UI;
    private Joystick joystick;
    private float standHeight;
    private float stamina;
    private bool exhausted;
    private float verticalSpeed;

    void Start()
    {
        input = GetComponent<InputControl>();
        capsule = GetComponent<CapsuleCollider>();
        body = GetComponent<Rigidbody>();
        UI = Locator.Get<UIManager>();
        stamina = sprintDuration;

        if (capsule)
        {
            standHeight = capsule.height;
        }

        if (UI && UI.GamePlay)
        {
            joystick = UI.GamePlay.joystick;
        }
        if (capsule && joystick)
        {
            forwardCollision.Set(transform, capsule);
        }
    }

    void Update()
    {
        ReadMoveInput();
        UpdateSprint();
        UpdateCrouch();
        Walk();
        Fall();
    }

    void ReadMoveInput()
    {
        bool stick = joystick && joystick.horizontalVirtualAxis != null && joystick.verticalVirtualAxis != null;
        UIInputManager buttons = UIInputManager.Instance;
        if (!stick && !buttons)
        {
            return;
        }

        float x = 0f;
        float y = 0f;
        if (stick)
        {
            x = joystick.horizontalVirtualAxis.GetValue;
            y = joystick.verticalVirtualAxis.GetValue;
        }
        if (buttons)
        {
            if (buttons.GetRight())
            {
                x += 1f;
            }
            if (buttons.GetLeft())
            {
                x -= 1f;
            }
            if (buttons.GetForward())
            {
                y += 1f;
            }
            if (buttons.GetBack())
            {
                y -= 1f;
            }
        }
        inputX = Mathf.Clamp(x, -1f, 1f);
        inputY = Mathf.Clamp(y, -1f, 1f);
    }

    void UpdateSprint()
    {
        bool runHeld = input && input.sprintHold;
        if (!runHeld)
        {
            cancelSprint = false;
        }
        if (exhausted && stamina >= staminaToSprintAgain)
        {
            exhausted = false;
        }

        canRun = runHeld && !cancelSprint && !exhausted && !crouched;

        bool wasSprinting = sprintActive;
        sprintActive = canRun && inputY > 0f;
        if (wasSprinting && !sprintActive)
        {
            sprintStopTime = Time.time;
        }

        if (sprintActive)
        {
            stamina -= Time.deltaTime;
            if (stamina <= 0f)
            {
                stamina = 0f;
                exhausted = true;
            }
        }
        else
        {
            stamina = Mathf.Min(stamina + staminaRecovery * Time.deltaTime, sprintDuration);
        }

        if (UI && UI.m_StaminaBar)
        {
            UI.SetStamina(stamina, sprintDuration);
        }
    }

    void UpdateCrouch()
    {
        crouched = input && input.crouchHold;

        if (capsule)
        {
            capsule.height = crouched ? standHeight * crouchHeight : standHeight;
        }
    }

    void Walk()
    {
        Vector3 axis = new Vector3(inputX, 0f, inputY);
        if (axis.sqrMagnitude == 0f)
        {
            return;
        }
        if (axis.sqrMagnitude > 1f)
        {
            axis = axis.normalized;
        }

        if (capsule && joystick)
        {
            forwardCollision.Update();
            if (forwardCollision.Wall)
            {
                return;
            }
        }

        float speed = walkSpeed;
        if (sprintActive)
        {
            speed = sprintSpeed;
        }
        else if (crouched)
        {
            speed = crouchSpeed;
        }
        if (UI && UI.m_MovementSlider)
        {
            speed *= UI.GetMovementSensitivity();
        }
        speed *= 1f + PowerUp.speedIncreasePercentage * PowerUp.speed;

        Vector3 direction = transform.TransformDirection(axis);
        direction.y = 0f;
        direction = direction.normalized;
        float distance = axis.magnitude * speed * Time.deltaTime;

        // Anything in the way above stepHeight stops the move; lower steps are walked onto.
        float feet = capsule ? capsule.height * 0.5f : 0f;
        float reach = capsule ? capsule.radius : 0f;
        Vector3 knee = transform.position + Vector3.down * (feet - stepHeight);
        RaycastHit hit;
        if (Physics.Linecast(knee, knee + direction * (distance + reach), out hit, groundMask))
        {
            return;
        }

        transform.position += direction * distance;
    }

    // The player's feet are half the capsule below its position (at its position without one).
    void Fall()
    {
        float feet = capsule ? capsule.height * 0.5f : 0f;
        RaycastHit hit;
        Vector3 from = transform.position + Vector3.up * 0.1f;
        bool ground = Physics.Linecast(from, transform.position + Vector3.down * (feet + 0.1f), out hit, groundMask);
        grounded = ground && verticalSpeed <= 0f;

        if (!body || body.isKinematic)
        {
            verticalSpeed = 0f;
            return;
        }

        if (grounded)
        {
            // Standing on the ground found, which also lifts the player onto a step walked onto.
            verticalSpeed = 0f;
            transform.position = new Vector3(transform.position.x, hit.point.y + feet, transform.position.z);
            if (input && input.jumpPress)
            {
                verticalSpeed = jumpSpeed;
                grounded = false;
            }
            else
            {
                return;
            }
        }

        verticalSpeed -= gravity * Time.deltaTime;
        float drop = verticalSpeed * Time.deltaTime;
        if (drop < 0f && Physics.Linecast(from, transform.position + Vector3.down * (feet - drop), out hit, groundMask))
        {
            // Lands on the ground it would fall through this frame.
            transform.position = new Vector3(transform.position.x, hit.point.y + feet, transform.position.z);
            verticalSpeed = 0f;
            grounded = true;
            return;
        }
        transform.position += Vector3.up * drop;
    }
}
