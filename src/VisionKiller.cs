/*
 * Destroys its object once lifeTime seconds have passed, but only while no camera renders it. If
 * it is visible at that moment, it gets two more seconds and is checked again.
 */
using UnityEngine;


public class VisionKiller : MonoBehaviour
{
    bool isVisible;
    public int lifeTime = 5;

    void Start()
    {

        InvokeRepeating(nameof(Timer), 1, 1);
    }
    void OnBecameInvisible()
    {
        isVisible = false;

    }
    void OnBecameVisible()
    {
        isVisible = true;
    }

    void Timer()
    {
        lifeTime -= 1;
        if (lifeTime <= 0)
        {
            KillMe();
        }
    }

    void KillMe()
    {
        if (!isVisible)
        {
            Destroy(this.gameObject);
        }
        else
        {
            lifeTime = 2;
        }
    }
}
