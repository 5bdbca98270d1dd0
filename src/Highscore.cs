/*
 * Fills five text objects named Score1 to Score5 with the saved high scores for
 * StaticVariables.level, using rank indexes 0 to 4.
 */
using UnityEngine;

public class Highscore : MonoBehaviour
{
    TextMesh[] scores;
    int levelIndex;

    void Start()
    {
        levelIndex = StaticVariables.level;
        scores = new TextMesh[5];

        for (int i = 0; i < scores.Length; i++)
        {
            scores[i] = GameObject.Find("Score" + (i + 1)).GetComponent<TextMesh>();
            scores[i].text = PlayerSave.GetHighscore(levelIndex, i).ToString();
        }
    }
}
