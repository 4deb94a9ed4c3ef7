/*
 * Moves the car sideways and tilts its model from the left and right flags. Turn speed and yaw
 * each ease toward a target whose rate is scaled by speedFactor. If both flags are set, left wins.
 */
using UnityEngine;

public class CarTurn : MonoBehaviour
{
	public Transform rotateTransform;

	public bool left;
	public bool right;

	public float maxTurnSpeed = 5f;
	public float turnAcceleration = 10f;

	public float maxX = 2.5f;
	public float maxRotation = 8f;
	public float rotateSpeed = 60f;

	public float speedFactor = 1f;

	private float turnSpeed;
	private float rotate;

	void Update()
	{
		var finalTurnSpeed = 0f;
		var finalRotation = 0f;
		if (left) {
			// Reversing direction drops any speed the other way, so the turn starts from zero
			// instead of slowing through it.
			if (turnSpeed > 0) {
				turnSpeed = 0;
			}
			finalTurnSpeed = -maxTurnSpeed;
			finalRotation = -maxRotation;
		} else if (right) {
			if (turnSpeed < 0) {
				turnSpeed = 0;
			}
			finalTurnSpeed = maxTurnSpeed;
			finalRotation = maxRotation;
		}
		Common.Follow (ref turnSpeed, finalTurnSpeed * speedFactor, turnAcceleration * speedFactor);
		if (turnSpeed != 0) {
			var position = transform.position;
			// Keeps the car within ±maxX, which defaults to 2.5.
			position.x = Mathf.Clamp (position.x + turnSpeed * Time.deltaTime, -maxX, maxX);
			transform.position = position;
		}
			
		// With no flag set the target is 0, so the yaw eases back to straight.
		Common.Follow (ref rotate, finalRotation, rotateSpeed * speedFactor);
		rotateTransform.localEulerAngles = new Vector3 (
			rotateTransform.localEulerAngles.x, rotate, rotateTransform.localEulerAngles.z);
	}
}
