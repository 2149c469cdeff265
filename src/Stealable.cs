/*
 * On its first Steal, adds pointsWorth to the end point's ScoreSystem, plays any attached sound,
 * either disappears or switches to stolenSprite, and spawns moneyEffect if set. Awake tints the
 * sprite with alternateColor or a default green.
 */
using UnityEngine;

public class Stealable : MonoBehaviour
{

    public int pointsWorth;
    public bool hasBeenStolen;
    public Type type;
    public Sprite stolenSprite;
    public GameObject moneyEffect;
    public Color alternateColor;
    public bool useAlternateColor;

    public enum Type
    {
        Disappear, SpriteChange
    }
    // Use this for initialization

    void Awake()
    {
       Color c  = useAlternateColor ? alternateColor : new Color(0.47f, 0.9f, 0.47f, 1);
       transform.GetComponent<SpriteRenderer>().color = c;
    }

    public void Steal()
    {
        // hasBeenStolen makes repeat calls do nothing, so the points are counted once.
        if (!hasBeenStolen)
        {
            GameObject.FindGameObjectWithTag(Tags.endPoint).GetComponent<ScoreSystem>().AddToScore(pointsWorth);
            hasBeenStolen = true;
            AudioSource src = gameObject.GetComponent<AudioSource>();
            if (src != null)
                src.Play();

            switch (type)
            {
                case Type.Disappear:
                    // Deactivating the object here still lets the money effect below spawn, since
                    // the method keeps running.
                    gameObject.SetActive(false);
                    break;
                case Type.SpriteChange:
                    transform.GetComponent<SpriteRenderer>().sprite = stolenSprite;
                    break;
            }

            if (moneyEffect != null)
                Instantiate(moneyEffect, transform.position, Quaternion.identity);
        }
    }
}
