/*
 * Tilts the ship tractor about its z axis with a small state machine driven by bank events and by
 * how far this object's x position is from the tractor's. OnShipBank picks a banking state. Each
 * unpaused Update, RotationUpdate moves bankingFactor (roughly -1 to 1; left states raise it,
 * right states lower it) according to that state. It then maps the factor through an animation
 * curve to a z angle and writes that angle to the tractor's local rotation. A return may overshoot
 * zero once by overBankRatio before settling, and the camera target is rotated from the same
 * result according to cameraFollowStyle.
 */
using UnityEngine;

public class BankingEngine : MonoBehaviour
{
    private enum BankingState { NEUTRAL, LEFTBANK, LEFTRETURN, RIGHTBANK, RIGHTRETURN, FASTRIGHT, FASTLEFT }
    public enum CameraFollowType { DONT_BANK, BANK_FOLLOWING, BANK_INVERSE, BANK_DIFFERENTIAL }

    public GameObject shipTractor;
    public GameObject cameraTarget;
    public CameraFollowType cameraFollowStyle;

    public float maxBankingAngle;
    public float distanceThresoldToStop;
    public AnimationCurve bankingCurve;
    public AnimationCurve returningCurve;
    public float bankSpeed;
    public float returnSpeed;
    public float overBankRatio;

    private BankingState bankingState;
    /// <summary>
    /// True while an overshoot is being undone, so the next zero crossing ends the return in
    /// NEUTRAL instead of overshooting again.
    /// </summary>
    private bool bankingRipple;
    private bool isPaused;
    private float bankingFactor;

    void OnEnable()
    {
        GamePlayEventManager.OnShipBank += OnShipBank;
        GameManager.OnLevelPaused += OnLevelPaused;
    }

    /// <summary>
    /// Only the first flag is used; while it is true, Update and OnShipBank do nothing, so the bank
    /// holds where it is.
    /// </summary>
    private void OnLevelPaused(bool b, bool t)
    {
        isPaused = b;
    }

    void OnDisable()
    {
        GamePlayEventManager.OnShipBank -= OnShipBank;
        GameManager.OnLevelPaused -= OnLevelPaused;
    }

    void Update()
    {
        if (!isPaused)
        {
            RotationUpdate();
        }
    }

    void RotationUpdate()
    {
        float distanceToTractor = Mathf.Abs(transform.position.x - shipTractor.transform.position.x);
        
        if (distanceToTractor < 2.0f)
        {
            distanceToTractor = 0.0f;
        }

        // A held bank turns into its return once the tractor's x is within distanceThresoldToStop
        // and the factor's magnitude is above 0.3; gaps under 2 units count as zero. Fast banks
        // are not released here.
        if (distanceToTractor < distanceThresoldToStop && Mathf.Abs(bankingFactor) > 0.3)
        {
            if (bankingState == BankingState.LEFTBANK)
            {
                bankingState = BankingState.LEFTRETURN;
            }
            else if (bankingState == BankingState.RIGHTBANK)
            {
                bankingState = BankingState.RIGHTRETURN;
            }
        }



        // Only z is replaced below; the x and y of the tractor's current rotation are kept.
        Quaternion shipRotation = shipTractor.transform.localRotation;
        Vector3 shipRotAxis = QuaternionTransformations.ToEuler(shipRotation);
        float finalAngle = shipRotAxis.z;

        switch (bankingState)
        {
            case BankingState.NEUTRAL:
                bankingFactor = 0.0f;
                break;
            case BankingState.LEFTBANK: //Interpolated bank to the left when player pressed the key left
                // Grows while at or below 1, so it can stop one step above 1.
                if (bankingFactor <= 1.0f)
                {
                    bankingFactor += bankSpeed * Time.deltaTime;
                }
                break;
            case BankingState.LEFTRETURN: //Player released the left key (triggers left over bank rippling)
                bankingFactor -= returnSpeed * Time.deltaTime;

                // On the first pass the factor falls past zero until it is below -overBankRatio,
                // and RIGHTRETURN then brings it back. The next zero crossing, with the ripple
                // flag set, ends in NEUTRAL. With overBankRatio 0.2, a factor of 1 runs down to
                // about -0.2 and then back up to about 0.
                if (bankingFactor < 0.0f && bankingRipple)
                {
                    bankingFactor = 0.0f;
                    bankingRipple = false;
                    bankingState = BankingState.NEUTRAL;
                }
                if (bankingFactor < -overBankRatio && !bankingRipple)
                {
                    bankingState = BankingState.RIGHTRETURN;
                    bankingRipple = true;
                }
                break;
            case BankingState.RIGHTBANK: //Interpolated bank to the right when player pressed the key right
                if (bankingFactor >= -1.0f)
                {
                    bankingFactor -= bankSpeed * Time.deltaTime;
                }
                break;
            case BankingState.RIGHTRETURN: //Player released the right key (triggers right over bank rippling)
                bankingFactor += returnSpeed * Time.deltaTime;
                
                // Mirror of LEFTRETURN: an overshoot past +overBankRatio is undone by LEFTRETURN.
                if (bankingFactor > 0.0f && bankingRipple) 
                { 
                    bankingFactor = 0.0f;
                    bankingRipple = false; 
                    bankingState = BankingState.NEUTRAL;
                }
                if (bankingFactor > overBankRatio && !bankingRipple)
                {
                    bankingState = BankingState.LEFTRETURN;
                    bankingRipple = true;
                }
                break;
            case BankingState.FASTRIGHT: //Triggered when banking right from another bank state
                // Entered when the direction flips mid-bank; runs at twice bankSpeed until the
                // factor is past -1, then holds as RIGHTBANK.
                if (bankingFactor >= -1.0f)
                {
                    bankingFactor -= bankSpeed * 2f * Time.deltaTime;
                }
                else
                {
                    bankingState = BankingState.RIGHTBANK;
                }
                break;
            case BankingState.FASTLEFT: //Triggered when banking left from another bank state
                if (bankingFactor <= 1.0f)
                {
                    bankingFactor += bankSpeed * 2f * Time.deltaTime;
                }
                else
                {
                    bankingState = BankingState.LEFTBANK;
                }
                break;
        }
        // Negative factors count down from 360. With maxBankingAngle 30 and a linear curve, 0.5
        // gives 15 degrees and -0.5 gives 345.
        if (bankingFactor < 0.0f)
        {
            // returningCurve applies only on the overshoot side of a return; every other case uses
            // bankingCurve.
            if (bankingState == BankingState.LEFTRETURN) //Has ripple effect on returning from the bank
            {
                finalAngle = 360.0f - maxBankingAngle * returningCurve.Evaluate(-bankingFactor);
            }
            else
            {
                finalAngle = 360.0f - maxBankingAngle * bankingCurve.Evaluate(-bankingFactor);
            }
        }
        else
        {
            if (bankingState == BankingState.RIGHTRETURN) //Has ripple effect on returning from the bank
            {
                finalAngle = maxBankingAngle * returningCurve.Evaluate(bankingFactor);
            }
            else
            {
                finalAngle = maxBankingAngle * bankingCurve.Evaluate(bankingFactor);
            }
        }

        shipRotAxis.z = finalAngle;
        shipRotation = QuaternionTransformations.ToQuaternion(shipRotAxis);
        // The inverse and differential styles use the rotation computed this frame, not the
        // tractor's previous one.
        switch (cameraFollowStyle)
        {
            case CameraFollowType.DONT_BANK: //Keeps the final camera rotation at 0
                // Undoes this object's own world rotation; the tractor's bank plays no part.
                cameraTarget.transform.localRotation = Quaternion.Inverse(transform.rotation);
                break;
            case CameraFollowType.BANK_FOLLOWING: //Simple camera is a child of the ship
                break;
            case CameraFollowType.BANK_INVERSE: //Camera turns inverse to the ship when banking
                cameraTarget.transform.rotation = Quaternion.Inverse(shipRotation);
                break;
            case CameraFollowType.BANK_DIFFERENTIAL: //Camera local rotation is the inverse of the ship bank
                cameraTarget.transform.localRotation = Quaternion.Inverse(shipRotation);
                break;
            default:
                break;
        }
        shipTractor.transform.localRotation = shipRotation;
    }

    /// <summary>
    /// From NEUTRAL, or from a hold in the same direction, this starts a normal bank. From any
    /// other state, including returns and fast banks, it starts the fast bank toward the requested
    /// side.
    /// </summary>
    void OnShipBank(bool right)
    {
        if (!isPaused)
        {
            if (bankingState == BankingState.NEUTRAL || bankingState == (right ? BankingState.RIGHTBANK : BankingState.LEFTBANK))
            {
                bankingState = (right ? BankingState.RIGHTBANK : BankingState.LEFTBANK);
            }
            else
            {
                bankingState = (right ? BankingState.FASTRIGHT : BankingState.FASTLEFT);
            }
        }
    }
}
