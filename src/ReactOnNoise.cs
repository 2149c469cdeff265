/*
 * Base for listeners that add up the strength of every audible wave, scaled down with distance,
 * lower that sum by 0.01 per physics step, and call tooMuchNoise on each step it exceeds
 * tolerance.
 */
using UnityEngine;

public abstract class ReactOnNoise : MonoBehaviour 
{
    public float tolerance;

    protected float noise = 0;

    public abstract void tooMuchNoise();
	// Use this for initialization

    void Awake()
    {
        Wave.waveFired += noiseMade;
    }

    void OnDestroy()
    {
        Wave.waveFired -= noiseMade;
    }

	void FixedUpdate () 
    {
        if (noise > tolerance)
        {
            tooMuchNoise();
        }
        if (noise > 0)
        {
            noise -= 0.01f;
        }
        else
        {
            noise = 0;
        }
	}

    void noiseMade(object sender, Wave.WaveEventArgs e)
    {
        // E.g. strength 40 at distance 3 adds 40 * 0.7 / 4 = 7.
        noise += e.strength * (0.7f / ((transform.position - e.pos).magnitude + 1));
    }
}
