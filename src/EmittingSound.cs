/*
 * When a hitting wave reaches it, plays its clip at a random volume unless it is already playing,
 * and sends a weaker, audible, non-hitting wave from the wave's position, aimed away from this
 * object.
 */
using UnityEngine;

public class EmittingSound : ReactOnWaveHit
{

    public AudioClip soundBounce;
    AudioSource source;
    // Use this for initialization
	void Start () 
    {
        gameObject.AddComponent<AudioSource>();
        source = GetComponent<AudioSource>();
        source.clip = soundBounce;
	}
	
    void Awake()
    {
    }

    public override void hitByWave(Wave wave, float strength)
    {
        if(!source.isPlaying){
            source.volume = Random.Range(0.5f, 1f);
            source.Play();
        }
        Wave.createWave(wave.transform.position, wave.transform.position - transform.position, 270, 10, 20, false, false);
    }

	// Update is called once per frame
	void Update () 
    {

	}
}
