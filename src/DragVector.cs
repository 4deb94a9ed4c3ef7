/*
 * Turns a drag on this UI element into a steering direction: the current viewport point minus a
 * lagging point that catches up at 1 viewport unit per second. Steering therefore holds while the
 * finger moves and fades once it stops. Release zeroes it at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragVector : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	private Vector2 lastVector;
	private Vector2 currVector;

	public Vector2 Vector
	{
		get
		{
			// Viewport coordinates run 0..1, so a drag from x 0.5 to 0.3 gives -0.2 and IsLeft is
			// true.
			return currVector - lastVector;
		}
	}

	public bool IsLeft
	{
		get
		{
			return Vector.x < 0;
		}
	}

	public bool IsRight
	{
		get
		{
			return Vector.x > 0;
		}
	}

	public bool IsUp
	{
		get
		{
			return Vector.y > 0;
		}
	}

	public bool IsDown
	{
		get
		{
			return Vector.y < 0;
		}
	}

	void Update()
	{
		FollowFloat (ref lastVector.x, currVector.x);
		FollowFloat (ref lastVector.y, currVector.y);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		currVector = GetViewportPoint(eventData.pressPosition);
		// A press starts with a zero vector, so a tap alone does not steer.
		lastVector = currVector;
	}

	public void OnDrag(PointerEventData eventData)
	{
		currVector = GetViewportPoint(eventData.position);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		lastVector = currVector;
	}

	private Vector2 GetViewportPoint(Vector2 position)
	{
		return UiControl.Inst.uiCamera.ScreenToViewportPoint(position);
	}

	private void FollowFloat(ref float value, float target)
	{
		var speed = 1f;
		if (value < target) {
			// The clamp bounds stop the lagging value from passing its target within one frame.
			value = Mathf.Clamp (value + speed * Time.deltaTime, value, target);
		} 
		else if (value > target) {
			value = Mathf.Clamp (value - speed * Time.deltaTime, target, value);
		}
	}
}
