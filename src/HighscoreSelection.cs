/// <summary>
/// Holds one static level number that any code can read or write without an instance.
/// </summary>
public static class HighscoreSelection
{
    public static int level;
}
