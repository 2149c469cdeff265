/*
 * On contact with the player, sets the parent's TurningVisible to full visibility, fires a
 * non-hitting wave that still raises Wave.waveFired, and plays the bounce clip at a random volume
 * before raising onCollision. Start adds the AudioSource that collisions then use.
 */
using UnityEngine;
using UnityEngine.Events;

public class BumpDetector : MonoBehaviour
{
    public AudioClip soundBounce;
    AudioSource source;
    public UnityEvent onCollision;

    [Range(5, 40)] public float noise;


	// Use this for initialization
	void Start () 
    {
        gameObject.AddComponent<AudioSource>();
        source = gameObject.GetComponent<AudioSource>();
        source.clip = soundBounce;
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag(Tags.player))
        {
            if (transform.parent != null && transform.parent.GetComponent<TurningVisible>() != null)
                transform.parent.GetComponent<TurningVisible>().SetVisiblity(1);
            // Any noise below 1, such as an unset 0, becomes a wave lifetime of 20.
            Wave.createWave(col.transform.position, col.transform.position - transform.position, 270,15, noise < 1 ? 20 : noise, false, true);
            source.volume = Random.Range(0.5f, 1f);
            source.PlayOneShot(soundBounce);
            if (onCollision != null)
                onCollision.Invoke();
        }
    }
}
