using UnityEngine;

/// <summary>
/// The boss's gun: while enabled it fires a glitch bullet every delay frames along its forward.
/// </summary>
public class GBulletGun : MonoBehaviour
{
    public GameObject bullet;
    private int glitch;
    private int delay = 30;
    private float force = 4;
    private int curTime;
    private Quaternion startRotation;

    // Start is called before the first frame update
    void Start()
    {
        // The gun is a child of the boss, so this is its rotation against the boss.
        startRotation = transform.localRotation;
    }

    public void SetGlitch(int glitchForce)
    {
        glitch = glitchForce;
    }

    public void SetDelayNForce(int del, float shotForce)
    {
        delay = del;
        force = shotForce;
    }

    public void SourceRotation(Quaternion bossRotation)
    {
        transform.rotation = bossRotation * startRotation;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts frames, as CatShot does.
        curTime -= 1;
        if (curTime <= 0)
        {
            curTime = delay;
            GameObject shot = Instantiate(bullet, transform.position, transform.rotation);
            shot.GetComponent<GlitchBullet>().Push(glitch, transform.forward, force);
        }
    }
}
