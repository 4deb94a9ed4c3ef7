/// <summary>
/// Fixed user-facing texts; the newline characters inside them break the lines.
/// </summary>
public static class GameConst {
    public const string REMOVE_ADS = "Remove ads in game\nwith just $1\nDo you want to continue?";

    public const string RATE_MESSAGE = "Would you like to rate this game with high star?";
}
