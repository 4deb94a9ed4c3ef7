/// <summary>
/// Holds one event name whose string equals its constant name.
/// </summary>
public static class HomeEventDefine {
    public const string SHOW_HOME_PAGE = "SHOW_HOME_PAGE";
}
