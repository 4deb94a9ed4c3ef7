/*
 * Pooled obstacle car that drives at its own speed while the world scrolls by at the player's
 * speed. StartWave places and resets it, freezes its physics, and may make it lucky, which means
 * five times faster. Explosion unfreezes it and knocks it away. A rocket hit explodes it sideways,
 * scores 2 and hides it after 2 s. Coins it touches are hidden.
 */
using UnityEngine;


public class EnemyControl : ObjectPool
{
	private const int PERCENT_LUCKY = 50;

	private float speed;
	private bool explosion;
	private bool isLucky;

	private BoxCollider boxCollider;
	private Rigidbody rigidBody;

	/// <summary>
	/// Offsets from the enemy to the blast origin, below and to the left or right, so the blast
	/// throws it up and to one side.
	/// </summary>
	private Vector3[] explosionPositions = new Vector3[] {
		new Vector3(-5f, -7f, 0f),
		new Vector3(5f, -7f, 0f)
	};

	public bool IsExplosion
	{
		get
		{
			return explosion;
		}
	}

	void Awake()
	{
		rigidBody = GetComponent<Rigidbody> ();

		gameObject.AddComponent<UpdateCurvedVector> ();
		boxCollider = GetComponent<BoxCollider> ();
	}

	public void Explosion(Vector3 position)
	{
		// Guard so each enemy explodes once; Hide resets the flag for reuse.
		if (!explosion) {
			explosion = true;
			GameUtil.EnablePhysic (rigidBody, true);
			rigidBody.AddExplosionForce (7f, position, 0f, 5f, ForceMode.Impulse);
		}
	}

	public void StartWave(Vector3 position)
	{
		Show ();
		transform.position = position;
		transform.rotation = Quaternion.identity;
		// The net speed is speed × factor − car speed; with the car at 40 this gives -45 normally
		// and -65 when lucky.
		speed = -5f;
		isLucky = Random.Range (0, 100) < PERCENT_LUCKY
			&& !FrontEnemyTooClosed();

		// Position and rotation are frozen so it moves only through Translate until it explodes.
		GameUtil.EnablePhysic (rigidBody, false);
	}

	private bool FrontEnemyTooClosed()
	{
		// Returns true for any enemy listed by WaveControl that is in the same lane (x within 0.1)
		// and whose z is less than 50 below this one, including every one with a greater z.
		var listObject = WaveControl.Inst.ListObject;
		for (int i = 0; i < listObject.Count; i++) {
			if (listObject [i].GetComponent<EnemyControl> () != null) {
				var otherPosition = listObject [i].transform.position;
				var position = transform.position;
				if (Mathf.Abs(position.x - otherPosition.x) < 0.1f) {
					var dis = position.z - otherPosition.z;
					if (dis < 50f) {
						return true;
					}
				}
			}
		}
		return false;
	}

	public override void Show ()
	{
		base.Show ();
		boxCollider.enabled = true;
	}

	public override void Hide ()
	{
		base.Hide ();
		explosion = false;
		// Parked far to the side with its collider off, so a hidden enemy cannot collide.
		transform.position = new Vector3(1000f, 0f, 0f);
		boxCollider.enabled = false;
	}

	void Update ()
	{
		if (IsVisible && PlayControl.Inst.playState == PlayState.Play) {
			var factor = 1f;
			if (isLucky) {
				factor = 5f;
			}
			// An exploded enemy drops its own motion and just drifts back at the car's speed.
			var finalSpeed = IsExplosion ? 0f - CarControl.Inst.Speed :
				speed * factor - CarControl.Inst.Speed;
			transform.Translate (0, 0, finalSpeed * Time.deltaTime);
			if (transform.position.z < GamePlayConst.STOP_POSITION_Z) {
				Hide ();
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		var coinControl = other.GetComponent<CoinControl> ();
		if (coinControl != null) {
			coinControl.Hide ();
		}

		var rocketControl = other.GetComponent<RocketControl> ();
		if (rocketControl != null && !explosion) {
			Shoot ();
		}
	}

	private void Shoot()
	{
		SoundControl.Inst.PlaySound ("gameover");
		var targetPosition = transform.position + explosionPositions [Random.Range(0, explosionPositions.Length)];
		Explosion (targetPosition);
		PlayControl.Inst.AddScore (2);
		// Hides 2 s after the hit so the blast can play out.
		RunUtil.RunAfter (this, 2f, () => {
			Hide ();
		});
	}
}
