// Stand-in for the Giftiz rewards SDK: it calls no server, it only counts completed missions.

/// <summary>
/// Records each completed mission instead of reporting it to the rewards service.
/// </summary>
public static class GiftizBinding
{
    /// <summary>How many missions were completed in this process.</summary>
    public static int missionsCompleted;

    public static void missionComplete()
    {
        missionsCompleted++;
        System.Console.WriteLine("Giftiz stand-in: mission complete (" + missionsCompleted + ")");
    }
}
