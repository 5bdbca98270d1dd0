/*
 * Static state shared across scene loads.
 */
using UnityEngine;

public static class StaticVariables {
    public static bool princessShown = false;

	/// <summary>
	/// Stays at -1 until PlayerSave loads the saved last level.
	/// </summary>
	public static int level = -1;
    public static int currentLevelIndex;

    public static bool lowMemoryDevice;
    public static bool debug = false;
}
