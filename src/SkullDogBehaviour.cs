/*
 * Drives a boss that cycles through a list of phases on a timer, each phase setting how its guns
 * fire and how it moves around skullPoint. TurnTimer advances currentTurn every turnTimer seconds
 * and reconfigures every GBulletGun in guns once per switch. Update then runs the matching
 * movement each frame, stepping toward endPoint and choosing a new point on the circle, across it
 * or at random once it is near. Every three seconds the guns are also given the Manager's glich
 * value.
 */
using UnityEngine;

public class SkullDogBehaviour : MonoBehaviour
{
    public Transform skullPoint;
    private float curTurnTime;
    /// <summary>
    /// Phase codes run in this order; a value outside 0 to 3 matches no case, so in that phase the
    /// boss neither reconfigures its guns nor moves.
    /// </summary>
    public int[] turns = new int[4] { 0, 1, 2, 3 };
    public int turnTimer = 10;
    public int currentTurn = 0;
    public float rotateSpeed = 1;
    Vector3 endPoint;
    /// <summary>
    /// Patrol radius, set at start to twelve times SpawnBuilder.arraySide; arraySide 5 gives 60.
    /// </summary>
    int mRadius;
    /// <summary>
    /// Index into 18 circle points spaced 20 degrees apart; it starts at a random value from 0 to
    /// 7.
    /// </summary>
    int cicleIndex;
    bool spyral;
    public GameObject[] guns;
    GameObject player;
    Manager manager;
    int currentBehaviour;
    int currentFacaviour = 0;
    public bool a = false;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(skullPoint.position, mRadius);
    }

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        cicleIndex = Random.Range(0, 8);
        mRadius = GameObject.Find("GameManager").GetComponent<SpawnBuilder>().arraySide * 12;
        curTurnTime = turnTimer;
        endPoint = CicleNextPoint(skullPoint.position, mRadius, false);
        manager = GameObject.Find("GameManager").GetComponent<Manager>();
        InvokeRepeating(nameof(SetGlich), 0, 3);
    }
    void SetGlich()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].GetComponent<GBulletGun>().SetGlitch(manager.glich);
        }
    }
    void StopShooting()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].GetComponent<GBulletGun>().enabled = false;
        }
    }
    void StartShooting()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].GetComponent<GBulletGun>().enabled = true;
        }
    }
    void SetDelNForce(int del, float force)
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].GetComponent<GBulletGun>().SetDelayNForce(del, force);
        }
    }
    void SpawnsForward()
    {
        for (int i = 0; i < guns.Length; i++)
        { 
            guns[i].transform.rotation = this.transform.rotation;
        }
    }
    void SpawnsSource()
    {
        for (int i = 0; i < guns.Length; i++)
        { 
            guns[i].GetComponent<GBulletGun>().SourceRotation(this.transform.rotation);
        }
    }
    void GoTo(Vector3 point)
    {
        this.transform.position = Vector3.Lerp(this.transform.position, point, 1 / Vector3.Magnitude(point - this.transform.position) * 0.8f);
    }
    void FaceTo(Vector3 point)
    {
        // Turns only 1% of the way (scaled by rotateSpeed) from the current forward toward the
        // target each frame, giving a gradual turn.
        this.transform.rotation = Quaternion.LookRotation(Vector3.Lerp(this.transform.forward, point - this.transform.position, 0.01f * rotateSpeed));
    }
    void GoCicle(Vector3 center ,int radius, bool deClock = false)
    {
        var mag = Vector3.Magnitude(endPoint - this.transform.position);
        // Vector3.Lerp clamps t, so a factor of 0.8/distance moves exactly 0.8 units per frame
        // while the target is farther than that, and lands on it when nearer. The distance is
        // measured before the move, so reaching within one unit selects the next point on the
        // following frame.
        this.transform.position = Vector3.Lerp(this.transform.position, endPoint, 1 / mag * 0.8f);
        
        if (mag <= 1)
        {
            endPoint = CicleNextPoint(center, radius, deClock);
        }
    }
    Vector3 CicleNextPoint(Vector3 center, int radius, bool deClock = false)
    {
        // Wraps 17 back to 0. The angle is 20 degrees times the index, converted with 3.14 as pi,
        // so index 9 gives about 3.14 rad, the point opposite index 0.
        if (cicleIndex < 17)
        {
            cicleIndex += 1;
        }
        else
        {
            cicleIndex = 0;
        }
        var angle = 20 * cicleIndex * 3.14f / 180;
        if (deClock) 
        {
            angle = -angle;
        }
        return center + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
    }
    void GoString(Vector3 center, int radius)
    {
        var mag = Vector3.Magnitude(endPoint - this.transform.position);
        this.transform.position = Vector3.Lerp(this.transform.position, endPoint, 1 / mag * 0.8f);

        if (mag <= 1)
        {
            endPoint = StringNextPoint(center, radius);
        }
    }
    Vector3 StringNextPoint(Vector3 center, int radius, bool deClock = false)
    {
        // The step below can push the index as high as 23 (16 plus 7), so it is wrapped first. For
        // example, 12 becomes 19, and on the next call 19 wraps to 1 and then becomes 8. Each step
        // is 7 points, or 140 degrees, so successive targets cut across the circle.
        if (cicleIndex >= 18)
        {
            cicleIndex -= 18;
        }
        if (cicleIndex < 17)
        {
            cicleIndex += 7;
        }
        else
        {
            cicleIndex = 0;
        }
        var angle = 20 * cicleIndex * 3.14f / 180;
        if (deClock)
        {
            angle = -angle;
        }
        return center + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
    }
    void GoRand(Vector3 center, int radius)
    {
        var mag = Vector3.Magnitude(endPoint - this.transform.position);
        this.transform.position = Vector3.Lerp(this.transform.position, endPoint, 1 / mag * 0.8f);

        if (mag <= 1)
        {
            endPoint = RandNextPoint(center, radius);
        }
    }
    Vector3 RandNextPoint(Vector3 center, int radius, bool deClock = false)
    {
        // With int arguments Random.Range excludes the upper bound, so targets fall in a square of
        // side 2*radius at center's height, not in a circle.
        return center + new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
    }
    void SpyralRadius()
    {
        // PingPong sweeps the radius from 10 up to 90 and back over 160 seconds.
        mRadius = 10 + (int)Mathf.PingPong(Time.time * 1, 80);
    }
    void TurnTimer()
    {
        curTurnTime -= Time.deltaTime;
        if (curTurnTime <= 0)
        {
            curTurnTime = turnTimer;
            if (currentTurn + 1 < turns.Length)
            {
                currentTurn += 1;
            }
            else
            {
                currentTurn = 0;
            }
            // Gun setup runs only at a phase change, and the first entry's setup waits until the
            // list wraps, so the guns begin in whatever state they start with.
            switch (turns[currentTurn])
            {
                case 0:
                    StopShooting();
                    break;
                case 1:
                    StartShooting();
                    SpawnsSource();
                    SetDelNForce(30, 4f);
                    break;
                case 2:
                    StartShooting();
                    SpawnsForward();
                    SetDelNForce(40, 30);
                    break;
                case 3:
                    StartShooting();
                    SpawnsSource();
                    SetDelNForce(50, 10);
                    break;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        TurnTimer();
        // Uses the phase that TurnTimer may have just chosen this same frame. Phase 2 faces the
        // player while following cross-circle points; phases 1 and 3 face their next target.
        switch (turns[currentTurn])
        {
            case 0:
                break;
            case 1:
                FaceTo(endPoint);
                GoCicle(skullPoint.position, mRadius);
                break;
            case 2:
                FaceTo(player.transform.position);
                GoString(skullPoint.position, mRadius);
                break;
            case 3:
                FaceTo(endPoint);
                GoRand(skullPoint.position, mRadius);
                break;
        }
    }
}
