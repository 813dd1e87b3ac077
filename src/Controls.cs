/*
 * Turns keyboard state into action values and smoothed axes once per frame. CheckKeyboardControls
 * sets the horizontal, vertical and fire actions from the keys currently held. CalculateAxis then
 * ramps horizontalAxis and verticalAxis toward -1 or 1 from those actions, or back toward 0 when
 * no direction is held. Tab raises a target switch event once per press.
 */
using UnityEngine;

// Controls Script.
public class Controls : MonoBehaviour {
	public float horizontalAxis;
    public float horizontalAxisSensitivity;
    public float horizontalAxisDeadZone;
    public float verticalAxis;
    public float verticalAxisSensitivity;
    public float verticalAxisDeadZone;

    public ActionHorizontalMove playerHorizontalMove;
    public ActionHorizontalLeft playerHorizontalLeft;
    public ActionHorizontalRight playerHorizontalRight;
    public ActionVerticalMove playerVerticalKey;
    public ActionFire playerFire;

    private void Start() 
	{
        playerHorizontalMove = ActionHorizontalMove.NONE;
    }

    void Update() {
        CheckKeyboardControls();
        CalculateAxis();
    }

    private void CheckKeyboardControls()
    {
        
        if (Input.GetKey("d"))
        {
            playerHorizontalMove = ActionHorizontalMove.RIGHT;
        }

        // Checked after "d", so holding both keys moves left; in the same way "s" wins over "w".
        if (Input.GetKey("a"))
        {
            playerHorizontalMove = ActionHorizontalMove.LEFT;
        }

        if (!Input.GetKey("d") && !Input.GetKey("a"))
        {
            playerHorizontalMove = ActionHorizontalMove.NONE;
        }

        if (Input.GetKey("space"))
        {
            playerFire = ActionFire.WEAPON1;
        }
        else
        {
            playerFire = ActionFire.NONE;
        }

        if (Input.GetKey("w"))
        {
            playerVerticalKey = ActionVerticalMove.UP;
        }

        if (Input.GetKey("s"))
        {
            playerVerticalKey = ActionVerticalMove.DOWN;
        }

        if (!Input.GetKey("w") && !Input.GetKey("s"))
        {
            playerVerticalKey = ActionVerticalMove.NONE;
        }

        // GetKeyDown is true only on the frame the key goes down, so holding Tab switches target
        // once.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            TargettingEventManager.TriggerSwitchTarget();
        }
    }

    private void CalculateAxis()
    {
        // Horizontal axis calculation
        if (playerHorizontalMove == ActionHorizontalMove.RIGHT)
        {
            // Reversing direction snaps the axis to 0 before ramping, so it never crawls back
            // across the centre.
            if (horizontalAxis < 0)
            {
                horizontalAxis = 0;
            }
            // Adds the sensitivity once per Update call, not scaled by time, while the axis is
            // below 1, so it can end one step above 1. With sensitivity 0.3 it goes 0.3, 0.6, 0.9,
            // 1.2.
            if (horizontalAxis < 1)
            {
                horizontalAxis += horizontalAxisSensitivity;
            }
        }

        if (playerHorizontalMove == ActionHorizontalMove.LEFT)
        {
            if (horizontalAxis > 0)
            {
                horizontalAxis = 0;
            }
            if (horizontalAxis > -1)
            {
                horizontalAxis -= horizontalAxisSensitivity;
            }
        }

        // With no key held the axis steps toward 0 and snaps to 0 once inside the dead zone. With
        // sensitivity 0.1 and dead zone 0.08, an axis of 0.35 goes to 0.25, then 0.15, then 0.05,
        // which is zeroed.
        if (playerHorizontalMove == ActionHorizontalMove.NONE)
        {
            if (horizontalAxis < -horizontalAxisDeadZone)
            {
                horizontalAxis += horizontalAxisSensitivity;
            }
            if (horizontalAxis > horizontalAxisDeadZone)
            {
                horizontalAxis -= horizontalAxisSensitivity;
            }

            if (horizontalAxis >= -horizontalAxisDeadZone && horizontalAxis <= horizontalAxisDeadZone)
            {
                horizontalAxis = 0;
            }
        }


        // Vertical axis calculation
        if (playerVerticalKey == ActionVerticalMove.UP)
        {
            if (verticalAxis < 0)
            {
                verticalAxis = 0;
            }
            if (verticalAxis < 1)
            {
                verticalAxis += verticalAxisSensitivity;
            }
        }

        if (playerVerticalKey == ActionVerticalMove.DOWN)
        {
            if (verticalAxis > 0)
            {
                verticalAxis = 0;
            }
            if (verticalAxis > -1)
            {
                verticalAxis -= verticalAxisSensitivity;
            }
        }

        if (playerVerticalKey == ActionVerticalMove.NONE)
        {
            if (verticalAxis < -verticalAxisDeadZone)
            {
                verticalAxis += verticalAxisSensitivity;
            }
            if (verticalAxis > verticalAxisDeadZone)
            {
                verticalAxis -= verticalAxisSensitivity;
            }

            if (verticalAxis >= -verticalAxisDeadZone && verticalAxis <= verticalAxisDeadZone)
            {
                verticalAxis = 0;
            }
        }

    }
}
