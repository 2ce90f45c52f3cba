/// <summary>
/// String conversions shared by the game.
/// </summary>
public static class FuncStr
{
    /// <summary>
    /// Text that is not a whole number reads as 0.
    /// </summary>
    public static long parseLong(string text)
    {
        long value;
        long.TryParse(text, out value);
        return value;
    }

    /// <summary>
    /// Same format as the countdown label, e.g. 150 seconds gives "02:30".
    /// </summary>
    public static string secondToString(float seconds)
    {
        return CountdownController.secondsToString(seconds);
    }
}
