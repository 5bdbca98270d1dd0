/*
 * Shows a number in a TextMesh: the player's saved coin count, or, on the object tagged
 * TravelScore, a distance with an m suffix.
 */
using UnityEngine;

public class menuCoins : MonoBehaviour {
	
	private TextMesh TM;
	public int GatheredScore;
	public int score;	


	void Awake(){
			
			TM = GetComponent<TextMesh>();
			
			
		}
	
	// Use this for initialization
	void Start () {
        if (tag != "TravelScore")
        {
            score = PlayerSave.GetCoinAmount();
            TM.text = score.ToString();
        }
        else
        {
            TM.text = "0m";
        }
		GatheredScore = 0;

	}
	
	public void SetCoinAmount(int amount)
	{
		score = amount;
		if(tag == "TravelScore")
		{
			TM.text =  score.ToString()+ "m";
		}else
		{
			TM.text = score.ToString();
		}
	}

	public void AddScore(int amount){
		// GatheredScore goes up by 10 on every call, whatever the amount.
		GatheredScore += 10;
		score += amount;
		TM.text = score.ToString();
	}

}
