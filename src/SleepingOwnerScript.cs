/*
 * Shows the gathered noise on a slider scaled to tolerance; once noise passes tolerance it wakes,
 * fills the slider and, after delay frames, loads scene index 4.
 */
using UnityEngine;

public class SleepingOwnerScript : ReactOnNoise {

    public UnityEngine.UI.Slider noiseSlider;

    int delay = 0;
    bool awoken = false;
	// Use this for initialization
	void Start () 
    {
        noiseSlider.maxValue = tolerance;
	}

    public override void tooMuchNoise()
    {
        if (!awoken)
        {
            Debug.Log("I'm awake!!");
            // With no delay set it loads at once; otherwise Update lowers delay by one per frame
            // and loads when it reaches 0.
            if (delay == 0)
                Application.LoadLevel(4);
            awoken = true;
        }
    }

	// Update is called once per frame
	void Update () 
    {
        if (awoken)
            noiseSlider.value = tolerance;
        else 
            noiseSlider.value = noise;

        if (awoken)
        {
            delay--;
            if (delay <= 0)
                Application.LoadLevel(4);
        }
	}

    public void SetDelay(int d)
    {
        delay = d;
    }
}
