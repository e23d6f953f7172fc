/*
 * Lets the player push themselves with steam. Fire1 and Fire2 apply knockback along or against the
 * view direction when enough steam is stored and the short cooldown has passed, and they also
 * drive rotor animation, particles and a sound. A shot that cannot fire only gives the rotors a
 * weaker kick. Timer counts down the cooldown and a reload delay, after which steam refills by one
 * unit every regenerationSpeed seconds, and two sliders show the current steam.
 */
using UnityEngine;
using UnityEngine.UI;

public class StamGun : MonoBehaviour
{
    float curTime, curReloadTime;
    public float deltaTime =.08f, startReloadTime = 1;
    int curSteam;
    public int maxSteam = 100, shotPrice = 10;
    public bool regeneration;
    public float regenerationSpeed = .08f;
    float curReg;
    public FpsController fpsController;
    public ParticleSystem[] fog1, fog2;
    public Slider slider1, slider2;
    public StamAnimator StamAnimator;
    public float force = 1;
    public float upper = .5f;


    // Start is called before the first frame update
    void Start()
    {
        curSteam = maxSteam;
    }
    void Shot(int direction)
    {
        if (isReady())
        {
            // direction is 1 or -1 and picks the way along forward; upper adds a fixed lift.
            fpsController.GetKnockback(direction * transform.forward + new Vector3(0, upper, 0), force);
            // Restarting the reload delay on every shot pauses regeneration until shooting stops.
            curTime = deltaTime;
            curSteam -= shotPrice;
            curReloadTime = startReloadTime;
            if (direction == 1)
            {
                for (int i = 0; i < fog1.Length; i++)
                {
                    fog1[i].Play();
                }
                // Passing true sets rotDir to -1, so a forward shot slows the rotors and a
                // backward shot speeds them up.
                StamAnimator.Acselerate(true);
                FindObjectOfType<AudioManager>().Play("Pff");
            }
            if (direction == -1)
            {
                StamAnimator.Acselerate(false);
                FindObjectOfType<AudioManager>().Play("Pff");
                for (int i = 0; i < fog2.Length; i++)
                {
                    fog2[i].Play();
                }
            }
        }
        else
        { 
            if (direction == 1)
                StamAnimator.Try(true);
            if (direction == -1)
                StamAnimator.Try(false);
        }
    }
    void Reload()
    {
        if (curSteam < maxSteam)
            curSteam += 1;
    }

    bool isReady()
    {
        // With maxSteam 100 and shotPrice 10, ten shots in a row are possible before refilling,
        // cooldown permitting.
        if ((curSteam - shotPrice >= 0) && (curTime <= 0))
        {
            return true;
        }
        return false;
    }
    void Timer()
    {
        if (curTime >= 0)
        {
            curTime -= Time.deltaTime;
        }
        if (curReloadTime >= 0)
        {
            curReloadTime -= Time.deltaTime;
        }
        else 
        {
            // Refilling starts only after the reload delay runs out. With defaults it adds roughly
            // one unit per 0.08 s, so an empty tank refills in about 8 seconds.
            if (curReg >= 0)
            {
                curReg -= Time.deltaTime;
            }
            else
            {
                curReg = regenerationSpeed;
                Reload();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        Timer();
        if (Input.GetButtonDown("Fire1"))
        {
            Shot(1);      
        }
        if (Input.GetButtonDown("Fire2"))
        {
            Shot(-1);
        }
        slider1.value = curSteam;
        slider2.value = curSteam;
    }
}
