/*
 * Pooled pickup that spins and, while waves play, scrolls toward the camera at the car's speed,
 * hiding once past the stop line. StartWave places it and draws its type.
 */
using UnityEngine;

public class CoinControl : ObjectPool
{
	public Transform coin;
	public MeshRenderer[] coinMeshes;

	void Awake()
	{
		gameObject.AddComponent<UpdateCurvedVector> ();
		boxCollider = GetComponent<BoxCollider> ();
	}

	private BoxCollider boxCollider;

	public int CoinType
	{
		get;
		set;
	}

	public override void Show ()
	{
		base.Show ();
		boxCollider.enabled = true;
	}

	public override void Hide ()
	{
		base.Hide ();
		// Parked far to the side with its collider off, so a hidden coin cannot be picked up.
		transform.position = new Vector3(1000f, 0f, 0f);
		boxCollider.enabled = false;
	}

	void Update ()
	{
		if (IsVisible) {
			coin.Rotate (0f, -360f * Time.deltaTime, 0f);
			if (WaveControl.Inst.playing) {
				transform.Translate (0, 0, -CarControl.Inst.Speed * Time.deltaTime);
				if (transform.position.z < GamePlayConst.STOP_POSITION_Z) {
					Hide ();
				}
			}
		}
	}

	public void StartWave(Vector3 position)
	{
		Show ();
		transform.position = position;
		// Type 0 comes 80% of the time, 1 comes 15% and 2 comes 5%; only the mesh with that index
		// is enabled.
		CoinType = Common.Rand (80, 15, 5);
		for (int i = 0; i < coinMeshes.Length; i++) {
			if (i == CoinType) {
				coinMeshes [i].enabled = true;
			} else {
				coinMeshes [i].enabled = false;
			}
		}
	}
}
