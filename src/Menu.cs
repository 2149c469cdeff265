/*
 * Scene navigation by index: button methods load scenes, Update moves from scene 5 to 6 and from 6
 * to levelOne on any key, and Start shows the saved scores when score fonts are assigned.
 */
using UnityEngine;

public class Menu : MonoBehaviour 
{

    public int levelOne;
    public int credits;
    public Font[] scoreWriteOut;

	// Use this for initialization
	void Start () 
    {

        // Needs at least three fonts here, filled in the order time, steal and final score, as
        // saved by ScoreSystem.Finish.
        if (scoreWriteOut.Length > 0)
        {
            scoreWriteOut[0].WriteNumber(PlayerPrefs.GetInt("Time Score").ToString());
            scoreWriteOut[1].WriteNumber(PlayerPrefs.GetInt("Steal Score").ToString());
            scoreWriteOut[2].WriteNumber(PlayerPrefs.GetInt("Final Score").ToString());
        }
	}

    void Update()
    {
        if (Application.loadedLevel == 5 && Input.anyKeyDown)
        {
            Application.LoadLevel(6);
        }
        else if (Application.loadedLevel == 6 && Input.anyKeyDown)
        {
            StartGame();
        }
    }
	
    public void ControlsScreen()
    {
        Application.LoadLevel(5);
    }

	public void StartGame()
    {
        Application.LoadLevel(levelOne);
    }

    public void RestartGame()
    {
        Application.LoadLevel(0);
    }

    public void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Credits()
    {
        Application.LoadLevel(credits);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
