/*
 * A sprite button that posts the distance from the TravelScore menuCoins object to a Facebook feed
 * dialog through Share.ShareToFB.
 */
using UnityEngine;

public class ShareFB : MonoBehaviour
{

    public Sprite pressed;
    public Sprite notPressed;

    private SpriteRenderer SR;

    //Get current score
    private menuCoins travelscore;
    private string post;

    // Use this for initialization
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();

        travelscore = GameObject.FindWithTag("TravelScore").GetComponent<menuCoins>();

    }

    void OnMouseExit()
    {
        SR.sprite = notPressed;
    }

    void OnMouseDown()
    {
        SR.sprite = pressed;

    }

    void OnMouseUpAsButton()
    {
        AudioManager._PlaySound("MenuButton");
        // The text is built on each click so it uses the current score; a score of 120 gives "I
        // Dashed to 120m. Can you get further than me?"
        post = "I Dashed to " + travelscore.score + "m. Can you get further than me?";
        Share.ShareToFB(post);
    }
}
