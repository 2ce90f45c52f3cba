/// <summary>
/// Persistent flags recording which tutorial steps have been completed, each stored under its own
/// key with false as the default.
/// </summary>
public static class GuidePref
{
    public static GameBooleanPreference isStartGuided = new GameBooleanPreference("StartGuideKey" , false);
    public static GameBooleanPreference isAimingGuided = new GameBooleanPreference("AimGuideKey", false);
    public static GameBooleanPreference isBoomGuided = new GameBooleanPreference("BoomGuideKey", false);
    public static GameBooleanPreference isItemGuided = new GameBooleanPreference("AimItemKey", false);
    /// <summary>
    /// Leaves isStartGuided untouched; only the three steps run by GamePlayGuideController are
    /// cleared.
    /// </summary>
    public static void resetGuide()
    {
        isAimingGuided.setValue(false);
        isBoomGuided.setValue(false);
        isItemGuided.setValue(false);
    }
}
