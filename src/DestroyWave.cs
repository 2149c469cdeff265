/*
 * Destroys each wave with doesHit set that enters this object's trigger.
 */
using UnityEngine;

public class DestroyWave : ReactOnWaveHit 
{
    public override void hitByWave(Wave wave, float strength)
    {
        Destroy(wave.gameObject);
    }
}
