using UnityEngine;

public class ScrollScript : MonoBehaviour
{

    public float speedFactor;
    Vector2 move;
    Game game;
    // Use this for initialization
    void Start()
    {

        game = GameObject.FindWithTag("GameManager").GetComponent<Game>();
        move = new Vector2(1f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Texture scrolling follows the game speed, so layers with different speedFactor values
        // give parallax.
        move.Set(game.speed * speedFactor, 0);
        renderer.material.mainTextureOffset += move * Time.deltaTime;
    }
}
