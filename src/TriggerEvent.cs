using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    public bool oneTimeUse;
    public bool useTag;
    public string[] tags;
    public UnityEvent onEnter;
    public UnityEvent onStay;
    public UnityEvent onExit;

    public bool shouldPressKey = true;
    public KeyCode key = KeyCode.E;
    bool triggeredEvent;
    bool keyPressed, stepped;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        stepped = true;
    }

    void Update()
    {
        // A press in a frame with no physics step is kept for the next step.
        keyPressed = !stepped && (keyPressed || Input.GetKeyDown(key));
        stepped = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        DoEvent(other.tag, onEnter);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        DoEvent(other.tag, onStay);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        DoEvent(other.tag, onExit);
    }

    void DoEvent(string tag, UnityEvent unityEvent)
    {
        // This works out to !oneTimeUse || !triggeredEvent.
        if ((oneTimeUse && !triggeredEvent) || !oneTimeUse)
        {
            // Stay fires every physics step, but GetKeyDown is true for only one frame, so a press
            // from a frame with no step is kept by Update.
            if (!shouldPressKey || Input.GetKeyDown(key) || keyPressed)
            {
                if (useTag)
                {
                    // Only the first matching tag fires the event, even if the tag is listed more
                    // than once.
                    for (int i = 0; i < tags.Length; i++)
                    {
                        if (tags[i] == tag)
                        {
                            triggeredEvent = true;
                            if (unityEvent != null)
                            {
                                unityEvent.Invoke();
                            }
                            break;
                        }
                    }
                }
                else
                {
                    triggeredEvent = true;
                    if (unityEvent != null)
                    {
                        unityEvent.Invoke();
                    }
                }
                print("triggered event");
            }
        }
    }
}
