/*
 * Translates touch gestures, keyboard keys and joystick buttons into ship movement and weapon
 * commands, filtered by control locks from the game-play events. Keyboard and joystick input is
 * polled every frame and routed into the same handlers as touch, so the locks apply to all of
 * them. The gatling hold belongs to one finger index at a time, with keyboard and joystick holds
 * using index -1.
 */
using UnityEngine;

public class GameControlsManager : MonoBehaviour {

    /// <summary>
    /// Seconds after an accepted left or right move before another move in that same direction is
    /// accepted.
    /// </summary>
    public float keyboardRepeatDelay = 0.2f;

    /// <summary>
    /// Time.time of the last accepted move per side; the matching On flag blocks repeats until more
    /// than keyboardRepeatDelay has passed.
    /// </summary>
    private float           leftTimer = 0.0f;
    private float           rightTimer = 0.0f;
    private bool            leftTimerOn = false;
    private bool            rightTimerOn = false;

    /// <summary>
    /// Only the finger that started the gatling hold can end it.
    /// </summary>
    private int             holdingFingerIndex = 0;
    private bool            fingerHolding = false;

    private bool motionLocked = false;
    private bool holdLocked = false;
    private bool swipeUpLocked = false;
    private bool swipeDownLocked = false;


	void OnEnable(){
        Initialize();
    }

    void OnDisable(){
        DeInitialize();
    }

	void Update ()
	{
        CheckDebugKeyboardControls();
	}

    private void Initialize(){
        ControlEventManager.OnStartHoldPosition     += OnStartHoldPosition;
        ControlEventManager.OnEndHold               += OnEndHold;
        ControlEventManager.OnHFlick                += OnHFlick;
        ControlEventManager.OnVFlick                += OnVFlick;

        GamePlayEventManager.OnUpdateControlLocks += OnUpdateControlLocks;
    }

    private void DeInitialize(){
        ControlEventManager.OnStartHoldPosition     -= OnStartHoldPosition;
        ControlEventManager.OnEndHold               -= OnEndHold;
        ControlEventManager.OnHFlick                -= OnHFlick;
        ControlEventManager.OnVFlick                -= OnVFlick;

        GamePlayEventManager.OnUpdateControlLocks -= OnUpdateControlLocks;
    }

    private void OnUpdateControlLocks(bool motionLock, bool holdLock, bool swipeUpLock, bool swipeDownLock){
        motionLocked = motionLock;
        holdLocked = holdLock;
        swipeUpLocked = swipeUpLock;
        swipeDownLocked = swipeDownLock;
    }
    
    /// <summary>
    /// The free flick event is raised even when motion is locked, so its listeners still see the
    /// gesture; only the ship move is gated.
    /// </summary>
    private void OnHFlick(bool axis){
        GamePlayEventManager.TriggerFreeHFlick(axis);

        if(!motionLocked)
            GamePlayEventManager.TriggerMoveShip(axis);
    }

    /// <summary>
    /// A second finger pressing while one already holds is ignored, and no hold starts while
    /// holdLocked.
    /// </summary>
    private void OnStartHoldPosition(int index, Vector2 position){
        if(!holdLocked && !fingerHolding){
            WeaponEventManager.TriggerGatlingStartCommand();
            fingerHolding = true;
            holdingFingerIndex = index;
        }
    }

    /// <summary>
    /// A hold started before holdLocked was set can still be ended here, because the lock is not
    /// checked.
    /// </summary>
    private void OnEndHold(int index){
        if(fingerHolding && index == holdingFingerIndex){
            WeaponEventManager.TriggerGatlingStopCommand();
            fingerHolding = false;
            holdingFingerIndex = 0;
        }
    }

    /// <summary>
    /// true takes the swipe-up path (pounder fire) and false the swipe-down path (alternate fire),
    /// each with its own lock.
    /// </summary>
    private void OnVFlick(bool axis){
        if(axis){
            if(!swipeUpLocked)
                WeaponEventManager.TriggerPounderFire();
        }else{
            if(!swipeDownLocked)
                WeaponEventManager.TriggerPounderAltFire();
        }
    }

    private void CheckDebugKeyboardControls(){
        int horizontalInput = 0;

        if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)){
            Debug.Log(Input.GetAxis("Horizontal"));
            horizontalInput = -1;
        }

        // If both sides are held, this later check overwrites the left value, so right wins.
        if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)){
            horizontalInput = 1;
        }

        if(!Input.GetKey("d") && !Input.GetKey(KeyCode.RightArrow) && !Input.GetKey("a") && !Input.GetKey(KeyCode.LeftArrow))
            horizontalInput = 0;

        // Example with keyboardRepeatDelay 0.2: holding A from time 1.0 moves left at 1.0, the
        // flag clears once Time.time passes 1.2, and the next move fires on the first frame after
        // that.
        switch(horizontalInput){
            case -1:{
                if(!leftTimerOn){
                    OnHFlick(false);
                    leftTimer = Time.time;
                    leftTimerOn = true;
                }
                break;
            }
            case 1: {
                if(!rightTimerOn){
                    OnHFlick(true);
                    rightTimer = Time.time;
                    rightTimerOn = true;
                }
                break;
            }
            case 0: break;  //no movement
        }

        // These checks run every frame whatever the input, so releasing and pressing again within
        // the delay still waits out the timer.
        if((Time.time - leftTimer) > keyboardRepeatDelay){
            leftTimerOn = false;
        }

        if((Time.time - rightTimer) > keyboardRepeatDelay){
            rightTimerOn = false;
        }

        // Debug shortcuts work only when the DebugMode preference is 1, and they skip the control
        // locks.
        if(PlayerPrefs.GetInt("DebugMode", 0) == 1){
            if(Input.GetKeyDown(KeyCode.F5)){
                GamePlayEventManager.TriggerPlayerEmpBomb();
            }

            if(Input.GetKeyDown(KeyCode.F6)){
                GamePlayEventManager.TriggerInstantPlayerHealth(50f);
            }
        }


        //COMMANDS
        if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(JoyStickConfig.a))
            OnStartHoldPosition(-1, Vector2.zero);

        // Releasing ends only a hold started with the same -1 index, so a touch hold is left
        // alone.
        if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(JoyStickConfig.a))
            OnEndHold(-1);

        // GetKey rather than GetKeyDown, so the pounder command is sent on every frame the key is
        // held.
        if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(JoyStickConfig.x) || Input.GetKey(JoyStickConfig.lt))
            OnVFlick(true);

        if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(JoyStickConfig.y) || Input.GetKey(JoyStickConfig.rt))
            OnVFlick(false);

        // Stick tilt past motionSensitivity shares the keyboard's repeat timers, so key and stick
        // together still give one move per delay.
        if(Input.GetAxis("Horizontal") <= -JoyStickConfig.motionSensitivity || Input.GetKey(JoyStickConfig.ls)){
            if(!leftTimerOn){
                OnHFlick(false);
                leftTimer = Time.time;
                leftTimerOn = true;
            }
        }

        if(Input.GetAxis("Horizontal") >= JoyStickConfig.motionSensitivity || Input.GetKey(JoyStickConfig.rs)){
            if(!rightTimerOn){
                OnHFlick(true);
                rightTimer = Time.time;
                rightTimerOn = true;
            }
        }
    }
}
