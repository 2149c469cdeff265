/*
 * Holds the object's TurningVisible at full visibility, then fades it: time starts at 2 and drops
 * 0.01 per physics step, so visibility stays 1 for 100 steps and then follows time.
 */
using UnityEngine;

public class StartBrieflyVisible : MonoBehaviour {

    float time;

	// Use this for initialization
	void Start () {

        time = 2;
	
	}
	
	void FixedUpdate () {
	    if (time > 0.01f)
        {
            time -= 0.01f;

            if (time > 1)
                gameObject.GetComponent<TurningVisible>().SetVisiblity(1);

            if (time < 1)
                gameObject.GetComponent<TurningVisible>().SetVisiblity(time);

        }
        else
        {
            time = 0;
        }
	}
}
