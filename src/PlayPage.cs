using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page a run is played on: steering, score, speed-up text and the rocket button.
/// </summary>
public class PlayPage : Page {
    public DragVector dragVector;
    public Text score;
    public Text speedUp;
    public GameObject rocketButton;

    public override void OnShow(params object[] param) {
        base.OnShow(param);
        PlayControl.Inst.PlayPage = this;
        SetScore(0);
        speedUp.text = "";
    }

    public override void OnFinishShow() {
        // The run starts once the page has come in.
        PlayControl.Inst.Play();
    }

    public void SetScore(int value) {
        score.text = value.ToString();
    }

    public void ClickRocket() {
        PlayControl.Inst.Shoot();
    }
}
