using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While playing, spawns a wave ahead of the car each time it has driven waveDistance: an enemy in
/// one lane and a row of coins in another. Lanes are exact x positions within the car's reach.
/// </summary>
public class WaveControl : ReferenceSingleton<WaveControl>
{
	public EnemyControl enemyPrefab;
	public CoinControl coinPrefab;

	public int enemyCount = 8;
	public int coinCount = 30;

	public float spawnZ = 120f;
	public float waveDistance = 40f;
	public int coinsPerWave = 5;
	public float coinGap = 3f;

	public bool playing;

	private ListPool<EnemyControl> enemyPool;
	private ListPool<CoinControl> coinPool;
	private List<ObjectPool> listObject = new List<ObjectPool> ();
	private float distance;

	/// <summary>
	/// The wave objects now on the road.
	/// </summary>
	public List<ObjectPool> ListObject
	{
		get
		{
			return listObject;
		}
	}

	void Start()
	{
		enemyPool = new ListPool<EnemyControl> ();
		enemyPool.Add (enemyPrefab, transform, enemyCount);
		coinPool = new ListPool<CoinControl> ();
		coinPool.Add (coinPrefab, transform, coinCount);
	}

	void Update()
	{
		listObject.RemoveAll ((o) => !o.IsVisible);
		if (playing) {
			distance += CarControl.Inst.Speed * Time.deltaTime;
			if (distance >= waveDistance) {
				distance = 0;
				StartWave ();
			}
		}
	}

	private void StartWave()
	{
		var maxX = CarControl.Inst.carTurn.maxX;
		var lanes = new float[] { -maxX, 0f, maxX };
		var enemyLane = Random.Range (0, lanes.Length);
		var coinLane = (enemyLane + Random.Range (1, lanes.Length)) % lanes.Length;

		var enemy = enemyPool.FindOne ();
		if (enemy != null) {
			// Joins the list after StartWave, so it does not count itself as the enemy in front.
			enemy.StartWave (new Vector3 (lanes [enemyLane], 0f, spawnZ));
			listObject.Add (enemy);
		}
		for (int i = 0; i < coinsPerWave; i++) {
			var coin = coinPool.FindOne ();
			if (coin == null) {
				break;
			}
			coin.StartWave (new Vector3 (lanes [coinLane], 0f, spawnZ + i * coinGap));
			listObject.Add (coin);
		}
	}
}
