/*
 * Fades a sprite by scaling its starting colour by a visibility that drops by fadeSpeed per
 * second; a hitting wave raises it to strength / 60 + 0.5 unless it is already 0.9 or more.
 */
using UnityEngine;

public class TurningVisible : ReactOnWaveHit
{
    SpriteRenderer sr;
    Color c;

    [Range(0,2)] public float fadeSpeed = 0.6f;

    float visibility = 0.01f;

    // Use this for initialization
    void Start()
    {
        sr  = GetComponent<SpriteRenderer>();
        c = sr.color;
    }

    void FixedUpdate()
    {
        if (visibility != 0)
        {
            visibility -= Time.deltaTime * fadeSpeed;
            sr.color = new Color(visibility * c.r, visibility * c.g, visibility * c.b, visibility);
        }
    }

    public override void hitByWave(Wave wave, float strength)
    {
        if (visibility < 0.9f)
        {
            // E.g. a wave with 30 life left gives visibility 1.0.
            SetVisiblity(strength / 60 + 0.5f);
            gameObject.GetComponent<SpriteRenderer>().color = c;

        }
    }

    public void SetVisiblity(float v)
    {
        visibility = v;
    }
}
