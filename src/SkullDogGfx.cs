/*
 * Animates a skull model: head and jaw rock in opposite directions on a ping-pong curve, and both
 * eyes ease toward a gaze direction that is re-randomized around the object's forward every three
 * seconds. Each instance picks its own range and period at start, so copies move out of step.
 */
using UnityEngine;

public class SkullDogGfx : MonoBehaviour
{
    public GameObject head;
    public GameObject jaw;
    public GameObject eye1, eye2;
    Vector3 gazeDirection = Vector3.zero;
    float range;
    float time;

    float jawLimit;
    float curJaw;
    bool bJaw;
    void SlowMotion()
    {
        // Rotate adds this amount every frame. The offset swings between -time/2 and +time/2 and
        // is divided by range, so the head sways back and forth instead of turning steadily.
        head.transform.Rotate(new Vector3((-(Mathf.PingPong(Time.time, time) - (0.5f * time))) / range, 0, 0));
        jaw.transform.Rotate(new Vector3(((Mathf.PingPong(Time.time, time) - (0.5f * time))) / range, 0, 0));
    }
    void FastMotion()
    {

    }
    void EyesMotion()
    {
        gazeDirection = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)) + transform.forward;
    }
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating(nameof(EyesMotion), 0f, 3);
        range = Random.Range(1.5f, 3);
        time = Random.Range(0.8f, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
            SlowMotion();
            // Each eye moves 10% of the remaining way to the gaze rotation per frame, so it
            // settles smoothly after each new gaze.
            eye1.transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(eye1.transform.forward), Quaternion.LookRotation(gazeDirection), .1f);
            eye2.transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(eye2.transform.forward), Quaternion.LookRotation(gazeDirection), .1f);
    }
}
