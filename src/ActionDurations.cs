/// <summary>
/// Seconds that a whole woodcut or mining takes; the player drops a resource each third of it.
/// </summary>
public static class ActionDurations {
    public const float WOOD_CUT = 3f;
    public const float MINE = 4f;
}
