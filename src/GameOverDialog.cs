using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the run's score and the best score; OK replays, Cancel goes home.
/// </summary>
public class GameOverDialog : Dialog {
    public Text score, bestScore;

    public override void OnShow(params object[] param) {
        base.OnShow(param);

        var playScore = PlayControl.Inst.Score;
        if (playScore > GameUtil.GetBestScore()) {
            GameUtil.SetBestScore(playScore);
        }
        GameUtil.TotalScore += playScore;

        score.text = playScore.ToString();
        bestScore.text = GameUtil.GetBestScore().ToString();
    }
}
