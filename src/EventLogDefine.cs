/// <summary>
/// Fixed event names, each string equal to its constant's name, for game, share, banner,
/// interstitial, more and settings actions.
/// </summary>
public static class EventLogDefine {
    public const string START_GAME = "START_GAME";
    public const string PLAY_GAME = "PLAY_GAME";
    public const string SHARE_SCORE = "SHARE_SCORE";

    public const string CLICK_MORE = "CLICK_MORE";

    public const string NEW_BANNER = "NEW_BANNER";
    public const string CLICK_BANNER = "CLICK_BANNER";

    public const string NEW_INTERSTITIAL = "NEW_INTERSTITIAL";
    public const string CLICK_INTERSTITIAL = "CLICK_INTERSTITIAL";

    public const string CLICK_SETTING = "CLICK_SETTING";
}
