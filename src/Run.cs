using System;

/// <summary>
/// Handle for the RunUtil helpers: clearing its actions stops them (see RunUtil.Abort).
/// </summary>
public class Run {
    public Action action;
    public Action<float> lerpAction;

    public Run(Action action) {
        this.action = action;
    }

    public Run(Action<float> lerpAction) {
        this.lerpAction = lerpAction;
    }
}
