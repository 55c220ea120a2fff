/*
 * Tilts the helicopter model by stepping one Euler axis one degree per frame in coroutines that
 * are started by name. Front and back tilts change pitch on x, and left and right tilts change
 * roll on z. Back and right tilts count down from 360, because Unity reports negative angles as
 * values just under 360. The tilt flags record which tilts have begun, and StopTilts uses them to
 * decide which way to step each axis back to zero. SetUpHelicopterAnimations supplies default
 * degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterAnimations : MonoBehaviour
{
  [Tooltip ("The helicopter object transform, the one that contains the animation")]
  [SerializeField]
  Transform helicopterTransform;

  [Tooltip ("Maximum angle value (degrees) for the front tilt animation (while flying in straight line)")]
  [SerializeField]
  float frontTiltDegrees;

  [Tooltip ("Maximum angle value (degrees) for the back tilt animation (while taking off")]
  [SerializeField]
  float backTiltDegrees;

  [Tooltip ("Maximum angle value (degrees) for the sides tilt animation (while moving left or right")]
  [SerializeField]
  float sidesTiltDegrees;

  /// <summary>
  /// Set when the matching tilt coroutine begins and cleared only when ReturnToOriginalRotation
  /// brings both axes to zero; they pick the direction that coroutine steps each angle.
  /// </summary>
  bool frontTilt;
  bool backTilt;
  bool leftTilt;
  bool rightTilt;


  void Start()
  {
    if (!helicopterTransform) {
      // Name lookup used only when no transform was assigned in the Inspector.
      helicopterTransform = GameObject.Find ("Helicopter_anim").transform;
    }
  }

  public void StartFrontTilt ()
  {
    // Started by string so that StopCoroutine with the same string can end it.
    StartCoroutine ("FrontTilt");
  }

  public void StartBackTilt ()
  {
    StartCoroutine ("BackTilt");
  }

  public void StartLeftTilt ()
  {
    StartCoroutine ("LeftTilt");
  }

  public void StartRightTilt ()
  {
    StartCoroutine ("RightTilt");
  }

  public void StopTilts ()
  {
    StartCoroutine ("ReturnToOriginalRotation");
  }

  IEnumerator BackTilt ()
  {
    // With backTiltDegrees 12 the loop writes x = 360, 359 … 349 and exits once counter reaches
    // 348.
    int counter = 360;
    backTilt = true;

    // Only y and z are captured once here; x is rewritten every frame.
    Vector3 rotationVector = helicopterTransform.eulerAngles;

    while (counter > 360 - backTiltDegrees) {
      helicopterTransform.eulerAngles = new Vector3 (counter, rotationVector.y, rotationVector.z);
      if (counter <= 360 - backTiltDegrees) {
        StopCoroutine ("BackTilt");
      } else {
        counter--;
      }
      // One degree per frame, so how long a tilt takes depends on frame rate.
      yield return new WaitForEndOfFrame ();
    }
  }

  IEnumerator FrontTilt ()
  {
    int counter = 0;
    frontTilt = true;
    while (counter < frontTiltDegrees) {
      // Reads y and z afresh each frame, changing only pitch; with frontTiltDegrees 20 the last x
      // written is 19.
      helicopterTransform.eulerAngles = new Vector3 (counter, helicopterTransform.eulerAngles.y, helicopterTransform.eulerAngles.z);
      if (counter >= frontTiltDegrees) {
        StopCoroutine ("FrontTilt");
      } else {
        counter++;
      }
      yield return new WaitForEndOfFrame ();
    }
  }

  IEnumerator LeftTilt ()
  {
    int counter = 0;
    leftTilt = true;
    while (counter < sidesTiltDegrees) {
      helicopterTransform.eulerAngles = new Vector3 (helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, counter);
      if (counter >= sidesTiltDegrees) {
        StopCoroutine ("LeftTilt");
      } else {
        counter++;
      }
      yield return new WaitForEndOfFrame ();
    }
  }

  IEnumerator RightTilt ()
  {
    // Mirrors LeftTilt on z; with sidesTiltDegrees 12 it writes 360 down to 349.
    int counter = 360;
    rightTilt = true;
    while (counter > 360 - sidesTiltDegrees) {
      helicopterTransform.eulerAngles = new Vector3 (helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, counter);
      if (counter <= 360 - sidesTiltDegrees) {
        StopCoroutine ("RightTilt");
      } else {
        counter--;
      }
      yield return new WaitForEndOfFrame ();
    }
  }

  IEnumerator ReturnToOriginalRotation ()
  {
    bool frontAngleZero = false;
    bool sideAngleZero = false;
    bool backAngleZero = false;

    Vector3 rotationVector;

    // Each frame moves x and z one degree toward zero: front or left tilts are decreased, back or
    // right tilts are increased until they pass 359 and wrap to 0, and any value at or below 1
    // snaps straight to 0.
    do {
      rotationVector = helicopterTransform.eulerAngles;

      if (rotationVector.x > 1f && frontTilt) {
        rotationVector.x -= 1;
      } else if (rotationVector.x > 1f && backTilt) {
        rotationVector.x += 1;
      } else {
        frontAngleZero = true;
        rotationVector.x = 0;
      }

      if (rotationVector.z > 1f && leftTilt) {
        rotationVector.z -= 1;
      } else if (rotationVector.z > 1f && rightTilt) {
        rotationVector.z += 1;
      } else {
        backAngleZero = true;
        rotationVector.z = 0;
      }

      helicopterTransform.eulerAngles = rotationVector;

      // Once both axes are zero, every tilt flag is cleared and the coroutine ends itself by name.
      if (frontAngleZero && backAngleZero) {
        frontTilt = false;
        backTilt = false;
        leftTilt = false;
        rightTilt = false;
        StopCoroutine ("ReturnToOriginalRotation");
      }

      yield return new WaitForEndOfFrame ();
    } while (!frontAngleZero || !sideAngleZero);
  }

  public float GetFrontTiltDegrees ()
  {
    return frontTiltDegrees;
  }

  /// <summary>
  /// Code defaults for the Inspector-tunable angles.
  /// </summary>
  public void SetUpHelicopterAnimations ()
  {
    frontTiltDegrees = 20;
    backTiltDegrees = 12;
    sidesTiltDegrees = 12;
  }
}
