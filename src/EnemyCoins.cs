/*
 * Keeps one shared pool of ten inactive coin objects and launches them from any caller through the
 * static ThrowCoins. Start instantiates the pool from coinPrefab and hides each coin. The pool and
 * force are static, so ThrowCoins works only after Start has filled the pool.
 */
using UnityEngine;

public class EnemyCoins : MonoBehaviour
{
    public GameObject coinPrefab;
    private static GameObject[] coins;

    private static Vector3 pos;
    private static Vector3 posOffset;
    private static Vector2 coinForce;

    void Start()
    {
        coins = new GameObject[10];

        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = Instantiate(coinPrefab) as GameObject;
            coins[i].SetActive(false);
        }

        coinForce = new Vector2();
        posOffset = new Vector3(2, 0, 0);
    }

    public static void ThrowCoins(Vector3 pos, int numberOfCoins)
    {
        int added = 0;

        for (int i = 0; i < coins.Length; i++)
        {
            if (!coins[i].activeSelf)
            {
                coins[i].transform.position = pos + posOffset;
                // Integer Range excludes its upper bound, so x is 500 to 599 and y is 50 to 499.
                // The force is zeroed after each coin, so pushes never add up across coins.
                coinForce.x += UnityEngine.Random.Range(500, 600);
                coinForce.y += UnityEngine.Random.Range(50, 500);
                coins[i].SetActive(true);
                coins[i].rigidbody2D.AddForce(coinForce);
                coinForce = Vector2.zero;
                // Stops once numberOfCoins coins are launched. If fewer coins are inactive, it
                // launches only as many as it finds.
                if (++added >= numberOfCoins)
                    break;
            }
        }
    }
}
