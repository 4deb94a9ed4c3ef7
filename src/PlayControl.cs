/*
 * Runs a game session. Play sets the rocket count and state, speeds up the car and starts waves.
 * AddScore accumulates points and schedules a speed-up every 5. EndGame switches state once, stops
 * play and after 1.5 s shows the game-over dialog, whose two choices reload the Play or Home
 * scene. A one-rocket pool backs Shoot, and the rocket button stays hidden until the rocket
 * finishes. IsLeft and IsRight read the drag of the assigned PlayPage.
 */
using UnityEngine;

public class PlayControl : ReferenceSingleton<PlayControl>
{
	private const string PLAY_COUNT = "PLAY_COUNT";

	private int score;
	private int speedUpScore;

	public PlayState playState;

	public RocketControl rocketPrefab;
	private ListPool<RocketControl> listPoolRocket;

	public int Score
	{
		get
		{
			return score;
		}
	}

	public int RocketCount 
	{
		get;
		set;
	}

	private static int PlayCount
	{
		get
		{
			return PlayerSetting.GetInt (PLAY_COUNT, 0);
		}

		set
		{
			PlayerSetting.SetInt (PLAY_COUNT, value);
		}
	}

	public bool GameOver
	{
		get;
		set;
	}

	public bool IsLeft
	{
		get
		{
			return PlayPage.dragVector.IsLeft;
		}
	}

	public bool IsRight
	{
		get
		{
			return PlayPage.dragVector.IsRight;
		}
	}

	public PlayPage PlayPage
	{
		get;
		set;
	}

	public override void OnAwake ()
	{
		base.OnAwake ();
		listPoolRocket = new ListPool<RocketControl>();
		// A single pooled rocket means only one flies at a time; FindOne returns null while it is
		// out.
		listPoolRocket.Add (rocketPrefab, null, 1);
		Background.Inst.Enable (false);
	}

	void Start()
	{
		UiControl.Inst.SwitchPageTransition<PlayPage> (() => {
		});
		Admob.Inst.LoadInterstitial ();
	}

	public void Play()
	{
		RocketCount = GameUtil.GetTotalRocket ();
		playState = PlayState.Play;
		CarControl.Inst.Play ();
		WaveControl.Inst.playing = true;

		PlayCount++;
		var max = 15;
		// A numbered event is logged only for the first 15 plays.
		if (PlayCount <= max) {
			Analytic.Inst.LogEventOnce ("PLAY_GAME_" + PlayCount);
		}
		Analytic.Inst.LogEvent (EventLogDefine.PLAY_GAME);
	}

	public void AddScore(int plus)
	{
		score += plus;
		OnAddScore (plus);
		PlayPage.SetScore (score);
	}

	private void OnAddScore(int plus)
	{
		speedUpScore += plus;
		// The counter resets to 0 rather than carrying over, so 4 then 2 points trigger once and
		// the extra point is dropped.
		if (speedUpScore >= 5) {
			speedUpScore = 0;
			// Delayed by 0.75 s and rechecked, so no speed-up happens after the game ends.
			RunUtil.RunAfter (this, 0.75f, () => {
				if (playState == PlayState.Play) {
					if (!CarControl.Inst.IsMaxSpeed) {
						CarControl.Inst.IncreaseSpeed (5f, () => {

						});
						StartCoroutine(Common.BlinkText(PlayPage.speedUp, "Speed Up"));
					} else {
						StartCoroutine(Common.BlinkText(PlayPage.speedUp, "Max Speed"));
					}
				}
			});
		}
	}

	public void EndGame()
	{
		// Guard so repeated collisions end the game only once.
		if (playState == PlayState.Play) {
			GameOver = true;
			playState = PlayState.End;

			SoundControl.Inst.StopBgm ();

			CurvedControl.Inst.playing = false;
			WaveControl.Inst.playing = false;
			SoundControl.Inst.PlaySound ("gameover");
			PlayEvent.Inst.Notify ("GAME_OVER");
			UiControl.Inst.Flash ();
			RunUtil.RunAfter (this, 1.5f, () => {
				UiControl.Inst.ShowDialog<GameOverDialog> (() => {
					Admob.Inst.ShowInterstitial ();
					Scene.LoadScene ("Play");
					SoundControl.Inst.PlayBgm("home");
				}, () => {
					Admob.Inst.ShowInterstitial ();
					Scene.LoadScene ("Home");
					SoundControl.Inst.PlayBgm("home");
				});
			});

		}
	}

	public void Shoot()
	{
		if (RocketCount > 0) {
			var rocket = listPoolRocket.FindOne ();
			if (rocket != null) {
				SoundControl.Inst.PlaySound ("shoot");
				rocket.Shoot ();
				RocketCount--;
				// The button is shown again by OnRocketFinish.
				Common.SetActive (PlayPage.rocketButton, false);
			}
		}
	}

	public void OnRocketFinish()
	{
		// Shown only while still playing with rockets left.
		if (playState == PlayState.Play && RocketCount > 0) {
			Common.SetActive (PlayPage.rocketButton, true);
		}
	}
}
