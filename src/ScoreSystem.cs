/*
 * Adds up points for stolen items through AddToScore, while CountDownTimer keeps timeScore
 * current; Finish saves the time, steal and final scores to PlayerPrefs and loads scene index 3.
 */
using UnityEngine;

public class ScoreSystem : MonoBehaviour
{
    public int score = 0;
    public float timeScore;
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void AddToScore(int adj)
    {
        score += adj;
    }

    public void Finish()
    {
        if (timeScore < 0)
            timeScore = 0;

        PlayerPrefs.SetInt("Time Score", Mathf.CeilToInt(timeScore));
        PlayerPrefs.SetInt("Steal Score", score);
        // E.g. score 150 and timeScore 12.3 save 13 and 150, then a final score of 163.
        score += Mathf.CeilToInt(timeScore);

        print("Time score is: " + timeScore);
        print("Final score is: " + score);

        PlayerPrefs.SetInt("Final Score", score);
        Application.LoadLevel(3);
    }
}
