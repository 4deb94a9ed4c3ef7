using System;

/// <summary>
/// Calls an action that may be null.
/// </summary>
public static class ActionUtil {
    public static void Call(Action action) {
        if (action != null) action();
    }

    public static void Call<T>(Action<T> action, T param) {
        if (action != null) action(param);
    }
}
