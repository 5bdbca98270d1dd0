/*
 * Draws an integer score as a row of digit sprites, with one instantiated number object per digit
 * and an optional icon placed after the last digit. Update redraws every frame, so AddScore only
 * needs to change the field. Digit objects are only ever added and never removed, so the row keeps
 * as many objects as the longest score drawn so far.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour {

	public List<Sprite> numberSprites;
	private List<GameObject> numbers;
	public  int score;
	public Vector2 startPosition;
	
	public GameObject number;
	
	public GameObject ScoreIcon;
	public bool hasIcon = true;

	// Use this for initialization
	void Start () {
		startPosition = transform.position;
		score = 0;
		
		numbers = new List<GameObject>();
		
		if(hasIcon)
		{
			ScoreIcon = (GameObject)Instantiate(ScoreIcon, Vector3.zero, ScoreIcon.transform.rotation);
			ScoreIcon.GetComponent<SpriteRenderer>().sortingLayerName = "Level";
		}
			
		UpdateScore();
		foreach (GameObject gO in numbers) {
			gO.GetComponent<SpriteRenderer>().sortingLayerName = "Level";
		}
	}
	
	void Update () {
        UpdateScore();

 
	}

	public void AddScore(int _amount){
		score += _amount;
	}

	void AddNumber(){



		while(numbers.Count < score.ToString().Length)
		{
			// Each new digit sits half the prefab's x scale to the right of the previous one; with
			// scale 1, digits land at start.x, start.x + 0.5, start.x + 1.0 and so on.
			numbers.Add((GameObject)Instantiate(number, new Vector3(startPosition.x + numbers.Count * number.transform.localScale.x / 2, startPosition.y, 0), number.transform.rotation));
		}
		if(hasIcon)
		{
			ScoreIcon.transform.position = new Vector3(startPosition.x + numbers.Count * number.transform.localScale.x / 2, startPosition.y, 0);
		}
	}

	public void UpdateScore(){

        AddNumber();
		string scoreString = score.ToString();
		for (int i = 0; i < scoreString.Length; i++) {

			Sprite sprite;
			
			switch(scoreString[i])
			{
			case '0': sprite = numberSprites[0]; break;
			case '1': sprite = numberSprites[1]; break;
			case '2': sprite = numberSprites[2]; break;
			case '3': sprite = numberSprites[3]; break;
			case '4': sprite = numberSprites[4]; break;
			case '5': sprite = numberSprites[5]; break;
			case '6': sprite = numberSprites[6]; break;
			case '7': sprite = numberSprites[7]; break;
			case '8': sprite = numberSprites[8]; break;
			case '9': sprite = numberSprites[9]; break;
			// numberSprites must hold ten sprites indexed by digit value; the '-' of a negative
			// score falls back to the zero sprite.
			default: sprite = numberSprites[0];break;
			}

			numbers[i].GetComponent<SpriteRenderer>().sprite = sprite;

		}
	}

}
