/*
 * Spins a set of rotors about their local z axes at per-rotor speeds, with a temporary boost or
 * slowdown. Acselerate and Try set that change to all of acseleration or one fifth of it and
 * choose its sign. The change then decays by acsFall per second.
 */
using UnityEngine;

public class StamAnimator : MonoBehaviour
{
    public Transform[] rotors;
    public float[] localSpeeds;
    public float speed, acseleration;
    float curAcs;
    int rotDir = 1;
    public float acsFall = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Try(bool invert)
    {
        if (invert)
            rotDir = -1;
        else
            rotDir = 1;
        curAcs = acseleration/5;
    }
    public void Acselerate(bool invert)
    {
        if (invert)
            rotDir = -1;
        else
            rotDir = 1;
        curAcs = acseleration;
    }
    void Timer()
    {
        if (curAcs > 0) 
        {
            curAcs -= acsFall * Time.deltaTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Timer();
        var i = 0;
        foreach (var rotor in rotors)
        { 
            // The multiplier is 1 plus or minus curAcs; curAcs 0.5 with rotDir -1 halves the
            // speed. localSpeeds needs at least as many entries as rotors.
            rotor.Rotate(Vector3.forward, speed * localSpeeds[i] * (1 + rotDir * curAcs) * Time.deltaTime);
            i += 1;
        }
    }
}
