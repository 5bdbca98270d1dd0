/*
 * Trigger volume that ends the game when the player reaches it and deactivates most other objects
 * that enter it.
 */
using UnityEngine;
using System.Collections;

public class Destroyer : MonoBehaviour {

    Game game;

    void Awake()
    {
        game = GameObject.Find("GameManager").GetComponent<Game>();
    }

    IEnumerator setFalse(GameObject go)
    {
        yield return new WaitForSeconds(1);
        go.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Because && binds tighter than ||, the middle test means a trigger collider whose root
        // object is named PlayerObject.
        if (other.name == "physicsCollider" || other.isTrigger && other.transform.root.gameObject.name == "PlayerObject" || other.gameObject.tag == "Player")
        {
            game.StopGame(true);
            other.gameObject.SetActive(false);
        }
        else if (other.gameObject.tag != "Enemy" && other.gameObject.tag != "Cake" && other.gameObject.tag != "Coin")
        {
            // The whole root hierarchy is deactivated, while objects tagged Enemy, Cake or Coin
            // are left untouched.
            other.transform.root.gameObject.SetActive(false);
        }
    }
}
