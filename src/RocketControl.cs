/*
 * Pooled rocket fired from 3 units ahead of the car. It spins and flies forward at 1.3 times the
 * car's speed, then hides and notifies PlayControl once past z 100. Hits on enemies are handled by
 * the enemy's trigger.
 */
using UnityEngine;

public class RocketControl : ObjectPool
{
	public Transform rocket;

	void Awake()
	{
		gameObject.AddComponent<UpdateCurvedVector> ();
		boxCollider = GetComponent<BoxCollider> ();
	}

	private BoxCollider boxCollider;

	public override void Show ()
	{
		base.Show ();
		boxCollider.enabled = true;
	}

	public override void Hide ()
	{
		base.Hide ();
		transform.position = new Vector3(1000f, 0f, 0f);
		boxCollider.enabled = false;
	}

	void Update ()
	{
		if (IsVisible) {
			rocket.Rotate (0f, 0f, 600f * Time.deltaTime);

			var speed = 1.3f * CarControl.Inst.Speed;

			transform.Translate (0, 0, speed * Time.deltaTime);
			if (transform.position.z > 100f) {
				Hide ();
				PlayControl.Inst.OnRocketFinish ();
			}
		}
	}

	public void Shoot()
	{
		Show ();
		// Placed after Show, replacing the parked position set by Hide.
		transform.position = CarControl.Inst.transform.position + new Vector3(0, 0, 3f);
	}
}
