/*
 * DropStuff swaps the standing item for its fallen version, shows the fallen one and sends a
 * full-circle audible wave; Rotate turns the item a quarter turn.
 */
using UnityEngine;

public class Furniture : MonoBehaviour {

    public GameObject item;
    public GameObject fallenItem;
    bool dropped = false;

	// Use this for initialization
	void Start () {

        if (fallenItem != null)
            fallenItem.SetActive(false);
	
	}

    public void Rotate()
    {
        item.transform.Rotate(new Vector3(0, 0, 90));
    }

    public void DropStuff()
    {
        item.SetActive(false);
        fallenItem.SetActive(true);

        fallenItem.GetComponent<TurningVisible>().SetVisiblity(1);

        // dropped limits the wave to the first drop; later calls still swap and reveal.
        if (!dropped)
            Wave.createWave(transform.position, Vector2.up, 360, 20, 40, false, true);

        dropped = true;

    }
}
