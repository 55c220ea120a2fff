/*
 * Tilts a helicopter model by stepping one Euler axis by one degree per frame inside coroutines,
 * then levels it again. The public Start*Tilt methods launch the forward tilt (X counting up from
 * 0), the backward tilt (X counting down from 360), the left tilt (Z counting up from 0) and the
 * right tilt (Z counting down from 360). StopTilts launches the levelling coroutine. The four
 * direction flags set by each tilt are shared state: they tell the levelling coroutine which way
 * to count, and it clears all of them once both axes reach zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingObjectAnimations : MonoBehaviour
{
    #region PRIVATE VARIABLES

    [Tooltip("The helicopter object transform, the one that contains the animation")]
    [SerializeField] private Transform helicopterTransform;

    [Tooltip("Maximum angle value (degrees) for the front tilt animation (while flying in straight line)")]
    [SerializeField] private float frontTiltDegrees;

    [Tooltip("Maximum angle value (degrees) for the back tilt animation (while taking off")]
    [SerializeField] private float backTiltDegrees;

    [Tooltip("Maximum angle value (degrees) for the sides tilt animation (while moving left or right")]
    [SerializeField] private float sidesTiltDegrees;

    /// <summary>
    /// Each flag is set by its tilt coroutine and read by ReturnToOriginalRotation to choose the
    /// counting direction. They are cleared only when X and Z are both level.
    /// </summary>
    private bool frontTilt;
    private bool backTilt;
    private bool leftTilt;
    private bool rightTilt;

    /// <summary>
    /// Request flags polled in Update. Each flag is cleared before its coroutine starts, so one set
    /// flag starts one coroutine.
    /// </summary>
    private bool startFrontTilt;
    private bool startBackTilt;
    private bool startLeftTilt;
    private bool startRightTilt;

    private bool returnToOriginalRotation;



    #endregion



    #region UNITY METHODS

    // Update is called once per frame
    void Update()
    {
        if(startFrontTilt)
        {
            startFrontTilt = false;
            StartCoroutine("FrontTilt");
        }

        if(startBackTilt)
        {
            startBackTilt = false;
            StartCoroutine("BackTilt");
        }

        if(startLeftTilt)
        {
            startLeftTilt = false;
            StartCoroutine("LeftTilt");
        }

        if(startRightTilt)
        {
            startRightTilt = false;
            StartCoroutine("RightTilt");
        }

        if(returnToOriginalRotation)
        {
            returnToOriginalRotation = false;
            StartCoroutine("ReturnToOriginalRotation");
        }

    }

    #endregion



    #region PUBLIC METHODS

    /// <summary>
    /// Start tilting the helicopter forward
    /// </summary>
    public void StartFrontTilt()
    {
        // Coroutines are started by name so that each coroutine can end itself with
        // StopCoroutine(string), which stops every coroutine started under that name.
        StartCoroutine("FrontTilt");
    }

    /// <summary>
    /// Start tilting the helicopter backward
    /// </summary>
    public void StartBackTilt()
    {
        StartCoroutine("BackTilt");
    }

    /// <summary>
    /// Start tilting the helicopter left
    /// </summary>
    public void StartLeftTilt()
    {
        StartCoroutine("LeftTilt");
    }

    /// <summary>
    /// Start tilting the helicopter right
    /// </summary>
    public void StartRightTilt()
    {
        StartCoroutine("RightTilt");
    }

    /// <summary>
    /// Method to stop the tilt animations
    /// </summary>
    public void StopTilts()
    {
        StartCoroutine("ReturnToOriginalRotation");
    }

    #endregion



    #region PRIVATE METHODS

    IEnumerator BackTilt()
    {
        float angleValue = 360;
        backTilt = true;
        // Y and Z are captured once here, so BackTilt holds them fixed for its whole run. The
        // other tilts reread the live Y and Z every frame.
        Vector3 helicopterRotationValue = helicopterTransform.eulerAngles;

        while(true)
        {
            helicopterTransform.eulerAngles = new Vector3(angleValue, helicopterRotationValue.y, helicopterRotationValue.z);

            // Counting down from 360 gives a negative pitch in Unity's 0 to 360 range. With
            // backTiltDegrees 15, the frames write 360, 359 and so on down to 345, then stop: 16
            // frames in all.
            if(angleValue <= 360 - backTiltDegrees)
            {
                // StopCoroutine by name is called from inside the coroutine. The loop runs on to
                // the yield below and is not resumed afterwards.
                StopCoroutine("BackTilt");
            }

            else
            {
                angleValue--;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FrontTilt()
    {
        float angleValue = 0;
        frontTilt = true; 

        while(true)
        {
            helicopterTransform.eulerAngles = new Vector3(angleValue, helicopterTransform.eulerAngles.y, helicopterTransform.eulerAngles.z);

            // With frontTiltDegrees 10, X goes 0, 1 and so on up to 10, one degree per frame. A
            // non-integer limit such as 9.5 stops at 10, the first whole value that reaches it.
            if(angleValue >= frontTiltDegrees)
            {
                StopCoroutine("FrontTilt");
            }

            else
            {
                angleValue++;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator LeftTilt()
    {
        float angleValue = 0;
        leftTilt = true;

        while(true)
        {
            helicopterTransform.eulerAngles = new Vector3(helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, angleValue);

            if(angleValue >= sidesTiltDegrees)
            {
                StopCoroutine("LeftTilt");
            }

            else
            {
                angleValue++;
            }

            yield return new WaitForEndOfFrame(); 
        }
    }

    IEnumerator RightTilt()
    {
        float angleValue = 360;
        rightTilt = true;

        while(true)
        {
            helicopterTransform.eulerAngles = new Vector3(helicopterTransform.eulerAngles.x, helicopterTransform.eulerAngles.y, angleValue);

            // This mirrors BackTilt on the Z axis: Z counts down from 360, so a sidesTiltDegrees
            // of 20 ends at 340.
            if(angleValue <= 360 - sidesTiltDegrees)
            {
                StopCoroutine("RightTilt");
            }

            else
            {
                angleValue--;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator ReturnToOriginalRotation()
    {
        bool xLevelled, zLevelled;
        xLevelled = zLevelled = false;

        while(true)
        {
            // eulerAngles reads back in the 0 to 360 range every frame. That is why a back or
            // right tilt sitting near 345 is levelled by counting upward toward 360.
            Vector3 helicopterRotation = helicopterTransform.eulerAngles;

            //This part is for manage the x rotation value
            if(helicopterRotation.x > 1f && frontTilt)
            {
                // A front tilt is undone by counting X down one degree per frame. If both pitch
                // flags are set, frontTilt takes priority.
                helicopterRotation.x -= 1f;
            }

            else if(helicopterRotation.x > 1f && backTilt)
            {
                // A back tilt counts X up. From 345 it reaches 359, then adding one gives 360,
                // which reads back next frame as about 0. That fails the greater-than-1 test and
                // is snapped to 0.
                helicopterRotation.x += 1f;
            }

            else
            {
                // Any X of 1 degree or less, or any pitch while neither pitch flag is set, is
                // snapped straight to 0 in this one frame.
                xLevelled = true;
                helicopterRotation.x = 0;
            }

            //This part is for manage the sides
            if(helicopterRotation.z > 1f && leftTilt)
            {
                // The same scheme runs on Z: a left tilt counts down, and a right tilt counts up
                // through 360 to the wrap-around near 0.
                helicopterRotation.z -= 1f;
            }

            else if(helicopterRotation.z > 1f && rightTilt)
            {
                helicopterRotation.z += 1f;
            }

            else 
            {
                zLevelled = true;
                helicopterRotation.z = 0;
            }

            //Set the new rotation to the helicopter turning to its original angle values
            helicopterTransform.eulerAngles = helicopterRotation;

            // The run ends only once X and Z have each been snapped to 0. The tilt flags are then
            // cleared so the next tilt sets them afresh.
            if(xLevelled && zLevelled)
            {
                frontTilt = false;
                backTilt = false;
                leftTilt = false;
                rightTilt = false;
                StopCoroutine("ReturnToOriginalRotation");
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Returns the configured maximum front tilt, not the angle the helicopter currently has.
    /// </summary>
    public float GetFrontTiltDegrees()
    {
        return frontTiltDegrees;
    }

    #endregion

}
