/*
 * Marks a ground prefab's rows. GroundSpawner matches a placed block's ends flags against the next
 * block's canConnect flags, and Diff names the difficulty tiers.
 */
using UnityEngine;

public class GroundPrefabProperties : MonoBehaviour
{
    public enum Diff
    {
        Easy,
        Normal,
        Hard,
    }

    public bool endsTop;
    public bool endsMid;
    public bool endsBot;
    public bool canConnectTop;
    public bool canConnectMid;
    public bool canConnectBot;
}
