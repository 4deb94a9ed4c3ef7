/*
 * Drives the player car's forward speed and handles its collisions. Speed is tweened toward a
 * clamped target, and each frame it is copied into the CarTurn steering as a factor of the 40 base
 * speed; other objects read it to scroll the world past the car. Steering input is forwarded only
 * while the play state is Play. Touching an enemy that has not yet exploded blows up both and ends
 * the game. Touching a coin hides it and adds 1, 2 or 5 points by its type.
 */
using UnityEngine;
using System;

public class CarControl : ReferenceSingleton<CarControl>
{
	private const float baseSpeed = 40f;
	private const float maxSpeed = 70f;

	private MeshRenderer[] meshRenderers;

	private float speed;

	public CarTurn carTurn;

	public float Speed 
	{
		get 
		{
			return speed;
		}
	}

	public float SpeedFactor
	{
		get
		{
			// Ratio to the base speed, e.g. 40 gives 1 and the 70 cap gives 1.75; CarTurn scales
			// its turn speed and tilt rate by it.
			return speed / baseSpeed;
		}
	}

	public bool IsMaxSpeed
	{
		get
		{
			return speed >= maxSpeed;
		}
	}

	void Start()
	{
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
	}

	public void Play()
	{
		// Adds the base speed to the current speed; the curve swing in CurvedControl starts only
		// once this one-second tween completes.
		IncreaseSpeed (baseSpeed, () => {
			CurvedControl.Inst.playing = true;
		});
	}

	public void IncreaseSpeed(float delta, Action onfinish)
	{
		var from = speed;
		// The target is kept within 0..70, e.g. speed 68 plus 5 gives 70, so IsMaxSpeed becomes
		// true.
		var to = Mathf.Clamp (from + delta, 0, maxSpeed);

		LeanTween.value (gameObject, from, to, 1)
			.setOnComplete (onfinish)
			.setEase(LeanTweenType.easeInSine)
			.setOnUpdate ((s) => {
				speed = s;
			});
	}

	void Update()
	{
		carTurn.speedFactor = SpeedFactor;

		// Both flags are cleared every frame so the car stops steering as soon as play ends.
		carTurn.left = false;
		carTurn.right = false;
		if (PlayControl.Inst.playState == PlayState.Play) {
			carTurn.left = PlayControl.Inst.IsLeft;
			carTurn.right = PlayControl.Inst.IsRight;
		}
		// Pushes the shared curve offset into the car's materials so it bends with the road and
		// enemies.
		GameUtil.SetCurVect (meshRenderers, CurvedControl.Inst.curVect);
	}

	void OnCollisionEnter(Collision collision)
	{
		if (!PlayControl.Inst.GameOver) {
			var go = collision.gameObject;
			var enemy = go.GetComponent<EnemyControl> ();
			if (enemy != null && !enemy.IsExplosion) {
				// The midpoint between the two cars is used as the blast origin for both.
				var position = (this.transform.position + go.transform.position) / 2f;
				enemy.Explosion (position);
				Explosion (position);
				PlayControl.Inst.EndGame ();
			}
		}
	}

	void Explosion(Vector3 position)
	{
		var rb = GetComponent<Rigidbody> ();
		// Constraints are lifted first; a frozen body would not move from the impulse.
		GameUtil.EnablePhysic (rb, true);
		rb.AddExplosionForce (5f, position, 5f, 3f, ForceMode.Impulse);
	}

	void OnTriggerEnter(Collider other)
	{
		var coinControl = other.GetComponent<CoinControl> ();
		if (coinControl != null) {
			SoundControl.Inst.PlaySound ("coin");
			coinControl.Hide ();
			if (coinControl.CoinType == 0) {
				PlayControl.Inst.AddScore (1);
			} else if (coinControl.CoinType == 1) {
				PlayControl.Inst.AddScore (2);
			} else if (coinControl.CoinType == 2) {
				PlayControl.Inst.AddScore (5);
			}
		}
	}
}
