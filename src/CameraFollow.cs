using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
    public Transform target;
    public Vector3 offset;

    private Vector3 camTargetPos;

	// Use this for initialization
	void Start() 
    {
        camTargetPos = transform.position;
	}

    void FixedUpdate()
    {
        if (target)
        {
            // Where the camera should be if it was right on top.
            Vector2 tempCamPos = transform.position;
            Vector2 tempTargetPos = target.position;
            // Speed grows with distance, so the camera closes the gap quickly when far away and
            // eases in when near.
            Vector2 dir = (tempTargetPos - tempCamPos);
            float speed = dir.magnitude * 5f;
            camTargetPos = tempCamPos + dir.normalized * speed * Time.deltaTime;

            // Lerp to that position.
            tempCamPos = Vector3.Lerp(transform.position, camTargetPos + offset, 0.25f);

            // Set the cameras position.
            transform.position = new Vector3(tempCamPos.x, tempCamPos.y, -1);
        }
    }
}
