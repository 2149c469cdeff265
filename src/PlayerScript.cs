/*
 * Moves the player from the input axes each physics step; each frame turns it toward the mouse,
 * returns to scene 0 on Escape, and on a left click fires a hitting, audible wave toward the
 * cursor.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public float speed;
    Rigidbody2D rb;
    Camera cam;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        cam = GameObject.FindGameObjectWithTag(Tags.mainCamera).GetComponent<Camera>();
    }

    void FixedUpdate()
    {
        // Movement
        var inputx = Input.GetAxis("Horizontal");
        var inputy = Input.GetAxis("Vertical");
        rb.velocity = new Vector2(inputx * speed * Time.deltaTime, inputy * speed * Time.deltaTime);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevel(0);

        // Look At Mouse LOL
        var mousePos = (Vector2)cam.ScreenToWorldPoint(Input.mousePosition);

        transform.LookAt2D(mousePos);
        // LookAt2D points the local x axis at the mouse; taking off 90 degrees points the local y
        // axis there instead.
        transform.eulerAngles -= new Vector3(0, 0, 90);

        // Fire Wave
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 pos = transform.position;
            Vector2 dir = mousePos - pos;
            // Farther clicks give narrower, longer-lived waves: distance 0 gives angle 350 and
            // strength 2.5, distance 9 gives 35 and 81.25.
            float angle = 350 / (dir.magnitude + 1);
            float strength = -0.25f * angle + 90;

            Wave.createWave(pos, dir, angle, 20, strength, true, true);
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
