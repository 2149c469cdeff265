/*
 * Counts startTime seconds down each frame, copies the time left into the end point's
 * ScoreSystem.timeScore, shows it as minutes and zero-padded seconds through a child Font, and
 * loads scene index 4 once it runs out.
 */
using UnityEngine;

public class CountDownTimer : MonoBehaviour 
{
    public Font countDownText;
    public float startTime;
    private float seconds;
    private ScoreSystem score;

	// Use this for initialization
	void Start () 
    {
        seconds = startTime;
        countDownText = GetComponentInChildren<Font>();
        score = GameObject.FindGameObjectWithTag(Tags.endPoint).GetComponent<ScoreSystem>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        seconds -= Time.deltaTime;
        // startTime - (startTime - seconds) equals seconds, so timeScore is the time left.
        score.timeScore = startTime - (startTime - seconds);

        int minutes = (int)seconds / 60;
        int sec = (int)seconds % 60;

        // E.g. 125.7 seconds gives 2 and 5, written as "205".
        countDownText.WriteNumber(minutes.ToString() + (sec >= 10 ? "" : "0") + sec.ToString());

        if (seconds <= 0)
        {
            print("OUT OF TIIIME!");
            Application.LoadLevel(4);
        }
	}
}
