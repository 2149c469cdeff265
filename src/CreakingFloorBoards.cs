/*
 * Anything entering the trigger spawns an audible, non-hitting 270-degree wave at the intruder,
 * aimed toward this object, and plays the AudioSource already attached here.
 */
using UnityEngine;

public class CreakingFloorBoards : MonoBehaviour 
{
    float time = 0;

	void FixedUpdate() 
    {
	    if (time > 0.01f)
        {
            time -= 0.01f;
        }
        else 
        {
            time = 0;
        }	
	}
	
    void OnTriggerEnter2D(Collider2D col)
    {
        Wave.createWave(col.transform.position, transform.position - col.transform.position, 270, 15, 30, false, true);
        gameObject.GetComponent<AudioSource>().Play();

    }

}
