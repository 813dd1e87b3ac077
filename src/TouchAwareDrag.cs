/*
 * Lets a touch drag this object. When a drag starts on it, the finger index is recorded and the
 * object turns magenta. That finger's positions set a world target at the object's current screen
 * depth, and Update eases the object toward it. Ending the drag with that index restores
 * cubeColor.
 */
using UnityEngine;

public class TouchAwareDrag : MonoBehaviour {

    /// <summary>
    /// SmoothDamp smooth time in seconds; larger values make the object trail further behind the
    /// finger.
    /// </summary>
    public float drag;
    private int dragToFollow = 0;

    private bool isBeingDragged = false;

    private Vector3 screenPoint;
    private Vector3 targetPosition;
    private Vector3 currentVelocity = new Vector3(0.0f, 0.0f, 0.0f);

    public Color cubeColor;

    void OnEnable()
	{
		ControlEventManager.OnStartDragObject += OnStartDragObject;
        ControlEventManager.OnDrag += OnDrag;
        ControlEventManager.OnEndDrag += OnEndDrag;

        gameObject.renderer.material.color = cubeColor;
        // Starting the target at the current position keeps the object still until a drag arrives.
        targetPosition = transform.position;
    }
	
	void OnDisable()
	{
        ControlEventManager.OnStartDragObject -= OnStartDragObject;
        ControlEventManager.OnDrag -= OnDrag;
        ControlEventManager.OnEndDrag -= OnEndDrag;
    }

    void Update()
    {
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref currentVelocity, drag);
    }
    
    void OnStartDragObject(int index, GameObject gObject)
    {
        if(gObject == gameObject)
            if (!isBeingDragged)
            {
                isBeingDragged = true;
                dragToFollow = index;
                gameObject.renderer.material.color = Color.magenta;
            }
    }

	void OnDrag(int index, Vector2 dragPositionOnScreen)
	{

        if (isBeingDragged && index == dragToFollow)
        {
            // Reusing the object's own screen depth keeps the target on the plane through the
            // object facing the camera, so dragging never changes its distance from the camera.
            screenPoint = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 touchPositionOnScreen = new Vector3(dragPositionOnScreen.x, dragPositionOnScreen.y, screenPoint.z);
            Vector3 targetPositionInWorld = Camera.main.ScreenToWorldPoint(touchPositionOnScreen);
            targetPosition = targetPositionInWorld;
        }
	}

    void OnEndDrag(int index)
    {
        if (index == dragToFollow)
        {
            isBeingDragged = false;
            gameObject.renderer.material.color = cubeColor;
        }
    }
}
