/*
 * On Start, writes the system memory size reported by SystemInfo, in megabytes, into this object's
 * TextMesh.
 */
using UnityEngine;

public class DebugText : MonoBehaviour {
    TextMesh coins;
    TextMesh block;
    Vector2 playerPos;
    RaycastHit2D hit;
    GameObject player;
    menuCoins coin;
    void Start()
    {
        gameObject.GetComponent<TextMesh>().text = SystemInfo.systemMemorySize.ToString();
    }

}
