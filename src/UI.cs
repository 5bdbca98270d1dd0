using UnityEngine;

public class UI : MonoBehaviour
{

    //Used for health, but is old system
    private int health;
    private int score;

    //Health hear objects
    public GameObject heart1;
    public GameObject heart2;

    // Use this for initialization
    void Start()
    {
        //set hearts
        heart1 = GameObject.Find("heart1");
        heart2 = GameObject.Find("heart2");
    }

    //Sets hearts
    public void SetHearts(int amount)
    {
        // Amounts outside 0 to 2 leave the hearts as they were.
        switch (amount)
        {
            case 0:
                heart1.SetActive(false);
                heart2.SetActive(false);
                break;
            case 1:
                heart1.SetActive(true);
                heart2.SetActive(false);
                break;

            case 2:
                heart1.SetActive(true);
                heart2.SetActive(true);
                break;
        }

    }
}
